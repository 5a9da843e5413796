using CommonLib.Events.Enums;

namespace CommonLib.Events.Entities
{
    /// <summary>
    /// The one message of the bus: Action says which entity class Entity holds.
    /// </summary>
    public class BaseEntity
    {
        public ActionEnum Action { get; set; }
        public string Message { get; set; }
        public object Entity { get; set; }
    }
}
