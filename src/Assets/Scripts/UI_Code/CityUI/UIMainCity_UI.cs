/*
 * Fixed overlay for the main city that turns button clicks into UI-channel messages and reacts to
 * reward-flow messages on the same channel. Keys Mod0 to Mod4 switch which of the Start, Return
 * and Net buttons are visible and pop a timed dialogue. Mod1 deals six cards into two panels and
 * Mod2 fills the award panel with treasures. CardAddBless and CardAddBase come back from the touch
 * components added to those cards, and they move the flow from the bless panel to the base panel
 * and then back to the Start button.
 */
using WELRINOR;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    [DefaultExecutionOrder(5200)]
    public class UIMainCity_UI : BaseUIForm
    {
        public Transform StartBtn, RetBtn, NetBtn, AwardPanel, CardsAddPanel, CardsBasePanel;
        public Transform DialoguePrefab, TreaPrefab, CardPrefab;

        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Fixed;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
            Game.C_Localization.AllBulitText(gameObject);
            // Each button plays its own sound before it acts; btn_Ret leaves for the logon scene
            // instead of sending a message.
            RigisterButtonObjectEvent("btn_Start", p =>
            {
                Game.C_Audio.PlaySound("Btn_Ready");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI,
                    new KeyValuesUpdate("CityIsLandIni", 0));
            });
            RigisterButtonObjectEvent("btn_Ret", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_Scene.LoadScene((int)SceneId.LogonScene);
            });
            RigisterButtonObjectEvent("btn_Net", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI,
                    new KeyValuesUpdate("ReturnArea", 0));
            });
            
            // One listener handles every key. The checks are independent ifs, so a key that
            // matches none of them is ignored.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, p =>
            {
                if (p.Key == "Mod0")
                {
                    StartBtn.gameObject.SetActive(true);
                    ShowDialogue(801);

                }
                if (p.Key == "Mod1")
                {
                    StartBtn.gameObject.SetActive(false);
                    ShowDialogue(802);
                    // Values must be an AreaAwardData whose Cards holds at least six entries:
                    // indexes 0 to 2 go to the bless panel and 3 to 5 go to the base panel.
                    var cards = ((AreaAwardData) p.Values).Cards;
                    for (int i = 0; i < 3; i++)
                    {
                        Transform card = GameObject.Instantiate(CardPrefab);
                        card.SetParent(CardsAddPanel);
                        // SetParent keeps the world transform by default, so local scale is reset
                        // here; the touch component's Start later sets it to 1.5.
                        card.transform.localScale = Vector3.one;
                        card.gameObject.AddComponent<TouchCardAddBless>();
                        var item = card.GetComponent<CardItem>();
                        item.C_ShowCardItem(cards[i]);
                    }

                    for (int i = 3; i < 6; i++)
                    {
                        Transform card = GameObject.Instantiate(CardPrefab);
                        card.SetParent(CardsBasePanel);
                        card.transform.localScale = Vector3.one;
                        card.gameObject.AddComponent<TouchCardAddBase>();
                        var item = card.GetComponent<CardItem>();
                        item.C_ShowCardItem(cards[i]);
                    }

                    // Only the bless choice is shown at first; CardAddBless swaps to the base
                    // panel.
                    CardsAddPanel.gameObject.SetActive(true);
                    CardsBasePanel.gameObject.SetActive(false);
                }

                if (p.Key == "Mod2")
                {
                    AwardPanel.gameObject.SetActive(true);
                    ShowDialogue(803);
                    var treas = ((AreaAwardData) p.Values).Treasure;
                    // Destroy is deferred to the end of the frame, so childCount stays fixed
                    // through this loop and every old treasure is removed, while the new ones
                    // added below survive.
                    for (int i = 0; i < AwardPanel.transform.childCount; i++)
                    {
                        GameObject.Destroy(AwardPanel.transform.GetChild(i).gameObject);
                    }

                    for (int i = 0; i < treas.Count; i++)
                    {
                        Transform tras = GameObject.Instantiate(TreaPrefab);
                        tras.SetParent(AwardPanel);
                        tras.transform.localScale = Vector3.one;
                        tras.gameObject.AddComponent<TouchTreaSelet>();
                        var item = tras.GetComponent<CardItem>();
                        item.C_ShowTreaItem(treas[i]);
                    }
                }

                // The && short-circuits, so Values is unboxed as int only for Mod3; Mod3 with any
                // non-zero value does nothing here.
                if (p.Key == "Mod3" && (int)p.Values == 0)
                {
                    RetBtn.gameObject.SetActive(false);
                    NetBtn.gameObject.SetActive(false);
                    StartBtn.gameObject.SetActive(true);
                    ShowDialogue(805);
                }

                if (p.Key == "Mod4")
                {
                    RetBtn.gameObject.SetActive(true);
                    NetBtn.gameObject.SetActive(true);
                    StartBtn.gameObject.SetActive(false);
                    // Values must be a string here; it fills the parameter of dialogue text 806.
                    ShowDialogue(806,(string)p.Values);
                }
                
                if (p.Key == "TreaAward")
                {
                    AwardPanel.gameObject.SetActive(false);
                    StartBtn.gameObject.SetActive(true);
                }
                
                if (p.Key == "CardAddBless")
                {
                    CardsAddPanel.gameObject.SetActive(false);
                    CardsBasePanel.gameObject.SetActive(true);
                    ShowDialogue(804);
                }
                
                if (p.Key == "CardAddBase")
                {
                    CardsBasePanel.gameObject.SetActive(false);
                    StartBtn.gameObject.SetActive(true);
                }
            });
        }
        
        /// <summary>
        /// Spawns a dialogue box 150 units above this form's anchor, with title text 800 and body
        /// text textId, and destroys it after 4 seconds; overlapping calls stack separate boxes.
        /// </summary>
        private void ShowDialogue(int textId,string data="")
        {
            Transform texts = GameObject.Instantiate(DialoguePrefab);
            texts.SetParent(transform);
            texts.transform.localScale = Vector3.one;
            texts.GetComponent<RectTransform>().anchoredPosition=new Vector2(0,150);
            Game.C_Localization.BulitText(texts.Find("Name").GetComponent<Text>(),
                800);
            // An empty data string selects the overload without parameters, so an empty parameter
            // is never passed.
            if (data != "")
            {
                Game.C_Localization.BulitText(texts.Find("Des").GetComponent<Text>(),
                    textId,new []{data});
                
            }
            else
            {
                
                Game.C_Localization.BulitText(texts.Find("Des").GetComponent<Text>(),
                    textId);
            }
            GameObject.Destroy(texts.gameObject, 4f);
        }
        
        
    }
}
