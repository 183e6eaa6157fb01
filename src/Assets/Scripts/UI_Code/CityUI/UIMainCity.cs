/*
 * Full-screen main city form that hides other forms when shown and displays the background of the
 * player's current hero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UIMainCity : BaseUIForm
    {
        public Image HeroBg;

        void Start()
        {
            // Loads a prefab named HeroBG_ plus the hero id from Resources and takes its
            // SpriteRenderer's sprite; hero 3, for example, loads IconSprite/HeroBG_3.
            HeroBg.sprite =
                Resources.Load<GameObject>(
                    "IconSprite/HeroBG_" + Game.C_PlayerData.Hero.heroSaveData.m_HeroId)
                    .GetComponent<SpriteRenderer>().sprite;
        }
        void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Normal;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.HideOther;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;
        }
    }
}
