/*
 * Maze work panel with six choice cards. An "IniWork" MazeEven message supplies the event ids,
 * which fill the Btn_WorkCard text and backgrounds. Clicking Btn_1 to Btn_6 plays WorkEvenId[0] to
 * [5] through Tools.PlayEven with 4 and keeps the result in GoldEven. A later "FinishCardUp"
 * message reports GoldEven on MazeEvenCall under key "4", then closes the panel and sends
 * ShopExit. Btn_Ok closes the panel and sends ShopExit directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace WELRINOR
{
    public class UIMaze_Work : BaseUIForm
    {
      public Button[] Btn_WorkCard;

		public Sprite[] cardBg;

		List<int> WorkEvenId;
		int GoldEven;

		void Awake()
		{
			CurrentUIType.UIForms_Type = UIFormType.Normal;
			CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
			CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

			Game.C_Localization.AllBulitText(gameObject);

			//确认
			RigisterButtonObjectEvent("Btn_Ok", p =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				Game.C_UI.CloseUIForms("UIMaze_Work");
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShopExit", 0));
			});

			RigisterButtonObjectEvent("Btn_1", p =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
				// Clicks must come after IniWork, because WorkEvenId is assigned only there. Each
				// click overwrites GoldEven, so only the last choice is reported.
				GoldEven = Tools.PlayEven(WorkEvenId[0], 4);
			});

			RigisterButtonObjectEvent("Btn_2", p =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
				GoldEven = Tools.PlayEven(WorkEvenId[1], 4);
			});

			RigisterButtonObjectEvent("Btn_3", p =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
				GoldEven = Tools.PlayEven(WorkEvenId[2], 4);
			});

			RigisterButtonObjectEvent("Btn_4", p =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
				GoldEven = Tools.PlayEven(WorkEvenId[3], 4);
			});

			RigisterButtonObjectEvent("Btn_5", p =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
				GoldEven = Tools.PlayEven(WorkEvenId[4], 4);
			});

			RigisterButtonObjectEvent("Btn_6", p =>
			{
				Game.C_Audio.PlaySound("Btn_Click");
				Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
				GoldEven = Tools.PlayEven(WorkEvenId[5], 4);
			});

			//事件
			Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.MazeEven, p =>
			{
				if (p.Key == "IniWork")
				{
					// The new list replaces any earlier one and serves both the display and the
					// button handlers.
					WorkEvenId = (List<int>)p.Values;
					UpdataMazeEven();
				}
				if (p.Key == "FinishCardUp")
				{
					Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("4", GoldEven));
					Game.C_UI.CloseUIForms("UIMaze_Work");
					Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShopExit", 0));
				}
			});

		}
		/// <summary>
		/// 更新卡牌数据
		/// </summary>
		void UpdataMazeEven()
		{
			// Index i addresses both Btn_WorkCard and WorkEvenId, so the list may hold at most as
			// many ids as there are buttons. data.Color picks the cardBg sprite.
			for (int i = 0; i < WorkEvenId.Count; i++)
			{
				var data = Game.C_CfgData.DataCfg_EvenSelet[WorkEvenId[i]];
				Tools.ShowEvenText(Btn_WorkCard[i], data);
				Btn_WorkCard[i].GetComponent<Image>().sprite = cardBg[data.Color];
			}
		}
    }
}
