/*
 * Holds the maze map and saves it as JSON under "SaveMaze", with IsNewMaze telling whether a saved
 * maze exists. The constructor and IniMazeData both load the save when it is present and otherwise
 * keep the current map. Saving clears the new flag, and DeleteMazeData resets to an empty map and
 * sets the flag.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 存档数据类
    /// </summary>
    public class MazeData
    {
        public MazeMapData mazeMapData = new MazeMapData();
        private bool isNewMaze;
        public bool IsNewMaze { get => isNewMaze; }

        //删除存档数据
        public void DeleteMazeData()
        {
            //删除存档
            mazeMapData = new MazeMapData();
            isNewMaze = true;
            Tools.DestroyPersistentData("SaveMaze");
        }

        //进入战斗用数据保存自动保存
        public void SaveMazeData(MazeMapData Maze = null)
        {
            Debug.Log("SaveMazeData");
            // A null argument saves the current map. A map that is passed in is saved and then
            // becomes the current one.
            if (Maze == null)
            {
                Tools.SavePersistentData<MazeMapData>("SaveMaze", mazeMapData);
            }
            else
            {
                Tools.SavePersistentData<MazeMapData>("SaveMaze", Maze);
                mazeMapData = Maze;
            }
            isNewMaze = false;
        }

        public MazeData()
        {
            isNewMaze = !Tools.ExistPersistentData("SaveMaze");
            if (isNewMaze == false)
            {
                mazeMapData = JsonConvert.DeserializeObject<MazeMapData>(Tools.LoadPersistentData("SaveMaze"));
            }
        }
        public void IniMazeData()
        {
            // Calling this again reloads the save when one exists, which replaces any in-memory
            // changes that were not saved.
            isNewMaze = !Tools.ExistPersistentData("SaveMaze");
            if (isNewMaze == false)
            {
                mazeMapData = JsonConvert.DeserializeObject<MazeMapData>(Tools.LoadPersistentData("SaveMaze"));
            }
        }
    }

}
