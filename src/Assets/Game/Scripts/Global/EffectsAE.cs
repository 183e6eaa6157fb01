/*
 * Spawns an effect prefab under a child of the tagged canvas at a local start position, and
 * destroys it after the given number of seconds.
 */
using UnityEngine;
using DG.Tweening;
namespace WELRINOR
{
    /// <summary>
    /// 粒子特效管理器
    /// </summary>
    public class EffectsAE
    {
        /// <summary>
        /// 播放特效
        /// </summary>
        /// <param name="Path">特效路径</param>
        /// <param name="time">特效存留时间</param>
        public void Play(string Path, Vector3 start, float time, Vector3 end,float power=1)
        {
            Transform ObjPanlet = UnityHelps.FindTheChild(GameObject.FindGameObjectWithTag(ConstPro.SYS_TAG_CANVAS).transform.gameObject, "");
            GameObject obj = Game.C_Resource.LoadAsset(Path, false);
            // Passing false keeps the prefab's local values, so start is read in the parent's
            // local space.
            obj.transform.SetParent(ObjPanlet, false);
            obj.transform.localPosition = start;        
                TrailRenderer Trail = obj.GetComponent<TrailRenderer>();
            if (Trail != null)
            {
                // Clearing erases any trail points already recorded, so the trail begins from
                // start.
                Trail.Clear();
            }
            Object.Destroy(obj, time);
        }
    }
}
