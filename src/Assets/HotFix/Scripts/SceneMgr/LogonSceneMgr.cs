/*
 * Logon scene hooks: nothing is preloaded, and entering shows only the UILogon form.
 */
using UnityEngine;

namespace WELRINOR
{
    public class LogonSceneMgr
    {
        public void SceneLoadRes()
        {
        }

        public void SceneEnter()
        {
            Game.C_UI.ShowUIForms("UILogon");
        }
    }
}
