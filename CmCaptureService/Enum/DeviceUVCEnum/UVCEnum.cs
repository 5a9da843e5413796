namespace CmCaptureService.Enum.DeviceUVCEnum
{
    /// <summary>
    /// The values overlap: Pan through Aperture reuse 0 to 7. Which control a value means depends
    /// on the UVCParameterTypeEnum sent with it. Because the values are equal, converting an enum
    /// to text can give the name of the other group.
    /// </summary>
    public enum UVCParameterEnum
    {
        /// <summary>
        /// 亮度----ProcAmp_Brightness   Camera Control 
        /// </summary>
        Brightness = 0,
        /// <summary>
        /// 2. 画面对比度----ProcAmp_Contrast   Camera Control 
        /// </summary>
        Contrast = 1,
        /// <summary>
        /// 3. 色调----ProcAmp_Hue   Camera Control 
        /// </summary>
        Hue = 2,
        /// <summary>
        /// 4. 饱和度----ProcAmp_Saturation   Camera Control 
        /// </summary>
        Saturation = 3,
        /// <summary>
        /// 5. 图象锐度色彩----ProcAmp_Sharpness   Camera Control 
        /// </summary>
        Sharpness = 4,
        /// <summary>
        /// 6. 伽玛----ProcAmp_Gamma   Camera Control 
        /// </summary>
        Gamma = 5,
        /// <summary>
        /// 7. 彩色操作----ProcAmp_ColorEnable   Camera Control 
        /// </summary>
        ColorEnable = 6,
        /// <summary>
        /// 8. 白平衡----ProcAmp_WhiteBalance   Camera Control 
        /// </summary>
        White_Balance = 7,
        /// <summary>
        /// 9. 背光补偿----ProcAmp_BackLight_comp   Camera Control 
        /// </summary>
        Backlight_Comp = 8,
        /// <summary>
        /// 10. 增幅----ProcAmp_Gain   Camera Control 
        /// </summary>
        Gain = 9,
        /// <summary>
        /// 频率
        /// </summary>
        Frequency = 13,
        /// <summary>
        /// 11. 平视----CameraControl_Pan  Camera Control 
        /// </summary>
        Pan = 0,
        /// <summary>
        /// 12. 垂直视----CameraControl_Tilt  Camera Control 
        /// </summary>
        Tilt = 1,
        /// <summary>
        /// 13. 旋转----CameraControl_Roll  Camera Control 
        /// </summary>
        Roll = 2,
        /// <summary>
        /// 14. 变焦距----CameraControl_Zoom  Camera Control 
        /// </summary>
        Zoom = 3,
        /// <summary>
        /// 15. 曝光----CameraControl_Exposure  Camera Control 
        /// </summary>
        Exposure = 4,
        /// <summary>
        /// 16. 低光照补偿----CameraControl_Iris Camera Control 
        /// </summary>
        Low_light_Compensation = 5,
        /// <summary>
        /// 17. 焦距----CameraControl_Focus  Camera Control 
        /// </summary>
        Focus = 6,
        /// <summary>
        /// 18. 光圈----CameraControl_Aperture  Camera Control 
        /// </summary>
        Aperture = 7
    }

    /// <summary>
    /// Sent as para1, choosing the group that para2 is read in.
    /// </summary>
    public enum UVCParameterTypeEnum
    {
        /// <summary>
        /// 图像参数 VideoProcAmp_Property
        /// </summary>
        VideoProcAmp_Property = 0x0,
        /// <summary>
        /// /摄像机控制   CameraControl_Property
        /// </summary>
        CameraControl_Property = 0x1
    }

    /// <summary>
    /// Flags: AutoAndManual is Auto | Manual.
    /// </summary>
    public enum UVCFlagTypeEnum
    {
        /// <summary>
        /// 不支持
        /// </summary>
        None = 0x0,
        /// <summary>
        /// 自动
        /// </summary>
        Auto = 0x1,
        /// <summary>
        /// 手动
        /// </summary>
        Manual = 0x2,
        /// <summary>
        /// 手动和自动
        /// </summary>
        AutoAndManual = 0x3
    }
}
