/*
 * A fixed end-of-game choice form. Btn_Lose broadcasts a "Lose" UI message for other listeners to
 * handle, and Btn_Return goes back to the logon scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UIGameEndSelet : BaseUIForm
    {
        void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Fixed;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
            Game.C_Localization.AllBulitText(gameObject);
            RigisterButtonObjectEvent("Btn_Lose", p =>
            {
                // The form sends this message and does not close itself; closing is left to
                // whatever handles it.
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("Lose", "Lose"));
            });

            RigisterButtonObjectEvent("Btn_Return", p =>
            {
                Game.C_Audio.PlaySound(SoundChannel.Btn_Back);
                Game.C_Scene.LoadScene((int)SceneId.LogonScene);

            });
        }
    }
}
