/*
 * Fills one achievement row from its Cfg_Achieve entry. It shows name, description and a fixed
 * label, adds the unlocked card name when the achievement awards a card, and loads the icon.
 * Unfinished achievements get a darkened icon and finished ones show the finished marker.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class AchieveRecordItem : BaseUIItem
    {
        public Image Icon;
        public Text Name;
        public Text Des;
        public Text FilishText;
        public Text LockText;
        public Text LockName;
        public Transform FilishImage;


        public void C_ShowAchieveItem(int id, bool filish)
        {
            Cfg_Achieve cfg = Game.C_CfgData.DataCfg_Achieve[id];

            Game.C_Localization.BulitText(Name, cfg.Name);
            Game.C_Localization.BulitText(Des, cfg.Des);

            Game.C_Localization.BulitText(FilishText, 153);
            // A CardAward of 0 means no card reward, so both unlock labels are hidden.
            if (cfg.CardAward == 0)
            {
                LockName.gameObject.SetActive(false);
                LockText.gameObject.SetActive(false);
            }
            else
            {
                Game.C_Localization.BulitText(LockName, Game.C_CfgData.DataCfg_Card[cfg.CardAward].Name);
                Game.C_Localization.BulitText(LockText, 21100);
            }
            // The icon sprite comes from the SpriteRenderer of a prefab under IconSprite named
            // "Card_" plus the configured icon.
            Icon.sprite = Resources.Load<GameObject>("IconSprite/Card_" + cfg.Icon).GetComponent<SpriteRenderer>().sprite;
            if (!filish)
            {
                // Unfinished rows swap the icon material for the BlackColor material; a finished
                // row leaves the material as it is.
                Icon.material = Resources.Load<Material>("Material/UI/BlackColor");
            }
            if (filish)
            {
                FilishImage.gameObject.SetActive(true);
            }
            else
            {
                FilishImage.gameObject.SetActive(false);
            }
        }
    }
}
