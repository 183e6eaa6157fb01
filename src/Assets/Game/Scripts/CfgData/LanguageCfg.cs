/*
 * Plain configuration row with an integer id and twelve string fields, one per column. It has no
 * logic, and every string starts as null.
 */
using UnityEngine;
namespace WELRINOR
{
    #region AUTOGENCODE
    /// <summary>
    /// 建议不要进行修改，使用工具自动生成，以防需要修改数据会覆盖
    /// </summary>
    public class Languagedata
    {   
        public int id;
        public string cn;
        public string en;
        public string tw;
        public string es;
        public string de;
        public string fr;
        public string pt;
        public string kp;
        public string jp;
        public string ru;
        public string ae;
        public string it;
    }
    #endregion
}
