/*
 * Fills a scrollable grid with card items for one card operation at a time. The operation is
 * chosen by an integer code sent on the CardUpDesk or UI message channels, or, when the UI channel
 * sends "ShowSeletDeck", the grid shows a config deck's cards instead. Each listing method
 * destroys the grid's current children and instantiates one prefab per qualifying card. It then
 * attaches the touch component for that operation and updates the empty-list label. Finally it
 * lowers the scroll panel's bottom edge to fit the number of five-card rows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UIMaze_CardUpDesk : BaseUIForm
    {

        public Transform CardPrefab;
        /// <summary>
        /// Used by the remove and copy listings; every other listing uses CardPrefab.
        /// </summary>
        public Transform CardRemovePrefab;
        /// <summary>
        /// CardPanel holds the listed items, and ScrollPanel's bottom offset is resized after each
        /// fill to fit them.
        /// </summary>
        public Transform CardPanel;
        public Transform ScrollPanel;
        public Text Tile;

        public Text NoCardTile;

        void Awake()
        {

            CurrentUIType.UIForms_Type = UIFormType.Fixed;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

            Game.C_Localization.AllBulitText(gameObject);

            // Both buttons only play a sound and close this form by name; Return and Ok differ
            // only in which sound they play.
            RigisterButtonObjectEvent("Btn_Return", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_UI.CloseUIForms("UIMaze_CardUpDesk");
            });
            RigisterButtonObjectEvent("Btn_Ok", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_UI.CloseUIForms("UIMaze_CardUpDesk");
            });

            // One handler serves both channels: the key is a mode code and Values is cast straight
            // to int, so senders must box an int for every code except 1, 3 and 4, which ignore
            // it.
            MsgEvent.DelMessageDelivery onDesk = delegate (KeyValuesUpdate p)
            {
                int code;
                if (!int.TryParse(p.Key, out code)) return; //UI频道的其他消息
                switch (code)
                {
                    // Code 0 lists cards whose config UpCard is below 1, filtered by the card type
                    // in Values, where 0 means all types.
                    case 0:
                        Game.C_Localization.BulitText(Tile, 321);
                        CardUpDesk((int)p.Values);
                        break;
                    case 1:
                        Game.C_Localization.BulitText(Tile, 320);
                        CardRemoveDesk();
                        break;
                    // Codes 2 and 5 to 12 all go through CardFristDesk with Values as the type
                    // filter and a Frist value of 1 to 9; their title keys run 322 and 325 to 332.
                    case 2:
                        Game.C_Localization.BulitText(Tile, 322);
                        CardFristDesk((int)p.Values, 1);
                        break;
                    case 3:
                        Game.C_Localization.BulitText(Tile, 323);
                        CardChangeDesk();
                        break;
                    case 4:
                        Game.C_Localization.BulitText(Tile, 324);
                        CardCopyDesk();
                        break;
                    case 5:
                        Game.C_Localization.BulitText(Tile, 325);
                        CardFristDesk((int)p.Values, 2);
                        break;
                    case 6:
                        Game.C_Localization.BulitText(Tile, 326);
                        CardFristDesk((int)p.Values, 3);
                        break;
                    case 7:
                        Game.C_Localization.BulitText(Tile, 327);
                        CardFristDesk((int)p.Values, 4);
                        break;
                    case 8:
                        Game.C_Localization.BulitText(Tile, 328);
                        CardFristDesk((int)p.Values, 5);
                        break;
                    case 9:
                        Game.C_Localization.BulitText(Tile, 329);
                        CardFristDesk((int)p.Values, 6);
                        break;
                    case 10:
                        Game.C_Localization.BulitText(Tile, 330);
                        CardFristDesk((int)p.Values, 7);
                        break;
                    case 11:
                        Game.C_Localization.BulitText(Tile, 331);
                        CardFristDesk((int)p.Values, 8);
                        break;
                    case 12:
                        Game.C_Localization.BulitText(Tile, 332);
                        CardFristDesk((int)p.Values, 9);
                        break;
                    // Code 13 fixes the type filter at 3 and derives both the title and the Frist
                    // value from Values, e.g. Values 2 gives title key 373 and Frist value 12.
                    case 13:
                        Game.C_Localization.BulitText(Tile, 371 + (int)p.Values);
                        CardFristDesk(3, (int)p.Values + 10);
                        break;
                }

            };
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.CardUpDesk, onDesk);
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, onDesk); //MazeManager、CityManager、宝物与迷宫技能在UI频道发同样的键

            // A second listener on the UI channel; onDesk ignores this key because it does not
            // parse as an int.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, delegate (KeyValuesUpdate p)
            {
                if (p.Key == "ShowSeletDeck")
                {
                    ShowDeck((int)p.Values);
                }
            });
        }

        /// <summary>
        /// Lists a config deck's card ids for display: each item gets CardId 1 and the card id as
        /// CardCfgId, plus a TouchCardShow pointed at the item's small card view.
        /// </summary>
        void ShowDeck(int deckId)
        {
            // Destroy is deferred until the end of the frame, so the children stay in place and
            // indexing up to childCount remains valid during the loop; the new items are added
            // alongside them meanwhile.
            for (int i = 0; i < CardPanel.transform.childCount; i++)
            {
                Destroy(CardPanel.transform.GetChild(i).gameObject);
            }

            Game.C_Localization.BulitText(Tile, 1111);

            // cardNum is the deck's array length, so the height below counts every card in the
            // deck.
            int cardNum = Game.C_CfgData.DataCfg_Decks[deckId].Cards.Length;

            foreach (var card in Game.C_CfgData.DataCfg_Decks[deckId].Cards)
            {
                var cardData = new CardData();
                cardData.CardId = 1;
                cardData.CardCfgId = card;
                Transform cardItem = Instantiate(CardPrefab);
                cardItem.SetParent(CardPanel);
                cardItem.transform.localScale = Vector3.one;
                cardItem.GetComponent<CardItem>().C_ShowCardItem(cardData);
                var touch = cardItem.gameObject.AddComponent<TouchCardShow>();
                touch.smallcard = cardItem.GetComponent<CardItem>().SmallCard;
            }

            NoCardTile.gameObject.SetActive(false);

            // (cardNum + 4) / 5 is the number of five-card rows rounded up, and each row past the
            // first lowers the bottom offset by 280; e.g. 12 cards give 3 rows and offsetMin.y =
            // -560, while 0 to 5 cards give 0.
            int high = (Mathf.Max((cardNum + 4) / 5 - 1, 0)) * -280;
            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, high);


        }

        /// <summary>
        /// Shows owned desk cards whose config UpCard is below 1, limited to one config Type unless
        /// type is 0.
        /// </summary>
        void CardUpDesk(int type)
        {
            int cardNum = 0;
            for (int i = 0; i < CardPanel.transform.childCount; i++)
            {
                Destroy(CardPanel.transform.GetChild(i).gameObject);
            }

            foreach (var card in Game.C_PlayerData.Desk.Dic_CardsDeskData)
            {
                CardData cardData = card.Value;
                // Writes the dictionary key into the card data as CardId before display, so each
                // item carries the key its entry is stored under.
                cardData.CardId = card.Key;
                // Indexing the config table requires every desk card's CardCfgId to exist in
                // DataCfg_Card.
                Cfg_Card cardCfg = Game.C_CfgData.DataCfg_Card[cardData.CardCfgId];

                if (type == 0 || cardCfg.Type == type)
                {

                    if (cardCfg.UpCard < 1)
                    {
                        cardNum++;
                        Transform cardItem = Instantiate(CardPrefab);
                        cardItem.SetParent(CardPanel);
                        cardItem.transform.localScale = Vector3.one;
                        cardItem.gameObject.AddComponent<TouchCardUp>();
                        cardItem.GetComponent<CardItem>().C_ShowCardItem(cardData);
                    }
                }

            }

            // Key 370 fills the empty-list label when no card passed the filters.
            if (cardNum == 0)
            {
                NoCardTile.gameObject.SetActive(true);
                Game.C_Localization.BulitText(NoCardTile, 370);
            }
            else
            {
                NoCardTile.gameObject.SetActive(false);
            }


            int high = (Mathf.Max((cardNum + 4) / 5 - 1, 0)) * -280;
            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, high);


        }

        /// <summary>
        /// Lists every card in Desk without filtering, each with a TouchCardChange attached.
        /// </summary>
        void CardChangeDesk()
        {
            int cardNum = 0;
            for (int i = 0; i < CardPanel.transform.childCount; i++)
            {
                Destroy(CardPanel.transform.GetChild(i).gameObject);
            }

            foreach (var card in Game.C_PlayerData.Desk.Dic_CardsDeskData)
            {
                CardData cardData = card.Value;
                cardData.CardId = card.Key;

                cardNum++;
                Transform cardItem = Instantiate(CardPrefab);
                cardItem.SetParent(CardPanel);
                cardItem.transform.localScale = Vector3.one;
                cardItem.gameObject.AddComponent<TouchCardChange>();
                cardItem.GetComponent<CardItem>().C_ShowCardItem(cardData);


            }

            if (cardNum == 0)
            {
                NoCardTile.gameObject.SetActive(true);
                Game.C_Localization.BulitText(NoCardTile, 370);
            }
            else
            {
                NoCardTile.gameObject.SetActive(false);
            }


            // The listings other than ShowDeck and CardUpDesk drop one more row and a further 100:
            // 12 cards give 3 rows, so (3 − 2) × -280 − 100 = -380, and anything up to 10 cards
            // gives -100.
            int high = (Mathf.Max((cardNum + 4) / 5 - 2, 0)) * -280 - 100;
            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, high);

        }

        /// <summary>
        /// Lists desk cards whose Frist differs from FristType and, unless Cardtype is 0, whose
        /// config Type equals Cardtype; each item's TouchCardFrist receives FristType.
        /// </summary>
        void CardFristDesk(int Cardtype, int FristType)
        {
            int cardNum = 0;
            for (int i = 0; i < CardPanel.transform.childCount; i++)
            {
                Destroy(CardPanel.transform.GetChild(i).gameObject);
            }

            foreach (var card in Game.C_PlayerData.Desk.Dic_CardsDeskData)
            {
                CardData cardData = card.Value;
                cardData.CardId = card.Key;
                Cfg_Card cardCfg = Game.C_CfgData.DataCfg_Card[cardData.CardCfgId];

                // Cards already carrying this Frist value are left out of the list.
                if (cardData.Frist != FristType)
                {

                    if (Cardtype == 0 || cardCfg.Type == Cardtype)
                    {
                        cardNum++;
                        Transform cardItem = Instantiate(CardPrefab);
                        cardItem.SetParent(CardPanel);
                        cardItem.transform.localScale = Vector3.one;
                        cardItem.gameObject.AddComponent<TouchCardFrist>().type = FristType;
                        cardItem.GetComponent<CardItem>().C_ShowCardItem(cardData);
                    }

                }


            }

            if (cardNum == 0)
            {
                NoCardTile.gameObject.SetActive(true);
                Game.C_Localization.BulitText(NoCardTile, 370);
            }
            else
            {
                NoCardTile.gameObject.SetActive(false);
            }


            int high = (Mathf.Max((cardNum + 4) / 5 - 2, 0)) * -280 - 100;
            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, high);


        }

        /// <summary>
        /// Lists every desk card on CardRemovePrefab, each with a TouchCardRemove attached.
        /// </summary>
        void CardRemoveDesk()
        {
            int cardNum = 0;
            for (int i = 0; i < CardPanel.transform.childCount; i++)
            {
                Destroy(CardPanel.transform.GetChild(i).gameObject);
            }

            foreach (var card in Game.C_PlayerData.Desk.Dic_CardsDeskData)
            {
                CardData cardData = card.Value;
                cardData.CardId = card.Key;


                cardNum++;
                Transform cardItem = Instantiate(CardRemovePrefab);
                cardItem.SetParent(CardPanel);
                cardItem.transform.localScale = Vector3.one;
                cardItem.gameObject.AddComponent<TouchCardRemove>();
                cardItem.GetComponent<CardItem>().C_ShowCardItem(cardData);


            }

            if (cardNum == 0)
            {
                NoCardTile.gameObject.SetActive(true);
                Game.C_Localization.BulitText(NoCardTile, 370);
            }
            else
            {
                NoCardTile.gameObject.SetActive(false);
            }


            int high = (Mathf.Max((cardNum + 4) / 5 - 2, 0)) * -280 - 100;
            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, high);


        }

        /// <summary>
        /// Same listing as CardRemoveDesk, also on CardRemovePrefab, but each item gets a
        /// TouchCardCopy.
        /// </summary>
        void CardCopyDesk()
        {
            int cardNum = 0;
            for (int i = 0; i < CardPanel.transform.childCount; i++)
            {
                Destroy(CardPanel.transform.GetChild(i).gameObject);
            }

            foreach (var card in Game.C_PlayerData.Desk.Dic_CardsDeskData)
            {
                CardData cardData = card.Value;
                cardData.CardId = card.Key;



                cardNum++;
                Transform cardItem = Instantiate(CardRemovePrefab);
                cardItem.SetParent(CardPanel);
                cardItem.transform.localScale = Vector3.one;
                cardItem.gameObject.AddComponent<TouchCardCopy>();
                // The touch component is added before C_ShowCardItem runs, as in the other card
                // listings; only ShowDeck adds its component after display.
                cardItem.GetComponent<CardItem>().C_ShowCardItem(cardData);


            }

            if (cardNum == 0)
            {
                NoCardTile.gameObject.SetActive(true);
                Game.C_Localization.BulitText(NoCardTile, 370);
            }
            else
            {
                NoCardTile.gameObject.SetActive(false);
            }


            int high = (Mathf.Max((cardNum + 4) / 5 - 2, 0)) * -280 - 100;
            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, high);


        }

    }
}
