/*
 * WPF user control whose code only loads its companion XAML layout.
 */
using System.Windows.Controls;

namespace VideoModel.Views
{
    public partial class EmptyView : UserControl
    {
        public EmptyView()
        {
            InitializeComponent();
        }
    }
}
