/*
 * Turns queued effect requests into short-lived scene objects. Each frame, every EffectSpawnData
 * list is drained. Each EffectIniData is instantiated from a prefab array indexed by Id and given
 * a lifetime. The object is then registered as an entity so that LifeTimeSystem counts it down and
 * destroys it. Type 2 draws a line from Star to Target; any other type places a hit effect at
 * Star.
 */
using UnityEngine;
using Unity.Entities;

namespace WELRINOR
{
    public class EffectSpawnSystem : ComponentSystem
    {
        struct Components
        {
            public EffectSpawnData EffectSpawnData;
        }
        protected override void OnUpdate()
        {
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause)
                return;
            foreach (var item in GetEntities<Components>())
            {
                if (item.EffectSpawnData.List_EffectSpawn.Count != 0)
                {
                    // Each request is spawned during the iteration, and the list is cleared only
                    // afterward, because changing a List inside its own foreach throws.
                    foreach (var item_1 in item.EffectSpawnData.List_EffectSpawn)
                        ShowEntityEffect(item_1, item);
                    item.EffectSpawnData.List_EffectSpawn.Clear();
                }
            }
        }
        //更新实体特效
        private void ShowEntityEffect(EffectIniData EffectData, Components spawnData)
        {
            Transform effectObj = null;
            if (EffectData.Type == 2)//引导类特效
            {
                // Id indexes m_Effect_Line directly, so an Id outside that array throws.
                effectObj = Object.Instantiate(spawnData.EffectSpawnData.m_Effect_Line[EffectData.Id]);
                LineRenderer lineDraw = effectObj.GetComponent<LineRenderer>();
                lineDraw.positionCount = 2;
                // Both ends are raised by Vector3.up / 1.5, about 0.667 units, above the given
                // points.
                lineDraw.SetPosition(0, EffectData.Star + Vector3.up / 1.5f);
                lineDraw.SetPosition(1, EffectData.Target + Vector3.up / 1.5f);
                // After 0.2 seconds, LifeTimeSystem destroys the line.
                effectObj.gameObject.AddComponent<EntityLifeTimeData>().LifeTime = 0.2f;
            }
            else
            {
                effectObj = Object.Instantiate(spawnData.EffectSpawnData.m_Effect_Hit[EffectData.Id]);
                effectObj.position = EffectData.Star;
                // Any Carp other than 1 turns the effect 180 degrees about Y to face the other
                // side.
                if (EffectData.Carp != 1)
                { effectObj.eulerAngles = new Vector3(0, 180, 0); }
                effectObj.gameObject.AddComponent<EntityLifeTimeData>().LifeTime = 0.3f;
            }
            // Registering the object as an entity is what lets LifeTimeSystem's query see its
            // EntityLifeTimeData.
            effectObj.gameObject.AddComponent<GameObjectEntity>();
        }
    }
}
