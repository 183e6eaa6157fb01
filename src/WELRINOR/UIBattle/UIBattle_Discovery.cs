/*
 * Popup that offers a choice of cards. A DiscoveryCards message pauses the battle, clears the
 * panel, and fills it with one card per entry in the supplied list, each with a TouchCardDiscovery
 * component added. A hide button shows or hides the card panel without touching the pause flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UIBattle_Discovery : BaseUIForm
    {
        public Transform CardPanel;
        public Transform CardPrefab;
        List<BattleCardIniData> CardDatas;
        /// <summary>
        /// Starts true, so the first Btn_Hide press hides the panel and the next press shows it
        /// again.
        /// </summary>
        bool Hide = true;
        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.PopUp;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
            Game.C_Localization.AllBulitText(this.gameObject);

            RigisterButtonObjectEvent("Btn_Hide", a => 
            {
                Game.C_Audio.PlaySound("Btn_Click");
                if (Hide)
                {
                    CardPanel.gameObject.SetActive(false);
                }
                else
                {
                    CardPanel.gameObject.SetActive(true);
                }
                Hide = !Hide;
            });

            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UICard, p =>
            {
                if(p.Key== "DiscoveryCards")
                {
                    Game.C_TempData.Battle.Pause = true;
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("PaseShow", 0));
                    // Destroy takes effect at the end of the frame, so childCount and the child
                    // indices stay stable while this loop runs.
                    for (int i=0;i<CardPanel.transform.childCount;i++)
                    {
                        Destroy(CardPanel.transform.GetChild(i).gameObject);
                    }
                    // p.Values must be a List<BattleCardIniData>. The list is kept in CardDatas,
                    // and an empty list leaves the panel empty.
                    CardDatas = (List<BattleCardIniData>)p.Values;
                    for(int i=0;i<CardDatas.Count;i++)
                    {
                        Transform Card = Instantiate(CardPrefab);
                        Card.SetParent(CardPanel);
                        Card.transform.localScale = Vector3.one;
                        Card.gameObject.AddComponent<TouchCardDiscovery>();
                        Card.GetComponent<CardItem>().C_ShowCardItem(CardDatas[i], false,true);
                    }
                }
            });
        }
    }
}
