/*
 * Converts between world positions and a battle tile grid, and gives an arc height for jumping
 * shots. TransformToTile multiplies x by 5, adds 2 and rounds, and doubles z and rounds;
 * TileToTransform undoes that. A world x of 1.0 maps to tile 7 and back to 1.0. BattleTile and
 * BattleTargetData are value holders for a grid cell and for a target's id, side and position.
 */
using System;
using UnityEngine;

namespace WELRINOR
{
    public struct BattleTile
    {
        public float _x;
        public float _z;

        public BattleTile(int _X, int _Z)
        {
            _x = _X;
            _z = _Z;
        }
    }

    public struct BattleTargetData
    {
        public int m_Id;
        public int m_Carp;
        public Vector3 m_Pos;
        public BattleTargetData(int _id, int _carp, Vector3 _pos)
        {
            m_Id = _id;
            m_Carp = _carp;
            m_Pos = _pos;
        }
    }

    public static class BattleHelp
    {
        public static BattleTile TransformToTile(Vector3 pos)
        {
            BattleTile tile = new BattleTile();
            tile._x = (int)Math.Round(pos.x * 5 + 2);
            // Worked: z of 1.3 gives round(2.6) = 3, which maps back to 1.5. The grid therefore
            // snaps to 0.2 steps in x and 0.5 in z.
            tile._z = (int)Math.Round(pos.z * 2);
            return tile;
        }

        public static Vector3 TileToTransform(BattleTile tile)
        {
            Vector3 pos = new Vector3();
            pos.x = (tile._x -2)/5;
            pos.z = tile._z / 2;
            return pos;
        }

        /// <summary>
        /// 抛物线
        /// </summary>
        /// <param name="range">射程</param>
        /// <param name="speed_z">Z轴速度</param>
        /// <returns></returns>
        public static float Jump(float range, float speed_z)
        {
            float g = 5;//重力
            float d = 0.5f;//Y轴误差矫正
            float t = range / speed_z; //飞行时间 = 距离/速度
            // Worked: range 4 at speed 2 gives t = 2 and a height of 5 * 2 / 2 - 0.5 = 4.5.
            return g * t / 2 - d;//高度公式 = gt/2
        }
    }
}
