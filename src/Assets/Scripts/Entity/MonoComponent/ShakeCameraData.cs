/*
 * Holds the start position, count, level and current offset for camera shake.
 */
using UnityEngine;

namespace WELRINOR
{
    public class ShakeCameraData : MonoBehaviour
    {
        public Vector3 IniPos;
        public int Num;
        public int Level;
        public Vector3 deltaPos = Vector3.zero;
    }
}
