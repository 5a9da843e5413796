/*
 * Extends WPF ink drawing attributes with an opacity value; the constructor copies a fixed set of
 * pen settings from an existing DrawingAttributes onto the new instance.
 */
using System.Windows.Ink;

namespace VideoModel.Controls.InkStroke
{
    public class DrawingAttributesInfo : DrawingAttributes
    {
        public double InkOpacity { get; set; }
        /// <summary>
        /// InkOpacity is not copied here, so it stays 0 until a caller sets it.
        /// </summary>
        public DrawingAttributesInfo(DrawingAttributes attributes)
        {
            IsHighlighter = attributes.IsHighlighter;
            FitToCurve = attributes.FitToCurve;
            Color = attributes.Color;
            IgnorePressure = attributes.IgnorePressure;
            Height = attributes.Height;
            Width = attributes.Width;
            StylusTip = attributes.StylusTip;
            StylusTipTransform = attributes.StylusTipTransform;
        }
    }
}
