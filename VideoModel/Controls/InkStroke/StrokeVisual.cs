/*
 * Draws one ink stroke into a DrawingVisual. Freehand points are appended through Add and shown by
 * Redraw, and the rotate, translate and scale methods move the stroke's points by a matrix and
 * then redraw. Rectangle and text placeholders build a closed five-point stroke drawn in a
 * transparent color and tag it with a string property ("Rect", "DashRect" or "Text"). ReDrawRect
 * reads that tag back and paints a visible border, and DrawLasso paints the current points as a
 * dashed yellow polyline. Each render call opens a fresh context and replaces whatever the visual
 * showed before. StrokeVisualInfo groups a stroke visual with its host canvas, a stylus id and a
 * timestamp.
 */
using CommonLib.Enums;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media;

namespace VideoModel.Controls.InkStroke
{
    public class StrokeVisual : DrawingVisual
    {
        private readonly DrawingAttributes _drawingAttributes;

        /// <summary>
        /// Default pen: red, 5 wide, ellipse tip, pressure ignored.
        /// </summary>
        public StrokeVisual()
            : this(
                new DrawingAttributes
                {
                    Color = Colors.Red,
                    Width = 5,
                    IgnorePressure = true,
                    StylusTip = StylusTip.Ellipse
                })
        {

        }
        public StrokeVisual(DrawingAttributes drawingAttributes)
        {
            // Cloned so that later changes to the caller's object do not reach this stroke, and
            // changes made here do not reach the caller.
            _drawingAttributes = drawingAttributes.Clone();
        }
        public Stroke Stroke { get; set; }

        public void Add(StylusPoint point)
        {
            // The first point creates the Stroke, because a Stroke cannot be built from an empty
            // point collection; later points extend it. Nothing is drawn here, so call Redraw to
            // show the new points.
            if (Stroke == null)
            {
                var collection = new StylusPointCollection
                {
                    point
                };
                Stroke = new Stroke(collection)
                {
                    DrawingAttributes = _drawingAttributes
                };

            }
            else
            {
                Stroke.StylusPoints.Add(point);
            }
        }
        /// <summary>
        /// 旋转笔迹
        /// </summary>
        public void RotateStroke(double angle, double centerX, double centerY)
        {
            var matrix = Matrix.Identity;
            matrix.RotateAt(angle, centerX, centerY);
            // Passing false leaves the stylus tip shape untransformed. The matrix changes the
            // stored points themselves, so repeated calls accumulate. Stroke must already exist,
            // which requires Add or a Draw method to have run first.
            Stroke.Transform(matrix, false);
            Redraw();
        }
        /// <summary>
        /// 平移笔迹
        /// </summary>
        public void TransformStroke(double offsetX, double offsetY)
        {
            var matrix = Matrix.Identity;
            matrix.Translate(offsetX, offsetY);
            Stroke.Transform(matrix, false);
            Redraw();
        }
        /// <summary>
        /// 缩放笔迹
        /// </summary>
        public void ScaleStroke(double scaleX, double scaleY, double offsetX, double offsetY)
        {
            var matrix = Matrix.Identity;
            // Scales about (offsetX, offsetY). For example, a factor of 2,2 at (10,10) moves the
            // point (20,10) to (30,10).
            matrix.ScaleAt(scaleX, scaleY, offsetX, offsetY);
            Stroke.Transform(matrix, false);
            Redraw();
        }

