/*
 * Fills one leaderboard row from a PlayerRankData and makes its Fight button send a Rank message
 * carrying this row's rank. Labels are localized once in Awake and filled in C_ShowRankPlayerItem,
 * and the click handler is attached in Start.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WELRINOR
{
    public class RankPlayerItem : BaseUIItem
    {
        public string uid;
        public Text Rank;
        public Text Score;
        public Image Nation;
        public Image HeroId;
        public Text Name;
        public Text Cards;
	    public Text Treasure;
        public Button Fight;
	    public Text Level;

        private void Awake()
        {
            Game.C_Localization.AllBulitText(this.gameObject);
        }

        private void Start()
        {
	        this.Fight.GetComponent<Button>().onClick.AddListener(this.FightRank);
        }

        /// <summary>
        /// ShowMy tints the row blue and hides Fight, and fight false also hides it; nothing here
        /// shows the button again.
        /// </summary>
        public void C_ShowRankPlayerItem(PlayerRankData rankData, int rank,bool ShowMy,bool fight)
        {
	        if (ShowMy)
	        {
		        GetComponent<Image>().color = UnityEngine.Color.blue;
		        Fight.gameObject.SetActive(false);
	        }
            

	        if (!fight)
	        {
		        this.Fight.gameObject.SetActive(value: false);
	        }

	        Game.C_Localization.BulitText(this.Rank, 0, null, rank.ToString());
	        Game.C_Localization.BulitText(this.Name, 0, null, rankData.uname);
	        Game.C_Localization.BulitText(this.Score, 0, null, rankData.score.ToString());

	        // Each icon is set only when its resource exists; otherwise the previous sprite stays.
	        // The hero icon is keyed by wincount.
	        if (UnityEngine.Resources.Load<UnityEngine.GameObject>("IconSprite/Nation_" + rankData.nation)!=null)
	        {
		        this.Nation.sprite = UnityEngine.Resources.Load<UnityEngine.GameObject>("IconSprite/Nation_" + rankData.nation).GetComponent<UnityEngine.SpriteRenderer>().sprite;
	        }
	        if (UnityEngine.Resources.Load<UnityEngine.GameObject>("IconSprite/Hero_" + rankData.wincount)!=null)
	        {
		        this.HeroId.sprite = UnityEngine.Resources.Load<UnityEngine.GameObject>("IconSprite/Hero_" + rankData.wincount).GetComponent<UnityEngine.SpriteRenderer>().sprite;
	        }
	        // Text 148 is replaced right away, by 149 when cards[1] is 0, otherwise by 150 with
	        // cards[1] filled in.
	        Game.C_Localization.BulitText(this.Level, 148);
	        if (rankData.cards[1] == 0)
	        {
		        Game.C_Localization.BulitText(this.Level, 149);
	        }
	        else
	        {
		        Game.C_Localization.BulitText(this.Level, 150, null, rankData.cards[1].ToString());
	        }
	        
	        Game.C_Localization.BulitText(this.Treasure, 0, null, rankData.treasure.Length.ToString());
	        // custom holds a JSON map of card entries; an empty string skips parsing and shows a
	        // count of 0.
	        Dictionary<int, CardData> dictionary = new Dictionary<int, CardData>();
	        if (rankData.custom != "")
	        {
		        dictionary = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, CardData>>(rankData.custom);
	        }
	        Game.C_Localization.BulitText(this.Cards, 0, null, dictionary.Count.ToString());
        }

        /// <summary>
        /// The rank is parsed from the Rank label, so that label must hold only an integer, or
        /// int.Parse throws.
        /// </summary>
        public void FightRank()
        {
            Game.C_Audio.PlaySound("Btn_Start");
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Rank, new KeyValuesUpdate("Fight", int.Parse(this.Rank.text)));
        }
    }
}
