/*
 * Runs a maze shop that sells cards and treasures and offers paid card removal and card change.
 * Prices are set once in Start from the hero level, the ShopCard attribute and the past purchase
 * counts. The stock arrives as an AreaAwardData in a "ShopAward" message and is rebuilt into
 * CardPanel. The Remove and Change buttons check the gold, note the completion key they expect,
 * and open the deck panel in mode 1 or 3. Gold is taken only when the matching key comes back.
 * Btn_Ok closes the shop and sends ShopExit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace WELRINOR
{
    public class UIMaze_Shop : BaseUIForm
    {
        public Transform CardPrefab;
        public Transform TreaPrefab;
        public Transform CardPanel;
        public Transform ScrollPanel;
        public Transform BtnRemoveCard;
        public Text RemoveCardGold;
        public Transform BtnChangeCard;
        public Text ChangeCardGold;
        /// <summary>
        /// Stock from the last ShopAward message. ShowShopItem reads it, so it must be set before
        /// that method runs.
        /// </summary>
        private AreaAwardData data;
        private int RemovePrice;
        private int ChangePrice;
        private string ShopDeskKey;//本店打开卡组所等的完成消息，其他来源的移除、变形不收费
        void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Normal;//窗体类型
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;//显示类型
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;//遮罩类型	
            Game.C_Localization.AllBulitText(gameObject);
            RigisterButtonObjectEvent("Btn_Remove", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Click");
                // Gold is checked here, but it is charged later, when the deck panel reports
                // completion.
                if (Game.C_PlayerData.Hero.heroSaveData.m_HeroGold >= RemovePrice)
                {
                    ShopDeskKey = "CardRemove";
                    Game.C_UI.ShowUIForms("UIMaze_CardUpDesk");
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.CardUpDesk,
                        new KeyValuesUpdate(1.ToString(), 0));
                }
                else {
                    // Not enough gold sends ShowText with id 1000 and opens nothing.
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI,
                new KeyValuesUpdate("ShowText", 1000));
                }

            });
            RigisterButtonObjectEvent("Btn_Change", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Click");
                if (Game.C_PlayerData.Hero.heroSaveData.m_HeroGold >= ChangePrice)
                {
                    ShopDeskKey = "CardChange";
                    Game.C_UI.ShowUIForms("UIMaze_CardUpDesk");
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.CardUpDesk,
                        new KeyValuesUpdate(3.ToString(), 0));
                }
                else
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI,
                new KeyValuesUpdate("ShowText", 1000));
                }
            });
            RigisterButtonObjectEvent("Btn_Ok", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Back");
                // Clearing the key means a deck result that arrives after leaving is not charged.
                ShopDeskKey = null;
                Game.C_UI.CloseUIForms("UIMaze_Shop");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI,
        new KeyValuesUpdate("ShopExit",0));
            });
            //监听事件
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, delegate (KeyValuesUpdate p)
            {
                if (p.Key == "ShopAward")
                {
                    data = (AreaAwardData)p.Values;
                    ShowShopItem();
                }
                // Matching ShopDeskKey ties the charge to a request made by this shop. Clearing
                // the key first makes sure a second identical message does not charge twice.
                if (p.Key == "CardRemove" && ShopDeskKey == p.Key)
                {
                    ShopDeskKey = null;
                    Game.C_PlayerData.Hero.heroSaveData.m_HeroGold -= RemovePrice;
                    // The count raises future prices through the formulas in Start. The button is
                    // hidden, so each service can be bought once per shop panel.
                    Game.C_PlayerData.Hero.heroSaveData.ShopRemoveCount++;
                    BtnRemoveCard.gameObject.SetActive(false);
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI,
               new KeyValuesUpdate("GoldUpData", 0));
                }
                if (p.Key == "CardChange" && ShopDeskKey == p.Key)
                {
                    ShopDeskKey = null;
                    // Same flow as removal, charged at ChangePrice.
                    Game.C_PlayerData.Hero.heroSaveData.m_HeroGold -= ChangePrice;
                    Game.C_PlayerData.Hero.heroSaveData.ShopChangeCount++;
                    BtnChangeCard.gameObject.SetActive(false);
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI,
               new KeyValuesUpdate("GoldUpData", 0));
                }

            });
        }
        /// <summary>
        /// The base price and the step per earlier purchase depend on the level. With a ShopCard
        /// use, the base price is used no matter what was bought before. For example, at level 3 or
        /// more with no ShopCard and two earlier removals, removal costs 150 + 2*150 = 450; with
        /// one earlier change, a change costs 100 + 50 = 150. Below level 3 the same counts give 50
        /// + 200 = 250 and 25 + 25 = 50.
        /// </summary>
        void Start()
        {
            if (Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel >= 3)
            {
                if (Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.ShopCard] > 0)
                {
                    RemovePrice = 150;
                    ChangePrice = 100;
                }
                else
                {
                    RemovePrice = 150 + Game.C_PlayerData.Hero.heroSaveData.ShopRemoveCount * 150;
                    ChangePrice = 100 + Game.C_PlayerData.Hero.heroSaveData.ShopChangeCount * 50;

                }
            }
            else
            {
                if (Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.ShopCard] > 0)
                {
                    RemovePrice = 50;
                    ChangePrice = 25;
                }
                else
                {
                    RemovePrice = 50 + Game.C_PlayerData.Hero.heroSaveData.ShopRemoveCount * 100;
                    ChangePrice = 25 + Game.C_PlayerData.Hero.heroSaveData.ShopChangeCount * 25;
                }
            }
            ChangeCardGold.text = ChangePrice.ToString();
            RemoveCardGold.text = RemovePrice.ToString();
        }
        private void ShowShopItem()
        {          
            //移除上次显示的卡牌
            for (int i = 0; i < CardPanel.transform.childCount; i++)
            {
                Destroy(CardPanel.transform.GetChild(i).gameObject);
            }
            // The scroll area grows by 280 for each full row of five beyond the first two rows.
            // With 17 items, 17 / 5 = 3, minus 2 is 1, giving -280. With 12 items, 2 - 2 = 0, so
            // there is no extension, and below 10 items Max keeps it at 0.
            int height = Mathf.Max((data.Cards.Count + data.Treasure.Count) / 5 - 2,0)*(-280);
            ScrollPanel.GetComponent<RectTransform>().offsetMin
                = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, height);
            for (int i = 0; i < data.Cards.Count; i++)
            {
                CardData Card = data.Cards[i];
                Transform obj = Instantiate(CardPrefab);
                obj.SetParent(CardPanel);
                obj.transform.localScale = Vector3.one;
                // The touch handler is added at runtime and given the CardItem's SmallCard, so the
                // prefab itself does not need to carry it.
                obj.gameObject.AddComponent<TouchCardShop>().smallcard = obj.GetComponent<CardItem>().SmallCard;
                obj.GetComponent<CardItem>().C_ShowCardItem(Card, true, false,false,false);
            }

            // Treasures go into the same panel after the cards and use the same CardItem
            // component, rendered through C_ShowTreaItem.
            for (int i = 0; i < data.Treasure.Count; i++)
            {
                int TreaId = data.Treasure[i];
                Transform obj = Instantiate(TreaPrefab);
                obj.SetParent(CardPanel);
                obj.transform.localScale = Vector3.one;
                obj.gameObject.AddComponent<TouchTreaShop>().smallcard = obj.GetComponent<CardItem>().SmallCard;
                obj.GetComponent<CardItem>().C_ShowTreaItem(TreaId, true, 1,false);
            }
        }
    }
}