        /// <summary>
        /// 重绘
        /// </summary>
        public void Redraw()
        {
            // RenderOpen discards the previous drawing, so only the current stroke remains
            // visible.
            using (var context = RenderOpen())
            {
                Stroke.Draw(context);
            }
        }
        public void DrawRect(Rect rect, RectBorderTypeEnum rectType)
        {
            using (var context = RenderOpen())
            {
                var points = new StylusPointCollection
                {
                    new StylusPoint(rect.X, rect.Y),
                    new StylusPoint(rect.X + rect.Width, rect.Y),
                    new StylusPoint(rect.X + rect.Width, rect.Y + rect.Height),
                    new StylusPoint(rect.X, rect.Y + rect.Height),
                    new StylusPoint(rect.X, rect.Y)
                };

                Stroke = new Stroke(points)
                {
                    DrawingAttributes = _drawingAttributes.Clone()
                };

                // Only the clone turns transparent, so the stroke itself is invisible while
                // _drawingAttributes keeps the color and width that ReDrawRect uses for the
                // border.
                Stroke.DrawingAttributes.Color = Colors.Transparent;
                Stroke.Draw(context);

                var guid = Guid.NewGuid();

                // The tag records the border style, and the parameterless ReDrawRect reads it back
                // to choose solid or dashed.
                var type = rectType == RectBorderTypeEnum.Solid ? "Rect" : "DashRect";
                // A fresh Guid is used as the key each time, so readers find the tag by its
                // position in the id list, not by its key.
                Stroke.AddPropertyData(guid, type);
            }
        }
        public void ReDrawRect(Rect rect, RectBorderTypeEnum rectType)
        {
            using (var context = RenderOpen())
            {
                var borderColor = new SolidColorBrush(_drawingAttributes.Color);
                // Any type other than Solid gives a dashed pen. Rounded joins soften the corners.
                Pen borderPen = new Pen(borderColor, _drawingAttributes.Width) { LineJoin = PenLineJoin.Round, DashStyle = rectType == RectBorderTypeEnum.Solid ? DashStyles.Solid : DashStyles.Dash };
                borderPen.Freeze();
                context.DrawRectangle(null, borderPen, rect);
                Stroke.Draw(context);
            }
        }
        /// <summary>Draws the border again around the stroke's outline, of the type its tag records.</summary>
        public void ReDrawRect()
        {
            // Expects the first property id to be the tag set by DrawRect and points 0 and 2 to be
            // opposite corners, as DrawRect lays them out. Any tag other than "Rect" maps to
            // Dotted.
            var type = Stroke.GetPropertyData(Stroke.GetPropertyDataIds()[0]).ToString();
            ReDrawRect(new Rect(Stroke.StylusPoints[0].ToPoint(), Stroke.StylusPoints[2].ToPoint()), type == "Rect" ? RectBorderTypeEnum.Solid : RectBorderTypeEnum.Dotted);
        }
        public void DrawText(Rect rect, string content)
        {
            using (var context = RenderOpen())
            {
                var points = new StylusPointCollection
                {
                    new StylusPoint(rect.X, rect.Y),
                    new StylusPoint(rect.X + rect.Width, rect.Y),
                    new StylusPoint(rect.X + rect.Width, rect.Y + rect.Height),
                    new StylusPoint(rect.X, rect.Y + rect.Height),
                    new StylusPoint(rect.X, rect.Y)
                };
                // Here the color is set on this visual's own attribute object, not on a clone.
                // Because the new stroke shares that object, later strokes and ReDrawRect borders
                // from this visual are transparent too.
                _drawingAttributes.Color = Colors.Transparent;
                Stroke = new Stroke(points)
                {
                    DrawingAttributes = _drawingAttributes
                };
                Stroke.Draw(context);
                var guid = Guid.NewGuid();
                Stroke.AddPropertyData(guid, "Text");
            }
        }
        public void DrawLasso()
        {
            StreamGeometry geo = new StreamGeometry();
            using (StreamGeometryContext ctx = geo.Open())
            {
                // Needs at least one point. The first point opens an unfilled, open figure, and
                // the loop then draws a line to every point, including the first again.
                var start = Stroke.StylusPoints[0];
                ctx.BeginFigure(new Point(start.X, start.Y), false, false);
                foreach (var point in Stroke.StylusPoints)
                    ctx.LineTo(new Point(point.X, point.Y), true, false);
            }
            using (var context = RenderOpen())
            {
                Pen aPen = new Pen(Brushes.Yellow, _drawingAttributes.Width);
                aPen.LineJoin = PenLineJoin.Round;
                aPen.DashCap = PenLineCap.Round;
                // Dashes and gaps of 4 each, measured in multiples of the pen width.
                aPen.DashStyle = new DashStyle(new double[] { 4.0, 4.0 }, 0);
                aPen.Freeze();
                context.DrawGeometry(null, aPen, geo);
            }
        }
    }
    /// <summary>
    /// Groups a stroke visual with the canvas hosting it, a stylus id and a timestamp.
    /// </summary>
    public class StrokeVisualInfo
    {
        public int StylusId { get; set; }
        public long Timestamp { get; set; }
        public VisualCanvas Element { get; set; }
        public StrokeVisual Stroke { get; set; }
    }
}
