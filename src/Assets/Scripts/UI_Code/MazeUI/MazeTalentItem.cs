/*
 * Toggle for one maze talent of the current hero. Awake derives the talent id from the hero and
 * the object's name. It listens for ShowMzTalent and tints itself and its connecting lines white
 * when the hero owns the talent, or grey otherwise. Clicking sends SeletMzTalent with that id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    [DefaultExecutionOrder(5400)]
    public class MazeTalentItem : BaseUIItem
    {
        private int Id;
        public Image[] line;

        private void Awake()
        {
            // Each hero gets a block of 100 ids: hero 2 with an object named like A_B_5 gets 105.
            // The name needs a third underscore-separated part that parses as an int, or Awake
            // throws.
            Id = (Game.C_PlayerData.Hero.heroSaveData.m_HeroId - 1) * 100 + int.Parse(name.Split('_')[2]);
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.SetTalent,p => {
                if (p.Key == "ShowMzTalent")
                {
                    
                    if (Game.C_PlayerData.Hero.heroSaveData.m_HeroTalent.Contains(Id))
                    {//已解锁
                        GetComponent<Toggle>().targetGraphic.GetComponent<Image>().color =
                            Color.white;
                        for (int i = 0; i < line.Length; i++)
                        {
                            line[i].color = Color.white;
                        }
                    }
                    else
                    {
                        GetComponent<Toggle>().targetGraphic.GetComponent<Image>().color =
                            new Color(0.7f,0.7f,0.7f,1);
                        for (int i = 0; i < line.Length; i++)
                        {
                            line[i].color = Color.grey;
                        }
                    }
                }
            });
        }


        private void Start()
        {
            // onValueChanged fires both when the toggle turns on and when it turns off, so every
            // change sends a selection.
            GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool isOn)
            {
                OnToggleClick();
            });

            var icon_name = Game.C_CfgData.DataCfg_MazeTalent[Id].Icon;
            
            
            
            // The icon comes from the SpriteRenderer of the IconSprite/Talent_ prefab named by the
            // config, and it is placed on the Background child.
            UnityHelps.FindTheChild(gameObject, "Background").GetComponent<Image>().sprite =
                Resources.Load<GameObject>("IconSprite/Talent_" + icon_name)
                    .GetComponent<SpriteRenderer>().sprite;
            

        }

        public void OnToggleClick()
        {
            Game.C_Audio.PlaySound("Btn_Click");
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.SetTalent,
                new KeyValuesUpdate("SeletMzTalent",Id));
        }
    }
}
