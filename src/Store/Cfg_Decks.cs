namespace WELRINOR
{
	/// <summary>
	/// One deck row; Cards is null until assigned.
	/// </summary>
	public class Cfg_Decks
	{	
		/// <summary>
		/// 牌库Id
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 牌库名称
		/// </summary>
		public int Name{get; set;}
		/// <summary>
		/// 初始牌库解锁
		/// </summary>
		public int IniLock{get; set;}
		/// <summary>
		/// 牌库图标
		/// </summary>
		public int Icon{get; set;}
		/// <summary>
		/// 牌库卡组
		/// </summary>
		public int[] Cards{get; set;}
	}
}
