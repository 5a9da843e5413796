using CommonLib.Events.Enums;

namespace CommonLib.Events.Entities
{
    /// <summary>
    /// CutType 1 or 2 (single or multiple crop) captures the raw frame; Element is the selected
    /// rectangle of an area capture.
    /// </summary>
    public class ShotEntity
    {
        public ShotEnum ShotAction { get; set; }
        public int Seconds { get; set; }
        public int CutType { get; set; }
        public object Element { get; set; }
    }
}
