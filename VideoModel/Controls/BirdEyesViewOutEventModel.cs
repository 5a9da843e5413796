/*
 * Holds the WPF elements passed with a bird's-eye view event, the outer element, the inner frame
 * element and the outer size stored as a Point.
 */
using System.Windows;

namespace VideoModel.Controls
{
    public class BirdEyesViewOutEventModel
    {
        /// <summary>
        /// 主元素（由外部传进来的，可以是点也可以是布局），用于不同移动单位的计算（一般指视频框大小）
        /// </summary>
        public FrameworkElement OutElement { get; set; }

        /// <summary>
        /// 内元素（鸟瞰图里面的框）
        /// </summary>
        public FrameworkElement InElement { get; set; }
        /// <summary>
        /// 外元素大小
        /// </summary>
        public Point SizePoint { get; set; }
    }
}
