/*
 * Plain configuration row with integer and string fields, plus a list of Award_item entries that
 * each new instance creates empty.
 */
using System.Collections.Generic;
using UnityEngine;
namespace WELRINOR
{
    #region AUTOGENCODE
    /// <summary>
    /// 建议不要进行修改，使用工具自动生成，以防需要修改数据会覆盖
    /// </summary>
    public class Awarddata
    {   
        public int id;
        public int icon;
        public string tile;
        public string type;
        public List<Award_item> List_Award_Item = new List<Award_item>();
    }
    #endregion
}
