/*
 * Pop-up form that lists the player's deck cards, treasures, pet or base card in one scroll panel.
 * OnEnable and each tab button clear Panel's children, size the scroll area for the number of
 * entries, then instantiate one prefab per entry under Panel. Each entry gets a TouchCardShow
 * pointing at its small card, and CardItem fills it in. The card tab is rebuilt every time the
 * form is enabled, and Btn_Ok closes the form.
 */
namespace WELRINOR
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// UI界面中的一个窗体，
	/// </summary>
	public class UICardDesk : BaseUIForm
	{
		/// <summary>
		/// CardPrefab is used for deck cards, the pet and the base card, and TreaPrefab for
		/// treasures; the code expects a CardItem component on both.
		/// </summary>
		public Transform CardPrefab;
		public Transform TreaPrefab;
		public Transform Panel;
		public Transform ScrollPanel;


		/// <summary>
		/// Buttons are registered once here, while the list content is rebuilt on every enable and
		/// tab click.
		/// </summary>
		void Awake()
		{
			//指定本窗体的UI相关类型
			base.CurrentUIType.UIForms_Type = UIFormType.PopUp;
			base.CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
			base.CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

			Game.C_Localization.AllBulitText(this.gameObject);

			RigisterButtonObjectEvent("Btn_Ok", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				Game.C_UI.CloseUIForms("UICardDesk");
			}
			);
			RigisterButtonObjectEvent("Btn_CardDesk", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Tile");
				ShowCardDesk();
			}
			);
			RigisterButtonObjectEvent("Btn_TreaDesk", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Tile");
				ShowTreaDesk();
			}
			);
			RigisterButtonObjectEvent("Btn_PetDesk", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Tile");
				ShowPetDesk();
			}
			);
			RigisterButtonObjectEvent("Btn_BaseDesk", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Tile");
				ShowBaseCardDesk();
			}
			);

		}
		/// <summary>
		/// Rebuilds the card tab each time the form is shown, so deck changes since the last
		/// opening are shown.
		/// </summary>
		void OnEnable()
		{
			ShowCardDesk();
		}
		//显示牌组
		private void ShowCardDesk()
		{

			for (int i = 0; i < Panel.transform.childCount; i++)
			{
				Destroy(Panel.transform.GetChild(i).gameObject);
			}
			
			// Lowers the scroll area's bottom by 280 for each row past the first, at five entries
			// per row. For example, 12 cards give (12+4)/5 = 3 rows, so y = (3-1) * -280 = -560,
			// and 0 to 5 cards give 0.
			float y = Mathf.Max((Game.C_PlayerData.Desk.Dic_CardsDeskData.Count + 4) / 5 - 1, 0) * -280;
			ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, y);
			foreach (var item in Game.C_PlayerData.Desk.Dic_CardsDeskData)
			{
				var card = item.Value;
				Transform go = Instantiate(CardPrefab);
				go.SetParent(Panel);
				go.transform.localScale = Vector3.one;
				// A new TouchCardShow is added to each instance and given that instance's own
				// small card.
				go.gameObject.AddComponent<TouchCardShow>().smallcard = go.GetComponent<CardItem>().SmallCard;
				go.GetComponent<CardItem>().C_ShowCardItem(card);
				
			}
		}
		//显示宝物
		private void ShowTreaDesk()
		{
			for (int i = 0; i < Panel.transform.childCount; i++)
			{
				Destroy(Panel.transform.GetChild(i).gameObject);
			}

			float y = Mathf.Max((Game.C_PlayerData.Trea.Dic_TreasureDeskData.Count + 4) / 5 - 1, 0) * -280;
			ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, y);
			foreach (var item in Game.C_PlayerData.Trea.Dic_TreasureDeskData)
			{
				Transform go = Instantiate(TreaPrefab);
				go.SetParent(Panel);
				go.transform.localScale = Vector3.one;
				go.gameObject.AddComponent<TouchCardShow>().smallcard = go.GetComponent<CardItem>().SmallCard;
				// The dictionary key and value both go to CardItem, with false passed between
				// them.
				go.GetComponent<CardItem>().C_ShowTreaItem(item.Key, false, item.Value);
			}
		}
		//显示特殊卡牌
		private void ShowBaseCardDesk()
		{
			for (int i = 0; i < Panel.transform.childCount; i++)
			{
				Destroy(Panel.transform.GetChild(i).gameObject);
			}

			// Only one entry is shown, so the scroll area keeps no extra height.
			float y = 0;
			ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, y);
			// Built on the spot from the hero save's base card config id, with CardId fixed at 1,
			// instead of being taken from the deck.
			CardData card = new CardData
			{
				CardCfgId = Game.C_PlayerData.Hero.heroSaveData.m_BaseCard,
				CardId = 1
			};

			Transform go = Instantiate(CardPrefab);
			go.SetParent(Panel);
			go.transform.localScale = Vector3.one;
			go.gameObject.AddComponent<TouchCardShow>().smallcard = go.GetComponent<CardItem>().SmallCard;
			go.GetComponent<CardItem>().C_ShowCardItem(card);
			
		}
		//显示宠物
		private void ShowPetDesk()
		{
			for (int i = 0; i < Panel.transform.childCount; i++)
			{
				Destroy(Panel.transform.GetChild(i).gameObject);
			}
			float y = 0;
			ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(ScrollPanel.GetComponent<RectTransform>().offsetMin.x, y);
			Transform go = Instantiate(CardPrefab);
			go.SetParent(Panel);
			go.transform.localScale = Vector3.one;
			go.gameObject.AddComponent<TouchCardShow>().smallcard = go.GetComponent<CardItem>().SmallCard;
			// The pet entry also uses CardPrefab and is filled from the pet id and level in the
			// hero save.
			go.GetComponent<CardItem>().C_ShowPetItem(Game.C_PlayerData.Hero.heroSaveData.m_PetId, Game.C_PlayerData.Hero.heroSaveData.m_PetLevel);
			
		}
	}
}
