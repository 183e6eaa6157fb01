/*
 * Carries a clicked island's id and seed as a message payload.
 */
namespace WELRINOR
{
    /// <summary>
    /// 点击岛屿消息内容
    /// </summary>
    public class IsLandPod
    {
        public int IsLandId;
        public ulong IsLandSeed;
    }
}
