/*
 * Data carriers passed between battle setup and spawning. UnitIniData describes one unit to spawn,
 * BattleCardIniData one card and EffectIniData one effect. EvenData, ScoreData and ExpData carry
 * event, score and experience values. Their list and dictionary fields are initialized per
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    public class UnitIniData
    {
        public int UnitId_Cfg;
        public int Carp;
        public Enum_UnitSpawnType UnitSpawnType;
        public Vector3 pos;
        public Enum_UnitBattle UnitBattle;//攻击状态或支援状态
        /// <summary>
        /// Each unit gets its own list, so the setup code can Add a march target without touching
        /// other entries.
        /// </summary>
        public List<Vector3> moveTargetPos = new List<Vector3>();//行进目的地
        public List<Vector3> AttackTargetPos = new List<Vector3>();//普通攻击目的地
        public int moveTargetUnit;//行进目的 单位
        public bool AutoAttack = true;//自动检查目标
        public Dictionary<int, int> Add_Effect_Rand = new Dictionary<int, int>();

        public EntityUnderFireData PantUnderFire;
        public EntityBaseData PantBaseData;
        public bool World;
        public bool Jump;
        public bool NoTargetAttack;
        public int ShakeCameraLevel;

        public int RotateCarp_Y;
        public int Rotate_X;


        public int AddHp;
        public int AddHpMax;
        public int AddAttack;
        public int AddSteal;
        public int AddAmmo;

        public int AddCrit;
        public int AddTime;
        public int AddUnitSub;//额外士兵
    }

    public class BattleCardIniData
    {
        public int UId;
        public int CfgId;
        public int Type;
        public int Frist;
        public int Bless;

        public int Carp;
        public Vector3 pos;

        public int AddHp;
        public int AddAttack;
        public int AddCost;

        public bool Trigger;

        /// <summary>
        /// Copies every field into a new card. A CarpId of 0 keeps this card's side, and any other
        /// value replaces it: a card with Carp 1 copied with CopyData(-1) gets Carp -1, while
        /// CopyData() keeps 1. Because 0 means keep, a copy cannot be set to side 0.
        /// </summary>
        public BattleCardIniData CopyData(int CarpId = 0)
        {
            BattleCardIniData _Card = new BattleCardIniData();

            _Card.UId = UId;
            _Card.CfgId = CfgId;
            _Card.Type = Type;
            if (CarpId == 0)
            {
                _Card.Carp = Carp;
            }
            else
            {
                _Card.Carp = CarpId;
            }

            _Card.pos = pos;
            _Card.AddHp = AddHp;
            _Card.AddAttack = AddAttack;
            _Card.AddCost = AddCost;
            _Card.Trigger = Trigger;
            _Card.Frist = Frist;
            _Card.Bless = Bless;

            return _Card;
        }

    }

    public class EffectIniData
    {
        public int Type;
        public int Id;
        public float Time;
        public int Carp;
        public Vector3 Star;
        public Vector3 Target;
    }

    public struct EvenData
    {
        public int _Type;
        public int _UnitId;
        public int _Carp;
        public Enum_UnitType _UnitType;
        public int _UnitClass;
        public int _CfgId;
        public BattleCardIniData _CardIniData;
        /// <summary>
        /// Only type is required; the other fields default to 0, Enum_UnitType.Unknown or null.
        /// </summary>
        public EvenData(int type, int unitId = 0,int carp = 0,Enum_UnitType unitType = Enum_UnitType.Unknown,BattleCardIniData cardIniData = null, int unitClass = 0,int CfgId=0)
        {
            _Type = type;
            _UnitId = unitId;
            _Carp = carp;
            _UnitType = unitType;
            _UnitClass = unitClass;
            _CardIniData = cardIniData;
            _CfgId = CfgId;
        }
    }

    public struct ScoreData
    {
        public int id;
        public int Count;
        public ScoreData(int _id, int _Count)
        {
            id = _id;
            Count = _Count;
        }
    }

    public struct ExpData
    {
        public int id;
        public int OldExp;
        public int AddExp;
        public ExpData(int _id, int _OldExp, int _AddExp)
        {
            id = _id;
            OldExp = _OldExp;
            AddExp = _AddExp;
        }
    }
}
