namespace CmCaptureService
{
    /// <summary>Preview pixel formats of the capture SDK (camSetPreviewImageFormat).</summary>
    public static class CT_PIXEL_FORMAT
    {
        public const int CT_PIXEL_FORMAT_RGB32 = 0;
        public const int CT_PIXEL_FORMAT_NV12 = 1;
    }

    /// <summary>Camera kinds the capture SDK reports (camGetCamMode).</summary>
    public static class CT_CAMERA_TYPE
    {
        public const int CT_CAMERA_WEBCAM = 0;
    }
}
