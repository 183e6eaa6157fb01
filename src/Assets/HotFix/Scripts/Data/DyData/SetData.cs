/*
 * Holds the player's settings and saves them as JSON under SaveSet. The constructor loads the save
 * or writes defaults. Each property setter writes the whole object back, but only when the value
 * actually changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace WELRINOR
{
    /// <summary>
    /// 设置数据, 存档 SaveSet: 构造时读取(无存档则新建), 每次改动设置即保存
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class SetData
    {
        /// <summary>
        /// With OptIn, only fields marked [JsonProperty] are serialized; the public properties are
        /// skipped, so each value is saved once.
        /// </summary>
        [JsonProperty] Enum_Language language;
        [JsonProperty] int musicVolume;
        [JsonProperty] int soundVolume;
        [JsonProperty] int nation;
        [JsonProperty] string pLayerName;
        [JsonProperty] int bossBless;
        [JsonProperty] int newPlayer;
        [JsonProperty] string firstLogonTime;
        [JsonProperty] string lostLogonTime;

        public Enum_Language Language { get => language; set => Set(ref language, value); }
        public int MusicVolume { get => musicVolume; set => Set(ref musicVolume, value); }
        public int SoundVolume { get => soundVolume; set => Set(ref soundVolume, value); }
        public int Nation { get => nation; set => Set(ref nation, value); }
        public string PLayerName { get => pLayerName; set => Set(ref pLayerName, value); }
        public int BossBless { get => bossBless; set => Set(ref bossBless, value); }
        public int NewPlayer { get => newPlayer; set => Set(ref newPlayer, value); }
        /// <summary>
        /// These are read-only: the times change only in NewSetData or when loaded from the save.
        /// </summary>
        public string FirstLogonTime { get => firstLogonTime; }
        public string LostLogonTime { get => lostLogonTime; }

        public SetData()
        {
            if (Tools.ExistPersistentData("SaveSet"))
            {
                // PopulateObject overwrites only the keys present in the file. A key missing from
                // an older save keeps its CLR default (0, null or cn), not the NewSetData value.
                JsonConvert.PopulateObject(Tools.LoadPersistentData("SaveSet"), this);
            }
            else
            {
                NewSetData();
            }
        }

        /// <summary>
        /// 首次登录: 默认设置
        /// </summary>
        public void NewSetData()
        {
            // The fields are written directly, bypassing Set, so the defaults are saved once at
            // the end instead of once per field.
            language = Enum_Language.en;
            musicVolume = 100;
            soundVolume = 100;
            nation = 0;
            pLayerName = "";
            bossBless = 0;
            newPlayer = 0;
            // The invariant culture keeps the slashes and 24-hour digits the same on every locale.
            firstLogonTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            lostLogonTime = firstLogonTime;
            SaveSetData();
        }

        public void SaveSetData()
        {
            Tools.SavePersistentData<SetData>("SaveSet", this);
        }

        void Set<T>(ref T field, T value)
        {
            // Example: setting MusicVolume to 100 when it is already 100 returns here without
            // touching the save.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            SaveSetData();
        }
    }
}
