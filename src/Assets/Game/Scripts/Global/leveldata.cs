/*
 * Plain record for one level with no logic: integer fields default to zero and bg to null, and
 * level_Type and level_Tile carry the codes listed beside them.
 */
using UnityEngine;

namespace WELRINOR
{
    public class leveldata
    {
        public int id = 0;  //关卡ID
        public string bg = null;  //背景
        // 0:宝箱关卡
        // 1:难度关卡；
        public int level_Type = 0;
        //0:颜色随机
        //1:颜色固定
        public int level_Tile = 0;
        public int level_Award = 0;
        public int Award_BOX_S = 0;
        public int Award_BOX_M = 0;
        public int Award_BOX_L = 0;
        public int Star01 = 0;
        public int Star02 = 0;
        public int Star03 = 0;
        /// <summary>
        /// Three numbered point and color pairs, each also defaulting to zero.
        /// </summary>
        public int point_1 = 0;
        public int color_1 = 0;
        public int point_2 = 0;
        public int color_2 = 0;
        public int point_3 = 0;
        public int color_3 = 0;
    }
}
