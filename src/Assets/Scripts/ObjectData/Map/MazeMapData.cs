/*
 * Builds and runs one seeded maze run: a grid of cells, rows by layers, plus prefilled random
 * sequences that later draws read from. IniArrayMazeMap fills those sequences and zeroes the
 * CountNumMaze counters. IniMazeAreaMap reads both while laying out cells, so it has to run
 * afterwards. Each draw reads a sequence at the position held by its counter, takes that value
 * modulo the size of the candidate pool, then advances the counter, so the same sequences and the
 * same order of draws pick the same entries. Entering a cell sets NowIntoTeam or picks an event or
 * cards, FinishMazeArea moves activation to the next layer, and GetAreaAward turns a cell's config
 * into an AreaAwardData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 迷宫图
    /// </summary>
    [Serializable]
    public class MazeMapData
    {
        //初始种子
        public ulong IniSeed;

        /// <summary> 地图id </summary>
        public int MapId;
        /// <summary> 地图列数 </summary>
        public int MapMaxRow;
        /// <summary> 地图层数 </summary>
        public int MapMaxLayer;

        /// <summary> 随机宝箱 </summary>
        public List<int> Rand_Trea;
        /// <summary> 随机小怪1 </summary>
        public List<int> Monster_Normal;
        /// <summary> 随机小怪2 </summary>
        public List<int> Monster_Elite;
        /// <summary> 随机boss </summary>
        public List<int> Monster_Boss;
        /// <summary> 随机事件 </summary>
        public List<int> Maze_Even;
        /// <summary> 随机工作卡牌类型 </summary>
        public List<int> Maze_WorkCard;
        /// <summary> 随机卡牌类型 </summary>
        public List<int> Maze_Cards;
        /// <summary> 随机符石 </summary>
        public List<int> Maze_Treasure;

        /// <summary> 格子地图 </summary>
        public MazeArea[][] Array_MazeArea = new MazeArea[7][];

        /// <summary> 计数器 </summary>
        public Dictionary<Enum_CountNumMzae, int> CountNumMaze = new Dictionary<Enum_CountNumMzae, int>();

        /// <summary> 现在进入的格子 </summary>
        public MazeArea NowIntoArea;

        /// <summary> 获取奖励的格子 </summary>
        public MazeArea GetAwardArea;
        /// <summary>
        /// 现在进入的层
        /// </summary>
        public int NowLayer;

        /// <summary> 现在进入的队伍 </summary>
        public int NowIntoTeam;

        /// <summary> 现在进入的竞技场数据 </summary>
        public PlayerRankData NowArenaData;

        #region 地图信息初始化

        /// <summary> 初始化地图 </summary>
        public void IniMazeAreaMap(int mapId)
        {
            Debug.Log(mapId);
            Cfg_MazeMap map_data = Game.C_CfgData.DataCfg_MazeMap[mapId];

            // Rows become the outer index and X, and layers the inner index and Y, so a cell is
            // always addressed as [row][layer].
            MapMaxLayer = map_data.MapMaxYLayer;
            MapMaxRow = map_data.MapMaxXRow;
            MapId = mapId;
            //初始行和层
            MazeArea[][] area_map = new MazeArea[MapMaxRow][];
            //初始化地图层配置
            string[] layer_areas = map_data.LayerAreas;
            // One pool of area ids per layer, parsed from '#'-separated config strings. Entries
            // are removed as cells take them, so each pool entry is placed at most once.
            List<List<int>> layer_area = new List<List<int>>();
            //初始化格子地图
            for (int i = 0; i < MapMaxLayer; i++)
            {
                layer_area.Add(new List<int>());
                string[] areas = layer_areas[i].Split('#');
                foreach (var item in areas)
                {
                    int id = int.Parse(item);
                    layer_area[i].Add(id);
                }
            }
            for (int i = 0; i < MapMaxRow; i++)
            {
                area_map[i] = new MazeArea[MapMaxLayer];
                for (int j = 0; j < MapMaxLayer; j++)
                {
                    // A layer listing more than one id gets a cell in every row. A layer listing
                    // exactly one id gets a cell only in row 0 and leaves its other rows null,
                    // which the later loops skip.
                    if (layer_area[j].Count != 1)
                    {
                        area_map[i][j] = new MazeArea();
                    }
                    else
                    {
                        if(i <= 0)
                        {
                            area_map[i][j] = new MazeArea();
                        }
                    }
                }
            }
            //初始化格子类型权重
            List<int> areaTypeWeight = new List<int>();
            // Carry-over bonus per area type, indexed by AreaType, so configured AreaType values
            // must lie in 0..9.
            for (int i = 0; i < 10; i++)
            {
                areaTypeWeight.Add(0);
            }
            //遍历行和层
            for (int j = 0; j < MapMaxLayer; j++)
            {
                //当前层权重
                List<int> weights = new List<int>();
                //遍历当前层的格子
                for (int c = 0; c < layer_area[j].Count; c++)
                {
                    var areaCfg = Game.C_CfgData.DataCfg_MazeArea[layer_area[j][c]];
                    // A candidate's weight is its own AreaWeight plus the bonus its type built up
                    // on earlier layers. The list is computed once per layer, so bonus changes
                    // made while filling this layer only take effect on later layers.
                    int w = areaCfg.AreaWeight + areaTypeWeight[areaCfg.AreaType];
                    weights.Add(w);

                }
                //遍历当前层
                for (int i = 0; i < MapMaxRow; i++)
                {
                    MazeArea mazeArea = area_map[i][j];
                    if (mazeArea != null)
                    {
                        //设置行和层
                        mazeArea.Tile.X = i;
                        mazeArea.Tile.Y = j;
                        //生产当前格子
                        int index = Game.C_RandSeed.RandUesSeedList(weights, layer_area[j]);
                        // The weighted draw returns a position in the layer pool, and the id there
                        // becomes the cell's area. The same position is then removed from both the
                        // pool and the weight list, so the two stay aligned for the next row.
                        mazeArea.AreaId = layer_area[j][index];
                        //杀掉当前层id随机池中的格子id
                        layer_area[j].RemoveAt(index);
                        //杀掉当前层权重池当前位置的格子id
                        weights.RemoveAt(index);
                        //初始化格子类型
                        mazeArea.AreaType = (MazeAreaType)Game.C_CfgData.DataCfg_MazeArea[mazeArea.AreaId].AreaType;
                        //当前格子数据
                        var areaCfg = Game.C_CfgData.DataCfg_MazeArea[mazeArea.AreaId];
                        //格子类型权重重置
                        areaTypeWeight[areaCfg.AreaType] = 0;
                        //如果当前格子是怪物配置队伍id
                        if (mazeArea.AreaType == MazeAreaType.Monster)
                        {
                            // The team is picked by reading Monster_Normal at the MonsterShow_Num
                            // counter and wrapping into Teams. For example, a value of 57 with
                            // three teams gives 57 % 3 = 0, so Teams[0]. The list and counter come
                            // from IniArrayMazeMap, which must have run first.
                            mazeArea.Team = areaCfg.Teams[Monster_Normal[CountNumMaze[Enum_CountNumMzae.MonsterShow_Num]] % areaCfg.Teams.Length];
                            CountNumMaze[Enum_CountNumMzae.MonsterShow_Num]++;
                        }
                        else if (mazeArea.AreaType == MazeAreaType.Elite)
                        {
                            // Elite and boss cells repeat the same draw with their own sequence
                            // and counter, so the three kinds never consume each other's values.
                            mazeArea.Team = areaCfg.Teams[Monster_Elite[CountNumMaze[Enum_CountNumMzae.EliteShow_Num]] % areaCfg.Teams.Length];
                            CountNumMaze[Enum_CountNumMzae.EliteShow_Num]++;
                        }
                        else if (mazeArea.AreaType == MazeAreaType.Boss)
                        {
                            mazeArea.Team = areaCfg.Teams[Monster_Boss[CountNumMaze[Enum_CountNumMzae.BossShow_Num]] % areaCfg.Teams.Length];
                            CountNumMaze[Enum_CountNumMzae.BossShow_Num]++;
                        }
                        // Only battle cells can carry a random treasure, and only when the hero
                        // level reaches the team's RandTreaLevel. Below that level no draw is made
                        // and RandTreaShow_Num stays put.
                        if (mazeArea.AreaType == MazeAreaType.Monster || mazeArea.AreaType == MazeAreaType.Elite || mazeArea.AreaType == MazeAreaType.Boss)
                        {
                            Cfg_Teams teams = Game.C_CfgData.DataCfg_Teams[mazeArea.Team];
                            if (Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel >= teams.RandTreaLevel)
                            {
                                mazeArea.RandTrea = teams.RandTrea[Rand_Trea[CountNumMaze[Enum_CountNumMzae.RandTreaShow_Num]] % teams.RandTrea.Length];
                                CountNumMaze[Enum_CountNumMzae.RandTreaShow_Num]++;
                            }
                        }
                        //如果是第一层，激活格子，不是第一层正常
                        if (j == 0)
                        {
                            // Only the first layer starts as Activate. Deeper cells stay Normal
                            // until FinishMazeArea activates them through OpenTileArea.
                            mazeArea.AreaState = MazeAreaState.Activate;
                        }
                        else
                        {
                            mazeArea.AreaState = MazeAreaState.Normal;
                        }
                        //如果不是最后一层，遍历下一层
                        if (j != MapMaxLayer - 1)
                        {
                            // Each cell links to every non-null cell of the next layer, so from
                            // any cell of layer j the player can reach any cell of layer j+1.
                            // Cells on the last layer get no links.
                            for (int c = 0; c < MapMaxRow; c++)
                            {
                                if (area_map[c][j + 1] != null)
                                {
                                    mazeArea.OpenTileArea.Add(new MazeTile(c, j + 1));
                                }
                            }
                        }

                    }
                }
                //检测层权重
                for (int c = 0; c < layer_area[j].Count; c++)
                {
                    var areaCfg = Game.C_CfgData.DataCfg_MazeArea[layer_area[j][c]];
                    // After the layer is filled, each id left in the pool adds its AddWeight to
                    // its type's bonus, and types picked on this layer were reset to 0 first.
                    // Example: two unpicked Elite ids with AddWeight 5 and 3 give every Elite
                    // candidate +8 on the next layer. The bonus keeps growing until an Elite is
                    // picked, which clears it before that layer's leftovers are added.
                    areaTypeWeight[areaCfg.AreaType] += areaCfg.AddWeight;

                }

            }

            // Replaces the default seven-entry array with the freshly built rows-by-layers map.
            Array_MazeArea = area_map;
        }
        #endregion
        /// <summary> 初始化随机数构造体 </summary>
        public void IniArrayMazeMap()
        {
            //根据种子生成 系列 随机数


            //随机配列

            //随机宝箱
            Rand_Trea = Game.C_RandSeed.RandomIniList(100);
            //随机小怪1
            Monster_Normal = Game.C_RandSeed.RandomIniList(100);
            //随机小怪2
            Monster_Elite = Game.C_RandSeed.RandomIniList(100);
            //随机boss
            Monster_Boss = Game.C_RandSeed.RandomIniList(100);
            //随机事件
            Maze_Even = Game.C_RandSeed.RandomIniList(100);
            //工作卡牌
            Maze_WorkCard = Game.C_RandSeed.RandomIniList(100);
            //随机卡牌
            Maze_Cards = Game.C_RandSeed.RandomIniList(500);
            //随机符石
            Maze_Treasure = Game.C_RandSeed.RandomIniList(100);
            //初始化 计数器
            CountNumMaze.Add(Enum_CountNumMzae.Monster_Num, 0);
            // Every counter starts at 0 and doubles as the read position in its sequence, so a
            // sequence's length caps how many draws its category can make. Dictionary.Add throws
            // on a key already present, so this method can only succeed once per instance.
            CountNumMaze.Add(Enum_CountNumMzae.Elite_Num, 0);
            CountNumMaze.Add(Enum_CountNumMzae.Boss_Num, 0);
            CountNumMaze.Add(Enum_CountNumMzae.Maze_Evens_Num, 0);
            CountNumMaze.Add(Enum_CountNumMzae.Maze_WorkCard_Num, 0);
            CountNumMaze.Add(Enum_CountNumMzae.Maze_Cards_Num, 0);
            CountNumMaze.Add(Enum_CountNumMzae.Maze_Treasure_Num, 0);
            CountNumMaze.Add(Enum_CountNumMzae.MonsterShow_Num, 0);
            CountNumMaze.Add(Enum_CountNumMzae.EliteShow_Num, 0);
            CountNumMaze.Add(Enum_CountNumMzae.BossShow_Num, 0);
            CountNumMaze.Add(Enum_CountNumMzae.RandTreaShow_Num, 0);
        }

        #region 进入区域关卡
        /// <summary>
        /// 完成迷宫区域，解锁周围格子，锁死列
        /// </summary>
        /// <param name="mazeTile"></param>
        public void FinishMazeArea(MazeTile mazeTile)
        {
            //增加完成区域类型计数
            Game.C_PlayerData.Hero.heroSaveData.m_FinishAreaCount[(int)Array_MazeArea[mazeTile.X][mazeTile.Y].AreaType]++;

            // Every cell of the finished layer is first set back to Normal, which deactivates the
            // sibling cells the player did not choose. The chosen cell is set to Finish only
            // afterwards, so this loop cannot overwrite it.
            for (int i = 0; i < MapMaxRow; i++)
            {
                if (Array_MazeArea[i][mazeTile.Y] != null)
                {
                    Array_MazeArea[i][mazeTile.Y].AreaState = MazeAreaState.Normal;
                }
            }
            //将当前格子状态转换为完成状态
            Array_MazeArea[mazeTile.X][mazeTile.Y].AreaState = MazeAreaState.Finish;
            // 激活当前格子的开放格子
            foreach (var item in Array_MazeArea[mazeTile.X][mazeTile.Y].OpenTileArea)
            {
                // Activates the next-layer cells linked in OpenTileArea. From IniMazeAreaMap these
                // are all cells of layer Y+1, and a last-layer cell has none.
                Array_MazeArea[item.X][item.Y].AreaState = MazeAreaState.Activate;
            }
            // Battle state ends with the area: the team is cleared, and NowLayer advances by one
            // for each finished cell.
            NowIntoTeam = 0;
            NowLayer++;
            // Reads NowIntoArea, which must be non-null here. Only battle cells are kept as the
            // award cell; any other type clears GetAwardArea.
            if (NowIntoArea.AreaType == MazeAreaType.Boss
               || NowIntoArea.AreaType == MazeAreaType.Elite
               || NowIntoArea.AreaType == MazeAreaType.Monster)
            {
                GetAwardArea = NowIntoArea;
            }
            else
            {
                GetAwardArea = null;
            }
        }
        #region 打怪
        /// <summary>
        /// 进入战斗格子
        /// </summary>
        public void IntoBattleArea(int mazeAreaId,int AreaTeam = 0)
        {
            //通过格子编号来找格子类型
            var cfg = Game.C_CfgData.DataCfg_MazeArea[mazeAreaId];
            //缓存编队
            int team = 0;
            if (cfg.AreaType == (int)MazeAreaType.Monster)//小怪战斗类型
            {
                // AreaTeam 0 means no team was given, so one is drawn from Monster_Normal using
                // the same counter IniMazeAreaMap advanced. A nonzero AreaTeam is taken as it is
                // and draws nothing.
                if(AreaTeam == 0)
                {
                    int index = Monster_Normal[CountNumMaze[Enum_CountNumMzae.MonsterShow_Num]];
                    team = cfg.Teams[index % cfg.Teams.Length];
                    CountNumMaze[Enum_CountNumMzae.MonsterShow_Num]++;
                }
                else
                {
                    team = AreaTeam;
                }
                // Monster_Num counts battles of this kind entered, whether the team was drawn or
                // passed in.
                CountNumMaze[Enum_CountNumMzae.Monster_Num]++;
            }
            // The elite and boss branches follow the same pattern with their own sequences and
            // counters. A non-battle area type matches no branch and leaves team at 0.
            if (cfg.AreaType == (int)MazeAreaType.Elite)//精英战斗类型
            {
                if (AreaTeam == 0)
                {
                    int index = Monster_Elite[CountNumMaze[Enum_CountNumMzae.EliteShow_Num]];
                    team = cfg.Teams[index % cfg.Teams.Length];
                    CountNumMaze[Enum_CountNumMzae.EliteShow_Num]++;
                }
                else
                {
                    team = AreaTeam;
                }
                CountNumMaze[Enum_CountNumMzae.Elite_Num]++;
            }
            if (cfg.AreaType == (int)MazeAreaType.Boss)//boss战斗类型
            {
                if (AreaTeam == 0)
                {
                    int index = Monster_Boss[CountNumMaze[Enum_CountNumMzae.BossShow_Num]];
                    team = cfg.Teams[index % cfg.Teams.Length];
                    CountNumMaze[Enum_CountNumMzae.BossShow_Num]++;
                }
                else
                {
                    team = AreaTeam;
                }
                CountNumMaze[Enum_CountNumMzae.Boss_Num]++;
            }
            //设置当前战斗队伍编号
            NowIntoTeam = team;
        }
        #endregion

        #region 竞技场
        /// <summary>
        /// 进入竞技场
        /// </summary>
        /// <param name="playerRankData">竞技场数据</param>
        public void IntoArena(PlayerRankData playerRankData)
        {
            // Arena entry stores the fixed value 999 in place of a drawn team and keeps the rank
            // data. FinishMazeArea later sets NowIntoTeam back to 0.
            NowIntoTeam = 999;
            NowArenaData = playerRankData;
        }
        #endregion

        #region  随机事件开放
        /// <summary>
        /// 进入随机事件格子
        /// </summary>
        public int IntoMazeEvenArea(MazeArea mazeArea)
        {
            int EvenId = 0;
            //当前配置格子
            Cfg_MazeArea cfg = Game.C_CfgData.DataCfg_MazeArea[mazeArea.AreaId];
            //通过格子配置，配置的随机事件
            var listEven = new List<int>();
            // Keeps the area's configured events whose Class is 0 or equals the hero's m_HeroId,
            // in config order.
            for (int i = 0; i < cfg.MazeEven.Length; i++)
            {
                if (Game.C_CfgData.DataCfg_MazeEven[cfg.MazeEven[i]].Class == 0 || Game.C_PlayerData.Hero.heroSaveData.m_HeroId == Game.C_CfgData.DataCfg_MazeEven[cfg.MazeEven[i]].Class)
                {
                    listEven.Add(cfg.MazeEven[i]);
                }
            }
            // Only Unknown areas draw an event. For other types the method returns 0 and the
            // Maze_Even counter is not advanced. For an Unknown area at least one event must pass
            // the filter, since the draw is taken modulo the filtered count.
            if (mazeArea.AreaType == MazeAreaType.Unknown)//事件类型
            {
                //取得事件随机数
                int index = Maze_Even[CountNumMaze[Enum_CountNumMzae.Maze_Evens_Num]];
                // Example: a sequence value of 23 with three matching events gives 23 % 3 = 2, the
                // third event.
                EvenId = listEven[index % listEven.Count];
                CountNumMaze[Enum_CountNumMzae.Maze_Evens_Num]++;
            }
               
            return EvenId;
        }
        #endregion


        #region 随机工作卡牌
        /// <summary>
        /// 拿6卡牌
        /// </summary>
        /// <returns></returns>
        public List<int> IntoMazeWorkArea()
        {
            //工作卡充有6张
            int num = 6;
            List<int> cards = new List<int>();
            // Setting 20002 supplies the work card ids. Six draws are taken from it with
            // replacement, so the same card can appear more than once.
            int[] workCards = Game.C_CfgData.DataCfg_Setting[20002].ValArray;
            for (int i = 0; i < num; i++)
            {
                //取得事件随机数
                int index = Maze_WorkCard[CountNumMaze[Enum_CountNumMzae.Maze_WorkCard_Num]];
                //加入卡牌数据
                cards.Add(workCards[index % workCards.Length]);
                // Each card advances Maze_WorkCard_Num by one, so one call uses six values of the
                // 100-entry sequence.
                CountNumMaze[Enum_CountNumMzae.Maze_WorkCard_Num]++;
            }
            return cards;
        }
        #endregion

        #region 地图区域奖励
        /// <summary>
        /// 获取区域奖励
        /// </summary>
        /// <param name="AreaId"></param>
        public AreaAwardData GetAreaAward(int AreaId, int CardNum, int TreaNum,bool Gold)
        {
            AreaAwardData areaAward = new AreaAwardData();
            //查看格子类型
            Cfg_MazeArea mazeArea = Game.C_CfgData.DataCfg_MazeArea[AreaId];
            // Only the first entry of CardsAward is tested, so a list starting with 0 turns off
            // card rewards for this area.
            if (mazeArea.CardsAward[0] != 0)//给卡牌类型格子，拿取对应范围的随机值
            {
                areaAward.Cards = new List<CardData>();
                //卡牌池
                List<int> cards_pool = new List<int>();
                //角色职业
                int class_hero = Game.C_CfgData.DataCfg_Hero[Game.C_PlayerData.Hero.heroSaveData.m_HeroId].Class;
                //遍历配置卡池
                for (int i = 0; i < mazeArea.CardsAward.Length; i++)
                {
                    //当前配置卡牌词条
                    var card_cfg = Game.C_CfgData.DataCfg_Card[mazeArea.CardsAward[i]];
                    // A card enters the pool when its Class is 0 or matches the hero's class from
                    // the hero config. A card with Lock 1 also needs its id in UnLockCard.
                    if (card_cfg.Class == 0 || class_hero == card_cfg.Class)
                    {
                        //默认锁，解锁卡牌顺序ID修正
                        if (card_cfg.Lock == 1)
                        {
                            //如果解锁列表有id，可以放入卡牌池
                            if (Game.C_PlayerData.Play.playSaveData.UnLockCard.Contains(mazeArea.CardsAward[i]))
                                cards_pool.Add(mazeArea.CardsAward[i]);
                        }
                        else
                        {
                            //随机卡牌池，默认解锁卡牌，顺序ID
                            cards_pool.Add(mazeArea.CardsAward[i]);
                        }
                    }
                }
                // Logs the card counter and the sequence value it points at. This read happens
                // even when the pool turns out empty.
                Debug.Log("Maze_Cards_Num" + CountNumMaze[Enum_CountNumMzae.Maze_Cards_Num] +
                     " num" + Maze_Cards[CountNumMaze[Enum_CountNumMzae.Maze_Cards_Num]]);
                if (cards_pool.Count != 0)
                {
                    // Cards are drawn without replacement. Pool [a,b,c,d] with value 10 gives 10 %
                    // 4 = 2, card c, leaving [a,b,d]; a next value of 7 gives 7 % 3 = 1, card b.
                    // The loop stops once the pool is empty, so fewer than CardNum cards can come
                    // back.
                    for (int i = 0; i < CardNum && cards_pool.Count > 0; i++)
                    {
                        int index = Maze_Cards[CountNumMaze[Enum_CountNumMzae.Maze_Cards_Num]];
                        int card_cfg_id = cards_pool[index % cards_pool.Count];
                        //抽完随机卡牌就移除，下次在随机就不是这张卡牌了
                        cards_pool.RemoveAt(index % cards_pool.Count);
                        //额外加入符卡牌
                        if (Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[(Enum_HeroMazeAtt)(Game.C_CfgData.DataCfg_Card[card_cfg_id].Type)] > 0)
                        {
                            //类型顺序修正
                            card_cfg_id += ConstPro.Card_Up_Change;
                        }
                        //创建卡牌存放
                        CardData card = new CardData();
                        // card_cfg_id may already carry the Card_Up_Change offset, which is added
                        // when the hero's maze attribute for the card's Type is above 0. The type
                        // lookup uses the id from before the offset.
                        card.CardCfgId = card_cfg_id;
                        // Post-increment hands this card the current m_CardCreatId and moves the
                        // stored value on, so each created card gets a new id.
                        card.CardId = Game.C_PlayerData.Hero.heroSaveData.m_CardCreatId++;
                        areaAward.Cards.Add(card);
                        // The counter moves once per card actually created. Maze_Cards holds 500
                        // values, more than any other sequence.
                        CountNumMaze[Enum_CountNumMzae.Maze_Cards_Num]++;
                    }
                }
                // CardAddHp is copied whenever the area gives cards, even if no card was drawn.
                areaAward.CardAddHp = Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.CardAddHp];
            }
            if (mazeArea.TreasureAward[0] != 0)//给符石类型格子，拿取对应范围的随机值
            {
                //随机符石
                areaAward.Treasure = new List<int>();
                for (int i = 0; i < TreaNum; i++)
                {
                    int index = Maze_Treasure[CountNumMaze[Enum_CountNumMzae.Maze_Treasure_Num]];
                    // The candidate list is rebuilt on every draw and excludes treasures already
                    // owned and ones already placed in this award, so one award never repeats a
                    // treasure id.
                    List<int> treas = NowTrea(mazeArea.TreasureAward,areaAward.Treasure);
                    // With 30 or more owned treasures, or no candidate left, the draw yields 999
                    // in place of a treasure id. The counter advances in either case.
                    if(Game.C_PlayerData.Trea.Dic_TreasureDeskData.Count < 30 && treas.Count >= 1)
                    {
                        //随机符石，从已经拥有的符石排除用，随机非拥有的符石
                        areaAward.Treasure.Add(treas[index % treas.Count]);
                    }
                    else
                    {
                        areaAward.Treasure.Add(999);
                    }
                    CountNumMaze[Enum_CountNumMzae.Maze_Treasure_Num]++;
                }
            }
            //格子给钱，但是要计算符石系统外的加成再给
            if (mazeArea.GoldAward[0] != 0 & Gold)
            {
                // Gold is rolled by RandUesSeed from GoldAward[0] and GoldAward[1], and the roll
                // is doubled below hero level 2. The single & evaluates both sides, which gives
                // the same result as && here.
                if (Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel >= 2)
                {
                    areaAward.Gold = Game.C_RandSeed.RandUesSeed(mazeArea.GoldAward[0], mazeArea.GoldAward[1]);
                }
                else
                {
                    areaAward.Gold = 2 * Game.C_RandSeed.RandUesSeed(mazeArea.GoldAward[0], mazeArea.GoldAward[1]);
                }
                //计算双倍金币概率
                int doubleChance = Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.DoubleGold];
                // Double gold is only flagged, not applied. With DoubleGold 30, the flag is set
                // when the RandUesSeed(0, 100) roll is below 30.
                if (doubleChance > 0)
                {
                    int chance = Game.C_RandSeed.RandUesSeed(0, 100);
                    if (doubleChance > chance)
                    {
                        areaAward.Double_Gold = true;
                    }
                }
            }
            if (mazeArea.Gold_R != 0)
            {
                // Copies the hero's current m_FightScore whenever the area config has a nonzero
                // Gold_R.
                areaAward.Gold_R = Game.C_PlayerData.Hero.heroSaveData.m_FightScore;
            }
            if (mazeArea.Gold_T > 0)
            {
                areaAward.Gold_T = mazeArea.Gold_T;
            }
            if (mazeArea.PetLevel != 0)
            {
                int petLevlChance = Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.PetLevelAdd];
                // PetFood is granted when PetLevel plus the hero's PetLevelAdd reaches the roll.
                // For example, PetLevel 20 with a bonus of 10 succeeds on rolls up to 30.
                if (mazeArea.PetLevel + petLevlChance >= Game.C_RandSeed.RandUesSeed(0, 100))
                {
                    areaAward.PetFood = 1;
                }
                // Any area with a nonzero PetLevel also advances both cooldown counters and
                // notifies the UI, whether or not pet food was granted.
                Game.C_PlayerData.Hero.heroSaveData.m_PetCoolDown++;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("PetUpData", 0));


                Game.C_PlayerData.Hero.heroSaveData.m_MzSkill_CoolDown++;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("MzSkUpData", 0));
            }
            if (mazeArea.HpAward != 0)//给生命奖励
            {
                // The HP award is doubled below hero level 1.
                if (Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel >= 1)
                {
                    areaAward.HP = mazeArea.HpAward;
                }
                else
                {
                    areaAward.HP = 2 * mazeArea.HpAward;
                }
                //计算双倍生命概率
                int doubleChance = Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.DoubleHealth];
                if (doubleChance > 0)
                {
                    int chance = Game.C_RandSeed.RandUesSeed(0, 100);
                    if (doubleChance > chance)
                    {
                        areaAward.Double_HP = true;
                    }

                }
                // An HpAward of -1 is forced back to -1 here, so level doubling cannot turn it
                // into -2. Double_HP may still be set.
                if(mazeArea.HpAward == -1)
                    areaAward.HP = -1;
            }
            // Reward kinds the area config does not enable are left unassigned in the returned
            // object.
            return areaAward;
        }

        /// <summary>
        /// 当前能取得的符石id
        /// </summary>
        /// <param name="TryTrea"></param>
        /// <returns></returns>
        List<int> NowTrea(int[] TryTrea,List<int>seletTrea)
        {
            //当前能用的符石的池子
            List<int> Can_Trea = new List<int>(); 
            // A treasure id qualifies when it is not in the owned dictionary, is unlocked (Lock
            // not 1, or listed in UnLockTrea), has Class 0 or equal to the hero's m_HeroId, and is
            // not already in seletTrea. A null seletTrea skips that last check.
            for (int i = 0; i < TryTrea.Length; i++)
            {
                //如果当前id不在已有符石中
                if (!Game.C_PlayerData.Trea.Dic_TreasureDeskData.ContainsKey(TryTrea[i]))
                {
                    //剔除掉锁定未解锁的
                    if (Game.C_CfgData.DataCfg_Treasure[TryTrea[i]].Lock != 1 || Game.C_PlayerData.Play.playSaveData.UnLockTrea.Contains(TryTrea[i]))
                    {
                        //剔除掉非职业匹配的
                        if (Game.C_CfgData.DataCfg_Treasure[TryTrea[i]].Class == 0 || Game.C_PlayerData.Hero.heroSaveData.m_HeroId == Game.C_CfgData.DataCfg_Treasure[TryTrea[i]].Class)
                        {
                            //排除已经提前选择的符石
                            if (seletTrea == null || !seletTrea.Contains(TryTrea[i]))
                            {
                                Can_Trea.Add(TryTrea[i]);
                            }
                        }
                    }
                }
            }
            // The result keeps the order of TryTrea and may be empty.
            return Can_Trea;
        }
        #endregion
        #endregion
    }
}
