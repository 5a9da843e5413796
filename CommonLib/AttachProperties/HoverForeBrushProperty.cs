/*
 * Declares an attached Brush value, with change callbacks supplied by the base class.
 */
using System.Windows.Media;

namespace CommonLib.AttachProperties
{
    public class HoverForeBrushProperty : BaseAttachedProperty<HoverForeBrushProperty, Brush>
    {
    }
}
