using UnityEngine;

namespace WELRINOR
{
	/// <summary>
	/// One talent row. BattleAttType/BattleAttVal and AttType/AttVal are index-paired arrays whose
	/// lengths nothing here keeps equal.
	/// </summary>
	public class Cfg_Talent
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
		/// 外部类型
		/// </summary>
		public int[] Frist{get; set;}
		/// <summary>
		/// 消耗魔石
		/// </summary>
		public int CostStar{get; set;}
		/// <summary>
		/// 开启牌库
		/// </summary>
		public int OpenCards{get; set;}
		/// <summary>
		/// 初始金币
		/// </summary>
		public int IniGold{get; set;}
		/// <summary>
		/// 初始最大血量
		/// </summary>
		public int IniHp{get; set;}
		/// <summary>
		/// 战斗内类型
		/// </summary>
		public int[] BattleAttType{get; set;}
		/// <summary>
		/// 战斗内数值
		/// </summary>
		public int[] BattleAttVal{get; set;}
		/// <summary>
		/// 外部类型
		/// </summary>
		public int[] AttType{get; set;}
		/// <summary>
		/// 外部数值
		/// </summary>
		public int[] AttVal{get; set;}
	}
}
