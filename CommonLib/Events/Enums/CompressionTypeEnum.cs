namespace CommonLib.Events.Enums
{
    /// <summary>
    /// 壓縮參數
    /// </summary>
    public enum CompressionTypeEnum
    {
        /// <summary>
        /// 標準壓縮
        /// </summary>
        Standard_Compression,
        /// <summary>
        /// 低壓縮率
        /// </summary>
        Low_Compression_Rate,
        /// <summary>
        /// 高壓縮率
        /// </summary>
        High_Compression_Rate
    }
}
