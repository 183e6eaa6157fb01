/*
 * Switches scenes by build index. When a load finishes, it records the index and runs the matching
 * scene manager, calling SceneLoadRes and then SceneEnter on a new instance.
 */
using UnityEngine.SceneManagement;

namespace WELRINOR
{
    /// <summary>
    /// 场景管理：切换场景，进入场景后执行该场景的 SceneMgr（1 登录，2 主城，3 迷宫，4 战斗）
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// 当前场景编号
        /// </summary>
        public int SceneId { get; private set; }

        public void LoadScene(int sceneId)
        {
            SceneManager.LoadScene(sceneId);
        }

        /// <summary>
        /// 场景加载完成（SceneManager.sceneLoaded）
        /// </summary>
        public void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
        {
            // The index is recorded before the switch, so an index outside 1..4, such as 0,
            // updates SceneId without running any manager.
            SceneId = scene.buildIndex;
            switch (SceneId)
            {
                // Each load creates a new manager, so no manager state carries over from an
                // earlier visit to the scene.
                case 1:
                    LogonSceneMgr logon = new LogonSceneMgr();
                    logon.SceneLoadRes();
                    logon.SceneEnter();
                    break;
                case 2:
                    MainCitySceneMgr city = new MainCitySceneMgr();
                    city.SceneLoadRes();
                    city.SceneEnter();
                    break;
                case 3:
                    MazeSceneMgr maze = new MazeSceneMgr();
                    maze.SceneLoadRes();
                    maze.SceneEnter();
                    break;
                case 4:
                    BattleSceneMgr battle = new BattleSceneMgr();
                    battle.SceneLoadRes();
                    battle.SceneEnter();
                    break;
            }
        }
    }
}
