/*
 * Maze scene hooks: nothing is preloaded, and entering opens UIMaze_Map and then UIMaze_UI, the
 * same UIMaze_UI form that the main city scene shows.
 */
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 冷宫场景
    /// </summary>
    public class MazeSceneMgr
    {
        /// <summary>
        /// 冷宫不预加载
        /// </summary>
        public void SceneLoadRes()
        {
        }
        public void SceneEnter()
        {
            Game.C_UI.ShowUIForms("UIMaze_Map");
            Game.C_UI.ShowUIForms("UIMaze_UI");
        }
    }
}
