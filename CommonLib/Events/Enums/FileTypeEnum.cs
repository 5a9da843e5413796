/*
 * File kinds; None is zero, so an unset value means no type.
 */
namespace CommonLib.Events.Enums
{
    public enum FileTypeEnum
    {
        None,
        Photo,
        Video,
        Visualizer
    }
}
