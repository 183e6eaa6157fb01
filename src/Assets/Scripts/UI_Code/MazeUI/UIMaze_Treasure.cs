/*
 * Runs a reward room. The player claims the room's award, then either goes on to the next maze
 * layer or, from the last layer, finishes the island and returns to the city. Claiming opens the
 * award window and sends maze event "99" with an area id. Continuing saves the run data before or
 * alongside the scene load. A "ColsedTrea" UI message hides the treasure button and the hero
 * background.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WELRINOR
{
    public class UIMaze_Treasure : BaseUIForm
    {
        public Transform Btn_GoOn;
        public Transform Btn_Trea;
        public Image HeroBg;
        void Start()
        {
            // The background comes from a Resources prefab named by hero id; its SpriteRenderer
            // sprite is copied into the UI image.
            int heroId=Game.C_PlayerData.Hero.heroSaveData.m_HeroId;
            GameObject go=Resources.Load<GameObject>("IconSprite/HeroBG_"+heroId);
            HeroBg.sprite=go.GetComponent<SpriteRenderer>().sprite;
        }
        private void Awake()
        {
            //根据实际需求配置
            CurrentUIType.UIForms_Type = UIFormType.Normal;
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

            Game.C_Localization.AllBulitText(this.gameObject);


            //领取法宝
            RigisterButtonObjectEvent("Btn_GetTreasure", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_UI.ShowUIForms("UIAward");
                // In a treasure room the award comes from the current area. Otherwise it comes
                // from the area stored in GetAwardArea.
                if(Game.C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaType == MazeAreaType.Treasure) 
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("99",Game.C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaId));
                }
                else
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("99",Game.C_PlayerData.Maze.mazeMapData.GetAwardArea.AreaId));
                }
                // Continue is shown only once the award has been claimed.
                Btn_GoOn.gameObject.SetActive(true);
            });

            //通关检测 继续
            RigisterButtonObjectEvent("Btn_GoOn", p => {
                Game.C_Audio.PlaySound("Btn_Click");
                //最后一层
                MazeTile nowMazeTile = Game.C_PlayerData.Maze.mazeMapData.NowIntoArea.Tile;
                // The last layer is the one whose tile Y equals MapMaxLayer - 1; with MapMaxLayer
                // 5 that is Y 4.
                if(Game.C_PlayerData.Maze.mazeMapData.MapMaxLayer==(nowMazeTile.Y+1))
                {
                    // On the last layer the maze data is deleted instead of saved, while deck,
                    // hero, treasure, city and play data are all saved.
                    Game.C_PlayerData.City.cityMapData.FinishCityIsLand(Game.C_PlayerData.Maze.mazeMapData.MapId);
                    Game.C_Scene.LoadScene((int)SceneId.CityScene);
                    //清空商店
                    Game.C_PlayerData.Maze.DeleteMazeData();
                    //卡组存盘
                    Game.C_PlayerData.Desk.SaveCardsDeskData();
                    //玩家存盘
                    Game.C_PlayerData.Hero.SaveHeroSaveData();
                    //玩家法宝存盘
                     Game.C_PlayerData.Trea.SaveTreaDeskData();
                     //城市存盘
                     Game.C_PlayerData.City.SaveCityData();
                    //玩法数据存盘
                    Game.C_PlayerData.Play.SavePlayData();
                }
                else
                {
                    //进入宝箱房后检测
                    Game.C_PlayerData.Maze.mazeMapData.GetAwardArea=null;
                    Game.C_PlayerData.Maze.SaveMazeData();

                    //卡组存盘
                    Game.C_PlayerData.Desk.SaveCardsDeskData();
                    //玩家存盘
                    Game.C_PlayerData.Hero.SaveHeroSaveData();
                    //玩家法宝存盘
                    Game.C_PlayerData.Trea.SaveTreaDeskData();
                    //玩法存盘
                    Game.C_PlayerData.Play.SavePlayData();

                    // Scene 3 is the scene that UIMaze_UI treats as the maze.
                    Game.C_Scene.LoadScene(3);  
                }    
            });

            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, p =>{
                if(p.Key=="ColsedTrea")
                {
                    // Hides both the claim button and the hero art together.
                    Btn_Trea.gameObject.SetActive(false);
                    HeroBg.gameObject.SetActive(false);
                }
            });
        }
    }
}
