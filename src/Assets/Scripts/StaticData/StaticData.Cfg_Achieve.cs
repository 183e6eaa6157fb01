namespace WELRINOR
{
	/// <summary>
	/// One achievement row; properties default to 0 until assigned.
	/// </summary>
	public class Cfg_Achieve
	{	
		/// <summary>
		/// 才能成就Id
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 头像
		/// </summary>
		public int Icon{get; set;}
		/// <summary>
		/// 成就条件
		/// </summary>
		public int Val{get; set;}
		/// <summary>
		/// 卡牌奖励
		/// </summary>
		public int CardAward{get; set;}
		/// <summary>
		/// 成就
		/// </summary>
		public int Name{get; set;}
		/// <summary>
		/// 成就说明
		/// </summary>
		public int Des{get; set;}
	}
}
