/*
 * Gives each jumping entity a simple vertical arc. Every unpaused frame, it moves up by Speed
 * times the frame time and then lowers Speed by 5 per second. A starting Speed of 5 therefore
 * rises for 1 second, then falls.
 */
using UnityEngine;
using Unity.Entities;

namespace WELRINOR
{
    public class JumpSystem : ComponentSystem
    {
        /// <summary>
        /// 小兵跳跃系统
        /// </summary>
        struct Components
        {
            public EntitJumpData EntityJump;
            public Transform transform;
        }
        protected override void OnUpdate()
        {
            if (Game.C_TempData == null || Game.C_TempData.Battle.Pause)
                return;
            foreach (var item in GetEntities<Components>())
            {
                    float deltaTime = Time.deltaTime;
                item.transform.Translate(0, item.EntityJump.Speed * deltaTime, 0);
                    // The translation uses the speed from before this decrement.
                    item.EntityJump.Speed -= 5f * deltaTime;
            }

        }
    }
}
