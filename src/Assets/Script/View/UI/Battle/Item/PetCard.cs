/*
 * Hides this pet card when a UICard message reports that it was used, and on click asks the player
 * side to use it. PetMode 1 answers to the "UesPet" keys and PetMode 2 to the talent keys. Carp
 * must equal the message value for the card to hide, and a click sends nothing unless Carp is 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace WELRINOR
{
    public class PetCard : MonoBehaviour
    {
		public int PetMode;
		public int Carp;
		public Button ClickBtn;
		public GameObject Parent;
		void Awake()
		{
			Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UICard,p=> {
				if (p.Key == "UesPet" && PetMode == 1 && (int)p.Values == Carp)
				{
					Parent.SetActive(false);
				}
				if (p.Key == "Talent_UesPet" && PetMode == 2 && (int)p.Values == Carp)
				{
					Parent.SetActive(false);
				}
			});
		}
		void Start()
		{
			ClickBtn.onClick.AddListener(showPetCard);
		}
		void showPetCard()
		{
			if (Carp != 1)
			{
				return;
			}
			if (PetMode == 1)
			{
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.Player, new KeyValuesUpdate("UesPetCard", Carp));
			}
			else
			{
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.Player, new KeyValuesUpdate("UesTalent_PetCard", Carp));
			}
		}
	}
}
