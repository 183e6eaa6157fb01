/*
 * A leaderboard pop-up. It fetches the player's rank, then loads a ten-entry page around it and
 * lists each entry, marking the player's own row and the rows still open to challenge. Two
 * messages open it. "MyRankFight" shows it at once with challenges enabled and the close button
 * hidden. "MyRankShow" plays end music, fades the background and shows it read-only after two
 * seconds. A "Fight" message with a rank number starts a challenge against that entry using the
 * last loaded page.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


namespace WELRINOR
{
    public class UIRank : BaseUIForm
    {
        public Transform RankPrefab;
        public Transform ShowPanel;
        public Button Closed;
        public Transform BG;
        public Transform Btn_NetWork;
        public Transform TextPrefab;
        public Transform Panel;
        public Transform ScrollPanel;
        /// <summary>
        /// True in the read-only "MyRankShow" mode, where ShowRankDesk turns off every challenge
        /// flag.
        /// </summary>
        bool show = false;
        /// <summary>
        /// Last loaded page. M_StartNum holds its first rank number, so FightRankData can turn a
        /// rank back into a list index.
        /// </summary>
        GetRankData M_GetRankData;
        int M_StartNum;
        void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.PopUp;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

            Game.C_Localization.AllBulitText(gameObject);

            RigisterButtonObjectEvent("btn_Closed", p =>
            {
                Game.C_Audio.PlaySound(SoundChannel.Btn_Click);
                Game.C_Scene.LoadScene((int)SceneId.LogonScene);
            });

            RigisterButtonObjectEvent("btn_Network", p =>
            {
                Game.C_Audio.PlaySound(SoundChannel.Btn_Click);
                NetWorkMyRank();
            });


            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.Rank, p =>
            {
                if (p.Key == "Fight")
                {
                    FightRankData((int)p.Values);
                }
                if (p.Key == "MyRankFight")
                {
                    show = false;
                    ShowPanel.gameObject.SetActive(true);
                    Closed.gameObject.SetActive(false);
                    NetWorkMyRank();
                }

                if (p.Key == "MyRankShow")
                {
                    show = true;
                    Game.C_Audio.PlaySound(SoundChannel.Game_Lose);
                    Game.C_Audio.PlayMusic("Bgm_Main_1");
                    BG.GetComponent<TweenAlpha>().enabled = true;
                    StartCoroutine(AutoMyRank(2f));
                }


            });
        }




        /// <summary>
        /// The player's rank key is the system uid plus "_" plus the time of the newest log record.
        /// ShowRankDesk builds the same key to find the player's own row.
        /// </summary>
        private void NetWorkMyRank()
        {
            Action<string> allok = delegate (string s)
            {
                GetRankNum(s);
            };

            Action<string> allerror = delegate (string s)
            {

                ReturnMyRank(s);

            };

            string runTime = Game.C_PlayerData.Logs.List_LogRecordData[Game.C_PlayerData.Logs.List_LogRecordData.Count - 1].time;
            Game.C_Network.GetMyRank(Game.C_PlayerData.Play.playSaveData.SysUId + "_" + runTime, allok, allerror);
        }

        /// <summary>
        /// Failure path for every request: it shows tip 806 and makes the network button visible
        /// again so the player can retry.
        /// </summary>
        private void ReturnMyRank(string s)
        {
            Debug.Log(s);
            ShowText(806);
            Btn_NetWork.gameObject.SetActive(true);
        }

        private void ShowRankDesk(List<PlayerRankData> RanksData, int Startnum = 1)
        {
            for (int i = 0; i < Panel.transform.childCount; i++)
            {
                Destroy(Panel.transform.GetChild(i).gameObject);
            }
            // Rows beyond five stretch the scroll content 70 units each; for example, 10 rows move
            // offsetMin.y to -350.
            int sizety = Mathf.Max(RanksData.Count - 5, 0) * -70;

            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, sizety);

            Debug.Log("Startnum=" + Startnum);
            for (int i = 0; i < RanksData.Count; i++)
            {
                Transform t = Instantiate(RankPrefab);
                t.SetParent(Panel);
                t.transform.localScale = Vector3.one;
                bool my = false;
                bool fight = false;
                string myUid = (Game.C_PlayerData.Play.playSaveData.SysUId + "_" + Game.C_PlayerData.Logs.List_LogRecordData[Game.C_PlayerData.Logs.List_LogRecordData.Count - 1].time);
                if (RanksData[i].uid == myUid)
                {
                    my = true;
                }

                // A row can be challenged while its uid is not yet in m_FinishFight. If that list
                // is null, no row can be challenged.
                if (Game.C_PlayerData.Hero.heroSaveData.m_FinishFight != null && !Game.C_PlayerData.Hero.heroSaveData.m_FinishFight.Contains(RanksData[i].uid))
                {
                    fight = true;
                }

                if (show)
                {
                    fight = false;
                }

                // Displayed rank is the page start plus the row index.
                t.GetComponent<RankPlayerItem>().C_ShowRankPlayerItem(RanksData[i], i + Startnum, my, fight);
               
            }
        }

        /// <summary>
        /// Same request as NetWorkMyRank, but after a delay and with the close button shown.
        /// </summary>
        IEnumerator AutoMyRank(float times)
        {
            yield return new WaitForSeconds(times);
            ShowPanel.gameObject.SetActive(true);
            Closed.gameObject.SetActive(true);
            Action<string> allok = delegate (string s)
            {
                GetRankNum(s);
            };

            Action<string> allerror = delegate (string s)
            {
                ReturnMyRank(s);
            };
            string runTime = Game.C_PlayerData.Logs.List_LogRecordData[Game.C_PlayerData.Logs.List_LogRecordData.Count - 1].time;
            Game.C_Network.GetMyRank(Game.C_PlayerData.Play.playSaveData.SysUId + "_" + runTime, allok, allerror);
            yield return null;
        }

        private void GetRankNum(string datastr)
        {
            RankIdNumdata datas = JsonConvert.DeserializeObject<RankIdNumdata>(datastr);
            int Startnum = 0;
            // A rank of -1 or 1000 and above loads the page from 990. Otherwise the page starts
            // five places above the player, but not before 1; for example, rank 12 gives 7 to 16
            // and rank 3 gives 1 to 10.
            if (datas.data.rank == -1 || datas.data.rank >= 1000)
            {
                Startnum = 990;
            }
            else
            {
                Startnum = Mathf.Max((datas.data.rank - 5), 1);
            }
            Action<string> allok = delegate (string s)
            {
                GetRankData(s, Startnum);
            };

            Action<string> allerror = delegate (string s)
            {

                ReturnMyRank(s);
            };


            Game.C_Network.GetRank(Startnum, 10, allok, allerror);
            Debug.Log(datas.code + "   " + datas.data.rank);
        }

        private void GetRankData(string s, int Startnum)
        {
            Debug.Log(s);
            Btn_NetWork.gameObject.SetActive(false);
            M_GetRankData = JsonConvert.DeserializeObject<GetRankData>(s);
            // Stored together so that a later "Fight" message indexes this same page.
            M_StartNum = Startnum;
            ShowRankDesk(M_GetRankData.data.ranks, Startnum);
        }

        private void FightRankData(int s)
        {
            // The message carries a displayed rank number; with start 7, rank 9 maps to index 2.
            PlayerRankData temp = M_GetRankData.data.ranks[s - M_StartNum];

            Debug.Log(s + "  " + (s - M_StartNum) + " " + temp.uid);
            // Recording the uid marks the row as fought, so it will not be offered as a challenge
            // again.
            Game.C_PlayerData.Hero.heroSaveData.m_FinishFight.Add(temp.uid);
            // The reward is a fifth of the opponent's score but at least 100; for example, 800
            // gives 160 and 300 gives 100.
            int addscore = Mathf.Max(100, (int)(temp.score * 0.2f));
            Game.C_PlayerData.Hero.heroSaveData.m_FightScore = addscore;
            Game.C_PlayerData.Hero.heroSaveData.m_SumFightScore += addscore;
            Debug.Log("score=" + addscore + " m_FightScore=" + Game.C_PlayerData.Hero.heroSaveData.m_FightScore + " m_SumFightScore=" + Game.C_PlayerData.Hero.heroSaveData.m_SumFightScore);
            // Saved before the challenge message is sent.
            Game.C_PlayerData.Hero.SaveHeroSaveData(true);
            //开启战斗
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("999", temp));
        }




        /// <summary>
        /// 显示提示
        /// </summary>
        private void ShowText(int id)
        {
            // Temporary tip parented to the form and destroyed after two seconds.
            Transform t = Instantiate(TextPrefab);
            t.SetParent(transform);
            t.transform.localScale = Vector3.one;
            Game.C_Localization.BulitText(t.GetComponent<Text>(), id);
            Destroy(t.gameObject, 2f);
        }

    }
}
