/*
 * Payload of Event messages, which RecordPanelViewModel dispatches on EventAction.
 */
using CommonLib.Events.Enums;

namespace CommonLib.Events.Entities
{
    public class EventEntity
    {
        public EventEnum EventAction { get; set; }
        public object EventModel { get; set; }
        public int Value { get; set; }
    }
}
