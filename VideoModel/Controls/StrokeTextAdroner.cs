/*
 * Adorner that shows a text-formatting toolbar next to a text control. The toolbar is held in the
 * adorner's own visual collection as its only child. On each render, the adorner arranges the
 * toolbar above or below the control and left- or right-aligned with it, depending on where the
 * control sits in its parent.
 */
using CommonLib.Helpers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace VideoModel.Controls
{
    public class StrokeTextAdroner : Adorner
    {
        /// <summary>
        /// This collection parents the toolbar to the adorner; GetVisualChild and
        /// VisualChildrenCount expose it.
        /// </summary>
        VisualCollection Visuals;
        TextToolsControl TextTools;
        StrokeTextControl StrokeTextControl;
        public StrokeTextAdroner(UIElement adornedElement, UIElement element, StrokeTextControl strokeTextControl) : base(adornedElement)
        {
            Visuals = new VisualCollection(this);
            // The toolbar receives the adorned element, so its close button can remove this
            // adorner, and the element whose font it edits.
            TextTools = new TextToolsControl(adornedElement, element);
            StrokeTextControl = strokeTextControl;
            Visuals.Add(TextTools);
        }
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (StrokeTextControl!=null)
            {
                var uiElement = VisualTreeHelper.GetParent(StrokeTextControl) as UIElement;
                var positionElement = StrokeTextControl.TransformToVisual(uiElement).Transform(new Point(0, 0));
                // The cast throws unless the control's direct parent is a Canvas.
                var parentElement = (Canvas)VisualTreeHelper.GetParent(StrokeTextControl);
                var point = StrokeTextControl.TranslatePoint(new Point(0, 0), parentElement);
                // The toolbar is 138 high and sits 20 away from the control, so it needs 158 units
                // above the control. With more room than that it goes above the control; otherwise
                // it goes 20 below the control.
                if (positionElement.Y > 158)
                {
                    // If 1000 units fit to the right of the control inside the parent, the
                    // 1000-wide bar is left-aligned with the control; otherwise its right edge
                    // aligns with the control's right edge. For example, a parent 1920 wide and a
                    // control at x 1200 gives 920, which is less than 1200, so the bar is
                    // right-aligned.
                    if ((parentElement.ActualWidth-1000)> point.X)
                    {
                        TextTools.Arrange(new Rect(0, -158, 1000, 138));
                    }
                    else
                    {
                        TextTools.Arrange(new Rect(StrokeTextControl.ActualWidth - 1000, -158, 1000, 138));
                    }
                }
                else
                {
                    if ((parentElement.ActualWidth - 1000) > point.X)
                    {
                        TextTools.Arrange(new Rect(0, StrokeTextControl.ActualHeight + 20, 1000, 138));
                    }
                    else
                    {
                        TextTools.Arrange(new Rect(StrokeTextControl.ActualWidth - 1000, StrokeTextControl.ActualHeight + 20, 1000, 138));
                    }
                }                
            }
            
            base.OnRender(drawingContext);
        }
        protected override Visual GetVisualChild(int index)
        {
            return Visuals[index];
        }

        protected override int VisualChildrenCount => Visuals.Count;
    }
}
