/*
 * Central store of compile-time constants: Unity tag names, UI form names, resource and project
 * paths, animator parameter names, save keys, and numeric settings whose names mention battle,
 * cards, units, heroes and pets. The class holds only const fields, so the compiler inlines each
 * value where it is used and nothing here changes at runtime. Other code reads them by name;
 * EffectsAE uses the canvas tag, and AnimatorPlay uses the animation names.
 */
namespace WELRINOR
{
    /// <summary>
    /// 所有静态变量存放
    /// </summary>
    public class ConstPro
    {
        /// <summary>
        /// Tag strings for GameObject.FindGameObjectWithTag, as EffectsAE does with SYS_TAG_CANVAS.
        /// Each must exist in the project's tag list, because Unity throws for an undefined tag.
        /// MainCamera is Unity's built-in camera tag.
        /// </summary>
        public const string SYS_TAG_CANVAS = "TagCanvas";
        public const string SYS_TAG_CameraUI = "TagUICamera";
        public const string SYS_TAG_CameraBattle = "MainCamera";
        public const string SYS_TAG_HpPanel = "TagUIPanelHp";

        //UI
        public const string UILogon = "UILogon";
        /// <summary>
        /// UI form names whose strings repeat their identifiers. Renaming an identifier changes
        /// nothing at runtime, but editing a string changes the name every caller passes.
        /// </summary>
        public const string UISeletHero = "UISeletHero";
        public const string UISeletPets = "UISeletPets";
        public const string UISeletDeck = "UISeletDeck";
        public const string UIRecordDesk = "UIRecordDesk";
        public const string UIAllCardDesk = "UIAllCardDesk";
        public const string UIAllTreaDesk = "UIAllTreaDesk";
        public const string UILogsDataShow = "UILogsDataShow";
        public const string UISetting = "UISetting";
        public const string UIRank = "UIRank";
        public const string UISetName = "UISetName";

        public const string UISetTalent = "UISetTalent";
        public const string UIHeroShop = "UIHeroShop";

        public const string UICardDesk = "UICardDesk";
        public const string UIGameEnd = "UIGameEnd";
        public const string UIGameEndSelet = "UIGameEndSelet";
        public const string UITouchNotile = "UITouchNotile";
        public const string UIInputPop = "UIInputPop";
        //主城
        public const string UIMainCity = "UIMainCity";
        public const string UIMainCity_UI = "UIMainCity_UI";
        //迷宫
        public const string UIMaze_Map = "UIMaze_Map";
        public const string UIMaze_UI = "UIMaze_UI";
        public const string UIMaze_MazeEven = "UIMaze_MazeEven";
        public const string UIMaze_Rest = "UIMaze_Rest";
        public const string UIMaze_Treasure = "UIMaze_Treasure";
        public const string UIMaze_NPC = "UIMaze_NPC";
        public const string UIMaze_Shop = "UIMaze_Shop";
        public const string UIMaze_Work = "UIMaze_Work";
        public const string UIMaze_Talent = "UIMaze_Talent";
        public const string UIMaze_CardUpDesk = "UIMaze_CardUpDesk";
        public const string UIMaze_CardUp = "UIMaze_CardUp";
        public const string UIAward = "UIAward";

        public const string UISeletCards = "UISeletCards";


        //BATTLE
        public const string UIBattle = "UIBattle";
        public const string UIBattle_UI = "UIBattle_UI";
        public const string UIBattle_Discovery = "UIBattle_Discovery";
        public const string UIBattle_NewPlayer = "UIBattle_NewPlayer";


        //路径
        public const string PATH_R_CANVAS = "UIPrefab/Canvas";
        /// <summary>
        /// PATH_R_ values are relative and have no file extension, while PATH_F_ values start at
        /// the Assets folder. PATH_R_CfgData and PATH_F_CfgTableScripts end in a slash so a file
        /// name can be appended directly.
        /// </summary>
        public const string PATH_R_FORM = "01_Config/UIForm/UIFormsConfigInfo";
        public const string PATH_R_CfgData = "01_Config/CfgTable/";
        public const string PATH_R_Font = "Font/SIMHEI";
        public const string PATH_R_RankData = "01_Config/Rank/SaveRank";
        public const string PATH_F_CfgTable = "Assets/Resources/01_Config/CfgTable";
        public const string PATH_F_CfgTableScripts = "Assets/Scirpt/02_Project/01_CfgData/";
        //动画
        public const string Anim_Move = "Move";
        /// <summary>
        /// These names double as Animator bool parameter names in AnimatorPlay.ChangeAnim, so each
        /// must match a bool in the unit's animator controller. Anim_Idle is the one AnimatorPlay
        /// assumes is already on at start.
        /// </summary>
        public const string Anim_Attack = "Attack";
        public const string Anim_Idle = "Idle";
        public const string Anim_Enter = "Enter";
        //存储
        public const string Save_R_Maze = "SaveMaze";
        public const string Save_R_City = "SaveCity";
        public const string Save_R_Desk = "SaveDesk";
        public const string Save_R_Hero = "SaveHero";
        public const string Save_R_Trea = "SaveTrea";
        public const string Save_R_Logs = "SaveLogs";
        public const string Save_R_Play = "SavePlay";
        public const string Save_R_Rank = "SaveRank";
        //参数
        /// <summary>
        /// 战场最小长度
        /// </summary>
        public const int Battle_IniLayer = 10;
        public const int Battle_IniLong = 27;
        /// <summary>
        /// 战场上限
        /// </summary>
        public const int Battle_Hero_AttMax = 30;
        /// <summary>
        /// 升阶卡牌数值增加百分比
        /// </summary>
        public const int Card_Up_Change = 20000;
        /// <summary>
        /// 升阶怪物数值增加百分比
        /// </summary>
        public const int Unit_Up_Change = 1000;
        /// <summary>
        /// 英雄升级所需等级
        /// </summary>
        public const int Hero_Up_Level = 7;
        public const int Hero_Hard_Level = 14;
        /// <summary>
        /// 灵兽升级所需
        /// </summary>
        public const int Pet_Up_Level = 10;


        /// <summary>
        /// 战场最小长度
        /// </summary>
        public const int Battle_MinLayer = 2;
        /// <summary>
        /// 战场最大长度
        /// </summary>
        public const int Battle_MaxLayer = 7;
        /// <summary>
        /// 战场最小长度
        /// </summary>
        public const int Battle_MinLong = 5;
        /// <summary>
        /// 战场最大长度
        /// </summary>
        public const int Battle_MaxLong = 21;



        public const int Battle_Mud = 2;

    }
}
