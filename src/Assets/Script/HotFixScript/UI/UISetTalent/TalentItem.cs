/*
 * One talent node that takes its id from its GameObject name and listens on the SetTalent channel.
 * It redraws itself when a "ShowTalent" message names its id, and it reports "SeletTalent" with
 * that id whenever its toggle changes. Unlocked talents are drawn white with the star cost hidden,
 * and locked ones are grey and show CostStar from config.
 */
using static WELRINOR.Game;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace WELRINOR
{
    public class TalentItem : BaseUIItem
    {
        private int Id;
        public Image[] line;
        void Awake()
        {
            // The id is the third underscore-separated part of the name, e.g. Talent_A_12 gives
            // 12; a name with fewer parts throws here.
            Id = int.Parse(name.Split('_')[2]);
            Transform Star = UnityHelps.FindTheChild(gameObject, "Image");
            Transform StarVal = UnityHelps.FindTheChild(gameObject, "Cost");
            // Star and StarVal are looked up once here and reused by the handler on every later
            // message.
            C_MsgEvent.AddMsgListener(Enum_EvenKey.SetTalent, delegate (KeyValuesUpdate p) {
                
                if (p.Key== "ShowTalent")
                {
                    // Only the node whose Id matches responds, so one ShowTalent message refreshes
                    // a single node.
                    if ((int)p.Values==Id)
                    {
                        if (C_PlayerData.Play.playSaveData.UnLockTalent.Contains(Id))
                        {
                            GetComponent<Toggle>().targetGraphic.GetComponent<Image>().color = Color.white;
                            Star.gameObject.SetActive(false);
                            StarVal.gameObject.SetActive(false);
                            for (int i = 0; i < line.Length; i++)
                            {
                                line[i].color = Color.white;
                            }
                        }
                        else
                        {
                            GetComponent<Toggle>().targetGraphic.GetComponent<Image>().color = Color.grey;
                            Star.gameObject.SetActive(true);
                            StarVal.gameObject.SetActive(true);
                            StarVal.GetComponent<Text>().text=C_CfgData.DataCfg_Talent[Id].CostStar.ToString();
                            for (int i = 0; i < line.Length; i++)
                            {
                                line[i].color = Color.grey;
                            }
                        }

                    }
                }
            });
        }
        void Start()
        {
            // The listener ignores isOn, so both checking and unchecking send the same message.
            GetComponent<Toggle>().onValueChanged.AddListener(
                delegate (bool isOn) {
                    OnToggleClick();
                });
        }


        public void OnToggleClick()
        {
            C_Audio.PlaySound("Btn_Click");
            C_MsgEvent.SendMessage(Enum_EvenKey.SetTalent, new KeyValuesUpdate("SeletTalent", Id));
        }
    }
}
