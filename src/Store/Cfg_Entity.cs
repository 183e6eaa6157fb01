using System;

namespace WELRINOR
{
	/// <summary>
	/// One monster or entity row. Array properties are null until assigned and are never
	/// length-checked against each other.
	/// </summary>
	public class Cfg_Entity
	{	
		/// <summary>
		/// 怪物实体ID
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 怪物名称(制作卡牌表 用不到直接 填 '-' 在不属于地图刷出的 怪物才会立项目表 构建组 ) 多个怪物用 '|' 格开
		/// </summary>
		public string Name{get; set;}
		/// <summary>
		/// 描述(制作卡牌表 用不到直接 填 '-')
		/// </summary>
		public string Des{get; set;}
		/// <summary>
		/// 预设ID
		/// </summary>
		public int Prefab{get; set;}
		/// <summary>
		/// 区块加成
		/// </summary>
		public int AreaAtt{get; set;}
		/// <summary>
		/// 触发对应卡牌的对话
		/// </summary>
		public int UnitCard{get; set;}
		/// <summary>
		/// 类型(构建组使用，有研究的价值)
		/// </summary>
		public int Type{get; set;}
		/// <summary>
		/// 构建分级（节奏定义（定数） 1: 构建开始，（2-5）：常规（构建基础构建）,6：无双构建(额外给魔石构建)
		/// </summary>
		public int Class{get; set;}
		/// <summary>
		/// 体积（构建组使用）大型，中型，小型
		/// </summary>
		public int Size{get; set;}
		/// <summary>
		/// 构建附随状态隐身，物免，超免
		/// </summary>
		public int Undead{get; set;}
		/// <summary>
		/// 宠物卡牌(构建组使用)
		/// </summary>
		public int PetCard{get; set;}
		/// <summary>
		/// 赎罪(构建组使用)
		/// </summary>
		public int Redeem{get; set;}
		/// <summary>
		/// 神圣(构建组使用)
		/// </summary>
		public int Divine{get; set;}
		/// <summary>
		/// 神盾(构建组使用)
		/// </summary>
		public int Shield{get; set;}
		/// <summary>
		/// 回响 触发 天秤对应构建状态
		/// </summary>
		public int Back{get; set;}
		/// <summary>
		/// 触发对应随机奖励
		/// </summary>
		public int[] TriggerTrea{get; set;}
		/// <summary>
		/// 触发对话
		/// </summary>
		public int[] TriggerDialogue{get; set;}
		/// <summary>
		/// 死亡后触发的行为（胜利1，失败2，死亡3，目标对话 101(110是110，101是为集合中的第1个触发)）
		/// </summary>
		public int DeadUp{get; set;}
		/// <summary>
		/// 触发类型
		/// </summary>
		public int TriggerCont{get; set;}
		/// <summary>
		/// 触发蒙版（自己:-1,,地面：-2,目标类型：1 自身，2同区域，3全部 其他：触发类型+1）
		/// </summary>
		public int[] TriggerMask{get; set;}
		/// <summary>
		/// 被触发的行为（BUFF)
		/// </summary>
		public int[] Trigger{get; set;}
		/// <summary>
		/// 储弹冷却时间
		/// </summary>
		public float CoolDown{get; set;}
		/// <summary>
		/// 存储子弹的属性
		/// </summary>
		public float Life{get; set;}
		/// <summary>
		/// 存储增加的子弹数量
		/// </summary>
		public int[] LifeAdd{get; set;}
		/// <summary>
		/// 存储子弹的属性
		/// </summary>
		public int[] Ammo{get; set;}
		/// <summary>
		/// 间隔攻击时间 与 递减/t 数值
		/// </summary>
		public int[] AmmoAdd{get; set;}
		/// <summary>
		/// 检测目标( 1：前方目标，2：全场目标，3：自己 4：某一排怪物，5：下一关怪物，6某一种类怪物，7：优先打对自己的卡牌，8：随机一个对自己卡牌的目标，9：最高攻击目标 ，10：跳跃目标，11：治愈目标，12：击退目标)
		/// </summary>
		public int[] Target{get; set;}
		/// <summary>
		/// (1 体型大-》小,2 攻击优先，3 防御优先，4、相同预制体)
		/// </summary>
		public int Attack{get; set;}
		/// <summary>
		/// (1特殊防御)
		/// </summary>
		public int HP{get; set;}
		/// <summary>
		/// 暴击几率
		/// </summary>
		public float Crit{get; set;}
		/// <summary>
		/// 生命汲取
		/// </summary>
		public float LifeSteal{get; set;}
		/// <summary>
		/// 攻击的属性( 1：造成伤害，2：减速，3：麻痹，4：减攻击，5：拖尾，5：强击, 力场( 1统一冲击 ，2 等级阴爆 ) ,10: 炙烤 ,11: 毒，12：反弹子弹 13：复活 14:属性攻击)
		/// </summary>
		public int[] Att_Type{get; set;}
		/// <summary>
		/// 攻击的数值
		/// </summary>
		public int[] Att_Val{get; set;}
		/// <summary>
		/// 移动速度
		/// </summary>
		public float Speed{get; set;}
		/// <summary>
		/// 角度旋转
		/// </summary>
		public float Rotation{get; set;}
		/// <summary>
		/// 增加攻击范围
		/// </summary>
		public int[] RangeXAdd{get; set;}
		/// <summary>
		/// 攻击范围X格子数
		/// </summary>
		public float RangeX{get; set;}
		/// <summary>
		/// 攻击范围z格子数
		/// </summary>
		public float RangeZ{get; set;}
		/// <summary>
		/// 召唤特效比对孵化
		/// </summary>
		public int[] SubEntity{get; set;}
		/// <summary>
		/// 特效类型
		/// </summary>
		public int Effect{get; set;}
		/// <summary>
		/// 特效命中
		/// </summary>
		public int Hit{get; set;}
		/// <summary>
		///  怪物自己的通用技能(ZombiePaoDan)
		/// </summary>
		public int AttackType{get; set;}
		/// <summary>
		/// 对应AI 参数 ZombiePaoDan1
		/// </summary>
		public int Attack_Val_1{get; set;}
		/// <summary>
		/// 对应AI 参数 ZombiePaoDan2
		/// </summary>
		public int Attack_Val_2{get; set;}
		/// <summary>
		/// 对应AI 参数 ZombiePaoDan3
		/// </summary>
		public int Attack_Val_3{get; set;}
	}
}
