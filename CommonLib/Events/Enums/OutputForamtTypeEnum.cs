namespace CommonLib.Events.Enums
{
    /// <summary>
    /// 输出格式
    /// </summary>
    public enum OutputForamtTypeEnum
    {
        /// <summary>
        /// MP4 is 0 and is therefore the default output format.
        /// </summary>
        MP4,
        AVI
    }
}
