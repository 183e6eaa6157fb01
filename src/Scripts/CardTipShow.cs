/*
 * Shows one card tip by writing the localized text for a given id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class CardTipShow : BaseUIItem
    {
        public ShrinkText text;

        public void ShowText(int textId)
        {
            Game.C_Localization.BulitText(this.text, textId);
        }
    }
}
