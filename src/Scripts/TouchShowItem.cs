/*
 * Shows the UITouchNotile form and sends it IdText while the pointer is over this object, and
 * closes it when the pointer leaves. The open flag lets OnDestroy close a form that is still
 * showing, but only while the battle has not ended and scene 4 is loaded.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WELRINOR
{
    public class TouchShowItem : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
    {
        public int[] IdText;

        private bool open;

        public void OnPointerEnter(PointerEventData eventData)
        {
            Game.C_UI.ShowUIForms("UITouchNotile");
            this.open = true;
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.TouchNotile, new KeyValuesUpdate("TouchNotileShow", IdText));
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Game.C_UI.CloseUIForms("UITouchNotile");
            this.open = false;
        }

        private void OnDestroy()
        {
            if (this.open && !Game.C_TempData.Battle.GameEnd && Game.C_Scene.SceneId == 4)
            {
                Game.C_UI.CloseUIForms("UITouchNotile");
            }
        }
    }
}
