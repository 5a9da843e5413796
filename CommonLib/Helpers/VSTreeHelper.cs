using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace CommonLib.Helpers
{
    public static class VSTreeHelper
    {
        /// <summary>
        /// The nearest ancestor of type T (logical tree first, then visual), or null.
        /// </summary>
        public static T GetLogicalParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = child;
            while (parent != null)
            {
                parent = LogicalTreeHelper.GetParent(parent) ?? (parent is Visual ? VisualTreeHelper.GetParent(parent) : null);
                if (parent is T found) return found;
            }
            return null;
        }

        /// <summary>
        /// The visual descendants of type T with this name (all of them when name is empty).
        /// </summary>
        public static List<T> GetChildObjects<T>(this DependencyObject parent, string name) where T : FrameworkElement
        {
            var result = new List<T>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T element && (string.IsNullOrEmpty(name) || element.Name == name))
                    result.Add(element);
                result.AddRange(GetChildObjects<T>(child, name));
            }
            return result;
        }
    }
}
