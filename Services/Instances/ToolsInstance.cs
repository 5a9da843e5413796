/*
 * Holds the drawing tool state: current draw mode, eraser mode and size, rectangle border style,
 * highlighter opacity, disappearing-pen time, and one parameter entry with colour and size per pen
 * type. Getters hand out the stored values and setters overwrite them without checks. Pen entries
 * exist only for the four types added in the constructor, so lookups for other draw types find
 * nothing.
 */
using CommonLib.Enums;
using CommonLib.Events.Enums;
using Services.Entity;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace Services.Instances
{
    public class ToolsInstance
    {
        /// <summary>
        /// Starts at None, which has no entry in Pens.
        /// </summary>
        private DrawTypeEnum DrawType = DrawTypeEnum.None;
        private EraserTypeEnum EraserType = EraserTypeEnum.PointEraser;
        private RectBorderTypeEnum RectType = RectBorderTypeEnum.Solid;
        private int EraserSize = 5;
        private double Opacity = 5;
        private int DisTime = 3000;
        /// <summary>
        /// Holds exactly four keys after construction, SmoothPen, HighlighterPen, DisappearPen and
        /// Rectangle; nothing here adds or removes keys.
        /// </summary>
        private Dictionary<DrawTypeEnum, DrawParameterEntity> Pens = new();

        public ToolsInstance()
        {
            Pens.Add(DrawTypeEnum.SmoothPen, new DrawParameterEntity() { DrawType = DrawTypeEnum.SmoothPen, Color = Brushes.Red, Size = 5 });
            Pens.Add(DrawTypeEnum.HighlighterPen, new DrawParameterEntity() { DrawType = DrawTypeEnum.HighlighterPen, Color = Brushes.Yellow, Size = 15 });
            Pens.Add(DrawTypeEnum.DisappearPen, new DrawParameterEntity() { DrawType = DrawTypeEnum.DisappearPen, Color = Brushes.Magenta, Size = 5 });
            Pens.Add(DrawTypeEnum.Rectangle, new DrawParameterEntity() { DrawType = DrawTypeEnum.Rectangle, Color = Brushes.Black, Size = 5 });
        }

        public DrawTypeEnum GetDrawType()
        {
            return this.DrawType;
        }

        public EraserTypeEnum GetEraserType()
        {
            return this.EraserType;
        }

        public RectBorderTypeEnum GetRectBorderType()
        {
            return this.RectType;
        }
        public int GetEraserSize()
        {
            return this.EraserSize;
        }
        public int GetDistimePenTime()
        {
            return this.DisTime;
        }

        public double GetHighlighterPenOpacity()
        {
            return Opacity;
        }

        public DrawParameterEntity GetDrawParameter(DrawTypeEnum drawType)
        {
            // Uses the indexer, so a type without an entry, such as None, throws
            // KeyNotFoundException.
            return this.Pens[drawType];
        }

        /// <summary>
        /// Any draw type is stored, including ones with no Pens entry; calling GetDrawParameter
        /// with None afterwards throws.
        /// </summary>
        public void SetDraw(DrawTypeEnum drawType)
        {
            this.DrawType = drawType;

        }

        /// <summary>
        /// EraserTypeEnum.ClearAll is ignored so the stored type stays the last single mode chosen; the
        /// previous value is kept.
        /// </summary>
        public void SetEraserType(EraserTypeEnum eraserType)
        {
            if (eraserType != EraserTypeEnum.ClearAll)
            {
                this.EraserType = eraserType;
            }

        }
        public void SetRectType(RectBorderTypeEnum rectBorderType)
        {
            this.RectType = rectBorderType;

        }
        public void SetEraserSize(int size)
        {
            this.EraserSize = size;

        }

        public void SetOpacity(double value)
        {
            this.Opacity = value;
        }
        public void SetDisTime(int time)
        {
            this.DisTime = time;
        }
        /// <summary>
        /// Sets Size on the entry found by TryGetValue; a draw type with no entry is ignored
        /// without error.
        /// </summary>
        public void SetPenSize(DrawTypeEnum drawType, int size)
        {
            DrawParameterEntity item;
            if (this.Pens.TryGetValue(drawType, out item))
            {
                item.Size = size;
            }

        }

        /// <summary>
        /// Same lookup as SetPenSize; a draw type with no entry is skipped and its colour is not
        /// stored anywhere.
        /// </summary>
        public void SetPenColor(DrawTypeEnum drawType, SolidColorBrush color)
        {
            DrawParameterEntity item;
            if (this.Pens.TryGetValue(drawType, out item))
            {
                item.Color = color;
            }

        }
    }
}
