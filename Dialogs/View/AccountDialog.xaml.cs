/*
 * Code-behind for the account dialog view, which only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Dialogs.View
{
    /// <summary>
    /// AccountDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AccountDialog : UserControl
    {
        public AccountDialog()
        {
            InitializeComponent();
        }
    }
}
