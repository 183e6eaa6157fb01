/*
 * A maze area entry whose button, registered in Awake, plays a sound and sends its
 * areaItemMzaeTile on the UI event with key ClickArea.
 */
using UnityEngine;
using UnityEngine.UI;
//迷宫区域信息填入
namespace WELRINOR
{
    public class UIMazeAreaItem : BaseUIItem
    {
        //当前区域  
        public MazeTile areaItemMzaeTile;

        public Transform    finish;
        public Image        BG;
        public Image        Item;
        public Text         Name;
        public Transform    Panel;
        private void Awake()
        {
            //迷宫区域选择事件
            RigisterBtnEvent((p) =>
            {
                Game.C_Audio.PlaySound("Btn_Ready");
                // The tile is read at click time, so it must be assigned before the player clicks.
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ClickArea", areaItemMzaeTile));
            });
        }
    }
}
