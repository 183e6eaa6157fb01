/*
 * Static helpers for finding a named descendant and working with its components. FindTheChild is
 * the search the other lookups use, and they return default, which is null for reference types,
 * when it finds nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UnityHelps : MonoBehaviour
    {
        /// <summary>
        /// 查找都子物体中是否包含子物体，如果有则返回子物体transform，没有就返回null
        /// </summary>
        public static Transform FindTheChild(GameObject goParent, string chiildName)
        {
            // Transform.Find checks direct children first, and a slash path also works there. Only
            // after that does the search go depth-first through each child in order, returning the
            // first match.
            Transform searchTrans = goParent.transform.Find(chiildName);
            if (null == searchTrans)
            {
                foreach (Transform trans in goParent.transform)
                {
                    searchTrans = FindTheChild(trans.gameObject, chiildName);
                    if (null != searchTrans)
                    {
                        return searchTrans;
                    }
                }
            }
            return searchTrans;
        }
        /// <summary>
        /// 获取子物体上的组件
        /// </summary>
        public static T GetTheChildScripts<T>(GameObject goParent, string ChildName)
        {
            // GetComponent<T> may still return null when the child exists but has no T.
            Transform searchTrans = FindTheChild(goParent, ChildName);

            if (null != searchTrans)
            {

                return searchTrans.gameObject.GetComponent<T>();
            }
            else
            {

                return default(T);
            }
        }
        /// <summary>
        /// 子物体添加组件
        /// </summary>
        public static T AddChildComponent<T>(GameObject goParent, string childName) where T : Component
        {
            Transform searchTrans = FindTheChild(goParent, childName);
            if (null != searchTrans)
            {
                //如果查询子物体上是否有存在的脚本，如果有 就移除
                T[] temp = searchTrans.GetComponents<T>();
                for (int i = 0; i < temp.Length; i++)
                {
                    if (null != temp[i])
                    {
                        // DestroyImmediate removes the old components now rather than at the end
                        // of the frame, so they are already gone when AddComponent runs.
                        DestroyImmediate(temp[i]);
                    }
                }
                return searchTrans.gameObject.AddComponent<T>();
            }
            else
            {
                return default(T);
            }

        }


        /// <summary>
        /// 子物体设置父 类 方法
        /// </summary>
        /// <param name="Parent">父物体</param>
        /// <param name="child">要设置父的物体</param>
        public static void AddChildToParent(Transform Parent, Transform child)
        {
            // Passing false keeps the local values rather than the world position. The next lines
            // then put the child at the parent's origin with unit scale and no rotation.
            child.SetParent(Parent, false);//设置父物体
            child.localPosition = Vector3.zero;
            child.localScale = Vector3.one;
            child.localEulerAngles = Vector3.zero;
        }
    }
}
