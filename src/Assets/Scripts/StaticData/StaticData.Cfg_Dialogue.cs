namespace WELRINOR
{
	/// <summary>
	/// One dialogue row; every field is an int.
	/// </summary>
	public class Cfg_Dialogue
	{	
		/// <summary>
		/// id
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 说话目标
		/// </summary>
		public int Carp{get; set;}
		/// <summary>
		/// 停留时间
		/// </summary>
		public int Pause{get; set;}
		/// <summary>
		/// 说话内容
		/// </summary>
		public int Des{get; set;}
	}
}
