/*
 * Holds the city map and saves it as JSON under "SaveCity", with IsNewCity telling whether a saved
 * city exists. The constructor and IniCityData both load the save when it is present and otherwise
 * keep the current map. Saving clears the new flag, and DeleteCityData resets to an empty map and
 * sets the flag.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 存档数据类
    /// </summary>
    public class CityData
    {
        public CityMapData cityMapData = new CityMapData();

        private bool isNewCity;
        public bool IsNewCity { get => isNewCity; }

        //删除存档数据
        public void DeleteCityData()
        {
            //删除存档
            cityMapData = new CityMapData();
            isNewCity = true;
            Tools.DestroyPersistentData("SaveCity");
        }

        //进入战斗用数据保存自动保存
        public void SaveCityData(CityMapData City = null)
        {
            Debug.Log("SaveCityData");
            // A null argument saves the current map. A map that is passed in is saved and then
            // becomes the current one.
            if (City == null)
            {
                Tools.SavePersistentData<CityMapData>("SaveCity", cityMapData);
            }
            else
            {
                Tools.SavePersistentData<CityMapData>("SaveCity", City);
                cityMapData = City;
            }
            isNewCity = false;
        }

        public CityData()
        {
            isNewCity = !Tools.ExistPersistentData("SaveCity");
            if (isNewCity == false)
            {
                cityMapData = JsonConvert.DeserializeObject<CityMapData>(Tools.LoadPersistentData("SaveCity"));
            }
        }
        public void IniCityData()
        {
            // Calling this again reloads the save when one exists, which replaces any in-memory
            // changes that were not saved.
            isNewCity = !Tools.ExistPersistentData("SaveCity");
            if (isNewCity == false)
            {
                cityMapData = JsonConvert.DeserializeObject<CityMapData>(Tools.LoadPersistentData("SaveCity"));
            }
        }
    }
}
