/*
 * Drives the end-of-game screen in three stages. A result message sets the title, the return
 * target and the score list. The continue button then shows the score breakdown and starts the
 * hero experience bar. Each level reached while the bar animates pauses it and shows an award card
 * until the get button resumes it. The "HeroExp" message must arrive before the continue button is
 * pressed, because that handler reads expData. CreatExp sets the level bounds and cardid that
 * Update and ShowCard then use. A treasure message shows a treasure item on its own panel three
 * seconds later.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UIGameEnd : BaseUIForm
    {
        public Text EndTile;
        public Text Return;
        public Transform Btn_GoOn;
        public Transform Btn_Return;
        public Transform Btn_LogShow;
        public Button Btn_Get;
        public Transform ScorePrefab;
        public Transform ScorePanel;
        public Transform ScoreSum;
        /// <summary>
        /// Set by any of the four result messages and read by showScore. Each entry gives a
        /// Cfg_Setting id and a count for one scoring category.
        /// </summary>
        private List<ScoreData> scoreData;
        //窗口中间
        private ExpData expData;
        public Transform expPlane;
        public Text Level;
        public Text Exp;
        public Slider ExpSlider;
        //窗口后
        public Transform AwardPlane;
        public Transform CardPlane;
        public Transform CardPrefab;
        public Transform AwardTreaPlane;
        public Transform TreaPlane;
        public Transform TreaPrefab;
        //exp
        bool expAnim = false;
        /// <summary>
        /// Absolute experience total the bar currently shows.
        /// </summary>
        int expAnimVal;
        /// <summary>
        /// expAnimMax is the absolute threshold of the next level and expAnimLast that of the
        /// current one. The bar and text show progress within that span.
        /// </summary>
        int expAnimMax, expAnimLast;
        /// <summary>
        /// Award card for the level CreatExp last computed; ShowCard displays it at a level-up.
        /// </summary>
        int cardid;
        /// <summary>
        /// Selects the scene Btn_Return loads: CityScene after "GameEndWin" or
        /// "GameEndLoseIntoArea", LogonScene after the other two results.
        /// </summary>
        bool AreaRank = false;

        void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Fixed;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
            Game.C_Localization.AllBulitText(this.gameObject);
            Game.C_Audio.StopMusic();
            RigisterButtonObjectEvent("Btn_Return", p =>
            {
                Game.C_Audio.PlaySound(SoundChannel.Btn_Click);
                if (AreaRank)
                {
                    Game.C_Scene.LoadScene((int)SceneId.CityScene);
                }
                else
                {
                    Game.C_Scene.LoadScene((int)SceneId.LogonScene);
                }
            });

            RigisterButtonObjectEvent("Btn_LogShow", p =>
            {
                Game.C_Audio.PlaySound(SoundChannel.Btn_Click);
                Game.C_UI.ShowUIForms("UILogsDataShow");
                Btn_LogShow.gameObject.SetActive(false);
                // The newest log record is the last list entry, and it is sent to the log view
                // that was just opened.
                int count = Game.C_PlayerData.Logs.List_LogRecordData.Count - 1;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("LogData", Game.C_PlayerData.Logs.List_LogRecordData[count]));
            });


            RigisterButtonObjectEvent("Btn_GoOn", p =>
            {
                Game.C_Audio.PlaySound(SoundChannel.Btn_Click);
                Btn_GoOn.gameObject.SetActive(false);
                AwardTreaPlane.gameObject.SetActive(false);

                // With no gained experience the bar stays hidden and Btn_Return stays visible.
                // Otherwise Btn_Return is hidden until Update finishes the animation.
                if (expData.AddExp != 0)
                {
                    expPlane.gameObject.SetActive(true);
                    expAnimVal = expData.OldExp;
                    // CreatExp fills the level text and bar bounds from the old total before
                    // Update starts adding to it.
                    CreatExp(expData.OldExp);
                    expAnim = true;
                    Btn_Return.gameObject.SetActive(false);
                }
                showScore();

            });


            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, p =>
            {
                // The four result keys differ only in sound, text ids and AreaRank; each one
                // replaces scoreData.
                if (p.Key == "GameEndWin")
                {
                    Game.C_Audio.PlaySound(SoundChannel.Game_Win);
                    Game.C_Localization.BulitText(EndTile, 404);
                    Game.C_Localization.BulitText(Return, 406);
                    scoreData = (List<ScoreData>)p.Values;
                    AreaRank = true;
                }
                if (p.Key == "GameEndLoseIntoArea")
                {
                    Game.C_Audio.PlaySound(SoundChannel.Game_Lose);
                    Game.C_Localization.BulitText(EndTile, 400);
                    Game.C_Localization.BulitText(Return, 406);
                    scoreData = (List<ScoreData>)p.Values;
                    AreaRank = true;
                }
                if (p.Key == "GameEndWinUesSeed")
                {
                    Game.C_Audio.PlaySound(SoundChannel.Game_Win);
                    Game.C_Localization.BulitText(EndTile, 404);
                    Game.C_Localization.BulitText(Return, 402);
                    scoreData = (List<ScoreData>)p.Values;
                    AreaRank = false;
                }

                if (p.Key == "GameEndLose")
                {
                    Game.C_Audio.PlaySound(SoundChannel.Game_Lose);
                    Game.C_Localization.BulitText(EndTile, 400);
                    Game.C_Localization.BulitText(Return, 402);
                    scoreData = (List<ScoreData>)p.Values;
                    AreaRank = false;
                }

                if (p.Key == "TreaLockAward")
                {
                    // The message value is the treasure id; it is shown after the coroutine's
                    // delay.
                    StartCoroutine(ShowTrea((int)p.Values));
                }
                if (p.Key == "HeroExp")
                {
                    expData = (ExpData)p.Values;
                }

            });
        }

        void Start()
        {
            Btn_Get.onClick.AddListener(colsedAward);
        }


        IEnumerator ShowTrea(int treaId)
        {
            yield return new WaitForSeconds(3f);
            AwardTreaPlane.gameObject.SetActive(true);
            // Destroy takes effect at the end of the frame, so childCount stays stable while this
            // loop clears old items.
            for (int i = 0; i < TreaPlane.transform.childCount; i++)
            {
                Destroy(TreaPlane.transform.GetChild(i).gameObject);
            }
            Transform t = Instantiate(TreaPrefab);
            t.SetParent(TreaPlane);
            t.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            t.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            t.GetComponent<CardItem>().C_ShowTreaItem(treaId, false);
            yield return null;
        }


        void Update()
        {
            if (!expAnim)
            {
                return;
            }
            // Experience still to add is drained from expData.AddExp in per-frame steps until it
            // reaches zero or below.
            if (expData.AddExp > 0)
            {
                // The step is one thirtieth of the current level span, but at least 2. For
                // example, thresholds 100 and 400 give 300 / 30 = 10 per frame, about 30 frames
                // per level.
                expAnimVal += Mathf.Max((expAnimMax - expAnimLast) / 30, 2);
                expData.AddExp -= Mathf.Max((expAnimMax - expAnimLast) / 30, 2);
                // Reaching the next threshold pauses the animation and opens the award panel.
                // Btn_Get must call colsedAward to continue.
                if (expAnimVal >= expAnimMax)
                {
                    AwardPlane.gameObject.SetActive(true);
                    expAnim = false;
                    // Recomputing from the new total moves expAnimLast and expAnimMax to the next
                    // level and picks that level's cardid. At the top level it zeroes AddExp, so
                    // the resumed animation stops.
                    CreatExp(expAnimVal);
                    ShowCard(cardid);
                }
                else
                {
                    Exp.text = (expAnimVal - expAnimLast) + "/" + (expAnimMax - expAnimLast);
                    ExpSlider.value = (float)(expAnimVal - expAnimLast) / (expAnimMax - expAnimLast);
                }
            }
            else
            {
                // Once the experience is used up, the return button comes back and the animation
                // stays stopped.
                expAnim = false;
                Btn_Return.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Hooked to Btn_Get in Start; it hides the award panel and lets Update resume the bar.
        /// </summary>
        void colsedAward()
        {
            expAnim = true;
            AwardPlane.gameObject.SetActive(false);
        }



        /// <summary>
        /// The first pass totals base points and percent bonuses over all categories, because each
        /// row's number in the second pass needs the base total.
        /// </summary>
        void showScore()
        {
            int ScoreSumval = 0;
            int ScoreSumtwo = 0;
            foreach (ScoreData temp in scoreData)
            {
                Cfg_Setting cfg = Game.C_CfgData.DataCfg_Setting[temp.id];
                // Integer division counts completed units, capped by ValArray[0]. For example, cap
                // 3, unit 10 and count 25 give min(3, 2) = 2.
                int ScoreNum = Mathf.Min(cfg.ValArray[0], temp.Count / cfg.ValArray[1]);
                ScoreSumval += ScoreNum * cfg.ValArray[2];
                // ValArray[2] is added per unit as base points and ValArray[3] per unit as a
                // percent bonus.
                ScoreSumtwo += ScoreNum * cfg.ValArray[3];
            }

            foreach (ScoreData temp in scoreData)
            {
                Cfg_Setting cfg = Game.C_CfgData.DataCfg_Setting[temp.id];
                int ScoreNum = Mathf.Min(cfg.ValArray[0], temp.Count / cfg.ValArray[1]);
                // Categories with no completed unit get no row.
                if (ScoreNum > 0)
                {
                    Transform ts = Instantiate(ScorePrefab);
                    ts.SetParent(ScorePanel);
                    ts.localScale = Vector3.one;
                    // With ValArray[0] equal to 999, the row uses the first name and appends the
                    // raw count in full-width parentheses. Otherwise the name is picked per unit
                    // count, so Name needs at least ValArray[0] entries.
                    if (cfg.ValArray[0] == 999)
                    {
                        Game.C_Localization.BulitText(ts.GetComponent<Text>(), cfg.Name[0], null, ("（" + temp.Count + "）"));
                    }
                    else
                    {
                        Game.C_Localization.BulitText(ts.GetComponent<Text>(), cfg.Name[ScoreNum - 1], null, "");
                    }
                    // A non-zero ValArray[4] is an offset added to the row's name id to give the
                    // tooltip text id for TouchShowItem.
                    if (cfg.ValArray[4] != 0)
                    {
                        int[] textIds = new int[1];
                        if (cfg.ValArray[0] == 999)
                        {
                            textIds[0] = cfg.Name[0] + cfg.ValArray[4];
                        }
                        else
                        {
                            textIds[0] = cfg.Name[ScoreNum - 1] + cfg.ValArray[4];
                        }
                        ts.gameObject.AddComponent<TouchShowItem>().IdText = textIds;
                    }
                    // A row shows its own base plus its share of the bonus on the whole base. For
                    // example, base total 100 and a 20% row with no base give 0 + 100 * 1 * 20 /
                    // 100 = 20.
                    ts.Find("Num").GetComponent<Text>().text = (ScoreNum * cfg.ValArray[2] + (int)((ScoreSumval * ScoreNum * cfg.ValArray[3]) / 100f)).ToString();
                }
            }
            ScoreSum.GetComponent<Text>().enabled = true;
            ScoreSum.Find("Text_403").GetComponent<Text>().enabled = true;
            // The total is the base sum times one plus the summed percent. For example, 100 base
            // with 20 percent gives 120, the same as the rows 100 and 20.
            ScoreSum.GetComponent<Text>().text = ((int)(ScoreSumval * (1 + ScoreSumtwo / 100f))).ToString();
        }



        /// <summary>
        /// 创造经验动画
        /// </summary>
        private void CreatExp(int exp)
        {
            //最大经验cfgId
            int[] expvals = Game.C_CfgData.DataCfg_Setting[10000].ValArray;
            int palyerExp = exp;
            int nowCfgID = -1;
            // The loop does not break, so nowCfgID ends as the last index whose threshold the
            // total reaches, or -1 below the first. With thresholds [100, 300, 600], a total of
            // 350 gives 1.
            for (int i = 0; i < expvals.Length; i++)
            {
                if (palyerExp >= expvals[i])
                {
                    nowCfgID = i;
                }

            }
            //等级
            Level.text = "" + (nowCfgID + 1);


            //获得卡片
            cardid = Game.C_CfgData.DataCfg_Setting[10000 + expData.id].ValArray[Mathf.Max(nowCfgID, 0)];
            //超过最大名字
            if (nowCfgID >= expvals.Length - 1)
            {
                expPlane.gameObject.SetActive(false);
                //最高等级：余下经验不再升级
                expData.AddExp = 0;
                return;
            }

            int max = 0;
            int val = 0;
            // Below the first threshold the span starts at zero. For example, threshold 100 and
            // total 50 show 50/100.
            if (nowCfgID == -1)
            {
                max = expvals[nowCfgID + 1];
                val = palyerExp;
                expAnimLast = 0;
            }
            else
            {
                // Otherwise progress is relative to the current threshold. With [100, 300, 600]
                // and 350, the bar shows 50/300 and expAnimMax becomes 600.
                max = expvals[nowCfgID + 1] - expvals[nowCfgID];
                val = palyerExp - expvals[nowCfgID];
                expAnimLast = expvals[nowCfgID];
            }
            Exp.text = val + "/" + max;
            ExpSlider.value = (float)val / max;
            expAnimVal = palyerExp;
            expAnimMax = expvals[nowCfgID + 1];

        }

        /// <summary>
        /// Replaces the award panel's card with one built from cardId alone, shown at double scale.
        /// </summary>
        private void ShowCard(int cardId)
        {
            for (int i = 0; i < CardPlane.transform.childCount; i++)
            {
                Destroy(CardPlane.transform.GetChild(i).gameObject);
            }
            CardData card = new CardData();
            card.CardCfgId = cardId;

            Transform t = Instantiate(CardPrefab);
            t.SetParent(CardPlane);
            t.transform.localScale = new Vector3(2f, 2f, 2f);
            t.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            t.GetComponent<CardItem>().C_ShowCardItem(card, false);
        }
    }
}
