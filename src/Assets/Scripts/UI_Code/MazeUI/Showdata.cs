namespace WELRINOR
{
    /// <summary>
    /// UIMaze_UI 排队显示的卡牌变化
    /// </summary>
    public class Showdata
    {
        /// <summary>
        /// Plain holder; both fields are filled and read by the code that queues card changes.
        /// </summary>
        public int type;
        public CardData data;
    }
}
