using UnityEngine;

namespace WELRINOR
{
	/// <summary>
	/// One setting row. Name and ValArray are separate arrays, and nothing here makes their lengths
	/// match.
	/// </summary>
	public class Cfg_Setting
	{	
		/// <summary>
		/// 设置Id
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 名称
		/// </summary>
		public int[] Name{get; set;}
		/// <summary>
		/// 数值合集
		/// </summary>
		public int[] ValArray{get; set;}
	}
}
