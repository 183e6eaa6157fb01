/*
 * Scales the card on hover, and on click opens UIMaze_CardUp in its plain view. The card's Uid,
 * CardCfgId, bless and frist are sent on CardUpShow with key CardNormalShow, and in that view
 * Btn_OK is hidden.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WELRINOR
{
    public class TouchCardShow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public Transform smallcard;

        public void OnPointerEnter(PointerEventData eventData)
        {
            //选择浮起牌
            this.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            this.gameObject.transform.localScale = Vector3.one;
        }

        void Start()
        {
            //牌的点击事件
            this.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ShowUIMaze_CardNormal);
        }

        public void ShowUIMaze_CardNormal()
        {
            Game.C_Audio.PlaySound("Btn_ShowCard");
            //显示牌的详细信息
            Game.C_UI.ShowUIForms("UIMaze_CardUp");
            CardData ShowCardData = new CardData();
            // A Uid of 0 shows as a treasure and a negative Uid as a pet; UIMaze_CardUp picks the
            // prefab and display from that value.
            ShowCardData.CardId = this.GetComponent<CardItem>().Uid;    //基地牌堆与整体牌库的编号相同
            ShowCardData.CardCfgId = this.GetComponent<CardItem>().CardCfgId;
            ShowCardData.Bless = this.GetComponent<CardItem>().bless;
            ShowCardData.Frist = this.GetComponent<CardItem>().frist;
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.CardUpShow, new KeyValuesUpdate("CardNormalShow", ShowCardData));
        }
    }
}
