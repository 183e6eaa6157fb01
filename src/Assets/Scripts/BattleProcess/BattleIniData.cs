/*
 * Builds what a battle needs before it starts: spawn entries for both walls, pets and troop lists,
 * and the starting decks and attributes written into Game.C_TempData.Battle. In that data
 * List_Player[1] is the player's side (Carp 1) and List_Player[0] the opponent (Carp -1).
 * IniBattleData fills the opponent from the team config chosen by the maze's NowIntoTeam.
 * IniArenaData fills it from the stored arena opponent record. Both methods write into the shared
 * player entries with Dictionary.Add and List.Add, so those entries must start empty for each
 * battle or Add throws on repeated attribute keys.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    public class BattleIniData
    {


        /// <summary>
        /// All six spawn entries are created up front, and the branches below fill only the ones
        /// that apply. A side with no pet keeps a default entry whose UnitId_Cfg is 0.
        /// </summary>
        public UnitIniData WallHp_Player = new UnitIniData();
        public UnitIniData Pet_Player = new UnitIniData();
        public UnitIniData Talent_Pet_Player = new UnitIniData();
        public UnitIniData Pet_Monster = new UnitIniData();
        public UnitIniData Talent_Pet_Monster = new UnitIniData();
        public UnitIniData WallHp_Monster = new UnitIniData();

        public int BattleId;


        public List<UnitIniData> Teams_Player;
        public List<UnitIniData> Teams_Monster;
        public void IniBattleData()
        {
            BattleId = Game.C_PlayerData.Maze.mazeMapData.NowIntoTeam;

            Teams_Player = new List<UnitIniData>();
            Teams_Monster = new List<UnitIniData>();

            // Troop slots are laid out in columns of 11. The slot index divided by 11 picks the
            // column, and the remainder picks a row spaced half a unit apart.
            int xCount = 11;
            float wallLine = 4.5f;//出生线


            Cfg_Teams _team = Game.C_CfgData.DataCfg_Teams[BattleId];

            //我方
            for (int i = 0; i < _team.Player.Length; i++)
            {
                // Empty (0) slots are skipped but still use up their index, so the remaining
                // troops keep fixed positions.
                if (_team.Player[i] == 0)
                {
                    continue;
                }
                UnitIniData data = new UnitIniData();
                data.UnitId_Cfg = _team.Player[i];
                // Worked: slot 0 spawns at (6,0,2), slot 10 at (6,0,7), and slot 11 starts the
                // next column at (7,0,2). Each troop then marches along its own lane to x 20.
                data.pos = new Vector3(i / xCount + 5 + 1, 0, i % xCount / 2f + 2);
                data.Carp = 1;
                data.moveTargetPos.Add(new Vector3(20, 0, data.pos.z));
                Teams_Player.Add(data);
            }

            WallHp_Player.UnitSpawnType = Enum_UnitSpawnType.Hero;
            WallHp_Player.UnitId_Cfg = Game.C_PlayerData.Hero.heroSaveData.m_HeroWallId;
            WallHp_Player.Carp = 1;
            WallHp_Player.UnitBattle = Enum_UnitBattle.Attack;
            WallHp_Player.AddHp = Game.C_PlayerData.Hero.heroSaveData.m_HeroHp;
            WallHp_Player.AddHpMax = Game.C_PlayerData.Hero.heroSaveData.m_HeroHpMax;
            WallHp_Player.pos = new Vector3(5, 0, wallLine);


            int pet_id = Game.C_PlayerData.Hero.heroSaveData.m_PetId;
            if (pet_id != 0)//宠物
            {
                // The pet joins only when its counter has reached the config CoolDown plus the
                // maze PetCoolDown bonus. With CoolDown 3 and a bonus of 1, m_PetCoolDown must be
                // at least 4.
                if (Game.C_PlayerData.Hero.heroSaveData.m_PetCoolDown >= Game.C_CfgData.DataCfg_Pets[pet_id].CoolDown + Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.PetCoolDown])
                {
                    Game.C_TempData.Battle.List_Player[1].M_Pet = pet_id;
                    Game.C_TempData.Battle.List_Player[1].M_PetLevel = Game.C_PlayerData.Hero.heroSaveData.m_PetLevel;

                    Pet_Player.UnitSpawnType = Enum_UnitSpawnType.Unit;
                    Pet_Player.UnitBattle = Enum_UnitBattle.Normal;
                    Pet_Player.UnitId_Cfg = Game.C_CfgData.DataCfg_Pets[pet_id].ShowEntity;
                    Pet_Player.Carp = 1;
                    Pet_Player.pos = new Vector3(7, 0, 8);
                }
            }

            int talent_pet_id = Game.C_PlayerData.Hero.heroSaveData.m_Talent_PetId;
            if (talent_pet_id != 0)//天赋宠物
            {
                Game.C_TempData.Battle.List_Player[1].M_Talent_Pet = talent_pet_id;
                Talent_Pet_Player.UnitSpawnType = Enum_UnitSpawnType.Unit;
                Talent_Pet_Player.UnitBattle = Enum_UnitBattle.Normal;
                Talent_Pet_Player.UnitId_Cfg = Game.C_CfgData.DataCfg_Pets[talent_pet_id].ShowEntity;
                Talent_Pet_Player.Carp = 1;
                Talent_Pet_Player.pos = new Vector3(10, 0, 8);
            }


            Game.C_TempData.Battle.List_Player[1].M_Class = Game.C_CfgData.DataCfg_Hero[Game.C_PlayerData.Hero.heroSaveData.m_HeroId].Class;
            Game.C_TempData.Battle.List_Player[1].M_BaseCard = Game.C_PlayerData.Hero.heroSaveData.m_BaseCard;

            // Copies the hero's battle attributes; Dictionary.Add throws if a key is already
            // present.
            foreach (var item in Game.C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt)
            {
                Game.C_TempData.Battle.List_Player[1].M_Dic_AttBatle.Add(item.Key, item.Value);
            }


            //us card
            List<BattleCardIniData> list_first = new List<BattleCardIniData>();
            // Cards flagged Frist 1 are held back so that the shuffle below cannot bury them.
            foreach (var item in Game.C_PlayerData.Desk.Dic_CardsDeskData)
            {
                BattleCardIniData _cardata = new BattleCardIniData();
                _cardata.CfgId = item.Value.CardCfgId;
                _cardata.Type = Game.C_CfgData.DataCfg_Card[_cardata.CfgId].Type;
                _cardata.Carp = 1;
                _cardata.Frist = item.Value.Frist;
                _cardata.Bless = item.Value.Bless;

                if (item.Value.Frist == 1)
                {
                    list_first.Add(_cardata);
                }
                else
                {
                    Game.C_TempData.Battle.List_Player[1].M_List_Cards_Desk.Add(_cardata);
                }

            }

            Game.C_TempData.Battle.List_Player[1].M_List_Cards_Desk = Game.C_RandSeed.RandomNoSeedList<BattleCardIniData>(Game.C_TempData.Battle.List_Player[1].M_List_Cards_Desk);//洗牌

            for (int i = 0; i < list_first.Count; i++)
            {
                // Inserting each held card at index 0 puts them on top in reverse order. Held
                // cards [A, B] give a desk starting B, A, then the shuffled rest.
                Game.C_TempData.Battle.List_Player[1].M_List_Cards_Desk.Insert(0, list_first[i]);
            }


            //怪物
            for (int i = 0; i < _team.Monster.Length; i++)
            {
                if (_team.Monster[i] == 0)
                {
                    continue;
                }
                UnitIniData data = new UnitIniData();
                data.UnitId_Cfg = _team.Monster[i];
                // Mirror of the player layout: slot 0 is at (20,0,7), slot 10 at (20,0,2) and slot
                // 11 at (19,0,7), all marching toward x 6.
                data.pos = new Vector3(21 - i / xCount - 1, 0, 7 - i % xCount / 2f);
                data.Carp = -1;
                data.moveTargetPos.Add(new Vector3(6, 0, data.pos.z));
                Teams_Monster.Add(data);
            }

            // Extra monsters use the same slot formula, so Monster_Ex[i] lands on the same spot as
            // Monster[i].
            if (Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel >= _team.MonsterLevel)
            {
                for (int i = 0; i < _team.Monster_Ex.Length; i++)
                {
                    if (_team.Monster_Ex[i] == 0)
                    {
                        continue;
                    }
                    UnitIniData data = new UnitIniData();
                    data.UnitId_Cfg = _team.Monster_Ex[i];
                    data.pos = new Vector3(21 - i / xCount - 1, 0, 7 - i % xCount / 2f);
                    data.Carp = -1;
                    data.moveTargetPos.Add(new Vector3(6, 0, data.pos.z));//行进目的地
                    Teams_Monster.Add(data);
                }
            }


            Game.C_TempData.Battle.List_Player[0].M_Class = _team.Class;
            // The opponent's base card switches to BaseCardUp once the hero's game level reaches
            // BaseCardLevel.
            if (Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel >= _team.BaseCardLevel)
            {
                Game.C_TempData.Battle.List_Player[0].M_BaseCard = _team.BaseCardUp;
            }
            else
            {
                Game.C_TempData.Battle.List_Player[0].M_BaseCard = _team.BaseCard;
            }
            // The loop is inclusive, so it fills Battle_Hero_AttMax + 1 attribute keys with 0.
            for (int i = 0; i <= ConstPro.Battle_Hero_AttMax; i++)
            {
                Game.C_TempData.Battle.List_Player[0].M_Dic_AttBatle.Add((Enum_HeroBattleAtt)i, 0);
            }

            //墙id
            WallHp_Monster.UnitSpawnType = Enum_UnitSpawnType.Hero;
            WallHp_Monster.UnitId_Cfg = _team.WallId;
            WallHp_Monster.Carp = -1;
            // Opponent wall HP comes from the map config, indexed by the current layer. The max is
            // set to the same value, so the wall starts full.
            WallHp_Monster.AddHp = Game.C_CfgData.DataCfg_MazeMap[Game.C_PlayerData.Maze.mazeMapData.MapId].MonterHp[Game.C_PlayerData.Maze.mazeMapData.NowLayer];//怪物墙给值
            WallHp_Monster.AddHpMax = WallHp_Monster.AddHp;
            WallHp_Monster.UnitBattle = Enum_UnitBattle.Attack;
            WallHp_Monster.pos = new Vector3(21f, 0, wallLine);



            // The team's Pet array holds the pet id at index 0 and its level at index 1.
            if (_team.Pet[0] != 0)//宠物
            {
                int pet_id_monster = _team.Pet[0];
                if (pet_id_monster != 0)
                {
                    Game.C_TempData.Battle.List_Player[0].M_Pet = pet_id_monster;
                    Game.C_TempData.Battle.List_Player[0].M_PetLevel = _team.Pet[1];

                    Pet_Monster.UnitSpawnType = Enum_UnitSpawnType.Unit;
                    Pet_Monster.UnitBattle = Enum_UnitBattle.Normal;
                    Pet_Monster.UnitId_Cfg = Game.C_CfgData.DataCfg_Pets[pet_id_monster].ShowEntity;
                    Pet_Monster.Carp = -1;
                    Pet_Monster.pos = new Vector3(19, 0, 8);
                }
            }



            // Per-team layer thresholds decide which scroll sets join the opponent deck: Scroll_1
            // always, Scroll_2 when NowLayer exceeds maxLayer1, and Scroll_3 when it exceeds
            // maxLayer2. For BattleId 2 at layer 6, Scroll_1 and Scroll_2 are added but not
            // Scroll_3.
            int maxLayer1;
            int maxLayer2;
            switch (BattleId)
            {
                case 1:
                    maxLayer1 = 3;
                    maxLayer2 = 6;
                    break;
                case 2:
                    maxLayer1 = 5;
                    maxLayer2 = 10;
                    break;
                default:
                    maxLayer1 = 4;
                    maxLayer2 = 9;
                    break;
            }
            for (int i = 0; i < _team.Scroll_1.Length; i++)
            {
                if (_team.Scroll_1[i] != 0)
                {
                    BattleCardIniData _Data = new BattleCardIniData();
                    _Data.CfgId = _team.Scroll_1[i];
                    _Data.Carp = -1;
                    _Data.Type = Game.C_CfgData.DataCfg_Card[_Data.CfgId].Type;
                    Game.C_TempData.Battle.List_Player[0].M_List_Cards_Desk.Add(_Data);
                }
            }
            if (Game.C_PlayerData.Maze.mazeMapData.NowLayer > maxLayer1)
            {
                for (int i = 0; i < _team.Scroll_2.Length; i++)
                {
                    if (_team.Scroll_2[i] != 0)
                    {
                        BattleCardIniData _Data = new BattleCardIniData();
                        _Data.CfgId = _team.Scroll_2[i];
                        _Data.Carp = -1;
                        _Data.Type = Game.C_CfgData.DataCfg_Card[_Data.CfgId].Type;
                        Game.C_TempData.Battle.List_Player[0].M_List_Cards_Desk.Add(_Data);
                    }
                }
            }

            if (Game.C_PlayerData.Maze.mazeMapData.NowLayer > maxLayer2)
            {
                for (int i = 0; i < _team.Scroll_3.Length; i++)
                {
                    if (_team.Scroll_3[i] != 0)
                    {
                        BattleCardIniData _Data = new BattleCardIniData();
                        _Data.CfgId = _team.Scroll_3[i];
                        _Data.Carp = -1;
                        _Data.Type = Game.C_CfgData.DataCfg_Card[_Data.CfgId].Type;
                        Game.C_TempData.Battle.List_Player[0].M_List_Cards_Desk.Add(_Data);
                    }
                }
            }
            // The opponent deck holds no held-back first cards, so shuffling it is the last step.
            Game.C_TempData.Battle.List_Player[0].M_List_Cards_Desk = Game.C_RandSeed.RandomNoSeedList<BattleCardIniData>(Game.C_TempData.Battle.List_Player[0].M_List_Cards_Desk);//洗牌
        }

        public void IniArenaData()
        {
            BattleId = Game.C_PlayerData.Maze.mazeMapData.NowIntoTeam;

            Teams_Player = new List<UnitIniData>();
            Teams_Monster = new List<UnitIniData>();

            float wallLine = 4.5f;//出生线


            Cfg_Teams _team = Game.C_CfgData.DataCfg_Teams[BattleId];

            // The hero's stored game level sets the arena wall cap at 3000 plus 500 per level.
            // Level 2 gives a max of 4000, and current HP is the hero's HP capped at 4000.
            int store = Game.C_PlayerData.Play.playSaveData.HeroGameLevel[Game.C_PlayerData.Hero.heroSaveData.m_HeroId];

            //主角
            WallHp_Player.UnitSpawnType = Enum_UnitSpawnType.Hero;
            WallHp_Player.UnitBattle = Enum_UnitBattle.Normal;
            WallHp_Player.UnitId_Cfg = Game.C_PlayerData.Hero.heroSaveData.m_HeroWallId;
            WallHp_Player.Carp = 1;
            // This later assignment leaves the wall in the Attack state.
            WallHp_Player.UnitBattle = Enum_UnitBattle.Attack;
            WallHp_Player.AddHp = Mathf.Min(Game.C_PlayerData.Hero.heroSaveData.m_HeroHp, 3000 + store * 500);
            WallHp_Player.AddHpMax = 3000 + store * 500;
            WallHp_Player.pos = new Vector3(5, 0, wallLine);


            // Unlike the maze battle, the player's battle attributes start at 0 here instead of
            // being copied from the hero.
            for (int i = 0; i <= ConstPro.Battle_Hero_AttMax; i++)
            {
                Game.C_TempData.Battle.List_Player[1].M_Dic_AttBatle.Add((Enum_HeroBattleAtt)i, 0);
            }

            int pet_id = Game.C_PlayerData.Hero.heroSaveData.m_PetId;
            if (pet_id != 0)//宠物
            {
                if (Game.C_PlayerData.Hero.heroSaveData.m_PetCoolDown >= Game.C_CfgData.DataCfg_Pets[pet_id].CoolDown + Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.PetCoolDown])
                {
                    Game.C_TempData.Battle.List_Player[1].M_Pet = pet_id;
                    Game.C_TempData.Battle.List_Player[1].M_PetLevel = Game.C_PlayerData.Hero.heroSaveData.m_PetLevel;

                    Pet_Player.UnitSpawnType = Enum_UnitSpawnType.Unit;
                    Pet_Player.UnitBattle = Enum_UnitBattle.Normal;
                    Pet_Player.UnitId_Cfg = Game.C_CfgData.DataCfg_Pets[pet_id].ShowEntity;
                    Pet_Player.Carp = 1;
                    Pet_Player.pos = new Vector3(7, 0, 8);
                }
            }


            int talent_pet_id = Game.C_PlayerData.Hero.heroSaveData.m_Talent_PetId;
            if (talent_pet_id != 0)//天赋宠物
            {
                Game.C_TempData.Battle.List_Player[1].M_Talent_Pet = talent_pet_id;
                Talent_Pet_Player.UnitSpawnType = Enum_UnitSpawnType.Unit;
                Talent_Pet_Player.UnitBattle = Enum_UnitBattle.Normal;
                Talent_Pet_Player.UnitId_Cfg = Game.C_CfgData.DataCfg_Pets[talent_pet_id].ShowEntity;
                Talent_Pet_Player.Carp = 1;
                Talent_Pet_Player.pos = new Vector3(10, 0, 8);
            }

            Game.C_TempData.Battle.List_Player[1].M_Class = Game.C_CfgData.DataCfg_Hero[Game.C_PlayerData.Hero.heroSaveData.m_HeroId].Class;
            Game.C_TempData.Battle.List_Player[1].M_BaseCard = Game.C_PlayerData.Hero.heroSaveData.m_BaseCard;



            List<BattleCardIniData> list_first = new List<BattleCardIniData>();
            foreach (var item in Game.C_PlayerData.Desk.Dic_CardsDeskData)
            {
                BattleCardIniData _cardata = new BattleCardIniData();
                _cardata.CfgId = item.Value.CardCfgId;
                _cardata.Type = Game.C_CfgData.DataCfg_Card[_cardata.CfgId].Type;
                _cardata.Carp = 1;
                _cardata.Frist = item.Value.Frist;
                _cardata.Bless = item.Value.Bless;

                if (item.Value.Frist == 1)
                {
                    list_first.Add(_cardata);
                }
                else
                {
                    Game.C_TempData.Battle.List_Player[1].M_List_Cards_Desk.Add(_cardata);
                }

            }

            // Uses RandomList where IniBattleData uses RandomNoSeedList; the held first cards are
            // then put on top as before.
            Game.C_TempData.Battle.List_Player[1].M_List_Cards_Desk = Game.C_RandSeed.RandomList<BattleCardIniData>(Game.C_TempData.Battle.List_Player[1].M_List_Cards_Desk);//洗牌

            for (int i = 0; i < list_first.Count; i++)
            {
                Game.C_TempData.Battle.List_Player[1].M_List_Cards_Desk.Insert(0, list_first[i]);
            }

            // The arena opponent record: wincount is the hero config key for wall and class.
            // cards[0] is the base card, cards[1] scales wall HP, and cards[2] and cards[3] are
            // the pet id and level.
            PlayerRankData data = Game.C_PlayerData.Maze.mazeMapData.NowArenaData;

            //对手
            WallHp_Monster.UnitSpawnType = Enum_UnitSpawnType.Hero;
            WallHp_Monster.UnitBattle = Enum_UnitBattle.Normal;
            WallHp_Monster.UnitId_Cfg = Game.C_CfgData.DataCfg_Hero[data.wincount].WallId;
            WallHp_Monster.Carp = -1;
            WallHp_Monster.UnitBattle = Enum_UnitBattle.Attack;
            // Worked: cards[1] of 4 gives 3000 + 4 * 500 = 5000 for both current and max HP.
            WallHp_Monster.AddHp = 3000 + data.cards[1] * 500;
            WallHp_Monster.AddHpMax = 3000 + data.cards[1] * 500;
            WallHp_Monster.pos = new Vector3(21f, 0, wallLine);


            for (int i = 0; i <= ConstPro.Battle_Hero_AttMax; i++)
            {
                Game.C_TempData.Battle.List_Player[0].M_Dic_AttBatle.Add((Enum_HeroBattleAtt)i, 0);
            }

            // The pet is read only when cards has more than 4 entries, the id is nonzero and the
            // id exists in the pet config.
            if (data.cards.Length > 4 && data.cards[2] != 0)
            {
                int pet_id_monster = data.cards[2];
                if (pet_id_monster != 0)
                {
                    if (Game.C_CfgData.DataCfg_Pets.ContainsKey(pet_id_monster))
                    {
                        Game.C_TempData.Battle.List_Player[0].M_Pet = pet_id_monster;
                        Game.C_TempData.Battle.List_Player[0].M_PetLevel = data.cards[3];

                        Pet_Monster.UnitSpawnType = Enum_UnitSpawnType.Unit;
                        Pet_Monster.UnitBattle = Enum_UnitBattle.Normal;
                        Pet_Monster.UnitId_Cfg = Game.C_CfgData.DataCfg_Pets[pet_id_monster].ShowEntity;
                        Pet_Monster.Carp = -1;
                        Pet_Monster.pos = new Vector3(19, 0, 8);
                    }
                }
            }
            Game.C_TempData.Battle.List_Player[0].M_Class = Game.C_CfgData.DataCfg_Hero[data.wincount].Class;

           


            Game.C_TempData.Battle.List_Player[0].M_BaseCard = data.cards[0];

            List<BattleCardIniData> list_first_Monster = new List<BattleCardIniData>();

            Dictionary<int,CardData> dic_cards = new Dictionary<int, CardData>();
            // The opponent deck is stored as JSON in custom. When custom is empty the dictionary
            // stays empty and no cards are added.
            if (data.custom != "")
            {
                dic_cards = JsonConvert.DeserializeObject<Dictionary<int,CardData>>(data.custom);
            }
            foreach (var item in dic_cards)
            {
                // Cards whose config id is missing from DataCfg_Card are dropped instead of being
                // looked up.
                if (Game.C_CfgData.DataCfg_Card.ContainsKey(item.Value.CardCfgId))
                {
                    BattleCardIniData _cardata = new BattleCardIniData();
                    _cardata.CfgId = item.Value.CardCfgId;
                    _cardata.Type = Game.C_CfgData.DataCfg_Card[_cardata.CfgId].Type;
                    _cardata.Carp = -1;
                    _cardata.Frist = item.Value.Frist;
                    _cardata.Bless = item.Value.Bless;

                    if (item.Value.Frist == 1)
                    {
                        list_first_Monster.Add(_cardata);
                    }
                    else
                    {
                        Game.C_TempData.Battle.List_Player[0].M_List_Cards_Desk.Add(_cardata);
                    }

                }
            }

            Game.C_TempData.Battle.List_Player[0].M_List_Cards_Desk = Game.C_RandSeed.RandomList<BattleCardIniData>(Game.C_TempData.Battle.List_Player[0].M_List_Cards_Desk);//洗牌

            for (int i = 0; i < list_first_Monster.Count; i++)
            {
                // Held-back opponent first cards go on top in reverse order, as on the player's
                // side.
                Game.C_TempData.Battle.List_Player[0].M_List_Cards_Desk.Insert(0, list_first_Monster[i]);
            }
        }

    }
}
