/*
 * Pop-up for spending apples on talents. The SetTalent message SeletTalent picks the shown talent,
 * and ShowDes shows its name and description and whether the OK button is offered. ShowAllTalent
 * refreshes the apple count and sends one ShowTalent message per configured talent id so talent
 * items can redraw. Btn_OK checks prerequisites and cost, then unlocks, saves and broadcasts
 * UpdataApple.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    [DefaultExecutionOrder(5200)]
    public class UISetTalent : BaseUIForm
    {
        /// <summary>
        /// Defaults to talent 1, so DataCfg_Talent must contain key 1 for the ShowDes call in
        /// Start.
        /// </summary>
        private int SeletTalent = 1;
        public Transform Btn_Ok;
        public Text Des;
        public Text AppleVal;
        public Transform TextPrefab;
        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.PopUp;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

            Game.C_Localization.AllBulitText(gameObject);
            RigisterButtonObjectEvent( "Btn_Rerturn", p =>
            { 
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_UI.CloseUIForms("UISetTalent");
            });
            
            RigisterButtonObjectEvent("Btn_OK",p =>
            {
                int cost = Game.C_CfgData.DataCfg_Talent[SeletTalent].CostStar;//解锁消耗
                int[] frist = Game.C_CfgData.DataCfg_Talent[SeletTalent].Frist;//前置特性
                // A prerequisite id of 0 counts as none, so a Frist of {0} never blocks.
                for (int i = 0; i < frist.Length; i++)
                {//未达到前置条件
                    if (!Game.C_PlayerData.Play.playSaveData.UnLockTalent.Contains(frist[i]) && frist[i] != 0)
                    {
                        ShowText(1105);
                        return;
                    }
                }
                if (Game.C_PlayerData.Play.playSaveData.Apple < cost)
                {
                    ShowText(1106);
                    return;
                }

                // This check comes only after the prerequisite and cost checks, so an owned talent
                // with too few apples shows 1106 instead; ShowDes normally hides the button for
                // owned talents.
                if (Game.C_PlayerData.Play.playSaveData.UnLockTalent.Contains(SeletTalent))
                {//已解锁
                    return;
                }
                Game.C_Audio.PlaySound("Btn_Start");
                int card = Game.C_CfgData.DataCfg_Talent[SeletTalent].OpenCards;//解锁赠送卡牌
                
                // A card id of 0 means the talent grants no card.
                if (card != 0)
                {
                    Game.C_PlayerData.Play.playSaveData.UnLockDeck.Add(card);
                }
                
                // With a cost of 3 and 5 apples the balance becomes 2; the cost check above keeps
                // it from going negative.
                Game.C_PlayerData.Play.playSaveData.Apple -= cost;
                Game.C_PlayerData.Play.playSaveData.UnLockTalent.Add(SeletTalent);
                Game.C_PlayerData.Play.SavePlayData();
                // Redraws every talent item and then hides OK for the talent that is now owned.
                ShowAllTalent();
                ShowDes();
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI,
                    new KeyValuesUpdate("UpdataApple", 0));
            });
            
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.SetTalent,p =>
            {
                if (p.Key == "SeletTalent")
                {
                    SeletTalent = (int)p.Values;
                    ShowDes();
                }

                if (p.Key == "ShowAllTalent")
                {
                    ShowAllTalent();
                }
            });

        }

        private void Start()
        {
            ShowDes();
            ShowAllTalent();
        }

        private void ShowDes()
        {
            Cfg_Talent _seletTalent= Game.C_CfgData.DataCfg_Talent[SeletTalent];
            Game.C_Localization.BulitTexts(Des, 
                new int[]{_seletTalent.Name, _seletTalent.Des});
            if (Game.C_PlayerData.Play.playSaveData.UnLockTalent.Contains(SeletTalent))
            {
                Btn_Ok.gameObject.SetActive(false);
            }
            else
            {
                Btn_Ok.gameObject.SetActive(true);
            }
        }

        private void ShowText(int id)
        {
            Transform texts=GameObject.Instantiate(TextPrefab);
            texts.SetParent((transform));
            texts.transform.localScale = Vector3.one;
            Game.C_Localization.BulitText(texts.GetComponent<Text>(), id);
            // The message text lasts 2 seconds; repeated clicks stack copies.
            GameObject.Destroy(texts.gameObject, 2f);
            
        }

        private void ShowAllTalent()
        {
            AppleVal.text = Game.C_PlayerData.Play.playSaveData.Apple.ToString();
            // Only the dictionary keys are sent, one message per talent.
            foreach (var t in Game.C_CfgData.DataCfg_Talent)
            {
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.SetTalent,
                    new KeyValuesUpdate("ShowTalent", 
                        t.Key));
                
            }
        }
    }
}
