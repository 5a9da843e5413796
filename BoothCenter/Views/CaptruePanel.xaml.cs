/*
 * Code-behind for CaptruePanel; the constructor only loads the XAML layout, and the class adds
 * nothing else.
 */
using CommonLib;
using System.Windows;
using System.Windows.Controls;

namespace BoothCenter.Views
{
    /// <summary>
    /// Interaction logic for CaptruePanel.xaml
    /// </summary>
    public partial class CaptruePanel : UserControl
    {
        public CaptruePanel()
        {
            InitializeComponent();
        }
    }
}
