/*
 * Shows a maze event and up to four choices for it. The panel fills itself when a MazeEven message
 * keyed "UpData" arrives with an event id. UpdataMazeEven then reads that event's config, sets the
 * background sprite and the localized name and description, and, for each choice slot, draws one
 * option id from the slot's pool through C_RandSeed and shows that option's text on the matching
 * button. The drawn ids are kept in the four public int fields so the click handlers can hand them
 * to Tools.PlayEven. A "GoldUpData" UI message rebuilds the panel from the stored MazeEvenId,
 * which draws the options again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>
    /// 迷宫事件界面
    /// </summary>
    public class UIMaze_MazeEven : BaseUIForm
    {
        public Image Bg;
        public Text MazeEvenName;
        public ShrinkText MazeEvenDes;
        public Button Btn_Selet_1;
        public Button Btn_Selet_2;
        public Button Btn_Selet_3;
        public Button Btn_Selet_4;
        /// <summary>
        /// Option ids drawn by UpdataMazeEven and read by the click handlers. When a slot's pool
        /// starts with 0, its field keeps its previous value, but the button is hidden.
        /// </summary>
        public int Btn1_evenSelet;
        public int Btn2_evenSelet;
        public int Btn3_evenSelet;
        public int Btn4_evenSelet;
        public Transform PlaneBG;
        public Image  HeroBg;
        /// <summary>
        /// Id of the event shown last, kept so that a GoldUpData message can rebuild the same
        /// event.
        /// </summary>
        int MazeEvenId;
        void Start()
        {
            // The hero background is loaded as a prefab named after the hero id, and the sprite is
            // taken from its SpriteRenderer.
            HeroBg.sprite  = Resources.Load<GameObject>("IconSprite/HeroBG_"+Game.C_PlayerData.Hero.heroSaveData.m_HeroId).GetComponent<SpriteRenderer>().sprite;
        }
        void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Normal;//窗体类型
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;//显示类型
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;//遮罩类型

            // Handlers are bound through the base class by object name, "Bnt_1" to "Bnt_4". Each
            // one plays the click sound, asks the camera to shake the UI camera with 0.5, and then
            // runs the option id stored for its slot.
            RigisterButtonObjectEvent("Bnt_1", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Click");                      

                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera,
           new KeyValuesUpdate("ShakeUICamera", 0.5f));
                Tools.PlayEven(Btn1_evenSelet,-1);
            });
            RigisterButtonObjectEvent("Bnt_2", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Click");

                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera,
           new KeyValuesUpdate("ShakeUICamera", 0.5f));
                Tools.PlayEven(Btn2_evenSelet,-1);
            });
            RigisterButtonObjectEvent("Bnt_3", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Click");

                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera,
           new KeyValuesUpdate("ShakeUICamera", 0.5f));
                Tools.PlayEven(Btn3_evenSelet,-1);
            });
            RigisterButtonObjectEvent("Bnt_4", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Click");

                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera,
           new KeyValuesUpdate("ShakeUICamera", 0.5f));
                Tools.PlayEven(Btn4_evenSelet,-1);
            });
            // Registered in Awake, so the form must already exist and be awake before the event id
            // is sent, or the message is missed.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.MazeEven, delegate (KeyValuesUpdate p)
           {
               if (p.Key == "UpData")
               {
                   UpdataMazeEven((int)p.Values);
               }
           });
            // Any gold change rebuilds the current event. Because RandUesSeedArray is called
            // again, the options shown can be drawn anew.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, delegate (KeyValuesUpdate p)
            {
                if (p.Key == "GoldUpData")
                {
                    UpdataMazeEven(MazeEvenId);
                }
            });            
        }

        /// <summary>
        /// Hides PlaneBG. Nothing in this class calls it.
        /// </summary>
        public void AnimEnd() {
            PlaneBG.gameObject.SetActive(false);
        }
        private void UpdataMazeEven(int evenId)
        {
            Cfg_MazeEven evenCfg = Game.C_CfgData.DataCfg_MazeEven[evenId];
            MazeEvenId = evenId;
            // The sign of Icon picks the sprite family. A negative Icon loads MazeEven_ with the
            // sign dropped, so Icon -3 gives "IconSprite/MazeEven_3". Zero or a positive value
            // loads a card sprite, so 7 gives "IconSprite/Card_7".
            if (evenCfg.Icon < 0)
            {
                Bg.sprite = Resources.Load<GameObject>("IconSprite/MazeEven_" + -evenCfg.Icon).GetComponent<SpriteRenderer>().sprite;
            }
            else
            {
                Bg.sprite = Resources.Load<GameObject>("IconSprite/Card_" + evenCfg.Icon).GetComponent<SpriteRenderer>().sprite;
            }
            Game.C_Localization.BulitText(MazeEvenName, evenCfg.Name);
            Game.C_Localization.BulitText(MazeEvenDes, evenCfg.Des);
            
            // A pool whose first element is 0 marks an empty slot, and its button is deactivated.
            // The other three slots below follow the same rule.
            if (evenCfg.EvenSelet_1[0]!=0)
            {
                // Draws one id from this slot's pool and shows the config for that id on the
                // button.
                Btn1_evenSelet = Game.C_RandSeed.RandUesSeedArray(evenCfg.EvenSelet_1);
                Cfg_EvenSelet Data_evenSelet = Game.C_CfgData.DataCfg_EvenSelet[Btn1_evenSelet];
                Tools.ShowEvenText(Btn_Selet_1,Data_evenSelet);
            }
            else {
                Btn_Selet_1.gameObject.SetActive(false);
            }
            if (evenCfg.EvenSelet_2[0] != 0)
            {
                Btn2_evenSelet = Game.C_RandSeed.RandUesSeedArray(evenCfg.EvenSelet_2);
                Cfg_EvenSelet Data_evenSelet = Game.C_CfgData.DataCfg_EvenSelet[Btn2_evenSelet];
                Tools.ShowEvenText(Btn_Selet_2, Data_evenSelet);
            }
            else
            {
                Btn_Selet_2.gameObject.SetActive(false);
            }
            if (evenCfg.EvenSelet_3[0] != 0)
            {
                Btn3_evenSelet = Game.C_RandSeed.RandUesSeedArray(evenCfg.EvenSelet_3);
                Cfg_EvenSelet Data_evenSelet = Game.C_CfgData.DataCfg_EvenSelet[Btn3_evenSelet];
                Tools.ShowEvenText(Btn_Selet_3, Data_evenSelet);
            }
            else
            {
                Btn_Selet_3.gameObject.SetActive(false);
            }
            if (evenCfg.EvenSelet_4[0] != 0)
            {
                Btn4_evenSelet = Game.C_RandSeed.RandUesSeedArray(evenCfg.EvenSelet_4);
                Cfg_EvenSelet Data_evenSelet = Game.C_CfgData.DataCfg_EvenSelet[Btn4_evenSelet];
                Tools.ShowEvenText(Btn_Selet_4, Data_evenSelet);
            }
            else
            {
                Btn_Selet_4.gameObject.SetActive(false);
            }
        }
    }
}
