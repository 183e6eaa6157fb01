/*
 * Shows an NPC encounter that leads either to a shop or to a work panel, chosen by mod, which an
 * "NpcMod" UI message sets. Btn_Into first sends MzSkillColsed. It then opens UIMaze_Shop and
 * reports "98" with the current area id, or opens UIMaze_Work and reports "96". Btn_GoOn only
 * reports "0". When the shop sends ShopExit, the Into button is hidden and MzSkillOpen is sent, so
 * the shop can be entered once per visit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>
    /// NPC对话界面
    /// </summary>
    public class UIMaze_NPC : BaseUIForm
    {
        public Transform Into;
        public Image HeroBG;
        public Image BG;
        public Sprite[] BGImage;
        /// <summary>
        /// Start reads mod only once to pick the background. An NpcMod message must therefore
        /// arrive between Awake and Start to change the background. A later message changes only
        /// which panel Btn_Into opens.
        /// </summary>
        int mod; //0 shop 1 work
        void Start() {
            HeroBG.sprite = Resources.Load<GameObject>("IconSprite/HeroBG_" + Game.C_PlayerData.Hero.heroSaveData.m_HeroId).GetComponent<SpriteRenderer>().sprite;
            // Any mod other than 0 uses the second sprite, so BGImage needs at least two entries.
            if (mod == 0)
                BG.sprite = BGImage[0];
            else
                BG.sprite = BGImage[1];
        }
        void Awake() {
            CurrentUIType.UIForms_Type = UIFormType.Normal;//窗体类型
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;//显示类型
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;//遮罩类型

            Game.C_Localization.AllBulitText(gameObject);
            RigisterButtonObjectEvent("Btn_Into", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEven,
                 new KeyValuesUpdate("MzSkillColsed", 0));
                if (mod==0)
                {
                    Game.C_UI.ShowUIForms("UIMaze_Shop");
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall,
                        new KeyValuesUpdate("98", Game.C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaId));
                }
                else
                {
                    Game.C_UI.ShowUIForms("UIMaze_Work");
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall,
                        new KeyValuesUpdate("96", 0));
                }
            });
            RigisterButtonObjectEvent("Btn_GoOn", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall,
                 new KeyValuesUpdate("0", 0));
            });
            //监听事件
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, delegate (KeyValuesUpdate p)
            {
                if (p.Key == "ShopExit")
                {
                    Into.gameObject.SetActive(false);
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEven,
                 new KeyValuesUpdate("MzSkillOpen", 0));
                }
                if (p.Key == "NpcMod")
                {
                    mod = (int)p.Values;
                }
            });
        }

    }
}
