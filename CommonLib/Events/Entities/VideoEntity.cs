using CommonLib.Events.Enums;

namespace CommonLib.Events.Entities
{
    /// <summary>
    /// DeviceModel is a CmCaptureService.Model.CameraDeviceModel or null; CommonLib does not
    /// reference the capture service, so it travels as object.
    /// </summary>
    public class VideoEntity
    {
        public VideoEnum VideoAction { get; set; }
        public object DeviceModel { get; set; }
    }
}
