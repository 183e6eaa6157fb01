namespace WELRINOR
{
	/// <summary>
	/// One card row. Array properties stay null until assigned. PlaneMove values are whole numbers
	/// while Plane values are floats.
	/// </summary>
	public class Cfg_Card
	{	
		/// <summary>
		/// 卡牌Id
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 卡牌图标
		/// </summary>
		public int Icon{get; set;}
		/// <summary>
		/// 卡牌名称
		/// </summary>
		public int Name{get; set;}
		/// <summary>
		/// 卡牌描述
		/// </summary>
		public int Des{get; set;}
		/// <summary>
		/// 升级卡牌描述
		/// </summary>
		public int UpDes{get; set;}
		/// <summary>
		/// 显示卡牌其他卡牌(管理库UI 用)
		/// </summary>
		public int[] ShowTip{get; set;}
		/// <summary>
		/// 部署费用
		/// </summary>
		public int Cost{get; set;}
		/// <summary>
		/// 部署类型
		/// </summary>
		public int CostAddType{get; set;}
		/// <summary>
		/// 区块加成
		/// </summary>
		public int AreaAtt{get; set;}
		/// <summary>
		/// 解锁类型
		/// </summary>
		public int Lock{get; set;}
		/// <summary>
		/// 卡牌类型
		/// </summary>
		public int Type{get; set;}
		/// <summary>
		/// 卡牌等级
		/// </summary>
		public int Level{get; set;}
		/// <summary>
		/// 升级卡牌
		/// </summary>
		public int UpCard{get; set;}
		/// <summary>
		/// 卡牌分类
		/// </summary>
		public int Class{get; set;}
		/// <summary>
		/// 挂件商城价格
		/// </summary>
		public int Price{get; set;}
		/// <summary>
		/// Holds no documentation of its own; read it only as its users do.
		/// </summary>
		public int Nothingness{get; set;}
		/// <summary>
		/// 攻击
		/// </summary>
		public int Attack{get; set;}
		/// <summary>
		/// 血量
		/// </summary>
		public int Hp{get; set;}
		/// <summary>
		/// 怪物代理ID
		/// </summary>
		public int[] Entity{get; set;}
		/// <summary>
		/// 废牌怪物代理ID
		/// </summary>
		public int[] DiscardEntity{get; set;}
		/// <summary>
		/// 对话
		/// </summary>
		public int AICarp{get; set;}
		/// <summary>
		/// 英雄对话(客户端逻辑注册需要)
		/// </summary>
		public int AIHero{get; set;}
		/// <summary>
		/// AI准备对话
		/// </summary>
		public int AIWait{get; set;}
		/// <summary>
		/// 摄像机对卡牌的位置偏移
		/// </summary>
		public int PlaneMove_Z{get; set;}
		/// <summary>
		/// 摄像机对卡牌的位置偏移
		/// </summary>
		public int PlaneMove_X{get; set;}
		/// <summary>
		/// 关联卡牌的摄像机XY朝位置
		/// </summary>
		public float Plane_X{get; set;}
		/// <summary>
		/// 关联卡牌的摄像机XY朝位置
		/// </summary>
		public float Plane_Z{get; set;}
	}
}
