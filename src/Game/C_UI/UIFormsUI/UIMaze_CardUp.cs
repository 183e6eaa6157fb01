/*
 * A pop-up that previews a card and, in most of its views, confirms an action on it. Other scripts
 * open it and then send a CardUpShow message. The listener added in Awake clears CardPanel, reads
 * the key to choose a view, sets mode, the OK label and cardData, and creates preview cards at
 * scale 2. Btn_OK then sends cardData on MazeEvenCall with a key chosen by mode, sends
 * FinishCardUp, and closes this form and UIMaze_CardUpDesk. mode and cardData carry over between
 * messages; the plain view hides Btn_OK instead of resetting them.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Script Name:    突破牌界面
/// Script 1、该界面在牌界面中自动打开，显示对应的牌和牌的效果。
/// -----------------------      
/// </summary>

namespace WELRINOR
{
    public class UIMaze_CardUp : BaseUIForm
    {
        /// <summary>
        /// Parent of every preview card; it is cleared at the start of each CardUpShow message.
        /// </summary>
        public Transform     CardPanel = null;        //创建卡牌panel
        public Transform     CardPrefab = null;       //卡牌Prefab
        public Transform     TreaPrefab = null;       //宝物Prefab
        public Text          Btn_OK_Text = null;         //确定按钮（复制、变形、升级）
        public Transform     Btn_OK = null;              //确定按钮（复制、变形、升级）

        public Transform     TipShow = null;
        
        /// <summary>
        /// The card that Btn_OK acts on; in the upgrade, remove, change and copy views it is taken
        /// from Dic_CardsDeskData by the sent CardId.
        /// </summary>
        private CardData cardData;
        /// <summary>
        /// Stays 0 until a confirmable view is shown: 1 for upgrade, 2 for remove, 3 for change, 4
        /// for copy, 5 for CardFristShow; CardNormalShow leaves it unchanged.
        /// </summary>
        int mode = 0;
        private void Awake()
        {
            //UI界面的
            CurrentUIType.UIForms_Type = UIFormType.PopUp;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;
            Game.C_Localization.AllBulitText(gameObject);
            //事件注册
            RigisterButtonObjectEvent("Btn_Closed", p =>
            {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_UI.CloseUIForms("UIMaze_CardUp");
            });
            RigisterButtonObjectEvent("Btn_OK", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                // With mode 0 no branch matches, but FinishCardUp is still sent and both forms
                // still close.
                if (mode == 1)
                {
                    //完成当前操作
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("71", cardData));
                    // Only the upgrade mode also sends CardUpFinish on the UI event.
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardUpFinish",0));
                }
                else if (mode == 2)//卡牌消除
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("72", cardData));
                }
                else if (mode == 3)//卡牌变形
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("73", cardData));
                }
                else if (mode == 4)//卡牌复制
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("74", cardData));
                }
                else if (mode == 5)//卡牌首字母
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("75", cardData));
                    Debug.Log(cardData.CardId + "  " + cardData.CardCfgId);
                }
                // Sent for every mode, after that mode's own MazeEvenCall.
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEven, new KeyValuesUpdate("FinishCardUp", 0));

                Game.C_UI.CloseUIForms("UIMaze_CardUp");
                // Also closes UIMaze_CardUpDesk, so confirming ends both forms, while Btn_Closed
                // closes only this one.
                Game.C_UI.CloseUIForms("UIMaze_CardUpDesk");
            });
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.CardUpShow, p =>
            {
                //删除之前显示的牌和效果
                for (int i = 0; i < CardPanel.transform.childCount; i++)
                {
                    // Destroy is deferred to the end of the frame, so childCount doesn't drop
                    // inside the loop and every old child is visited; the cards created below are
                    // added after the loop and survive.
                    Destroy(CardPanel.transform.GetChild(i).gameObject);
                }
                //执行相应显示操作，生成卡牌实例
                //卡牌强化界面
                if (p.Key == "CardUpShow")
                {
                    Btn_OK.gameObject.SetActive(true);
                    mode = 1;
                    Game.C_Localization.BulitText(Btn_OK_Text, 300);
                    // Only CardId of the sent data is used here; everything else comes from the
                    // desk entry.
                    cardData = Game.C_PlayerData.Desk.Dic_CardsDeskData[((CardData)p.Values).CardId];
                    //卡牌实例生成
                    Transform go = GameObject.Instantiate(CardPrefab);
                    go.SetParent(CardPanel);
                    // localScale is set after SetParent, because SetParent keeps world scale by
                    // default and would otherwise change it.
                    go.transform.localScale = new Vector3(2f, 2f, 2f);
                    go.GetComponent<CardItem>().C_ShowCardItem(cardData);
                    Transform go1 = GameObject.Instantiate(CardPrefab);
                    go1.SetParent(CardPanel);
                    go1.transform.localScale = new Vector3(2f, 2f, 2f);
                    CardData showcardData = new CardData();
                    // The right-hand preview is the card shifted by ConstPro.Card_Up_Change, and
                    // its CardId is left at the default.
                    showcardData.CardCfgId = cardData.CardCfgId + ConstPro.Card_Up_Change;
                    showcardData.Frist = cardData.Frist;
                    // Bless is shifted only when it is positive; for example, Bless 0 stays 0, so
                    // a card without one gains none.
                    if (cardData.Bless > 0)
                    {
                        showcardData.Bless = cardData.Bless + ConstPro.Card_Up_Change;
                    }
                    else
                    {
                        showcardData.Bless = cardData.Bless;
                    }
                    go1.GetComponent<CardItem>().C_ShowCardItem(showcardData, false, true);
                }
                //卡牌消除界面
                if (p.Key == "CardRemoveShow")
                {
                    Btn_OK.gameObject.SetActive(true);
                    mode = 2;
                    Game.C_Localization.BulitText(Btn_OK_Text, 308);
                    cardData = Game.C_PlayerData.Desk.Dic_CardsDeskData[((CardData)p.Values).CardId];
                    //卡牌实例生成
                    Transform go = GameObject.Instantiate(CardPrefab);
                    go.SetParent(CardPanel);
                    go.transform.localScale = new Vector3(2f, 2f, 2f);
                    go.GetComponent<CardItem>().C_ShowCardItem(cardData);
                }
                //普通显示界面
                if (p.Key == "CardNormalShow")
                {
                    // Plain view: the confirm button is hidden and mode is left as it was.
                    Btn_OK.gameObject.SetActive(false);
                    // The data is used as sent, not looked up in the desk, because CardId 0 and
                    // negative ids are handled below.
                    cardData = (CardData)p.Values;
                    int _subType = 0;
                    int petindex = 0;
                    // CardId 0 shows the CardCfgId as a treasure, using TreaPrefab.
                    if (cardData.CardId == 0)
                    {
                        
                        Transform go = GameObject.Instantiate(TreaPrefab);
                        go.GetComponent<CardItem>().C_ShowTreaItem(cardData.CardCfgId, false, 1, false);
                        go.SetParent(CardPanel);
                        go.transform.localScale = new Vector3(2f, 2f, 2f);
                    }
                    else if (cardData.CardId < 0)
                    {
                        Transform go = GameObject.Instantiate(CardPrefab);
                        // For example, CardId -20003 gives petindex 20003 % 10000 = 3 and _subType
                        // 20003 / 10000 = 2.
                        petindex = -cardData.CardId % 10000;
                        _subType = -cardData.CardId / 10000;
                        go.GetComponent<CardItem>().C_ShowPetItem(petindex, _subType , false);
                        go.SetParent(CardPanel);
                        go.transform.localScale = new Vector3(2f, 2f, 2f);
                    }
                    else
                    {
                        Transform go = GameObject.Instantiate(CardPrefab);
                        go.GetComponent<CardItem>().C_ShowCardItem(cardData, false, false, false, true);
                        // Positive ids are ordinary cards, shown together with their tip.
                        go.GetComponent<CardItem>().ShowTip();
                        go.SetParent(CardPanel);
                        go.transform.localScale = new Vector3(2f, 2f, 2f);
                    }
                    
                }
                //卡牌变形界面
                if (p.Key == "CardChangeShow")
                {
                    Btn_OK.gameObject.SetActive(true);
                    mode = 3;
                    Game.C_Localization.BulitText(Btn_OK_Text, 318);
                    cardData = Game.C_PlayerData.Desk.Dic_CardsDeskData[((CardData)p.Values).CardId];
                    //卡牌实例生成
                    Transform go = GameObject.Instantiate(CardPrefab);
                    go.SetParent(CardPanel);
                    go.transform.localScale = new Vector3(2f, 2f, 2f);
                    go.GetComponent<CardItem>().C_ShowCardItem(cardData);
                    Transform go1 = GameObject.Instantiate(CardPrefab);
                    go1.SetParent(CardPanel);
                    go1.transform.localScale = new Vector3(2f, 2f, 2f);
                    // The second preview carries only the CardCfgId and gets a ChangeCardShow
                    // component before it is filled.
                    CardData changedata = new CardData();
                    changedata.CardCfgId = cardData.CardCfgId;
                    go1.gameObject.AddComponent<ChangeCardShow>();
                    go1.GetComponent<CardItem>().C_ShowCardItem(changedata);
                }
                //卡牌复制界面
                if (p.Key == "CardCopyShow")
                {
                    Btn_OK.gameObject.SetActive(true);
                    mode = 4;
                    Game.C_Localization.BulitText(Btn_OK_Text, 317);
                    cardData = Game.C_PlayerData.Desk.Dic_CardsDeskData[((CardData)p.Values).CardId];
                    //卡牌实例生成
                    Transform go = GameObject.Instantiate(CardPrefab);
                    go.SetParent(CardPanel);
                    go.transform.localScale = new Vector3(2f, 2f, 2f);
                    go.GetComponent<CardItem>().C_ShowCardItem(cardData);
                }
                //卡牌变首字母
                if (p.Key == "CardFristShow")
                {
                    Btn_OK.gameObject.SetActive(true);
                    mode = 5;
                    // The sent data carries the new Frist, while the desk entry for its CardId is
                    // shown on the left as the card is now.
                    CardData fristCardData = ((CardData)p.Values);
                    CardData deskCardData = Game.C_PlayerData.Desk.Dic_CardsDeskData[fristCardData.CardId];
                    // The label's text id is offset by the sent Frist; for example, Frist 2 gives
                    // text 341.
                    Game.C_Localization.BulitText(Btn_OK_Text, 339 + fristCardData.Frist);
                    // TipShow appears only when the desk card already has a nonzero Frist.
                    if (deskCardData.Frist == 0)
                    {
                        TipShow.gameObject.SetActive(false);
                    }
                    else
                    {
                        TipShow.gameObject.SetActive(true);
                    }
                    //卡牌实例生成
                    Transform go = GameObject.Instantiate(CardPrefab);
                    go.SetParent(CardPanel);
                    go.transform.localScale = new Vector3(2f, 2f, 2f);
                    go.GetComponent<CardItem>().C_ShowCardItem(deskCardData);
                    Transform go1 = GameObject.Instantiate(CardPrefab);
                    go1.SetParent(CardPanel);
                    go1.transform.localScale = new Vector3(2f, 2f, 2f);
                    // cardData is overwritten field by field, not reassigned, so it takes the sent
                    // CardCfgId, Frist, CardId and Bless; this is what the right-hand preview
                    // shows and what OK sends with key 75.
                    cardData.CardCfgId = fristCardData.CardCfgId;
                    cardData.Frist = fristCardData.Frist;
                    cardData.CardId = fristCardData.CardId;
                    cardData.Bless = fristCardData.Bless;
                    go1.GetComponent<CardItem>().C_ShowCardItem(cardData, false, false, false, false);
                }
            });   
        }
    }
}
