/*
 * A tab toggle whose number comes from the second underscore-separated part of its name, e.g.
 * Tab_2 gives 2. It sends "SeletNation" on the Rank channel when it changes, and it turns itself
 * on when a "NowNation" message names its number.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static WELRINOR.Game;

namespace WELRINOR
{
    public class ToggleItem : BaseUIItem
    {
        private int num;
        void Awake()
        {
            num = int.Parse(name.Split('_')[1]);
            C_MsgEvent.AddMsgListener(Enum_EvenKey.Rank, delegate (KeyValuesUpdate p) {
                if (p.Key == "NowNation")
                {
                    if (num == (int)p.Values)
                    {
                        // Switching isOn from off to on raises onValueChanged, so once Start has
                        // added the listener this also sends SeletNation.
                        GetComponent<Toggle>().isOn=true;
                    }
                }
            });
        }

        void Start()
        {
            GetComponent<Toggle>().onValueChanged.AddListener(
                delegate (bool isOn) {
                    OnToggleClick();
                });
        }


        public void OnToggleClick()
        {
            C_MsgEvent.SendMessage(Enum_EvenKey.Rank, new KeyValuesUpdate("SeletNation", num));
        }


    }
}
