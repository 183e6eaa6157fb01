/*
 * Displays a treasure icon that listens for TreaShow messages from Awake onward. A message whose
 * key equals _carp times _id pulses the icon and, when Num exists, sets its text. A TreaClose
 * message with this id unsubscribes and destroys the object after one second.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class TreaShowItem : BaseUIItem
    {
        public Image CardImgae;

        public Text Num;

        private int _id;

        private int _carp;

        private void Awake()
        {
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.TreaShow, this.msg);
        }

        private void msg(KeyValuesUpdate p)
        {
            // Example: Carp 2 and id 1005 match the key "2010"; Values must then be a string.
            if (p.Key == (this._carp * this._id).ToString())
            {
                this.ShowAnim();
                if (this.Num)
                {
                    this.Num.text = (string)p.Values;
                }
            }
            if (p.Key == "TreaClose" && this._id == (int)p.Values)
            {
                Game.C_MsgEvent.RemoveMsgListener(Enum_EvenKey.TreaShow, this.msg);
                Object.Destroy(base.gameObject, 1f);
            }
        }

        /// <summary>
        /// Type 3 starts a visible counter at "0"; types 1 and 4 pulse once and remove themselves
        /// after 2 seconds.
        /// </summary>
        public void C_ShowTreaItem(int id, int type, int Carp)
        {
            this._id = id;
            this._carp = Carp;
            int icon = Game.C_CfgData.DataCfg_Treasure[id].Icon;
            this.CardImgae.sprite = Resources.Load<GameObject>("IconSprite/Treasure_" + icon).GetComponent<SpriteRenderer>().sprite;
            if (type == 3)
            {
                this.Num.gameObject.SetActive(value: true);
                this.Num.text = "0";
            }
            else
            {
                this.Num.gameObject.SetActive(value: false);
            }
            if (type == 1 || type == 4)
            {
                this.ShowAnim(destroy: true);
            }
        }

        private void ShowAnim(bool destroy = false)
        {
            // The scale is reset first so the 1.5x pulse always ends at normal size.
            GetComponent<Transform>().localScale = Vector3.one;
            iTween.ScaleFrom(base.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 1f);
            if (destroy)
            {
                Object.Destroy(base.gameObject, 2f);
                Game.C_MsgEvent.RemoveMsgListener(Enum_EvenKey.TreaShow, this.msg);
            }
        }
    }
}
