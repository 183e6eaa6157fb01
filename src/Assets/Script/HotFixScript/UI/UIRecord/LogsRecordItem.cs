/*
 * Fills one row of the record list from a LogRecordData. When its show button is pressed, it opens
 * the detail form and sends the stored record to it over the UI message channel.
 */
using static WELRINOR.Game;
using UnityEngine;
using UnityEngine.UI;


namespace WELRINOR {
    public class LogsRecordItem : BaseUIItem
    {
        /// <summary>
        /// Set by C_ShowLogsItem and read later by BtnShow, so the item must be filled before its
        /// button is used.
        /// </summary>
        public LogRecordData data;
        public Transform btnShow;
        public Image HeroIcon;
        public Text TypeText;
        public Text TypeName;
        public Text Win;
        public Text ScoreText;
        public Text Score;
        public Text SeedText;
        public Text Seed;
        public Text TimeText;
        public Text Time;

        public Sprite[] HeroIocn;


        public void C_ShowLogsItem(LogRecordData _logsData, bool show = true)
        {
            data = _logsData;
            if (show)
            {
                btnShow.gameObject.SetActive(true);
            }
            else
            {
                btnShow.gameObject.SetActive(false);
            }
            // HeroId indexes HeroIocn directly, so every hero id that appears in the logs needs a
            // sprite at that index.
            HeroIcon.sprite = HeroIocn[data.HeroId];
            Game.C_Localization.BulitText(TypeText, 148);
            // Type 0 uses its own label; any other type is passed as text into a second label,
            // e.g. type 3 inserts "3".
            if (data.Type == 0)
            {
                Game.C_Localization.BulitText(TypeName, 149);
            }
            else
            {
                Game.C_Localization.BulitText(TypeName, 150, null, data.Type.ToString());
            }
            if (data.Win)
            {
                Game.C_Localization.BulitText(Win, 404);
                Win.color = Color.red;
            }
            else
            {
                Game.C_Localization.BulitText(Win, 405);
                Win.color = Color.green;
            }
            Game.C_Localization.BulitText(ScoreText, 118);
            Score.text = $"{data.Score}";
            Game.C_Localization.BulitText(SeedText, 119);
            if (data.AutoSeed)
            {
                Seed.text = $"{data.IniSeed}";
            }
            else
            {
                // A leading asterisk marks seeds that were not set automatically, e.g. seed 1234
                // shows as "*1234".
                Seed.text = $"*{data.IniSeed}";
            }
            Game.C_Localization.BulitText(TimeText, 140);
            Time.text = $"{data.time}";

        }

        public void BtnShow()
        {
             C_Audio.PlaySound("Btn_Click");
            // The detail form is opened first and then receives the record as the "LogData"
            // message.
            C_UI.ShowUIForms("UILogsDataShow");
            C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("LogData", data));
        }
    }
}
