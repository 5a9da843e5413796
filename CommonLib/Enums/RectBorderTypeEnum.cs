/*
 * Border styles for rectangles; Solid is zero and so is the default.
 */
namespace CommonLib.Enums
{
    public enum RectBorderTypeEnum
    {
        Solid,
        Dotted
    }
}
