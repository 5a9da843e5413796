/*
 * Code-behind for the LicenseActive view; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace Shell.Views
{
  /// <summary>
  /// LicenseActive.xaml 的交互逻辑
  /// </summary>
  public partial class LicenseActive
  {
    public LicenseActive()
    {
      InitializeComponent();
    }
  }
}
