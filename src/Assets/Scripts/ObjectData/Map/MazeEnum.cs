/*
 * Declares the numeric keys for maze attributes and maze counters, plus the area states, area
 * types and island states. The values are written out explicitly, so renumbering a member changes
 * which stored number it matches.
 */
namespace WELRINOR
{
    /// <summary>
    /// 迷宫属性(键 0..30; 1..4 为卡牌类型 1..4: 大于0时该类卡牌以升级形态出现)
    /// </summary>
    public enum Enum_HeroMazeAtt
    {
        PetCoolDown = 5,
        CardAddHp = 6,
        DoubleGold = 7,
        DoubleHealth = 8,
        PetLevelAdd = 9,
        RestGetTreasure = 10,
        RestRemoveCard = 11,
        RestUPAttack = 12,
        RestUPPower = 13,
        ShopCard = 14,
    }

    /// <summary>
    /// 迷宫计数
    /// </summary>
    public enum Enum_CountNumMzae
    {
        Monster_Num = 0,
        Elite_Num = 1,
        Boss_Num = 2,
        Maze_Evens_Num = 3,
        Maze_WorkCard_Num = 4,
        Maze_Cards_Num = 5,
        Maze_Treasure_Num = 6,
        MonsterShow_Num = 7,
        EliteShow_Num = 8,
        BossShow_Num = 9,
        RandTreaShow_Num = 10,
    }

    /// <summary>
    /// 地块状态
    /// </summary>
    public enum MazeAreaState
    {
        /// <summary>
        /// Lock is 0, so a default-initialized state reads as Lock.
        /// </summary>
        Lock = 0,
        Normal = 1,
        Activate = 2,
        Finish = 3,
    }

    /// <summary>
    /// 地块类型(Cfg_MazeArea.AreaType, 也是地块图片下标)
    /// </summary>
    public enum MazeAreaType
    {
        /// <summary>
        /// None is 0, the default value of this type.
        /// </summary>
        None = 0,
        Monster = 1,
        Elite = 2,
        Boss = 3,
        Unknown = 4,
        Shop = 5,
        Rest = 6,
        Work = 7,
        Treasure = 8,
        Arena = 9,
    }

    /// <summary>
    /// 岛屿状态
    /// </summary>
    public enum CityIsLandState
    {
        /// <summary>
        /// Normal is 0, the default value of this type.
        /// </summary>
        Normal = 0,
        Activate = 1,
        Finish = 2,
    }
}
