namespace CommonLib.Events.Enums
{
    /// <summary>
    /// AlwaysAsk is 0 and is therefore the default save behavior.
    /// </summary>
    public enum SettingSaveTypeEnum
    {
        /// <summary>
        /// 每次询问
        /// </summary>
        AlwaysAsk,

        /// <summary>
        /// 统一路径
        /// </summary>
        UserSet
    }
}
