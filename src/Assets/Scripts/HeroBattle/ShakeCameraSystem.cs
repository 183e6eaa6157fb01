/*
 * Shakes the camera for a set number of frames, and it keeps running while the battle is paused.
 * While Num is above zero, each frame removes the previous offset, applies a new random offset
 * within radius 1/Level and counts down. When the count reaches zero, the camera returns to
 * IniPos. A Level of 10 gives offsets of up to 0.1 units.
 */
using UnityEngine;
using Unity.Entities;

namespace WELRINOR
{
    public class ShakeCameraSystem : ComponentSystem
    {
        struct Components
        {
            public ShakeCameraData EntityCamera;
            public Transform transform;
        }
        protected override void OnUpdate()
        {
            if (Game.C_TempData == null )
                return;
            foreach (var item in GetEntities<Components>())
            {
                if (item.EntityCamera.Num > 0)
                {
                    // The last offset is undone first so offsets never accumulate across frames.
                    item.transform.localPosition -= item.EntityCamera.deltaPos;
                    item.EntityCamera.deltaPos = Random.insideUnitSphere / item.EntityCamera.Level;
                    item.transform.localPosition += item.EntityCamera.deltaPos;
                    item.EntityCamera.Num--;
                    // On the final frame, the exact starting position is restored.
                    if (item.EntityCamera.Num == 0)
                    {
                        item.EntityCamera.deltaPos = Vector3.zero;
                        item.transform.localPosition = item.EntityCamera.IniPos;
                    }
                }
            }
        }
    }
}
