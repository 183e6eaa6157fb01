/*
 * Hover effect for a hand card. On pointer enter it saves the card's anchored position and
 * rotation, brings the card to the front, enlarges it and its small preview, and shows the tip. On
 * exit it restores the saved values and closes the tip. Both handlers do nothing while the
 * battle's CardPause flag is set, which DragableCard sets during a drag. Start plays a scale-in
 * tween once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace WELRINOR
{
    public class CardTouch : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
		private Vector2 oldpos;
		private Vector3 oldAngles;
		public Transform smallCard;
		public Transform Costef;
		public void OnPointerEnter(PointerEventData eventData)
		{
			if (Game.C_TempData.Battle.CardPause)
			{
				return;
			}
			// oldpos and oldAngles are refreshed only here, so OnPointerExit restores whatever the
			// last unpaused enter saved.
			oldpos = gameObject.GetComponent<RectTransform>().anchoredPosition;
			oldAngles = gameObject.GetComponent<RectTransform>().localEulerAngles;
			int id = gameObject.GetComponent<DragableCard>().Uid;
			Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardSeletSort", id));

			transform.SetAsLastSibling();
			gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

			smallCard.GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
			smallCard.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 250);
			GetComponent<CardItem>().ShowTip();
		}
		public void OnPointerExit(PointerEventData eventData)
		{
			if (Game.C_TempData.Battle.CardPause)
			{
				return;
			}
			gameObject.transform.localScale = Vector3.one;
			gameObject.GetComponent<RectTransform>().anchoredPosition = oldpos;
			gameObject.GetComponent<RectTransform>().localEulerAngles = oldAngles;
			Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardSort",0));
			smallCard.GetComponent<RectTransform>().localScale = Vector3.one;
			smallCard.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

			GetComponent<CardItem>().ClosedTip();
		}
		private void Start()
		{
			if (GetComponent<Image>().enabled)
			{
				GetComponent<Image>().enabled = false;
				// From() tweens from 0.3 scale up to the current scale over 0.3 s, and the Image
				// is re-enabled only when that tween completes.
				this.GetComponent<RectTransform>().DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f).From().OnComplete(OnTweenComplete);
			}
		}
		void OnTweenComplete()
		{
			GetComponent<Image>().enabled = true;
		}
	}
}
