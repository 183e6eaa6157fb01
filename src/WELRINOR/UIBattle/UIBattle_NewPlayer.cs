/*
 * Steps through a sequence of panels, one tap at a time, and after the last one resumes the battle
 * and closes itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{ 
    public class UIBattle_NewPlayer : BaseUIForm
    {
        public Transform[] Panel;
        int index;
        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.PopUp;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.ReverseChange;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
            Game.C_Localization.AllBulitText(this.gameObject);

            RigisterButtonObjectEvent("Btn_BG", a => 
            {
                // With 3 panels, the first two taps move index from 0 to 2; the third tap unpauses
                // the battle, clears GameEnd and closes the form.
                if(index== Panel.Length-1)
                {
                    Game.C_TempData.Battle.Pause = false;
                    Game.C_TempData.Battle.GameEnd = false;
                    Game.C_UI.CloseUIForms("UIBattle_NewPlayer");
                    return;
                }
                Panel[index].gameObject.SetActive(false);
                index++;
                Panel[index].gameObject.SetActive(true);
            });
        }
    }
}
