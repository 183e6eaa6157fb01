/*
 * Keeps the run's owned treasures as a map from treasure id to count, saved under "SaveTrea".
 * IniTreaDeskData restores the save when one exists. Otherwise it gives each of the hero's initial
 * treasures a count of 1 and saves, so hero data must be initialised first.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 存档数据类
    /// </summary>
    [Serializable]
    public class TreaData
    {
        /// <summary>
        /// 当前法宝存档数据
        /// </summary>
        public Dictionary<int, int> Dic_TreasureDeskData;

        //删除法宝存档数据
        public void DeleteTreaData()
        {
            //删除存档
            if (Tools.ExistPersistentData("SaveTrea"))
            {
                Tools.DestroyPersistentData("SaveTrea");
            }
        }

        //进入战斗用数据保存自动保存
        public void SaveTreaDeskData()
        {
            Tools.SavePersistentData<Dictionary<int, int>>("SaveTrea", Dic_TreasureDeskData);
        }

        /// <summary>
        /// 开局新建时的初始化
        /// </summary>
        public void IniTreaDeskData()
        {
            Dic_TreasureDeskData = new Dictionary<int, int>();
            //加载存档
            if (Tools.ExistPersistentData("SaveTrea"))
            {
                Dic_TreasureDeskData = JsonConvert.DeserializeObject<Dictionary<int, int>>(Tools.LoadPersistentData("SaveTrea"));
                return;
            }
            int[] temp = Game.C_CfgData.DataCfg_Hero[Game.C_PlayerData.Hero.heroSaveData.m_HeroId].IniTreasure;
            for (int i = 0; i < temp.Length; i++)
            {
                // Dictionary.Add throws if the hero config lists the same treasure id twice.
                Dic_TreasureDeskData.Add(temp[i], 1);
            }
            SaveTreaDeskData();
        }

    }
}
