namespace WELRINOR
{
	/// <summary>
	/// One text row. A language column left unset is null, not empty.
	/// </summary>
	public class Cfg_Language
	{	
		/// <summary>
		/// 语言ID
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 中文
		/// </summary>
		public string cn{get; set;}
		/// <summary>
		/// 英文
		/// </summary>
		public string en{get; set;}
		/// <summary>
		/// 繁体中文
		/// </summary>
		public string tw{get; set;}
		/// <summary>
		/// 德语
		/// </summary>
		public string de{get; set;}
		/// <summary>
		/// 法语
		/// </summary>
		public string fr{get; set;}
		/// <summary>
		/// 日语
		/// </summary>
		public string jp{get; set;}
	}
}
