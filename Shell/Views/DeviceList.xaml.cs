/*
 * Code-behind for the DeviceList view; its constructor only loads the XAML.
 */
namespace Shell.Views
{
  public partial class DeviceList
  {
    public DeviceList()
    {
      InitializeComponent();
    }
  }
}
