/*
 * Shows one battle player's deck size and battle attributes, with palyerId used as the index into
 * List_Player. Both are drawn once in Start, and again whenever a BattlePlayerAtt message carries
 * this palyerId. "playerDeck" refreshes the count and "playerAtt" refreshes the attributes. Each
 * attribute row is hidden when its value is 0 and otherwise shown with its value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class HeroDeskTouch : BaseUIItem
    {
		public int palyerId;
		public Text deskCount;
		public Text Att_1_Val;
		public Text Att_2_Val;
		public Text Att_3_Val;
		public Text Att_4_Val;
		public Text Att_Cool_Val;
		public Transform Att_1;
		public Transform Att_2;
		public Transform Att_3;
		public Transform Att_4;
		public Transform Att_Cool;
		private void Start()
		{
			UpdateDeck();
			UpDataAtt();
		}
		private void Awake()
		{
			Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.BattlePlayerAtt, p =>
			 {
				 if (p.Key == "playerDeck" && (int)p.Values == palyerId)
				 {
					 UpdateDeck();
				 }
				 if (p.Key == "playerAtt" && (int)p.Values == palyerId)
				 {
					 UpDataAtt();
				 }
			 });
		}
		void UpdateDeck()
		{
			deskCount.text = Game.C_TempData.Battle.List_Player[palyerId].M_List_Cards_Desk.Count.ToString();
		}
		void UpDataAtt()
		{
			var att1 = Game.C_TempData.Battle.List_Player[palyerId].M_Dic_AttBatle[Enum_HeroBattleAtt.Attack];
			var att2 = Game.C_TempData.Battle.List_Player[palyerId].M_Dic_AttBatle[Enum_HeroBattleAtt.Defend];
			var att3 = Game.C_TempData.Battle.List_Player[palyerId].M_Dic_AttBatle[Enum_HeroBattleAtt.Power];
			var att4 = Game.C_TempData.Battle.List_Player[palyerId].M_Dic_AttBatle[Enum_HeroBattleAtt.Defence_Magic];
			var att5 = Game.C_TempData.Battle.List_Player[palyerId].M_Dic_AttBatle[Enum_HeroBattleAtt.CoolHeart];
			if (att1 == 0)
			{
				Att_1.gameObject.SetActive(false);
			}
			else
			{
				Att_1.gameObject.SetActive(true);
				Att_1_Val.text = att1.ToString();
			}
			if (att2 == 0)
			{
				Att_2.gameObject.SetActive(false);
			}
			else
			{
				Att_2.gameObject.SetActive(true);
				Att_2_Val.text = att2.ToString();
			}
			if (att3 == 0)
			{
				Att_3.gameObject.SetActive(false);
			}
			else
			{
				Att_3.gameObject.SetActive(true);
				Att_3_Val.text = att3.ToString();
			}
			if (att4 == 0)
			{
				Att_4.gameObject.SetActive(false);
			}
			else
			{
				Att_4.gameObject.SetActive(true);
				Att_4_Val.text = att4.ToString();
			}
			// The CoolHeart row also needs the saved hero's m_HeroId to be 4, so for any other
			// hero it stays hidden even with a nonzero value. That check reads Game.C_PlayerData
			// rather than List_Player[palyerId], so it gives the same answer for every instance.
			if (att5 == 0 || Game.C_PlayerData.Hero.heroSaveData.m_HeroId != 4)
			{
				Att_Cool.gameObject.SetActive(false);
			}
			else
			{
				Att_Cool.gameObject.SetActive(true);
				Att_Cool_Val.text = att5.ToString();
			}
		}
	}
}
