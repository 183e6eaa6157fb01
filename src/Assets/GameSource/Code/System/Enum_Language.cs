namespace WELRINOR
{
    /// <summary>
    /// 语言
    /// </summary>
    public enum Enum_Language
    {
        /// <summary>
        /// Each value selects the column of the same name in GetLanguageTxt.
        /// </summary>
        cn = 0,
        en = 1,
        tw = 2,
    }
}
