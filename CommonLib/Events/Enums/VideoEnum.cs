/*
 * Video and device commands; OpenVideo is zero and so is the default value of the type.
 */
namespace CommonLib.Events.Enums
{
    public enum VideoEnum
    {
        OpenVideo,
        CloseVideo,
        PauseVideo,
        ChangeVideo,
        HotDeviceChange,
        DiscoveredDevice,
        DiscoveredDeviceOver,
        VideoOpenEnd,
        SortVideos,
        RebackAddDevice,
        GetDeviceSetting
    }
}
