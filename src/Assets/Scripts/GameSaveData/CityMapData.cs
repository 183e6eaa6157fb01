/*
 * Builds and advances the saved map of city islands. NewCityIsLandMap picks one configured level
 * at random for each of four layers and stores each one as a CityIsLand keyed by its id, with
 * layer 1 active. Each island's OpenIsLand is the next layer's id list and its ClosedIsLand is its
 * own layer's list. These list objects are shared by reference between neighbouring islands.
 * FinishCityIsLand uses them to move play forward one layer, and InToCityIsLand forces a single
 * island to be active.
 */
using System.Collections.Generic;
using static WELRINOR.Game;


namespace WELRINOR
{
    /// <summary>
    /// 城镇岛存档
    /// </summary>
    [System.Serializable]
    public class CityIsLand
    {
        /// <summary>
        /// 当前城镇岛Id
        /// </summary>
        public int IsLandId;

        /// <summary>
        /// 城镇岛状态
        /// </summary>
        public CityIsLandState IsLandState;

        /// <summary>
        /// 城镇岛随机基础种子
        /// </summary>
        public ulong IniSeed;

        /// <summary>
        /// 位置
        /// </summary>
        public int[] Pos;

        /// <summary>
        /// 开启城镇岛
        /// </summary>
        public List<int> OpenIsLand;

        /// <summary>
        /// 关闭城镇岛
        /// </summary>
        public List<int> ClosedIsLand;
    }

    /// <summary>
    /// 城镇存档地图
    /// </summary>
    [System.Serializable]
    public class CityMapData
    {
        /// <summary>
        /// 所有城镇岛
        /// </summary>
        public Dictionary<int, CityIsLand> List_CityIsLand;
        

        public void NewCityIsLandMap()
        {
            C_PlayerData.Hero.SaveHeroSaveData(false);
            // The map is rebuilt from scratch on each call, so any earlier islands are discarded.
            List_CityIsLand = new Dictionary<int, CityIsLand>();
            var dataCfgLevel = C_CfgData.DataCfg_Level;
            
            Dictionary<int, List<int>> layerIsLands = new Dictionary<int, List<int>>();//初始岛屿
            // Layers run from 1 to 4. Each layer needs at least one level in the configuration,
            // because element 0 of its shuffled list is read.
            int layer = 4;
            for (int i = 1; i <= layer; i++)
            {
                List<int> List_Citys = new List<int>();//初始岛屿
                List<int> List_Citysnew = new List<int>();//随机岛屿
                List<int> List_CitysOup = new List<int>();//随机岛屿
                
                foreach (var level in dataCfgLevel)
                {
                    if (level.Value.Layer == i)
                    {
                        List_Citys.Add(level.Key);
                    }
                }

                List_Citysnew = C_RandSeed.RandomList(List_Citys);

                // Only the first element of the shuffled list is kept, so every layer ends up with
                // exactly one randomly chosen island.
                List_CitysOup.Add(List_Citysnew[0]);
                
                layerIsLands.Add(i, List_CitysOup);
            }
            
            for (int i = 1; i <= layer; i++)
            {
                for (int j = 0; j < layerIsLands[i].Count; j++)
                {
                    var isLand = new CityIsLand();
                    isLand.IsLandId = layerIsLands[i][j];
                    if (i==1)
                    {
                        isLand.IsLandState = CityIsLandState.Activate;
                    }
                    else
                    {
                        isLand.IsLandState = CityIsLandState.Normal;
                    }

                    // The last layer has nothing to open, so it gets an empty list. Every other
                    // layer points at the next layer's list object itself.
                    if (i < layer)
                    {
                        isLand.OpenIsLand = layerIsLands[i + 1];
                    }
                    else
                    {
                        isLand.OpenIsLand = new List<int>();
                    }
                    
                    isLand.ClosedIsLand = layerIsLands[i];
                    // Seeds are drawn from the shared random stream in creation order, layer 1
                    // first.
                    isLand.IniSeed = C_RandSeed.UesSeed();
                    // Dictionary.Add throws if two layers produce the same level id.
                    List_CityIsLand.Add(isLand.IsLandId, isLand);
                }
            }
        }
        
        
        /// <summary>
        /// Closes the island's layer and opens the next one. Every island in ClosedIsLand goes back
        /// to Normal, this island becomes Finish, and the next layer's islands become Activate. The
        /// island appears in its own ClosedIsLand, so Finish must be set after that loop or it
        /// would be reset to Normal. On layer 4 OpenIsLand is empty, so nothing becomes active.
        /// </summary>
        public void FinishCityIsLand(int isLandId)
        {
            List<int> openIsLands = List_CityIsLand[isLandId].OpenIsLand; 
            List<int> closedIsLands = List_CityIsLand[isLandId].ClosedIsLand;
            
            for (int i = 0; i < closedIsLands.Count; i++)
            {
                List_CityIsLand[closedIsLands[i]].IsLandState = CityIsLandState.Normal;
            }

            
            List_CityIsLand[isLandId].IsLandState = CityIsLandState.Finish;
            
            for (int i = 0; i < openIsLands.Count; i++)
            {
                List_CityIsLand[openIsLands[i]].IsLandState = CityIsLandState.Activate;
            }
        }
        
        /// <summary>
        /// Marks every island Finish, then activates only the given one. The id must be a key, or
        /// the indexer throws KeyNotFoundException.
        /// </summary>
        public void InToCityIsLand(int isLandId)
        {
            foreach (var c in List_CityIsLand)
            {
                c.Value.IsLandState = CityIsLandState.Finish;
            }
            
            List_CityIsLand[isLandId].IsLandState = CityIsLandState.Activate;
        }
    }
}
