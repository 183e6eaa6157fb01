/*
 * Hero selection screen. It tracks the chosen hero (SeletHeroId, 1 to 4), a difficulty level
 * (GameHeroLeve) and an optional seed (seedShow). Start runs ShowHeroOpen, ShowHeroDes and
 * ShowHeroShop. Each hero click repeats the last two, and each difficulty click reruns ShowStar
 * and ShowLevelTrea. ShowHeroDes rebuilds the hero model, the stats, the difficulty toggles and
 * the experience bar, and it clears the seed. Start sends the hero, seed and level as one list,
 * then opens UISeletPets and sends it "SetPets".
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace WELRINOR
{
    public class UISeletHero : BaseUIForm
    {
        public Transform Shop;
        public Transform SteamDLC;
        public Transform[] HeroIcon;
        public Transform HeroBG;
        public Transform[] HeroPrefab;
        public Sprite StarBg;
        public Sprite StarGold;
        public Transform[] StarTra;
        public Text UpLevelText;
        public Transform StarPanle;

        public Transform NormalLevel, UpLevel, HardLevel;

        public Transform TreaShowPrefab, PassAward, PassName;

        public Transform HeroPanle;

        public Transform HeroDesPanle;

        public Transform StartBtn;


        public Text Name, HpVal, GoldVal;
        public Text TreName, Tredes;
        public Image TreIcon;

        public Transform ExpPlane;
        public Text Level, Exp;
        public Slider ExpSlider;

        public Transform TextPrefab;

        public Text seedShowText;
        public Transform SeedBtn;
        /// <summary>
        /// Hero_Open and Hero_Shop are indexed by hero id minus one; in GameMod 1 only heroes 1 and
        /// 4 start open and shop-gated.
        /// </summary>
        private bool[] Hero_Open = {true, false, false,true};
        private bool[] Hero_Shop = {true, false, false,true};
        /// <summary>
        /// Hero ids start at 1; ShowHeroOpen switches the default to 3 in any GameMod other than 1.
        /// </summary>
        private int SeletHeroId = 1;
        /// <summary>
        /// Difficulty level: 0 is normal, 1 to ConstPro.Hero_Up_Level are the up levels, and
        /// anything above that is hard.
        /// </summary>
        private int GameHeroLeve;

        /// <summary>
        /// Seed chosen through UIInputPop; 0 means none and is sent as 0 on start.
        /// </summary>
        private ulong seedShow;

        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Normal;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.HideOther;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

            Game.C_Localization.AllBulitText(gameObject);

            RigisterButtonObjectEvent("Btn_Rerturn", p =>
            {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_UI.CloseUIForms("UISeletHero");
            });

            RigisterButtonObjectEvent("Btn_Shop", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_UI.ShowUIForms("UIHeroShop");
            });
            
            RigisterButtonObjectEvent("Btn_DLC", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                ShowText(276);
            });

            // The list is ulong so the seed fits unchanged; order is hero id, seed, level.
            // UISeletPets registers its "SetPets" listener in its own Awake, so the form has to
            // exist before that message is sent.
            RigisterButtonObjectEvent("Btn_Start", p =>
            {
                Game.C_Audio.PlaySound("Btn_Start");
                Game.C_Audio.PlayMusic("Bgm_Main_1");
                List<ulong> vals = new List<ulong>();
                vals.Add((ulong) SeletHeroId);
                vals.Add( seedShow);
                vals.Add((ulong) GameHeroLeve);
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("SeletHero",vals));
                
                Game.C_UI.ShowUIForms("UISeletPets");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("SetPets",SeletHeroId));
            });
            
            RigisterButtonObjectEvent("Btn_SetSeed", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_UI.ShowUIForms("UIInputPop");
            });
            
            RigisterButtonObjectEvent("Btn_NormalType", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                GameHeroLeve = 0;
                ShowStar();
                ShowLevelTrea();
            });
            
            // Up is capped at ConstPro.Hero_Up_Level, while Hard uses the saved level as is.
            // Example: if the cap were 5 and the save held 7, Up would choose 5 and Hard would
            // choose 7.
            RigisterButtonObjectEvent("Btn_UpType", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                GameHeroLeve = Mathf.Min(ConstPro.Hero_Up_Level,Game.C_PlayerData.Play.playSaveData.HeroGameLevel[SeletHeroId]);
                ShowStar();
                ShowLevelTrea();
            });
            
            RigisterButtonObjectEvent("Btn_HardType", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                GameHeroLeve = Game.C_PlayerData.Play.playSaveData.HeroGameLevel[SeletHeroId];
                ShowStar();
                ShowLevelTrea();
            });
            
            // A locked hero only shows text 1003 and keeps the current selection.
            RigisterButtonObjectEvent("Btn_Hero1", p =>
            {
                if (!Hero_Open[0])
                {
                    ShowText(1003);
                    Game.C_Audio.PlaySound("Btn_Click");
                    return;
                }
                SeletHeroId = 1;
                ShowHeroDes();
                ShowHeroShop();
            });
            
            RigisterButtonObjectEvent("Btn_Hero2", p =>
            {
                if (!Hero_Open[1])
                {
                    Game.C_Audio.PlaySound("Btn_Click");
                    ShowText(1003); 
                    return;
                }
                SeletHeroId = 2;
                ShowHeroDes();
                ShowHeroShop();
            });
            
            RigisterButtonObjectEvent("Btn_Hero3", p =>
            {
                if (!Hero_Open[2])
                {
                    Game.C_Audio.PlaySound("Btn_Click");
                    ShowText(1003); 
                    return;
                }
                SeletHeroId = 3;
                ShowHeroDes();
                ShowHeroShop();
            });
            
            RigisterButtonObjectEvent("Btn_Hero4", p =>
            {
                if (!Hero_Open[3])
                {
                    Game.C_Audio.PlaySound("Btn_Click");
                    ShowText(1003); 
                    return;
                }
                SeletHeroId = 4;
                ShowHeroDes();
                ShowHeroShop();
            });

            // A new seed also refreshes the pass award, which ShowLevelTrea hides while any seed
            // is set.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, (p) =>
            {
                if (p.Key == "SetSeed")
                {
                    seedShow = (ulong)p.Values;
                    seedShowText.text = seedShow.ToString();
                    ShowLevelTrea();
                }

                if (p.Key == "ClearSeed")
                {
                    seedShow = 0;
                    seedShowText.text = "";
                }
            });

            
            // After a purchase, the shop and start buttons are re-evaluated for the hero currently
            // selected.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.HeroShop, (p) =>
            {
                if (p.Key == "BuyHero")
                {
                    ShowHeroShop();
                }
            });
        }

        private void Start()
        {
            ShowHeroOpen();
            ShowHeroDes();
            ShowHeroShop();
        }

        /// <summary>
        /// Same floating text as on the pets form: it is parented here, its scale is reset, it is
        /// localized, and it is removed after two seconds.
        /// </summary>
        private void ShowText(int id)
        {
            Transform texttra = Instantiate(TextPrefab);
            texttra.SetParent(transform);
            texttra.transform.localScale = Vector3.one;
            Game.C_Localization.BulitText(texttra.GetComponent<Text>(), id);
            Destroy(texttra.gameObject, 2f);
        }

        /// <summary>
        /// Outside GameMod 2 and 3 every Hero_Shop flag is cleared, so only the last three lines
        /// run and Start is always visible. Only heroes 1 and 4 map to a shop entry (0 and 1).
        /// </summary>
        private void ShowHeroShop()
        {
            if (Game.GameMod != 2 && Game.GameMod != 3)
            {
                for (int i = 0; i < Hero_Shop.Length; i++)
                {
                    Hero_Shop[i] = false;
                }
            }

            // For a gated hero other than 1 or 4, nothing is changed and the buttons keep their
            // previous state.
            if (Hero_Shop[SeletHeroId-1])
            {
                if (SeletHeroId == 1)
                {
                    ShowHeroShop_Btn(0);
                }

                if (SeletHeroId == 4)
                {
                    ShowHeroShop_Btn(1);
                }
                
                return;  
            }
            
            SteamDLC.gameObject.SetActive(false);
            Shop.gameObject.SetActive(false);
            StartBtn.gameObject.SetActive(true);
        }

        /// <summary>
        /// When Tools.TryHeroSaveid reports the entry as owned, the shop buttons hide and Start
        /// shows. Otherwise Start hides, and GameMod 2 shows the SteamDLC transform while other
        /// modes show Shop.
        /// </summary>
        private void ShowHeroShop_Btn (int herp_shop_id)
        {
            if (Tools.TryHeroSaveid(herp_shop_id))
            {
                SteamDLC.gameObject.SetActive(false);
                Shop.gameObject.SetActive(false);
                StartBtn.gameObject.SetActive(true);
                return;
            }

            if (Game.GameMod == 2)
            {
                SteamDLC.gameObject.SetActive(true);
                Shop.gameObject.SetActive(false);
            }
            else
            {
                SteamDLC.gameObject.SetActive(false);
                Shop.gameObject.SetActive(true);
            }

            StartBtn.gameObject.SetActive(false);
        }

        /// <summary>
        /// In any GameMod other than 1, all heroes open and hero 3 becomes the default before the
        /// toggles are set. Locked heroes get a disabled Toggle and a hidden child "Image_" plus
        /// their 1-based number.
        /// </summary>
        private void ShowHeroOpen()
        {
            if (Game.GameMod != 1)
            {
                SeletHeroId = 3;
                for (int i = 0; i < Hero_Open.Length; i++)
                {
                    Hero_Open[i] = true;
                }
            }

            for (int i = 0; i < HeroIcon.Length; i++)
            {
                if(i==SeletHeroId-1)
                     HeroIcon[i].GetComponent<Toggle>().isOn = true;
                if (Hero_Open[i])
                {
                    HeroIcon[i].GetComponent<Toggle>().enabled = true;
                    UnityHelps.FindTheChild(HeroIcon[i].gameObject, "Image_" + (i + 1)).gameObject.SetActive(true);
                }
                else
                {
                    HeroIcon[i].GetComponent<Toggle>().enabled = false;
                    UnityHelps.FindTheChild(HeroIcon[i].gameObject, "Image_" + (i + 1)).gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The voice line plays only for the cn and tw languages; the hero music plays for every
        /// language.
        /// </summary>
        private void ShowHeroDes()
        {
            switch (SeletHeroId)
            {
                case 1:
                    if (Game.C_SetData.Language == Enum_Language.cn||Game.C_SetData.Language==Enum_Language.tw)
                    {
                        Game.C_Audio.PlaySound("Hero_1_Show_Cn");
                    }
                    Game.C_Audio.PlayMusic("Hero_1");
                    break;
                
                case 2:
                    if (Game.C_SetData.Language == Enum_Language.cn||Game.C_SetData.Language==Enum_Language.tw)
                    {
                        Game.C_Audio.PlaySound("Hero_2_Show_Cn");
                    }
                    Game.C_Audio.PlayMusic("Hero_2");
                    break;
                
                case 3:
                    if (Game.C_SetData.Language == Enum_Language.cn||Game.C_SetData.Language==Enum_Language.tw)
                    {
                        Game.C_Audio.PlaySound("Hero_3_Show_Cn");
                    }
                    Game.C_Audio.PlayMusic("Hero_3");
                    break;
                
                case 4:
                    if (Game.C_SetData.Language == Enum_Language.cn||Game.C_SetData.Language==Enum_Language.tw)
                    {
                        Game.C_Audio.PlaySound("Hero_4_Show_Cn");
                    }
                    Game.C_Audio.PlayMusic("Hero_4");
                    break;
            }
            // Switching hero always drops the seed, so a seed never carries over to another hero.
            seedShow = 0;
            seedShowText.text = "";
            
            //更新英雄展示
            for (int i = 0; i < HeroBG.transform.childCount; i++)
            {
                Destroy(HeroBG.transform.GetChild(i).gameObject);
            }
            // HeroPrefab is indexed by the hero id itself, not id minus one, so entries 1 to 4
            // must be filled; the model is turned 180 degrees around Y.
            Transform heroModel = Instantiate(HeroPrefab[SeletHeroId]);
            heroModel.SetParent(HeroBG);
            heroModel.transform.localPosition = Vector3.zero;
            heroModel.transform.eulerAngles = new Vector3(0, 180, 0);
            heroModel.transform.localScale = Vector3.one;

            // The screen opens on the hero's saved level. Above Hero_Up_Level the Hard toggle is
            // on; from 1 up to the cap Up is on and Hard is hidden; at 0 only Normal is available
            // and the seed button hides.
            GameHeroLeve = Game.C_PlayerData.Play.playSaveData.HeroGameLevel[SeletHeroId];
            ShowStar();
            if (GameHeroLeve >= 1)
            {
                
                if (GameHeroLeve > ConstPro.Hero_Up_Level)
                {
                    HardLevel.gameObject.SetActive(true);
                    UpLevel.gameObject.SetActive(true);
                    SeedBtn.gameObject.SetActive(true);
                    HardLevel.GetComponent<Toggle>().isOn = true;
                    UpLevel.GetComponent<Toggle>().isOn = false;
                    NormalLevel.GetComponent<Toggle>().isOn = false;
                }
                else
                {
                    HardLevel.gameObject.SetActive(false);
                    UpLevel.gameObject.SetActive(true);
                    SeedBtn.gameObject.SetActive(true);
                    HardLevel.GetComponent<Toggle>().isOn = false;
                    UpLevel.GetComponent<Toggle>().isOn = true;
                    NormalLevel.GetComponent<Toggle>().isOn = false;
                }
                
            }
            else
            {
                HardLevel.gameObject.SetActive(false);
                UpLevel.gameObject.SetActive(false);
                
                SeedBtn.gameObject.SetActive(false);
                HardLevel.GetComponent<Toggle>().isOn = false;
                UpLevel.GetComponent<Toggle>().isOn = false;
                NormalLevel.GetComponent<Toggle>().isOn = true;
            }
            
           
            ShowLevelTrea();
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.1f));
            var data = Game.C_CfgData.DataCfg_Hero[SeletHeroId];
            Game.C_Localization.BulitText(Name,data.Des);
            // Wall HP is shown as full over full, and only the first entry of IniTreasure is
            // displayed.
            HpVal.text = data.WallHp + "/" + data.WallHp;
            GoldVal.text = data.IniGold + "";
            var trea = Game.C_CfgData.DataCfg_Treasure[data.IniTreasure[0]];
            Game.C_Localization.BulitText(TreName, trea.Name);
            Game.C_Localization.BulitText(Tredes, trea.Des);
            // The icon is taken from the SpriteRenderer of a prefab loaded from Resources, not
            // from a sprite asset.
            TreIcon.sprite = Resources.Load<GameObject>("IconSprite/Treasure_" + trea.Icon)
                .GetComponent<SpriteRenderer>().sprite;

            int exp = Game.C_PlayerData.Play.playSaveData.HeroExp[SeletHeroId];
            if(exp>0)
            {
                ExpPlane.gameObject.SetActive(true);
                // lv ends as the last index whose threshold the exp reaches. Example: thresholds
                // {100, 300, 600} and exp 350 give lv 1, level text 2, and progress 50/300. With
                // exp 50, lv stays -1, the level text is 0 and progress is 50/100.
                int[] lev = Game.C_CfgData.DataCfg_Setting[10000].ValArray;
                int lv = -1;
                
                for (var i = 0; i < lev.Length; i++)
                {
                    if (exp >= lev[i])
                    {
                        lv = i;
                    }
                }
                Level.text = (lv+1).ToString();

                // At or past the last threshold there is no next level, so the bar hides.
                if (lv >= lev.Length-1)
                {
                    ExpPlane.gameObject.SetActive(false);
                }
                else
                {
                    ExpPlane.gameObject.SetActive(true);
                    int all = 0;
                    int has = 0;
                    if (lv == -1)
                    {
                        all = lev[lv + 1];
                        has = exp;
                    }
                    else
                    {
                        all = lev[lv + 1] - lev[lv];
                        has = exp - lev[lv];
                    }
                    
                    Exp.text = has+"/"+all;
                    ExpSlider.value = (float) has / all;
                }
            }
            else
            {
                ExpPlane.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The pass award applies only to levels up to Hero_Up_Level; hard levels hide it.
        /// </summary>
        private void ShowLevelTrea()
        {
            if (GameHeroLeve>ConstPro.Hero_Up_Level)
            {
                PassName.gameObject.SetActive(false);
                return;
            }

            // Setting 10100 plus hero id holds one treasure id per level, so its array needs
            // entries 0 to Hero_Up_Level.
            int traId = Game.C_CfgData.DataCfg_Setting[10100 + SeletHeroId].ValArray[GameHeroLeve];
            // The award is hidden once the treasure is unlocked, and also while a seed is set.
            if (Game.C_PlayerData.Play.playSaveData.UnLockTrea.Contains(traId) || seedShow != 0)
            {
                PassName.gameObject.SetActive(false);
                return;
            }
            else
            {
                PassName.gameObject.SetActive(true);
                // The award area is cleared and rebuilt with a single item whose TouchShowItem
                // gets the treasure's name and description text ids.
                for (int i = 0; i < PassAward.transform.childCount; i++)
                {
                    Destroy(PassAward.transform.GetChild(i).gameObject);
                }
                Transform treaItem = Instantiate(TreaShowPrefab);
                treaItem.SetParent(PassAward);
                treaItem.transform.localPosition = Vector3.zero;
                treaItem.transform.localScale = Vector3.one;
                int[] ids = new []
                    { Game.C_CfgData.DataCfg_Treasure[traId].Name, Game.C_CfgData.DataCfg_Treasure[traId].Des };
                treaItem.gameObject.AddComponent<TouchShowItem>().IdText = ids;
                treaItem.GetComponent<CardItem>().C_ShowTreaItem(traId);
            }
        }

        /// <summary>
        /// Level 0 hides the stars; otherwise the label uses text id 220 plus the level. The star
        /// count restarts above Hero_Up_Level: with a cap of 5, level 3 lights 3 stars and level 7
        /// lights 2.
        /// </summary>
        private void ShowStar()
        {
            if(GameHeroLeve==0)
            {
                StarPanle.gameObject.SetActive(false);
                UpLevelText.gameObject.SetActive(false);
                return;
            }
            else
            {
                StarPanle.gameObject.SetActive(true);
                UpLevelText.gameObject.SetActive(true);
                Game.C_Localization.BulitText(UpLevelText, 220 + GameHeroLeve);

                int starNum = 0;
                if (GameHeroLeve > ConstPro.Hero_Up_Level)
                {
                    starNum = GameHeroLeve - ConstPro.Hero_Up_Level;
                }
                else
                {
                    starNum = GameHeroLeve;
                }
                
                for (int i = 0; i < StarTra.Length; i++)
                {
                    if (i < starNum)
                    {
                        StarTra[i].GetComponent<Image>().sprite = StarGold;
                    }
                    else
                    {
                        StarTra[i].GetComponent<Image>().sprite = StarBg;
                    }
                }
            }
        }
    }
}
