/*
 * Lets a hand card be dragged onto the field when its cost text is not above M_Mana of
 * List_Player[1]. Beginning a drag pauses the battle and spawns a copy of HandlePlane sized from
 * the card config. From then on SetDraggedPosition moves both the UI card and that plane, and
 * PosPanle snaps the plane into the allowed area. Releasing above a screen line casts the card at
 * the plane's position; releasing below it re-sorts the hand. The plane is then destroyed. If mana
 * is short at release, message 1001 is shown instead.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace WELRINOR
{
    public class DragableCard : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
		public Transform HandlePlane;
		private Transform CubeTransform;
		public int CfgId;
		public int Uid;
		private int PlaneMove_X;
		private int PlaneMove_Z;
		public Transform smallCard;
		private float Hight;

		private Vector3 currPosition;
		private Vector3 newPosition;
		public void OnBeginDrag(PointerEventData eventData)
		{
			// Hight is captured once per drag, and the cast line is Hight * 320 / 1080. For
			// example, that is 320 px on a 1080 px screen, or about 213 px on a 720 px screen.
			Hight = Screen.height;
			if (int.Parse(GetComponent<CardItem>().Cost.text) <= Game.C_TempData.Battle.List_Player[1].M_Mana)
			{
				Game.C_TempData.Battle.Pause = true;
				Game.C_TempData.Battle.CardPause = true;
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("PaseShow", 0));

				CubeTransform = Instantiate(HandlePlane);
				var card = Game.C_CfgData.DataCfg_Card[CfgId];
				CubeTransform.localScale = new Vector3(card.Plane_X, 0.1f, card.Plane_Z);
				PlaneMove_X = card.PlaneMove_X;
				PlaneMove_Z = card.PlaneMove_Z;

				// This call must come after Instantiate, because SetDraggedPosition reads
				// CubeTransform.position.
				SetDraggedPosition(eventData);

				smallCard.GetComponent<RectTransform>().localScale = Vector3.one;
				smallCard.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			}
		}
		public void OnDrag(PointerEventData eventData)
		{
			if (int.Parse(GetComponent<CardItem>().Cost.text) <= Game.C_TempData.Battle.List_Player[1].M_Mana)
			{
				if (CubeTransform != null)
				{
					SetDraggedPosition(eventData);
					if (Input.mousePosition.y > Hight * 320 / 1080)
					{
						CubeTransform.gameObject.SetActive(true);
						smallCard.gameObject.SetActive(false);
					}
					else
					{
						smallCard.gameObject.SetActive(true);
						CubeTransform.gameObject.SetActive(false);
					}
				}
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (int.Parse(GetComponent<CardItem>().Cost.text) <= Game.C_TempData.Battle.List_Player[1].M_Mana)
			{
				if (!Game.C_TempData.Battle.GameEnd)
				{
					Game.C_TempData.Battle.Pause = false;
					Game.C_TempData.Battle.CardPause = false;
					Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("PaseShow", 0));
				}
				if (Input.mousePosition.y > Hight * 320 / 1080)
				{
					if (CubeTransform != null)
					{
						// The hand card is looked up by Uid, and its pos is set to the plane's
						// snapped world position before it is sent with CastSkill.
						var card = Game.C_TempData.Battle.List_Player[1].Cards_Hand_Uid(Uid);
						card.pos = CubeTransform.position;
						Game.C_MsgEvent.SendMessage(Enum_EvenKey.Player, new KeyValuesUpdate("CastSkill", card));
					}
				}
				else
				{
					Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardSort", 0));
				}
				if (CubeTransform != null)
				{
					Destroy(CubeTransform.gameObject);
				}
			}
			else
			{
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShowText",1001));
				Debug.Log("水晶不足");
			}
		}

		private void SetDraggedPosition(PointerEventData eventData)
		{
			var rt = gameObject.GetComponent<RectTransform>();
			Vector3 globalMousePos;
			if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
			{
				rt.position = globalMousePos;
			}
			// The plane's current screen depth is kept so that the mouse point converts back to a
			// world point at that same distance from the camera.
			currPosition = Camera.main.WorldToScreenPoint(CubeTransform.position);
			currPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, currPosition.z);
			newPosition = Camera.main.ScreenToWorldPoint(currPosition);
			CubeTransform.position = PosPanle(newPosition);
		}
		
		private Vector3 PosPanle(Vector3 pos)
		{
			// Builds the snapped position, and y is always 0. For x: PlaneMove_X 1 pins it at 0,
			// and 2 to 4 cap it at -3, 0 or 3; any other value leaves pos.x - 1. For z: it is
			// clamped to 0..5, or to a range narrowed by PlaneMove_Z.
			var a = new Vector3();
			var posx = pos.x - 1;
			var posz = pos.z;

			var minZ = 0f;
			var maxZ = 5f;
			switch (PlaneMove_X)
			{
				case 1:posx = 0;break;
				case 2:posx = Mathf.Min(-3, posx); break;
				case 3:posx = Mathf.Min(0, posx); break;
				case 4:posx = Mathf.Min(3, posx); break;
			}
			switch (PlaneMove_Z)
			{
				case -1:
					posz = 2.5f;
					break;
				case 1:
					posz = Mathf.Min(Mathf.Max((float)Mathf.RoundToInt(posz), minZ), maxZ);
					break;
				// Snaps z to half steps. For example, posz 1.2 gives RoundToInt(1.7) = 2, minus
				// 0.5 = 1.5, which lies inside 0.5..4.5.
				case 2:
					var zZ = (float)Mathf.RoundToInt(posz + 0.5f)-0.5f;
					minZ = minZ + 0.5f;
					maxZ = maxZ - 0.5f;
					posz = Mathf.Min(Mathf.Max(zZ, minZ), maxZ);
					break;
				case 3:
					var z = (float)Mathf.RoundToInt(posz);
					minZ = minZ+1;
					maxZ = maxZ-1;
					posz = Mathf.Min(Mathf.Max(z, minZ), maxZ);
					break;
				case 4:
					var z2 = posz;
					minZ = minZ + 1;
					maxZ = maxZ - 1;
					posz = Mathf.Min(Mathf.Max(z2, minZ), maxZ);
					break;
			}
			a.x = posx;
			a.z = posz;
			a.y = 0;
			return a;
		}
	}
}
