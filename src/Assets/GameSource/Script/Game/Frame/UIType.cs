/*
 * Defines a form's position type, show mode and transparency kind. UIManager reads
 * UIForms_ShowMode to decide whether showing a form hides the others.
 */
namespace WELRINOR
{
    /// <summary>
    /// UI窗体类型（位置）
    /// </summary>
    public enum UIFormType
    {
        Normal,
        Fixed,
        PopUp,
    }

    /// <summary>
    /// UI窗体显示方式
    /// </summary>
    public enum UIFormShowMode
    {
        /// <summary>普通：只显示自己</summary>
        Normal,
        /// <summary>反向切换：弹出窗体，叠在之前的弹出窗体之上</summary>
        ReverseChange,
        /// <summary>隐藏其他：显示时隐藏其他窗体，关闭时重新显示</summary>
        HideOther,
    }

    /// <summary>
    /// UI窗体透明度类型
    /// </summary>
    public enum UIFormLucenyType
    {
        Lucecy,
        HalfLucecy,
        Pentrate,
    }

    /// <summary>
    /// UI窗体的类型设置
    /// </summary>
    public class UIType
    {
        /// <summary>
        /// Each form starts with Normal, Normal and Lucecy unless its CurrentUIType is changed.
        /// </summary>
        public UIFormType UIForms_Type = UIFormType.Normal;
        public UIFormShowMode UIForms_ShowMode = UIFormShowMode.Normal;
        public UIFormLucenyType UIForm_LucencyType = UIFormLucenyType.Lucecy;
    }
}
