using UnityEngine;

namespace WELRINOR
{
	/// <summary>
	/// One pet row. Every field is a single int, so a missing value reads as 0, never as null.
	/// </summary>
	public class Cfg_Pets
	{	
		/// <summary>
		/// 宠物Id
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 宠物名称
		/// </summary>
		public int Name{get; set;}
		/// <summary>
		/// 显示卡牌
		/// </summary>
		public int ShowCard{get; set;}
		/// <summary>
		/// 对话库
		/// </summary>
		public int Dialogue{get; set;}
		/// <summary>
		/// 初始解封
		/// </summary>
		public int IniLock{get; set;}
		/// <summary>
		/// 消耗
		/// </summary>
		public int CostLock{get; set;}
		/// <summary>
		/// 升级ID
		/// </summary>
		public int UpId{get; set;}
		/// <summary>
		/// 攻击加成
		/// </summary>
		public int AddAttack{get; set;}
		/// <summary>
		/// 血量加成
		/// </summary>
		public int AddHp{get; set;}
		/// <summary>
		/// 技能冷却
		/// </summary>
		public int CoolDown{get; set;}
		/// <summary>
		/// 怪物
		/// </summary>
		public int ShowEntity{get; set;}
	}
}
