/*
 * Hosts a single DrawingVisual as the only visual child of a FrameworkElement so that it can take
 * part in layout; Dispose detaches it again.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace VideoModel.Controls.InkStroke
{
    public class VisualCanvas : FrameworkElement, IDisposable
    {
        protected override Visual GetVisualChild(int index)
        {
            // The index is ignored because the child count is fixed at 1.
            return Visual;
        }

        protected override int VisualChildrenCount => 1;

        public VisualCanvas(DrawingVisual visual)
        {
            Visual = visual;
            AddVisualChild(visual);
        }

        public DrawingVisual Visual { get; }

        public void Dispose()
        {
            RemoveVisualChild(Visual);
        }
    }
}
