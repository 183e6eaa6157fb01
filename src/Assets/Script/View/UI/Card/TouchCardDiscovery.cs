/*
 * One choice card in the discovery panel. It grows from 1.4 to 1.8 scale on hover and spins in on
 * Start. On click it closes UIBattle_Discovery and copies its CardItem fields into a new
 * BattleCardIniData, taking Type from the card config. It then adds that card to a player's hand,
 * unpauses the battle and announces it with GetCard.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace WELRINOR
{
    public class TouchCardDiscovery : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
		public void OnPointerEnter(PointerEventData eventData)
		{
			gameObject.transform.localScale = new Vector3(1.8f,1.8f,1.8f);
		}
		public void OnPointerExit(PointerEventData eventData)
		{
			gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
		}
		private void Start()
		{
			gameObject.GetComponent<Button>().onClick.AddListener(CloseCardDiscovery);
			gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
			iTween.RotateFrom(gameObject, new Vector3(0, 90, 0), 1);
		}

		public void CloseCardDiscovery()
		{
			Game.C_UI.CloseUIForms("UIBattle_Discovery");
			var oneCard = new BattleCardIniData();
			oneCard.UId = GetComponent<CardItem>().Uid;
			oneCard.CfgId = GetComponent<CardItem>().CardCfgId;
			oneCard.AddCost = GetComponent<CardItem>().AddCost;
			oneCard.AddAttack = GetComponent<CardItem>().AddAttack;
			oneCard.AddHp = GetComponent<CardItem>().AddHp;
			oneCard.Carp = GetComponent<CardItem>().Carp;
			oneCard.Type = Game.C_CfgData.DataCfg_Card[oneCard.CfgId].Type;
			oneCard.Frist = GetComponent<CardItem>().frist;
			oneCard.Bless = GetComponent<CardItem>().bless;
			// A negative Carp is clamped to 0, so that card goes to List_Player[0]; otherwise Carp
			// is used directly as the player index.
			var playerId = Mathf.Max(oneCard.Carp, 0);
			Game.C_TempData.Battle.List_Player[playerId].M_List_Cards_Hand.Add(oneCard);
			Debug.Log("玩家" + playerId + " 发现获得卡=" + oneCard.CfgId);
			Game.C_TempData.Battle.Pause = false;
			Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("GetCard", oneCard));
			Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("PaseShow", 0));
		}
	}
}
