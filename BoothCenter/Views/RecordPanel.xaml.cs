/*
 * Code-behind for RecordPanel; its constructor only loads the XAML layout, and the class holds no
 * state.
 */
using System.Windows;
using System.Windows.Controls;
using CommonLib;

namespace BoothCenter.Views
{
    /// <summary>
    /// Interaction logic for RecordPanel.xaml
    /// </summary>
    public partial class RecordPanel : UserControl
    {
        public RecordPanel()
        {
            InitializeComponent();
        }
    }
}
