/*
 * Keeps the game's audio state in one singleton. PlayMusic and PlaySound record the requested name
 * and load its clip from Resources under Audio/. The volumes are 0..1 values copied from
 * Game.C_SetData on the first read, and they stop following the settings once either volume is set
 * directly.
 */
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// 音效名
    /// </summary>
    public static class SoundChannel
    {
        public const string Btn_Click = "Btn_Click";
        public const string Btn_Back = "Btn_Back";
        public const string Game_Win = "Game_Win";
        public const string Game_Lose = "Game_Lose";
    }

    /// <summary>
    /// 声音管理：背景音乐与音效。这里没有声音设备，只记下状态（当前音乐、音量、最后的音效）并加载 Audio/名称 的声音资源
    /// </summary>
    public class Audio : Singleton<Audio>
    {
        /// <summary>
        /// This default of 1 applies only while the settings are unavailable; IniVolume overwrites
        /// it on the first successful read.
        /// </summary>
        private float _MusicVolume = 1f;
        private float _SoundVolume = 1f;
        private bool _VolumeIni;

        /// <summary>当前背景音乐名，没有时为 null</summary>
        public string MusicName { get; private set; }
        public AudioClip MusicClip { get; private set; }
        /// <summary>最后播放的音效</summary>
        public string LastSound { get; private set; }
        public AudioClip SoundClip { get; private set; }

        public float MusicVolume
        {
            get { IniVolume(); return _MusicVolume; }
            // Setting either volume marks both as initialised, so a later read no longer copies
            // from SetData, even for the other volume.
            set { _VolumeIni = true; _MusicVolume = value; }
        }

        public float SoundVolume
        {
            get { IniVolume(); return _SoundVolume; }
            set { _VolumeIni = true; _SoundVolume = value; }
        }

        public void PlaySound(string name)
        {
            LastSound = name;
            // If no Audio/name resource exists, SoundClip is left null while LastSound still
            // records the name.
            SoundClip = Resources.Load<AudioClip>("Audio/" + name);
        }

        public void PlayMusic(string name)
        {
            // Asking for the track already playing does nothing, so its clip is not reloaded;
            // after StopMusic the same name loads again.
            if (MusicName == name)
            {
                return;
            }
            MusicName = name;
            MusicClip = Resources.Load<AudioClip>("Audio/" + name);
        }

        public void StopMusic()
        {
            MusicName = null;
            MusicClip = null;
        }

        public void PlayBattleMusic()
        {
            PlayMusic("Bgm_Battle_1");
        }

        public void PlayBossMusic()
        {
            PlayMusic("Bgm_Boss_1");
        }

        public void PlayMazeMusic()
        {
            PlayMusic("Bgm_Maze_1");
        }

        /// <summary>
        /// 音量取自设置（SetData 0..100），直到被设置
        /// </summary>
        private void IniVolume()
        {
            // While C_SetData is null the flag stays false, so the next read tries again. Example:
            // a SetData MusicVolume of 60 gives 60 / 100f = 0.6.
            if (!_VolumeIni && Game.C_SetData != null)
            {
                _VolumeIni = true;
                _MusicVolume = Game.C_SetData.MusicVolume / 100f;
                _SoundVolume = Game.C_SetData.SoundVolume / 100f;
            }
        }
    }
}
