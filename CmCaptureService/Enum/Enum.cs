using System;

namespace CmCaptureService.Enum
{
    /// <summary>
    /// 连接类型
    /// </summary>
    public enum ConnectionTypeEnum
    {
        /// <summary>
        /// ALL is the bitwise OR of USB and WIFI.
        /// </summary>
        USB = 1,
        WIFI = 2,
        ALL = 3
    }
    /// <summary>
    /// 授权类型
    /// </summary>
    public enum LicenseTypeEnum
    {
        /// <summary>
        /// The value is passed to camSetLicenseType as an int.
        /// </summary>
        DeviceLicense = 0,
        SoftwareLicense = 1
    }
    /// <summary>
    /// 格式类型
    /// </summary>
    public enum CameraFormatEnum
    {
        /// <summary>
        /// These values are used in CameraForamtModel.Format.
        /// </summary>
        MJPG = 0,
        YUY2 = 1,
        H264 = 2
    }
    /// <summary>
    /// 摄像头渲染数据类型
    /// </summary>
    public enum CameraTypeEnum
    {
        /// <summary>
        /// Unknown is the default for a new model.
        /// </summary>
        Unknown = 0,
        USB = 1,
        RTSP = 2,
        RTMP = 3,
        HTTP = 4
    }

    /// <summary>
    /// 裁切格式
    /// </summary>
    public enum CropFormatEnum
    {
        /// <summary>
        /// Passed to camSetImageAutoCrop as an int.
        /// </summary>
        None = 0,
        Single = 1,
        Multiple = 2
    }
    /// <summary>
    /// 摄像头暂停类型
    /// </summary>
    public enum PauseVideoEnum
    {
        /// <summary>
        /// 恢复预览
        /// </summary>
        Restore = 0,
        /// <summary>
        /// 暂停预览
        /// </summary>
        Pause = 1
    }
}
