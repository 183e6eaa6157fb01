/*
 * Plain data holder with five public integer fields for one configuration row, and no logic.
 */
using UnityEngine;
namespace WELRINOR
{
    #region AUTOGENCODE
    /// <summary>
    /// 建议不要进行修改，使用工具自动生成，以防需要修改数据会覆盖
    /// </summary>
    public class Achievedata
    {   
        public int id;
        public int type;
        public int level;
        public int target;
        public int num;
    }
    #endregion
}
