/*
 * Enumerates frame formats for video recording, through MJPG, H264 and H265.
 */
namespace CmCaptureService.Enum
{
    public enum VideoRecordFrameTypeEnum
    {
        /// <summary>
        /// 未知类型
        /// </summary>
        UnKnown = 0x0,
        Rgb24 = 0x1,
        Yuv2 = 0x2,
        IYuv = 0x3,
        Nv12 = 0x4,
        Mjpg = 0x5,
        H264 = 0x6,
        H265 = 0x7
    }
}
