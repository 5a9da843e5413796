using System;

namespace CmCaptureService.Enum.DeviceUVCEnum
{
    /// <summary>
    /// Selects which camera settings group a UVC parameter belongs to: image or mechanics.
    /// </summary>
    public enum UVCParameterTypeEnum
    {
        /// <summary>
        /// 图像参数控制
        /// </summary>
        ProcAmp,
        /// <summary>
        /// 相机控制参数
        /// </summary>
        CameraControl,
    }
}
