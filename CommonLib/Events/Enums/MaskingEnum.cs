namespace CommonLib.Events.Enums
{
    /// <summary>
    /// None is 0, so a default value means masking is cleared.
    /// </summary>
    public enum MaskingEnum
    {
        /// <summary>
        /// 清除
        /// </summary>
        None,
        /// <summary>
        /// 透明
        /// </summary>
        TransparentMasking,

        /// <summary>
        /// 實心
        /// </summary>
        SolidMasking,

        /// <summary>
        /// 橢圓
        /// </summary>
        EllipseSpotlight,

        /// <summary>
        /// 長方形
        /// </summary>
        RectangleSpotlight
    }
}
