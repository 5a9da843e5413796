namespace VideoModel.Controls
{
    using System.Windows;
    using System.Windows.Shapes;
    using CommonLib.Enums;

    /// <summary>
    /// 多边形模型
    /// </summary>
    public class PolygonModel
    {
        /// <summary>
        /// 起始点
        /// </summary>
        public Point StartPoint { get; set; }
        /// <summary>
        /// 多边形对象
        /// </summary>
        public Polygon Polygon { get; set; }
        /// <summary>
        /// 矩形边框类型
        /// </summary>
        public RectBorderTypeEnum RectType { get; set; }
    }
}
