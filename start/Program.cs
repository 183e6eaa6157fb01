// The start: does what the Unity player and the scene files would do, and no more. It makes the boot
// object with Game, registers the objects each scene holds, starts the stand-in rank server when the
// setting points at this machine, and runs the player loop with the text front (stdin commands).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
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
            foreach (var f in new[] { "UIMainCity_UI.StartBtn:btn_Start", "UIMainCity_UI.RetBtn:btn_Ret", "UIMainCity_UI.NetBtn:btn_Net", "UIRank.Closed:btn_Closed", "UIRank.Btn_NetWork:btn_Network" })
                Resources.FieldObjects[f.Split(':')[0]] = f.Split(':')[1];   // fields that name the buttons the forms register
            LogonLayout();
            MazeLayout();
            CityLayout();
            BattleLayout();
            SceneManager.Register(1, () => { UIRoot(); new GameObject("LogonManager").AddComponent<LogonManager>(); });
            SceneManager.Register(2, () => { UIRoot(); new GameObject("CityManager").AddComponent<CityManager>(); });
            SceneManager.Register(3, () => { UIRoot(); new GameObject("MazeManager").AddComponent<MazeManager>(); });
            SceneManager.Register(4, Battle);
            new GameObject("Game").AddComponent<Game>();
        }

        /// <summary>The logon forms' prefab layout: fields that are the buttons the forms register, the exit button
        /// (its onClick calls UILogon.ExitGame), a log's show button, one talent item per talent, the hero form's exp panel
        /// and its pass award inside the pass name.</summary>
        static void LogonLayout()
        {
            foreach (var f in new[] { "UILogon.retGame:btn_Return", "UILogon.newGame:btn_NewGame", "UILogon.exit:btn_Exit", "UISetTalent.Btn_Ok:Btn_OK",
                "UISeletHero.Shop:Btn_Shop", "UISeletHero.SteamDLC:Btn_DLC", "UISeletHero.StartBtn:Btn_Start", "UISeletHero.SeedBtn:Btn_SetSeed",
                "UISeletHero.NormalLevel:Btn_NormalType", "UISeletHero.UpLevel:Btn_UpType", "UISeletHero.HardLevel:Btn_HardType",
                "AchieveRecordItem.FilishText:FilishImage", "MonsterRecordItem.FilishText:FilishImage" })
                Resources.FieldObjects[f.Split(':')[0]] = f.Split(':')[1];
            for (int i = 0; i < 4; i++) Resources.FieldObjects["UISeletHero.HeroIcon[" + i + "]"] = "Btn_Hero" + (i + 1);
            Resources.ArrayLengths["UISeletPets.btn_pet"] = Resources.ArrayLengths["UISeletPets.text_pet"] = 3;
            for (int i = 0; i < 3; i++) Resources.FieldObjects["UISeletPets.btn_pet[" + i + "]"] = Resources.FieldObjects["UISeletPets.text_pet[" + i + "]"] = "Btn_Pet" + (i + 1);
            Resources.Layouts["UISeletHero"] = c =>   // the hero's level, exp and exp bar sit on the exp panel (hidden while the hero has no exp)
            {
                var ui = (UISeletHero)c;
                foreach (var t in new Component[] { ui.Level, ui.Exp, ui.ExpSlider }) t.transform.SetParent(ui.ExpPlane);
                ui.ExpSlider.interactable = false;
                ui.PassAward.SetParent(ui.PassName);
            };
            Resources.Layouts["UILogon"] = c => ((UILogon)c).exit.GetComponent<Button>().onClick.AddListener(((UILogon)c).ExitGame);
            Resources.Layouts["LogsRecordItem"] = c => ((LogsRecordItem)c).btnShow.GetComponent<Button>().onClick.AddListener(((LogsRecordItem)c).BtnShow);
            Resources.Layouts["UISetTalent"] = c => { foreach (var id in Game.C_CfgData.DataCfg_Talent.Keys) c.transform.Find("Talent_Item_" + id).GetComponent<TalentItem>(); };
        }

        /// <summary>The city and maze forms' prefab layout: the city's start and retry buttons start hidden (the
        /// island's mode shows them), the maze talent items, the nation toggles, the maze skill button's tooltip, the HUD's cooldown bars.</summary>
        static void CityLayout()
        {
            Resources.Layouts["UIMainCity_UI"] = c => { ((UIMainCity_UI)c).StartBtn.gameObject.SetActive(false); ((UIMainCity_UI)c).NetBtn.gameObject.SetActive(false); };
            Resources.Layouts["UIMaze_Talent"] = c => { foreach (var id in Game.C_CfgData.DataCfg_MazeTalent.Keys) c.transform.Find("MzTalent_Item_" + id % 100).GetComponent<MazeTalentItem>(); };
            Resources.Layouts["UISetName"] = c => { for (int i = 0; i < 4; i++) c.transform.Find("Nation_" + i).GetComponent<ToggleItem>(); };
            Resources.Layouts["UIMaze_UI"] = c =>
            {
                var ui = (UIMaze_UI)c;
                ui.Btn_MzSk.gameObject.AddComponent<TouchShowItem>().IdText = new[] { 285 };
                ui.PetCoolDown.interactable = ui.MzSkCoolDown.interactable = false;   // the cooldown bars show, are not dragged
            };
        }

        /// <summary>The maze rooms' prefab layout: fields that are the buttons the forms register (the shop's remove and
        /// change, the NPC's enter, the treasure's take, the maze talent's OK, the event's four choices, the work room's six jobs), the rest
        /// button's one tooltip text, the treasure room's continue button hidden until the award is taken.</summary>
        static void MazeLayout()
        {
            foreach (var f in new[] { "UIMaze_Shop.BtnRemoveCard:Btn_Remove", "UIMaze_Shop.BtnChangeCard:Btn_Change", "UIMaze_NPC.Into:Btn_Into", "UIMaze_Treasure.Btn_Trea:Btn_GetTreasure",
                "UIMaze_Talent.Btn_Ok:Btn_OK" })
                Resources.FieldObjects[f.Split(':')[0]] = f.Split(':')[1];
            for (int i = 1; i <= 4; i++) Resources.FieldObjects["UIMaze_MazeEven.Btn_Selet_" + i] = "Bnt_" + i;
            Resources.ArrayLengths["UIMaze_Work.Btn_WorkCard"] = 6;
            for (int i = 0; i < 6; i++) Resources.FieldObjects["UIMaze_Work.Btn_WorkCard[" + i + "]"] = "Btn_" + (i + 1);
            Resources.Layouts["UIMaze_Rest"] = c => ((UIMaze_Rest)c).Btn_Rest.GetComponent<TouchShowItem>().IdText = new int[1];
            Resources.Layouts["UIMaze_Treasure"] = c => ((UIMaze_Treasure)c).Btn_GoOn.gameObject.SetActive(false);
        }

        /// <summary>The battle forms' prefab layout: one pause button; the debug win button hidden; the give-up and
        /// menu buttons hidden until the game is paused (PaseShow shows them); the starting mana; the tutorial's three pages, the first
        /// shown; the end form's exp (level, exp, bar), unlocked-card (with its get button) and unlocked-relic panels hidden until shown.</summary>
        static void BattleLayout()
        {
            Resources.FieldObjects["UIBattle_UI.btn_Pase"] = "Btn_Pase";
            Resources.Layouts["UIBattle_UI"] = c =>
            {
                var ui = (UIBattle_UI)c;
                foreach (var name in new[] { "btn_Win", "Btn_Lose", "Btn_Return" }) c.transform.Find(name).gameObject.SetActive(false);
                ui.Mana.text = ui.MonsterMana.text = "1/1";   // both sides' mana at the start
                ui.slider.interactable = false;   // the draw countdown shows, is not dragged
            };
            Resources.ArrayLengths["UIBattle_NewPlayer.Panel"] = 3;
            Resources.Layouts["UIBattle_NewPlayer"] = c => { var p = ((UIBattle_NewPlayer)c).Panel; p[1].gameObject.SetActive(false); p[2].gameObject.SetActive(false); };
            Resources.Layouts["UIGameEnd"] = c =>
            {
                var ui = (UIGameEnd)c;
                ui.Btn_Get.transform.SetParent(ui.AwardPlane);
                foreach (var t in new Component[] { ui.Level, ui.Exp, ui.ExpSlider }) t.transform.SetParent(ui.expPlane);
                ui.ExpSlider.interactable = false;
                foreach (var t in new[] { ui.expPlane, ui.AwardPlane, ui.AwardTreaPlane }) t.gameObject.SetActive(false);
            };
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
            camera.AddComponent<ImageEffect_BlurBox>();   // the win screen blurs the battle
            camera.transform.eulerAngles = new Vector3(45, 0, 0);   // looks down on the field's middle
            UIRoot();

            var root = new GameObject("BattleRoot");
            var spawn = root.AddComponent<UnitSpawnData>();
            spawn.m_BattleTra = new GameObject("BattleTra").transform;
            spawn.m_BattleTra.position = new Vector3(-13, 0, -2);   // the field's local x 5..21 (the walls), z 2..7 around the world's origin
            spawn.m_HPbar = HpBar();
            var pet = Resources.NewPrefab("PetCard", typeof(PetCard)).GetComponent<PetCard>();
            pet.ClickBtn = Child(pet.transform, "ClickBtn", typeof(Button)).GetComponent<Button>();
            spawn.m_PetBtn = pet.transform;
            spawn.m_Units = Prefabs("Unit", 10, typeof(BoxCollider));
            spawn.m_Skills = Prefabs("Skill", 10);
            spawn.m_Bullets = Prefabs("Bullet", 10);
            spawn.m_Walls = Prefabs("Wall", 10);
            var effect = root.AddComponent<EffectSpawnData>();
            effect.m_Effect_Line = Prefabs("EffectLine", 10, typeof(LineRenderer));
            effect.m_Effect_Hit = Prefabs("EffectHit", 10);
            var boot = root.AddComponent<BootstrapManager>();
            boot.UnitSpawnData = spawn;
            boot.EffectSpawnData = effect;
            boot.EvenTriggerData = root.AddComponent<EvenTriggerData>();
            boot.ShakeCameraData = camera.GetComponent<ShakeCameraData>();
            boot.UesCardSpawnData = root.AddComponent<UesCardSpawnData>();
            root.AddComponent<GameObjectEntity>();
        }

        /// <summary>A unit's HP bar, laid out like the pet button (not placeholders: the battle reads a unit's children
        /// that are not entities as such): the HP and shield sliders (shown only), the bar's fill, the panel and prefab of the 100-HP ticks.</summary>
        static Transform HpBar()
        {
            var bar = Resources.NewPrefab("HpBarItem", typeof(HpBarItem)).GetComponent<HpBarItem>();
            bar.HpBarSlider = Child(bar.transform, "HpBarSlider", typeof(Slider)).GetComponent<Slider>();
            Child(bar.HpBarSlider.transform, "Fill Area", typeof(Image));
            bar.ShieldBarSlider = Child(bar.transform, "ShieldBarSlider", typeof(Slider)).GetComponent<Slider>();
            bar.HpBarSlider.interactable = bar.ShieldBarSlider.interactable = false;   // shows, not dragged
            bar.ShieldBarSlider.gameObject.SetActive(false);   // shown while there is a shield (UpdateHp)
            bar.TilePanle = Child(bar.transform, "TilePanle");
            bar.TilePrefab = Resources.NewPrefab("Tile", typeof(Image)).transform;
            return bar.transform;
        }

        static Transform Child(Transform parent, string name, params Type[] components)
        {
            var child = Resources.NewPrefab(name, components).transform;
            child.SetParent(parent);
            return child;
        }

        /// <summary>Blank prefabs (the art is missing) with the components the battle uses: only units carry a collider
        /// (targets, blocking, the wall's trigger), line effects a line renderer.</summary>
        static Transform[] Prefabs(string name, int count, params Type[] components)
        {
            var list = new Transform[count];
            for (int i = 0; i < count; i++)
                list[i] = Resources.NewPrefab(name + "_" + i, components).transform;
            return list;
        }

        /// <summary>Starts the stand-in rank server when the rank setting points at this machine.</summary>
        public static void StartRankServer()
        {
            var uri = new Uri(NetworkComponent.RankServer);
            if (uri.IsLoopback) RankServer.Start(uri.Port, uri.Host);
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
