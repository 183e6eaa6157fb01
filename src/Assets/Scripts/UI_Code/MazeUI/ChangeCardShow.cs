/*
 * Cycles a CardItem through random cards every 0.1 seconds. Start builds the pool from the card
 * awards of maze area 4. It keeps cards of class 0 or of the current hero's class, and it keeps
 * locked cards (Lock 1) only if the player has unlocked them.
 */
using UnityEngine;

namespace WELRINOR
{
    public class ChangeCardShow : MonoBehaviour
    {
        private float showtime = 0.1f;
        System.Collections.Generic.List<CardData> CardIdData=new System.Collections.Generic.List<CardData>();
        void Update()
        {
            // The timer resets to 0.1 instead of carrying over the overshoot, so each swap waits
            // at least 0.1 seconds.
            showtime -= Time.deltaTime;
            if (showtime > 0)
            {
                return;
            }
  
            showtime = 0.1f;


            // Random.Range with ints excludes the upper bound, so any index of the list can be
            // drawn; a card listed twice is twice as likely.
            GetComponent<CardItem>().C_ShowCardItem(CardIdData[Random.Range(0,CardIdData.Count)]);
        }

        private void Start()
        {
            var area = Game.C_CfgData.DataCfg_MazeArea[4];
            int heroclass = Game.C_CfgData.DataCfg_Hero[Game.C_PlayerData.Hero.heroSaveData.m_HeroId].Class;
            for (int i = 0; i < area.CardsAward.Length; i++)
            {
                Cfg_Card cfg_card = Game.C_CfgData.DataCfg_Card[area.CardsAward[i]];
                if (cfg_card.Class == 0 || heroclass == cfg_card.Class)//职业卡
                {
                    if (cfg_card.Lock == 1)//锁
                    {
                        if (Game.C_PlayerData.Play.playSaveData.UnLockCard.Contains(area.CardsAward[i]))
                        {
                            var cd=new CardData();
                            cd.CardCfgId = area.CardsAward[i];
                            CardIdData.Add(cd);
                        }
                    }
                    else
                    {
                        CardData cd=new CardData();
                        cd.CardCfgId = area.CardsAward[i];
                        CardIdData.Add(cd);
                    }
                }
            }
        
        }
    }
}
