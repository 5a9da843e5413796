/*
 * Holds a single settable ReceiveType value, defined in CommonLib.Helpers.
 */
using CommonLib.Helpers;

namespace CommonLib.Events.Entities
{
    public class CH9323Entity
    {
        public ReceiveType ReceiveType { get; set; }
    }
}
