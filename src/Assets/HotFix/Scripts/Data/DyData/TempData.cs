/*
 * Runtime-only state: a Battle instance created with TempData, plus the main city's selected
 * island id and seed.
 */
namespace WELRINOR
{
    /// <summary>
    /// 运行时临时数据(不存档)
    /// </summary>
    public class TempData
    {
        public Battle Battle = new Battle();
        /// <summary>
        /// 主城选中的岛屿
        /// </summary>
        public MainCityTemp str_MainCity;
    }

    public struct MainCityTemp
    {
        public int SeletLandId;
        public ulong SeletLandSeed;
    }
}
