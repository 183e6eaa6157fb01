/*
 * Holds one player's battle state, which includes mana, class, pet, the battle attribute table and
 * the card piles split into hand, desk, use and discard lists, and looks up or removes hand cards
 * by UId.
 */
using System.Collections.Generic;

namespace WELRINOR
{
    public class BattlePlayer
    {
        public int M_Mana = 1;
        public int M_ManaMax = 1;
        public int M_Class = 1;

        public int M_BaseCard;

        public int M_Talent_Pet;

        public int M_Pet;
        public int M_PetLevel = 0;

        public Dictionary<Enum_HeroBattleAtt, int> M_Dic_AttBatle = new Dictionary<Enum_HeroBattleAtt, int>();

        public EntityUnderFireData M_HeroUnderFireData;

        public List<BattleCardIniData> M_List_Cards_Hand = new List<BattleCardIniData>();
        public List<BattleCardIniData> M_List_Cards_Desk = new List<BattleCardIniData>();
        public List<int> M_List_Unit_Dead = new List<int>();
        public List<BattleCardIniData> M_List_Cards_Ues = new List<BattleCardIniData>();
        public List<BattleCardIniData> M_List_Cards_Discard = new List<BattleCardIniData>();

        public int[] M_UesCard = new int[10];


        /// <summary>
        /// Scans the hand in order and returns the first card whose UId matches, or null when no
        /// card matches, so callers must check for null.
        /// </summary>
        public BattleCardIniData Cards_Hand_Uid(int _uid)
        {
            for (int i = 0; i < M_List_Cards_Hand.Count; i++)
            {
                if (_uid == M_List_Cards_Hand[i].UId)
                {
                    return M_List_Cards_Hand[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Removes only the first hand card with a matching UId, and does nothing when no card
        /// matches.
        /// </summary>
        public void Cards_Hand_Uid_Remove(int _uid)
        {
            for (int i = 0; i < M_List_Cards_Hand.Count; i++)
            {
                if (_uid == M_List_Cards_Hand[i].UId)
                {
                    M_List_Cards_Hand.RemoveAt(i);
                    break;
                }
            }
        }

    }
}
