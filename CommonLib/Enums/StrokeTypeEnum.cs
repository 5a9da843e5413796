/*
 * Stroke kinds; Pen is zero and so is the default value.
 */
namespace CommonLib.Enums
{
    public enum StrokeTypeEnum
    {
        Pen,
        Text,
        DashRect,
        SolidRect,
        Rectangle,
        Circle
    }
}
