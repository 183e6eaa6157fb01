/*
 * Spawn point data: a world position plus Y and X rotations stored as whole ints.
 */
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 生成点位置与旋转(AttackSystem.SpawnPoint)
    /// </summary>
    public struct UnitIniPosRot
    {
        public Vector3 Pos;
        public int RotateCarp_Y;
        public int Rotate_X;
    }
}
