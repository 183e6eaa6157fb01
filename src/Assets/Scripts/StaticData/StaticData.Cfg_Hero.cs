namespace WELRINOR
{
	/// <summary>
	/// One hero row. The three int arrays are null until assigned, so readers must handle both null
	/// and empty.
	/// </summary>
	public class Cfg_Hero
	{	
		/// <summary>
		/// 英雄Id
		/// </summary>
		public int Id{get; set;}
		/// <summary>
		/// 英雄名称
		/// </summary>
		public int Name{get; set;}
		/// <summary>
		/// 英雄描述
		/// </summary>
		public int Des{get; set;}
		/// <summary>
		/// 英雄图标
		/// </summary>
		public int Icon{get; set;}
		/// <summary>
		/// 英雄职业
		/// </summary>
		public int Class{get; set;}
		/// <summary>
		/// 技能1 魔石技能
		/// </summary>
		public int MzSkill{get; set;}
		/// <summary>
		/// 技能1冷却时间
		/// </summary>
		public int MzSkillCoolDown{get; set;}
		/// <summary>
		/// 宠物数组(对应宠物表1开始)
		/// </summary>
		public int[] Pets{get; set;}
		/// <summary>
		/// 保护墙id
		/// </summary>
		public int WallId{get; set;}
		/// <summary>
		/// 保护墙血量
		/// </summary>
		public int WallHp{get; set;}
		/// <summary>
		/// 初始+血
		/// </summary>
		public int AddHp{get; set;}
		/// <summary>
		/// 初始+攻
		/// </summary>
		public int AddAttack{get; set;}
		/// <summary>
		/// 初始+魔
		/// </summary>
		public int AddMagic{get; set;}
		/// <summary>
		/// 每次洗牌给卡
		/// </summary>
		public int BaseCard{get; set;}
		/// <summary>
		/// 初始赠送金币
		/// </summary>
		public int IniGold{get; set;}
		/// <summary>
		/// 初始宝物(对应宝物表Id开始)
		/// </summary>
		public int[] IniTreasure{get; set;}
		/// <summary>
		/// 初始卡牌(对应卡牌表ID开始)
		/// </summary>
		public int[] IniCard{get; set;}
	}
}
