/*
 * Places the battle camera at one of four preset positions chosen by screen aspect, and stores
 * that position as the shake component's resting point.
 */
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 适配镜头
    /// </summary>
    public class CameraBattle : MonoBehaviour
    {
        private void Awake()
        {
            // 16:9 gives (1.78 - 1) * 3 = 2.33, so index 2; 4:3 gives index 1; every result is
            // clamped to 0..3.
            int aspect = Mathf.Min(3,Mathf.Max(0,(int)(((float)Screen.width / Screen.height-1f)*3)));
            Vector3[] AllCameraPos = new Vector3[4]
            {
                new Vector3(0, 17, -13),
                new Vector3(0, 15, -12),
                new Vector3(0, 14, -11.5f),
                new Vector3(0, 13, -11),
            };
            gameObject.transform.position = AllCameraPos[aspect];
            gameObject.GetComponent<ShakeCameraData>().IniPos = AllCameraPos[aspect];
        }
    }
}
