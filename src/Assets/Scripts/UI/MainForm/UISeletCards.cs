/*
 * A card choice pop-up. A "SeletCards" message replaces the panel contents with one clickable card
 * per CardData. A "CardAddHp" message adds one more item showing an amount. The pass button
 * broadcasts "PassCards" and closes the pop-up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UISeletCards : BaseUIForm
    {
        public Transform CardPanel;
        public Transform CardPrefab;
        public Transform CardaddHp;
        List<CardData> CardDatas;
        void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.PopUp;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Pentrate;

            Game.C_Localization.AllBulitText(gameObject);

            RigisterButtonObjectEvent("Btn_Pass", p =>
            {
                Game.C_Audio.PlaySound(SoundChannel.Btn_Click);
                // Passing sends a zero value, then the pop-up closes.
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("PassCards", 0));
                Game.C_UI.CloseUIForms("UISeletCards");
            });

            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, p =>
            {
                if (p.Key == "SeletCards")
                {
                    CardDatas = (List<CardData>)p.Values;
                    for (int i = 0; i < CardPanel.transform.childCount; i++)
                    {
                        // Old cards are destroyed at the end of the frame, so this loop can rely
                        // on childCount while clearing.
                        Destroy(CardPanel.transform.GetChild(i).gameObject);
                    }

                    for (int i = 0; i < CardDatas.Count; i++)
                    {
                        Transform t = Instantiate(CardPrefab);
                        t.SetParent(CardPanel);
                        t.transform.localScale = Vector3.one;
                        // Each card gets a TouchCardSelet so a click on it can be handled as a
                        // choice.
                        t.gameObject.AddComponent<TouchCardSelet>();
                        t.GetComponent<CardItem>().C_ShowCardItem(CardDatas[i], false);
                    }
                }
                // This does not clear the panel, so the item is added after whatever cards are
                // already there. It expects an int value.
                if (p.Key == "CardAddHp")
                {
                    int add = (int)p.Values;
                    Transform t = Instantiate(CardaddHp);
                    t.SetParent(CardPanel);
                    t.transform.localScale = Vector3.one;
                    t.GetComponent<TouchCardAddGold>().ShowAddGold(add);
                }



            });
        }


    }
}
