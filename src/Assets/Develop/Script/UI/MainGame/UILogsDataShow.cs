/*
 * Shows the details of one recorded run. Nothing is drawn until a "LogData" message arrives on the
 * UI channel. Its LogRecordData is stored, and three panels are then rebuilt from it in turn: a
 * card list with copy counts, the treasures, and a single log entry. Each rebuild first destroys
 * that panel's old children, so repeated messages replace the content instead of stacking it.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UILogsDataShow : BaseUIForm
    {
        public Transform CardPrefab;
        public Transform CardPanel;
        public Transform ScrollPanel;
        public Transform TreaPrefab;
        public Transform TreaPanel;
        public Transform LogsPanel;
        public Transform LogsPrefab;
        /// <summary>
        /// Record from the latest LogData message; it stays null until one arrives, and every show
        /// method reads it.
        /// </summary>
        private LogRecordData logRecordData;
        void Awake()
        {
            //初始化
            CurrentUIType.UIForms_Type = UIFormType.Fixed;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
            //初始化文本
            Game.C_Localization.AllBulitText(this.gameObject);
            //注册按钮事件
            RigisterButtonObjectEvent("Btn_Ok", p =>
            {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_UI.CloseUIForms("UILogsDataShow");
            });
            //注册消息监听
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, (p) =>
            {
                // The listener receives every UI message, so other keys are ignored. The record
                // must be stored before the three show calls because each of them reads the field.
                if (p.Key== "LogData")
                {
                    logRecordData = (LogRecordData)p.Values;
                    showCards();
                    showTreas();
                    showLog();
                }
            });
        }

        private void showCards()
        {
            int cardNum = 0;
            Dictionary<int, int> cardsDeskData = new Dictionary<int, int>();

            for (int i = 0; i < CardPanel.transform.childCount; i++)
            {
                // Destroy is deferred to the end of the frame, so the children stay in place while
                // this index loop runs and childCount does not shrink under it.
                Destroy(CardPanel.transform.GetChild(i).gameObject);
            }

            // Without a prepared count table, one is built from Dic_CardsNewDeskData by counting
            // entries per CardCfgId. For example, three entries with id 5 become {5: 3}.
            if (logRecordData.Dic_CardsDeskData == null)
            {
                foreach (var item in logRecordData.Dic_CardsNewDeskData)
                {
                    if (cardsDeskData.ContainsKey(item.Value.CardCfgId))
                    {
                        cardsDeskData[item.Value.CardCfgId]++;
                    }
                    else
                    {
                        cardsDeskData.Add(item.Value.CardCfgId, 1);
                    }
                }
                // cardNum is the number of distinct cards, not total copies, since each key
                // becomes one row.
                cardNum = cardsDeskData.Count;
            }
            else
            {
                cardsDeskData = logRecordData.Dic_CardsDeskData;
                cardNum = logRecordData.Dic_CardsDeskData.Count;
            }
            // Rows hold five cards. Because of integer division, 0 to 9 distinct cards keep the
            // offset at 0, while 12 gives (2 - 1) * -80 = -80, which lowers the bottom edge by one
            // row.
            int height = Mathf.Max((cardNum / 5 - 1), 0) * -80;
            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, height);

            foreach (var item in cardsDeskData)
            {
                Transform _item = Instantiate(CardPrefab);
                _item.SetParent(CardPanel);
                _item.transform.localScale = Vector3.one;
                string str = "";
                // A suffix such as " X3" is added only when a card appears more than once.
                if (item.Value > 1)
                {
                    str = " X" + item.Value;
                }
                Game.C_Localization.BulitText(_item.GetComponent<Text>(), Game.C_CfgData.DataCfg_Card[item.Key].Name, null, str);
            }
        }

        private void showTreas()
        {
            for (int i = 0; i < TreaPanel.transform.childCount; i++)
            {
                Destroy(TreaPanel.transform.GetChild(i).gameObject);
            }
            foreach (var item in logRecordData.Dic_TreasureDeskData)
            {
                Transform _item = Instantiate(TreaPrefab);
                _item.SetParent(TreaPanel);
                _item.transform.localScale = Vector3.one;
                _item.GetComponent<TreaTextItem>().C_ShowTreaItem(item.Key, item.Value);
            }
        }

        private void showLog()
        {
            for (int i = 0; i < LogsPanel.transform.childCount; i++)
            {
                Destroy(LogsPanel.transform.GetChild(i).gameObject);
            }
            Transform _item = Instantiate(LogsPrefab);
            _item.SetParent(LogsPanel);
            _item.transform.localScale = Vector3.one;
            // The single entry is pinned at the panel origin. It is passed false where the record
            // list in UIRecordDesk passes true.
            _item.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            _item.GetComponent<LogsRecordItem>().C_ShowLogsItem(logRecordData, false);

        }

    }
}
