/*
 * Values run explicitly from 1 to 7, so the default zero matches no member.
 */
namespace CommonLib.Enums
{
    public enum ReceiveTypeEnum
    {
        Capture=1,
        ZoomIn=2,
        ZoomOut=3,
        Angle=4,
        Freeze=5,
        StartApp=6,
        Video=7
    }
}
