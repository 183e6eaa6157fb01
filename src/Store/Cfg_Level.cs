namespace WELRINOR
{
	/// <summary>
	/// One level row; MapId is an id into another table and is not checked here.
	/// </summary>
	public class Cfg_Level
	{	
		/// <summary>
		/// 关卡Id
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 关卡名称
		/// </summary>
		public int Name{get; set;}
		/// <summary>
		/// 关卡图标
		/// </summary>
		public int Icon{get; set;}
		/// <summary>
		/// 地图表Id(对应Map 地图MapID)
		/// </summary>
		public int MapId{get; set;}
		/// <summary>
		/// 地图层数
		/// </summary>
		public int Layer{get; set;}
	}
}
