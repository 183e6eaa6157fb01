/*
 * Drives the title screen: Awake sets the form's display type and wires its buttons and a
 * UI-channel message, while OnEnable and Start set the music, decide which entry buttons are
 * visible and set screen rotation. The return button reloads hero, deck and treasure data and then
 * picks a scene from the saved maze and city state; every other button only plays a sound and
 * opens another form. The apple marker is refreshed on each enable and whenever an "UpdataApple"
 * key arrives on the UI channel. ExitGame is public and is not tied to any button here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static WELRINOR.Game;
using System.Diagnostics;

namespace WELRINOR
{
    public class UILogon : BaseUIForm
    {
        public Transform retGame;
        public Transform newGame;
        public Transform exitGame;
        public Transform exit;
        public Sprite[] LogoSprite;
        public Image LogoShow;
        public Transform apple;
        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Normal;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.HideOther;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
            C_Localization.AllBulitText(gameObject);
            //按鈕事件重写添加
            RigisterButtonObjectEvent("btn_Return", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Back");
                // Hero, deck and treasure data are reinitialised on every path, before any scene
                // is chosen.
                C_PlayerData.Hero.IniPalyerHeroData();
                C_PlayerData.Desk.IniCardsDeskData();
                C_PlayerData.Trea.IniTreaDeskData();
                // A nonzero NowIntoTeam takes priority over the maze and city checks and goes
                // straight to scene 4, skipping the city and maze reinitialisation.
                if (C_PlayerData.Maze.mazeMapData.NowIntoTeam!=0)
                {
                    C_Scene.LoadScene(4);
                    return;
                }
                // Otherwise IsNewMaze chooses between reloading city data for the city scene and
                // reloading maze data for scene 3.
                if (C_PlayerData.Maze.IsNewMaze)
                {
                    C_PlayerData.City.IniCityData();
                    C_Scene.LoadScene((int)SceneId.CityScene);
                }
                else
                {
                    C_PlayerData.Maze.IniMazeData();
                    C_Scene.LoadScene(3);
                }
            });
            RigisterButtonObjectEvent("Btn_Talent", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Click");
                C_UI.ShowUIForms("UISetTalent");
            });
            RigisterButtonObjectEvent("btn_Cards", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Click");
                C_UI.ShowUIForms("UIAllCardDesk");
            });
            RigisterButtonObjectEvent("btn_Treasure", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Click");
                C_UI.ShowUIForms("UIAllTreaDesk");
            });
            RigisterButtonObjectEvent("btn_Setting", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Click");
                C_UI.ShowUIForms("UISetting");
            });
            RigisterButtonObjectEvent("btn_Record", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Click");
                C_UI.ShowUIForms("UIRecordDesk");
            });

            RigisterButtonObjectEvent("btn_NewGame", delegate (GameObject p) {
                C_Audio.PlaySound("Btn_Click");
                C_UI.ShowUIForms("UISeletHero");
            });

            // The listener ignores every key except UpdataApple, so other UI-channel messages have
            // no effect on this form.
            C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, delegate (KeyValuesUpdate p) {
                if (p.Key=="UpdataApple")
                {
                    UpdataApple();
                }
            });
        }

        public void ExitGame()
        {
            C_Audio.PlaySound("Btn_Click");
            UnityEngine.Debug.Log(Application.platform);
            // In the editor this does not quit; it resets settings and deletes the log, maze,
            // city, hero, deck, treasure and play data.
            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            {
                C_SetData.NewSetData();
                C_PlayerData.Logs.DeleteLogsData();
                C_PlayerData.Maze.DeleteMazeData();
                C_PlayerData.City.DeleteCityData();
                C_PlayerData.Hero.DeleteHeroData();
                C_PlayerData.Desk.DeleteDeskData();
                C_PlayerData.Trea.DeleteTreaData();
                C_PlayerData.Play.DeletePlayData();
            }

            else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                // Desktop players end the process directly; every other platform falls through to
                // Application.Quit.
                Process.GetCurrentProcess().Kill();
            }
            else
            {
                Application.Quit();
            }
        }

        private void OnEnable()
        {
            C_Audio.PlayMusic("Bgm_Main_1");
            // The exit button is hidden when GameMod is 1 or 3 and shown for any other value; this
            // check repeats on each enable.
            if (Game.GameMod==1|| Game.GameMod == 3)
            {
                exitGame.gameObject.SetActive(false);
            }
            else
            {
                exitGame.gameObject.SetActive(true);
            }
            UpdataApple();
        }

        void UpdataApple()
        {
            // The apple marker shows only when Apple is nonzero and talent 99 is not unlocked,
            // e.g. Apple 2 with talent 99 unlocked still hides it.
            if (C_PlayerData.Play.playSaveData.Apple==0 || C_PlayerData.Play.playSaveData.UnLockTalent.Contains(99))
            {
                apple.gameObject.SetActive(false);
            }
            else
            {
                apple.gameObject.SetActive(true);
            }
        }

        void Start()
        {
            // The continue button stays hidden while IsNewCity is true; this is checked once, in
            // Start.
            if (C_PlayerData.City.IsNewCity)
            {
                retGame.gameObject.SetActive(false);
            }
            else
            {
                retGame.gameObject.SetActive(true);
            }

            // Auto-rotation is turned on but limited to the two landscape orientations.
            Screen.orientation = ScreenOrientation.AutoRotation;

            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
        }
    }
}
