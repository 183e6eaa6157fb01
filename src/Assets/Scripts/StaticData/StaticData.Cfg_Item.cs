namespace WELRINOR
{
	/// <summary>
	/// Unlike most tables here, Name and Des are strings rather than ints.
	/// </summary>
	public class Cfg_Item
	{	
		/// <summary>
		/// 道具Id
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 道具名字
		/// </summary>
		public string Name{get; set;}
		/// <summary>
		/// 道具描述
		/// </summary>
		public string Des{get; set;}
		/// <summary>
		/// 类型
		/// </summary>
		public int Type{get; set;}
		/// <summary>
		/// 道具分级 1为初始可获得，2为商店道具，3为商店卡牌，4为固定奖励，5为搜寻获得道具
		/// </summary>
		public int Class{get; set;}
	}
}
