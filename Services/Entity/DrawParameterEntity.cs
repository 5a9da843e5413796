/*
 * Bundles a drawing type, a size and a WPF brush colour; Size is an unchecked int.
 */
using CommonLib.Enums;
using System.Windows.Media;

namespace Services.Entity
{
    public class DrawParameterEntity
    {
        public DrawTypeEnum DrawType { get; set; }

        public int Size { get; set; }

        public SolidColorBrush Color { get; set; }
    }
}
