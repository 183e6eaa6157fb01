/*
 * Serializable save records. PlaySaveData holds account-wide totals and unlock lists, HeroSaveData
 * holds the current hero's run, and CardData holds one card. List and dictionary fields start null
 * until the code named in each summary fills them.
 */
using System;
using System.Collections.Generic;

namespace WELRINOR
{
    /// <summary>
    /// 账户全局存档(SavePlay), 列表由 PlayData.IniPlayData 创建
    /// </summary>
    [Serializable]
    public class PlaySaveData
    {
        public string SysUId;
        public int Apple;
        public int Gold_R;
        public int GameSumBattle;
        public int GameSumWin;
        public int GameSumLose;
        public int GameSumCard;
        public int GameSumGold;
        public int GameSumTrea;
        //按英雄id索引
        public List<int> HeroExp;
        public List<int> HeroGameLevel;
        public List<int> HeroShop;
        public List<int> UnLockCard;
        public List<int> UnLockPets;
        public List<int> UnLockTalent;
        public List<int> UnLockDeck;
        public List<int> UnLockTrea;
        public List<int> UnLockAchieve;
        public List<int> UnLockTeam;
    }

    /// <summary>
    /// 当前角色阶段存档(SaveHero), 由 HeroData.IniPalyerHeroData 填写
    /// </summary>
    [Serializable]
    public class HeroSaveData
    {
        public int m_HeroId;
        public int m_HeroHp;
        public int m_HeroHpMax;
        public int m_HeroGold;
        public int m_SumGold;
        public int m_HeroWallId;
        public int m_BaseCard;
        public int m_CardCreatId;
        public int m_GameHeroLevel;
        public int m_DeckId;
        public int m_PetId;
        public int m_PetLevel;
        public int m_PetCoolDown;
        public int m_SumUesPet;
        public int m_Talent_PetId;
        public int m_MzSkill_Id;
        public int m_MzSkill_CoolDown;
        public int m_HeroTalent_Point;
        public int m_FightScore;
        public int m_SumFightScore;
        public int ShopChangeCount;
        public int ShopRemoveCount;
        public ulong m_IniSeed;
        public ulong m_NowSeed;
        public bool m_AutoIniSeed;
        public bool m_Bless;
        public List<CardData> m_BlessCard;
        public List<int> m_BossTrea;
        public List<int> m_BossCard;
        public List<string> m_FinishFight;
        public List<int> m_HeroTalent;
        public List<int> m_FinishAreaCount;
        /// <summary>
        /// The dictionary is keyed by Enum_HeroBattleAtt; keys 10..13 have no enum names and are
        /// reached by casting ints.
        /// </summary>
        public Dictionary<Enum_HeroBattleAtt, int> m_HeroBatleAtt;
        public Dictionary<Enum_HeroMazeAtt, int> m_HeroMazeAtt;
    }

    /// <summary>
    /// 卡组中的一张卡牌
    /// </summary>
    [Serializable]
    public struct CardData
    {
        //唯一id
        public int CardId;
        //配置id, +20000 为升级
        public int CardCfgId;
        /// <summary>
        /// CardData is a struct, so an element read from a list is a copy and must be written back
        /// after changing Bless or Frist.
        /// </summary>
        public int Bless;
        public int Frist;
    }
}
