namespace CommonLib.Events.Enums
{
    /// <summary>
    /// Capture is 0, so the default is an immediate shot without a countdown.
    /// </summary>
    public enum ShotEnum
    {
        /// <summary>
        /// 立即拍摄
        /// </summary>
        Capture,

        /// <summary>
        /// 5秒倒数拍摄
        /// </summary>
        FiveSecondsCapture,

        /// <summary>
        /// 10秒倒数拍摄
        /// </summary>
        TenSecondsCapture,

        /// <summary>
        /// 选取区域
        /// </summary>
        SelectAreaCapture,

        /// <summary>
        /// 区域截图
        /// </summary>
        AreaCapture
    }
}
