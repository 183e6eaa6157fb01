/*
 * Shows the rewards of a cleared maze area and lets the player take or skip each one. A UI message
 * with key "AreaAward" supplies an AreaAwardData. Each reward that is present shows its take and
 * skip buttons and adds one to AwardNum. Taking a reward hides both buttons and sends a
 * MazeEvenCall message built from the data; skipping only hides them. Either way AwardNumCon
 * counts down, and at zero the form sends "ColsedTrea" and closes itself. Btn_GoOn saves the
 * player data stores and loads scene 3.
 */
namespace WELRINOR
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// UI界面中的一个窗体，
	/// </summary>
	public class UIAward : BaseUIForm
	{
		/// <summary>
		/// Take buttons, one per reward kind, each paired with the Pass (skip) button of the same
		/// suffix; every handler shown here shows or hides a pair together.
		/// </summary>
		public Transform Btn_Hp;
		public Transform Btn_Gold;
		public Transform Btn_Gold_R;
		public Transform Btn_Treasure;
		public Transform Btn_Cards;
		public Transform Btn_PetFood;
		public Transform Btn_Gold_T;
		public Transform Btn_PassHp;
		public Transform Btn_PassGold;
		public Transform Btn_PassGold_R;
		public Transform Btn_PassTreasure;
		public Transform Btn_PassCards;
		public Transform Btn_PassPetFood;
		public Transform Btn_PassGold_T;
		/// <summary>
		/// Value labels filled by the AreaAward handler; PetFood gets localized text rather than a
		/// number.
		/// </summary>
		public Text HpVal;
		public Text GoldVal;
		public Text Gold_RVal;
		public Text PetFood;
		public Text Gold_TVal;


		/// <summary>
		/// Set from a sprite loaded from Resources using the configured icon of the offered
		/// treasure.
		/// </summary>
		public Image TreasureBg;

		
		public Text TreasureName;
		public Text TreasureDes;
		/// <summary>
		/// Reward set from the latest AreaAward message; the take handlers read it at click time.
		/// </summary>
		private AreaAwardData data;
		/// <summary>
		/// Rewards still waiting for a take or skip choice; raised once per present reward in the
		/// AreaAward handler and lowered by AwardNumCon.
		/// </summary>
		private int AwardNum = 0;
		/// <summary>
		/// Registers every button and message handler once, before Start sends its message.
		/// </summary>
		void Awake()
		{
			//指定本窗体的UI相关类型
			base.CurrentUIType.UIForms_Type = UIFormType.Normal;
			base.CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
			base.CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

			Game.C_Localization.AllBulitText(this.gameObject);

			RigisterButtonObjectEvent("Btn_Hp", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_Hp.gameObject.SetActive(false);
				Btn_PassHp.gameObject.SetActive(false);
				// An HP of -1 sends key "5" with a fixed 25 instead of an HP amount, and it must
				// be tested before the doubling flag, the same order the label code uses.
				if (data.HP == -1)
				{
					Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("5", 25));
				} else if (data.Double_HP == true)
				{
					// Doubling happens at send time, while the label only appends "X2"; for
					// example, HP 10 with Double_HP sends 20.
					Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("3", data.HP*2));
				}
				else 
				{
					Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("3", data.HP));
				}
			}
			);

			RigisterButtonObjectEvent("Btn_Gold", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_Gold.gameObject.SetActive(false);
				Btn_PassGold.gameObject.SetActive(false);
				// Same doubling rule as HP: Gold 50 with Double_Gold sends 100, and the label
				// reads "50X2".
				if (data.Double_Gold == true)
				{
					Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("4", data.Gold*2));
				}
				else
				{
					Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("4", data.Gold));
				}
			}
			);

			RigisterButtonObjectEvent("Btn_Gold_R", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_Gold_R.gameObject.SetActive(false);
				Btn_PassGold_R.gameObject.SetActive(false);
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("40", data.Gold_R));
			}
			);

			RigisterButtonObjectEvent("Btn_Gold_T", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_Gold_T.gameObject.SetActive(false);
				Btn_PassGold_T.gameObject.SetActive(false);
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("42", data.Gold_T));
			}
			);

			RigisterButtonObjectEvent("Btn_PetFood", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_PetFood.gameObject.SetActive(false);
				Btn_PassPetFood.gameObject.SetActive(false);
				// Pet food sends 0 as its value; no amount from data is used.
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("41",0));
			}
			);

			RigisterButtonObjectEvent("Btn_Treasure", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_Treasure.gameObject.SetActive(false);
				Btn_PassTreasure.gameObject.SetActive(false);
				// Only the first id in data.Treasure is granted, the same id whose name,
				// description and icon the AreaAward handler shows.
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("12", data.Treasure[0]));
			}
			);
			RigisterButtonObjectEvent("Btn_Cards", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_Cards.gameObject.SetActive(false);
				Btn_PassCards.gameObject.SetActive(false);
				// Cards are not granted here: UISeletCards is opened first, then sent the card
				// list, and CardAddHp follows only when it is positive.
				Game.C_UI.ShowUIForms("UISeletCards");
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("SeletCards", data.Cards));
				if (data.CardAddHp>0)
				{
					Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("CardAddHp", data.CardAddHp));
				}
			}
			);
			// Skip handlers hide their pair and count down like a take, but send no MazeEvenCall
			// message.
			RigisterButtonObjectEvent("Btn_PassHp", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_Hp.gameObject.SetActive(false);
				Btn_PassHp.gameObject.SetActive(false);
			}
			);
			RigisterButtonObjectEvent("Btn_PassGold", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_Gold.gameObject.SetActive(false);
				Btn_PassGold.gameObject.SetActive(false);
			}
			);
			RigisterButtonObjectEvent("Btn_PassGold_R", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_Gold_R.gameObject.SetActive(false);
				Btn_PassGold_R.gameObject.SetActive(false);
			}
			);
			RigisterButtonObjectEvent("Btn_PassGold_T", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_Gold_T.gameObject.SetActive(false);
				Btn_PassGold_T.gameObject.SetActive(false);
			}
			);
			RigisterButtonObjectEvent("Btn_PassPetFood", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_PetFood.gameObject.SetActive(false);
				Btn_PassPetFood.gameObject.SetActive(false);
			}
			);

			RigisterButtonObjectEvent("Btn_PassTreasure", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_Treasure.gameObject.SetActive(false);
				Btn_PassTreasure.gameObject.SetActive(false);
			}
			);
			RigisterButtonObjectEvent("Btn_PassCards", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_Cards.gameObject.SetActive(false);
				Btn_PassCards.gameObject.SetActive(false);
			}
			);


			RigisterButtonObjectEvent("Btn_PassCards", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				AwardNumCon();
				Btn_Cards.gameObject.SetActive(false);
				Btn_PassCards.gameObject.SetActive(false);
			}
			);

			// Writes the five player data stores, including any rewards just taken, before loading
			// scene 3; this button does not touch AwardNum.
			RigisterButtonObjectEvent("Btn_GoOn", (p) =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				Game.C_PlayerData.Maze.SaveMazeData();
				Game.C_PlayerData.Desk.SaveCardsDeskData();
				Game.C_PlayerData.Hero.SaveHeroSaveData();
				Game.C_PlayerData.Trea.SaveTreaDeskData();
				Game.C_PlayerData.Play.SavePlayData();
				Game.C_Scene.LoadScene(3);
			}
			);

			// Handles two keys: AreaAward fills the form from the reward set, and PassCards hides
			// the card pair.
			Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, (p) =>
			{
				if (p.Key == "AreaAward")
				{
					
					data = (AreaAwardData)p.Values;
					// A zero or null value hides the reward kind; any other value shows its pair,
					// adds one to AwardNum and fills its label.
					if (data.HP==0)
					{
						Btn_Hp.gameObject.SetActive(false);
						Btn_PassHp.gameObject.SetActive(false);
					}
					else
					{
						// AwardNum is added to rather than reset, so a second AreaAward message
						// while rewards remain raises the remaining count further.
						AwardNum++;
						Btn_Hp.gameObject.SetActive(true);
						Btn_PassHp.gameObject.SetActive(true);
						
						if (data.HP == -1)
						{
							Game.C_Localization.BulitText(HpVal, 911);
						}
						else if (data.Double_HP == true)
						{
							HpVal.text = data.HP.ToString() + "X2";
						}
						else
						{
							HpVal.text = data.HP.ToString();
						}
					}

					if (data.Gold == 0)
					{
						Btn_Gold.gameObject.SetActive(false);
						Btn_PassGold.gameObject.SetActive(false);
					}
					else
					{
						AwardNum++;
						Btn_Gold.gameObject.SetActive(true);
						Btn_PassGold.gameObject.SetActive(true);
						
						if (data.Double_Gold == true)
						{
							GoldVal.text = data.Gold.ToString() + "X2";
						}
						else
						{
							
							GoldVal.text = data.Gold.ToString();
						}
					}

					if (data.Gold_R == 0)
					{
						Btn_Gold_R.gameObject.SetActive(false);
						Btn_PassGold_R.gameObject.SetActive(false);
					}
					else
					{
						AwardNum++;
						Btn_Gold_R.gameObject.SetActive(true);
						Btn_PassGold_R.gameObject.SetActive(true);

						Gold_RVal.text = data.Gold_R.ToString();
					}
					if (data.Gold_T == 0)
					{
						Btn_Gold_T.gameObject.SetActive(false);
						Btn_PassGold_T.gameObject.SetActive(false);
					}
					else
					{
						AwardNum++;
						Btn_Gold_T.gameObject.SetActive(true);
						Btn_PassGold_T.gameObject.SetActive(true);

						Gold_TVal.text = data.Gold_T.ToString();
					}

					if (data.PetFood == 0)
					{
						Btn_PetFood.gameObject.SetActive(false);
						Btn_PassPetFood.gameObject.SetActive(false);
					}
					else
					{
						AwardNum++;
						Btn_PetFood.gameObject.SetActive(true);
						Btn_PassPetFood.gameObject.SetActive(true);

						Game.C_Localization.BulitText(PetFood, 913);
					}

					// A non-null Treasure is read at index 0, and that id looks up the name,
					// description and icon in DataCfg_Treasure.
					if (data.Treasure == null)
					{
						Btn_Treasure.gameObject.SetActive(false);
						Btn_PassTreasure.gameObject.SetActive(false);
					}
					else
					{
						AwardNum++;
						Btn_Treasure.gameObject.SetActive(true);
						Btn_PassTreasure.gameObject.SetActive(true);
						var treaCfg = Game.C_CfgData.DataCfg_Treasure[data.Treasure[0]];
						
						Game.C_Localization.BulitText(TreasureName, treaCfg.Name);
						Game.C_Localization.BulitText(TreasureDes, treaCfg.Des);
						// The sprite is taken from the SpriteRenderer of a prefab under IconSprite
						// named Treasure_ plus the configured icon.
						TreasureBg.sprite = Resources.Load<GameObject>("IconSprite/Treasure_" + treaCfg.Icon).GetComponent<SpriteRenderer>().sprite;
					
					}

					// Cards only has to be non-null here; its contents go to UISeletCards when
					// Btn_Cards is clicked.
					if (data.Cards == null)
					{

						Btn_Cards.gameObject.SetActive(false);
						Btn_PassCards.gameObject.SetActive(false);
					}
					else
					{
						AwardNum++;
						Btn_Cards.gameObject.SetActive(true);
						Btn_PassCards.gameObject.SetActive(true);
						
					}
				}

				// PassCards hides the card pair without calling AwardNumCon, so AwardNum is left
				// unchanged.
				if (p.Key == "PassCards")
				{
					Btn_Cards.gameObject.SetActive(false);
					Btn_PassCards.gameObject.SetActive(false);

				}
			}
			);
		}
		private void Start()
		{
			Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEven, new KeyValuesUpdate("MzSkillColsed", 0));
		}
		/// <summary>
		/// Each take or skip handler calls this once, and the form closes only when the count lands
		/// exactly on zero. For example, with two rewards the first choice leaves 1 and the second
		/// reaches 0, which sends ColsedTrea and closes UIAward.
		/// </summary>
		private void AwardNumCon()
		{

			AwardNum--;
			if (AwardNum == 0)
			{
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ColsedTrea", 0));
				Game.C_UI.CloseUIForms("UIAward");
			}
		}
		
	}
}
