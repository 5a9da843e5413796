namespace CommonLib.Enums
{
    /// <summary>
    /// 模式
    /// </summary>
    public enum VideoFilterTypeEnum
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal,
        /// <summary>
        /// 倒反
        /// </summary>
        Invert,
        /// <summary>
        /// 黑底綠字
        /// </summary>
        GreenOnBlack,
        /// <summary>
        /// 黑底黃字
        /// </summary>
        YellowOnBlack,
        /// <summary>
        /// 藍底黃字
        /// </summary>
        YellowOnBlue,
        /// <summary>
        /// 黑白
        /// </summary>
        BW,
        /// <summary>
        /// 顏色倒反(機顯)
        /// </summary>
        InvertBW,
        /// <summary>
        /// 機顯
        /// </summary>
        Grayscale
    }
}
