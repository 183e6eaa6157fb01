/*
 * A pop-up for entering a seed number. OK parses the text and broadcasts it as "SetSeed", and the
 * return button broadcasts "ClearSeed"; both then close the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UIInputPop : BaseUIForm
    {
        public Text InpuText;
        void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.PopUp;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;

            Game.C_Localization.AllBulitText(gameObject);

            RigisterButtonObjectEvent("Btn_Rerturn", p =>
            {
                Game.C_Audio.PlaySound(SoundChannel.Btn_Click);
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ClearSeed", 0));
                Game.C_UI.CloseUIForms("UIInputPop");
            });
            RigisterButtonObjectEvent("Btn_OK", p =>
            {
                Game.C_Audio.PlaySound(SoundChannel.Btn_Click);

                // An empty field closes the pop-up without sending any seed message.
                if (InpuText.text != "")
                {
                    // Dashes are removed before parsing, so "12-34-56" becomes 123456. ulong.Parse
                    // throws on any other non-digit or on a value above ulong.MaxValue, and then
                    // the message and the close below do not run.
                    ulong seed = ulong.Parse(InpuText.text.Replace("-", ""));
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("SetSeed", seed));
                }

                Game.C_UI.CloseUIForms("UIInputPop");
            });
        }
    }
}
