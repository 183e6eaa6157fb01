/*
 * Renders one card-shaped UI element from config data: a collection card, a battle card, a pet
 * shown through its display card, or a treasure. The card entry points copy identity and bonus
 * values into the fields and then all go through ShowCard, which sets frame sprites, cost, stats,
 * name, description and type text. ShowChangeCardAtt reuses ShowCost and ShowAtt to refresh a
 * battle card in place. Tip labels are built into CardTipPanel_R while it is hidden, and
 * ShowTip/ClosedTip later toggle that panel. The Add* fields persist between calls and feed every
 * cost and stat calculation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class CardItem : BaseUIItem
    {
        /// <summary>
        /// Card instance id from the data; the pet path stores a packed negative value instead.
        /// </summary>
        public int Uid;

        /// <summary>
        /// Key into DataCfg_Card, or into DataCfg_Treasure when set by the treasure path.
        /// </summary>
        public int CardCfgId;

        /// <summary>
        /// Set only by the battle path; clamped to at least 0 and passed to Tools.CardCost as the
        /// player argument.
        /// </summary>
        public int Carp;

        /// <summary>
        /// Config id of the card applied as bless; 0 or less means none.
        /// </summary>
        public int bless;

        /// <summary>
        /// Drives the Frist label and one extra tip; 0 means none.
        /// </summary>
        public int frist;

        /// <summary>
        /// Cost, attack and hp bonuses added on top of config values. AddCost is written only by
        /// the battle paths, and AddAttack/AddHp by the battle and pet paths, so other calls reuse
        /// whatever value is already stored.
        /// </summary>
        public int AddCost;

        public int AddAttack;

        public int AddHp;

        public Transform CostEF;

        public Transform SmallCard;

        public Text Attack;

        public Transform AttackBg;

        public Text Hp;

        public Transform HpBg;

        public Text Price;

        public Transform PriceBg;

        public Text GoldR_V;

        public Transform GoldRShow;

        public Text Num;

        public Text Frist;

        public Image Bless;

        public Image MaskBless;

        /// <summary>
        /// Indexed by the blessing card's Class, with negative values clamped to 0.
        /// </summary>
        public Sprite[] MaskBlessSprite;

        public Text Name;

        public ShrinkText Des;

        public Text Type;

        public Text Cost;

        public Transform CostBg;

        public Transform CardTipPrefab;

        public Transform CardTipPanel_R;

        public Image BgElement;

        /// <summary>
        /// Indexed by Class, with negative values clamped to 0.
        /// </summary>
        public Sprite[] BgElementSprite;

        public Image MaskElement;

        public Sprite[] MaskElementSprite;

        public Image CardImgae;

        public Image DesBgType_Leve;

        /// <summary>
        /// One array per card Type 1 to 4, each indexed by card Level; any other Type uses the type
        /// 1 array.
        /// </summary>
        public Sprite[] DesBgType1_LeveSprite;

        public Sprite[] DesBgType2_LeveSprite;

        public Sprite[] DesBgType3_LeveSprite;

        public Sprite[] DesBgType4_LeveSprite;

        public Image NameBg_Leve;

        /// <summary>
        /// Indexed by card Level.
        /// </summary>
        public Sprite[] NameBg_LeveSprite;

        /// <summary>
        /// Shows a collection card, with cost computed for player -1 and no area bonuses. With Up,
        /// the config at CardCfgId minus ConstPro.Card_Up_Change is loaded as the previous version,
        /// so ShowCard can color cost and stats by comparison and use upgrade descriptions.
        /// </summary>
        public void C_ShowCardItem(CardData data, bool Gold = false, bool Up = false, bool Lock = false, bool Tip = false, int GoldR = 0)
        {
            Cfg_Card cfg_Card = Game.C_CfgData.DataCfg_Card[data.CardCfgId];
            Cfg_Card cardCfgOld = null;
            if (Up)
            {
                cardCfgOld = Game.C_CfgData.DataCfg_Card[data.CardCfgId - ConstPro.Card_Up_Change];
            }
            Uid = data.CardId;
            CardCfgId = data.CardCfgId;
            bless = data.Bless;
            frist = data.Frist;
            this.ShowCard(cfg_Card, Gold, -1, 0, cardCfgOld, data.Frist, Lock, ShowAreaAtt: false, data.Bless, GoldR);
            if (Tip)
            {
                this.ShowTip(data.Frist, cfg_Card);
            }
            this.CardTipPanel_R.gameObject.SetActive(value: false);
        }

        /// <summary>
        /// Shows a pet through the card it names. The id packs both values, for example PetId 3 at
        /// Level 2 gives -3 - 20000 = -20003. Bonuses scale linearly with Level, and ShowCard
        /// receives Level + 1 so that even level 0 marks the pet path.
        /// </summary>
        public void C_ShowPetItem(int PetId, int Level, bool Lock = false, int GoldR = 0)
        {
            // A default CardData leaves Bless at 0, so no bless is shown.
            CardData data = default;
            data.CardCfgId = Game.C_CfgData.DataCfg_Pets[PetId].ShowCard;
            Uid = -PetId - Level * 10000;
            Cfg_Card cfg_Card = Game.C_CfgData.DataCfg_Card[data.CardCfgId];
            AddAttack = Game.C_CfgData.DataCfg_Pets[PetId].AddAttack * Level;
            AddHp = Game.C_CfgData.DataCfg_Pets[PetId].AddHp * Level;
            CardCfgId = data.CardCfgId;
            bless = data.Bless;
            this.ShowCard(cfg_Card, Gold: false, -1, 0, null, 0, Lock, ShowAreaAtt: false, 0, GoldR, Level + 1);
            this.CardTipPanel_R.gameObject.SetActive(value: false);
        }

        /// <summary>
        /// Shows an in-battle card. It stores every bonus field so later ShowChangeCardAtt calls
        /// can detect changes, passes Carp (at least 0) as the player for cost, and turns on area
        /// attack bonuses.
        /// </summary>
        public void C_ShowCardItem(BattleCardIniData data, bool Gold = false, bool Tip = true)
        {
            Cfg_Card cfg_Card = Game.C_CfgData.DataCfg_Card[data.CfgId];
            Uid = data.UId;
            CardCfgId = data.CfgId;
            Carp = data.Carp;
            bless = data.Bless;
            frist = data.Frist;
            AddCost = data.AddCost;
            AddAttack = data.AddAttack;
            AddHp = data.AddHp;
            this.ShowCard(cfg_Card, Gold, Mathf.Max(Carp, 0), data.Type, null, data.Frist, Lock: false, ShowAreaAtt: true, data.Bless);
            if (Tip)
            {
                ShowTip(data.Frist, cfg_Card);
            }
            this.CardTipPanel_R.gameObject.SetActive(value: false);
        }

        /// <summary>
        /// Shows a treasure on the card frame without calling ShowCard, so frame sprites and stats
        /// keep their earlier state. Lock hides the name, uses fixed text id 146 for the
        /// description and darkens the image.
        /// </summary>
        public void C_ShowTreaItem(int data, bool Gold = false, int num = 1, bool Lock = false)
        {
            Cfg_Treasure cfg_Treasure = Game.C_CfgData.DataCfg_Treasure[data];
            CardCfgId = data;
            if (Gold)
            {
                PriceBg.gameObject.SetActive(value: true);
                Price.text = cfg_Treasure.Price.ToString();
            }
            else
            {
                PriceBg.gameObject.SetActive(value: false);
            }
            if (num > 1)
            {
                Num.gameObject.SetActive(value: true);
                Num.text = num.ToString();
            }
            else
            {
                Num.gameObject.SetActive(value: false);
            }
            if (Lock)
            {
                Name.gameObject.SetActive(value: false);
            }
            else
            {
                Game.C_Localization.BulitText(Name, cfg_Treasure.Name);
            }
            if (Lock)
            {
                Game.C_Localization.BulitText(Des, 146);
            }
            else
            {
                Game.C_Localization.BulitText(Des, cfg_Treasure.Des);
            }
            CardImgae.sprite = Resources.Load<GameObject>("IconSprite/Treasure_" + cfg_Treasure.Icon).GetComponent<SpriteRenderer>().sprite;
            if (Lock)
            {
                CardImgae.material = Resources.Load<Material>("Material/UI/BlackColor");
            }
        }

        /// <summary>
        /// Refreshes a battle card that is already shown. Each bonus that differs is saved and its
        /// badge pulses from 4x back to normal over 2 seconds. The scale is reset to one first, so
        /// a pulse still in progress does not skew the next one. Cost and stats are then recomputed
        /// from the stored Carp.
        /// </summary>
        public void ShowChangeCardAtt(BattleCardIniData data)
        {
            Cfg_Card cfg_Card = Game.C_CfgData.DataCfg_Card[data.CfgId];
            if (AddCost != data.AddCost)
            {
                AddCost = data.AddCost;
                CostBg.localScale = Vector3.one;
                iTween.ScaleFrom(CostBg.gameObject, new Vector3(4f, 4f, 4f), 2f);
            }
            ShowCost(Tools.CardCost(Mathf.Max(Carp, 0), cfg_Card, data.Bless, data.Frist, AddCost));
            if (AddAttack != data.AddAttack || AddHp != data.AddHp)
            {
                if (AddAttack != data.AddAttack)
                {
                    AddAttack = data.AddAttack;
                    AttackBg.localScale = Vector3.one;
                    iTween.ScaleFrom(AttackBg.gameObject, new Vector3(4f, 4f, 4f), 2f);
                }
                if (AddHp != data.AddHp)
                {
                    AddHp = data.AddHp;
                    HpBg.localScale = Vector3.one;
                    iTween.ScaleFrom(HpBg.gameObject, new Vector3(4f, 4f, 4f), 2f);
                }
            }
            ShowAtt(false, ShowAreaAtt: true, cfg_Card);
        }

        /// <summary>
        /// Common renderer for the card paths. playerId is -1 outside battle, and CardType is not
        /// read. cardCfgOld marks an upgrade preview, Lock darkens the art, and Level above 0 marks
        /// a pet. Order matters: the upgrade comparisons run after ShowCost and ShowAtt, so they
        /// override the colors those methods set.
        /// </summary>
        private void ShowCard(Cfg_Card cardCfg, bool Gold, int playerId, int CardType, Cfg_Card cardCfgOld = null, int frist = 0, bool Lock = false, bool ShowAreaAtt = false, int bless = 0, int GoldR = 0, int Level = 0)
        {
            BgElement.sprite = BgElementSprite[Mathf.Max(cardCfg.Class, 0)];
            // The darkening material is only assigned when locked; an unlocked call leaves the
            // Image's current material in place.
            if (Lock)
            {
                BgElement.material = Resources.Load<Material>("Material/UI/BlackColor");
            }
            MaskElement.sprite = MaskElementSprite[cardCfg.Type];
            NameBg_Leve.sprite = NameBg_LeveSprite[cardCfg.Level];
            if (Lock)
            {
                NameBg_Leve.material = Resources.Load<Material>("Material/UI/BlackColor");
            }
            if (frist > 0)
            {
                Frist.gameObject.SetActive(value: true);
                // The text id is offset by frist, for example frist 2 reads id 341.
                Game.C_Localization.BulitText(Frist, 339 + frist);
            }
            else
            {
                Frist.gameObject.SetActive(value: false);
            }
            if (bless > 0)
            {
                Cfg_Card cfg_Card = Game.C_CfgData.DataCfg_Card[bless];
                MaskBless.gameObject.SetActive(value: true);
                Bless.sprite = Resources.Load<GameObject>("IconSprite/Card_" + cfg_Card.Icon).GetComponent<SpriteRenderer>().sprite;
                MaskBless.sprite = MaskBlessSprite[Mathf.Max(cfg_Card.Class, 0)];
            }
            else
            {
                MaskBless.gameObject.SetActive(value: false);
            }
            CardImgae.sprite = Resources.Load<GameObject>("IconSprite/Card_" + cardCfg.Icon).GetComponent<SpriteRenderer>().sprite;
            if (Lock)
            {
                CardImgae.material = Resources.Load<Material>("Material/UI/BlackColor");
            }
            switch (cardCfg.Type)
            {
                case 1:
                    DesBgType_Leve.sprite = DesBgType1_LeveSprite[cardCfg.Level];
                    break;
                case 2:
                    DesBgType_Leve.sprite = DesBgType2_LeveSprite[cardCfg.Level];
                    break;
                case 3:
                    DesBgType_Leve.sprite = DesBgType3_LeveSprite[cardCfg.Level];
                    break;
                case 4:
                    DesBgType_Leve.sprite = DesBgType4_LeveSprite[cardCfg.Level];
                    break;
                default:
                    DesBgType_Leve.sprite = DesBgType1_LeveSprite[cardCfg.Level];
                    break;
            }
            if (Lock)
            {
                DesBgType_Leve.material = Resources.Load<Material>("Material/UI/BlackColor");
            }
            // ShowCost reads the base cost from index 0 and the change from index 1; AddCost comes
            // from the stored field.
            this.ShowCost(Tools.CardCost(playerId, cardCfg, bless, frist, AddCost));
            // In an upgrade preview, a cheaper cost turns green and a dearer one red; an equal
            // cost keeps ShowCost's color.
            if (cardCfgOld != null)
            {
                if (cardCfgOld.Cost > cardCfg.Cost)
                {
                    Cost.color = Color.green;
                }
                if (cardCfgOld.Cost < cardCfg.Cost)
                {
                    Cost.color = Color.red;
                }
            }
            if (Gold)
            {
                PriceBg.gameObject.SetActive(value: true);
                Price.text = cardCfg.Price.ToString();
            }
            else
            {
                PriceBg.gameObject.SetActive(value: false);
            }
            // A locked card still shows stats when a GoldR value is given; the same condition
            // later chooses the locked description.
            ShowAtt(Lock: Lock && GoldR == 0, ShowAreaAtt, cardCfg);
            // Only improvements are recolored here; a lower attack or hp keeps ShowAtt's color.
            if (cardCfgOld != null)
            {
                if (cardCfgOld.Attack < cardCfg.Attack)
                {
                    Attack.color = Color.green;
                }
                if (cardCfgOld.Hp < cardCfg.Hp)
                {
                    Hp.color = Color.green;
                }
            }
            // Level arrives as pet level + 1, so the suffix shows the pet level: pet level 2 gives
            // " Lv.2", and pet level 0 gets no suffix.
            if (Level > 1)
            {
                string plusText = " Lv." + (Level - 1);
                Game.C_Localization.BulitText(Name, cardCfg.Name, null, plusText);
            }
            else
            {
                Game.C_Localization.BulitText(Name, cardCfg.Name);
            }
            if (cardCfg.UpCard >= 1 && !Lock)
            {
                Name.color = Color.green;
            }
            else
            {
                Name.color = Color.white;
            }
            // Description priority: locked without GoldR uses fixed id 146. With a bless, this
            // card's text is merged with the blessing card's, using UpDes for both when previewing
            // an upgrade. Otherwise upgrades use UpDes and everything else uses Des.
            if (Lock && GoldR == 0)
            {
                Game.C_Localization.BulitText(Des, 146);
            }
            else if (bless > 0)
            {
                Cfg_Card cfg_Card2 = Game.C_CfgData.DataCfg_Card[bless];
                if (cardCfgOld != null)
                {
                    Game.C_Localization.BulitText(Des, cardCfg.UpDes, null, "", cfg_Card2.UpDes);
                }
                else
                {
                    Game.C_Localization.BulitText(Des, cardCfg.Des, null, "", cfg_Card2.Des);
                }
            }
            else if (cardCfgOld != null)
            {
                Game.C_Localization.BulitText(Des, cardCfg.UpDes);
            }
            else
            {
                Game.C_Localization.BulitText(Des, cardCfg.Des);
            }
            // Needs GoldR above 0 and either a positive Gold_R in the player save or a locked
            // card; this method only turns the badge on.
            if (GoldR > 0 && (Game.C_PlayerData.Play.playSaveData.Gold_R > 0 || Lock))
            {
                GoldRShow.gameObject.SetActive(value: true);
                GoldR_V.text = GoldR.ToString();
            }
            // Pets use fixed type text 215; cards look up their type name in setting 1000 by Type.
            if (Level > 0)
            {
                Game.C_Localization.BulitText(Type, 215);
            }
            else
            {
                Game.C_Localization.BulitText(Type, Game.C_CfgData.DataCfg_Setting[1000].Name[cardCfg.Type]);
            }
        }

        /// <summary>
        /// Shows the base cost plus the change, floored at 0. It is red when the change is positive
        /// and green when negative. Example: base 2 with change -3 shows 0 in green.
        /// </summary>
        private void ShowCost(int[] costData)
        {
            int cardCost = costData[0];
            int costChange = costData[1];
            Cost.text = Mathf.Max(cardCost + costChange, 0).ToString();
            if (costChange > 0)
            {
                Cost.color = Color.red;
            }
            else if (costChange < 0)
            {
                Cost.color = Color.green;
            }
            else
            {
                Cost.color = Color.white;
            }
        }

        /// <summary>
        /// The area bonus applies only with ShowAreaAtt and is read from the player at index 1 in
        /// battle data: AppleAtt when AreaAtt is 1, plus UnitAtt for Type 3. Hp uses ten times the
        /// bonus. The floor (1 for attack, 10 for hp) applies before Add* is added, so Add* can go
        /// below it.
        /// </summary>
        private void ShowAtt(bool Lock, bool ShowAreaAtt, Cfg_Card cardCfg)
        {
            int attBonus = 0;
            if (ShowAreaAtt && cardCfg.AreaAtt == 1)
            {
                attBonus += Game.C_TempData.Battle.List_Player[1].M_Dic_AttBatle[Enum_HeroBattleAtt.AppleAtt];
            }
            if (ShowAreaAtt && cardCfg.Type == 3)
            {
                attBonus += Game.C_TempData.Battle.List_Player[1].M_Dic_AttBatle[Enum_HeroBattleAtt.UnitAtt];
            }
            // The stat is hidden when its config value is 0 or less, or when locked.
            if (cardCfg.Attack > 0 && !Lock)
            {
                AttackBg.gameObject.SetActive(value: true);
                // Example: Attack 3, bonus -5, AddAttack 2 gives max(-2, 1) + 2 = 3, shown red
                // because 2 - 5 is negative.
                Attack.text = (Mathf.Max(cardCfg.Attack + attBonus, 1) + AddAttack).ToString();
                if (AddAttack + attBonus > 0)
                {
                    Attack.color = Color.green;
                }
                else if (AddAttack + attBonus < 0)
                {
                    Attack.color = Color.red;
                }
                else
                {
                    Attack.color = Color.white;
                }
            }
            else
            {
                AttackBg.gameObject.SetActive(value: false);
            }
            if (cardCfg.Hp > 0 && !Lock)
            {
                HpBg.gameObject.SetActive(value: true);
                // Example: Hp 50, bonus 2, AddHp 0 gives max(70, 10) + 0 = 70, shown green.
                Hp.text = (Mathf.Max(cardCfg.Hp + attBonus * 10, 10) + AddHp).ToString();
                if (AddHp + attBonus * 10 > 0)
                {
                    Hp.color = Color.green;
                }
                else if (AddHp + attBonus * 10 < 0)
                {
                    Hp.color = Color.red;
                }
                else
                {
                    Hp.color = Color.white;
                }
            }
            else
            {
                HpBg.gameObject.SetActive(value: false);
            }
        }

        /// <summary>
        /// Collects tip text ids: the card's ShowTip array unless its first entry is 0, then one id
        /// for frist. Type 1 cards with frist 2, 6, 7 or 8 use fixed ids; any other nonzero frist
        /// reads ValArray[frist - 1] of setting 20001. Each id spawns one tip, and existing tips
        /// are kept.
        /// </summary>
        private void ShowTip(int frist, Cfg_Card cardCfg)
        {
            List<int> list = new List<int>();
            if (cardCfg.ShowTip[0] != 0)
            {
                for (int i = 0; i < cardCfg.ShowTip.Length; i++)
                {
                    list.Add(cardCfg.ShowTip[i]);
                }
            }
            if (frist != 0)
            {
                if (frist == 2 && cardCfg.Type == 1)
                {
                    list.Add(12010);
                }
                else if (frist == 6 && cardCfg.Type == 1)
                {
                    list.Add(12012);
                }
                else if (frist == 7 && cardCfg.Type == 1)
                {
                    list.Add(12011);
                }
                else if (frist == 8 && cardCfg.Type == 1)
                {
                    list.Add(12008);
                }
                else
                {
                    list.Add(Game.C_CfgData.DataCfg_Setting[20001].ValArray[frist - 1]);
                }
            }
            for (int j = 0; j < list.Count; j++)
            {
                Transform tip = Instantiate(CardTipPrefab);
                tip.SetParent(CardTipPanel_R);
                tip.localScale = Vector3.one;
                tip.GetComponent<CardTipShow>().ShowText(list[j]);
            }
        }

        /// <summary>
        /// Opens the panel on the opposite side from the card: a card with positive anchored x gets
        /// the panel at negative x, otherwise at positive x. Example: panel x 300 on a card at x
        /// 120 becomes -300. Only the sign of the panel's x changes.
        /// </summary>
        public void ShowTip()
        {
            this.CardTipPanel_R.gameObject.SetActive(value: true);
            Vector2 anchoredPosition = this.CardTipPanel_R.GetComponent<RectTransform>().anchoredPosition;
            if (base.transform.GetComponent<RectTransform>().anchoredPosition.x > 0f)
            {
                this.CardTipPanel_R.GetComponent<RectTransform>().anchoredPosition = new Vector2(-Mathf.Abs(anchoredPosition.x), anchoredPosition.y);
            }
            else
            {
                this.CardTipPanel_R.GetComponent<RectTransform>().anchoredPosition = new Vector2(Mathf.Abs(anchoredPosition.x), anchoredPosition.y);
            }
        }

        public void ClosedTip()
        {
            this.CardTipPanel_R.gameObject.SetActive(value: false);
        }
    }
}
