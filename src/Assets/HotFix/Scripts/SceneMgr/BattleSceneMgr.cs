/*
 * Battle scene hooks: nothing is preloaded, and entering shows the UIBattle form and then the
 * UIBattle_UI form.
 */
using UnityEngine;

namespace WELRINOR
{
    public class BattleSceneMgr
    {
        public void SceneLoadRes()
        {
        }

        public void SceneEnter()
        {
            Game.C_UI.ShowUIForms("UIBattle");
            Game.C_UI.ShowUIForms("UIBattle_UI");
        }


    }

}
