/*
 * Drives the battle screen overlay: the player's hand, mana, treasures, draw timer, pause
 * controls, and pop-up texts and dialogues. It reacts only to button presses and to messages from
 * Game.C_MsgEvent. Awake registers every button handler and listener, Start adjusts a few widgets,
 * and Update runs a short frame countdown before re-laying out the hand. In
 * Game.C_TempData.Battle.List_Player, index 1 is the player's side and index 0 the monster's side,
 * whose hand is shown only as a count. List_CardsHand must stay in the same order as
 * List_Player[1].M_List_Cards_Hand, because CardUpAtt pairs the two lists by index.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>
    /// 战斗UI
    /// </summary>
    public class UIBattle_UI : BaseUIForm
    {
        
        
        //周围变量
        private readonly float CardMaxwidth=300;
        /// <summary>
        /// Layout sizes in canvas units: the hand shares CardsAllWidth, and each card gets at most
        /// CardMaxwidth. Cards sit on an arc of radius CardsLongR. A selection pushes the other
        /// cards apart by CardSeletwidth per card in hand.
        /// </summary>
        private readonly float CardsAllWidth = 1200;
        private readonly float CardSeletwidth = 15;
        private readonly float CardsLongR = 2500;
        /// <summary>
        /// Frames left before a requested re-layout runs in Update. It is reset to 3 after each
        /// run, and also when a selection layout cancels the pending run.
        /// </summary>
        private int SortTime = 3;
        
        
        public Button btn_Pase;
        public Sprite[] PaseImage;

        //卡牌Prefab
        public Transform CardPrefab;
        //卡牌区
        public Transform CardPland;
        //宝物区
        public Transform TreaPland;
        //怪物宝物区
        public Transform TreaMonsterPland;
        //宝物预览区
        public Transform TreaShow;
        //倒计时控件
        public Slider slider;
        //玩家魔力
        public Text Mana;
        //手牌区
        public Transform HandlePlane;
        //怪物魔力
        public Text MonsterMana;
        //怪物手牌数量
        public Text MonsterHandCardNum;
        /// <summary>
        /// 按钮提示
        /// </summary>
        public Transform TextBtn;
        /// <summary>
        /// 使用卡牌时显示图片
        /// </summary>
        public Transform DCard_EF;

        public Transform Card_EF_pland;
        /// <summary>
        /// Player's hand objects in arrival order. CardSort, CardSortSelet and CardUpAtt all treat
        /// list position as hand position.
        /// </summary>
        public List<GameObject> List_CardsHand = new List<GameObject>();
        

        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Fixed;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
            Game.C_Localization.AllBulitText(gameObject);
            if (Game.C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaType == MazeAreaType.Boss)
            {
                Game.C_Audio.PlayBossMusic();
            }
            else
            {
                Game.C_Audio.PlayBattleMusic();
            }

            //调试按钮
            RigisterButtonObjectEvent("btn_Win", p =>
            {
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("Win", "Win"));
            });
            RigisterButtonObjectEvent("Btn_Lose", p =>
            {
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("Lose", "Lose"));
            });
            // Return plays the back sound and loads the logon scene without sending any Win or
            // Lose message.
            RigisterButtonObjectEvent("Btn_Return", p =>
            {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_Scene.LoadScene((int)SceneId.LogonScene);
            });
            RigisterButtonObjectEvent("Btn_Pase", p =>
            {
                // The pause flag lives in shared battle data, so readers such as AnimatorPlay see
                // the toggle at once. PaseShow then syncs the icon and the menu buttons.
                Game.C_TempData.Battle.Pause = !Game.C_TempData.Battle.Pause;
                PaseShow();
            });
            //消息接受
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.TreaShow, p =>
            {
                if (p.Key == "Create")
                {
                    // The payload is an int array of treasure config id, index and owner. Owner 1
                    // places the item in the player's treasure row; any other value places it in
                    // the monster's row.
                    int id = ((int[])p.Values)[0];
                    int index = ((int[])p.Values)[1];
                    int CardOwner = ((int[])p.Values)[2];

                    Transform trea = Instantiate(TreaShow);
                    if (CardOwner == 1)
                    {
                        trea.SetParent(TreaPland);
                    }
                    else
                    {
                        trea.SetParent(TreaMonsterPland);
                    }
                    trea.transform.localScale = Vector3.one;
                    int[] Text = new int[2];
                    Text[0]= Game.C_CfgData.DataCfg_Treasure[id].Name;
                    Text[1]= Game.C_CfgData.DataCfg_Treasure[id].Des;
                    trea.gameObject.AddComponent<TouchShowItem>().IdText = Text;
                    trea.GetComponent<TreaShowItem>().C_ShowTreaItem(id, index, CardOwner);
                }
            });

            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UICard, p =>
            {
                if (p.Key == "GetCard")
                {
                    // Only the player's cards (Carp 1) get an object. For the other side, only the
                    // hand count of List_Player[0] is refreshed.
                    BattleCardIniData Item = (BattleCardIniData)p.Values;
                    if (Item.Carp ==1)
                    {
                        Transform card = Instantiate(CardPrefab);
                        card.SetParent(CardPland);
                        card.transform.localScale = Vector3.one;
                        card.GetComponent<CardItem>().C_ShowCardItem(Item, false, true);
                        DragableCard dragableCard = card.GetComponent<DragableCard>();
                        Cfg_Card cfg=Game.C_CfgData.DataCfg_Card[Item.CfgId];
                        dragableCard.CfgId = Item.CfgId;
                        dragableCard.HandlePlane = HandlePlane;
                        dragableCard.Uid = Item.UId;
                        List_CardsHand.Add(card.gameObject);
                        // A new card can change the displayed values of the whole hand. CardUpAtt
                        // refreshes every card, then cost highlights and the arc layout are
                        // recomputed with the new card included.
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardUpAtt", 0));
                        CardMana();
                        CardSort();
                    }
                    else
                    {
                        MonsterHandCardNum.text = Game.C_TempData.Battle.List_Player[0].M_List_Cards_Hand.Count.ToString();
                    }
                }
                if (p.Key == "ClearCard")
                {
                    // Payload 1 destroys every player hand object and then empties the list, so no
                    // destroyed entries remain. Any other value only refreshes the monster's
                    // count.
                    if ((int)p.Values == 1)
                    {
                        for (int i = 0; i < List_CardsHand.Count; i++)
                        {
                            Destroy(List_CardsHand[i]);
                        }
                        List_CardsHand.Clear();
                    }
                    else
                    {
                        MonsterHandCardNum.text = Game.C_TempData.Battle.List_Player[0].M_List_Cards_Hand.Count.ToString();
                    }
                }
                if (p.Key == "DiscardCard")
                {
                    BattleCardIniData Item = (BattleCardIniData)p.Values;
                    if (Item.Carp == 1)
                    {
                        // A discard shows the burst effect at the card's spot; a card removed
                        // through UseCard below gets no effect.
                        UseCardAnimation(Item.UId,true);
                    }
                    else
                    {
                        MonsterHandCardNum.text = Game.C_TempData.Battle.List_Player[0].M_List_Cards_Hand.Count.ToString();
                    }
                }
                if (p.Key == "UseCard")
                {
                    // The payload is the card uid. Mana text and cost highlights refresh before
                    // the card is removed and the hand re-sorted.
                    Mana.text = Game.C_TempData.Battle.List_Player[1].M_Mana.ToString() + "/" + Game.C_TempData.Battle.List_Player[1].M_ManaMax.ToString();
                    CardMana();
                    UseCardAnimation((int)(p.Values));
                }
                if (p.Key == "AIUseCard")
                {
                    MonsterMana.text = Game.C_TempData.Battle.List_Player[0].M_Mana.ToString() + "/" + Game.C_TempData.Battle.List_Player[0].M_ManaMax.ToString();
                    MonsterHandCardNum.text = Game.C_TempData.Battle.List_Player[0].M_List_Cards_Hand.Count.ToString();
                }
                if (p.Key=="CardSort")
                {
                    // Requests a deferred re-layout that Update runs after SortTime frames.
                    // Requests arriving before it runs do not restart the countdown, so they
                    // produce a single layout.
                    Sort = true;
                }
                if (p.Key == "CardSeletSort")
                {
                    // The selection layout applies at once and cancels any pending deferred sort.
                    // Without this, the hand would snap back to the plain arc a few frames later.
                    CardSortSelet((int)p.Values);
                    Sort = false;
                    SortTime = 3;
                }
                if (p.Key == "ManaGrow")
                {
                    // The payload is the side index. 1 pulses the player's mana text and any other
                    // value pulses the monster's; both read List_Player at that index.
                    int Index = (int)p.Values;
                    if (Index == 1)
                    {
                        // Scale is reset before ScaleFrom, so a pulse that starts mid-animation
                        // still grows from 1.5 back to exactly 1.
                        Mana.transform.localScale = Vector3.one;
                        iTween.ScaleFrom(Mana.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f);
                        Mana.text = Game.C_TempData.Battle.List_Player[Index].M_Mana.ToString() + "/" + Game.C_TempData.Battle.List_Player[Index].M_ManaMax.ToString();
                        CardMana();
                    }
                    else
                    {
                        MonsterMana.transform.localScale = Vector3.one;
                        iTween.ScaleFrom(MonsterMana.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f);
                        MonsterMana.text = Game.C_TempData.Battle.List_Player[Index].M_Mana.ToString() + "/" + Game.C_TempData.Battle.List_Player[Index].M_ManaMax.ToString();
                    }
                }
                if (p.Key == "CardUpAtt")
                {
                    // Pairs each hand object with the data card at the same index of
                    // List_Player[1].M_List_Cards_Hand, so both lists must hold the same cards in
                    // the same order.
                    for (int i = 0; i < List_CardsHand.Count; i++)
                    {
                        List_CardsHand[i].GetComponent<CardItem>().ShowChangeCardAtt(Game.C_TempData.Battle.List_Player[1].M_List_Cards_Hand[i]);
                    }
                    CardMana();
                }
            });
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.DrawCardTime, p =>
            {
                // The payload float goes straight to the slider, which clamps values outside its
                // range.
                slider.value = (float)p.Values;
            });
                Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, p =>
            {
                if (p.Key == "ShowText")
                {
                    int Id = (int)p.Values;
                    //生成一个提示
                    Transform Text = Instantiate(TextPrefab);
                    Text.SetParent(this.transform);
                    Text.transform.localScale = Vector3.one;
                    Game.C_Localization.BulitText(Text.GetComponent<Text>(), Id);
                    Destroy(Text.gameObject, 2f);

                }
                if (p.Key == "PaseShow")
                {
                    PaseShow();
                }
            });
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.Dialogue, p =>
            {
                if(p.Key == "ShowDialogue")
                {
                    int DialogueId = ((int[])p.Values)[1];
                    Cfg_Teams Teams = Game.C_CfgData.DataCfg_Teams[Game.C_PlayerData.Maze.mazeMapData.NowIntoTeam];
                    // Only index 1 of the payload is read here. A negative id points into the
                    // current team's Dialogue list instead: -1 reads Teams.Dialogue[0], and -3
                    // reads Teams.Dialogue[2].
                    if (DialogueId<0)
                    {
                        DialogueId = Teams.Dialogue[(-DialogueId)-1];
                    }
                    Cfg_Dialogue Dialogue = Game.C_CfgData.DataCfg_Dialogue[DialogueId];
                    Transform Dia = Instantiate(DialoguePrefab);
                    Dia.SetParent(this.transform);
                    Dia.transform.localScale = Vector3.one;
                    Dia.GetComponent<RectTransform>().anchoredPosition = new Vector2(350, 150);
                    Game.C_Localization.BulitText(Dia.Find("Name").GetComponent<Text>(), Teams.Name);
                    Game.C_Localization.BulitText(Dia.Find("Des").GetComponent<Text>(), Dialogue.Des);
                    Destroy(Dia.gameObject, 4f);
                }
                if(p.Key == "ShowPetDialogue")
                {
                    int[] Value = (int[])p.Values;
                    int Player = Value[0];
                    int DialogueId = Value[1];
                    // A negative Player means the monster side: the pet comes from List_Player[0]
                    // and the bubble sits at x 200. Otherwise the player bubble sits at x -200 and
                    // the pet comes from List_Player[Player].
                    int id2 = Mathf.Max(Player, 0);
                    int PetId = Game.C_TempData.Battle.List_Player[id2].M_Pet;
                    int PetName = Game.C_CfgData.DataCfg_Pets[PetId].Name;
                    Transform Dia = null;
                    if(Player<0)
                    {
                        Dia = Instantiate(DialoguePrefab);
                        Dia.SetParent(this.transform);
                        Dia.transform.localScale = Vector3.one;
                        Dia.GetComponent<RectTransform>().anchoredPosition = new Vector2(200, 280);
                    }
                    else
                    {
                        Dia = Instantiate(DialoguePlayerPrefab);
                        Dia.SetParent(this.transform);
                        Dia.transform.localScale = Vector3.one;
                        Dia.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200, 280);
                    }
                    Cfg_Dialogue Dialogue = Game.C_CfgData.DataCfg_Dialogue[DialogueId];
                    Game.C_Localization.BulitText(Dia.Find("Name").GetComponent<Text>(),PetName);
                    Game.C_Localization.BulitText(Dia.Find("Des").GetComponent<Text>(), Dialogue.Des);
                    Destroy(Dia.gameObject, 2f);
                }
                if (p.Key == "ShowTalentDialogue")
                {
                    int[] Value = (int[])p.Values;
                    int Player = Value[0];
                    int DialogueId = Value[1];
                    // Same as ShowPetDialogue, but it names the side's M_Talent_Pet and places
                    // either bubble at (0, 280).
                    int id2 = Mathf.Max(Player, 0);
                    int PetId = Game.C_TempData.Battle.List_Player[id2].M_Talent_Pet;
                    int PetName = Game.C_CfgData.DataCfg_Pets[PetId].Name;
                    Transform Dia = null;
                    if (Player < 0)
                    {
                        Dia = Instantiate(DialoguePrefab);
                        Dia.SetParent(this.transform);
                        Dia.transform.localScale = Vector3.one;
                        Dia.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 280);
                    }
                    else
                    {
                        Dia = Instantiate(DialoguePlayerPrefab);
                        Dia.SetParent(this.transform);
                        Dia.transform.localScale = Vector3.one;
                        Dia.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 280);
                    }
                    Cfg_Dialogue Dialogue = Game.C_CfgData.DataCfg_Dialogue[DialogueId];
                    Game.C_Localization.BulitText(Dia.Find("Name").GetComponent<Text>(), PetName);
                    Game.C_Localization.BulitText(Dia.Find("Des").GetComponent<Text>(), Dialogue.Des);
                    Destroy(Dia.gameObject, 2f);
                }
            });
        }
        private void PaseShow()
        {
            // Sprite 0 shows while paused and sprite 1 otherwise, so PaseImage needs at least two
            // entries.
            if (Game.C_TempData.Battle.Pause == true)
            {
                btn_Pase.GetComponent<Image>().sprite = PaseImage[0];
            }
            else
            {
                btn_Pase.GetComponent<Image>().sprite = PaseImage[1];
            }
            // Lose and Return appear only for a plain pause; while CardPause is also set, they
            // stay hidden.
            if (Game.C_TempData.Battle.Pause == true && Game.C_TempData.Battle.CardPause == false)
            {
                Btn_Lose.gameObject.SetActive(true);
                Btn_Return.gameObject.SetActive(true);
            }
            else
            {
                Btn_Lose.gameObject.SetActive(false);
                Btn_Return.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 卡牌变换开关
        /// </summary>
        private bool Sort;
        private void Update()
        {
            // This counts frames, not seconds. With SortTime 3, the re-layout runs on the third
            // Update after the request.
            if (Sort == true)
            {
                SortTime--;
                if (SortTime <= 0)
                {
                    CardSort();
                    SortTime = 3;
                    Sort = false;
                }
            }
        }
        /// <summary>
        /// 开始阶段
        /// </summary>
        private void Start()
        {
            if (Game.GameMod == 0)
            {
                TextBtn.gameObject.SetActive(true);
            }
            else
            {
                TextBtn.gameObject.SetActive(false);
            }
            if (Game.C_PlayerData.Maze.mazeMapData.NowIntoTeam == 999)
            {
                TreaMonsterPland.GetComponent<GridLayoutGroup>().cellSize = new Vector2(60, 60);
                TreaMonsterPland.GetComponent<GridLayoutGroup>().constraintCount = 12;
            }
        }
        /// <summary>
        /// 卡牌牌序排列
        /// </summary>
        private void CardSort()
        {
            int Count = List_CardsHand.Count;
            // Each card gets an equal share of CardsAllWidth, capped at CardMaxwidth: 4 cards get
            // 300 each, and 6 cards get 200. With an empty hand, the float division gives
            // infinity, Min returns 300 and the loop does nothing.
            float width = Mathf.Min(CardsAllWidth / Count, CardMaxwidth);
            for (int i = 0; i < List_CardsHand.Count; i++)
            {
                // x centers the hand on 0. y drops each card onto a circle of radius CardsLongR
                // whose top is at y 0, and the tilt follows that circle. For 6 cards, card 0 gets
                // x -500, y about -50.5 and about +11.5 degrees; card 5 mirrors it.
                float x = -(width * ((Count - 1) / 2f - i));
                float y = Mathf.Sqrt((CardsLongR * CardsLongR) - (x * x)) - CardsLongR;
                // Moving each card to last sibling in index order leaves higher indices drawn on
                // top.
                List_CardsHand[i].transform.SetAsLastSibling();
                List_CardsHand[i].GetComponent<DragableCard>().smallCard.gameObject.SetActive(true);
                List_CardsHand[i].GetComponent<RectTransform>().DOLocalMove(new Vector3(x, y,0), 0.3f);
                List_CardsHand[i].GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, -Mathf.Asin(x / CardsLongR)/ Mathf.PI * 180);
            }
        }
        /// <summary>
        /// 卡牌魔力显示
        /// </summary>
        private void CardMana()
        {
            for (int i = 0; i < List_CardsHand.Count; i++)
            {
                // Costef shows only when the cost text, parsed as an integer, is within the
                // player's current mana. The Cost text must hold a plain integer, or int.Parse
                // throws.
                if (int.Parse(List_CardsHand[i].GetComponent<CardItem>().Cost.text) > Game.C_TempData.Battle.List_Player[1].M_Mana)
                {
                    List_CardsHand[i].GetComponent<CardTouch>().Costef.gameObject.SetActive(false);
                }
                else
                {
                    List_CardsHand[i].GetComponent<CardTouch>().Costef.gameObject.SetActive(true);
                }
            }
        }
        /// <summary>
        /// 选中卡牌牌序选择
        /// </summary>
        /// <param name="uid"></param>
        private void CardSortSelet(int uid)
        {
            int Index = 0;
            int Count = List_CardsHand.Count;
            float width = Mathf.Min(CardsAllWidth / Count, CardMaxwidth);
            float AddX = 0;
            for (int j = 0; j < Count; j++)
            {
                // If several cards match, the last one wins; if none match, Index stays 0.
                if (List_CardsHand[j].GetComponent<DragableCard>().Uid == uid)
                {
                    Index = j;
                }
            }
            for (int i = List_CardsHand.Count-1; i >=0; i--)
            {
                // With five or more cards, the other cards are pushed apart by CardSeletwidth
                // times the count. With 6 cards that is 90 units: cards before the selection move
                // left and the rest move right. Fewer cards keep their arc positions.
                if (Count >= 5)
                {
                    if (i < Index)
                    {
                        AddX = CardSeletwidth * Count * -1;
                    }
                    else
                    {
                        AddX = CardSeletwidth * Count * 1;
                    }
                }
                else
                {
                    AddX = 0;
                }
                float x = -(width * ((Count - 1) / 2f - i)) + AddX;
                float y = Mathf.Sqrt((CardsLongR * CardsLongR) - (x * x)) - CardsLongR;
                // Walking from the end and sending each other card to first sibling keeps
                // left-to-right stacking. The selected card is never moved, so it ends up drawn on
                // top.
                if (i != Index)
                {
                    List_CardsHand[i].transform.SetAsFirstSibling();
                    List_CardsHand[i].GetComponent<RectTransform>().DOLocalMove(new Vector3(x, y, 0), 0.3f);
                    List_CardsHand[i].GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, -Mathf.Asin(x / CardsLongR) / Mathf.PI * 180);
                }
                else
                {
                    // The selected card keeps its unshifted x, but rises to y 0 and stands
                    // upright. With 6 cards and Index 2, it sits at x -100, while card 1 goes to
                    // -390 and card 3 to 190.
                    List_CardsHand[i].GetComponent<RectTransform>().DOLocalMove(new Vector3(-(width * ((Count - 1) / 2f - i)), 0, 0), 0.3f);
                    List_CardsHand[i].GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
                }
            }
        }
        
        private void UseCardAnimation(int uid,bool ShowCardEf=false)
        {
            for (int i = 0; i < List_CardsHand.Count; i++)
            {
                if (List_CardsHand[i].GetComponent<DragableCard>().Uid == uid)
                {
                    if (ShowCardEf)
                    {
                        // The effect is placed at the card's anchoredPosition under Card_EF_pland,
                        // and removes itself after one second.
                        Transform DCardEff = Instantiate(DCard_EF);
                        DCardEff.SetParent(Card_EF_pland);
                        DCardEff.localScale = Vector3.one;
                        DCardEff.GetComponent<RectTransform>().anchoredPosition = List_CardsHand[i].GetComponent<RectTransform>().anchoredPosition;
                        Destroy(DCardEff.gameObject, 1);
                    }
                    // Unity destroys the object at frame end, but the list entry is removed at
                    // once, so the CardSort below lays out only the remaining cards.
                    Destroy(List_CardsHand[i]);
                    List_CardsHand.Remove(List_CardsHand[i]);
                }
            }
            CardSort();
        }
        public Transform Btn_Lose;
        public Transform Btn_Return;
        /// <summary>
        /// Prompt prefab for ShowText; its Text component receives the localized string.
        /// </summary>
        public Transform TextPrefab;
        /// <summary>
        /// NPC对话
        /// </summary>
        public Transform DialoguePrefab;
        /// <summary>
        /// Bubble used when the speaker side is zero or above. DialoguePrefab serves team dialogue
        /// and the monster side.
        /// </summary>
        public Transform DialoguePlayerPrefab;
    }
}
