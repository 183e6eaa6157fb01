/*
 * A pet choice that rests at scale 1.5, grows to 2 on hover and turns in on start. A click sends
 * the pet kind, taken from its CardItem Uid, on HeroStart with key SeletPets.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WELRINOR
{
    public class TouchPetsSelet : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
            //选择浮起牌
            this.gameObject.transform.localScale = new Vector3(2f, 2f, 2f);
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            this.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        }

        void Start()
        {
            //牌的点击事件
            this.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ShowUIMaze_PetsSelet);
            this.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            iTween.RotateFrom(this.gameObject, new Vector3(0f, 90, 0), 1);
        }

        public void ShowUIMaze_PetsSelet()
        {
            Game.C_Audio.PlaySound("Btn_ShowCard");
            // Unary minus binds first, so Uid -20003 gives 20003 % 10000 = 3; a positive Uid gives
            // zero or a negative value, because % keeps the sign of the dividend.
            int petId = -this.GetComponent<CardItem>().Uid % 10000;//获得宠物种类
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("SeletPets", petId));
        }
    }
}
