/*
 * Declares an attached double value, with change callbacks supplied by the base class.
 */
namespace CommonLib.AttachProperties
{
    public class VerticalOffsetProperty : BaseAttachedProperty<VerticalOffsetProperty, double>
    {
    }
}
