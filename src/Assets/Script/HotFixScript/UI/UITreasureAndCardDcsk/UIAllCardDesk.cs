/*
 * Lists all cards of one category in a scrolling grid. Each category button sets a settings id
 * whose ValArray holds card config ids, and showCards rebuilds the grid from it. showCards runs on
 * enable and after every category press: it clears the old items, sizes the scroll area by row
 * count and creates one item per id. Cards whose base card is locked and missing from the save's
 * UnLockCard list are drawn locked with no touch preview, and the rest are moved to the front of
 * the panel.
 */
using UnityEngine;
using static WELRINOR.Game;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UIAllCardDesk : BaseUIForm
    {
        public Transform CardPrefab;
        public Transform CardPanel;
        public Transform ScrollPanel;
        /// <summary>
        /// The category shown first is 11003; the field keeps its value across enables, so
        /// reopening shows the last chosen category.
        /// </summary>
        private int showCardSetId = 11003;
        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Fixed;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
            C_Localization.AllBulitText(gameObject);
            RigisterButtonObjectEvent("Btn_Ok", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Back");
                C_UI.CloseUIForms("UIAllCardDesk");
            });
            RigisterButtonObjectEvent("Btn_Class1", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Tile");
                showCardSetId = 11001;
                showCards();
            });
            RigisterButtonObjectEvent("Btn_Class2", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Tile");
                showCardSetId = 11002;
                showCards();
            });
            RigisterButtonObjectEvent("Btn_Class3", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Tile");
                showCardSetId = 11003;
                showCards();
            });
            RigisterButtonObjectEvent("Btn_Class4", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Tile");
                showCardSetId = 11004;
                showCards();
            });
            RigisterButtonObjectEvent("Btn_Class0", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Tile");
                showCardSetId = 11010;
                showCards();
            });
            RigisterButtonObjectEvent("Btn_ClassOther", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Tile");
                showCardSetId = 11011;
                showCards();
            });

        }

        private void OnEnable()
        {
            showCards();
        }
        private void showCards()
        {
            for (int i = 0; i < CardPanel.transform.childCount; i++)
            {
                // Destroy is deferred to the end of the frame, so childCount stays fixed during
                // this loop and every old child is removed.
                Destroy(CardPanel.transform.GetChild(i).gameObject);
            }

            // Rows of five: (n + 4) / 5 rounds up, one row is subtracted and the result is clamped
            // at zero before scaling by -280, e.g. 12 cards give 3 rows and -560, while 0 to 5
            // cards give 0.
            int height = (Mathf.Max((C_CfgData.DataCfg_Setting[showCardSetId].ValArray.Length + 4) / 5 - 1, 0)) * -280;
            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, height);

            foreach (var item in C_CfgData.DataCfg_Setting[showCardSetId].ValArray)
            {
                CardData loadCard = new CardData();
                // The CardData carries only the config id for display; CardId is 1 for every
                // entry.
                loadCard.CardId = 1;
                loadCard.CardCfgId = item;

                bool isLock = false;
                Transform cardItem = Instantiate(CardPrefab);
                cardItem.SetParent(CardPanel);
                cardItem.transform.localScale = Vector3.one;
                int unUpgradedId;
                // An upgraded card (UpCard 1) is checked for locking through its base id, found by
                // subtracting ConstPro.Card_Up_Change, so it shares its base card's lock state.
                if (C_CfgData.DataCfg_Card[loadCard.CardCfgId].UpCard == 1)
                {
                    unUpgradedId = loadCard.CardCfgId - ConstPro.Card_Up_Change;
                }
                else
                {
                    unUpgradedId = loadCard.CardCfgId;
                }
                if (C_CfgData.DataCfg_Card[unUpgradedId].Lock == 1)
                {
                    if (!C_PlayerData.Play.playSaveData.UnLockCard.Contains(unUpgradedId))
                    {
                        isLock = true;
                    }
                    else
                    {
                        // Each unlocked card is moved to the front as it is created, so unlocked
                        // cards end up ahead of locked ones, in reverse config order.
                        cardItem.SetAsFirstSibling();
                        cardItem.gameObject.AddComponent<TouchCardShow>().smallcard = cardItem.GetComponent<CardItem>().SmallCard;
                    }
                }
                else
                {
                    cardItem.SetAsFirstSibling();
                    cardItem.gameObject.AddComponent<TouchCardShow>().smallcard = cardItem.GetComponent<CardItem>().SmallCard;
                }
                // isLock is true only for a locked base card that is not yet unlocked; it is the
                // only thing that changes how C_ShowCardItem draws the card.
                cardItem.GetComponent<CardItem>().C_ShowCardItem(loadCard, false, false, isLock);
            }
        }
    }
}
