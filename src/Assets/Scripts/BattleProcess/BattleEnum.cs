/*
 * Battle constants: event type ids kept as int constants to match config ids, plus enums for unit
 * kind, battle and animation state, spawn kind and hero battle attributes.
 */
namespace WELRINOR
{
    /// <summary>
    /// 战斗事件类型(EvenData._Type, 与配置触发id一致; 1,2,5,6,10,11,14,17,22 由代码直接写数字)
    /// </summary>
    public static class Enum_EvenType
    {
        /// <summary>
        /// As const ints rather than enum members, these compare directly with _Type ints without
        /// casts.
        /// </summary>
        public const int DrawCard = 3;
        public const int ManaUpdate = 4;
        public const int UnitChangeHp = 7;
        public const int UnitChangeAtt = 8;
        public const int OutHeroChangeHp = 9;
        public const int UnitKill = 12;
        public const int UnderDie = 13;
        public const int UnitRebirth = 15;
        public const int SoulRevival = 16;
        public const int ShieldZero = 18;
        public const int UnitHpLeft = 19;
        public const int UnitFrost = 20;
        public const int UnitFly = 21;
    }

    /// <summary>
    /// 单位类型(Cfg_Entity.Type / Cfg_Card.Type)
    /// </summary>
    public enum Enum_UnitType
    {
        Unknown = 0,
        Hero = 1,
        Unit = 2,
    }

    /// <summary>
    /// 单位战斗状态
    /// </summary>
    public enum Enum_UnitBattle
    {
        Normal = 0,
        Attack = 1,
        /// <summary>
        /// Move has the same value as Normal, so a unit set to Move reads back as Normal, and a
        /// switch cannot list both as case labels.
        /// </summary>
        Move = 0,   //失去目标后继续前进: 移动系统只移动 Normal
        Fly = 3,
        Frozen = 4,
        Dead = 5,
    }

    /// <summary>
    /// 单位动画状态
    /// </summary>
    public enum Enum_UnitAnim
    {
        Idle = 0,
        Move = 1,
        Attack = 2,
        Enter = 3,
    }

    /// <summary>
    /// 生成类型
    /// </summary>
    public enum Enum_UnitSpawnType
    {
        Unit = 0,
        Skill = 1,
        Bullet = 2,
        Hero = 3,
    }

    /// <summary>
    /// 战斗属性(键 0..30; 10..13 为卡牌类型 1..4 的加费: 10 + Type - 1)
    /// </summary>
    public enum Enum_HeroBattleAtt
    {
        /// <summary>
        /// Values 10..13 have no names. Example: card type 3 maps to key 10 + 3 - 1 = 12.
        /// </summary>
        Attack = 1,
        Defend = 2,
        Power = 3,
        Defence_Magic = 4,
        CoolHeart = 5,
        MaxNum_HandsCard = 6,
        MaxNum_Mana = 7,
        ManaLeft = 8,
        EndDay = 9,
        Crit_Unit = 14,
        Crit_Spell = 15,
        LifeSteal_Unit = 16,
        LifeSteal_Spell = 17,
        Power_Dao = 18,
        UnitAtt = 19,
        AppleAtt = 20,
        MischaAtt = 21,
        MoGuAtt = 22,
        HeroAddDamage = 23,
    }
}
