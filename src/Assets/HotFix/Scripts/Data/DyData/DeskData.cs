/*
 * Keeps the current run's deck as a map from a per-run card id to CardData and saves it as JSON
 * under "SaveDesk". IniCardsDeskData restores that save when one exists. Otherwise it builds the
 * deck from a deck config, adds the cards from setting 5000 for heroes of game level 4 or more,
 * saves, and stores the next free card id on the hero save data, so hero data must already be
 * initialised on that path.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 存档数据类
    /// </summary>
    [Serializable]
    public class DeskData
    {
        /// <summary>
        /// 当前角色卡组存档数据
        /// </summary>
        public Dictionary<int, CardData> Dic_CardsDeskData = null;

        //删除卡组存档数据
        public void DeleteDeskData()
        {
            //删除存档
            if (Tools.ExistPersistentData("SaveDesk"))
            {
                Tools.DestroyPersistentData("SaveDesk");
            }
        }

        //进入战斗用数据保存自动保存
        public void SaveCardsDeskData()
        {
            Tools.SavePersistentData<Dictionary<int, CardData>>("SaveDesk", Dic_CardsDeskData);
        }

        /// <summary>
        /// 开局新建时的初始化
        /// </summary>
        public void IniCardsDeskData(int DeckId = 0)
        {
            // Card ids start at 1 and follow insertion order: a three-card deck gets ids 1, 2 and
            // 3, which leaves NowCardId at 4 to be stored as m_CardCreatId.
            int NowCardId = 1;
            Dic_CardsDeskData = new Dictionary<int, CardData>();
            //加载存档
            if (Tools.ExistPersistentData("SaveDesk"))
            {
                Dic_CardsDeskData = JsonConvert.DeserializeObject<Dictionary<int, CardData>>(Tools.LoadPersistentData("SaveDesk"));
                // A restored save returns here, so m_CardCreatId is not touched on this path.
                return;
            }
            int[] temp = Game.C_CfgData.DataCfg_Decks[DeckId].Cards;
            for (int i = 0; i < temp.Length; i++)
            {
                CardData tempCD = new CardData();
                tempCD.CardCfgId = temp[i];
                tempCD.CardId = NowCardId;
                Dic_CardsDeskData.Add(NowCardId++, tempCD);
            }
            // The extra cards keep counting on from the deck's ids, for example 4 and 5 after a
            // three-card deck.
            if (Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel >= 4)
            {
                int[] temp2 = Game.C_CfgData.DataCfg_Setting[5000].ValArray;
                for (int i = 0; i < temp2.Length; i++)
                {
                    CardData tempCD = new CardData();
                    tempCD.CardCfgId = temp2[i];
                    tempCD.CardId = NowCardId;
                    Dic_CardsDeskData.Add(NowCardId++, tempCD);
                }
            }
            SaveCardsDeskData();
            Game.C_PlayerData.Hero.heroSaveData.m_CardCreatId = NowCardId;
        }

    }

}
