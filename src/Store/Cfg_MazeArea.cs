namespace WELRINOR
{
	/// <summary>
	/// One maze area row. AreaWeight and AddWeight are separate ints, and all arrays start null.
	/// </summary>
	public class Cfg_MazeArea
	{	
		/// <summary>
		/// 事件ID
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 事件名称
		/// </summary>
		public int Name{get; set;}
		/// <summary>
		/// 事件类型
		/// </summary>
		public int AreaType{get; set;}
		/// <summary>
		/// 事件节奏（权重）
		/// </summary>
		public int AreaWeight{get; set;}
		/// <summary>
		/// 叠加权重
		/// </summary>
		public int AddWeight{get; set;}
		/// <summary>
		/// 怪物组
		/// </summary>
		public int[] Teams{get; set;}
		/// <summary>
		/// 地图事件(配置ID)
		/// </summary>
		public int[] MazeEven{get; set;}
		/// <summary>
		/// 金币范围
		/// </summary>
		public int Gold_R{get; set;}
		/// <summary>
		/// 跳过夺宝时获得
		/// </summary>
		public int Gold_T{get; set;}
		/// <summary>
		/// 宠物升级获得
		/// </summary>
		public int PetLevel{get; set;}
		/// <summary>
		/// 生命获得数值
		/// </summary>
		public int HpAward{get; set;}
		/// <summary>
		/// 金币奖励
		/// </summary>
		public int[] GoldAward{get; set;}
		/// <summary>
		/// 卡牌列表
		/// </summary>
		public int[] CardsAward{get; set;}
		/// <summary>
		/// 宝物奖励
		/// </summary>
		public int[] TreasureAward{get; set;}
	}
}
