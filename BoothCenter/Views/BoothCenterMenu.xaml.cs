/*
 * Code-behind for BoothCenterMenu, the view the module registers for navigation; its constructor
 * only loads the XAML layout, and the class adds no further logic.
 */
using CommonLib;
using Prism.Events;
using Prism.Ioc;
using Prism.Services.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CmCaptureService;
using System.Drawing.Imaging;

namespace BoothCenter.Views
{
    /// <summary>
    /// Interaction logic for boothCenterMenu.xaml
    /// </summary>
    public partial class BoothCenterMenu : UserControl
    {
        public BoothCenterMenu()
        {
            InitializeComponent();
        }
    }
}
