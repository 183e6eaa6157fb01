/*
 * Shared helpers: config and Resources loading, JSON save files under persistentDataPath, a
 * device-bound hero ownership code, weighted reward draws, card cost modifiers, and the condition
 * check and effect dispatch for maze event choices. Rewards flow from GetAward_item to AwardCfg
 * and WightItem, where an item id of 9999 redirects the draw to another award table. Event choices
 * flow from ConEven to ShowEvenText, which sets up the button, and then to PlayEven. PlayEven
 * sends each effect as a MazeEvenCall message or adds it to a total for the caller.
 */
using static WELRINOR.Game;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>
    /// 卡牌基础名
    /// </summary>
    public class CardPoint
    {
        public int Point;
        public int Color;
    }

    /// <summary>
    /// 奖励道具
    /// </summary>
    public class Award_item
    {
        /// <summary>
        /// rand is read as a weight or chance out of 10000 by GetAward_item and WightItem.
        /// </summary>
        public int rand;
        public int item_id, num;
        public int icon;
        public string name;


        /// <summary>
        /// Works on the item passed in, not on the instance it is called on, and overwrites that
        /// item's icon with item_id + 10 to build the sprite path. The load is retried until a
        /// non-null object comes back. A num of 0 shows a blank count. SetParent with false keeps
        /// the object's local layout values instead of its world position.
        /// </summary>
        public void ShowItem(Award_item item, Transform parent)
        {
            GameObject Item = null;
            while (Item == null)
            {
                Item = C_Resource.LoadAsset("Item");
            }
            item.icon = item.item_id+10;

            if (!string.IsNullOrEmpty(item.name))
            {
                Item.name = item.name;
            }

            //获取场景图片
            Sprite Item_img = Resources.Load<GameObject>("Atlas/Item/Item_"+ item.icon).GetComponent<SpriteRenderer>().sprite;
            Item.GetComponent<Image>().sprite = Item_img;
            if (item.num==0)
            {
                Item.transform.Find("num").GetComponent<Text>().text = "";
            }
            else
            {
                Item.transform.Find("num").GetComponent<Text>().text = item.num.ToString();
            }


            //定义父物体为canvas
            Item.transform.SetParent(parent, false);
        }
    }

    /// <summary>
    /// 直线
    /// </summary>
    public class line
    {
        public Vector2 a;
        public Vector2 b;

        public line(Vector2 p1, Vector2 p2)
        {
            a = p1;
            b = p2;
        }
    }

    /// <summary>
    /// 碰撞箱
    /// </summary>
    public class box
    {
        public List<line> List_line = new List<line>();

        /// <summary>
        /// The four edges close the shape in order: p1 to p2, p2 to p3, p3 to p4, then p4 back to
        /// p1.
        /// </summary>
        public box(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
        {
            line l1 = new line(p1, p2);
            line l2 = new line(p2, p3);
            line l3 = new line(p3, p4);
            line l4 = new line(p4, p1);
            List_line.Add(l1);
            List_line.Add(l2);
            List_line.Add(l3);
            List_line.Add(l4);
        }
    }

    /// <summary>
    /// 工具集
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// 提交数据
        /// </summary>
        public static void SteamUpDataAch()
        {
            // Runs only with Steam initialized and GameMod 2. Numbers below 10 are zero-padded, so
            // 7 gives ACHIEVEMENT_07 and 12 gives ACHIEVEMENT_12. Only achievements not yet set
            // are written, and StoreStats is called once, only if something changed.
            if (SteamManager.Initialized && GameMod == 2)
            {
                bool chang = false;
                foreach (int ach in C_PlayerData.Play.playSaveData.UnLockAchieve)
                {
                    string ID = "ACHIEVEMENT_";
                    string Tag = "";
                    if (ach < 10)
                    {
                        Tag = "0";
                    }

                    string Ach = ID + Tag + ach;
                    bool isget = false;
                    Steamworks.SteamUserStats.GetAchievement(Ach, out isget);
                    if (!isget)
                    {
                        chang = true;
                        Steamworks.SteamUserStats.SetAchievement(Ach);
                    }
                }

                if (chang)
                {
                    Steamworks.SteamUserStats.StoreStats();
                }
            }
        }

        /// <summary>
        /// 读表
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string[] GetData(string name)
        {
            string path = "01_Config/CfgTable/" + name;
            TextAsset Txt = Resources.Load<TextAsset>(path);

            // Returns one string per '\n'. A missing asset gives an empty array rather than null.
            return Txt != null ? Txt.ToString().Split('\n') : new string[0];
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int idToSave(int id)
        {
            // Row id of this table lists four character positions in the device identifier, so id
            // must be 0, 1 or 2.
            int[,] Add3 = new int[3, 4] { { 1, 5, 2, 7 }, { 4, 2, 6, 8 }, { 1, 5, 2, 3 } };

            int idsave = id;

            string Sss = SystemInfo.deviceUniqueIdentifier;

            //加密
            if (Sss.Length > 10)
            {
                // The result is id plus each chosen character code times 100, 1000, 10000 and
                // 100000 in turn. If all four codes were 48, id 1 would give 1 + 48 × 111100 =
                // 5332801. Because the value depends on the device identifier, an entry saved on
                // one device matches on another only if those characters agree. Identifiers of 10
                // characters or fewer leave the id unchanged.
                for (int i = 0; i < 4; i++)
                {
                    int w = Add3[id, i];
                    int a = Sss[w];
                    idsave += (int)Mathf.Pow(10.0f, i + 2) * a;
                }
            }

            return idsave;
        }
        /// <summary>
        /// 尝试获得英雄
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool TryHeroSaveid(int id)
        {
            //尝试获得
            if (C_PlayerData.Play.playSaveData.HeroShop.Contains(idToSave(id)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 加载本地json存储数据
        /// </summary>
        /// <param name="assetName"></param>
        /// <returns></returns>
        public static string LoadPersistentData(string assetName)
        {
            // The name becomes persistentDataPath/name.json, the same path used by Exist, Destroy
            // and Save.
            assetName = Application.persistentDataPath + "/" + assetName + ".json";
            Debug.Log("读取=" + assetName);

            if (!File.Exists(assetName))
            {
                Debug.Log("文件不存在=" + assetName);
                return null;
            }

            //读取到文本
            StreamReader r = File.OpenText(assetName);
            if (r == null)
            {
                Debug.Log("文件读取不成功=" + assetName);
                return null;
            }

            string Old_FileData = r.ReadToEnd();
            r.Close();
            r.Dispose();

            // A missing file and an empty file both return null, so callers cannot tell them
            // apart.
            if (Old_FileData.Length > 0)
            {
                return Old_FileData;
            }

            return null;
        }

        /// <summary>
        /// 加载排行数据
        /// </summary>
        /// <returns></returns>
        public static string LoadRankData()
        {
            string path = "01_Config/Rank/SaveRank";
            Debug.Log("读取=" + path);
      
            TextAsset Txt = Resources.Load<TextAsset>(path);

            // Returns null when the Resources asset does not exist.
            return Txt != null ? Txt.ToString() : null;
        }

        public static bool ExistPersistentData(string assetName)
        {
            return File.Exists(Application.persistentDataPath + "/" + assetName + ".json");
        }

        public static void DestroyPersistentData(string assetName)
        {
            assetName = Application.persistentDataPath + "/" + assetName + ".json";
            File.Delete(assetName);
            Debug.Log("删除" + assetName);
        }

        /// <summary>
        /// 储存数据 
        /// </summary>
        public static void SavePersistentData<T>(string assetName, T Instance)
        {
            //赋值数据
            assetName = Application.persistentDataPath + "/" + assetName + ".json";
            Debug.Log("储存" + assetName);
            // The whole object is serialized with default Newtonsoft settings. CreateText replaces
            // any existing file, and WriteLine adds a line break after the JSON.
            string json = JsonConvert.SerializeObject(Instance);

            FileInfo file = new FileInfo(assetName);
            StreamWriter write = file.CreateText();
            write.WriteLine(json);
            write.Close();
            write.Dispose();
        }

        /// <summary>
        /// 生成随机不重复序列
        /// </summary>
        /// <param name="maxnum"></param>
        /// <returns></returns>
        public static List<int> RandListInt(int maxnum)
        {
            List<int> List_newlist = new List<int>();

            //生成顺序序列
            for (int i = 0; i < maxnum; i++)
            {
                List_newlist.Add(i);
            }

            //随机打乱序列
            for (int i = 0; i < maxnum - 1; i++)
            {
                int random = Random.Range(i, maxnum);
                int m = List_newlist[random];
                List_newlist[random] = List_newlist[i]; //由于i为无序，所以先将i与
                List_newlist[i] = m; //无序列之间互换,以此防止后续重复
            }

            return List_newlist;
        }

        public static List<Award_item> GetAward_item(int id)
        {
            Awarddata cfg = AwardCfg(id);
            List<Award_item> Award = new List<Award_item>();
            // With type Rand, each slot is rolled on its own. Random.Range(0, 10000) yields 0 to
            // 9999, so a rand of 2500 succeeds 25% of the time, and several items or none may be
            // returned. Any other type makes one weighted pick from table id.
            if (cfg.type == "Rand")
            {
                foreach (var v in cfg.List_Award_Item)
                {
                    int rand = Random.Range(0, 10000);
                    if (v.rand > rand)
                    {
                        Award_item Award_Item = new Award_item();
                        // Item id 9999 draws a single item from the award table whose id is stored
                        // in num.
                        if (v.item_id == 9999)
                        {
                            Award_Item = WightItem(v.num);
                        }
                        else
                        {
                            Award_Item.item_id = v.item_id;
                            Award_Item.num = v.num;
                        }

                        Award.Add(Award_Item);
                    }
                }
            }
            else
            {
                Award_item Award_Item = WightItem(id);

                Award.Add(Award_Item);
            }

            return Award;
        }

        /// <summary>
        /// 随机结算
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private static Award_item WightItem(int id)
        {
            Awarddata cfg = AwardCfg(id);


            //当前随机区间
            int rand = UnityEngine.Random.Range(0, 10000);
            for (int i = 0; i < cfg.List_Award_Item.Count; i++)
            {
                if (cfg.List_Award_Item[i].rand > rand)
                {
                    if (cfg.List_Award_Item[i].item_id == 9999)
                    {
                        return WightItem(cfg.List_Award_Item[i].num);
                    }
                    else
                    {
                        return new Award_item{item_id = cfg.List_Award_Item[i].item_id, num = cfg.List_Award_Item[i].num};
                    }
                }

                rand = rand - cfg.List_Award_Item[i].rand;
            }

            // If no slot wins, the last slot object itself is returned.
            return cfg.List_Award_Item[cfg.List_Award_Item.Count - 1];
        }

        /// <summary>
        /// 奖励配置
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private static Awarddata AwardCfg(int id)
        {
            Cfg_Award data = C_CfgData.DataCfg_Award[id];
            Awarddata cfg = new Awarddata { id = data.Id, icon = data.icon, tile = data.tile, type = data.Type };
            // The eight fixed (rand, award_id, num) triples are flattened and read back three at a
            // time. List_Award_Item therefore gets eight entries, including zero-weight slots.
            int[] items = { data.rand1, data.award_id1, data.num1, data.rand2, data.award_id2, data.num2, data.rand3, data.award_id3, data.num3, data.rand4, data.award_id4, data.num4,
                data.rand5, data.award_id5, data.num5, data.rand6, data.award_id6, data.num6, data.rand7, data.award_id7, data.num7, data.rand8, data.award_id8, data.num8 };
            for (int i = 0; i < items.Length; i = i + 3)
            {
                cfg.List_Award_Item.Add(new Award_item { rand = items[i], item_id = items[i + 1], num = items[i + 2] });
            }

            return cfg;
        }

        /// <summary>
        /// 卡牌费用
        /// </summary>
        /// <param name="bless"></param>
        /// <returns></returns>
        public static int[] CardCost(int playerId, Cfg_Card cardCfg, int bless, int frist, int AddCost)
        {
            // Returns two values: [0] is the base cost, possibly averaged with a blessing card,
            // and [1] is the summed modifier. For a casting count frist above 0, a card listed in
            // setting 20003's Name array takes ValArray[frist] as its modifier, or 0 once frist
            // reaches the array length. A frist of 9 adds a further -2 to any card.
            int[] cost = new int[2];
            int CardCost = cardCfg.Cost;
            int CardMenealCost = 0;
            int CardDowhCost = 0;

            //如果第一次施放
            if (frist > 0)
            {
                Cfg_Setting dataEh = C_CfgData.DataCfg_Setting[20003];
                List<int> List_frist = new List<int>();
                List_frist.AddRange(dataEh.Name);
                if (List_frist.Contains(cardCfg.Id))
                {
                    if (frist >= dataEh.ValArray.Length)
                    {
                        CardDowhCost = 0;
                    }
                    else
                    {
                        CardDowhCost = (dataEh.ValArray[frist]);
                    }
                }

                //第10张0费双份----------
                if (frist == 9)
                {
                    CardDowhCost += -2;
                }
                //第10张0费双份----------
            }

            // A playerId of -1 skips every battle-state term and uses only AddCost and the
            // casting-count modifier.
            if (playerId == -1)
            {
                CardMenealCost = AddCost + CardDowhCost;
            }
            else
            {

                //类型加费
                int TypeAdd = C_TempData.Battle.List_Player[playerId].M_Dic_AttBatle[(Enum_HeroBattleAtt) (10 + cardCfg.Type - 1)];

                //开发--目标增费
                int TargetCost = cardCfg.CostAddType;
                int AddCost2 = 0;
                // CostAddType 0 to 6 subtracts that M_UesCard count. Type 7 gives 1 minus the hand
                // size, so a 4-card hand gives -3. Type 8 subtracts CoolHeart. Higher values add
                // nothing.
                if (TargetCost <= 6)
                {
                    AddCost2 = -C_TempData.Battle.List_Player[playerId].M_UesCard[TargetCost]; //消耗
                }
                else if (TargetCost == 7)
                {
                    AddCost2 = 1 - C_TempData.Battle.List_Player[playerId].M_List_Cards_Hand.Count; //副本卡
                }
                else if (TargetCost == 8)
                {
                    AddCost2 = -C_TempData.Battle.List_Player[playerId].M_Dic_AttBatle[Enum_HeroBattleAtt.CoolHeart]; //冷却
                }

                CardMenealCost = AddCost + TypeAdd + AddCost2 + CardDowhCost;
            }

            //祝福加费
            if (bless > 0)
            {
                Cfg_Card dataBess = C_CfgData.DataCfg_Card[bless];
                // Integer division truncates: costs of 3 and 2 give (3 + 2) / 2 = 2.
                CardCost = (CardCost + dataBess.Cost) / 2;
            }


            cost[0] = CardCost;
            cost[1] = CardMenealCost;
            return cost;
        }

        /// <summary>
        /// 判断事件
        /// </summary>
        public static bool ConEven(int[] Con)
        {
            // Con holds (type, value) pairs and should have an even length. A first type of -1
            // always fails and 0 always passes. Type 5 needs gold of at least the value, type 6
            // needs HP above the value, and type 7 needs the card or its upgraded id in the deck.
            // Types 4 or below need some deck card of that Type, where a value of 0 accepts any
            // such card and otherwise UpCard must be 0. Once a card-type pair fails, later
            // card-type pairs are skipped and the result is false.
            bool cardTypeMet = true;
            //0,0,代表判断前置事件
            if (Con[0]==-1)
            {
                return false;
            }
            if (Con[0] == 0)
            {
                return true;
            }

            for (int i = 0; i < Con.Length; i = i + 2)
            {
                //基础数据判断-卡牌
                if (Con[i] <= 4 && cardTypeMet)
                {
                    cardTypeMet = false;
                    //判断类型
                    foreach (var item in C_PlayerData.Desk.Dic_CardsDeskData)
                    {
                        if (C_CfgData.DataCfg_Card[item.Value.CardCfgId].Type == Con[i])
                        {
                            if (Con[i + 1] == 0 || C_CfgData.DataCfg_Card[item.Value.CardCfgId].UpCard == 0)
                            {
                                cardTypeMet = true;
                            }
                        }
                    }
                }

                //判断金币
                if (Con[i] == 5 && C_PlayerData.Hero.heroSaveData.m_HeroGold < Con[i + 1])
                {
                    return false;
                }

                //判断血量
                if (Con[i] == 6 && C_PlayerData.Hero.heroSaveData.m_HeroHp <= Con[i + 1])
                {
                    return false;
                }

                //包含卡牌
                if (Con[i] == 7)
                {
                    bool haveCard = false;

                    foreach (var item in C_PlayerData.Desk.Dic_CardsDeskData)
                    {
                        if (item.Value.CardCfgId == Con[i + 1] || item.Value.CardCfgId == Con[i + 1] + ConstPro.Card_Up_Change)
                        {
                            haveCard = true;
                        }
                    }

                    if (!haveCard)
                    {
                        return false;
                    }
                }
            }


            return cardTypeMet;
        }

        /// <summary>
        /// 显示靠谱判断
        /// </summary>
        public static void ShowEvenText(Button _Btn, Cfg_EvenSelet evenSelet)
        {
            int[] con;
            int des = evenSelet.SeletDes;
            // When the ContFrist condition holds it is shown, otherwise Cont is. The same array
            // then decides whether the button is clickable and drawn white, or disabled and drawn
            // gray.
            if (Tools.ConEven(evenSelet.ContFrist))
            {
                con = evenSelet.ContFrist;
            }
            else
            {
                con = evenSelet.Cont;
            }


            _Btn.gameObject.SetActive(true);

            Text label = _Btn.transform.Find("Text").GetComponent<Text>();
            if (ConEven(con))
            {

                _Btn.interactable = true;
                label.color = Color.white;
                _Btn.GetComponent<Image>().raycastTarget = true;
            }
            else
            {

                _Btn.interactable = false;
                label.color = Color.gray;
                _Btn.GetComponent<Image>().raycastTarget = false;
            }

            // tag holds a "#" and a filler value for each pair, and txt holds one text id for each
            // pair. Pair types that match no branch keep a text id of 0.
            string[] tag = new string[con.Length];
            int[] txt = new int[con.Length / 2];


            if (con[0] != 0)
            {
                for (int i = 0; i < con.Length; i = i + 2)
                {
                    tag[i] = "#";
                    if (con[i] == 5)
                    {
                        txt[i / 2] = 190000;
                        tag[i + 1] = con[i + 1].ToString();
                    }

                    if (con[i] == 6)
                    {
                        txt[i / 2] = 190001;
                        tag[i + 1] = con[i + 1].ToString();
                    }

                    if (con[i] == 7)
                    {
                        txt[i / 2] = 190002;
                        tag[i + 1] = C_Localization.GetLanguageTxt(C_CfgData.DataCfg_Card[con[i + 1]].Name);
                    }

                    //卡牌类型
                    if (con[i] >= 100)
                    {
                        // For types 100 and above the text id is 190000 plus the type. Type 107
                        // fills in a card name, and the other types fill in the number.
                        if (con[i] == 107)
                        {
                            txt[i / 2] = 190000 + con[i];
                            tag[i + 1] = C_Localization.GetLanguageTxt(C_CfgData.DataCfg_Card[con[i + 1]].Name);
                        }
                        else
                        {
                            txt[i / 2] = 190000 + con[i];
                            tag[i + 1] = con[i + 1].ToString();
                        }
                    }
                }
            }

            //显示文本
            C_Localization.BulitTexts(label, txt, tag, 2, des);
        }

        /// <summary>
        /// 施放事件
        /// </summary>
        public static int PlayEven(int evenSeletId, int SeeEven = -1)
        {
            // If ContFrist holds, the first-choice effects apply. Otherwise a nonzero Rand is
            // compared with a seeded roll to choose between the random effects and the regular
            // effects. A Rand of 0 keeps the roll at 1 and always picks the regular effects. An
            // effect whose type equals SeeEven is added to the return value instead of being sent.
            // The default of -1 sends every effect unless some type is -1.
            Cfg_EvenSelet datas = C_CfgData.DataCfg_EvenSelet[evenSeletId];
            int Vals = 0;
            //0或者-1不进行判断
            if (Tools.ConEven(datas.ContFrist))
            {
                for (int i = 0; i < datas.SeletFristType.Length; i++)
                {
                    //判断是否为查看的效果
                    if (datas.SeletFristType[i] == SeeEven)
                    {
                        Vals += datas.SeletFristVal[i];
                    }
                    else
                    {
                        C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate(datas.SeletFristType[i].ToString(), datas.SeletFristVal[i]));
                    }
                }
            }
            else
            {
                float Rand = 1;
                if (datas.Rand != 0)
                {
                    Rand = C_RandSeed.RandUesSeed();
                }

                //机率事件
                if (datas.Rand >= Rand)
                {
                    for (int i = 0; i < datas.SeletRandType.Length; i++)
                    {
                        //判断是否为查看的效果
                        if (datas.SeletRandType[i] == SeeEven)
                        {
                            Vals += datas.SeletRandVal[i];
                        }
                        else
                        {
                            C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate(datas.SeletRandType[i].ToString(), datas.SeletRandVal[i]));
                        }
                    }
                }
                //常规事件
                else
                {
                    for (int i = 0; i < datas.SeletType.Length; i++)
                    {
                        //判断是否为查看的效果
                        if (datas.SeletType[i] == SeeEven)
                        {
                            Vals += datas.SeletVal[i];
                        }
                        else
                        {
                            C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate(datas.SeletType[i].ToString(), datas.SeletVal[i]));
                        }
                    }
                }
            }

            return Vals;
        }
    }
}
