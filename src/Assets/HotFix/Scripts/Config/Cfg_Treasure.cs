namespace WELRINOR
{
    /// <summary>
    /// One row of the treasure table. Nothing here ties AttType to AttVal, or BattleAttType to
    /// BattleAttVal, so callers must check that their lengths match before pairing them by index.
    /// </summary>
    public class Cfg_Treasure
    {
        public int Id { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public int Name { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public int Des { get; set; }

        /// <summary>
        /// 锁定
        /// </summary>
        public int Lock { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        public int Icon { get; set; }

        /// <summary>
        /// 关卡
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 里程碑法宝
        /// </summary>
        public int UpTrea { get; set; }

        /// <summary>
        /// 角色类型
        /// </summary>
        public int Class { get; set; }

        /// <summary>
        /// 售价
        /// </summary>
        public int Price { get; set; }

        /// <summary>
        /// 触发实体
        /// </summary>
        public int[] Entity { get; set; }

        /// <summary>
        /// 属性
        /// </summary>
        public int[] AttType { get; set; }

        /// <summary>
        /// 属性值
        /// </summary>
        public int[] AttVal { get; set; }

        /// <summary>
        /// 战斗属性
        /// </summary>
        public int[] BattleAttType { get; set; }

        /// <summary>
        /// 战斗属性值
        /// </summary>
        public int[] BattleAttVal { get; set; }

        /// <summary>
        /// 触发条件
        /// </summary>
        public int TriggerType { get; set; }

        /// <summary>
        /// 触发数值
        /// </summary>
        public int TriggerVal { get; set; }
    }
}
