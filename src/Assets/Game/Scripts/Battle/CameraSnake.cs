/*
 * Shakes this object's local position for a short burst when a "ShakeUICamera" camera message
 * arrives. The Awake listener queues 10 frames and sets the size, Update spends one frame per
 * call, and at the end the object is parked at (0, 0, -1000).
 */
using UnityEngine;
using WELRINOR;

namespace WELRINOR
{
    public class CameraSnake : MonoBehaviour
    {
        private Vector3 deltaPos = Vector3.zero; //新旧两次的差,记录变化量
        private float Level = 0.1f;//摄像机震动幅度
        private int Num = 0;
        private void Awake()
        {
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.Camera, (KeyValue) =>
            {
                // A new request is accepted only when at most 3 frames remain, so Num never
                // exceeds 13.
                if (KeyValue.Key == "ShakeUICamera" && Num <= 3)
                {
                    Num += 10;
                    Level = (float)KeyValue.Values;
                }
            });

        }

        // Update is called once per frame
        void Update()
        {
            if (Num > 0)
            {
                transform.localPosition -= deltaPos;
                // The previous offset was removed on the line above, so offsets never pile up.
                // Each offset reaches at most 1/Level units: Level 20 gives at most 0.05.
                deltaPos = Random.insideUnitSphere / Level;
                transform.localPosition += deltaPos;
                Num--;
                if (Num == 0)
                {
                    deltaPos = Vector3.zero;
                    transform.localPosition = new Vector3(0, 0, -1000);
                }
            }
        }
    }
}
