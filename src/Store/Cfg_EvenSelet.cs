namespace WELRINOR
{
	/// <summary>
	/// One event choice row. Each Type array has a matching Val array, paired by index; nothing
	/// here enforces equal lengths.
	/// </summary>
	public class Cfg_EvenSelet
	{	
		/// <summary>
		/// 事件ID
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 描述
		/// </summary>
		public int SeletDes{get; set;}
		/// <summary>
		/// 事件颜色
		/// </summary>
		public int Color{get; set;}
		/// <summary>
		/// 前置事件解锁
		/// </summary>
		public int[] ContFrist{get; set;}
		/// <summary>
		/// 选择前置改变属性类型
		/// </summary>
		public int[] SeletFristType{get; set;}
		/// <summary>
		/// 选择前置改变属性数值
		/// </summary>
		public int[] SeletFristVal{get; set;}
		/// <summary>
		/// 需求条件( 100: 自身属性, 101: 金钱,111: 有卡牌unit 110 无Unit,120有天赋,130 地块有,150 远方洛基,160 地图当前层数 )
		/// </summary>
		public int[] Cont{get; set;}
		/// <summary>
		/// 随机条件
		/// </summary>
		public float Rand{get; set;}
		/// <summary>
		/// 选择随机改变属性类型
		/// </summary>
		public int[] SeletType{get; set;}
		/// <summary>
		/// 选择随机改变属性数值
		/// </summary>
		public int[] SeletVal{get; set;}
		/// <summary>
		/// 选择改变属性类型,给予和消除卡牌
		/// </summary>
		public int[] SeletRandType{get; set;}
		/// <summary>
		/// 选择改变属性数值,返回随机到的一个
		/// </summary>
		public int[] SeletRandVal{get; set;}
	}
}
