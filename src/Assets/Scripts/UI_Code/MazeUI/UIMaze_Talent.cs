/*
 * Lets the player spend talent points on maze talents, using only the hero save data and the
 * currently selected talent id. Start selects the hero's first talent, and a "SeletMzTalent"
 * message on the SetTalent channel changes the selection; either change redraws the description
 * and the OK button. Pressing OK checks prerequisites, points and ownership in that order. It then
 * grants any configured pet, runs the talent's event, spends one point, records the talent and
 * refreshes this form and the maze HUD.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WELRINOR
{
    public class UIMaze_Talent : BaseUIForm
    {
        public Transform Btn_Ok;
        public Text Des;
        public Text TalentVal;
        public Transform TextPrefab;
        /// <summary>
        /// Selected talent config id. It is 1 only until Start replaces it with the hero's own
        /// first id.
        /// </summary>
        private int SeletTalent = 1;
        private void Awake()
        {
            //根据实际需求配置
            CurrentUIType.UIForms_Type = UIFormType.Fixed;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

            Game.C_Localization.AllBulitText(this.gameObject);

            //返回按钮
            RigisterButtonObjectEvent("Btn_Rerturn", p =>
            {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_UI.CloseUIForms("UIMaze_Talent");
            });

            RigisterButtonObjectEvent("Btn_OK", p =>
            {
                //消耗
                int cost=1;
                //先修天赋判断
                int[] frist=Game.C_CfgData.DataCfg_MazeTalent[SeletTalent].Frist;
                bool fristDone=false;
                for(int i=0;i<frist.Length;i++)
                {
                    if(frist[i]==0)
                    {
                        fristDone=true;
                    }
                    else if(Game.C_PlayerData.Hero.heroSaveData.m_HeroTalent.Contains(frist[i]))
                    {
                        fristDone=true;
                    }  
                }
                // A failed prerequisite shows floating text 1109 and stops before points are
                // looked at.
                if(!fristDone)
                {
                    ShowText(1109);
                    return;
                }
                //积分不足无法选择
                if(Game.C_PlayerData.Hero.heroSaveData.m_HeroTalent_Point<cost)
                {
                    ShowText(1108);
                    return;
                }
                //已拥有天赋无法领取
                if(Game.C_PlayerData.Hero.heroSaveData.m_HeroTalent.Contains(SeletTalent))
                {
                    return;
                }
                Game.C_Audio.PlaySound("Btn_Start");
                //赠送宠物
                int petid=Game.C_CfgData.DataCfg_MazeTalent[SeletTalent].Pet;
                // Pet id 0 means no pet. Any other id overwrites the earlier talent pet.
                if(petid!=0)
                {
                    Game.C_PlayerData.Hero.heroSaveData.m_Talent_PetId=petid;
                }

                PlayEven(Game.C_CfgData.DataCfg_MazeTalent[SeletTalent].EvenSelet);

                // The point is spent and the talent recorded only after every check has passed.
                Game.C_PlayerData.Hero.heroSaveData.m_HeroTalent_Point-=cost;
                Game.C_PlayerData.Hero.heroSaveData.m_HeroTalent.Add(SeletTalent);
                ShowAllTalent();
                ShowDes();

                // UIMaze_UI listens for this key and redraws its talent-ready marker.
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("Talent_Point_UpData", 0));
            });

            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.SetTalent, p =>{
                if(p.Key=="SeletMzTalent")
                {
                    SeletTalent=(int)p.Values;
                    ShowDes();
                }
            });
        }

        // Start is called before the first frame update
        void Start()
        {
            // Each hero owns a block of 100 talent ids, so hero 3 starts on (3-1)*100+1 = 201.
            SeletTalent=(Game.C_PlayerData.Hero.heroSaveData.m_HeroId-1)*100+1;
            ShowDes();
            ShowAllTalent();
        }
        void ShowDes()
        {
            Cfg_MazeTalent cfg=Game.C_CfgData.DataCfg_MazeTalent[SeletTalent];
            Game.C_Localization.BulitTexts(Des, new int[]{ cfg.Name, cfg.Des });
            //已拥有天赋无法领取
            if(Game.C_PlayerData.Hero.heroSaveData.m_HeroTalent.Contains(SeletTalent))
            {
                Btn_Ok.gameObject.SetActive(false);
            }
            else
            {
                Btn_Ok.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Spawns a localized floating message under this form that destroys itself after 2
        /// seconds.
        /// </summary>
        void ShowText(int id)
        {
            Transform trans=Instantiate(TextPrefab);
            trans.SetParent(this.transform);
            trans.transform.localScale = Vector3.one;
            Game.C_Localization.BulitText(trans.GetComponent<Text>(),id);
            Destroy(trans.gameObject,2f);
        }
        void ShowAllTalent()
        {
            //天赋点数
            TalentVal.text=Game.C_PlayerData.Hero.heroSaveData.m_HeroTalent_Point.ToString();
            // Broadcast so listeners on the SetTalent channel can redraw the talents.
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.SetTalent, new KeyValuesUpdate("ShowMzTalent", 0));
        }

        /// <summary>
        /// Id 0 means no event. With Rand 0 there is no roll and useRand stays 1, so the fixed
        /// SeletType list fires. Otherwise a seeded roll is drawn, and the random list fires when
        /// Rand &gt;= roll (for example Rand 0.3 with roll 0.2). Each type is sent as a string key
        /// with the value at the same index.
        /// </summary>
        void PlayEven(int evenSeletId)
        {
            if(evenSeletId == 0) 
            {
                return;
            }
            Cfg_EvenSelet cfg=Game.C_CfgData.DataCfg_EvenSelet[evenSeletId];
            float useRand=1;
            if(cfg.Rand!=0)
            {
                useRand=Game.C_RandSeed.RandUesSeed();
            }

            if(cfg.Rand >= useRand)
            {
                for(int i=0;i<cfg.SeletRandType.Length;i++)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate(cfg.SeletRandType[i].ToString(),cfg.SeletRandVal[i]));
                }
            }     
            else
            {
                for(int i=0;i<cfg.SeletType.Length;i++)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate(cfg.SeletType[i].ToString(),cfg.SeletVal[i]));
                }
            }
        }
    }
}
