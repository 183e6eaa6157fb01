/*
 * A card offered for picking rests at scale 1.5, grows to 2 under the pointer, and turns in from a
 * 90-degree Y rotation over one second when it starts. Clicking it closes UISeletCards, sends
 * MzSkillOpen on MazeEven, and then sends the card's CardCfgId on MazeEvenCall with key 6.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WELRINOR
{
    public class TouchCardSelet : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
            //选择浮起牌
            this.gameObject.transform.localScale = new Vector3(2f, 2f, 2f);
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            // Returns to the resting 1.5 set in Start, not to 1.
            this.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }

        void Start()
        {
            //牌的点击事件
            this.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ShowUIMaze_CardSelet);

            this.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            iTween.RotateFrom(this.gameObject, new Vector3(0f, 90, 0), 1);
        }

        public void ShowUIMaze_CardSelet()
        {
            Game.C_Audio.PlaySound("Btn_ShowCard");
            //选择一张牌
            Game.C_UI.CloseUIForms("UISeletCards");
            int cardCfgId = this.GetComponent<CardItem>().CardCfgId;    //基地牌堆与整体牌库的编号相同
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEven, new KeyValuesUpdate("MzSkillOpen", 0));
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("6", cardCfgId));
        }
    }
}
