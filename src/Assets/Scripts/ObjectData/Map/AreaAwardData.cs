/*
 * A plain holder for one area's award with no logic of its own. Every rule about these fields
 * lives in the code that fills and reads them.
 */
using System.Collections.Generic;

namespace WELRINOR
{
    /// <summary>
    /// 区域奖励(MazeMapData.GetAreaAward), 列表为 null 表示无此奖励
    /// </summary>
    public class AreaAwardData
    {
        public List<CardData> Cards;
        public List<int> Treasure;
        public int Gold;
        public bool Double_Gold;
        public int Gold_R;
        public int Gold_T;
        //-1 回满
        public int HP;
        public bool Double_HP;
        public int PetFood;
        public int CardAddHp;
    }
}
