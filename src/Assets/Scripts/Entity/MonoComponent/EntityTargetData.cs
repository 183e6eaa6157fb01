using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// AutoAttack and Repeat default to true, and the other flags default to false. Prefab values
    /// override these defaults.
    /// </summary>
    public class EntityTargetData : MonoBehaviour
    {
        /// <summary>
        /// 自动面向
        /// </summary>
        public bool AutoRotation = false;
        /// <summary>
        /// 无目标攻击
        /// </summary>
        public bool NoTargetAttack = false;
        /// <summary>
        /// 自动检查目标
        /// </summary>
        public bool AutoAttack = true;

        /// <summary>
        /// 当前目标
        /// </summary>
        public Dictionary<int, BattleTargetData> Target_Dic = new Dictionary<int, BattleTargetData>();

        /// <summary>
        /// 目标阵营，NULL-0 Can-1 True-2 False-3
        /// </summary>
        public List<int> Carp_List = new List<int>();

        /// <summary>
        /// 目标类型，NULL-0 Can-1 True-2 False-3
        /// </summary>
        public List<int> Type_List = new List<int>();

        /// <summary>
        /// 目标Id，NULL-0 Can-1 True-2 False-3
        /// </summary>
        public List<int> Id_Need = new List<int>();

        /// <summary>
        /// 目标Id，NULL-0 Can-1 True-2 False-3
        /// </summary>
        public List<int> Id_Not = new List<int>();

        /// <summary>
        /// 目标检索范围
        /// </summary>
        public float RangeX;
        /// <summary>
        /// Second half of the search range described above RangeX.
        /// </summary>
        public float RangeZ;

        /// <summary>
        /// 重复选择目标
        /// </summary>
        public bool Repeat = true;
    }
}
