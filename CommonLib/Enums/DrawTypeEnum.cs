/*
 * Lists the drawing tools; None is zero and so is the default value.
 */
namespace CommonLib.Enums
{
    public enum DrawTypeEnum
    {
        None,
        SmoothPen,
        HighlighterPen,
        DisappearPen,
        Rectangle,
        Eraser,
        Text,
        Lasso
    }
}
