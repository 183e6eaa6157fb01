/*
 * A shop card that scales up under the pointer and, on click, buys itself if the hero's gold
 * covers the price shown on its CardItem. A purchase sends the card's data on MazeEvenCall with
 * key 70 and hides both the card's Image and its smallcard. Otherwise a ShowText message with 1000
 * is sent on the UI event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WELRINOR
{
    public class TouchCardShop : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Companion object that is hidden together with this card's Image once the card is bought.
        /// </summary>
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
            this.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ShowUIMaze_CardShop);
        }

        public void ShowUIMaze_CardShop()
        {
            Game.C_Audio.PlaySound("Btn_ShowCard");
            //从商店购买消牌，直接消耗牌
            CardData ShowCardData = new CardData();
            ShowCardData.CardId = this.GetComponent<CardItem>().Uid;    //基地牌堆与整体牌库的编号相同
            ShowCardData.CardCfgId = this.GetComponent<CardItem>().CardCfgId;
            ShowCardData.Bless = this.GetComponent<CardItem>().bless;
            
            // Price.text must parse as an int, and equal gold is enough: for example, 50 gold buys
            // a card priced 50.
            if(Game.C_PlayerData.Hero.heroSaveData.m_HeroGold >= int.Parse(this.GetComponent<CardItem>().Price.text))
            {
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("70", ShowCardData));
                smallcard.gameObject.SetActive(false);
                this.gameObject.GetComponent<UnityEngine.UI.Image>().enabled = false;
            }
            else
            {
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShowText",1000));
            }
        }
    }
}
