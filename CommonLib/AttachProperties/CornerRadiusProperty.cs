/*
 * Declares an attached CornerRadius value, with change callbacks supplied by the base class.
 */
using System.Windows;

namespace CommonLib.AttachProperties
{
    public class CornerRadiusProperty: BaseAttachedProperty<CornerRadiusProperty,CornerRadius>
    {
    }
}
