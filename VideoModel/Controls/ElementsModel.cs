namespace VideoModel.Controls
{
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// 控件模型
    /// </summary>
    public class ElementsModel
    {
        /// <summary>
        /// 控件对象集合
        /// </summary>
        public List<UIElement> Elements { get; set; } = new List<UIElement>();
    }
}
