namespace WELRINOR
{
	/// <summary>
	/// One map layer config. Row counts are plain ints and are not validated here.
	/// </summary>
	public class Cfg_MazeMap
	{	
		/// <summary>
		/// 地图层配置ID
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 地图Y轴最大层数(除夺宝外后10层为后期层)
		/// </summary>
		public int MapMaxYLayer{get; set;}
		/// <summary>
		/// 魔怪生命值增加规则
		/// </summary>
		public int[] MonterHp{get; set;}
		/// <summary>
		/// 地图X轴最大行数
		/// </summary>
		public int MapMaxXRow{get; set;}
		/// <summary>
		/// 路权重分布值
		/// </summary>
		public int PathNum{get; set;}
		/// <summary>
		/// X轴可能允许随机的区块ID
		/// </summary>
		public int[] Areas{get; set;}
		/// <summary>
		/// Y确定的层级结构，区块ID用|隔开
		/// </summary>
		public string[] LayerAreas{get; set;}
	}
}
