/*
 * Resolves attacks for every unit that is ready to fire, once per update. OnUpdate finds units in
 * the Attack state that hold both energy and ammo, and Attack dispatches on AttackType. The
 * handlers damage or buff the units in range, ask listeners to spawn bullets or units, or edit the
 * decks, hands, mana and hero stats kept in Game.C_TempData.Battle. A unit's player slot in
 * List_Player is Mathf.Max(Carp, 0), so Carp 1 maps to slot 1 and Carp -1 to slot 0. Direct hits
 * pass through DamageFunction, DamageBack, CritJudge, DamageVal, DamageLifeSteal, shield and HP,
 * then DamageEffect. All results leave through Game.C_MsgEvent messages.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.Entities;
using Random = UnityEngine.Random;

namespace WELRINOR
{
    /// <summary>
    /// A classic Entities ComponentSystem. GetEntities fills the private Components and
    /// UnderComponents structs from GameObjects that carry all of the listed components. The data
    /// it changes lives on those MonoBehaviour components and in the static Game holders.
    /// </summary>
    public class AttackSystem : ComponentSystem
    {
        /// <summary>
        /// The whole pass is skipped while no battle data exists or the battle is paused. A handler
        /// can set Pause in the middle of the pass, for example when a hero dies in DamageFunction
        /// or in NewPlayerShow, so the flag is read again for each entity.
        /// </summary>
        protected override void OnUpdate()
        {
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause == true){
                return;
            }
            foreach (Components item in GetEntities<Components>())
            {
                // This per-entity check stops the remaining attackers in the same frame once an
                // earlier attack has paused the battle.
                if (Game.C_TempData.Battle.Pause == true){
                    return;
                }
                // All three conditions must hold. A unit that loses OwnAmmo, as PantAmmo does to a
                // parent, no longer attacks through this system.
                if (item.EntityBase.State == Enum_UnitBattle.Attack && item.EntityAttack.OwnEnergy
                                                                    && item.EntityAttack.OwnAmmo)
                {
                    // The fire flags are set before Attack runs. If the attack is reflected,
                    // DamageBack calls CarpChange with NoAttack, which clears these same flags on
                    // the attacker during this firing.
                    item.EntityAttack.FireAmmo = true;
                    item.EntityAttack.FireEnergy = true;
                    // The visual effect and the hit sound are sent after the attack whatever the
                    // attack did, even when no target was hit or a card effect returned early.
                    Attack(item);
                    EffectShow(item);
                    AudioShow(item);
                }   
            }
        }
        //攻击方式

        private void Attack(Components item)
        {
            // AttackType chooses the handler. Values 1–8 act on the units already in the
            // attacker's target dictionary, 100–106 spawn bullets or units, 200–213 create or
            // change cards, 250–252 discard or play cards, 300–304 change the player or hero,
            // 400–401 change the parent object, and 888 and 999 drive UI. Any other value does
            // nothing. Most handlers read Attack_Val_1, Attack_Val_2 and Attack_Val_3 with
            // meanings of their own.
            switch (item.EntityAttack.AttackType)
            {
                //近战
                case 1:
                    AttackMelee(item);
                    break;
                //范围
                case 2:
                    AttackRangeRadial(item);
                    break;
                //群体
                case 3:
                    AttackArea(item);
                    break;
                //加速
                case 4:
                    AttackSpeed(item);
                    break;
                //加攻加血
                case 5:
                    AttackAtt(item);
                    break;
                //加攻
                case 6:
                    AttackDamage(item);
                    break;
                //偷金
                case 7:
                    PickGold(item);
                    break;
                //其他属性
                case 8:
                    OtherAtt(item);
                    break;
                //抛射
                case 100:
                    AttackThrowBullet(item);
                    break;
                //碰撞弹射物
                case 101:
                    AttackColliderBullet(item);
                    break;
                //点范围
                case 102:
                    AttackShootingStar(item);
                    break;
                //召唤单位
                case 103:
                    CastUnit(item);
                    break;
                //召唤技能
                case 104:
                    CastSkillUnit(item);
                    break;
                //召唤敌方单位
                case 105:
                    // With Enemy set, CastUnit negates Carp so the spawned unit joins the opposite
                    // side, and SpawnPoint mirrors the position for that side.
                    CastUnit(item, true);
                    break;
                // With Retun set, CastUnit ignores Attack_Val_1 and respawns a random config id
                // from the dead-unit list of the attacker's own slot. It spawns nothing when that
                // list is empty.
                case 106:
                    CastUnit(item, false, true);
                    break;
                //抽卡
                case 200:
                    DrawCard(item);
                    break;
                //随机卡
                case 201:
                    RandCard(item);
                    break;
                //发现卡
                case 202:
                    DiscoveryCard(item);
                    break;
                //添加牌库
                case 203:
                    DeskAddCard(item);
                    break;
                //增加牌库符卡攻击生命值
                case 204:
                    DeskAtt(item);
                    break;
                // 增加手牌属性
                case 205:
                    HandAtt(item);
                    break;
                //复制加入卡
                case 206:
                    CopyAddCard(item);
                    break;
                //偷卡
                case 207:
                    TakeCard(item);
                    break;
                // 随机卡 对方
                case 208:
                    // The same random-card logic as case 201, but the card is placed in the
                    // opponent's hand and is given the opponent's Carp.
                    RandCard(item, false);
                    break;
                //添加牌库
                case 209:
                    // Builds the card exactly as case 203 does, but shuffles it into the
                    // opponent's deck and gives it the opponent's Carp.
                    DeskAddCard(item, false);
                    break;
                //发现当前卡
                case 210:
                    DiscoveryCopyCard(item);
                    break;
                // 复制加入卡
                case 211:
                    // Picks the copy source as case 206 does, but inserts the copy into the deck
                    // instead of the hand. Because hand is false, the hand-size check is skipped.
                    CopyAddCard(item, false);
                    break;
                //获得实体卡
                case 212:
                    EntityCard(item);
                    break;
                //抽卡
                case 213:
                    // Draws for the opponent: the hand limit, the deck and M_BaseCard are all read
                    // from the opponent's slot.
                    DrawCard(item, false);
                    break;

                //弃卡
                case 250:
                    DiscardCard(item);
                    break;
                //转发使用卡
                case 251:
                    CallUesCard(item);
                    break;
                //自动使用卡
                case 252:
                    AutoUesCard(item);
                    break;
                // 增加回灵水
                case 300:
                    ManaGrow(item);
                    break;
                //基础卡改变
                case 301:
                    BaseCardChange(item);
                    break;
                //增加士气代价亡魂灵牌
                case 302:
                    HeroOtherAdd(item);
                    break;
                //增加英雄属性
                case 303:
                    HeroAtt(item);
                    break;
                //增加伤害属性
                case 304:
                    DamageAdd(item);
                    break;

                // Works on the parent GameObject of the attacking unit, so this attacker must be a
                // child object.
                case 400:
                    PantAmmo(item);
                    break;
                // Raises the parent unit's attack and HP by amounts that can depend on the owner's
                // hand or deck.
                case 401:
                    PantAtt(item);
                    break;
                // Ignores the attacker and ends the battle into a UI form.
                case 888:
                    NewPlayerShow();
                    break;
                // Only sends dialogue ids; no battle state changes.
                case 999:
                    BattleDialogue(item);
                    break;
            }
        }
        //近战攻击
        private void AttackMelee(Components item)
        {
            // Every unit whose UnitId is a key in the attacker's Target_Dic is hit, so one swing
            // can damage several units. The attacker must carry an EntityTargetData component.
            EntityTargetData entityTarget = item.transform.GetComponent<EntityTargetData>();
            foreach (var itemUnder in GetEntities<UnderComponents>())
            {
                if (entityTarget.Target_Dic.ContainsKey(itemUnder.EntityBase.UnitId))           // 判断两者是否接触
                {
                    DamageFunction(item, itemUnder);                                                     // 进入伤害结算渠道
                }
            }
        }
        //范围攻击
        private void AttackRangeRadial(Components item)
        {
            // GetNowTarget first replaces TargetNow if it has left Target_Dic. Only the single
            // unit whose id matches TargetNow is then damaged.
            GetNowTarget(item);
            foreach (var itemUnder in GetEntities<UnderComponents>())
            {
                if (item.EntityAttack.TargetNow.m_Id == itemUnder.EntityBase.UnitId)
                {
                    DamageFunction(item, itemUnder);
                }
            }
        }
        //偷金
        private void PickGold(Components item)
        {
            // Gold is only gained when the chosen target has Carp 1. It goes to the saved hero
            // data, not to the battle player slots.
            GetNowTarget(item);
            foreach (var itemUnder in GetEntities<UnderComponents>())
            {
                if (item.EntityAttack.TargetNow.m_Id == itemUnder.EntityBase.UnitId && itemUnder.EntityBase.Carp == 1)
                {
                    // Gold is min(pet level + 1, 10) times Attack_Val_1. For example, pet level 3
                    // with Attack_Val_1 5 gives 4 × 5 = 20, and pet level 12 gives 10 × 5 = 50.
                    // The running total m_SumGold grows by the same amount.
                    int gold = Mathf.Min(Game.C_PlayerData.Hero.heroSaveData.m_PetLevel + 1, 10) * item.EntityAttack.Attack_Val_1;
                    Game.C_PlayerData.Hero.heroSaveData.m_HeroGold += gold;
                    Game.C_PlayerData.Hero.heroSaveData.m_SumGold += gold;
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText, new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), new DamageText(itemUnder.transform.position, gold, 10006, false)));
                }
            }
        }
        //群体攻击
        private void AttackArea(Components item)
        {
            // Adds the attacker's Damage straight to each living target's HP, with no crit,
            // defence or shield. A positive Damage heals and a negative one hurts. Only HpMax
            // bounds the result, and no death event comes from this path.
            EntityTargetData entityTarget = item.transform.GetComponent<EntityTargetData>();
            foreach (var itemUnder in GetEntities<UnderComponents>())
            {
                if (entityTarget.Target_Dic.ContainsKey(itemUnder.EntityBase.UnitId) && itemUnder.EntityUnderFire.Hp>0)
                {
                    // val holds the HP before the change, so after the subtraction below it is the
                    // amount lost. Example: Hp 50, HpMax 80, Damage 40 gives 90, capped to 80, so
                    // val = 50 − 80 = −30 (a heal). Damage −20 gives Hp 30 and val = 20.
                    int val = itemUnder.EntityUnderFire.Hp;
                    itemUnder.EntityUnderFire.Hp += item.EntityAttack.Damage;
                    itemUnder.EntityUnderFire.Hp = Mathf.Min(itemUnder.EntityUnderFire.Hp,
                        itemUnder.EntityUnderFire.HpMax);
                    val -= itemUnder.EntityUnderFire.Hp;
                    // The target is recorded even when its HP did not change.
                    TakeTarget(item, itemUnder.EntityBase.UnitId);
                    // Healing a unit that is already full leaves val at 0, so no text, HP-bar
                    // update or event is sent.
                    if (val != 0)
                    {
                        Vector3 pos;
                        // For units with Size 5 the number is shown at the target's x but the
                        // attacker's z. Every other unit uses its own position. DamageFunction
                        // uses the same rule.
                        if (itemUnder.EntityBase.Size==5)
                        {
                            pos = new Vector3(itemUnder.transform.position.x, 0, item.transform.position.z);
                        }
                        else
                        {
                            pos = itemUnder.transform.position;
                        }
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.Damage,
                            new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                                new DamageText(pos, val, 1, false)));
                        if (itemUnder.EntityUnderFire.HPBar!=null)
                        {
                            itemUnder.EntityUnderFire.HPBar.hp = itemUnder.EntityUnderFire.Hp;
                            itemUnder.EntityUnderFire.HPBar.shield = itemUnder.EntityUnderFire.Shield;
                            itemUnder.EntityUnderFire.HPBar.UpdateHp();
                        }
                        // UnitChangeHp carries the unit's ids, and a new BattleCardIniData whose
                        // only field set is UId, equal to the unit id.
                        EvenData hp = new EvenData(Enum_EvenType.UnitChangeHp);
                        hp._UnitId = itemUnder.EntityBase.UnitId;
                        hp._Carp = itemUnder.EntityBase.Carp;
                        hp._CardIniData = new BattleCardIniData();
                        hp._CardIniData.UId = itemUnder.EntityBase.UnitId;
                        hp._UnitType = itemUnder.EntityBase.Type;
                        hp._UnitClass = itemUnder.EntityBase.Class;
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven,
                            new KeyValuesUpdate("BattleEven", hp));
                    }
                }
            }
        }
        //增加攻速
        private void AttackSpeed(Components item)
        {
            // Raises the move speed of each target in range that has a BuffMoveData. Targets
            // without one are skipped and are not recorded by TakeTarget.
            EntityTargetData entityTarget = item.transform.GetComponent<EntityTargetData>();
            foreach (var itemUnder in GetEntities<UnderComponents>())
            {
                if (entityTarget.Target_Dic.ContainsKey(itemUnder.EntityBase.UnitId))
                {
                    EntityMoveData speed = itemUnder.transform.GetComponent<EntityMoveData>();
                    BuffMoveData buff = itemUnder.transform.GetComponent<BuffMoveData>();
                    if (buff==null)
                    {
                        continue;
                    }
                    // A unit that is already sped up only has its timer reset to 1.1 seconds, so
                    // repeated casts do not stack.
                    if (buff.IsMove)
                    {
                        buff.MoveLeftTime = 1.1f;
                    }
                    else
                    {
                        // The boost is a percentage of the current speed, and the exact increment
                        // is stored in Delta_Speed. Example: Speed 4 and Attack_Val_1 50 give
                        // Delta_Speed 2 and a new Speed of 6.
                        buff.Delta_Speed = speed.Speed*item.EntityAttack.Attack_Val_1/100f;
                        speed.Speed += buff.Delta_Speed;
                        buff.MoveLeftTime = 1.1f;
                        buff.IsMove = true;
                    }
                    TakeTarget(item, itemUnder.EntityBase.UnitId);
                }
            }
        }
        //增加属性
        private void AttackAtt(Components item)
        {
            // Raises the max HP and attack of the targets in range. Attack_Val_1 chooses the mode:
            // 1 limits the effect to the unit named by the first queued card, 2 treats
            // Attack_Val_3 and Attack_Val_2 as multipliers, and any other value adds them as flat
            // amounts.
            EntityTargetData entityTarget = item.transform.GetComponent<EntityTargetData>();
            foreach (var itemUnder in GetEntities<UnderComponents>())
            {
                // The card queue on the attacker's EntityAmmoData is read again for every unit,
                // because the mode-1 branch consumes its head.
                var Cards = item.transform.GetComponent<EntityAmmoData>()._CardIniData;
                if (item.EntityAttack.Attack_Val_1==1)
                {
                    // In mode 1 a unit is processed only when its UnitId equals the UId of the
                    // card at the head of the queue. That card is removed before the Target_Dic
                    // check, so it is used up even if the unit is not in range. A later unit in
                    // the same loop can then match the new head.
                    if (Cards.Count==0 || itemUnder.EntityBase.UnitId!=Cards[0].UId)
                    {
                        continue;
                    }
                    else
                    {
                        item.transform.GetComponent<EntityAmmoData>()._CardIniData.RemoveAt(0);
                    }
                }
                if (entityTarget.Target_Dic.ContainsKey(itemUnder.EntityBase.UnitId))
                {
                    // The HP part needs a positive Attack_Val_3 and a living target.
                    if (item.EntityAttack.Attack_Val_3 > 0 && 
                        itemUnder.EntityUnderFire.Hp > 0)
                    {
                        int val = 0;
                        // The HP percentage is taken before HpMax changes, in integer arithmetic,
                        // so it truncates. For example, 59 of 80 HP gives 73.
                        int hppercent = itemUnder.EntityUnderFire.Hp*100/itemUnder.EntityUnderFire.HpMax;
                        if (item.EntityAttack.Attack_Val_1==2)
                        {
                            // Multiplier mode. Example: HpMax 100 and Attack_Val_3 2 give val 100,
                            // so HpMax becomes 200. A unit at 60 of 100 HP (60%) then gets 120.
                            // Attack_Val_3 1 gives val 0.
                            val = itemUnder.EntityUnderFire.HpMax*(item.EntityAttack.Attack_Val_3-1);
                        }
                        else
                        {
                            // Flat mode raises both HpMax and current HP by Attack_Val_3, so a
                            // damaged unit keeps the same missing amount.
                            val = item.EntityAttack.Attack_Val_3;
                        }
                        itemUnder.EntityUnderFire.HpMax += val;
                        if (item.EntityAttack.Attack_Val_1==2)
                        {
                            itemUnder.EntityUnderFire.Hp=itemUnder.EntityUnderFire.HpMax*hppercent/100;
                        }
                        else
                        {
                            itemUnder.EntityUnderFire.Hp += val;
                        }
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                            new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                                new DamageText(itemUnder.transform.position, val, 10002, true)));
                        // The bar receives the new HpMax and UPdataTile is called before UpdateHp.
                        if (itemUnder.EntityUnderFire.HPBar!=null)
                        {
                            itemUnder.EntityUnderFire.HPBar.hp = itemUnder.EntityUnderFire.Hp;
                            itemUnder.EntityUnderFire.HPBar.hpmax = itemUnder.EntityUnderFire.HpMax;
                            itemUnder.EntityUnderFire.HPBar.UPdataTile();
                            itemUnder.EntityUnderFire.HPBar.UpdateHp();
                        }
                    }
                    // The attack part runs separately from the HP part and needs an
                    // EntityAttackData on the target.
                    if (item.EntityAttack.Attack_Val_2 > 0)
                    {
                        EntityAttackData entityAttackData = itemUnder.transform.GetComponent<EntityAttackData>();
                        if (entityAttackData != null)
                        {
                            int val = 0;
                            // The multiplier works on the larger of the stored AddAttack and the
                            // current Damage. Example: Damage 30, AddAttack 10 and Attack_Val_2 3
                            // give val = 30 × 2 = 60, so Damage becomes 90 and AddAttack becomes
                            // 70.
                            int damage = Mathf.Max(itemUnder.transform.GetComponent<EntityBaseData>().AddAttack,entityAttackData.Damage);
                            if (item.EntityAttack.Attack_Val_1 == 2)
                            {
                                val = damage * (item.EntityAttack.Attack_Val_2 - 1);
                            }
                            else
                            {
                                val = item.EntityAttack.Attack_Val_2;
                            }
                            entityAttackData.Damage += val;
                            itemUnder.transform.GetComponent<EntityBaseData>().AddAttack += val;
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                                new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                                    new DamageText(itemUnder.transform.position, val, 10001, false)));
                        }
                    }
                    // TakeTarget and the UnitChangeAtt event run for every matched unit in range,
                    // even when nothing changed. The event carries the caster's ids, not the
                    // target's.
                    TakeTarget(item, itemUnder.EntityBase.UnitId);
                    EvenData att = new EvenData(Enum_EvenType.UnitChangeAtt);
                    att._Carp = item.EntityBase.Carp;
                    att._UnitId = item.EntityBase.UnitId;
                    att._UnitType = item.EntityBase.Type;
                    att._UnitClass = item.EntityBase.Class;
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven, new KeyValuesUpdate("BattleEven", att));
                }   
            }
        }
        //增加伤害
        private void AttackDamage(Components item)
        {
            // Grants lifesteal, crit or range, or adds chances for on-hit effects, to the targets
            // in range. The Attack_Val_1 == 1 card gate is the same as in AttackAtt.
            EntityTargetData entityTarget = item.transform.GetComponent<EntityTargetData>();
            foreach (var itemUnder in GetEntities<UnderComponents>())
            {
                var Cards = item.transform.GetComponent<EntityAmmoData>()._CardIniData;
                if (item.EntityAttack.Attack_Val_1==1)
                {
                    if (Cards.Count > 0)
                    {
                        Debug.Log(itemUnder.EntityBase.UnitId+" "+Cards.Count+" "+Cards[0].UId);
                    }
                    if (Cards.Count==0 || itemUnder.EntityBase.UnitId!=Cards[0].UId)
                    {
                        continue;
                    }
                    else
                    {
                        Cards.RemoveAt(0);
                    }
                }
                if (entityTarget.Target_Dic.ContainsKey(itemUnder.EntityBase.UnitId))
                {
                    // Units without an EntityAttackData are skipped. In mode 1 the matching queued
                    // card has already been removed at this point.
                    EntityAttackData entityAttackData = itemUnder.EntityBase.GetComponent<EntityAttackData>();
                    if (entityAttackData==null)
                    {
                        continue;
                    }
                    // Attack_Val_2 of 10 or more picks a stat: 10 lifesteal, 11 crit, 20 range.
                    // Other values from 10 up change nothing. Values below 10 are keys into an
                    // effect-chance table.
                    if (item.EntityAttack.Attack_Val_2 >= 10)
                    {
                        if (item.EntityAttack.Attack_Val_2 == 10)
                        {
                            // Attack_Val_3 is a whole percent. For example, 15 adds 0.15 to the
                            // LifeSteal fraction and 15 to the integer AddSteal kept on the base
                            // data. Crit below follows the same pattern.
                            entityAttackData.LifeSteal += item.EntityAttack.Attack_Val_3/100f;
                            itemUnder.EntityBase.AddSteal += item.EntityAttack.Attack_Val_3;
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                                new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                                    new DamageText(itemUnder.transform.position, item.EntityAttack.Attack_Val_3, 
                                        10011, false)));
                        }
                        if (item.EntityAttack.Attack_Val_2 == 11)
                        {
                            entityAttackData.Crit += item.EntityAttack.Attack_Val_3/100f;
                            itemUnder.EntityBase.AddCrit += item.EntityAttack.Attack_Val_3;  
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                                new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                                    new DamageText(itemUnder.transform.position, item.EntityAttack.Attack_Val_3, 
                                        10012, false)));
                        }

                        // Range only grows for units whose AttackType is 2 or 100, the two
                        // handlers in this system that pick a single target through GetNowTarget.
                        if (item.EntityAttack.Attack_Val_2 == 20 && 
                            (entityAttackData.AttackType==2 || entityAttackData.AttackType==100))
                        {
                            itemUnder.EntityBase.GetComponent<EntityTargetData>().RangeX += item.EntityAttack.Attack_Val_3;
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                                new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                                    new DamageText(itemUnder.transform.position, item.EntityAttack.Attack_Val_3, 
                                        10013, false)));
                        }
                    }
                    else
                    {
                        // Melee and ranged units (AttackType 1 or 2) roll DamageEffect with their
                        // own Effect_Rand, so the chance is added there. A missing key is added
                        // first.
                        if (entityAttackData.AttackType==1 || entityAttackData.AttackType==2)
                        {
                            if (entityAttackData.Effect_Rand.ContainsKey(item.EntityAttack.Attack_Val_2))
                            {
                                entityAttackData.Effect_Rand[item.EntityAttack.Attack_Val_2] += item.EntityAttack.Attack_Val_3;
                            }
                            else
                            {
                                entityAttackData.Effect_Rand.Add(item.EntityAttack.Attack_Val_2,item.EntityAttack.Attack_Val_3);
                            }
                        }

                        // The spawning types 100–102 pass EntityBase.Add_Effect_Rand to the
                        // bullets they create, so their chance is stored on the base data.
                        if (entityAttackData.AttackType==100 || entityAttackData.AttackType==101
                            || entityAttackData.AttackType==102)
                        {
                            if (itemUnder.EntityBase.Add_Effect_Rand.ContainsKey(item.EntityAttack.Attack_Val_2))
                            {
                                itemUnder.EntityBase.Add_Effect_Rand[item.EntityAttack.Attack_Val_2] += item.EntityAttack.Attack_Val_3;
                            }
                            else
                            {
                                itemUnder.EntityBase.Add_Effect_Rand.Add(item.EntityAttack.Attack_Val_2,item.EntityAttack.Attack_Val_3);
                            }
                        }
                    }
                }
            }
        }
        //复活|神圣|护盾|反弹
        private void OtherAtt(Components item)
        {
            // Grants the targets in range one extra property chosen by Attack_Val_2 and sized by
            // Attack_Val_3. The Attack_Val_1 == 1 card gate is the same as in AttackAtt.
            EntityTargetData entityTarget = item.transform.GetComponent<EntityTargetData>();
            foreach (var itemUnder in GetEntities<UnderComponents>())
            {
                var Cards = item.transform.GetComponent<EntityAmmoData>()._CardIniData;
                if (item.EntityAttack.Attack_Val_1==1)
                {
                    if (Cards.Count==0 || itemUnder.EntityBase.UnitId!=Cards[0].UId)
                    {
                        continue;
                    }
                    else
                    {
                        item.transform.GetComponent<EntityAmmoData>()._CardIniData.RemoveAt(0);
                    }
                }
                if (entityTarget.Target_Dic.ContainsKey(itemUnder.EntityBase.UnitId))
                {
                    // Dead targets get nothing but are still recorded by TakeTarget below.
                    if (itemUnder.EntityUnderFire.Hp>0)
                    {
                        switch (item.EntityAttack.Attack_Val_2)
                        {
                            case 0:
                                // Each Redeem point lets DamageFunction bring the unit back once
                                // from a lethal hit at up to 100 HP.
                                itemUnder.EntityUnderFire.Redeem += item.EntityAttack.Attack_Val_3;
                                Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                                    new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                                        new DamageText(itemUnder.transform.position, item.EntityAttack.Attack_Val_3, 
                                            10008, false)));
                                break;
                            case 1:
                                itemUnder.EntityUnderFire.Divine += item.EntityAttack.Attack_Val_3;
                                Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                                    new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                                        new DamageText(itemUnder.transform.position, item.EntityAttack.Attack_Val_3, 
                                            10009, false)));
                                break;
                            case 2:
                                // DamageFunction drains shield before HP. Shield gain is sent on
                                // the Damage channel, while the other properties use AttText.
                                itemUnder.EntityUnderFire.Shield += item.EntityAttack.Attack_Val_3;
                                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Damage,
                                    new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                                        new DamageText(itemUnder.transform.position, item.EntityAttack.Attack_Val_3, 2, false)));
                                if (itemUnder.EntityUnderFire.HPBar != null)
                                {
                                    itemUnder.EntityUnderFire.HPBar.hp = itemUnder.EntityUnderFire.Hp;
                                    itemUnder.EntityUnderFire.HPBar.shield = itemUnder.EntityUnderFire.Shield;
                                    itemUnder.EntityUnderFire.HPBar.UpdateHp();
                                }
                                break;
                            case 3:
                                // Back is assigned, not added, and DamageBack reads it as a level.
                                // 1 reflects attacks with Attack_Val_3 3 or 4, 2 also reflects 6,
                                // and exactly 3 also reflects 7.
                                itemUnder.EntityUnderFire.Back = item.EntityAttack.Attack_Val_3;
                                Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                                    new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                                        new DamageText(itemUnder.transform.position, item.EntityAttack.Attack_Val_3, 
                                            10007, false)));
                                break;
                        }
                    }
                    TakeTarget(item, itemUnder.EntityBase.UnitId);
                } 
            }
        }
        //抛射攻击
        private void AttackThrowBullet(Components item)
        {
            // The default landing x depends on the side: 21 for Carp 1 and 5 otherwise. It is kept
            // when no matching target is found.
            float Target_X = 0;
            if (item.EntityBase.Carp == 1)
            {
                Target_X = 21;
            }
            else
            {
                Target_X = 5;
            }
            // Attack_Val_1 does two jobs. A positive value aims at the current target, zero or a
            // negative value lands at the attacker's own x, and its absolute value is the config
            // id of the bullet. Example: −305 fires bullet 305 straight down at the thrower.
            if (item.EntityAttack.Attack_Val_1>0)
            {
                GetNowTarget(item);
                foreach (var itemUnder in GetEntities<UnderComponents>())
                {
                    if (item.EntityAttack.TargetNow.m_Id == itemUnder.EntityBase.UnitId)
                    {
                        Target_X = itemUnder.transform.localPosition.x;
                        TakeTarget(item, itemUnder.EntityBase.UnitId);
                    }
                }   
            }
            else
            {
                Target_X = item.transform.localPosition.x;
            }
            UnitIniData CarrySkill = new UnitIniData();
            CarrySkill.Carp = item.EntityBase.Carp;
            CarrySkill.UnitId_Cfg = Mathf.Abs(item.EntityAttack.Attack_Val_1);
            CarrySkill.AddAttack = item.EntityBase.AddAttack;
            CarrySkill.AddCrit = item.EntityBase.AddCrit;
            CarrySkill.AddSteal = item.EntityBase.AddSteal;
            CarrySkill.Add_Effect_Rand = item.EntityBase.Add_Effect_Rand;
            // The bullet carries the thrower's EntityUnderFireData and EntityBaseData.
            // DamageFunction credits kills by that bullet to the thrower, and DamageLifeSteal can
            // heal the thrower.
            CarrySkill.PantUnderFire = item.transform.GetComponent<EntityUnderFireData>();
            CarrySkill.PantBaseData = item.transform.GetComponent<EntityBaseData>();
            CarrySkill.UnitSpawnType = Enum_UnitSpawnType.Bullet;
            UnitIniPosRot unitPoint = SpawnPoint(item);
            // The bullet starts 0.5 above the spawn point.
            CarrySkill.pos = unitPoint.Pos + new Vector3(0, 0.5f, 0);
            // The bullet faces −90 or 90 on Y depending on whether the landing x lies before or
            // after the spawn point.
            if (Target_X<unitPoint.Pos.x)
            {
                CarrySkill.RotateCarp_Y = -90;
            }
            else
            {
                CarrySkill.RotateCarp_Y = 90;
            }
            CarrySkill.Rotate_X = unitPoint.Rotate_X;
            CarrySkill.AutoAttack = false;
            CarrySkill.NoTargetAttack = true;
            // The landing point sets both the attack target and the jump destination: height 0.5,
            // two units past the thrower's z.
            CarrySkill.AttackTargetPos.Add(new Vector3(Target_X, 0.5f, item.transform.position.z + 2));
            CarrySkill.Jump = true;
            CarrySkill.moveTargetPos.Add(new Vector3(Target_X, 0.5f, item.transform.position.z + 2));
            // Only a request is sent. A listener on the Bullet key builds the bullet from this
            // data.
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Bullet,
                new KeyValuesUpdate("CreateBullet", CarrySkill));
            Debug.Log("召唤=" + item.EntityBase.CfgId);
        }
        //碰撞弹射物
        private void AttackColliderBullet(Components item)
        {
            // Spawns a bullet config taken from Attack_Val_1 with the position and facing that
            // SpawnPoint gives. No target is set.
            UnitIniData CarrySkill = new UnitIniData();
            CarrySkill.Carp = item.EntityBase.Carp;
            CarrySkill.UnitId_Cfg = item.EntityAttack.Attack_Val_1;
            CarrySkill.AddAttack = item.EntityBase.AddAttack;
            CarrySkill.AddCrit = item.EntityBase.AddCrit;
            CarrySkill.AddSteal = item.EntityBase.AddSteal;
            CarrySkill.Add_Effect_Rand = item.EntityBase.Add_Effect_Rand;
            CarrySkill.UnitSpawnType = Enum_UnitSpawnType.Bullet;
            UnitIniPosRot unitPoint = SpawnPoint(item);
            CarrySkill.pos = unitPoint.Pos;
            CarrySkill.RotateCarp_Y = unitPoint.RotateCarp_Y;
            CarrySkill.Rotate_X = unitPoint.Rotate_X;
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Bullet,
                new KeyValuesUpdate("CreateBullet", CarrySkill));
            Debug.Log("召唤=" + item.EntityBase.CfgId);
        }
        //原地打击
        private void AttackShootingStar(Components item)
        {
            // Like AttackColliderBullet, but the bullet attacks the point straight below where it
            // spawns and asks for camera shake level 5.
            UnitIniData CarrySkill = new UnitIniData();
            CarrySkill.Carp = item.EntityBase.Carp;
            CarrySkill.UnitId_Cfg = item.EntityAttack.Attack_Val_1;
            CarrySkill.AddAttack = item.EntityBase.AddAttack;
            CarrySkill.AddCrit = item.EntityBase.AddCrit;
            CarrySkill.AddSteal = item.EntityBase.AddSteal;
            CarrySkill.Add_Effect_Rand = item.EntityBase.Add_Effect_Rand;
            CarrySkill.UnitSpawnType = Enum_UnitSpawnType.Bullet;
            UnitIniPosRot unitPoint = SpawnPoint(item);
            CarrySkill.pos = unitPoint.Pos;
            CarrySkill.RotateCarp_Y =  unitPoint.RotateCarp_Y;
            CarrySkill.Rotate_X = unitPoint.Rotate_X;
            CarrySkill.ShakeCameraLevel = 5;
            CarrySkill.AutoAttack = false;
            CarrySkill.NoTargetAttack = true;
            CarrySkill.AttackTargetPos.Add(new Vector3(CarrySkill.pos.x,0,CarrySkill.pos.z));
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Bullet,
                new KeyValuesUpdate("CreateBullet", CarrySkill));
            Debug.Log("召唤=" + item.EntityBase.CfgId);
        }
        //召唤单位
        private void CastUnit(Components item, bool Enemy = false,bool Retun=false)
        {
            UnitIniData CarrySkill = new UnitIniData();
            // In enemy mode the unit is spawned with the opposite Carp.
            if (Enemy)
            {
                CarrySkill.Carp = -item.EntityBase.Carp;
            }
            else
            {
                CarrySkill.Carp = item.EntityBase.Carp;
            }
            // Revival mode draws from the dead-unit list of the attacker's own slot: slot 1 for
            // Carp 1, slot 0 otherwise. It returns without spawning if that list is empty.
            if (Retun)
            {
                if (item.EntityBase.Carp == 1)
                {
                    if (Game.C_TempData.Battle.List_Player[1].M_List_Unit_Dead.Count==0)
                    {
                        return;
                    }
                    else
                    {
                        // Random.Range with int arguments excludes the upper bound, so any index
                        // in the list can be chosen.
                        CarrySkill.UnitId_Cfg = Game.C_TempData.Battle.List_Player[1].M_List_Unit_Dead[Random.Range(0,Game.C_TempData.Battle.List_Player[1].M_List_Unit_Dead.Count)];
                    }
                }
                else
                {
                    if (Game.C_TempData.Battle.List_Player[0].M_List_Unit_Dead.Count==0)
                    {
                        return;
                    }
                    else
                    {
                        CarrySkill.UnitId_Cfg = Game.C_TempData.Battle.List_Player[0].M_List_Unit_Dead[Random.Range(0,Game.C_TempData.Battle.List_Player[0].M_List_Unit_Dead.Count)];
                    }
                }
            }
            else if (item.EntityAttack.Attack_Val_1<0)
            {
                // A negative Attack_Val_1 names a settings entry. For example, −12 picks one
                // random id from DataCfg_Setting[12].ValArray.
                CarrySkill.UnitId_Cfg = Game.C_CfgData.DataCfg_Setting[(-item.EntityAttack.Attack_Val_1)].ValArray[Random.Range(0,Game.C_CfgData.DataCfg_Setting[(-item.EntityAttack.Attack_Val_1)].ValArray.Length)];
            }
            else
            {
                CarrySkill.UnitId_Cfg = item.EntityAttack.Attack_Val_1;
            }
            // The spawned unit inherits the caster's added stats and effect chances.
            CarrySkill.AddAttack = item.EntityBase.AddAttack;
            CarrySkill.AddHpMax = item.EntityBase.AddHpMax;
            CarrySkill.AddHp = item.EntityBase.AddHpMax;
            CarrySkill.AddCrit = item.EntityBase.AddCrit;
            CarrySkill.AddSteal = item.EntityBase.AddSteal;
            CarrySkill.AddTime = item.EntityBase.AddTime;
            CarrySkill.Add_Effect_Rand = item.EntityBase.Add_Effect_Rand;
            CarrySkill.AddUnitSub = item.EntityBase.AddUnitSub;
            CarrySkill.UnitSpawnType = Enum_UnitSpawnType.Unit;
            UnitIniPosRot unitPoint = SpawnPoint(item, Enemy);
            CarrySkill.pos = unitPoint.Pos;
            CarrySkill.RotateCarp_Y = unitPoint.RotateCarp_Y;
            CarrySkill.Rotate_X = unitPoint.Rotate_X;
            // Carp 1 units walk toward x 20 and all others toward x 6, staying in the z lane where
            // they spawned. This matches the side ranges in SpawnPoint.
            if (CarrySkill.Carp==1)
            {
                CarrySkill.moveTargetPos.Add(new Vector3(20, 0, CarrySkill.pos.z));
            }
            else
            {
                CarrySkill.moveTargetPos.Add(new Vector3(6, 0, CarrySkill.pos.z));
            }         
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Unit,
                new KeyValuesUpdate("CreateUnit", CarrySkill));
            Debug.Log("召唤=" + item.EntityBase.CfgId);
        }
        //召唤技能单位
        private void CastSkillUnit(Components item)
        {
            // Spawns a Skill unit that starts in the Attack state, with World set. The config id
            // is chosen from Attack_Val_1 the same way CastUnit does.
            UnitIniData CarrySkill = new UnitIniData();
            CarrySkill.Carp = item.EntityBase.Carp;
            if (item.EntityAttack.Attack_Val_1<0)
            {
                CarrySkill.UnitId_Cfg = Game.C_CfgData.DataCfg_Setting[(-item.EntityAttack.Attack_Val_1)].ValArray[Random.Range(0,Game.C_CfgData.DataCfg_Setting[(-item.EntityAttack.Attack_Val_1)].ValArray.Length)];
            }
            else
            {
                CarrySkill.UnitId_Cfg = item.EntityAttack.Attack_Val_1;
            }
            CarrySkill.AddAttack = item.EntityBase.AddAttack;
            CarrySkill.AddHpMax = item.EntityBase.AddHpMax;
            CarrySkill.AddHp = item.EntityBase.AddHpMax;
            CarrySkill.AddCrit = item.EntityBase.AddCrit;
            CarrySkill.AddSteal = item.EntityBase.AddSteal;
            CarrySkill.UnitSpawnType = Enum_UnitSpawnType.Skill;
            CarrySkill.UnitBattle = Enum_UnitBattle.Attack;
            CarrySkill.World = true;
            UnitIniPosRot unitPoint = SpawnPoint(item);
            // Subtracting 13 on x and 2 on z undoes the offsets that SpawnPoint adds when
            // Attack_Val_3 is below 5.
            CarrySkill.pos.x = unitPoint.Pos.x-13;
            CarrySkill.pos.z = unitPoint.Pos.z-2;
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Unit,
                new KeyValuesUpdate("CreateUnit", CarrySkill));
            Debug.Log("召唤=" + item.EntityBase.CfgId);
        }
        //抽卡
        private void  DrawCard(Components item,bool Own=true)
        {
            // Slot mapping. Carp 1 gives own 1 and enemy 0; Carp −1 gives own 0 and enemy 1. With
            // Own false the roles swap, so the drawing player is the opponent.
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            int enemy = Mathf.Max(item.EntityBase.Carp * -1, 0);
            int player = 0;
            int opplayer = 0;
            if (Own)
            {
                player = own;
                opplayer = enemy;
            }
            else
            {
                player = enemy;
                opplayer = own;
            }
            // The hand limit is 10 plus the MaxNum_HandsCard bonus. When the hand is full nothing
            // is drawn, and only slot 1 gets the on-screen text.
            if (Game.C_TempData.Battle.List_Player[player].M_List_Cards_Hand.Count >= 10+ Game.C_TempData.Battle.List_Player[player].M_Dic_AttBatle[Enum_HeroBattleAtt.MaxNum_HandsCard])
            {
                if (player==1 )         // 玩家手牌已满
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShowText", 1002)); 
                }
                return;
            }
            List<BattleCardIniData> Cards = new List<BattleCardIniData>();
            // With Attack_Val_1 0, Cards is the deck list itself, so Cards[0] is the top card.
            // Otherwise it is a new list of the deck cards whose config Type equals Attack_Val_1,
            // in deck order.
            if (item.EntityAttack.Attack_Val_1==0)
            {
                Cards = Game.C_TempData.Battle.List_Player[player].M_List_Cards_Desk;
            }
            else
            {
                foreach (var card in Game.C_TempData.Battle.List_Player[player].M_List_Cards_Desk)
                {
                    if (Game.C_CfgData.DataCfg_Card[card.CfgId].Type == item.EntityAttack.Attack_Val_1)
                    {
                        Cards.Add(card);
                    }
                }
            }
            BattleCardIniData battleCard = new BattleCardIniData();
            if (Cards.Count > 0)
            {
                // The hand gets a copy with a fresh UId and the usual card changes. The original
                // is removed from the deck by reference.
                battleCard = Cards[0].CopyData(item.EntityBase.Carp);
                Game.C_TempData.Battle.List_Player[player].M_List_Cards_Desk.Remove(Cards[0]);
                ChangeCardAtt(battleCard,item,true);
                Game.C_TempData.Battle.List_Player[player].M_List_Cards_Hand.Add(battleCard);
            }
            else
            {
                // If the deck (or the filtered list) is empty, a new card of the player's
                // M_BaseCard is made instead, so a draw never fails.
                battleCard.Carp = item.EntityBase.Carp;
                battleCard.CfgId = Game.C_TempData.Battle.List_Player[player].M_BaseCard;
                ChangeCardAtt(battleCard,item,true);
                battleCard.Type = Game.C_CfgData.DataCfg_Card[battleCard.CfgId].Type;
                Game.C_TempData.Battle.List_Player[player].M_List_Cards_Hand.Add(battleCard);
            }
            // A card flagged Nothingness raises the other player's CoolHeart stat.
            CoolHeart(battleCard.CfgId,opplayer);
            EvenData draw = new EvenData(Enum_EvenType.DrawCard);
            if (Own)
            {
                // The card already in the hand is the same object, so setting its Carp here also
                // changes the hand. The event receives a separate copy.
                battleCard.Carp = item.EntityBase.Carp;
                draw._Carp = item.EntityBase.Carp;
                draw._CardIniData = battleCard.CopyData(item.EntityBase.Carp);
            }
            else
            {
                battleCard.Carp = -item.EntityBase.Carp;
                draw._Carp = -item.EntityBase.Carp;
                draw._CardIniData = battleCard.CopyData(-item.EntityBase.Carp);
            }
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard,
                new KeyValuesUpdate("GetCard", battleCard)); 
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven,
                new KeyValuesUpdate("BattleEven", draw));
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt,
                new KeyValuesUpdate("playerDeck", player));
        }

        /// <summary>
        /// Builds a new card and shuffles it into the owner's deck, or the opponent's deck when Own
        /// is false. Attack_Val_1 selects the source: 0 the head of the attacker's card queue,
        /// positive a random id from that settings entry, negative a class-based settings entry.
        /// </summary>
        private void DeskAddCard(Components item,bool Own=true)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            int enemy = Mathf.Max(item.EntityBase.Carp * -1, 0);
            int player = 0;
            if (Own)
            {
                player = own;
            }
            else
            {
                player = enemy;
            }
            BattleCardIniData battleCard = new BattleCardIniData();
            if (item.EntityAttack.Attack_Val_1 == 0)
            {
                // Only CfgId, Bless and Frist are taken from the queued card, and the card is then
                // removed from the queue.
                BattleCardIniData Cards = item.transform.GetComponent<EntityAmmoData>()._CardIniData[0];
                battleCard.CfgId = Cards.CfgId;
                battleCard.Bless = Cards.Bless;
                battleCard.Frist = Cards.Frist;
                item.transform.GetComponent<EntityAmmoData>()._CardIniData.RemoveAt(0);
            }
            else if(item.EntityAttack.Attack_Val_1>0)
            {
                int index = Random.Range(0,Game.C_CfgData.DataCfg_Setting[item.EntityAttack.Attack_Val_1].ValArray.Length);
                battleCard.CfgId = Game.C_CfgData.DataCfg_Setting[item.EntityAttack.Attack_Val_1].ValArray[index];
            }
            else
            {
                // The negative form always starts from the enemy slot's class. With M_Class 100
                // and Attack_Val_1 −3, the key is 103.
                int key = Game.C_TempData.Battle.List_Player[enemy].M_Class - item.EntityAttack.Attack_Val_1;
                int index = Random.Range(0,Game.C_CfgData.DataCfg_Setting[key].ValArray.Length);
                battleCard.CfgId = Game.C_CfgData.DataCfg_Setting[key].ValArray[index];
            }
            // An unknown id is logged before the config lookup on the next line uses it.
            if (!Game.C_CfgData.DataCfg_Card.ContainsKey(battleCard.CfgId))
            {
                Debug.Log(battleCard.CfgId);
            }
            battleCard.Type = Game.C_CfgData.DataCfg_Card[battleCard.CfgId].Type;
            if (Own)
            {
                battleCard.Carp = item.EntityBase.Carp;
            }
            else
            {
                battleCard.Carp = -item.EntityBase.Carp;
            }
            // No fresh UId is assigned here, unlike the cards that go to a hand.
            ChangeCardAtt(battleCard,item);
            battleCard.pos = item.transform.position;
            if (Game.C_TempData.Battle.List_Player[player].M_List_Cards_Desk.Count==0)
            {
                Game.C_TempData.Battle.List_Player[player].M_List_Cards_Desk.Add(battleCard); 
            }
            else
            {
                // Random.Range(0, Count) excludes Count, so the card lands before one of the
                // existing cards and never after the last. An empty deck is handled apart.
                int index = Random.Range(0, Game.C_TempData.Battle.List_Player[player].M_List_Cards_Desk.Count);
                Game.C_TempData.Battle.List_Player[player].M_List_Cards_Desk.Insert(index,battleCard);
            }
            Debug.Log("玩家"+player+" 卡放回牌库="+Game.C_TempData.Battle.List_Player[player].M_List_Cards_Desk.Count);
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("BackCard", battleCard));
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt, new KeyValuesUpdate("playerDeck", player));
        }

        /// <summary>
        /// Copies cards into the owner's hand, or into the owner's deck when hand is false.
        /// Attack_Val_1 picks the source: −1 the opponent's whole hand or deck, −2 the owner's own
        /// hand, 0 the queued card, 1 and 2 a random card from the owner's or the opponent's deck,
        /// 3 and 4 a random card from the owner's or the opponent's hand, 5 the first Type 3 card
        /// in the owner's hand.
        /// </summary>
        private void CopyAddCard(Components item,bool hand=true)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            int enemy = Mathf.Max(item.EntityBase.Carp * -1, 0);
            Debug.Log(Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Count+"  "+Game.C_TempData.Battle.List_Player[own].M_Dic_AttBatle[Enum_HeroBattleAtt.MaxNum_HandsCard]);
            // The hand-size check applies only to hand copies with a non-negative Attack_Val_1.
            // The negative modes can grow the hand or deck past the limit.
            if (hand && item.EntityAttack.Attack_Val_1>=0 && Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Count >= 10 + Game.C_TempData.Battle.List_Player[own].M_Dic_AttBatle[Enum_HeroBattleAtt.MaxNum_HandsCard])
            {
                if (own == 1)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShowText", 1002)); // 玩家手牌已满
                }
                return;
            }
            if (item.EntityAttack.Attack_Val_1 < 0)
            {
                if (item.EntityAttack.Attack_Val_1==-1)
                {
                    if (hand)
                    {
                        // The owner's hand is cleared, and ClearCard is sent, before the
                        // opponent's hand is copied into it. The result is a mirror of that hand
                        // with fresh UIds.
                        Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Clear();
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("ClearCard", own));
                        foreach (var card in Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Hand)
                        {
                            BattleCardIniData battleCard = card.CopyData(item.EntityBase.Carp);
                            ChangeCardAtt(battleCard,item,true);
                            Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Add(battleCard);
                            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard,
                                new KeyValuesUpdate("GetCard",
                                    battleCard)); 
                            // Each copied card is checked against the opponent's CoolHeart rule.
                            CoolHeart(battleCard.CfgId,enemy);
                        }
                    }
                    else
                    {
                        int index = 0;
                        foreach (var card in Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Desk)
                        {
                            BattleCardIniData battleCard = card.CopyData(item.EntityBase.Carp);
                            ChangeCardAtt(battleCard,item,true);
                            // Each copy goes to a random position in the owner's deck. The count
                            // grows as cards are added, and Random.Range(0, 0) gives 0 for an
                            // empty deck.
                            int key = Random.Range(0, Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Count);
                            Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Insert(key,battleCard);
                            // The index counter only limits the BackCard animation message to the
                            // first copied card.
                            if (index==0)
                            {
                                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("BackCard", battleCard));
                                index++;
                            }
                        }
                        Debug.Log("玩家"+ own+" 复制对方卡库="+Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Count);
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt, new KeyValuesUpdate("playerDeck", own));
                        // Deck mirroring has its own tail, so it returns before the shared tail
                        // further down.
                        return;
                    }
                }
                else if (item.EntityAttack.Attack_Val_1 == -2)
                {
                    // Each card in the owner's hand is copied into the owner's deck, with a
                    // BackCard and deck-count message for each one.
                    foreach (var card in Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand)
                    {
                        BattleCardIniData battleCard = card.CopyData(item.EntityBase.Carp);
                        ChangeCardAtt(battleCard,item,true);
                        if (Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Count==0)
                        {
                            Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Add(battleCard); 
                        }
                        else
                        {
                            int index = Random.Range(0, Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Count);
                            Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Insert(index,battleCard);
                        }
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("BackCard", battleCard));
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt, new KeyValuesUpdate("playerDeck", own));
                    }
                }
            }
            else
            {
                BattleCardIniData battleCard = new BattleCardIniData();
                
                if (item.EntityAttack.Attack_Val_1==0)
                {
                    // The head of the attacker's card queue is copied and then removed from the
                    // queue.
                    BattleCardIniData Cards = item.transform.GetComponent<EntityAmmoData>()._CardIniData[0];
                    battleCard = Cards.CopyData(item.EntityBase.Carp);
                    item.transform.GetComponent<EntityAmmoData>()._CardIniData.RemoveAt(0);
                }
                else if (item.EntityAttack.Attack_Val_1==1)
                {
                    if (Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Count>0)
                    {
                        int key = Random.Range(0, Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Count);
                        battleCard = Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk[key].CopyData(item.EntityBase.Carp);
                    }
                    else
                    {
                        // With an empty source deck, a plain card of that player's M_BaseCard is
                        // used. Modes 3 and 4 instead return when the hand is empty.
                        battleCard.CfgId = Game.C_TempData.Battle.List_Player[own].M_BaseCard;
                    }
                }
                else if (item.EntityAttack.Attack_Val_1==2)
                {
                    if (Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Desk.Count>0)
                    {
                        int key = Random.Range(0, Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Desk.Count);
                        battleCard = Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Desk[key].CopyData(item.EntityBase.Carp);
                    }
                    else
                    {
                        battleCard.CfgId = Game.C_TempData.Battle.List_Player[enemy].M_BaseCard;
                    }
                }
                else if (item.EntityAttack.Attack_Val_1==3)
                {
                    if (Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Count>0)
                    {
                        int key = Random.Range(0, Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Count);
                        battleCard = Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand[key].CopyData(item.EntityBase.Carp);
                    }
                    else
                    {
                        return;
                    }
                }
                else if (item.EntityAttack.Attack_Val_1==4)
                {
                    if (Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Hand.Count>0)
                    {
                        int key = Random.Range(0, Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Hand.Count);
                        battleCard = Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Hand[key].CopyData(item.EntityBase.Carp);
                    }
                    else
                    {
                        return;
                    }
                }
                else if (item.EntityAttack.Attack_Val_1==5)
                {
                    // HandLeftCard gives the index of the first Type 3 card in the owner's hand,
                    // or −1 if there is none.
                    int key = HandLeftCard(3,own);
                    Debug.Log(key);
                    if (key == -1)
                    {
                        return;
                    }
                    else
                    {
                        battleCard = Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand[key].CopyData(item.EntityBase.Carp);
                    }
                }
                // Every copied card ends up owned by the caster's side, with a fresh UId and the
                // card changes, and its Type is read from config.
                battleCard.Carp = item.EntityBase.Carp;
                ChangeCardAtt(battleCard,item,true);
                battleCard.Type = Game.C_CfgData.DataCfg_Card[battleCard.CfgId].Type;
                // Hand copies return here. The deck insertion below only runs when hand is false.
                if (hand)
                {
                    Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Add(battleCard);
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard,
                        new KeyValuesUpdate("GetCard",
                            battleCard)); 
                    CoolHeart(battleCard.CfgId,enemy);
                    return;
                }
                if (Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Count==0)
                {
                    Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Add(battleCard); 
                }
                else
                {
                    int index = Random.Range(0, Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Count);
                    Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Insert(index,battleCard);
                }
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("BackCard", battleCard));
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt, new KeyValuesUpdate("playerDeck", own));
            }
        }

        /// <summary>
        /// Moves a card from the opponent to the owner's hand. There is no hand-size check.
        /// Attack_Val_1 −1 takes from the opponent's hand; any other value takes from the
        /// opponent's deck, where 0 means any card and other values filter by card Type.
        /// </summary>
        private void TakeCard(Components item)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            int enemy = Mathf.Max(item.EntityBase.Carp * -1, 0);
            BattleCardIniData battleCard = new BattleCardIniData();
            if (item.EntityAttack.Attack_Val_1==-1)
            {
                //随机一张
                if (Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Hand.Count>0)
                {
                    int key = Random.Range(0, Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Hand.Count);
                    // The stolen hand card is copied, and DiscardCard is sent with the original
                    // before it is removed at the same index. This branch does not apply
                    // ChangeCardAtt.
                    battleCard = Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Hand[key].CopyData(item.EntityBase.Carp);
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard,new KeyValuesUpdate("DiscardCard",Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Hand[key]));
                    Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Hand.RemoveAt(key);
                }
                else
                {
                    // When the opponent's hand is empty, a plain card of the opponent's M_BaseCard
                    // is given instead.
                    battleCard.CfgId = Game.C_TempData.Battle.List_Player[enemy].M_BaseCard;
                }  
            }
            else
            {
                List<BattleCardIniData> Cards = new List<BattleCardIniData>();
                if (item.EntityAttack.Attack_Val_1 == 0)
                {
                    // With filter 0, Cards is the opponent's deck list itself, so the removal
                    // below finds the same reference.
                    Cards = Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Desk;
                }
                else
                {
                    foreach (var card in Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Desk)
                    {
                        if (Game.C_CfgData.DataCfg_Card[card.CfgId].Type == item.EntityAttack.Attack_Val_1)
                        {
                            Cards.Add(card);
                        }
                    }
                }
                if (Cards.Count > 0)
                {
                    int key = Random.Range(0, Cards.Count);
                    battleCard = Cards[key].CopyData(item.EntityBase.Carp);
                    ChangeCardAtt(battleCard,item,true);
                    // The original card leaves the opponent's deck. The copy, with a fresh UId,
                    // goes to the owner.
                    Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Desk.Remove(Cards[key]);
                }
                else
                {
                    battleCard.Carp = item.EntityBase.Carp;
                    battleCard.CfgId = Game.C_TempData.Battle.List_Player[enemy].M_BaseCard;
                    ChangeCardAtt(battleCard,item,true);
                    battleCard.Type = Game.C_CfgData.DataCfg_Card[battleCard.CfgId].Type;
                }
                // The opponent's deck count is refreshed whichever deck branch ran.
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt, new KeyValuesUpdate("playerDeck", enemy));
            }
            Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Add(battleCard);
            Debug.Log("玩家"+own+" 偷取获得卡="+battleCard.CfgId);
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard,
                new KeyValuesUpdate("GetCard",
                    battleCard));
            CoolHeart(battleCard.CfgId,enemy);
        }

        /// <summary>
        /// Turns a queued entity into its card. The head of the attacker's card queue holds an
        /// entity config id, and DataCfg_Entity maps it to UnitCard. The result is added to the
        /// owner's hand within the hand limit.
        /// </summary>
        private void EntityCard(Components item)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            int enemy = Mathf.Max(item.EntityBase.Carp * -1, 0);
            if (Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Count >= 10+ Game.C_TempData.Battle.List_Player[own].M_Dic_AttBatle[Enum_HeroBattleAtt.MaxNum_HandsCard])
            {
                if (own==1 )         // 玩家手牌已满
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShowText", 1002)); 
                }
                return;
            }
            BattleCardIniData battleCard = new BattleCardIniData();
            if (item.EntityAttack.Attack_Val_1==0)
            {
                //实体
                int key = item.transform.GetComponent<EntityAmmoData>()._CardIniData[0].CfgId;
                // Only Attack_Val_1 0 sets CfgId. With any other value the card keeps the CfgId of
                // a new BattleCardIniData.
                battleCard.CfgId = Game.C_CfgData.DataCfg_Entity[key].UnitCard;
                item.transform.GetComponent<EntityAmmoData>()._CardIniData.RemoveAt(0);
            }
            battleCard.Carp = item.EntityBase.Carp;
            ChangeCardAtt(battleCard,item,true);
            battleCard.Type = Game.C_CfgData.DataCfg_Card[battleCard.CfgId].Type;
            Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Add(battleCard);
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard,
                new KeyValuesUpdate("GetCard",
                    battleCard));
            CoolHeart(battleCard.CfgId,enemy);
        }

        /// <summary>
        /// Changes deck cards in place, with no new UIds. Attack_Val_1 0 changes every card in the
        /// owner's deck; any other value only changes cards of that config Type. ChangeCardAtt
        /// applies Attack_Val_3 to attack and HP and Attack_Val_2 to cost.
        /// </summary>
        private void DeskAtt(Components item)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            foreach (var card in Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk)
            {
                if (item.EntityAttack.Attack_Val_1 == 0 || 
                    Game.C_CfgData.DataCfg_Card[card.CfgId].Type == item.EntityAttack.Attack_Val_1)
                {
                    ChangeCardAtt(card,item);
                }
            }
        }

        /// <summary>
        /// Changes cards in the owner's hand in place. −2 changes the hand card whose UId equals
        /// the head of the attacker's queue and then removes that queue entry. −1 changes one
        /// random card. 0 changes all cards. 1–10 changes the cards of that Type. Above 10 changes
        /// only the first card of Type Attack_Val_1 − 10.
        /// </summary>
        private void HandAtt(Components item)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            if (item.EntityAttack.Attack_Val_1==-2)
            {
                int key = item.transform.GetComponent<EntityAmmoData>()._CardIniData[0].UId;
                BattleCardIniData battleCard = Game.C_TempData.Battle.List_Player[own].Cards_Hand_Uid(key);
                ChangeCardAtt(battleCard,item);
                item.transform.GetComponent<EntityAmmoData>()._CardIniData.RemoveAt(0);
            }
            else if (item.EntityAttack.Attack_Val_1==-1)
            {
                if (Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Count==0)
                {
                    return;
                }
                else
                {
                    int index = Random.Range(0, Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Count);
                    BattleCardIniData battleCard = Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand[index];
                    ChangeCardAtt(battleCard,item);
                } 
            }
            else
            {
                if (Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Count==0)
                {
                    return;
                }
                else
                {
                    foreach (var card in Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand)
                    {
                        int Type = 0;
                        // Example: Attack_Val_1 13 looks for Type 3 and stops after the first
                        // match, sending CardUpAtt before returning.
                        if (item.EntityAttack.Attack_Val_1 > 10)
                        {
                            Type = item.EntityAttack.Attack_Val_1 - 10;
                        }
                        else
                        {
                            Type = item.EntityAttack.Attack_Val_1;
                        }
                        if (item.EntityAttack.Attack_Val_1 == 0|| Game.C_CfgData.DataCfg_Card[card.CfgId].Type == Type)
                        {
                            ChangeCardAtt(card ,item);
                            if (item.EntityAttack.Attack_Val_1 > 10)
                            {
                                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardUpAtt", 0));
                                return;
                            }
                        }
                    }
                }  
            }
            // The hand display is refreshed once after the change. The empty-hand paths return
            // before this.
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardUpAtt", 0));
        }

        /// <summary>
        /// Does not change the hand itself; it sends DiscardCard on the Player key. Attack_Val_1 0
        /// names the last card in the hand; 1 sends one message per card.
        /// </summary>
        private void DiscardCard(Components item)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            int count = Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Count;
            if (item.EntityAttack.Attack_Val_1==0)
            {
                if (count>0)
                {
                    BattleCardIniData battleCard = Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand[count - 1];
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.Player, new KeyValuesUpdate("DiscardCard", battleCard));
                }
            }
            else if (item.EntityAttack.Attack_Val_1==1)
            {
                // count is read once before the loop. Each pass sends whatever card is at index 0
                // at that moment.
                for (int i = 0; i < count; i++)
                {
                    BattleCardIniData battleCard = Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand[0];
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.Player, new KeyValuesUpdate("DiscardCard", battleCard));
                }
            }
        }

        /// <summary>
        /// Adds a random card from a settings list to a hand: the owner's hand, or the opponent's
        /// when Own is false. The hand limit is checked for the receiving player.
        /// </summary>
        private void RandCard(Components item,bool Own=true)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            int enemy = Mathf.Max(item.EntityBase.Carp * -1, 0);
            int player = 0;
            int opplayer = 0;
            if (Own)
            {
                player = own;
                opplayer = enemy;
            }
            else
            {
                player = enemy;
                opplayer = own;
            }
            if (Game.C_TempData.Battle.List_Player[player].M_List_Cards_Hand.Count >= 10+ Game.C_TempData.Battle.List_Player[player].M_Dic_AttBatle[Enum_HeroBattleAtt.MaxNum_HandsCard])
            {
                if (player ==1)         // 玩家手牌已满
                { 
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShowText", 1002));
                }
                return;
            }
            BattleCardIniData battleCard = new BattleCardIniData();
            int key = 0;
            // Choosing the settings key. 100 or more is used as is. 1–99 is added to the
            // receiver's class. 0 or less gives the other player's class minus the value. With
            // classes 200 and 300: Attack_Val_1 5 gives 205, and −5 gives 305.
            if (item.EntityAttack.Attack_Val_1 >= 100)
            {
                key = item.EntityAttack.Attack_Val_1;
            }
            else if (item.EntityAttack.Attack_Val_1 > 0)
            {
                key = item.EntityAttack.Attack_Val_1 + Game.C_TempData.Battle.List_Player[player].M_Class;
            }
            else
            {
                key = Game.C_TempData.Battle.List_Player[opplayer].M_Class - item.EntityAttack.Attack_Val_1;
            }
            int index = Random.Range(0,Game.C_CfgData.DataCfg_Setting[key].ValArray.Length);
            battleCard.CfgId = Game.C_CfgData.DataCfg_Setting[key].ValArray[index];
            // The fresh UId and the card changes come first; the Carp that marks the owning side
            // is set afterwards.
            ChangeCardAtt(battleCard,item,true);
            if (Own)
            {
                battleCard.Carp = item.EntityBase.Carp;
            }
            else
            {
                battleCard.Carp = -item.EntityBase.Carp;
            }
            battleCard.Type = Game.C_CfgData.DataCfg_Card[battleCard.CfgId].Type;
            Game.C_TempData.Battle.List_Player[player].M_List_Cards_Hand.Add(battleCard);
            Debug.Log("玩家"+player+" 随机获得卡="+battleCard.CfgId);
            CoolHeart(battleCard.CfgId,opplayer);
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard,
                new KeyValuesUpdate("GetCard",
                    battleCard));
        }

        /// <summary>
        /// Offers three cards from one settings list. Slot 1 gets the discovery UI to choose from;
        /// slot 0 takes the first offer at once. The key rule is the one RandCard uses, measured
        /// from the owner.
        /// </summary>
        private void DiscoveryCard(Components item)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            int enemy = Mathf.Max(item.EntityBase.Carp * -1, 0);
            if (Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Count >= 10+ Game.C_TempData.Battle.List_Player[own].M_Dic_AttBatle[Enum_HeroBattleAtt.MaxNum_HandsCard])
            {
                if (own == 1) // 玩家手牌已满
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShowText", 1002));
                }
                return;
            }
            
            int key = 0;
            if (item.EntityAttack.Attack_Val_1 >= 100)
            {
                key = item.EntityAttack.Attack_Val_1;
            }
            else if (item.EntityAttack.Attack_Val_1 > 0)
            {
                key = item.EntityAttack.Attack_Val_1 + Game.C_TempData.Battle.List_Player[own].M_Class;
            }
            else
            {
                key = Game.C_TempData.Battle.List_Player[enemy].M_Class - item.EntityAttack.Attack_Val_1;
            }
            
            // The first three entries of the list from RandomNoSeedList are used as indices into
            // ValArray.
            List<int> list = Game.C_RandSeed.RandomNoSeedList(Game.C_CfgData.DataCfg_Setting[key].ValArray.Length);
            List<BattleCardIniData> battleCards = new List<BattleCardIniData>();
            for (int i = 0; i < 3; i++)
            {
                BattleCardIniData battleCardIni = new BattleCardIniData();
                battleCardIni.Carp = item.EntityBase.Carp;
                battleCardIni.CfgId = Game.C_CfgData.DataCfg_Setting[key].ValArray[list[i]];
                battleCardIni.Type = Game.C_CfgData.DataCfg_Card[battleCardIni.CfgId].Type;
                ChangeCardAtt(battleCardIni,item,true);
                battleCards.Add(battleCardIni);
            }

            // For slot 1 the offer goes to the UIBattle_Discovery form, and nothing is added to
            // the hand here.
            if (own==1)
            {
                Game.C_UI.ShowUIForms("UIBattle_Discovery");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard,new KeyValuesUpdate("DiscoveryCards",battleCards));
                Debug.Log("发现卡");
            }
            else
            {
                Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Add(battleCards[0]);
                Debug.Log("玩家"+own+" 发现获得卡="+battleCards[0].CfgId);
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard,
                    new KeyValuesUpdate("GetCard",
                        battleCards[0])); 
                CoolHeart(battleCards[0].CfgId,enemy);
            }
        }

        /// <summary>
        /// Offers copies of up to three random cards from the owner's deck (Attack_Val_1 0) or from
        /// the opponent's deck. The source deck is not changed. Missing offers are filled with that
        /// deck owner's M_BaseCard.
        /// </summary>
        private void DiscoveryCopyCard(Components item)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            int enemy = Mathf.Max(item.EntityBase.Carp * -1, 0);
            if (Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Count >= 10+ Game.C_TempData.Battle.List_Player[own].M_Dic_AttBatle[Enum_HeroBattleAtt.MaxNum_HandsCard])
            {
                if (own == 1) // 玩家手牌已满
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShowText", 1002));
                }
                return;
            }
            List<int> list = new List<int>();
            int num = 0;
            int key = 0;
            if (item.EntityAttack.Attack_Val_1 == 0)
            {
                num = Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Count;
                key = own;
            }
            else
            {
                num = Game.C_TempData.Battle.List_Player[enemy].M_List_Cards_Desk.Count;
                key = enemy;
            }
            // RandomNoSeedList is only called for a non-empty deck. With an empty deck num_ is 0,
            // so the empty list is never indexed.
            if (num>0)
            {
                list = Game.C_RandSeed.RandomNoSeedList(num);
            }
            List<BattleCardIniData> battleCards = new List<BattleCardIniData>();
            int num_ = Mathf.Min(3, num);
            for (int i = 0; i < num_; i++)
            {
                BattleCardIniData battleCardIni = Game.C_TempData.Battle.List_Player[key].M_List_Cards_Desk[list[i]].CopyData(item.EntityBase.Carp);
                battleCardIni.Carp = item.EntityBase.Carp;
                ChangeCardAtt(battleCardIni,item,true);
                battleCardIni.Type = Game.C_CfgData.DataCfg_Card[battleCardIni.CfgId].Type;
                battleCards.Add(battleCardIni);
            }
            // Padding to three. A deck of one card gives one copy and two base cards; an empty
            // deck gives three base cards.
            if (num<3)
            {
                for (int i = 0; i < 3-num; i++)
                {
                    BattleCardIniData battleCardIni = new BattleCardIniData();
                    battleCardIni.CfgId = Game.C_TempData.Battle.List_Player[key].M_BaseCard;
                    battleCardIni.Carp = item.EntityBase.Carp;
                    ChangeCardAtt(battleCardIni,item,true);
                    battleCardIni.Type = Game.C_CfgData.DataCfg_Card[battleCardIni.CfgId].Type;
                    battleCards.Add(battleCardIni);
                }
            }

            if (own==1)
            {
                Game.C_UI.ShowUIForms("UIBattle_Discovery");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard,new KeyValuesUpdate("DiscoveryCards",battleCards));
                Debug.Log("发现卡");
            }
            else
            {
                Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Add(battleCards[0]);
                Debug.Log("玩家"+own+" 发现获得卡="+battleCards[0].CfgId);
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard,
                    new KeyValuesUpdate("GetCard",
                        battleCards[0])); 
                CoolHeart(battleCards[0].CfgId,enemy);
            }
        }
        
        /// <summary>
        /// Changes the owner's maximum mana, then the current mana. Attack_Val_2 −1 refills; any
        /// other value is added to the current mana.
        /// </summary>
        private void ManaGrow(Components item)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            Game.C_TempData.Battle.List_Player[own].M_ManaMax = Game.C_TempData.Battle.List_Player[own].M_ManaMax+item.EntityAttack.Attack_Val_1;

            // The maximum is kept between 1 and 10 plus the MaxNum_Mana bonus. Example: max 9,
            // Attack_Val_1 3 and bonus 0 give 12, clamped to 10. Attack_Val_1 −20 gives 1.
            Game.C_TempData.Battle.List_Player[own].M_ManaMax = Mathf.Min(Mathf.Max(Game.C_TempData.Battle.List_Player[own].M_ManaMax,1),10+ Game.C_TempData.Battle.List_Player[own].M_Dic_AttBatle[Enum_HeroBattleAtt.MaxNum_Mana]);
            if (item.EntityAttack.Attack_Val_2==-1)
            {
                // When the ManaLeft stat is at least 1, the refill adds a full maximum on top of
                // the current mana, so mana can exceed the maximum. Otherwise current mana is set
                // to the maximum.
                if (Game.C_TempData.Battle.List_Player[own].M_Dic_AttBatle[Enum_HeroBattleAtt.ManaLeft]>=1)
                {
                    Game.C_TempData.Battle.List_Player[own].M_Mana += Game.C_TempData.Battle.List_Player[own].M_ManaMax; 
                }
                else
                {
                    Game.C_TempData.Battle.List_Player[own].M_Mana = Game.C_TempData.Battle.List_Player[own].M_ManaMax;
                }
                EvenData mana = new EvenData(Enum_EvenType.ManaUpdate); 
                mana._Carp = item.EntityBase.Carp;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven, new KeyValuesUpdate("BattleEven", mana));
            }
            else
            {
                // The flat gain is not clamped and sends no ManaUpdate event, only the ManaGrow UI
                // message below.
                Game.C_TempData.Battle.List_Player[own].M_Mana += item.EntityAttack.Attack_Val_2; 
            }
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("ManaGrow", own));
        }
        /// <summary>
        /// Gives the owner's hero one of the four properties that OtherAtt gives to units. Here
        /// Attack_Val_1 selects the property and Attack_Val_2 is the amount.
        /// </summary>
        private void HeroOtherAdd(Components item)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            EntityUnderFireData entityUnderFireData = Game.C_TempData.Battle.List_Player[own].M_HeroUnderFireData;
            // The hero's id for the floating text comes from the EntityBaseData on the same
            // GameObject as its EntityUnderFireData.
            string id = entityUnderFireData.gameObject.GetComponent<EntityBaseData>().UnitId.ToString();
            switch (item.EntityAttack.Attack_Val_1)
            {
                case 0:
                    entityUnderFireData.Redeem += item.EntityAttack.Attack_Val_2;
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                        new KeyValuesUpdate(id, 
                            new DamageText(entityUnderFireData.transform.position, item.EntityAttack.Attack_Val_2,
                                10008, false)));
                    break;
                case 1:
                    entityUnderFireData.Divine += item.EntityAttack.Attack_Val_2;
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                        new KeyValuesUpdate(id, 
                            new DamageText(entityUnderFireData.transform.position, item.EntityAttack.Attack_Val_2,
                                10009, false)));
                    break;
                case 2:
                    entityUnderFireData.Shield += item.EntityAttack.Attack_Val_2;
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.Damage,
                        new KeyValuesUpdate(id, 
                            new DamageText(entityUnderFireData.transform.position, item.EntityAttack.Attack_Val_2, 2, false)));
                    if (entityUnderFireData.HPBar != null)
                    {
                        entityUnderFireData.HPBar.hp = entityUnderFireData.Hp;
                        entityUnderFireData.HPBar.shield = entityUnderFireData.Shield;
                        entityUnderFireData.HPBar.UpdateHp();
                    }
                    // A hero shield change also raises OutHeroChangeHp, tagged with the caster's
                    // Carp and the Hero unit type.
                    EvenData hp = new EvenData(Enum_EvenType.OutHeroChangeHp);
                    hp._Carp = item.EntityBase.Carp;
                    hp._UnitType = Enum_UnitType.Hero;
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven, new KeyValuesUpdate("BattleEven", hp));
                    break;
                case 3:
                    entityUnderFireData.Back = item.EntityAttack.Attack_Val_2;
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                        new KeyValuesUpdate(id, 
                            new DamageText(entityUnderFireData.transform.position, item.EntityAttack.Attack_Val_2,
                                10007, false)));
                    break;
            }
        }

        /// <summary>
        /// Raises the owner's hero attack by Attack_Val_1 and adds Attack_Val_3 to the hero's
        /// Effect_Rand entry for key Attack_Val_2. The key is created if missing, even when the
        /// amount is 0.
        /// </summary>
        private void DamageAdd(Components item)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            EntityAttackData entityAttackData = Game.C_TempData.Battle.List_Player[own].M_HeroUnderFireData
                .GetComponent<EntityAttackData>();
            entityAttackData.Damage += item.EntityAttack.Attack_Val_1;
            if (entityAttackData.Effect_Rand.ContainsKey(item.EntityAttack.Attack_Val_2))
            {
                entityAttackData.Effect_Rand[item.EntityAttack.Attack_Val_2] += item.EntityAttack.Attack_Val_3;
            }
            else
            {
                entityAttackData.Effect_Rand.Add(item.EntityAttack.Attack_Val_2,item.EntityAttack.Attack_Val_3);
            }
            Debug.Log("玩家"+own+" 伤害提升="+item.EntityAttack.Attack_Val_1);
        }
        
        /// <summary>
        /// M_BaseCard is the fallback card id that DrawCard, TakeCard, CopyAddCard,
        /// DiscoveryCopyCard and PantAtt use when a deck or hand has nothing to give.
        /// </summary>
        private void BaseCardChange(Components item)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            Game.C_TempData.Battle.List_Player[own].M_BaseCard = item.EntityAttack.Attack_Val_1;
            Debug.Log("玩家"+own+" 基础卡改变="+item.EntityAttack.Attack_Val_1);
        }
        // 英雄属性
        private void HeroAtt(Components item)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            int key = 0;
            // −4 raises Attack for both players by Attack_Val_2. Then both heroes' Damage is cut
            // to a tenth, truncated: 57 becomes 5.
            if (item.EntityAttack.Attack_Val_1 == -4)
            {
                Game.C_TempData.Battle.List_Player[0].M_Dic_AttBatle[Enum_HeroBattleAtt.Attack] += item.EntityAttack.Attack_Val_2;
                Game.C_TempData.Battle.List_Player[1].M_Dic_AttBatle[Enum_HeroBattleAtt.Attack] += item.EntityAttack.Attack_Val_2;
                Transform transform_1 = Game.C_TempData.Battle.List_Player[0].M_HeroUnderFireData
                    .GetComponent<Transform>();
                Transform transform_2 = Game.C_TempData.Battle.List_Player[1].M_HeroUnderFireData
                    .GetComponent<Transform>();
                
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                    new KeyValuesUpdate("Hero", 
                        new DamageText(transform_1.position, item.EntityAttack.Attack_Val_2,
                            10101, false))); 
                
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                    new KeyValuesUpdate("Hero", 
                        new DamageText(transform_2.position, item.EntityAttack.Attack_Val_2,
                            10101, false))); 
                transform_1.gameObject.GetComponent<EntityAttackData>().Damage = (int) (transform_1.gameObject.GetComponent<EntityAttackData>().Damage*0.1f);
                transform_2.gameObject.GetComponent<EntityAttackData>().Damage = (int) (transform_2.gameObject.GetComponent<EntityAttackData>().Damage*0.1f);
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI,
                    new KeyValuesUpdate("ShowText",1005)); // 特训结束
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt, new KeyValuesUpdate("playerAtt", 1));
            }
            else if (item.EntityAttack.Attack_Val_1 == -3)
            {
                Game.C_TempData.Battle.List_Player[0].M_Dic_AttBatle[Enum_HeroBattleAtt.Attack] += item.EntityAttack.Attack_Val_2;
                Game.C_TempData.Battle.List_Player[0].M_Dic_AttBatle[Enum_HeroBattleAtt.Power] += item.EntityAttack.Attack_Val_2;
                Game.C_TempData.Battle.List_Player[1].M_Dic_AttBatle[Enum_HeroBattleAtt.Attack] += item.EntityAttack.Attack_Val_2;
                Game.C_TempData.Battle.List_Player[1].M_Dic_AttBatle[Enum_HeroBattleAtt.Power] += item.EntityAttack.Attack_Val_2;
                Vector3 pos_1 = Game.C_TempData.Battle.List_Player[0].M_HeroUnderFireData.GetComponent<Transform>().position;
                Vector3 pos_2 = Game.C_TempData.Battle.List_Player[1].M_HeroUnderFireData.GetComponent<Transform>().position;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                    new KeyValuesUpdate("Hero", 
                        new DamageText(pos_1, item.EntityAttack.Attack_Val_2,
                            10101, false))); 
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                    new KeyValuesUpdate("Hero", 
                        new DamageText(pos_1, item.EntityAttack.Attack_Val_2,
                            10103, false)));
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                    new KeyValuesUpdate("Hero", 
                        new DamageText(pos_2, item.EntityAttack.Attack_Val_2,
                            10101, false))); 
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                    new KeyValuesUpdate("Hero", 
                        new DamageText(pos_2, item.EntityAttack.Attack_Val_2,
                            10103, false)));
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI,
                    new KeyValuesUpdate("ShowText",1004)); // 特训成功
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt, new KeyValuesUpdate("playerAtt", 1));
            }
            else if (item.EntityAttack.Attack_Val_1 == -2)
            {
                // −2 adds Attack_Val_2 to the stats numbered 1 to 4 for the owner.
                for (int j = 1; j < 5; j++)
                {
                    Game.C_TempData.Battle.List_Player[own].M_Dic_AttBatle[(Enum_HeroBattleAtt)j] += item.EntityAttack.Attack_Val_2;
                }
                Transform transform = Game.C_TempData.Battle.List_Player[own].M_HeroUnderFireData
                    .GetComponent<Transform>();
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                    new KeyValuesUpdate("Hero", 
                        new DamageText(transform.position, item.EntityAttack.Attack_Val_2,
                            10105, false))); 
            }
            else
            {
                if (item.EntityAttack.Attack_Val_1==-1)
                {
                    // Random.Range(1, 5) excludes 5, so −1 picks one of the stats numbered 1 to 4.
                    key = Random.Range(1, 5);
                }
                else
                {
                    key = item.EntityAttack.Attack_Val_1;
                }
                // The indexer adds to an existing entry, so the dictionary must already hold this
                // stat. The floating text below only appears for the four stats with a text kind.
                Game.C_TempData.Battle.List_Player[own].M_Dic_AttBatle[(Enum_HeroBattleAtt) key] += item.EntityAttack.Attack_Val_2;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardUpAtt", 0));
                if (key == (int)Enum_HeroBattleAtt.Attack)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                        new KeyValuesUpdate("Hero", 
                            new DamageText(Game.C_TempData.Battle.List_Player[own].M_HeroUnderFireData
                                .GetComponent<Transform>().position, item.EntityAttack.Attack_Val_2,
                                10101, false)));  
                }
                if (key == (int)Enum_HeroBattleAtt.Defend)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                        new KeyValuesUpdate("Hero", 
                            new DamageText(Game.C_TempData.Battle.List_Player[own].M_HeroUnderFireData
                                .GetComponent<Transform>().position, item.EntityAttack.Attack_Val_2,
                                10102, false)));  
                }
                if (key == (int)Enum_HeroBattleAtt.Power)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                        new KeyValuesUpdate("Hero", 
                            new DamageText(Game.C_TempData.Battle.List_Player[own].M_HeroUnderFireData
                                .GetComponent<Transform>().position, item.EntityAttack.Attack_Val_2,
                                10103, false)));  
                }

                if (key == (int)Enum_HeroBattleAtt.Defence_Magic)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                        new KeyValuesUpdate("Hero", 
                            new DamageText(Game.C_TempData.Battle.List_Player[own].M_HeroUnderFireData
                                .GetComponent<Transform>().position, item.EntityAttack.Attack_Val_2,
                                10104, false)));   
                }
            }
            // Sent in every branch. The −3 and −4 branches have already refreshed slot 1 as well.
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt, new KeyValuesUpdate("playerAtt", own));
        }
        // 父单位弹药
        private void PantAmmo(Components item)
        {
            // Attack_Val_1 1 returns the parent to the Normal state and zeroes its trigger count.
            // Any other value strips the parent's ammo.
            GameObject pant = item.transform.parent.gameObject;
            int key = item.EntityAttack.Attack_Val_1; //0移除|1无效
            if (key==1)
            {
                pant.GetComponent<EntityBaseData>().State = Enum_UnitBattle.Normal;
                pant.GetComponent<EntityTriggerData>().TriggerNum = 0;
            }
            else
            {
                // Clearing OwnAmmo removes the parent from OnUpdate's attack condition until
                // OwnAmmo is set true again.
                pant.GetComponent<EntityAttackData>().OwnAmmo = false;
                int num = pant.GetComponent<EntityAmmoData>().Num;
                pant.GetComponent<EntityAmmoData>().Num = 0;
                // The TreaShow update is sent only when the parent actually had ammo, keyed by its
                // TriggerTreaIcon.
                if (num>0)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.TreaShow,
                        new KeyValuesUpdate(pant.GetComponent<EntityTriggerData>().TriggerTreaIcon.ToString(), "0"));
                }
            }
        }
        // 父单位属性
        private void PantAtt(Components item)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            GameObject pant = item.transform.parent.gameObject;
            EntityBaseData entityBase = pant.GetComponent<EntityBaseData>();
            int attValue = 0;
            int HpValue = 0;
            BattleCardIniData Card = new BattleCardIniData();
            if (item.EntityAttack.Attack_Val_1==0)
            {
                attValue = item.EntityAttack.Attack_Val_2;
                HpValue = item.EntityAttack.Attack_Val_3;
                pant.GetComponent<EntityAmmoData>().ShakeCamera = 5;
            }
            else if (item.EntityAttack.Attack_Val_1==1)
            {
                // Mode 1 scales with hand size. Four cards, Attack_Val_2 2 and Attack_Val_3 5 give
                // +8 attack and +20 HP. Mode 2 does the same with the deck count.
                int num = Game.C_TempData.Battle.List_Player[own].M_List_Cards_Hand.Count;
                attValue = num * item.EntityAttack.Attack_Val_2;
                HpValue = num * item.EntityAttack.Attack_Val_3;
            }
            else if (item.EntityAttack.Attack_Val_1==2)
            {
                int num = Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Count;
                attValue = num * item.EntityAttack.Attack_Val_2;
                HpValue = num * item.EntityAttack.Attack_Val_3;
            }
            else if (item.EntityAttack.Attack_Val_1==3)
            {
                int CardAtt = 0;
                int CardHp = 0;
                List<BattleCardIniData> Cards = new List<BattleCardIniData>();
                foreach (var card in Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk)
                {
                    // Mode 3 uses the first Type 3 card in the owner's deck and removes it. A card
                    // whose config has Attack 3 and Hp 4, with AddAttack 1 and AddHp 2, gives base
                    // values 4 and 6.
                    if (Game.C_CfgData.DataCfg_Card[card.CfgId].Type==3)
                    {
                        Cards.Add(card);
                    }
                }
                if (Cards.Count==0)
                {
                    // With no Type 3 card in the deck, the base card's config stats are used, and
                    // nothing leaves the deck.
                    int val = Game.C_TempData.Battle.List_Player[own].M_BaseCard;
                    CardAtt = Game.C_CfgData.DataCfg_Card[val].Attack;
                    CardHp = Game.C_CfgData.DataCfg_Card[val].Hp;
                    Card.CfgId = val;
                    Card.Carp = item.EntityBase.Carp;
                }
                else
                {
                    int val = Cards[0].CfgId;
                    CardAtt = Cards[0].AddAttack+Game.C_CfgData.DataCfg_Card[val].Attack;
                    CardHp = Cards[0].AddHp+Game.C_CfgData.DataCfg_Card[val].Hp;
                    Card = Cards[0].CopyData(item.EntityBase.Carp);
                    Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Remove(Cards[0]);
                }
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("ShowDeckCard", Card));
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt,
                    new KeyValuesUpdate("playerDeck", own));
                attValue = CardAtt * item.EntityAttack.Attack_Val_2 ; 
                HpValue = CardHp *item.EntityAttack.Attack_Val_3; 
            }else if (item.EntityAttack.Attack_Val_1==4)
            {
                // Mode 4 scales by the config Cost of a random deck card, or of the base card when
                // the deck is empty. The deck is not changed.
                int key_ = 0;
                if (Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Count==0)
                {
                    key_ = Game.C_TempData.Battle.List_Player[own].M_BaseCard;
                    Card.CfgId = key_;
                    Card.Carp = item.EntityBase.Carp;
                }
                else
                {
                    int key = Random.Range(0,Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk.Count);
                    key_ = Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk[key].CfgId;
                    Card = Game.C_TempData.Battle.List_Player[own].M_List_Cards_Desk[key].CopyData(item.EntityBase.Carp);
                }
                int val = Game.C_CfgData.DataCfg_Card[key_].Cost;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("ShowDeckCard", Card));
                attValue = val*item.EntityAttack.Attack_Val_2;
                HpValue = val * item.EntityAttack.Attack_Val_3;
            }
            
            // Attack is only raised when the parent has an EntityAttackData. AddAttack rises with
            // Damage, as in AttackAtt.
            if (attValue>0)
            {
                EntityAttackData entityAttack = pant.GetComponent<EntityAttackData>();
                EntityBaseData entityBaseData = pant.GetComponent<EntityBaseData>();
                if (entityAttack!=null)
                {
                    entityAttack.Damage += attValue;
                    entityBaseData.AddAttack += attValue;
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                        new KeyValuesUpdate(entityBase.UnitId.ToString(), 
                            new DamageText(pant.transform.position, attValue, 10001, false)));
                }
            }
            if (HpValue>0)
            {
                EntityUnderFireData entityUnderFireData = pant.GetComponent<EntityUnderFireData>();
                if (entityUnderFireData!=null)
                {
                    // HP and HpMax rise together, so the parent keeps the same missing HP.
                    entityUnderFireData.Hp += HpValue;
                    entityUnderFireData.HpMax += HpValue;
                    if (entityUnderFireData.HPBar!=null)
                    {
                        entityUnderFireData.HPBar.hp = entityUnderFireData.Hp;
                        entityUnderFireData.HPBar.hpmax = entityUnderFireData.HpMax;
                        entityUnderFireData.HPBar.UPdataTile();
                        entityUnderFireData.HPBar.UpdateHp();
                    }
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                        new KeyValuesUpdate(entityBase.UnitId.ToString(),
                            new DamageText(pant.transform.position, HpValue, 10002, true)));
                }
               
            }
        }
        //转发使用卡
        private void CallUesCard(Components item)
        {
            // The head of the attacker's card queue is copied and marked Trigger, then sent to be
            // cast. The queue entry is removed only after the copy is taken.
            BattleCardIniData battleCard 
                = item.transform.GetComponent<EntityAmmoData>()._CardIniData[0].CopyData(item.EntityBase.Carp);
            battleCard.Trigger = true;
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Player,
                new KeyValuesUpdate("CastSkill",battleCard));
            item.transform.GetComponent<EntityAmmoData>()._CardIniData.RemoveAt(0);
        }
        //自动使用 卡牌库 
        private void AutoUesCard(Components item)
        {
            // Plays a random copy of a card, marked Trigger. −1 draws from the owner's
            // M_List_Cards_Ues cards whose config Class is positive and differs from the player's
            // class. −2 draws from the discard list. Any other value finds nothing and returns.
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            List<BattleCardIniData> Cards = new List<BattleCardIniData>();
            if (item.EntityAttack.Attack_Val_1==-1)
            {
                foreach (var card in Game.C_TempData.Battle.List_Player[own].M_List_Cards_Ues)
                {
                    int Class = Game.C_TempData.Battle.List_Player[own].M_Class;
                    int CardC = Game.C_CfgData.DataCfg_Card[card.CfgId].Class;
                    if (CardC > 0 && Class != CardC)  
                    {
                        Cards.Add(card);
                    }
                }
            }
            else if (item.EntityAttack.Attack_Val_1==-2)
            {
                Cards = Game.C_TempData.Battle.List_Player[own].M_List_Cards_Discard;
            }
            if (Cards.Count==0)
            {
                return;
            }
            // Only a copy is sent, so the source list is unchanged.
            int key = Random.Range(0,Cards.Count);
            BattleCardIniData battleCard = Cards[key].CopyData(item.EntityBase.Carp);
            battleCard.Trigger = true;
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.AutoUesCard,
                new KeyValuesUpdate("AutoUesCard",battleCard));
        }

        /// <summary>
        /// Applies a card effect's numbers to one card. Attack_Val_3 drives attack and HP,
        /// Attack_Val_2 drives cost, and ChangeUid gives the card a new identity.
        /// </summary>
        private void ChangeCardAtt(BattleCardIniData card,Components item,bool ChangeUid=false)
        {
            if (ChangeUid)
            {
                // Post-increment: the card takes the current CardUID and the counter moves on, so
                // each new card gets a different, rising id.
                card.UId = Game.C_TempData.Battle.CardUID++;
            }
            // Attack_Val_3 100 doubles the total. PantAtt reads a card's attack as config Attack
            // plus AddAttack. Config 3 with AddAttack 1 becomes AddAttack 5, total 8, which is
            // twice 4. HP follows the same rule.
            if (item.EntityAttack.Attack_Val_3 == 100)
            {
                card.AddAttack = Game.C_CfgData.DataCfg_Card[card.CfgId].Attack +card.AddAttack * 2;
                card.AddHp = Game.C_CfgData.DataCfg_Card[card.CfgId].Hp +  card.AddHp * 2;
            }
            else
            {
                // Otherwise Attack_Val_3 adds that much attack and ten times that much HP: 2 gives
                // +2 attack and +20 HP.
                card.AddAttack += item.EntityAttack.Attack_Val_3;
                card.AddHp += item.EntityAttack.Attack_Val_3 * 10;
            }
            // Attack_Val_2 99 makes config Cost plus AddCost equal a random 0–9. Values of 100 or
            // more fix that sum at Attack_Val_2 − 100, so 103 gives 3. Smaller values, including
            // negatives, are added to AddCost.
            if (item.EntityAttack.Attack_Val_2==99)
            {
                card.AddCost =-Game.C_CfgData.DataCfg_Card[card.CfgId].Cost + Random.Range(0, 10);
            }
            else if (item.EntityAttack.Attack_Val_2 >= 100)
            {
                card.AddCost =-Game.C_CfgData.DataCfg_Card[card.CfgId].Cost +
                                  (item.EntityAttack.Attack_Val_2 - 100);
            }
            else
            {
                card.AddCost += item.EntityAttack.Attack_Val_2;
            }
        }
        
        /// <summary>
        /// Setting Pause makes OnUpdate stop at the next entity. GameEnd and the NewPlayer flag are
        /// set before the UIBattle_NewPlayer form opens.
        /// </summary>
        private void NewPlayerShow()
        {
            Game.C_TempData.Battle.Pause = true;
            Game.C_TempData.Battle.GameEnd = true;
            Game.C_SetData.NewPlayer = 1;
            Game.C_UI.ShowUIForms("UIBattle_NewPlayer");
        }

        /// <summary>
        /// Sends the caster's Carp and a dialogue id. Attack_Val_1 0 sends Attack_Val_2 as a plain
        /// dialogue. 1 and 2 send a pet or talent-pet dialogue, which uses that pet's configured
        /// Dialogue when Attack_Val_2 is 0.
        /// </summary>
        private void BattleDialogue(Components item)
        {
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            int[] val = new int[2];
            if (item.EntityAttack.Attack_Val_1==0)
            {
                val[0] = item.EntityBase.Carp;
                val[1] = item.EntityAttack.Attack_Val_2;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Dialogue, new KeyValuesUpdate("ShowDialogue", val));
            }else if (item.EntityAttack.Attack_Val_1==1)
            {
                val[0] = item.EntityBase.Carp;
                if (item.EntityAttack.Attack_Val_2==0)
                {
                    int pet = Game.C_TempData.Battle.List_Player[own].M_Pet;
                    val[1] = Game.C_CfgData.DataCfg_Pets[pet].Dialogue;
                }
                else
                {
                    val[1] =   item.EntityAttack.Attack_Val_2;
                }
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Dialogue, new KeyValuesUpdate("ShowPetDialogue", val));
            }else if (item.EntityAttack.Attack_Val_1==2)
            {
                val[0] = item.EntityBase.Carp;
                if (item.EntityAttack.Attack_Val_2==0)
                {
                    int pet = Game.C_TempData.Battle.List_Player[own].M_Talent_Pet;
                    val[1] = Game.C_CfgData.DataCfg_Pets[pet].Dialogue;
                }
                else
                {
                    val[1] =   item.EntityAttack.Attack_Val_2;
                }
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Dialogue, new KeyValuesUpdate("ShowTalentDialogue", val));
            }
        }
        //寻找手牌指定类型 0为任意
        private int HandLeftCard(int type,int playerId)
        {
            if (Game.C_TempData.Battle.List_Player[playerId].M_List_Cards_Hand.Count>0)
            {
                for (int i = 0; i < Game.C_TempData.Battle.List_Player[playerId].M_List_Cards_Hand.Count; i++)
                {
                    if (Game.C_TempData.Battle.List_Player[playerId].M_List_Cards_Hand[i].Type == type ||type==0)
                    {
                        return i;
                    }
                }
                return -1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// OpPlayer is a slot index. key turns it back into a Carp for the event: slot 0 becomes −1
        /// and slot 1 stays 1.
        /// </summary>
        private void CoolHeart(int CardCfgId,int OpPlayer)
        {
            int key = OpPlayer;         // 手牌返给对方
            if (key==0)
            {
                key = -1;
            }
            // Only cards whose config has Nothingness 1 count. Each one raises that player's
            // CoolHeart stat by one and raises a SoulRevival event.
            if (Game.C_CfgData.DataCfg_Card[CardCfgId].Nothingness==1)
            {
                Game.C_TempData.Battle.List_Player[OpPlayer].M_Dic_AttBatle[Enum_HeroBattleAtt.CoolHeart]++;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt,
                    new KeyValuesUpdate("playerAtt", OpPlayer));  
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardUpAtt", 0));
                EvenData coolHeart = new EvenData(Enum_EvenType.SoulRevival);
                coolHeart._Carp = key;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven,
                    new KeyValuesUpdate("BattleEven", coolHeart));
            }
        }

        /// <summary>
        /// Keeps TargetNow while its id is still in Target_Dic. Otherwise it picks the entry with
        /// the smallest m_Pos.x × Carp: the lowest x for Carp 1 and the highest x for Carp −1. An
        /// empty dictionary leaves TargetNow as it was.
        /// </summary>
        private void GetNowTarget(Components item)
        {
            EntityTargetData entityTarget = item.transform.GetComponent<EntityTargetData>();
            if (!entityTarget.Target_Dic.ContainsKey(item.EntityAttack.TargetNow.m_Id))
            {
                int x = 999999;
                foreach (var target in entityTarget.Target_Dic)
                {
                    if (target.Value.m_Pos.x * item.EntityBase.Carp < x)
                    {
                        x = (int) target.Value.m_Pos.x * item.EntityBase.Carp;
                        item.EntityAttack.TargetNow = target.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the unit to Id_Not unless the attacker's target data allows Repeat, or the attacker
        /// has no EntityTargetData.
        /// </summary>
        private void TakeTarget(Components item,int target)
        {
            EntityTargetData entityTarget = item.transform.GetComponent<EntityTargetData>();
            if (entityTarget != null && entityTarget.Repeat == false)
            {
                entityTarget.Id_Not.Add(target);
            }
        }
        //召唤单位位置
        private UnitIniPosRot SpawnPoint(Components item,bool Enemy=false)
        {
            UnitIniPosRot point = new UnitIniPosRot();
            int own = 0;
            if (Enemy)
            {
                own = -item.EntityBase.Carp;
            }
            else
            {
                own = item.EntityBase.Carp;
            }
            float x = 0;                                                                                      
            float z = 0;
            float Top = 2;
            float Down = 7;

            // Attack_Val_3 of 5 or more scatters around the caster's local position within RangeX
            // and RangeZ. Smaller values keep the world x and scatter only z, then shift by +13
            // and +2. CastSkillUnit undoes that shift.
            if (item.EntityAttack.Attack_Val_3 >=5)
            {
                x = Random.Range(
                    item.transform.localPosition.x - item.EntityAttack.RangeX,
                    item.transform.localPosition.x + item.EntityAttack.RangeX);
                z = Random.Range(
                    item.transform.localPosition.z - item.EntityAttack.RangeZ,
                   item.transform.localPosition.z + item.EntityAttack.RangeZ);
            }
            else
            {
                x = item.transform.position.x;
                z = Random.Range(
                    item.transform.position.z- item.EntityAttack.RangeZ,
                    item.transform.position.z + item.EntityAttack.RangeZ);
                x += 13;
                z += 2;
            }
            switch (item.EntityAttack.Attack_Val_2)
            {
                // −1 puts z in the middle of the band, (7 + 2) / 2 = 4.5.
                case -1:            //中
                    z = (Down+Top)/2;
                    break;
                case 1:
                    // Snaps z to a whole lane, then clamps it. 4.6 becomes 5.
                    z = Mathf.Min(Mathf.Max((int) Mathf.Round(z), Top), Down);
                    break;
                case 2:
                    Top += 0.5f;
                    Down -= 0.5f;
                    // Narrows the band to 2.5–6.5 and snaps z to half lanes. 4.2 becomes
                    // round(4.7) − 0.5 = 4.5, and 6.9 becomes 6.5.
                    z = Mathf.Min(Mathf.Max((int)Mathf.Round(z + 0.5f) - 0.5f, Top), Down);
                    break;
                case 3:
                    Top += 1;
                    Down -= 1;
                    // Narrows the band to 3–6. Case 3 rounds z; case 4 only clamps it.
                    z = Mathf.Min(Mathf.Max((int)Mathf.Round(z), Top), Down);
                    break;
                case 4:
                    Top += 1;
                    Down -= 1;
                    z = Mathf.Min(Mathf.Max(z, Top), Down);
                    break;
                default:
                    z = Mathf.Min(Mathf.Max(z, Top), Down);
                    break;
            }
            switch (item.EntityAttack.Attack_Val_3)
            {
                // −5 and −4 place the spawn at the side's end, x 6 for Carp 1 and 20 otherwise,
                // with z = clamp(z + 5.5 − ammo, 2, 7). With z 3 and 2 ammo, z is 6.5; −4 doubles
                // the ammo, giving 4.5. Without ammo data the point keeps its default.
                case -5:
                    if (item.transform.GetComponent<EntityAmmoData>() != null)          //当前弹药
                    {
                        int ammo =  Mathf.Max(item.transform.GetComponent<EntityAmmoData>().Num,0);
                        float ammoZ = Mathf.Min(Mathf.Max(item.transform.position.z+5.5f-ammo, 2f), 7f);
                        if (own==1)
                        {
                            point.Pos = new Vector3(6,0, ammoZ);     
                        }
                        else
                        {
                            point.Pos = new Vector3(20,0, ammoZ);   
                        }
                    }
                    break;
                case -4:
                    if (item.transform.GetComponent<EntityAmmoData>() != null)          //当前弹药*2
                    {
                        int ammo =  Mathf.Max(item.transform.GetComponent<EntityAmmoData>().Num,0);
                        ammo *= 2;
                        float ammoZ = Mathf.Min(Mathf.Max(item.transform.position.z+5.5f-ammo, 2f), 7f);
                        if (own==1)
                        {
                            point.Pos = new Vector3(6,0, ammoZ);     
                        }
                        else
                        {
                            point.Pos = new Vector3(20,0, ammoZ);   
                        }
                    }
                    break;
                case -3:
                    // x + own moves the point one unit in the Carp direction before clamping to
                    // the field, x 6 to 20.
                    point.Pos.x = Mathf.Min(Mathf.Max(x+own, 6), 20);               //原位置
                    point.Pos.y = 0;
                    point.Pos.z = z;
                    break;
                case -2:
                    point.Pos.x = 0;
                    point.Pos.y = 0;
                    point.Pos.z = z-2;
                    break;
                case -1:
                    point.Pos.x = Mathf.Min(Mathf.Max(x, 6), 20);               //原位置
                    // Spawns 5 units up and rotated 90 on X.
                    point.Pos.y = 5;
                    point.Pos.z = z;
                    point.Rotate_X = 90;
                    break;
                case 0:
                    point.Pos.x = Mathf.Min(Mathf.Max(x, 6), 20);               //原位置
                    point.Pos.y = 0;
                    point.Pos.z = z;
                    break;
                case 1:                                                           //本方
                    // Keeps the spawn in the caster's own part of the field: x 6–10 for Carp 1,
                    // 16–20 otherwise. Case 2 allows up to the middle, x 13.
                    if (own == 1)
                    {
                        point.Pos.x =Mathf.Min(Mathf.Max(x, 6), 10);
                    }
                    else
                    {
                        point.Pos.x = Mathf.Min(Mathf.Max(x, 16), 20); 
                    }
                    point.Pos.y = 0;
                    point.Pos.z = z;
                    break;
                case 2:                                                           // 连协
                    if (own == 1)
                    {
                        point.Pos.x = Mathf.Min(Mathf.Max(x, 6), 13);
                    }
                    else
                    {
                        point.Pos.x = Mathf.Min(Mathf.Max(x, 13), 20);
                    }
                    point.Pos.y = 0;
                    point.Pos.z = z;
                    break;
                case 3:                                                           // 后方
                    if (item.transform.GetComponent<EntityAmmoData>() != null)    // 前方弹药
                    {
                        int ammo =  Mathf.Max(item.transform.GetComponent<EntityAmmoData>().Num,0);
                        point.Pos.x = Mathf.Min(Mathf.Max(x+own, 6), 20);
                        point.Pos.y = 0;
                        // Like case −5, but z = clamp(z + 4 − ammo, 2, 7), and x shifts one unit
                        // toward the Carp direction.
                        point.Pos.z = Mathf.Min(Mathf.Max(item.transform.position.z+4-ammo, 2f), 7f);
                    }
                    break;
                case 4:                                                           // 交换
                    if (own==1)
                    {
                        point.Pos = new Vector3(6,0,z);  
                    }
                    else
                    {
                        point.Pos = new Vector3(20,0,z);   
                    }
                    break;
                case 5:                                                           // 上场
                    // Spawns above the field at height 10, scattered by RangeX and RangeZ around x
                    // 13, z 4.5, and rotated 90 on X.
                    Vector3 SkillRPos = new Vector3(13,10,4.5f);
                    point.Pos = new Vector3(Random.Range(
                        SkillRPos.x - item.EntityAttack.RangeX, SkillRPos.x +  item.EntityAttack.RangeX),
                        SkillRPos.y,
                        Random.Range(SkillRPos.z - item.EntityAttack.RangeZ, SkillRPos.z +  item.EntityAttack.RangeZ));
                    point.Rotate_X = 90;
                    break;
                case 6:                         // 原点
                    // Cases 6 and 7 keep the scattered x and fix z at 0 or 10, facing 360 or 180.
                    // Any value with no case leaves point at its default.
                    point.Pos = new Vector3(x,0,0);
                    point.RotateCarp_Y = 360;
                    break;
                case 7:                        // 大本营
                    point.Pos = new Vector3(x,0,10);
                    point.RotateCarp_Y = 180;
                    break;
            }
            return point;
        }

        private void EffectShow(Components item)           // 攻击特效
        {
            // Only positive AttackEffect ids are shown here, at the attacker (type 1). Negative
            // ids are shown by DamageFunction as a type 2 effect from the attacker to the hit
            // point.
            if (item.EntityAttack.AttackEffect>0)
            {
                EffectIniData effectIniData = new EffectIniData();
                effectIniData.Id = item.EntityAttack.AttackEffect;
                effectIniData.Star = item.transform.position;
                effectIniData.Type = 1;
                effectIniData.Carp = item.EntityBase.Carp;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Effect,
                    new KeyValuesUpdate("Effect",effectIniData)); 
            }
        }

        private void AudioShow(Components item)            // 攻击音效
        {
            if (item.EntityAttack.AudioHit>0)
            {
                // The sound name is built from the number. AudioHit 3 plays "Battle_3_Hit"; 0 or
                // less plays nothing.
                Game.C_Audio.PlaySound("Battle_" + item.EntityAttack.AudioHit + "_Hit");
            }
        }

        /// <summary>
        /// Applies one direct hit. Dead targets are ignored. A reflected or negated hit returns
        /// before any crit, lifesteal, HP change, text or TakeTarget.
        /// </summary>
        private void DamageFunction(Components item,UnderComponents itemUnder)
        {
            if (itemUnder.EntityUnderFire.Hp <= 0)
            {
                return;
            }
            int val = 0; 
            bool crit = false; 
            int DamageType = 0;  // 0 物理  1 法术  -1无效 -2必杀
            // Attack_Val_3 3 counts as physical, while 2, 4 and the other values count as spell.
            // DamageBack and DamageVal also read 3 and 4 as a pair.
            if (item.EntityAttack.Attack_Val_3==0 || item.EntityAttack.Attack_Val_3==3)
            {
                DamageType = 0;          // 物伤
            }else if (item.EntityAttack.Attack_Val_3==-1)
            {
                DamageType = -1;        // 无效
            }else if (item.EntityAttack.Attack_Val_3==-2)
            {
                DamageType = -2;        // 必杀
            }
            else
            {
                DamageType = 1;         // 法伤
            }

            if (DamageBack(item,itemUnder))     //反弹
            {
                return;
            }
            crit = CritJudge(item,itemUnder,DamageType);
            val = DamageVal(item,itemUnder,crit,DamageType);
            // Lifesteal heals the attacker's side from the full hit value, before the target's
            // shield absorbs any of it.
            DamageLifeSteal(item,itemUnder,DamageType,val);
            // The HP fraction before the hit, for the half-HP check. HP 60 of 100 gives 0.6.
            float hpper = itemUnder.EntityUnderFire.Hp / (itemUnder.EntityUnderFire.HpMax * 1f);
            if (itemUnder.EntityUnderFire.Shield <= 0)
            {
                itemUnder.EntityUnderFire.Hp -= val;
            }
            else
            {
                // The shield absorbs first. Shield 20 against a hit of 50 takes 30 from HP, drops
                // the shield to 0 and raises ShieldZero. Shield 60 against 50 leaves 10 shield and
                // HP unchanged.
                if (itemUnder.EntityUnderFire.Shield <= val)
                {
                    itemUnder.EntityUnderFire.Hp -= val - itemUnder.EntityUnderFire.Shield;
                    itemUnder.EntityUnderFire.Shield = 0;
                    EvenData shieldzero = new EvenData(Enum_EvenType.ShieldZero);
                    shieldzero._UnitId = itemUnder.EntityBase.UnitId;
                    shieldzero._Carp = itemUnder.EntityBase.Carp;
                    shieldzero._UnitType = itemUnder.EntityBase.Type;
                    shieldzero._UnitClass = itemUnder.EntityBase.Class;
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven,
                        new KeyValuesUpdate("BattleEven", shieldzero));
                }
                else
                {
                    itemUnder.EntityUnderFire.Shield -= val;
                }   
            } 
            float hpnow = itemUnder.EntityUnderFire.Hp / (itemUnder.EntityUnderFire.HpMax * 1f);
            
            // 血量跌破50%
            if (hpper>0.5f && hpnow<=0.5f)
            {
                EvenData hp = new EvenData(Enum_EvenType.UnitHpLeft);
                hp._UnitId = itemUnder.EntityBase.UnitId;
                hp._CfgId = itemUnder.EntityBase.CfgId;
                hp._Carp = itemUnder.EntityBase.Carp;
                hp._UnitType = itemUnder.EntityBase.Type;
                hp._UnitClass = itemUnder.EntityBase.Class;
                hp._CardIniData = new BattleCardIniData();
                hp._CardIniData.UId = hp._UnitId;
                hp._CardIniData.CfgId = hp._CfgId;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven,
                    new KeyValuesUpdate("BattleEven", hp));
            }
            TakeTarget(item, itemUnder.EntityBase.UnitId);
            // On-hit effects are rolled even when this hit is lethal, before the death check.
            DamageEffect(item,itemUnder);                                 //附加效果
            Vector3 pos;
            if (itemUnder.EntityBase.Size==5)
            {
                pos = new Vector3(itemUnder.transform.position.x, 0, item.transform.position.z);
            }
            else
            {
                pos = itemUnder.transform.position;
            }
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Damage,
                new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                    new DamageText(pos , val, 0, crit))); 
            if (itemUnder.EntityUnderFire.Hp<=0)
            {
                // A Redeem point turns a lethal hit into rebirth at 100 HP, or at HpMax if that is
                // lower (80 for an 80-max unit), and uses up one point.
                if (itemUnder.EntityUnderFire.Redeem>0)
                {
                    itemUnder.EntityUnderFire.Hp = 100;
                    if (itemUnder.EntityUnderFire.Hp>itemUnder.EntityUnderFire.HpMax)
                    {
                        itemUnder.EntityUnderFire.Hp = itemUnder.EntityUnderFire.HpMax;
                    }
                    itemUnder.EntityUnderFire.Redeem--;
                    EvenData redeem = new EvenData(Enum_EvenType.UnitRebirth);
                    redeem._UnitId = itemUnder.EntityBase.UnitId;
                    redeem._CfgId = itemUnder.EntityBase.CfgId;
                    redeem._Carp = itemUnder.EntityBase.Carp;
                    redeem._UnitType = itemUnder.EntityBase.Type;
                    redeem._UnitClass = itemUnder.EntityBase.Class;
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven,
                        new KeyValuesUpdate("BattleEven", redeem));
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                        new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                            new DamageText(itemUnder.transform.position, 0,
                                10008, false))); 
                }
                else
                {
                    // UnderDie describes the fallen unit, and UnitKill describes the killer. Both
                    // carry a card whose UId and CfgId are the fallen unit's.
                    EvenData die = new EvenData(Enum_EvenType.UnderDie);
                    die._UnitId = itemUnder.EntityBase.UnitId;
                    die._CfgId = itemUnder.EntityBase.CfgId;
                    die._Carp = itemUnder.EntityBase.Carp;
                    die._UnitType = itemUnder.EntityBase.Type;
                    die._UnitClass =  itemUnder.EntityBase.Class;
                    die._CardIniData = new BattleCardIniData();
                    die._CardIniData.UId = die._UnitId;
                    die._CardIniData.CfgId = die._CfgId;
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven,
                        new KeyValuesUpdate("BattleEven", die));

                    EvenData kill = new EvenData(Enum_EvenType.UnitKill);
                    // Bullets made by AttackThrowBullet carry their thrower's data, so their kills
                    // are credited to the thrower's UnitId.
                    if (item.EntityBase.PantUnderFire != null)
                    {
                        kill._UnitId = item.EntityBase.PantBaseData.UnitId;
                    }
                    else
                    {
                        kill._UnitId = item.EntityBase.UnitId;
                    }
                    kill._CfgId = item.EntityBase.CfgId;
                    kill._Carp = item.EntityBase.Carp;
                    kill._UnitType = item.EntityBase.Type;
                    kill._UnitClass = item.EntityBase.Class;
                    kill._CardIniData = new BattleCardIniData();
                    kill._CardIniData.UId = die._UnitId;
                    kill._CardIniData.CfgId = die._CfgId;
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven,
                        new KeyValuesUpdate("BattleEven", kill));

                    // A hero's death pauses the battle and reports a loss for the hero's Carp.
                    if (itemUnder.EntityBase.Type == Enum_UnitType.Hero)
                    {
                        Game.C_TempData.Battle.Pause = true;
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.GameEnd,
                            new KeyValuesUpdate("Lose", itemUnder.EntityBase.Carp));    
                    }
                }
            }
            // The bar is refreshed after any rebirth, so it shows the restored HP.
            if (itemUnder.EntityUnderFire.HPBar!=null)
            {
                itemUnder.EntityUnderFire.HPBar.hp = itemUnder.EntityUnderFire.Hp;
                itemUnder.EntityUnderFire.HPBar.shield = itemUnder.EntityUnderFire.Shield;
                itemUnder.EntityUnderFire.HPBar.UpdateHp();
            }
            if (item.EntityAttack.AttackEffect<0)
            {
                EffectIniData effectIniData = new EffectIniData();
                effectIniData.Id = - item.EntityAttack.AttackEffect;
                effectIniData.Star = item.transform.position;
                effectIniData.Target = pos;
                effectIniData.Type = 2;
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Effect,
                    new KeyValuesUpdate("Effect",effectIniData));
            }
        }
        
        /// <summary>
        /// Returns true when the hit should not land. Attack_Val_3 5 is cancelled while the
        /// target's side has EndDay of at least 1. The reflectable kinds, Attack_Val_3 3/4, 6 and
        /// 7, need Back levels of 1, 2 and exactly 3. A reflected hit flips the attacker to the
        /// other side through CarpChange with NoAttack.
        /// </summary>
        private bool DamageBack(Components item,UnderComponents itemUnder)
        {
            int own = Mathf.Max(itemUnder.EntityBase.Carp, 0);
            if (item.EntityAttack.Attack_Val_3 == 5 && 
                Game.C_TempData.Battle.List_Player[own].M_Dic_AttBatle[Enum_HeroBattleAtt.EndDay]>=1)        //伤害无效
            {
                return true;
            }
            if (item.EntityAttack.Attack_Val_3 == 3 || item.EntityAttack.Attack_Val_3 == 4)                 //近战 远程
            {
                if (itemUnder.EntityUnderFire.Back>=1)
                {
                    CarpChange(item.EntityBase,true); 
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                        new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                            new DamageText(itemUnder.transform.position, 0,
                                10007, false))); 
                    return true;
                }
            }
            if (item.EntityAttack.Attack_Val_3 == 6 && itemUnder.EntityUnderFire.Back >= 2)                // 抛射 
            {
                CarpChange(item.EntityBase,true);
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                    new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                        new DamageText(itemUnder.transform.position, 0,
                            10007, false))); 
                return true;
            }
            else if (item.EntityAttack.Attack_Val_3 == 7 && itemUnder.EntityUnderFire.Back == 3)           // 点位
            {
                CarpChange(item.EntityBase,true);
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                    new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                        new DamageText(itemUnder.transform.position, 0,
                            10007, false)));
                return true;
            }
            return false;
        }

        private bool CritJudge(Components item,UnderComponents itemUnder,int DamageType)
        {
            // Crit chance is the unit's Crit plus the side's Crit_Unit (physical) or Crit_Spell
            // (spell) percentage. Crit 0.1 with Crit_Unit 15 gives 0.25. The −2 type uses the
            // unit's Crit alone, and −1 gets 0, which never wins the roll.
            int own = Mathf.Max(item.EntityBase.Carp, 0);
            float val = 0;
            float Range = 0;
            //暴击
            if (DamageType == -1)
            {
                 val= 0;
            }else if (DamageType == 0)
            {
                val = item.EntityAttack.Crit+Game.C_TempData.Battle.List_Player[own].M_Dic_AttBatle[Enum_HeroBattleAtt.Crit_Unit]/100f;
            }else if (DamageType == -2)
            {
                val = item.EntityAttack.Crit;
            }
            else
            {
                val = item.EntityAttack.Crit+Game.C_TempData.Battle.List_Player[own].M_Dic_AttBatle[Enum_HeroBattleAtt.Crit_Spell]/100f;
            }
            Range = Random.Range(0f, 1f);
            if (val > Range)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private int DamageVal(Components item,UnderComponents itemUnder,bool Crit,int DamageType) 
        {
            // Mine holds the attacker's side stats and Theirs the target's. The −1 type skips
            // scaling but still deals the base Damage plus any bonuses.
            int val = item.EntityAttack.Damage;                             // 原始伤害              
            int own = Mathf.Max(itemUnder.EntityBase.Carp, 0);
            int player = Mathf.Max(item.EntityBase.Carp, 0);
            Dictionary<Enum_HeroBattleAtt, int> Mine = Game.C_TempData.Battle.List_Player[player].M_Dic_AttBatle;
            Dictionary<Enum_HeroBattleAtt, int> Theirs = Game.C_TempData.Battle.List_Player[own].M_Dic_AttBatle;
            // 战意  
            if (item.EntityAttack.Attack_Val_3==3 ||item.EntityAttack.Attack_Val_3==4) 
            {
                // Attack_Val_3 2 adds the attacker's hero shield, at most 1000.
                val += Mine[Enum_HeroBattleAtt.Power_Dao];         
            }
            // 法师术士
            if (item.EntityAttack.Attack_Val_3==2 && 
                Game.C_TempData.Battle.List_Player[player].M_HeroUnderFireData!=null) 
            {
                val += Mathf.Min(Game.C_TempData.Battle.List_Player[player].M_HeroUnderFireData.Shield,1000);         
            }
            // 攻防 智力
            float rate = 1;
            if (DamageType != -1)
            {
                int num = 0;
                if (DamageType == 0 || DamageType == -2)
                {
                    num= Mine[Enum_HeroBattleAtt.Attack] - Theirs[Enum_HeroBattleAtt.Defend];
                }
                else
                {
                    num = Mine[Enum_HeroBattleAtt.Power] -  Theirs[Enum_HeroBattleAtt.Defence_Magic];
                }

                // Each point of attack over defence (or power over magic defence) adds 10%, and
                // each point under divides. Difference 5 gives 1.5, −5 gives 1/1.5 ≈ 0.67, and 0
                // gives 1. Damage 40 at difference 3 is 52, or 104 on a crit.
                if (num > 0)
                {
                    rate = 1 + 0.1f * num;
                }
                else
                {
                    rate = 1/(1 -0.1f * num);
                }
            }
            if (Crit)
            {
                val = Mathf.RoundToInt(val * rate*2);
            }
            else
            {
                val = Mathf.RoundToInt(val*rate);
            }
            return val;
        }

        /// <summary>
        /// Heals from the final hit value. 50 damage with LifeSteal 0.1 and LifeSteal_Unit 20 heals
        /// (int)(50 × 0.3) = 15. The −1 type heals nothing.
        /// </summary>
        private void DamageLifeSteal(Components item,UnderComponents itemUnder,int DamageType,int DamageVal)
        {
            int val = 0;
            int player = Mathf.Max(item.EntityBase.Carp, 0);
            if (DamageType==0)
            {
                val = (int) (DamageVal * (item.EntityAttack.LifeSteal + Game.C_TempData.Battle.List_Player[player].M_Dic_AttBatle[Enum_HeroBattleAtt.LifeSteal_Unit]/100f));
            }
            else if (DamageType==-2)
            {
                val = (int) (DamageVal * item.EntityAttack.LifeSteal); 
            }
            else if (DamageType==1)
            {
                val = (int) (DamageVal * (item.EntityAttack.LifeSteal + Game.C_TempData.Battle.List_Player[player].M_Dic_AttBatle[Enum_HeroBattleAtt.LifeSteal_Spell]/100f));
            }

            if (val>0)
            {
                EntityUnderFireData entityUnderFireData = null;
                // A physical hit heals the attacker itself, or the thrower of a bullet. A spell
                // hit, or a physical hit with neither of those, heals the side's hero.
                if (DamageType==0 && item.transform.GetComponent<EntityUnderFireData>()!=null)
                {
                    entityUnderFireData = item.transform.GetComponent<EntityUnderFireData>();
                }
                else if (DamageType==0 && item.EntityBase.PantUnderFire!=null)
                {
                    entityUnderFireData = item.EntityBase.PantUnderFire;
                }
                else if (Game.C_TempData.Battle.List_Player[player].M_HeroUnderFireData!=null)
                {
                    entityUnderFireData = Game.C_TempData.Battle.List_Player[player].M_HeroUnderFireData;
                }

                if (entityUnderFireData!=null)
                {
                    int Get = entityUnderFireData.Hp;      
                    entityUnderFireData.Hp += val; 
                    entityUnderFireData.Hp = Mathf.Min(entityUnderFireData.Hp, entityUnderFireData.HpMax); 
                    // Get is HP before minus HP after, so a heal is negative. AttackArea reports
                    // heals the same way with kind 1. The message is keyed by the target's UnitId.
                    Get -= entityUnderFireData.Hp;
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.Damage, 
                        new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(),
                            new DamageText(entityUnderFireData.transform.position, Get, 1, false)));
                    
                    if (entityUnderFireData.HPBar!=null)
                    {
                        entityUnderFireData.HPBar.hp = entityUnderFireData.Hp;
                        entityUnderFireData.HPBar.shield = entityUnderFireData.Shield;
                        entityUnderFireData.HPBar.UpdateHp();
                    }
                }
            }
        }

        /// <summary>
        /// Rolls on-hit effects from the attacker's Effect_Rand, only for targets with a
        /// BuffMoveData. A value v of 0–99 beats Random.Range(0, 100) with chance (v + 1)%, so 30
        /// gives 31%, 99 or more always wins, and negative values never do.
        /// </summary>
        private void DamageEffect(Components item,UnderComponents itemUnder)      // 特效计算
        {
            BuffMoveData buff = itemUnder.transform.GetComponent<BuffMoveData>();
            if (item.EntityAttack.Effect_Rand.Count>0 && buff!=null)
            {
                if (item.EntityAttack.Effect_Rand.ContainsKey(3))       //  沉默
                {
                    // A successful key 3 roll flips the target's side and returns, so the freeze
                    // and fly rolls are skipped for this hit.
                    if (item.EntityAttack.Effect_Rand[3] >= Random.Range(0, 100))
                    {
                        CarpChange(itemUnder.EntityBase);
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                            new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                                new DamageText(itemUnder.transform.position, 0,
                                    10005, false))); 
                        return;
                    }
                }
                if (item.EntityAttack.Effect_Rand.ContainsKey(1))       //  冰冻
                {
                    if (item.EntityAttack.Effect_Rand[1] >= Random.Range(0, 100))
                    {
                        EvenData frost = new EvenData(Enum_EvenType.UnitFrost);
                        frost._UnitId = itemUnder.EntityBase.UnitId;
                        frost._Carp = itemUnder.EntityBase.Carp;
                        frost._UnitType = itemUnder.EntityBase.Type;
                        frost._UnitClass = itemUnder.EntityBase.Class;
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven,
                            new KeyValuesUpdate("BattleEven", frost));
                        Game.C_Audio.PlaySound("Battle_Frost");
                        // A frozen unit only has its 6-second timer reset. A flying unit is
                        // dropped to y 0 and frozen. Any other unit first stores its state in
                        // Delta_State and is tinted blue when it has a skinned mesh.
                        if (buff.IsFrozen)                                 // 冰冻状态
                        {
                            buff.FrozenLeftTime = 6f;
                        }
                        else if (buff.IsFly)                                          // 浮空状态  
                        {
                            itemUnder.EntityBase.State = Enum_UnitBattle.Frozen;
                            buff.FrozenLeftTime = 6f;
                            buff.IsFrozen = true;
                            buff.IsFly = false;
                            buff.FlyLeftTime = 0f;
                            itemUnder.transform.localPosition = new Vector3(
                                itemUnder.transform.localPosition.x, 0,
                                itemUnder.transform.localPosition.z);
                        }
                        else
                        {
                            buff.Delta_State = itemUnder.EntityBase.State;      // 原始状态
                            itemUnder.EntityBase.State = Enum_UnitBattle.Frozen;
                            buff.FrozenLeftTime = 6f;
                            buff.IsFrozen = true;
                            AnimatorPlay animator1 = itemUnder.transform.GetComponent<AnimatorPlay>();
                            if (animator1 != null && animator1.SkinnedMesh != null)
                            {
                                animator1.SkinnedMesh.material.SetColor("_MainColor",Color.blue);
                            }
                        }
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                            new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                                new DamageText(itemUnder.transform.position, 0,
                                    10003, false)));
                    }
                }

                if (item.EntityAttack.Effect_Rand.ContainsKey(2))       // 浮空
                {
                    int ran = Random.Range(0,100);
                    Debug.Log("num"+ran+"ran"+item.EntityAttack.Effect_Rand[2]);
                    if (item.EntityAttack.Effect_Rand[2] >= ran)
                    {
                        EntityMoveData move = itemUnder.transform.GetComponent<EntityMoveData>();
                        EvenData fly = new EvenData(Enum_EvenType.UnitFly);
                        fly._UnitId = itemUnder.EntityBase.UnitId;
                        fly._Carp = itemUnder.EntityBase.Carp;
                        fly._UnitType = itemUnder.EntityBase.Type;
                        fly._UnitClass =  itemUnder.EntityBase.Class;
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattleEven,
                            new KeyValuesUpdate("BattleEven", fly));
                        Game.C_Audio.PlaySound("Battle_Fly");
                        // Key 2 is rolled after key 1, so a unit frozen by this hit can be
                        // switched straight to flying. Switching from frozen keeps the Delta_State
                        // stored by the freeze.
                        if (buff.IsFly)                                                         // 浮空状态  
                        {
                            buff.FlyLeftTime = 2f;
                            move.FlySpeed = 10f;
                        }else if (buff.IsFrozen)                                                 //  冰冻状态 
                        {
                            itemUnder.EntityBase.State = Enum_UnitBattle.Fly;
                            buff.FlyLeftTime = 2f;
                            buff.IsFly = true;
                            buff.IsFrozen = false;
                            buff.FrozenLeftTime = 0f;
                        }
                        else
                        {
                            buff.Delta_State = itemUnder.EntityBase.State;                          // 原始状态 
                            itemUnder.EntityBase.State = Enum_UnitBattle.Fly;
                            buff.FlyLeftTime = 2f;
                            buff.IsFly = true;
                            move.FlySpeed = 10f;
                        }
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.AttText,
                            new KeyValuesUpdate(itemUnder.EntityBase.UnitId.ToString(), 
                                new DamageText(itemUnder.transform.position, 0,
                                    10004, false)));   
                    }
                }
            }
        }

        /// <summary>
        /// Moves a unit to the other side. Hero stats the unit contributes through AddAttHero are
        /// taken from the old player slot and given to the new one, so the slot must be computed
        /// before and after the flip. For Carp 1 they leave slot 1 and join slot 0.
        /// </summary>
        private void CarpChange(EntityBaseData item,bool NoAttack=false)
        {
            if (item.AddAttHero!=null)
            {
                int player = Mathf.Max(item.Carp, 0);
                foreach (var val in item.AddAttHero)
                {
                    Game.C_TempData.Battle.List_Player[player].M_Dic_AttBatle[val.Key] -= val.Value; 
                }
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardUpAtt", 0));
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt, new KeyValuesUpdate("playerAtt", player));
            }
            item.Carp = -item.Carp;                                                 // 阵营修改
            // Child objects follow the unit. Their base Carp matches the new side, trigger and
            // target Carp lists are negated, and target dictionaries are emptied so no old-side
            // targets remain.
            for (int i = 0; i < item.transform.childCount;i++)                      // 子类阵营
            {
                GameObject childs = item.transform.GetChild(i).gameObject;
                if (childs.GetComponent<EntityBaseData>() != null)
                {
                    childs.GetComponent<EntityBaseData>().Carp = item.Carp;
                }
                EntityTriggerData entityTrigger = childs.GetComponent<EntityTriggerData>();
                if (entityTrigger!=null)
                {
                    for (int j = 0; j < entityTrigger.Carp_List.Count; j++)
                    {
                        entityTrigger.Carp_List[j] = -entityTrigger.Carp_List[j];
                    }
                }

                EntityTargetData target = childs.GetComponent<EntityTargetData>();
                if (target!=null)
                {
                    target.Target_Dic = new Dictionary<int, BattleTargetData>();
                    for (int j = 0; j < target.Carp_List.Count; j++)
                    {
                        target.Carp_List[j] = -target.Carp_List[j];
                    }
                }
            }
            if (item.AddAttHero!=null)
            {
                int player = Mathf.Max(item.Carp, 0);
                foreach (var val in item.AddAttHero)
                {
                    Game.C_TempData.Battle.List_Player[player].M_Dic_AttBatle[val.Key] += val.Value; 
                }
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardUpAtt", 0));
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.BattlePlayerAtt, new KeyValuesUpdate("playerAtt", player));
            }
            // Turns the unit 180 degrees on Y to face the new enemy.
            item.transform.eulerAngles += new Vector3(0, 180, 0);               // 面向
            // Reflection passes NoAttack, which clears the fire flags set in OnUpdate, so the
            // current shot does not fire.
            if (NoAttack)
            {
                EntityAttackData att = item.transform.GetComponent<EntityAttackData>();
                if (att!=null)
                {
                    att.FireAmmo = false;
                    att.FireEnergy = false;
                }
            }
            EntityTargetData target_ = item.transform.GetComponent<EntityTargetData>();
            if ( target_!=null)
            {
                 target_.Target_Dic = new Dictionary<int, BattleTargetData>();
                for (int j = 0; j < target_.Carp_List.Count; j++)
                {
                    target_.Carp_List[j] = -target_.Carp_List[j];
                }
            }
            // Queued movement is replaced by a single destination for the new side, x 20 for Carp
            // 1 or x 6, two units past the current z.
            EntityMoveOrderData entityMove = item.gameObject.GetComponent<EntityMoveOrderData>();
            if (entityMove!=null)
            {
                entityMove.MoveTarget.Clear();
                if (item.Carp==1)
                {
                    entityMove.MoveTarget.Enqueue(new Vector3(20, 0, item.transform.position.z+2));
                }
                else
                {
                    entityMove.MoveTarget.Enqueue(new Vector3(6, 0, item.transform.position.z+2));
                }
            }

            EntityUnderFireData entityUnderFire = item.transform.GetComponent<EntityUnderFireData>();
            if (entityUnderFire!=null)
            {
                entityUnderFire.HPBar.ChangeColor(item.Carp,true);
            }
        }
        
        /// <summary>
        /// The attacker view: GetEntities&lt;Components&gt; yields every GameObject entity that has
        /// a Transform, an EntityAttackData and an EntityBaseData.
        /// </summary>
        private struct Components
        {
            public Transform transform;
            public EntityAttackData EntityAttack;
            public EntityBaseData EntityBase;
        }
        
        /// <summary>
        /// The target view: every entity with a Transform, an EntityUnderFireData and an
        /// EntityBaseData. The handlers loop over all of them and filter by id.
        /// </summary>
        private struct UnderComponents
        {
            public Transform transform;
            public EntityUnderFireData EntityUnderFire;
            public EntityBaseData EntityBase;
        }
        
    }
}
