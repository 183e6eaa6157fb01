/*
 * Bootstraps the game. Start creates every shared service and stores it in a static field that
 * other code reads as Game.C_*, then preloads assets, sets landscape orientation and loads the
 * logon scene. The order matters: Localization's constructor reads C_Resource, and the scene
 * handler is attached before the first LoadScene so that load reaches it. Audio and
 * NetworkComponent come from their singletons, and the RequireComponent attributes place them on
 * the same object as Game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WELRINOR;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace WELRINOR
{
    [RequireComponent(typeof(Audio))]
    [RequireComponent(typeof(NetworkComponent))]
    public class Game : Singleton<Game>
    {
        public static StaticData C_CfgData;
        public static TempData C_TempData;
        public static SetData C_SetData;
        public static PlayerData C_PlayerData;

        public static ObjectPool C_ObjectPool = null;
        public static Fsm C_Fsm = null;
        public static Resource C_Resource = null;
        public static UIManager C_UI = null;
        public static Entity C_Entity = null;
        public static Effect C_Effect = null;
        public static Audio C_Audio = null;
        public static Scene C_Scene = null;
        public static Localization C_Localization = null;
        public static MsgEvent C_MsgEvent = null;
        public static RandSeedComponent C_RandSeed = null;
        public static NetworkComponent C_Network = null;
        public static int GameMod = 1;
        #region 具体逻辑

        public void Start()
        {
            Game.C_CfgData = new StaticData();
            Game.C_TempData = new TempData();
            Game.C_PlayerData = new PlayerData();
            Game.C_SetData = new SetData();
            Game.C_Scene = new Scene();
            Game.C_MsgEvent = new MsgEvent();
            Game.C_RandSeed = new RandSeedComponent();
            Game.C_Resource = new Resource();
            Game.C_UI = new UIManager();
            Game.C_Audio = Audio.Instance;
            Game.C_Localization = new Localization();
            Game.C_Network = NetworkComponent.Instance;

            StartCoroutine(PreloadResources(Resources.LoadAll("IconSprite/")));
            StartCoroutine(PreloadResources(Resources.LoadAll("Prefab_Battle/Unit/")));
            Screen.orientation = ScreenOrientation.LandscapeLeft; //设置游戏横屏
            SceneManager.sceneLoaded += Game.C_Scene.OnSceneLoaded;
            Game.C_Scene.LoadScene((int)SceneId.LogonScene);

        }
        public bool daytime()
        {
            bool result = false;

            DateTime oldDate = Convert.ToDateTime(C_SetData.LostLogonTime);
            DateTime newDate = DateTime.Now;
            TimeSpan ts = newDate.Subtract(oldDate);
            int DateNum = ts.Days;
            int HoursNum = ts.Hours;
            // Returns true once at least 1 day or 8 hours have passed since LostLogonTime: 7h59m
            // gives false, 1 day 2h gives true. ts.Hours is only the hour part (0-23), so longer
            // spans are caught by Days, and a future logon time gives a negative span and false.
            if (DateNum >= 1 || HoursNum >= 8)
            {

                result = true;
            }
            return result;
        }
        IEnumerator PreloadResources(UnityEngine.Object[] objs)
        {
            foreach (var item in objs)
            {
                // Each asset is instantiated once and destroyed right away. The whole loop runs in
                // one frame because the only yield comes after it.
                GameObject.Destroy(GameObject.Instantiate(item));
            }
            yield return null;
        }
        #endregion
    }
}
