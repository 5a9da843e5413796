using CommonLib.Enums;

namespace CommonLib.Events.Entities
{
    /// <summary>
    /// A touch-panel key received from HID (payload of ActionEnum.SetCH9323Data).
    /// </summary>
    public class ReceiveEntity
    {
        public ReceiveTypeEnum ReceiveTypeEnum { get; set; }
    }
}
