using System;
using System.Windows.Media.Animation;

namespace Shell.Views
{
  public partial class MainWindow
  {
    public MainWindow()
    {
      InitializeComponent();
      // The view model begins the centre bar's storyboards without a target: they move the bar.
      Storyboard.SetTarget(((Storyboard)Resources["HideCenterBarAnimation"]).Children[0], CenterBar);
      Storyboard.SetTarget(((Storyboard)Resources["ShowCenterBarAnimation"]).Children[0], CenterBar);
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
