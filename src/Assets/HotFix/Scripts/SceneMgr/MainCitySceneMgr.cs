/*
 * Main city scene hooks: nothing is preloaded, and entering opens UIMainCity, UIMainCity_UI and
 * UIMaze_UI in that order.
 */
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 主城场景
    /// </summary>
    public class MainCitySceneMgr
    {
        public void SceneLoadRes()
        {
        }

        public void SceneEnter()
        {
            Game.C_UI.ShowUIForms("UIMainCity");
            Game.C_UI.ShowUIForms("UIMainCity_UI");
            Game.C_UI.ShowUIForms("UIMaze_UI");
        }


    }
}
