/*
 * Runs a record screen with three tabs (logs, achievements and monsters) that all draw into the
 * same LogsPanel. Each tab clears the panel and stretches the scroll area by 130 units for every
 * entry past the fifth. It then creates one prefab per entry. The logs tab is drawn when the
 * screen starts, unlocked achievements and monsters are moved to the top of their lists, and
 * LogText appears only when there are no logs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UIRecordDesk : BaseUIForm
    {
        public Transform AchievePrefab;
        public Transform LogsPrefab;
        public Transform MonsterPrefab;
        public Transform LogsPanel;
        public Transform ScrollPanel;
        public Transform LogText;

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
                Game.C_UI.CloseUIForms("UIRecordDesk");
            });
            RigisterButtonObjectEvent("Btn_Logs", p =>
            {
                Game.C_Audio.PlaySound("Btn_Tile");
                ShowLogsData();
            });
            RigisterButtonObjectEvent("Btn_Achieve", p =>
            {
                Game.C_Audio.PlaySound("Btn_Tile");
                ShowAchieveData();
            });
            RigisterButtonObjectEvent("Btn_Monster", p =>
            {
                Game.C_Audio.PlaySound("Btn_Tile");
                ShowMonsterData();
            });
        }

        /// <summary>
        /// Start runs after Awake, so the buttons are already registered when the logs tab is drawn
        /// as the default view.
        /// </summary>
        void Start()
        {
            ShowLogsData();
        }

        private void ShowLogsData()
        {
            for (int i = 0; i < LogsPanel.transform.childCount; i++)
            {
                Destroy(LogsPanel.transform.GetChild(i).gameObject);
            }
            // Five entries fit without scrolling. With 8 records the bottom offset becomes (8 - 5)
            // * -130 = -390.
            int height = Mathf.Max((Game.C_PlayerData.Logs.List_LogRecordData.Count - 5), 0) * -130;
            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, height);
            // An empty log list shows localized text 147 in place of entries.
            if (Game.C_PlayerData.Logs.List_LogRecordData.Count == 0)
            {
                LogText.gameObject.SetActive(true);
                Game.C_Localization.BulitText(LogText.GetComponent<Text>(), 147);
            }
            else
            {
                LogText.gameObject.SetActive(false);
            }
            // Walks the list backwards so the last stored record is placed first in the panel.
            for (int i = Game.C_PlayerData.Logs.List_LogRecordData.Count - 1; i >= 0 ; i--)
            {
                Transform _item = Instantiate(LogsPrefab);
                _item.SetParent(LogsPanel);
                _item.transform.localScale = Vector3.one;
                LogRecordData logRecordData = Game.C_PlayerData.Logs.List_LogRecordData[i];
                // Each record is stamped with its index in List_LogRecordData before it is handed
                // to its item.
                logRecordData.idTemp = i;
                _item.GetComponent<LogsRecordItem>().C_ShowLogsItem(logRecordData,true);
            }
        }

        private void ShowAchieveData()
        {
            for (int i = 0; i < LogsPanel.transform.childCount; i++)
            {
                Destroy(LogsPanel.transform.GetChild(i).gameObject);
            }
            int height = Mathf.Max((Game.C_CfgData.DataCfg_Achieve.Count - 5), 0) * -130;
            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, height);
            LogText.gameObject.SetActive(false);
            foreach (var item in Game.C_CfgData.DataCfg_Achieve)
            {
                Transform _item = Instantiate(AchievePrefab);
                _item.SetParent(LogsPanel);
                _item.transform.localScale = Vector3.one;
                bool isUnLocked = false;
                if (Game.C_PlayerData.Play.playSaveData.UnLockAchieve.Contains(item.Key))
                {
                    isUnLocked = true;
                    // Moving an unlocked entry to the first sibling puts it above the locked ones.
                    // Among themselves, unlocked entries end up in reverse iteration order, since
                    // each one pushes the previous one down to second place.
                    _item.SetAsFirstSibling();
                }
                _item.GetComponent<AchieveRecordItem>().C_ShowAchieveItem(item.Key,isUnLocked);
            }
        }

        private void ShowMonsterData()
        {
            for (int i = 0; i < LogsPanel.transform.childCount; i++)
            {
                Destroy(LogsPanel.transform.GetChild(i).gameObject);
            }
            int height = Mathf.Max((Game.C_CfgData.DataCfg_Teams.Count - 5), 0) * -130;
            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, height);
            LogText.gameObject.SetActive(false);
            foreach (var item in Game.C_CfgData.DataCfg_Teams)
            {
                // Entries keyed 999 are skipped, so no monster item is made for them.
                if (item.Key!=999)
                {

                    Transform _item = Instantiate(MonsterPrefab);
                    _item.SetParent(LogsPanel);
                    _item.transform.localScale = Vector3.one;
                    bool isUnLocked = false;
                    if (Game.C_PlayerData.Play.playSaveData.UnLockTeam.Contains(item.Key))
                    {
                        isUnLocked = true;
                        // Same ordering as achievements: unlocked teams rise above locked ones,
                        // with the last unlocked one at the top.
                        _item.SetAsFirstSibling();
                    }

                    _item.GetComponent<MonsterRecordItem>().C_ShowMonsterItem(item.Key, isUnLocked);
                }
            }
        }
    }


}
