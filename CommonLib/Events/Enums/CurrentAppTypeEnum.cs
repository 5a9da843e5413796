namespace CommonLib.Events.Enums
{
    /// <summary>
    /// 當前使用UI
    /// </summary>
    public enum CurrentAppTypeEnum
    {
        /// <summary>
        /// 主頁
        /// </summary>
        MainView,
        /// <summary>
        /// 單畫面
        /// </summary>
        SingleShowView,
        /// <summary>
        /// 比對
        /// </summary>
        ComparisonView,
        ImageApp,
        FlashcardApp
    }
}
