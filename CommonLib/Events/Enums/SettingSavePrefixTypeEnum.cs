namespace CommonLib.Events.Enums
{
    /// <summary>
    /// Shares the member name UserSet with SettingSaveTypeEnum, but the two are distinct types.
    /// </summary>
    public enum SettingSavePrefixTypeEnum
    {
        /// <summary>
        /// 当前日期（年-月-日）
        /// </summary>
        YYYY_MM_DD,

        /// <summary>
        /// 用户自定义保存
        /// </summary>
        UserSet
    }
}
