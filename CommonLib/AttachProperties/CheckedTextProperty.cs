/*
 * Declares an attached String value, with change callbacks supplied by the base class.
 */
using System;

namespace CommonLib.AttachProperties
{
    public class CheckedTextProperty:BaseAttachedProperty<CheckedTextProperty,String>
    {
    }
}
