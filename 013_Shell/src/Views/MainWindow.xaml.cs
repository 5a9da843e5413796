using System;

namespace Shell.Views
{
  public partial class MainWindow
  {
    public MainWindow()
    {
      InitializeComponent();
    }
    protected override void OnActivated(EventArgs e)
    {
      // The window stays topmost only while active, so other windows can cover it when inactive.
      Topmost = true;
      base.OnActivated(e);
    }
    protected override void OnDeactivated(EventArgs e)
    {
      Topmost = false;
      base.OnDeactivated(e);
    }
  }
}
