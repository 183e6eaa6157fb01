namespace WELRINOR
{
	/// <summary>
	/// One maze event row with four fixed choice slots, each an int array; a fifth choice needs a
	/// new property.
	/// </summary>
	public class Cfg_MazeEven
	{	
		/// <summary>
		/// 事件Id
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 事件图标
		/// </summary>
		public int Icon{get; set;}
		/// <summary>
		/// 事件名称
		/// </summary>
		public int Name{get; set;}
		/// <summary>
		/// 类型
		/// </summary>
		public int Class{get; set;}
		/// <summary>
		/// 描述
		/// </summary>
		public int Des{get; set;}
		/// <summary>
		/// 选择 1
		/// </summary>
		public int[] EvenSelet_1{get; set;}
		/// <summary>
		/// 选择 2
		/// </summary>
		public int[] EvenSelet_2{get; set;}
		/// <summary>
		/// 选择 3
		/// </summary>
		public int[] EvenSelet_3{get; set;}
		/// <summary>
		/// 选择 4
		/// </summary>
		public int[] EvenSelet_4{get; set;}
	}
}
