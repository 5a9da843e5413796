/*
 * Declares an attached ImageSource value, with change callbacks supplied by the base class.
 */
using System.Windows.Media;

namespace CommonLib.AttachProperties
{
    public class PressedImageProperty : BaseAttachedProperty<PressedImageProperty,ImageSource>
    {
    }
}
