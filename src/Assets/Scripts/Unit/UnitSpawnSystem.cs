/*
 * Each update, this system turns queued spawn requests into configured battle objects. Every
 * spawner's UnitSpawnData.List_UnitSpawn is drained: each request looks up its Cfg_Entity row,
 * takes the next id from the spawner's Uid counter, and instantiates a prefab chosen by spawn
 * type. The object is placed under the battle root, and ShowEntityUnit then attaches data
 * components whose presence and values come from config fields. Config sub-entities, plus an
 * optional extra one on the request, become child skill objects that share the parent's id. Player
 * battle attributes in Game.C_TempData.Battle.List_Player are read for bonuses, and EntityBase
 * also adds to them.
 */
using Unity.Entities;
using UnityEngine;
using System.Collections.Generic;

namespace WELRINOR
{
    /// <summary>
    /// The attributes order this system ahead of TriggerSystem and AiPlaySystem, so objects spawned
    /// here already exist when those systems run in the same update.
    /// </summary>
    [UpdateBefore(typeof(TriggerSystem))]
    [UpdateBefore(typeof(AiPlaySystem))]
    public class UnitSpawnSystem : ComponentSystem
    {
        /// <summary>
        /// Injection group for GetEntities: each matched entity exposes its UnitSpawnData, which
        /// holds the request queue, id counter, prefab arrays and UI templates used below.
        /// </summary>
        private struct Components
        {
            public UnitSpawnData unitSpawnData;
        }
        /// <summary>
        /// Returns early while there is no battle temp data or the battle is paused. The queue is
        /// not cleared in that case, so pending requests are spawned after unpausing.
        /// </summary>
        protected override void OnUpdate()
        {
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause)
            {
                return;
            }
            foreach (Components entity in GetEntities<Components>())
            {
                // A spawner with an empty queue is skipped, so its list is not cleared that
                // update.
                if (entity.unitSpawnData.List_UnitSpawn.Count != 0)
                {
                    foreach (UnitIniData item in entity.unitSpawnData.List_UnitSpawn)
                    {
                        Transform _SpawnEntity = null;
                        // Logging does not skip the request: the lookup on the next line still
                        // runs with the same id.
                        if (!Game.C_CfgData.DataCfg_Entity.ContainsKey(item.UnitId_Cfg))
                        {
                            Debug.LogError("配置实体ID 没有找到" + item.UnitId_Cfg);
                        }
                        Cfg_Entity cfg_Entity = Game.C_CfgData.DataCfg_Entity[item.UnitId_Cfg];
                        // Post-increment hands out the current counter value and advances it. For
                        // example, Uid 7 gives UnitId 7 and leaves 8 for the next request. Every
                        // sub-entity spawned for this request reuses this id.
                        int UnitId = entity.unitSpawnData.Uid++;
                        // For Unit-type configs only, a BattleEven message announces the new unit
                        // before it is instantiated. It carries side, id, config id, type, class
                        // and a card payload whose UId equals the new id.
                        if (cfg_Entity.Type == (int)Enum_UnitType.Unit)
                        {
                            EvenData args = new EvenData(5);
                            args._Carp = item.Carp;
                            args._UnitId = UnitId;
                            args._CfgId = item.UnitId_Cfg;
                            args._UnitType = (Enum_UnitType)cfg_Entity.Type;
                            args._UnitClass = cfg_Entity.Class;
                            args._CardIniData = new BattleCardIniData();
                            args._CardIniData.UId = UnitId;
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven, new KeyValuesUpdate("BattleEven", args));
                        }
                        // Prefab is an index into the array that matches the spawn type. A type
                        // matching no case leaves _SpawnEntity null.
                        switch (item.UnitSpawnType)
                        {
                            case Enum_UnitSpawnType.Unit:
                                _SpawnEntity = GameObject.Instantiate(entity.unitSpawnData.m_Units[cfg_Entity.Prefab]);
                                break;
                            case Enum_UnitSpawnType.Skill:
                                _SpawnEntity = GameObject.Instantiate(entity.unitSpawnData.m_Skills[cfg_Entity.Prefab]);
                                break;
                            case Enum_UnitSpawnType.Bullet:
                                _SpawnEntity = GameObject.Instantiate(entity.unitSpawnData.m_Bullets[cfg_Entity.Prefab]);
                                // The sound name is built from the prefab index, e.g. Prefab 3
                                // gives "Battle_3_Bullet".
                                Game.C_Audio.PlaySound("Battle_" + cfg_Entity.Prefab + "_Bullet");
                                break;
                            // A hero reuses a unit prefab. Its BoxCollider becomes a trigger 6
                            // wide on X and raised 0.5. A wall from m_Walls, chosen by Class
                            // rather than Prefab, is attached as a child.
                            case Enum_UnitSpawnType.Hero:
                                _SpawnEntity = GameObject.Instantiate(entity.unitSpawnData.m_Units[cfg_Entity.Prefab]);
                                _SpawnEntity.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
                                _SpawnEntity.GetComponent<BoxCollider>().size = new Vector3(6, 1, 1);
                                _SpawnEntity.GetComponent<BoxCollider>().isTrigger = true;
                                GameObject.Instantiate(entity.unitSpawnData.m_Walls[cfg_Entity.Class]).SetParent(_SpawnEntity);
                                break;
                        }
                        // Parenting must come before ShowEntityUnit, because EntityTransform may
                        // set localPosition, which is then measured from m_BattleTra.
                        _SpawnEntity.SetParent(entity.unitSpawnData.m_BattleTra);
                        ShowEntityUnit(item, entity, _SpawnEntity, UnitId);
                        // Zero entries in SubEntity are empty slots and are dropped. The request's
                        // AddUnitSub is appended only for Unit-type configs.
                        List<int> cfgList = new List<int>();
                        for (int i = 0; i < cfg_Entity.SubEntity.Length; i++)
                        {
                            if (cfg_Entity.SubEntity[i] != 0 )
                            {
                                cfgList.Add(cfg_Entity.SubEntity[i]);
                            }
                        }
                        if(cfg_Entity.Type == (int)Enum_UnitType.Unit && item.AddUnitSub != 0)
                        {
                            cfgList.Add(item.AddUnitSub);
                        }
                        for (int d = 0; d < cfgList.Count; d++)
                        {
                            // Every sub-entity is built from m_Skills[0], whatever its own config
                            // Prefab says, and is parented to the main object.
                            Transform SubSpawnEntity = GameObject.Instantiate(entity.unitSpawnData.m_Skills[0]);
                            SubSpawnEntity.SetParent(_SpawnEntity);
                            UnitIniData subItem = new UnitIniData();
                            subItem.UnitId_Cfg = cfgList[d];
                            subItem.UnitSpawnType = Enum_UnitSpawnType.Skill;
                            subItem.UnitBattle = Enum_UnitBattle.Attack;
                            subItem.Carp = item.Carp;
                            // World false makes the sub-entity's pos a local offset from the
                            // parent. NoTargetAttack lets it attack without a target.
                            subItem.World = false;
                            subItem.NoTargetAttack = true;

                            // The parent's UnitId is passed on, so id-based target and trigger
                            // filters (own id required or excluded) treat the sub-entity as its
                            // parent.
                            ShowEntityUnit(subItem, entity, SubSpawnEntity, UnitId);
                        }
                    }
                    // Clearing happens only after the whole list has been iterated; removing items
                    // inside the foreach would invalidate the enumerator.
                    entity.unitSpawnData.List_UnitSpawn.Clear();
                }
            }
        }

        /// <summary>
        /// Builds an entity's data from its config. A config id of 0 returns at once, so that
        /// object gets no components and no GameObjectEntity. Transform comes first, because SetPet
        /// in EntityBase adds yaw on top of it. EntityBase also comes before EntityAttack and
        /// EntityUnderFire, so attribute bonuses it writes to the player already count toward this
        /// entity's own damage and HP. GameObjectEntity is added last, so the entity it creates
        /// includes every data component attached above.
        /// </summary>
        private void ShowEntityUnit(UnitIniData unitData, Components spawnData, Transform unitEntity, int UnitId)
        {
            if (unitData.UnitId_Cfg == 0)
            {
                return;
            }
            Cfg_Entity cfg_Entity = Game.C_CfgData.DataCfg_Entity[unitData.UnitId_Cfg];
            EntityTransform(unitData, cfg_Entity, unitEntity);
            EntityBase(unitData, cfg_Entity, unitEntity, UnitId, spawnData.unitSpawnData.m_PetBtn);
            if (cfg_Entity.Speed > 0)
            {
                EntityMove(unitData, cfg_Entity, unitEntity);
            }
            if (cfg_Entity.Rotation > 0)
            {
                EntityRotation(unitData, cfg_Entity, unitEntity);
            }

            if (cfg_Entity.Target[0]!=0)
            {
                EntityTarget(unitData, cfg_Entity, unitEntity, UnitId);
            }
            
            if (cfg_Entity.AttackType > 0)
            {
                EntityAttack(unitData, cfg_Entity, unitEntity, UnitId);
            }
            
            // Heroes always get hit-point data, even with config HP 0. Other types need a positive
            // HP.
            if ((cfg_Entity.HP > 0) || cfg_Entity.Type == (int)Enum_UnitType.Hero)
            {
                EntityUnderFire(unitData, cfg_Entity, unitEntity, UnitId, spawnData.unitSpawnData.m_HPbar);
            }
            unitEntity.gameObject.AddComponent<GameObjectEntity>();
        }
        /// <summary>
        /// Chooses a prefab by spawn type, like OnUpdate, except that Hero is taken from m_Walls
        /// indexed by Prefab. An unmatched spawn type returns null.
        /// </summary>
        private Transform EntityResources(UnitIniData unitData, Components spawnData, Cfg_Entity cfg_Entity)
        {
            Transform _SpawnEntity = null;
            switch (unitData.UnitSpawnType)
            {
                case Enum_UnitSpawnType.Unit:
                    _SpawnEntity = GameObject.Instantiate(spawnData.unitSpawnData.m_Units[cfg_Entity.Prefab]);
                    break;
                case Enum_UnitSpawnType.Skill:
                    _SpawnEntity = GameObject.Instantiate(spawnData.unitSpawnData.m_Skills[cfg_Entity.Prefab]);
                    break;
                case Enum_UnitSpawnType.Bullet:
                    _SpawnEntity = GameObject.Instantiate(spawnData.unitSpawnData.m_Bullets[cfg_Entity.Prefab]);
                    break;
                case Enum_UnitSpawnType.Hero:
                    _SpawnEntity = GameObject.Instantiate(spawnData.unitSpawnData.m_Walls[cfg_Entity.Prefab]);
                    break;
            }
            return _SpawnEntity;
        }
        /// <summary>
        /// World chooses between world and parent-relative placement.
        /// </summary>
        private void EntityTransform(UnitIniData unitData, Cfg_Entity cfg_Entity, Transform unitEntity)
        {
            if (unitData.World)
            {
                unitEntity.transform.position = unitData.pos;
            }
            else
            {
                unitEntity.transform.localPosition = unitData.pos;
            }
            // RotateCarp_Y 0 means "face by side": side 1 faces yaw 90 and any other side faces
            // -90. A nonzero value is used as the yaw directly.
            if (unitData.RotateCarp_Y == 0)
            {
                if (unitData.Carp == 1)
                {
                    unitEntity.transform.eulerAngles = new Vector3(0, 90, 0);
                }
                else
                {
                    unitEntity.transform.eulerAngles = new Vector3(0, -90, 0);
                }
            }
            else
            {
                unitEntity.transform.eulerAngles = new Vector3(0, unitData.RotateCarp_Y, 0);
            }

            // A nonzero Rotate_X replaces the whole rotation, dropping the yaw set above. For
            // example, Rotate_X 30 gives (30, 0, 0).
            if (unitData.Rotate_X != 0)
            {
                unitEntity.transform.eulerAngles = new Vector3(unitData.Rotate_X, 0, 0);
            }
        }

        /// <summary>
        /// 基本信息
        /// </summary>
        private void EntityBase(UnitIniData unitData, Cfg_Entity cfg_Entity, Transform unitEntity, int UnitId, Transform PetBtn)
        {
            var entityBase = unitEntity.gameObject.AddComponent<EntityBaseData>();
            // A negative side is clamped to 0 only for indexing List_Player; entityBase.Carp keeps
            // the raw value. For example, Carp -1 reads player 0's attributes.
            int _Carp = Mathf.Max(unitData.Carp,0);
            entityBase.UnitId = UnitId;
            entityBase.CfgId = cfg_Entity.Id;
            entityBase.Carp = unitData.Carp;
            entityBase.Size = cfg_Entity.Size;
            entityBase.Type = (Enum_UnitType)cfg_Entity.Type;
            entityBase.Class = cfg_Entity.Class;
            entityBase.PantUnderFire = unitData.PantUnderFire;
            entityBase.PantBaseData = unitData.PantBaseData;
            entityBase.Undead = cfg_Entity.Undead;

            if(cfg_Entity.DeadUp != 0)
            {
                entityBase.DeadUp = true;
            }

            // Units add their owner's UnitAtt to config Attack. The sum is floored at 0 before the
            // request's AddAttack is added. Example: Attack 5, UnitAtt -8, AddAttack 2 gives
            // max(-3, 0) + 2 = 2.
            int _Att = 0;
            if (cfg_Entity.Type == (int)Enum_UnitType.Unit)
            {
                _Att += Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[Enum_HeroBattleAtt.UnitAtt];
            }
            entityBase.AddAttack = Mathf.Max(cfg_Entity.Attack + _Att, 0) + unitData.AddAttack;
            entityBase.AddHpMax = unitData.AddHpMax + cfg_Entity.HP;
            entityBase.AddCrit = unitData.AddCrit;
            entityBase.AddSteal = unitData.AddSteal;

            entityBase.AddUnitSub = unitData.AddUnitSub;
            entityBase.AddTime = unitData.AddTime;
            entityBase.Add_Effect_Rand = unitData.Add_Effect_Rand;

            // Trigger-driven configs always start in Normal state and ignore the requested battle
            // state.
            if (cfg_Entity.Trigger[0] > 0)
            {
                entityBase.State = Enum_UnitBattle.Normal;
            }
            else
            {
                entityBase.State = unitData.UnitBattle;
            }

            // Announces a treasure with [treasure id, TriggerTrea[1], side] unless TriggerTrea[1]
            // is 4. With 4, EntityAttack instead hides the trigger's treasure icon.
            if(cfg_Entity.TriggerTrea[0]!=0 && cfg_Entity.TriggerTrea[1] != 4)
            {
                int[] Treas = new int[3];
                entityBase.TreaId = cfg_Entity.TriggerTrea[0];
                Treas[0]= cfg_Entity.TriggerTrea[0];
                Treas[1]= cfg_Entity.TriggerTrea[1];
                Treas[2]= unitData.Carp;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.TreaShow, new KeyValuesUpdate("Create", Treas));
            }

            if(cfg_Entity.PetCard != 0)
            {
                SetPet(unitData, unitEntity, PetBtn, cfg_Entity.PetCard);
            }
            // Each Att_Type/Att_Val pair is recorded on the entity and also added to the owning
            // player's battle attributes, so every spawn raises the player's totals again.
            // Duplicate types in Att_Type make Dictionary.Add throw, and Att_Val must be at least
            // as long as Att_Type. The two messages then refresh card and player attribute
            // displays.
            if(cfg_Entity.Att_Type[0] != 0)
            {
                entityBase.AddAttHero = new Dictionary<Enum_HeroBattleAtt, int>();
                for (int i = 0; i < cfg_Entity.Att_Type.Length; i++)
                {
                    entityBase.AddAttHero.Add((Enum_HeroBattleAtt)cfg_Entity.Att_Type[i], cfg_Entity.Att_Val[i]);
                    Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[(Enum_HeroBattleAtt)cfg_Entity.Att_Type[i]] += cfg_Entity.Att_Val[i];
                }
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardUpAtt", 0));
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt, new KeyValuesUpdate("playerAtt", _Carp));
            }

            //生命
            if (cfg_Entity.Life > 0)
            {
                var entityLifeTimeData = unitEntity.gameObject.AddComponent<EntityLifeTimeData>();
                // Life is scaled by 1 + AddTime/100, so AddTime 100 doubles it.
                entityLifeTimeData.LifeTime = cfg_Entity.Life * (1+ unitData.AddTime/100);

                // LifeAdd is a pair: [0] selects a player attribute and [1] is the life added per
                // point of it.
                if (cfg_Entity.LifeAdd[0]>0)
                {
                    entityLifeTimeData.LifeTime += Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[(Enum_HeroBattleAtt)cfg_Entity.LifeAdd[0]] * cfg_Entity.LifeAdd[1];
                }
            }
        }

        /// <summary>
        /// 移动相关的数据
        /// </summary>
        private void EntityMove(UnitIniData unitData, Cfg_Entity cfg_Entity, Transform unitEntity)
        {
            // Only the first requested move target is queued.
            var entityMoveData = unitEntity.gameObject.AddComponent<EntityMoveData>();
            entityMoveData.Speed = cfg_Entity.Speed;
            if(unitData.moveTargetPos.Count > 0)
            {
                var entityMoveTargetData = unitEntity.gameObject.AddComponent<EntityMoveOrderData>();
                entityMoveTargetData.MoveTarget.Enqueue(unitData.moveTargetPos[0]);

                // Jump speed is derived from the straight-line distance between the requested
                // spawn position and that first target.
                if (unitData.Jump)
                {
                    var entityJumpData = unitEntity.gameObject.AddComponent<EntitJumpData>();
                    entityJumpData.Speed = BattleHelp.Jump((unitData.pos-unitData.moveTargetPos[0]).magnitude, cfg_Entity.Speed);
                }
            }
        }

        //旋转数据
        private void EntityRotation(UnitIniData unitData, Cfg_Entity cfg_Entity, Transform unitEntity)
        {
            var entityRotationsData = unitEntity.gameObject.AddComponent<EntityRotationData>();
            entityRotationsData.Speed = cfg_Entity.Rotation;
        }

        //目标筛选
        private void EntityTarget(UnitIniData unitData, Cfg_Entity cfg_Entity, Transform unitEntity, int UnitId)
        {
            // Sides are signed: the opposing side is the negated Carp, e.g. side 1 targets -1.
            // Unlike the player index, the raw Carp is used here.
            var entityTargetData = unitEntity.gameObject.AddComponent<EntityTargetData>();
            int _Carp = Mathf.Max(unitData.Carp, 0);
            entityTargetData.AutoAttack = unitData.AutoAttack;
            entityTargetData.NoTargetAttack = unitData.NoTargetAttack;
            // Target[0] codes: 1 enemies, 2 and 4 own side, 3 and 5 both sides. In addition, 4
            // requires this entity's own id and 5 excludes it.
            if (cfg_Entity.Target[0] == 1)    //敌人
            {
                entityTargetData.Carp_List.Add(-1* unitData.Carp);
            }
            if (cfg_Entity.Target[0] == 2 || cfg_Entity.Target[0] == 4)   //友方
            {
                entityTargetData.Carp_List.Add(unitData.Carp);
            }
            if (cfg_Entity.Target[0] == 3 || cfg_Entity.Target[0] == 5)     //敌我
            {
                entityTargetData.Carp_List.Add(unitData.Carp);
                entityTargetData.Carp_List.Add(-1* unitData.Carp);
            }
            if (cfg_Entity.Target[0] == 4)     //指定
            {
                entityTargetData.Id_Need.Add(UnitId);
            }
            if (cfg_Entity.Target[0] == 5)      //排除
            {
                entityTargetData.Id_Not.Add(UnitId);
            }

            if (cfg_Entity.Target[1] == 1)
            {
                entityTargetData.Repeat = false;    //不允许重复选取
            }

            // Target[2] filters unit types: 0 heroes and units, 1 heroes only, 2 units only. Any
            // other value leaves Type_List empty.
            if(cfg_Entity.Target[2] == 0)   //英雄单位
            {
                entityTargetData.Type_List.Add((int)Enum_UnitType.Hero);
                entityTargetData.Type_List.Add((int)Enum_UnitType.Unit);
            }
            if(cfg_Entity.Target[2] == 1)   //英雄
            {
                entityTargetData.Type_List.Add((int)Enum_UnitType.Hero);
            }
            if (cfg_Entity.Target[2] == 2)   //单位
            {
                entityTargetData.Type_List.Add((int)Enum_UnitType.Unit);
            }
            entityTargetData.RangeX = cfg_Entity.RangeX;
            entityTargetData.RangeZ = cfg_Entity.RangeZ;
            // RangeXAdd is a pair: [0] selects a player attribute and [1] is the range added per
            // point.
            if(cfg_Entity.RangeXAdd[0] > 0)
            {
                entityTargetData.RangeX += Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[(Enum_HeroBattleAtt)cfg_Entity.RangeXAdd[0]] * cfg_Entity.RangeXAdd[1];
            }

            if(cfg_Entity.Rotation > 0)
            {
                entityTargetData.AutoRotation = true;
            }
        }

        //攻击
        private void EntityAttack(UnitIniData unitData, Cfg_Entity cfg_Entity, Transform unitEntity, int UnitId)
        {
            // Damage starts from config Attack. AreaAtt 1 adds AppleAtt flat, while 2 and 3 add
            // MischaAtt or MoGuAtt times the pet level. Units then add UnitAtt and are floored at
            // 1, and heroes add HeroAddDamage. Example: Attack 10, AreaAtt 2, MischaAtt 3, pet
            // level 2 gives 16.
            var entityAutoAttackData = unitEntity.gameObject.AddComponent<EntityAttackData>();
            int _Carp = Mathf.Max(unitData.Carp, 0);
            int _Damage = cfg_Entity.Attack;
            if (cfg_Entity.AreaAtt == 1)
            {
                _Damage += Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[Enum_HeroBattleAtt.AppleAtt];
            }
            if (cfg_Entity.AreaAtt == 2)
            {
                _Damage += Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[Enum_HeroBattleAtt.MischaAtt] * Game.C_TempData.Battle.List_Player[_Carp].M_PetLevel;            
            }
            if (cfg_Entity.AreaAtt == 3)
            {
                _Damage += Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[Enum_HeroBattleAtt.MoGuAtt] * Game.C_TempData.Battle.List_Player[_Carp].M_PetLevel;
            }
            if(cfg_Entity.Type == (int)Enum_UnitType.Unit)
            {
                _Damage += Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[Enum_HeroBattleAtt.UnitAtt];
                _Damage = Mathf.Max(_Damage, 1);
            }
            if(cfg_Entity.Type == (int)Enum_UnitType.Hero)
            {
                _Damage += Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[Enum_HeroBattleAtt.HeroAddDamage];
            }
            entityAutoAttackData.RangeX = cfg_Entity.RangeX;
            entityAutoAttackData.RangeZ = cfg_Entity.RangeZ;
            entityAutoAttackData.AttackType = cfg_Entity.AttackType;
           
            if (cfg_Entity.RangeXAdd[0] > 0)
            {
                entityAutoAttackData.RangeX += Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[(Enum_HeroBattleAtt)cfg_Entity.RangeXAdd[0]] * cfg_Entity.RangeXAdd[1];
            }
            // For attack types 1 and 2, Attack_Val_3 of -1 leaves the request's AddAttack out of
            // the damage. Every other case adds it.
            if(cfg_Entity.AttackType == 1 || cfg_Entity.AttackType == 2 )
            {
                if (cfg_Entity.Attack_Val_3 == -1)
                {
                    entityAutoAttackData.Damage = _Damage;
                }
                else
                {
                    entityAutoAttackData.Damage = _Damage + unitData.AddAttack;
                }
            }
            else
            {
                entityAutoAttackData.Damage = _Damage + unitData.AddAttack;
            }
            
            // Types 1 and 2 copy the request's effect chances, then add Attack_Val_1 to the chance
            // keyed by Attack_Val_2, or create that key.
            if (cfg_Entity.AttackType == 1 || cfg_Entity.AttackType == 2)
            {
                foreach (var item in unitData.Add_Effect_Rand)
                {
                    entityAutoAttackData.Effect_Rand.Add(item.Key, item.Value);
                }
                if (entityAutoAttackData.Effect_Rand.ContainsKey(cfg_Entity.Attack_Val_2))
                {
                    entityAutoAttackData.Effect_Rand[cfg_Entity.Attack_Val_2] += cfg_Entity.Attack_Val_1;
                }
                else
                {
                    entityAutoAttackData.Effect_Rand.Add(cfg_Entity.Attack_Val_2, cfg_Entity.Attack_Val_1);
                }
            }
            entityAutoAttackData.Attack_Val_1 = cfg_Entity.Attack_Val_1;
            entityAutoAttackData.Attack_Val_2 = cfg_Entity.Attack_Val_2;
            entityAutoAttackData.Attack_Val_3 = cfg_Entity.Attack_Val_3;
            entityAutoAttackData.AttackEffect = cfg_Entity.Effect;
            entityAutoAttackData.AudioHit = cfg_Entity.Hit;
            // Request bonuses are in percent and become fractions, e.g. AddCrit 15 adds 0.15 to
            // config Crit.
            entityAutoAttackData.Crit = cfg_Entity.Crit + unitData.AddCrit / 100f;
            entityAutoAttackData.LifeSteal = cfg_Entity.LifeSteal + unitData.AddSteal/100f;

            // Entities without a cooldown are marked as owning energy. Cooldown ones get
            // EntityCoolDownData below.
            if(cfg_Entity.CoolDown <= 0)
            {
                entityAutoAttackData.OwnEnergy = true;
            }
            else
            {
                entityAutoAttackData.OwnEnergy = false ;
            }

            // Trigger-driven attacks do not own ammo; otherwise OwnAmmo keeps the component's
            // default.
            if(cfg_Entity.Trigger[0] > 0)
            {
                entityAutoAttackData.OwnAmmo = false;
            }
            // As with movement, only the first requested attack target is queued.
            if(unitData.AttackTargetPos.Count > 0)
            {
                var entityAttackOrderData = unitEntity.gameObject.AddComponent<EntityAttackOrderData>();
                entityAttackOrderData.AttackTarget.Enqueue(unitData.AttackTargetPos[0]);
            }

            // Ammo is a triple: [0] is needed per shot, [1] is the count or a code, and [2] set to
            // 1 means auto-destroy. Trigger-driven entities start empty.
            if(cfg_Entity.Ammo[0] > 0)
            {
                var entityShotData = unitEntity.gameObject.AddComponent<EntityAmmoData>();
                if (cfg_Entity.Trigger[0] > 0)
                {
                    entityShotData.Num = 0;
                }
                else
                {
                    // Code -1 counts the owner's desk cards and -2 the hand cards, each plus 1
                    // plus AddAmmo. For example, 12 desk cards with AddAmmo 2 give 15. Note that
                    // NumRe below keeps the raw code.
                    if (cfg_Entity.Ammo[1] == -1)
                    {
                        entityShotData.Num = Game.C_TempData.Battle.List_Player[_Carp].M_List_Cards_Desk.Count + 1 + unitData.AddAmmo;
                    }
                    else if(cfg_Entity.Ammo[1] == -2)
                    {
                        entityShotData.Num = Game.C_TempData.Battle.List_Player[_Carp].M_List_Cards_Hand.Count + 1 + unitData.AddAmmo;
                    }
                    else
                    {
                        entityShotData.Num = cfg_Entity.Ammo[1] + unitData.AddAmmo;
                    }

                    if (cfg_Entity.AmmoAdd[0] > 0)
                    {
                        entityShotData.Num += Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[(Enum_HeroBattleAtt)cfg_Entity.AmmoAdd[0]] * cfg_Entity.AmmoAdd[1];
                    }
                }
                if(cfg_Entity.Ammo[2] == 1)
                {
                    entityShotData.AutoDestroy = true;
                }
                else
                {
                    entityShotData.AutoDestroy = false;
                }
                entityShotData.NumNeed = cfg_Entity.Ammo[0];
                entityShotData.NumRe = cfg_Entity.Ammo[1];

                entityShotData.ShakeCamera = unitData.ShakeCameraLevel;

                // Ammo exhaustion closes the treasure unless TriggerTrea[1] is 1.
                if (cfg_Entity.TriggerTrea[0] != 0 && cfg_Entity.TriggerTrea[1] != 1)
                {
                    entityShotData.TreaClose = cfg_Entity.TriggerTrea[0];
                }
            }

            // Trigger data copies type, maximum count and content, and optionally a treasure icon
            // and dialogue ids.
            if (cfg_Entity.Trigger[0] > 0)
            {
                var entityTriggerData = unitEntity.gameObject.AddComponent<EntityTriggerData>();
                entityTriggerData.TriggerType = cfg_Entity.Trigger[0];
                entityTriggerData.TriggerNumMax = cfg_Entity.Trigger[1];
                entityTriggerData.TriggerCont = cfg_Entity.TriggerCont;
                if(cfg_Entity.TriggerTrea[0] != 0)
                {
                    entityTriggerData.TriggerTreaIcon = cfg_Entity.TriggerTrea[0];
                    if(cfg_Entity.TriggerTrea[1] == 4)
                    {
                        entityTriggerData.TriggerTreaShow = false;
                    }
                }
                if(cfg_Entity.TriggerDialogue[0] != 0)
                {
                    for (int i = 0; i < cfg_Entity.TriggerDialogue.Length; i++)
                    {
                        entityTriggerData.TriggerDialogue.Add(cfg_Entity.TriggerDialogue[i]);
                    }
                }
                // TriggerMask codes: [0] sides as in targeting (1 enemy, 2 or 4 own, 3 both). [1]
                // set to 1 requires this id and 2 excludes it. [2] is a required unit type, [3] a
                // class and [4] a config id filter.
                if(cfg_Entity.TriggerMask.Length > 1)
                {
                    if(cfg_Entity.TriggerMask[0] == 1)    //敌人
                    {
                        entityTriggerData.Carp_List.Add(-1 * unitData.Carp);
                    }
                    if (cfg_Entity.TriggerMask[0] == 2 || cfg_Entity.TriggerMask[0] == 4)   //友方
                    {
                        entityTriggerData.Carp_List.Add(unitData.Carp);
                    }
                    if (cfg_Entity.TriggerMask[0] == 3)     //敌我
                    {
                        entityTriggerData.Carp_List.Add(unitData.Carp);
                        entityTriggerData.Carp_List.Add(-1 * unitData.Carp);
                    }
                    if (cfg_Entity.TriggerMask[1] == 1)     //指定
                    {
                        entityTriggerData.Id_Need.Add(UnitId);
                    }
                    if (cfg_Entity.TriggerMask[1] == 2)      //排除
                    {
                        entityTriggerData.Id_Not.Add(UnitId);
                    }
                    if (cfg_Entity.TriggerMask[2] != 0) 
                    {
                        entityTriggerData.Type_List.Add(cfg_Entity.TriggerMask[2]);
                    }

                    if(cfg_Entity.TriggerMask[3] != 0)
                    {
                        // -1 accepts classes 1 through 9 except the player's current hero id.
                        if(cfg_Entity.TriggerMask[3] == -1)
                        {
                            for (int i = 1; i < 10; i++)
                            {
                                if(i != Game.C_PlayerData.Hero.heroSaveData.m_HeroId)
                                {
                                    entityTriggerData.Class_List.Add(i);
                                }
                            }
                        }
                        else
                        {
                            entityTriggerData.Class_List.Add(cfg_Entity.TriggerMask[3]);
                        }
                    }

                    if(cfg_Entity.TriggerMask[4] != 0)
                    {
                        if(cfg_Entity.TriggerMask[4] < 0)
                        {
                            // -2 uses the player's base card and its partner: plus Card_Up_Change
                            // when that card's UpCard is 0, minus otherwise.
                            if(cfg_Entity.TriggerMask[4] == -2)
                            {
                                int _Id = Game.C_PlayerData.Hero.heroSaveData.m_BaseCard;
                                int _IdUp;
                                if(Game.C_CfgData.DataCfg_Card[_Id].UpCard == 0)
                                {
                                    _IdUp = _Id + ConstPro.Card_Up_Change;
                                }
                                else
                                {
                                    _IdUp = _Id - ConstPro.Card_Up_Change;
                                }
                                entityTriggerData.CfgId_List.Add(_Id);
                                entityTriggerData.CfgId_List.Add(_IdUp);
                            }
                            else
                            {
                                // Any other negative value is a card id sign-flipped, e.g. -30
                                // accepts 30 and 30 + Card_Up_Change. Positive values are unit ids
                                // paired with the Unit_Up_Change offset instead.
                                entityTriggerData.CfgId_List.Add(-cfg_Entity.TriggerMask[4]);
                                entityTriggerData.CfgId_List.Add(-cfg_Entity.TriggerMask[4] + ConstPro.Card_Up_Change);
                            }
                        }
                        else
                        {
                            entityTriggerData.CfgId_List.Add(cfg_Entity.TriggerMask[4]);
                            entityTriggerData.CfgId_List.Add(cfg_Entity.TriggerMask[4] + ConstPro.Unit_Up_Change);
                        }
                    }
                }
            }

            //冷却机制
            if(cfg_Entity.CoolDown > 0)
            {
                // The cooldown starts at 0 with recovery rate 1 and caps at the config CoolDown.
                var entityCoolDownData = unitEntity.gameObject.AddComponent<EntityCoolDownData>();
                entityCoolDownData.RecoverVal = 1f;
                entityCoolDownData.CoolDownVal = 0f;
                entityCoolDownData.CoolDownMax = cfg_Entity.CoolDown;
            }
        }

        /// <summary>
        /// The HP bonus uses the same AreaAtt and UnitAtt sources as damage, without the hero
        /// damage term, and each point is worth 10 HP. The floor is 0 for config HP 0 and 10
        /// otherwise. Example: HP 50 with UnitAtt -8 gives max(-30, 10) = 10, plus AddHp.
        /// </summary>
        private void EntityUnderFire(UnitIniData unitData, Cfg_Entity cfg_Entity, Transform unitEntity, int UnitId, Transform HpBar)
        {
            int _Carp = Mathf.Max(unitData.Carp, 0);
            int _Att = 0;
            if (cfg_Entity.AreaAtt == 1)
            {
                _Att += Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[Enum_HeroBattleAtt.AppleAtt];
            }
            if (cfg_Entity.AreaAtt == 2)
            {
                _Att += Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[Enum_HeroBattleAtt.MischaAtt] * Game.C_TempData.Battle.List_Player[_Carp].M_PetLevel;
            }
            if (cfg_Entity.AreaAtt == 3)
            {
                _Att += Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[Enum_HeroBattleAtt.MoGuAtt] * Game.C_TempData.Battle.List_Player[_Carp].M_PetLevel;
            }
            
            if (cfg_Entity.Type == (int)Enum_UnitType.Unit)
            {
                _Att += Game.C_TempData.Battle.List_Player[_Carp].M_Dic_AttBatle[Enum_HeroBattleAtt.UnitAtt];
            }
            var entityUnderFireData = unitEntity.gameObject.AddComponent<EntityUnderFireData>();
            entityUnderFireData.Back = cfg_Entity.Back;
            if(cfg_Entity.HP == 0)
            {
                entityUnderFireData.Hp = Mathf.Max(cfg_Entity.HP + _Att * 10, 0) + unitData.AddHp;
                entityUnderFireData.HpMax = Mathf.Max(cfg_Entity.HP + _Att * 10, 0) + unitData.AddHpMax;
            }
            else
            {
                entityUnderFireData.Hp = Mathf.Max(cfg_Entity.HP + _Att * 10, 10) + unitData.AddHp;
                entityUnderFireData.HpMax = Mathf.Max(cfg_Entity.HP + _Att * 10, 10) + unitData.AddHpMax;
            }
            // The check is on spawn type, not config type. Only Hero spawns register this
            // component as the player's hero hit-point data.
            if (unitData.UnitSpawnType == Enum_UnitSpawnType.Hero)
            {
                Game.C_TempData.Battle.List_Player[_Carp].M_HeroUnderFireData = entityUnderFireData;
            }

            // Only moving entities get BuffMoveData.
            if(cfg_Entity.Speed > 0)
            {
                unitEntity.gameObject.AddComponent<BuffMoveData>();
            }
            // The bar is a child of the unit and starts at Hp/HpMax; the float cast keeps the
            // ratio fractional. It is colored by side, tilted 45 degrees on X and anchored at the
            // unit's origin.
            Transform hpBG = GameObject.Instantiate(HpBar);
            hpBG.SetParent(unitEntity);
            HpBarItem _HpBarItem = hpBG.GetComponent<HpBarItem>();
            entityUnderFireData.HPBar = _HpBarItem;
            _HpBarItem.Id = UnitId;
            _HpBarItem.hp = entityUnderFireData.Hp;
            _HpBarItem.hpmax = entityUnderFireData.HpMax;
            _HpBarItem.HpBarSlider.value = (float)_HpBarItem.hp / _HpBarItem.hpmax;
            _HpBarItem.ChangeColor(unitData.Carp,false);
            hpBG.transform.eulerAngles = new Vector3(45,0,0);
            hpBG.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        }

        /// <summary>
        /// Pets get a clickable PetCard child and their own BoxCollider is disabled. The ±90 yaw is
        /// added on top of EntityTransform's rotation, so a side-1 pet with default yaw 90 ends at
        /// 180. The card records side, mode and the pet object.
        /// </summary>
        private void SetPet(UnitIniData unitData, Transform unitEntity, Transform PetBtn, int petMode)
        {
            Transform petbtn = GameObject.Instantiate(PetBtn);
            petbtn.SetParent(unitEntity);
            unitEntity.GetComponent<BoxCollider>().enabled = false;
            if (unitData.Carp == 1)
            {
                unitEntity.transform.eulerAngles += new Vector3(0,90, 0);
            }
            else
            {
                unitEntity.transform.eulerAngles += new Vector3(0, -90, 0);
            }
            petbtn.transform.localPosition = Vector3.zero;
            PetCard _PetCard = petbtn.GetComponent<PetCard>();
            _PetCard.Carp = unitData.Carp;
            _PetCard.PetMode = petMode;
            _PetCard.Parent = unitEntity.gameObject;

        }
    }
}
