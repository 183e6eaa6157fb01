/*
 * Half-transparent settings pop-up for music volume, sound volume and language. Slider values are
 * treated as fractions while stored settings keep whole percents, so values are multiplied or
 * divided by 100 at each boundary. While the form is open, Update pushes the slider values to the
 * audio every frame as a preview. btn_Closed restores the saved volumes, btn_OK saves them, and a
 * changed language is saved and applied by reloading the logon scene.
 */
using WELRINOR;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    [DefaultExecutionOrder(5200)]
    public class UISetting : BaseUIForm
    {
        /// <summary>
        /// Pending language chosen by the language buttons; only btn_OK stores it.
        /// </summary>
        private Enum_Language language_selet;
        public Transform MusicVolume, SoundVolume, HpBar;
        private float lastSound;
        private int frameCount;
        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.PopUp;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.HalfLucecy;

            Game.C_Localization.AllBulitText(gameObject);

            RigisterButtonObjectEvent("btn_Closed",p =>
            {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_Audio.MusicVolume = Game.C_SetData.MusicVolume/100f;
                Game.C_Audio.SoundVolume = Game.C_SetData.SoundVolume/100f;
                Game.C_UI.CloseUIForms("UISetting");
            });
            RigisterButtonObjectEvent("btn_OK",p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                // The cast truncates, so a slider at 0.756 saves 75.
                Game.C_SetData.MusicVolume = (int) (MusicVolume.GetComponent<Slider>().value * 100);
                Game.C_SetData.SoundVolume = (int)(SoundVolume.GetComponent<Slider>().value * 100);
                Game.C_Audio.MusicVolume = MusicVolume.GetComponent<Slider>().value;
                Game.C_Audio.SoundVolume = SoundVolume.GetComponent<Slider>().value;

                // A new language reloads the logon scene instead of closing the form; an unchanged
                // one just closes.
                if (language_selet != Game.C_SetData.Language)
                {
                    Game.C_SetData.Language = language_selet;
                    Game.C_Scene.LoadScene((int)SceneId.LogonScene);
                }
                else
                {
                    Game.C_UI.CloseUIForms("UISetting");
                }
            });
            
            RigisterButtonObjectEvent("btn_cn",p =>
            {
                language_selet = Enum_Language.cn;
            });
            RigisterButtonObjectEvent("btn_en",p =>
            {
                language_selet = Enum_Language.en;
            });
            RigisterButtonObjectEvent("btn_tw",p =>
            {
                language_selet = Enum_Language.tw;
            });
        }
        /// <summary>
        /// Runs each time the form is shown, so the sliders and the pending language reset to the
        /// saved values every time.
        /// </summary>
        private void OnEnable()
        {
            MusicVolume.GetComponent<Slider>().value = Game.C_SetData.MusicVolume/100f;
            SoundVolume.GetComponent<Slider>().value = Game.C_SetData.SoundVolume/100f;
            lastSound = SoundVolume.GetComponent<Slider>().value;
            
            language_selet = Game.C_SetData.Language;


            Toggle tog_cn = UnityHelps.FindTheChild(gameObject, "btn_cn").GetComponent<Toggle>();
            Toggle tog_en = UnityHelps.FindTheChild(gameObject, "btn_en").GetComponent<Toggle>();
            Toggle tog_tw = UnityHelps.FindTheChild(gameObject, "btn_tw").GetComponent<Toggle>();
            // All three toggles are cleared first so only the saved language ends up on; an
            // unlisted language leaves all of them off.
            tog_cn.isOn = false;
            tog_en.isOn = false;
            tog_tw.isOn = false;
            switch (language_selet)
            {
                case Enum_Language.cn:
                    tog_cn.isOn = true;
                    break;
                case Enum_Language.en:
                    tog_en.isOn = true;
                    break;
                case Enum_Language.tw:
                    tog_tw.isOn = true;
                    break;
                default:
                    break;
            }
        }

        private void Update()
        {
            // lastSound is resampled from the sound slider every 30 frames.
            frameCount++;
            if (frameCount >= 30)
            {
                frameCount = 0;
                lastSound = SoundVolume.GetComponent<Slider>().value;
            }
            // Writes every frame, so moving a slider is heard at once, before anything is saved.
            Game.C_Audio.MusicVolume = MusicVolume.GetComponent<Slider>().value;
            Game.C_Audio.SoundVolume = SoundVolume.GetComponent<Slider>().value;
        }

    }
}
