namespace Shell.Views
{
  /// <summary>
  /// GestrueReference.xaml 的交互逻辑
  /// </summary>
  public partial class GestrueReference
  {
    public GestrueReference()
    {
      // Only loads the XAML; this code-behind holds no other logic.
      InitializeComponent();
    }
  }
}
