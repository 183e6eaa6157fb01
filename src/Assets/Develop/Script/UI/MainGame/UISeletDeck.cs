/*
 * Lets the player pick a starting deck for a hero. A "SetDeck" message carrying a hero id rebuilds
 * a toggle list of that hero's initial decks. Each deck is marked locked or open, the first is
 * selected, and that choice is reported on the HeroStart channel. The show-deck and start buttons
 * only post HeroStart messages, and a "SetDeckTextShow" message pops up a short-lived text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UISeletDeck : BaseUIForm
    {
        public Transform DeckPrefab;
        public Transform DeckPanel;
        public Transform TextPrefab;   

        void Awake()
        {
            //初始化
            CurrentUIType.UIForms_Type = UIFormType.Fixed;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
            //初始化文本
            Game.C_Localization.AllBulitText(this.gameObject);
            //注册按钮事件
            RigisterButtonObjectEvent("Btn_Rerturn", p =>
            {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_UI.CloseUIForms("UISeletDeck");
            });
            RigisterButtonObjectEvent("Btn_ShowDeck", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("ShowDeck", 0));
            });
            RigisterButtonObjectEvent("Btn_Start", p =>
            {
                Game.C_Audio.PlaySound("Btn_Start");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("StartGame", 0));
            });
            //注册消息监听
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, (p) =>
            {
                if (p.Key == "SetDeck")
                {
                    // The message value is cast to int and used as the hero id.
                    ShowDeck((int)p.Values);
                }               
                if (p.Key == "SetDeckTextShow")
                {
                    ShowText(1112);
                }
            });
        }

        private void ShowText(int id)
        {
            Transform _item = Instantiate(TextPrefab);
            // The text is parented to the form itself rather than to a panel. Destroy with a
            // 2-second delay removes it without any timer code.
            _item.SetParent(transform);
            _item.transform.localScale = Vector3.one;
            Game.C_Localization.BulitText(_item.GetComponent<Text>(),id);
            Destroy(_item.gameObject,2);
        }

        private void ShowDeck(int HeroId)
        {
            for (int i = 0; i < DeckPanel.transform.childCount; i++)
            {
                Destroy(DeckPanel.transform.GetChild(i).gameObject);
            }
            // IniCard holds deck ids that key into DataCfg_Decks. It must have at least one entry,
            // because initDeck[0] is read next.
            int[] initDeck = Game.C_CfgData.DataCfg_Hero[HeroId].IniCard;

            // The first deck is announced as selected before the toggles are built, which matches
            // the toggle switched on below.
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("SeletDeck", initDeck[0]));

            for (int i = 0; i < initDeck.Length; i++)
            {
                Transform _item = Instantiate(DeckPrefab);
                _item.SetParent(DeckPanel);
                _item.transform.localScale = Vector3.one;
                bool isLock = true;
                // A deck is open if the save has unlocked it or its config IniLock is 0. Otherwise
                // it is shown locked.
                if (Game.C_PlayerData.Play.playSaveData.UnLockDeck.Contains(initDeck[i])|| Game.C_CfgData.DataCfg_Decks[initDeck[i]].IniLock==0)
                {
                    isLock = false;
                }
                _item.GetComponent<TouchDeckSelet>().ShowDeck(initDeck[i], isLock);
                if (i==0)
                {
                    _item.GetComponent<Toggle>().isOn = true;
                }
                else
                {
                    _item.GetComponent<Toggle>().isOn = false;
                }
                // All toggles share the panel's ToggleGroup, so turning one deck on turns the
                // others off.
                _item.GetComponent<Toggle>().group = DeckPanel.GetComponent<ToggleGroup>();
            }
        }
    }
}
