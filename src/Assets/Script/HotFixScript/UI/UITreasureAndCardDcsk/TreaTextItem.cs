/*
 * Shows one treasure icon, loaded from Resources by the config icon number, with a count label
 * that appears only for counts above 1, e.g. 3 shows "3" while 1 or 0 hides it.
 */
using static WELRINOR.Game;
using UnityEngine;
using UnityEngine.UI;


namespace WELRINOR
{
    public class TreaTextItem : BaseUIItem
    {
        public Image CardImgae;
        public Text Num;
        void Awake()
        {

        }
        public void C_ShowTreaItem(int id, int num)
        {
            int icon = C_CfgData.DataCfg_Treasure[id].Icon;
            CardImgae.sprite = Resources.Load<GameObject>("IconSprite/Treasure_" + icon).GetComponent<SpriteRenderer>().sprite;
            if (num > 1)
            {
                Num.gameObject.SetActive(true);
                Num.text = $"{num}";
            }
            else
            {
                Num.gameObject.SetActive(false);
            }
        }
    }
}
