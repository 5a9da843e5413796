using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoModel.Controls;
using VideoModel.ViewModels;

namespace VideoModel.Views
{
    /// <summary>
    /// A text box that DrawControl places where the text tool is used, with the text tool bar
    /// above it.
    /// </summary>
    public partial class TextInput : UserControl
    {
        public TextInput()
        {
            InitializeComponent();
            DataContext = new TextInputViewModel();
            Tools.Content = new TextToolsControl(this, TB);
            // Runs before DrawControl's handler: focus that moves between the box and its tool bar
            // is not a loss of focus for DrawControl.
            LostFocus += (s, e) =>
            {
                if (Keyboard.FocusedElement is DependencyObject focused && IsAncestorOf(focused)) e.Handled = true;
            };
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (e.OriginalSource == this) TB.Focus();
        }
    }
}
