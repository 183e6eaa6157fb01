/*
 * Popup that edits the player's name and nation. Each time it is enabled, it copies the saved
 * nation into Nation_selet and broadcasts it as "NowNation" on the Rank channel. "SeletNation"
 * messages then change only this pending value. OK saves the nation and a non-empty name, sends
 * "NameUpData" and closes, while the close button drops the pending choice.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UISetName : BaseUIForm
    {
        /// <summary>
        /// Pending nation, committed to C_SetData only when OK is pressed.
        /// </summary>
        private int Nation_selet;

        public Text InpuText;
        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.PopUp;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;
            Game.C_Localization.AllBulitText(gameObject);
            RigisterButtonObjectEvent("btn_Closed", p =>
            {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_UI.CloseUIForms("UISetName");
            });
            
            RigisterButtonObjectEvent("btn_OK", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                if (Nation_selet != Game.C_SetData.Nation)
                {
                    Game.C_SetData.Nation = Nation_selet;
                }

                // An empty input keeps the current name instead of saving a blank one.
                if (InpuText.text != "")
                {
                    Game.C_SetData.PLayerName = InpuText.text;
                }
                
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("NameUpData",0));
                Game.C_UI.CloseUIForms("UISetName");
            });
            
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.Rank, (p) =>
            {
                if (p.Key == "SeletNation")
                {
                    Nation_selet = (int) p.Values;
                }
            });
        }

        private void OnEnable()
        {
            Nation_selet = Game.C_SetData.Nation;
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Rank, new KeyValuesUpdate("NowNation", Nation_selet));
        }
    }
}
