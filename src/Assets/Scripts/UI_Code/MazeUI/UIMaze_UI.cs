/*
 * Maze HUD that shows hero gold, HP, four battle attributes, name and nation, plus pet cooldown,
 * maze skill cooldown and talent readiness. OnEnable redraws every value from save data, and later
 * UI messages redraw single values. Card, pet, text and treasure popups requested by messages are
 * queued, and Update plays one every 0.3 seconds, newest first. The maze skill button checks three
 * guards, opens a window chosen by skill id and resets the skill cooldown. MazeEven messages
 * switch the skill on and off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

namespace WELRINOR
{
    public class UIMaze_UI : BaseUIForm
    {
        public Text GoldVal;
        public Text HPVal;
        public Text HeroName;
        public Image Nation;
        public Text PetReady;
        public Slider PetCoolDown;
        public Transform MzSkReady;
        public Transform MzTalentReady;
        public Slider MzSkCoolDown;
        /// <summary>
        /// Skill icons indexed directly by m_MzSkill_Id, so every skill id in use needs an entry at
        /// that index.
        /// </summary>
        public Sprite[] MzSk;
        public Text MzSkName;
        public Transform Btn_MzSk;
        public Text Att_1_Val;
        public Text Att_2_Val;
        public Text Att_3_Val;
        public Text Att_4_Val;
        public Transform Card;
        public Transform CardAward;
        public Transform TreaAward;
        public Transform CardRemove;
        public Transform AchievePrefab;
        public Transform TextPrefab;
        /// <summary>
        /// Set by the MazeEven keys "MzSkillOpen" and "MzSkillColsed". While it is false the skill
        /// button does nothing and shows not ready.
        /// </summary>
        private bool MzSkilOpen=true;
        /// <summary>
        /// Countdown to the next popup. It only runs while showQueue has items and goes back to 0.3
        /// after each popup.
        /// </summary>
        private float showtime=0.3f;
        /// <summary>
        /// Pending popups. Update takes items from the end, so the most recently queued one plays
        /// first.
        /// </summary>
        List<Showdata> showQueue=new List<Showdata>();
        void Awake(){
            //根据实际需求配置
            CurrentUIType.UIForms_Type = UIFormType.Fixed;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

            Game.C_Localization.AllBulitText(this.gameObject);


            //返回主菜单
            RigisterButtonObjectEvent("btn_Return", p => {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_Scene.LoadScene((int)SceneId.LogonScene);
            });

            //玩家名字
            RigisterButtonObjectEvent("btn_Name", p => {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_UI.ShowUIForms("UISetName");
            });

            //显示卡组
            RigisterButtonObjectEvent("btn_Desk", p => {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_UI.ShowUIForms("UICardDesk");
            });

            //修天赋 只在迷宫中开启
            RigisterButtonObjectEvent("btn_MazeTalent", p => {
                // Scene 3 is the maze; in any other scene the talent window stays closed.
                if(Game.C_Scene.SceneId != 3) 
                {
                    return;
                }
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_UI.ShowUIForms("UIMaze_Talent");
            });

            //角色技能的激活，
            //1.弃2牌 2.生成四张牌 3.摧毁牌库 4.塔楼开启升级
            RigisterButtonObjectEvent("btn_MazeSkShow", p => {
                //迷宫技能未开启
                if(!this.MzSkilOpen)
                {
                    return;
                }
                //没冷却完
                if(Game.C_PlayerData.Hero.heroSaveData.m_MzSkill_CoolDown<Game.C_CfgData.DataCfg_Hero[Game.C_PlayerData.Hero.heroSaveData.m_HeroId].MzSkillCoolDown) 
                {
                    return;
                }
                //不在迷宫中，技能无效
                if(Game.C_Scene.SceneId != 3) 
                {
                    return;
                }
                Game.C_Audio.PlaySound("Btn_Click");
                int sk=Game.C_PlayerData.Hero.heroSaveData.m_MzSkill_Id;
                // Skills 1, 3 and 4 all open UIMaze_CardUpDesk and differ only in the UI key sent
                // after it ("0", "3", "1"). Skill 2 opens UISeletCards and sends maze event "97"
                // with 4. An id outside 1-4 opens nothing but still resets the cooldown.
                switch (sk)
                {
                    case 1:
                        //弃2牌：开窗弃卡
                        Game.C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("0", 0));
                        break;
                    case 2:
                        //生成4张牌 开窗
                        Game.C_UI.ShowUIForms("UISeletCards");
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("97", 4));   
                        break;
                    case 3:
                        //摧毁牌库
                        Game.C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate(sk+"", 0));
                        break;
                    case 4:
                        //塔楼清空，升级任务给卡
                        Game.C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("1", 0)); 
                        break;
                }
                //技能开启冷却
                Game.C_PlayerData.Hero.heroSaveData.m_MzSkill_CoolDown=0;
                MzSkUPData();
            });

            //成就事件
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.Achieve, p =>
            {
                // The achievement id comes from the message value, and the popup item draws itself
                // from that id.
                int id=(int)p.Values;
                Transform trans=Instantiate(AchievePrefab);
                trans.SetParent(this.transform);
                trans.localScale=new Vector3(1,1,1);
                trans.GetComponent<AchieveShowItem>().C_ShowAchieveItem(id);
            });

            //UI更新事件
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, p => {
                // Each key is tested with a separate if rather than else-if, but all keys are
                // distinct strings, so a message runs at most one branch. Refresh keys redraw a
                // value at once, while popup keys only queue a Showdata for Update.
                if(p.Key=="GoldUpData")
                {
                    Game.C_Audio.PlaySound("Even_Gold");
                    GoldUpData();
                }
                if(p.Key=="NameUpData")
                {
                    HeroNameUpData();
                }

                if(p.Key=="HpUpData")
                {
                    Game.C_Audio.PlaySound("Even_Hp");
                    HpUpData();
                }

                if(p.Key=="AttUpData")
                {
                    Game.C_Audio.PlaySound("Even_AttUp");
                    AttUpData();
                }
                if(p.Key=="PetUpData")
                {
                    PetUpData();
                }
                if(p.Key=="MzSkUpData")
                {
                    MzSkUPData();
                }
                if(p.Key=="Talent_Point_UpData")
                {
                    TalentUpData();
                }
                if(p.Key=="PetUpShow")
                {
                    // Type 7 carries the card data, but PetUpShow ignores it and reads the pet
                    // from save data when the popup plays.
                    Showdata sd=new Showdata();
                    sd.data = (CardData)p.Values;
                    sd.type=7;
                    showQueue.Add(sd);
                }
                if(p.Key=="CardAward")
                {
                    Showdata sd=new Showdata();
                    sd.data=(CardData)p.Values;
                    sd.type=1;
                    showQueue.Add(sd);
                }
                //卡技
                if(p.Key=="CardBlessShow")
                {
                    // Bless animations play at once instead of being queued, so they can overlap
                    // queued popups.
                    CardData cardData=(CardData)p.Values;
                    CardBlessShow(cardData);
                }
                if(p.Key=="CardRemove")
                {
                    Showdata sd=new Showdata();
                    sd.data=(CardData)p.Values;
                    sd.type=2;
                    showQueue.Add(sd);
                }
                if(p.Key=="CardFrist")
                {
                    Showdata sd=new Showdata();
                    sd.data=(CardData)p.Values;
                    sd.type=3;
                    showQueue.Add(sd);
                }
                if(p.Key=="CardChange")
                {
                    Showdata sd=new Showdata();
                    sd.data=(CardData)p.Values;
                    sd.type=4;
                    showQueue.Add(sd);
                }
                    //形成文字-根据cfg
                if(p.Key=="ShowText")
                {
                    // Text and treasure popups wrap an int id in a fresh CardData's CardCfgId so
                    // the queue holds one item shape. For type 5 the id is a localization text id.
                    Showdata sd=new Showdata();
                    sd.data=new CardData();
                    sd.data.CardCfgId=(int)p.Values;
                    sd.type=5;
                    showQueue.Add(sd);
                }
                //法宝专用
                if(p.Key=="TreaAward")
                {
                    // Here CardCfgId holds a Cfg_Treasure id.
                    Showdata sd=new Showdata();
                    sd.data=new CardData();
                    sd.data.CardCfgId=(int)p.Values;
                    sd.type=6;
                    showQueue.Add(sd);
                }
            });
            //迷宫专用事件
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.MazeEven, p =>
            {
                if(p.Key=="MzSkillOpen")
                {
                    // Each switch redraws the skill at once, so the ready marker follows the flag.
                    MzSkilOpen=true;
                    MzSkUPData();
                }
                if(p.Key=="MzSkillColsed")
                {
                    MzSkilOpen=false;
                    MzSkUPData();
                }
            });

        }

        void OnEnable(){
            // Every value is redrawn each time the HUD is enabled, so current values show without
            // waiting for a message.
            AttUpData();
            GoldUpData();
            HpUpData();
            HeroNameUpData();
            PetUpData();
            MzSkUPData();
            TalentUpData();
        }

        void Update()
        {
            // While the queue is empty showtime is frozen, at 0.3 after any earlier popup. A newly
            // queued item therefore waits about 0.3 seconds, and so does each item after it.
            if(this.showQueue.Count==0)
            {
                return;
            }
            this.showtime-=Time.deltaTime;
            if(this.showtime>0)
            {
                return;
            }
            this.showtime=0.3f;
            // Takes the newest item. An unknown type shows nothing but is still removed below.
            Showdata sd=this.showQueue[this.showQueue.Count-1];

            switch (sd.type)
            {
                //1卡牌奖励
                case 1:
                    Game.C_Audio.PlaySound("Even_Cardget");
                    CardAwardShow(sd.data);break;
                //2卡牌移除
                case 2:
                    CardRemoveShow(sd.data);break;
                //3起手牌
                case 3:
                    CardFristShow(sd.data);break;
                //4卡牌转化
                case 4:
                    CardChangeShow(sd.data);break;
                //5-根据卡组cfgid显示文本
                case 5:
                    TextShow(sd.data);break;
                //6法宝
                case 6:
                    Game.C_Audio.PlaySound("Even_Cardget");
                    TreaShow(sd.data);break;
                //7宠物升级
                case 7:
                    PetUpShow();break;

            }
            this.showQueue.RemoveAt(this.showQueue.Count-1);
        }
        void GoldUpData()
        {
            GoldVal.text=Game.C_PlayerData.Hero.heroSaveData.m_HeroGold.ToString();
        }

        void AttUpData()
        {
            Att_1_Val.text=Game.C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[Enum_HeroBattleAtt.Attack].ToString();
            Att_2_Val.text=Game.C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[Enum_HeroBattleAtt.Defend].ToString();
            Att_3_Val.text=Game.C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[Enum_HeroBattleAtt.Power].ToString();
            Att_4_Val.text=Game.C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[Enum_HeroBattleAtt.Defence_Magic].ToString();
        }
        void HpUpData()
        {
            HPVal.text=Game.C_PlayerData.Hero.heroSaveData.m_HeroHp.ToString()+"/"+Game.C_PlayerData.Hero.heroSaveData.m_HeroHpMax.ToString();
        }

        void PetUpData()
        {
            int petId=Game.C_PlayerData.Hero.heroSaveData.m_PetId;
            // The required cooldown is the pet's configured CoolDown plus the hero's PetCoolDown
            // maze attribute.
            int needcooldown=Game.C_CfgData.DataCfg_Pets[petId].CoolDown+Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.PetCoolDown];
            int petcooldown=Game.C_PlayerData.Hero.heroSaveData.m_PetCoolDown;
            if(petcooldown>=needcooldown)
            {
                PetReady.gameObject.SetActive(true);
            }
            else
            {
                PetReady.gameObject.SetActive(false);
            }
            // The slider shows the fraction still missing. Needing 5 with counter 2 gives 3/5 =
            // 0.6, and a counter at or past 5 gives 0.
            this.PetCoolDown.value=Mathf.Max(needcooldown-petcooldown,0)/(needcooldown*1f);
        }
        void MzSkUPData()
        {
            int skId=Game.C_PlayerData.Hero.heroSaveData.m_MzSkill_Id;
            int needcooldown=Game.C_CfgData.DataCfg_Hero[Game.C_PlayerData.Hero.heroSaveData.m_HeroId].MzSkillCoolDown;
            int skcooldown=Game.C_PlayerData.Hero.heroSaveData.m_MzSkill_CoolDown;
            // Ready needs all three: counter reached, maze scene and skill switched on.
            // TouchShowItem is enabled only while the skill is not ready.
            if(skcooldown>=needcooldown && Game.C_Scene.SceneId==3 && this.MzSkilOpen)
            {
                MzSkReady.gameObject.SetActive(true);
                Btn_MzSk.GetComponent<TouchShowItem>().enabled=false;
            }
            else
            {
                MzSkReady.gameObject.SetActive(false);
                Btn_MzSk.GetComponent<TouchShowItem>().enabled=true;
            }
            Btn_MzSk.GetComponent<Image>().sprite=MzSk[skId];
            // Skill name text ids start at 280, so skill 2 uses text 282.
            Game.C_Localization.BulitText(this.MzSkName, 280+skId);
            // Same missing-fraction rule as the pet: needing 4 with counter 1 gives 0.75.
            this.MzSkCoolDown.value=Mathf.Max(needcooldown-skcooldown,0)/(needcooldown*1f);
        }
        void TalentUpData()
        {
            // The marker shows only when at least one point is unspent and the maze scene is
            // loaded.
            if(Game.C_PlayerData.Hero.heroSaveData.m_HeroTalent_Point>0 && Game.C_Scene.SceneId==3)
            {
                MzTalentReady.gameObject.SetActive(true);
            }
            else
            {
                MzTalentReady.gameObject.SetActive(false);
            }
        }

        void HeroNameUpData()
        {
            string heroname=Game.C_SetData.PLayerName;
            // With no name set, localized text 430 is shown. Otherwise text id 0 is used with the
            // name passed as an argument.
            if(heroname=="")
            {
                 Game.C_Localization.BulitText(HeroName, 430);
            }
            else
            {
                Game.C_Localization.BulitText(HeroName, 0,null, heroname);
            }

            // If the nation prefab is not found, the current sprite is left unchanged.
            GameObject go=Resources.Load<GameObject>("IconSprite/Nation_"+Game.C_SetData.Nation);
            if(go!=null)
            {
                Nation.sprite=go.GetComponent<SpriteRenderer>().sprite;
            }
        }

        /// <summary>
        /// Award, first-hand and change popups each build a container with one card and destroy the
        /// container, together with its card child, after 1 second.
        /// </summary>
        void CardAwardShow(CardData cardData)
        {
            Transform go=Instantiate(CardAward);
            go.SetParent(transform);
            Transform card=Instantiate(Card);
            card.SetParent(go);
            card.transform.localScale=Vector3.one;
            card.GetComponent<CardItem>().C_ShowCardItem(cardData);
            Destroy(go.gameObject,1f);
        }
        /// <summary>
        /// Shows the current pet at the hero's current game level, read when the popup plays rather
        /// than when it was queued.
        /// </summary>
        void PetUpShow()
        {
            Transform go=Instantiate(CardAward);
            go.SetParent(transform);
            Transform card=Instantiate(Card);
            card.SetParent(go);
            card.transform.localScale=Vector3.one;
            int petId=Game.C_PlayerData.Hero.heroSaveData.m_PetId;
            int GameHeroLevel=Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel;
            card.GetComponent<CardItem>().C_ShowPetItem(petId,GameHeroLevel);
            Destroy(go.gameObject,1f);
        }
        /// <summary>
        /// Builds two cards at 1.5 scale. The bless card, from cardData.Bless, starts 300 units
        /// left; the base card, from CardCfgId, starts 300 units right. Both slide to the centre
        /// over 2 seconds. The coroutine then shows the award popup for the full cardData, and both
        /// cards are destroyed at 2.1 seconds, just after the slide ends.
        /// </summary>
        void CardBlessShow(CardData cardData)
        {
            // Only config ids are copied, so each preview card shows a plain card of that id.
            CardData baseCardData=new CardData();
            CardData blessCardData=new CardData();
            baseCardData.CardCfgId=cardData.CardCfgId;
            blessCardData.CardCfgId=cardData.Bless;

            Transform card=Instantiate(Card);
            card.SetParent(this.transform);
            card.transform.localScale=new Vector3(1.5f,1.5f,1.5f);
            card.GetComponent<CardItem>().C_ShowCardItem(blessCardData);

            Transform cardshow=Instantiate(Card);
            cardshow.SetParent(this.transform);
            cardshow.transform.localScale=new Vector3(1.5f,1.5f,1.5f);
            cardshow.GetComponent<CardItem>().C_ShowCardItem(baseCardData);

            card.GetComponent<RectTransform>().anchoredPosition=new Vector3(-300f,0f,0);
            card.GetComponent<RectTransform>().DOAnchorPos(new Vector3(0,0,0),2f);
            cardshow.GetComponent<RectTransform>().anchoredPosition=new Vector3(300f,0f,0);
            cardshow.GetComponent<RectTransform>().DOAnchorPos(new Vector3(0,0,0),2f);
            StartCoroutine(OnTweenComplete(cardData));

            Destroy(card.gameObject,2.1f);
            Destroy(cardshow.gameObject,2.1f);
        }
        IEnumerator OnTweenComplete(CardData cardData)
        {
            // The 2-second wait matches the slide, so the award popup appears as the two cards
            // meet.
            yield return new WaitForSeconds(2);
            Game.C_Audio.PlaySound("Even_Rest");
            CardAwardShow(cardData);//被动触发装置，不做等待处理在此触发
            yield return null;
        }
        /// <summary>
        /// Same build as the award popup, but on the CardRemove container.
        /// </summary>
        void CardRemoveShow(CardData cardData)
        {
            Transform go=Instantiate(CardRemove);
            go.SetParent(transform);
            Transform card=Instantiate(Card);
            card.SetParent(go);
            card.transform.localScale=Vector3.one;
            card.GetComponent<CardItem>().C_ShowCardItem(cardData);
            Destroy(go.gameObject,1f);
        }
        void CardFristShow(CardData cardData)
        {
            Transform go=Instantiate(CardAward);
            go.SetParent(transform);
            Transform card=Instantiate(Card);
            card.SetParent(go);
            card.transform.localScale=Vector3.one;
            card.GetComponent<CardItem>().C_ShowCardItem(cardData);
            Destroy(go.gameObject,1f);
        }
        void CardChangeShow(CardData cardData)
        {
            Transform go=Instantiate(CardAward);
            go.SetParent(transform);
            Transform card=Instantiate(Card);
            card.SetParent(go);
            card.transform.localScale=Vector3.one;
            card.GetComponent<CardItem>().C_ShowCardItem(cardData);
            Destroy(go.gameObject,1f);
        }
        /// <summary>
        /// CardCfgId carries a localization text id here. The text lasts 2 seconds, twice as long
        /// as a card popup.
        /// </summary>
        void TextShow(CardData cardData)
        {
            Transform go=Instantiate(TextPrefab);
            go.SetParent(transform);
            go.transform.localScale = Vector3.one;
            Game.C_Localization.BulitText(go.GetComponent<Text>(),cardData.CardCfgId);
            Destroy(go.gameObject,2f);
        }

        void TreaShow(CardData cardData)
        {
            Transform go=Instantiate(TreaAward);
            go.SetParent(transform);
            go.transform.localScale = Vector3.one;
            CardItem show=go.GetComponent<CardItem>();
            // The treasure prefab reuses CardItem's Name and CardImgae fields. Its icon comes from
            // a Resources prefab named by cfg.Icon, and the popup lasts 1 second.
            Cfg_Treasure cfg=Game.C_CfgData.DataCfg_Treasure[cardData.CardCfgId];
            Game.C_Localization.BulitText(show.Name,cfg.Name);
            show.CardImgae.sprite=Resources.Load<GameObject>("IconSprite/Treasure_"+cfg.Icon).GetComponent<SpriteRenderer>().sprite;
            Destroy(go.gameObject,1f);
        }
    }
}
