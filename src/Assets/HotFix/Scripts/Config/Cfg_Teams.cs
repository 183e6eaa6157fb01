namespace WELRINOR
{
    /// <summary>
    /// One row of the team table. Every field is an int or an int array, so Name and Des hold ids
    /// rather than text.
    /// </summary>
    public class Cfg_Teams
    {
        public int Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public int Name { get; set; }

        /// <summary>
        /// 槽位
        /// </summary>
        public int[] ShowTrea { get; set; }

        /// <summary>
        /// 卡牌
        /// </summary>
        public int ShowCard { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public int Des { get; set; }

        /// <summary>
        /// 随从
        /// </summary>
        public int[] Pet { get; set; }

        /// <summary>
        /// 对话
        /// </summary>
        public int[] Dialogue { get; set; }

        /// <summary>
        /// 配置ID
        /// </summary>
        public int[] Treasure_0 { get; set; }

        /// <summary>
        /// 配置ID
        /// </summary>
        public int[] Treasure_1 { get; set; }

        /// <summary>
        /// Scroll_1 to Scroll_3 have no description. Like every array property here, they stay null
        /// until the loader assigns them.
        /// </summary>
        public int[] Scroll_1 { get; set; }

        public int[] Scroll_2 { get; set; }

        public int[] Scroll_3 { get; set; }

        /// <summary>
        /// 角色类型
        /// </summary>
        public int Class { get; set; }

        /// <summary>
        /// 术墙
        /// </summary>
        public int WallId { get; set; }

        /// <summary>
        /// 术卡等级
        /// </summary>
        public int BaseCardLevel { get; set; }

        /// <summary>
        /// 术卡占比
        /// </summary>
        public int BaseCardUp { get; set; }

        /// <summary>
        /// 入门术卡
        /// </summary>
        public int BaseCard { get; set; }

        /// <summary>
        /// 随机法宝等级
        /// </summary>
        public int RandTreaLevel { get; set; }

        /// <summary>
        /// 随机法宝范围
        /// </summary>
        public int[] RandTrea { get; set; }

        /// <summary>
        /// 角色ID
        /// </summary>
        public int[] Player { get; set; }

        /// <summary>
        /// 怪物等级
        /// </summary>
        public int MonsterLevel { get; set; }

        /// <summary>
        /// 额外怪物
        /// </summary>
        public int[] Monster_Ex { get; set; }

        /// <summary>
        /// 怪物
        /// </summary>
        public int[] Monster { get; set; }
    }
}
