// The start: does what the Unity player and the scene files would do, and no more. It makes the boot
// object with Game, registers the objects each scene holds, starts the stand-in rank server when the
// setting points at this machine, and runs the player loop with the text front (stdin commands).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Unity.Entities;
using WELRINOR;

namespace WELRINOR.Start
{
    public static class Boot
    {
        /// <summary>Registers the scenes and makes the boot object; Game.Start loads scene 1 on the first frame.</summary>
        public static void Setup()
        {
            Resources.ArrayLengths["UISeletHero.HeroIcon"] = 4; // the hero form's four hero icons
            SceneManager.Register(1, () => { UIRoot(); new GameObject("LogonManager").AddComponent<LogonManager>(); });
            SceneManager.Register(2, () => { UIRoot(); new GameObject("CityManager").AddComponent<CityManager>(); });
            SceneManager.Register(3, () => { UIRoot(); new GameObject("MazeManager").AddComponent<MazeManager>(); });
            SceneManager.Register(4, Battle);
            new GameObject("Game").AddComponent<Game>();
        }

        /// <summary>The UI root of a scene: the canvas and the UI camera, found by their tags.</summary>
        static void UIRoot()
        {
            var canvas = new GameObject("Canvas");
            canvas.tag = ConstPro.SYS_TAG_CANVAS;
            canvas.AddComponent<Canvas>();
            var camera = new GameObject("UICamera");
            camera.tag = ConstPro.SYS_TAG_CameraUI;
            camera.AddComponent<Camera>();
            camera.transform.SetParent(canvas.transform);
        }

        /// <summary>Scene 4: the battle camera, the UI root and the battle root with its data components.</summary>
        static void Battle()
        {
            var camera = new GameObject("BattleCamera");
            camera.tag = ConstPro.SYS_TAG_CameraBattle;
            camera.AddComponent<Camera>();
            camera.AddComponent<ShakeCameraData>();
            camera.AddComponent<GameObjectEntity>();
            camera.AddComponent<CameraBattle>();
            UIRoot();

            var root = new GameObject("BattleRoot");
            var spawn = root.AddComponent<UnitSpawnData>();
            spawn.m_BattleTra = new GameObject("BattleTra").transform;
            spawn.m_HPbar = Resources.Load<GameObject>("Prefab_Battle/HpBarItem").transform;
            spawn.m_PetBtn = Resources.Load<GameObject>("Prefab_Battle/PetCard").transform;
            spawn.m_Units = Prefabs("Unit", 10);
            spawn.m_Skills = Prefabs("Skill", 10);
            spawn.m_Bullets = Prefabs("Bullet", 10);
            spawn.m_Walls = Prefabs("Wall", 10);
            var effect = root.AddComponent<EffectSpawnData>();
            effect.m_Effect_Line = Prefabs("EffectLine", 10);
            effect.m_Effect_Hit = Prefabs("EffectHit", 10);
            var boot = root.AddComponent<BootstrapManager>();
            boot.UnitSpawnData = spawn;
            boot.EffectSpawnData = effect;
            boot.EvenTriggerData = root.AddComponent<EvenTriggerData>();
            boot.ShakeCameraData = camera.GetComponent<ShakeCameraData>();
            boot.UesCardSpawnData = root.AddComponent<UesCardSpawnData>();
            root.AddComponent<GameObjectEntity>();
        }

        /// <summary>Blank prefabs that carry a BoxCollider (the art is missing).</summary>
        static Transform[] Prefabs(string name, int count)
        {
            var list = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                var go = Resources.Load<GameObject>("Prefab_Battle/" + name + "_" + i);
                if (go.GetComponent<BoxCollider>() == null) go.AddComponent<BoxCollider>();
                list[i] = go.transform;
            }
            return list;
        }

        /// <summary>Starts the stand-in rank server when the rank setting points at this machine.</summary>
        public static void StartRankServer()
        {
            var uri = new Uri(NetworkComponent.RankServer);
            if (uri.IsLoopback) RankServer.Start(uri.Port);
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            Boot.StartRankServer();
            Boot.Setup();
            TextFront.Run(Console.In, Console.Out);
            RankServer.Stop();
            return 0;
        }
    }
}
