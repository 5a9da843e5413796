using System.Windows.Media;

namespace CommonLib.Events.Entities
{
    /// <summary>
    /// Type is the number of a DrawTypeEnum, EraserTypeEnum or RectBorderTypeEnum member,
    /// depending on the message.
    /// </summary>
    public class DrawEntity
    {
        public int Type { get; set; }
        public SolidColorBrush Brush { get; set; }
        public int Size { get; set; }
        public double DrawOpacity { get; set; }
        public int DisTime { get; set; }
    }
}
