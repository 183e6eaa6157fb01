/*
 * Groups the player's data sections in one object; every section is created along with the
 * PlayerData instance, so none starts null.
 */
namespace WELRINOR
{
    /// <summary>
    /// 玩家存档数据汇总
    /// </summary>
    public class PlayerData
    {
        public HeroData Hero = new HeroData();
        public DeskData Desk = new DeskData();
        public TreaData Trea = new TreaData();
        public PlayData Play = new PlayData();
        public LogsData Logs = new LogsData();
        public CityData City = new CityData();
        public MazeData Maze = new MazeData();
    }
}
