/*
 * Spins each matching entity about its local Y axis at Speed degrees per second; a Speed of 90
 * gives a quarter turn each second.
 */
using UnityEngine;
using Unity.Entities;

namespace WELRINOR
{
    public class RotationSystem : ComponentSystem
    {
        /// <summary>
        /// 旋转
        /// </summary>
        struct Components
        {
            public EntityBaseData entityBase;
            public EntityRotationData entityRotation;
            public Transform transform;
        }
        protected override void OnUpdate()
        {
            float deltaTime = Time.deltaTime;
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause)
                return;
            // EntityBaseData is part of the query but is not read, so only entities that also have
            // it rotate.
            foreach (var item in GetEntities<Components>())
                item.transform.Rotate(0, item.entityRotation.Speed * deltaTime, 0);
        }
    }
}
