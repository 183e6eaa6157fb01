namespace WELRINOR
{
	/// <summary>
	/// One maze talent row; the arrays default to null.
	/// </summary>
	public class Cfg_MazeTalent
	{	
		/// <summary>
		/// 天赋Id
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 名称
		/// </summary>
		public int Name{get; set;}
		/// <summary>
		/// 描述
		/// </summary>
		public int Des{get; set;}
		/// <summary>
		/// 基础增加信息
		/// </summary>
		public int[] Frist{get; set;}
		/// <summary>
		/// 图标
		/// </summary>
		public int Icon{get; set;}
		/// <summary>
		/// 事件对应触发器
		/// </summary>
		public int EvenSelet{get; set;}
		/// <summary>
		/// 增加卡牌
		/// </summary>
		public int[] Entity{get; set;}
		/// <summary>
		/// Undocumented field; its use is defined only by its readers.
		/// </summary>
		public int Pet{get; set;}
	}
}
