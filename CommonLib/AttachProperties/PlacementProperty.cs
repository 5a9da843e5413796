/*
 * Declares an attached PlacementMode value, with change callbacks supplied by the base class.
 */
using System.Windows.Controls.Primitives;

namespace CommonLib.AttachProperties
{
    public class PlacementProperty: BaseAttachedProperty<PlacementProperty,PlacementMode>
    {
    }
}
