/*
 * Holds a list of text ids and a list of Transforms. It can build a copy whose lists are new but
 * whose elements are the same ints and the same Transform references.
 */
using UnityEngine;
using System.Collections.Generic;
namespace WELRINOR
{
    /// <summary>
    /// 新手引导数据
    /// </summary>
    public class newPlayerTip
    {
        public List<int> List_TextId=new List<int>();
        public List<Transform> List_TipArea = new List<Transform>();
        /// <summary>
        /// 复制一个提示
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public newPlayerTip CopyNewPlayerTip(newPlayerTip data)
        {
            if (data == null)
            {
                return null;
            }
            newPlayerTip go_data = new newPlayerTip();
            for (int i = 0; i < data.List_TextId.Count; i++)
            {
                go_data.List_TextId.Add(data.List_TextId[i]);
            }
            for (int i = 0; i < data.List_TipArea.Count; i++)
            {
                // Transforms are references, so the copy points at the same scene objects; only
                // the lists themselves are duplicated.
                go_data.List_TipArea.Add(data.List_TipArea[i]);
            }
            return go_data;
        }
    }

}
