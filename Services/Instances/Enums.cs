/*
 * Enumerations for output format, compression level and two setting choices, each of which
 * includes a UserSet option.
 */
namespace Services.Instances
{
    public enum OutputForamtType
    {
        /// <summary>
        /// Members are numbered from zero in declaration order, so reordering changes their numeric
        /// values.
        /// </summary>
        MP4,
        AVI
    }

    public enum CompressionType
    {
        Standard_Compression,
        Low_Compression_Rate,
        High_Compression_Rate
    }

    public enum SettingSaveType
    {
        AlwaysAsk,
        UserSet
    }

    public enum SettingSavePrefixType
    {
        YYYY_MM_DD,
        UserSet
    }
}
