/*
 * A deck choice shown as a Toggle: ShowDeck fills its icon and localized name from the deck config
 * and may lock it. Turning the toggle on plays a sound and sends the stored deck id on HeroStart
 * with key SeletDeck. A locked deck has its Toggle disabled and the BlackColor material, and a
 * click on it sends SetDeckTextShow instead. Start also turns the item in from a 90-degree Y
 * rotation over one second.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WELRINOR
{
    public class TouchDeckSelet : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler,IPointerClickHandler
    {
        public Image    Icon;
        public Text     Name;
        /// <summary>
        /// Set only by ShowDeck, and stays 0 if ShowDeck is never called.
        /// </summary>
        private int     DeckId;
        private bool    Lock;
        
        public void OnPointerEnter(PointerEventData eventData)
        {
            //选择浮起牌
            this.gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            this.gameObject.transform.localScale = Vector3.one;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (Lock)
            {
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("SetDeckTextShow", 0));
            }
        }
        void Start()
        {
            //牌的点击事件
            this.gameObject.GetComponent<UnityEngine.UI.Toggle>().onValueChanged.AddListener((bool isOn) =>
            {
                // The listener fires both when the toggle turns on and when it turns off; only
                // turning on selects the deck.
                if (isOn)
                {
                    DeckSelet();
                }
            });
            iTween.RotateFrom(this.gameObject, new Vector3(0f,90,0), 1);
        }
        void DeckSelet()
        {
            Game.C_Audio.PlaySound("Btn_ShowCard");
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("SeletDeck", DeckId));
        }

        public void ShowDeck(int _deckId,bool _lock)
        {
            int _icon = Game.C_CfgData.DataCfg_Decks[_deckId].Icon;
            int _name = Game.C_CfgData.DataCfg_Decks[_deckId].Name;
            Lock = _lock;
            DeckId = _deckId;
            // For icon 12 this loads the prefab IconSprite/Card_12 and takes the sprite from its
            // SpriteRenderer.
            Icon.sprite = Resources.Load<GameObject>("IconSprite/Card_" + _icon).GetComponent<SpriteRenderer>().sprite;
            if (Lock)
            {
                // Once the Toggle is disabled, the deck can't be selected, and clicks only reach
                // OnPointerClick; nothing here re-enables the Toggle or restores the material if a
                // later call passes _lock false.
                this.GetComponent<Toggle>().enabled = false;
                Icon.material = Resources.Load<Material>("Material/UI/BlackColor");
            }
            Game.C_Localization.BulitText(Name, _name);
        }
    }
}
