/*
 * Shows one achievement. The icon comes from the SpriteRenderer of the Resources prefab at
 * "IconSprite/Card_" plus the achievement's Icon value, and the name is set from the localized
 * text for its Name id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class AchieveShowItem : BaseUIItem
    {
        public Image CardImgae;
        public Text Name;
        /// <summary>
        /// 设置成就UI展示内容
        /// </summary>
        public void C_ShowAchieveItem(int id)
        {
            CardImgae.sprite = Resources.Load<GameObject>("IconSprite/Card_" + Game.C_CfgData.DataCfg_Achieve[id].Icon).GetComponent<SpriteRenderer>().sprite;
            Game.C_Localization.BulitText(Name, Game.C_CfgData.DataCfg_Achieve[id].Name);
        }


    }

}
