/*
 * Runs the rest stop. It offers two basic actions, resting or upgrading a card, and four limited
 * options whose remaining uses are counters in m_HeroMazeAtt. OnEnable resets the buttons each
 * time the panel is shown, and shows a limited option only while its counter is above zero, with
 * the count in parentheses. Choosing a limited option hides all four, so only one can be used per
 * visit. Card upgrade and card removal are handed to UIMaze_CardUpDesk with mode "0" or "1", and
 * their results come back as CardUpFinish and CardRemove UI messages. Btn_GoOn saves the player
 * data and leaves through scene 3.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>
    /// 迷宫事件界面
    /// </summary>
    public class UIMaze_Rest : BaseUIForm
    {
        public Image Bg;
        public Image HeroBg;
        public Button Btn_Rest;
        public Button Btn_UPCard;
        public Button Btn_GetTreasure;
        public Button Btn_UPPower;
        public Button Btn_UPAttack;
        public Button Btn_RemoveCard;
        public Button Btn_Exit;
        public Text  Btn_GetTreasure_num;
        public Text Btn_RemoveCard_num;
        public Text  Btn_UPPower_num;
        public Text  Btn_UPAttack_num;
        public Transform  RestAnim;
        /// <summary>
        /// Declared but not used in this class.
        /// </summary>
        int MazeEvenId;
        void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Normal;//窗体类型
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;//显示类型
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;//遮罩类型
            Game.C_Localization.AllBulitText(gameObject);
            // Resting and upgrading exclude each other. Resting hides both buttons here, and a
            // finished upgrade hides both in the CardUpFinish handler.
            RigisterButtonObjectEvent("Btn_Rest", delegate (GameObject p)
            {
                RestAnim.gameObject.SetActive(true);
                Game.C_Audio.PlaySound("Even_Rest");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall,
                   new KeyValuesUpdate("5", 0));
                Btn_Rest.gameObject.SetActive(false);
                Btn_UPCard.gameObject.SetActive(false);
                Game.C_UI.CloseUIForms("UITouchNotile");
            });
            // Only opens the deck panel in mode 0. The buttons change only when CardUpFinish comes
            // back, so closing the deck without upgrading leaves the choice open.
            RigisterButtonObjectEvent("Btn_UPCard", delegate (GameObject p)
           {
               Game.C_Audio.PlaySound("Btn_Click");
               Game.C_UI.ShowUIForms("UIMaze_CardUpDesk");
               Game.C_MsgEvent.SendMessage(Enum_EvenKey.CardUpDesk,
                 new KeyValuesUpdate(0.ToString(), 0));
           });
            RigisterButtonObjectEvent("Btn_GetTreasure", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Click");
                // The counter is spent at click time. OnEnable reads it on the next visit to
                // decide whether the button shows again and with what count.
                Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.RestGetTreasure]--;
                RestAnim.gameObject.SetActive(true);
                Btn_GetTreasure.gameObject.SetActive(false);
                Btn_UPPower.gameObject.SetActive(false);
                Btn_UPAttack.gameObject.SetActive(false);
                Btn_RemoveCard.gameObject.SetActive(false);
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall,
                  new KeyValuesUpdate("12", 0));
                Game.C_UI.CloseUIForms("UITouchNotile");
            });
            RigisterButtonObjectEvent("Btn_UPPower", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.RestUPPower]--;
                // Adds one Power, and AttUpData tells other UI to refresh the shown attributes.
                Game.C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[Enum_HeroBattleAtt.Power]++;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI,
              new KeyValuesUpdate("AttUpData", 0));
                RestAnim.gameObject.SetActive(true);
                Btn_GetTreasure.gameObject.SetActive(false);
                Btn_UPPower.gameObject.SetActive(false);
                Btn_UPAttack.gameObject.SetActive(false);
                Btn_RemoveCard.gameObject.SetActive(false);
                Game.C_UI.CloseUIForms("UITouchNotile");
            });
            RigisterButtonObjectEvent("Btn_UPAttack", delegate (GameObject p)
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.RestUPAttack]--;
                // Same as the power option, but for Attack.
                Game.C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[Enum_HeroBattleAtt.Attack]++;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI,
             new KeyValuesUpdate("AttUpData", 0));
                RestAnim.gameObject.SetActive(true);
                Btn_GetTreasure.gameObject.SetActive(false);
                Btn_UPPower.gameObject.SetActive(false);
                Btn_UPAttack.gameObject.SetActive(false);
                Btn_RemoveCard.gameObject.SetActive(false);
                Game.C_UI.CloseUIForms("UITouchNotile");
            });
            // Unlike the other limited options, no counter is spent here. The RestRemoveCard
            // counter drops only when a CardRemove message arrives, so backing out of the deck
            // panel costs no use.
            RigisterButtonObjectEvent("Btn_RemoveCard", delegate (GameObject p)
           {
               Game.C_Audio.PlaySound("Btn_Click");
               Game.C_UI.ShowUIForms("UIMaze_CardUpDesk");
               Game.C_MsgEvent.SendMessage(Enum_EvenKey.CardUpDesk,
                  new KeyValuesUpdate(1.ToString(),0));
          
           });
            RigisterButtonObjectEvent("Btn_GoOn", delegate (GameObject p)
            {
                Debug.Log("Btn_GoOn");
                Game.C_Audio.PlaySound("Btn_Click");    
                // All five data sets are saved before the scene load, so the rest results persist
                // past the scene change.
                Game.C_PlayerData.Maze.SaveMazeData();
                Game.C_PlayerData.Desk.SaveCardsDeskData();
                Game.C_PlayerData.Hero.SaveHeroSaveData();
                Game.C_PlayerData.Trea.SaveTreaDeskData();
                Game.C_PlayerData.Play.SavePlayData();
                Game.C_Scene.LoadScene(3);
            });


            //监听事件
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, delegate (KeyValuesUpdate p)
            {
                // Sent back after the deck panel finishes an upgrade. The basic actions close and
                // exit becomes available.
                if (p.Key == "CardUpFinish")
                {
                    Btn_Rest.gameObject.SetActive(false);
                    Btn_UPCard.gameObject.SetActive(false);
                    Btn_Exit.gameObject.SetActive(true);
                    HeroBg.gameObject.SetActive(false);
                }
                // Any CardRemove message on the UI channel reaches this handler and spends one
                // RestRemoveCard use, closing the limited options.
                if (p.Key == "CardRemove")
                {                 
                    Btn_GetTreasure.gameObject.SetActive(false);
                    Btn_UPPower.gameObject.SetActive(false);
                    Btn_UPAttack.gameObject.SetActive(false);
                    Btn_RemoveCard.gameObject.SetActive(false);
                    Btn_Exit.gameObject.SetActive(true);
                    HeroBg.gameObject.SetActive(false);
                    Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.RestRemoveCard]--;
                }             
            });
        }
        /// <summary>
        /// Runs on every activation, so buttons hidden on an earlier visit are restored from the
        /// current counters and not from the last visit's state.
        /// </summary>
        private void OnEnable()
        {
            Btn_Rest.gameObject.SetActive(true);
            HeroBg.sprite = Resources.Load<GameObject>("IconSprite/HeroBG_" + Game.C_PlayerData.Hero.heroSaveData.m_HeroId).GetComponent<SpriteRenderer>().sprite;

            // When the hero level is below 1, the Rest button's TouchShowItem gets its first
            // IdText set to 900. Nothing here sets it back for higher levels.
            if (Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel < 1)
            {
                Btn_Rest.GetComponent<TouchShowItem>().IdText[0] = 900;
            }
            Btn_UPCard.gameObject.SetActive(true);
            // Each option shows only while its counter is positive. With RestGetTreasure at 2 the
            // button shows with "(2)"; at 0 the button is hidden. The three blocks below work the
            // same way.
            if (Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.RestGetTreasure] > 0)
            {
                Btn_GetTreasure.gameObject.SetActive(true);
                Btn_GetTreasure_num.gameObject.SetActive(true);
                Btn_GetTreasure_num.text = "(" + Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.RestGetTreasure] + ")";
            }
            else
            {
                Btn_GetTreasure.gameObject.SetActive(false);
            }
            if (Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.RestUPPower] > 0)
            {
                Btn_UPPower.gameObject.SetActive(true);
                Btn_UPPower_num.gameObject.SetActive(true);
                Btn_UPPower_num.text = "(" + Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.RestUPPower] + ")";
            }
            else
            {
                Btn_UPPower.gameObject.SetActive(false);
            }
            if (Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.RestUPAttack] > 0)
            {
                Btn_UPAttack.gameObject.SetActive(true);
                Btn_UPAttack_num.gameObject.SetActive(true);
                Btn_UPAttack_num.text = "(" + Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.RestUPAttack] + ")";

            }
            else
            {
                Btn_UPAttack.gameObject.SetActive(false);
            }
            if (Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.RestRemoveCard] > 0)
            {
                Btn_RemoveCard.gameObject.SetActive(true);
                Btn_RemoveCard_num.gameObject.SetActive(true);
                Btn_RemoveCard_num.text = "(" + Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.RestRemoveCard] + ")";
            }
            else
            {
                Btn_RemoveCard.gameObject.SetActive(false);
            }
            // Exit stays hidden until an action finishes, through ClosedAnim, CardUpFinish or
            // CardRemove.
            Btn_Exit.gameObject.SetActive(false);
        }

        /// <summary>
        /// Ends the rest animation, shows the exit button, and hides the hero background. Nothing
        /// in this class calls it.
        /// </summary>
        public void ClosedAnim() {
            RestAnim.gameObject.SetActive(false);
            Btn_Exit.gameObject.SetActive(true);
            HeroBg.gameObject.SetActive(false);
        }
        
    }
}
