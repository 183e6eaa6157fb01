/*
 * Holds the mutable state of one battle: the pause and game-end flags, the UId of the card picked
 * for the AI, the auto-play switches for cards and pets, and the list of battle players.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    public class Battle
    {
        //运行数据
        /// <summary>
        /// 战斗内状态判断
        /// </summary>
        public bool Pause = false;
        public bool CardPause = false;
        public bool GameEnd = false;

        /// <summary>
        /// 被AI使用的卡牌的ID
        /// </summary>
        public int CardUID = 0;

        //自动选择卡片，
        public bool AiPlayCard = true;

        //自动选择随从，
        public bool AiPlayPet = true;

        public List<BattlePlayer> List_Player = new List<BattlePlayer>();
    }
}
