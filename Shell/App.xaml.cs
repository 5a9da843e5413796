/*
 * Starts the WPF application through Prism with the DryIoc container and lets only one copy run
 * per configured software name. CreateShell claims a named mutex first. A second copy brings the
 * first copy's window forward and exits. The first copy sets up logging and three global exception
 * handlers. Services are registered as container singletons, so every view model that resolves
 * them shares one object. OnExit saves the last settings, uninitialises the capture service and
 * releases the mutex.
 */
using CmCaptureService;
using CommonLib.Helpers;
using CommonLib.Languages;
using Dialogs.View;
using Dialogs.ViewModel;
using HIDToolkit;
using ImageProcService;
using MToolkit.Log;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Modularity;
using Services.Instances;
using Shell.Views;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Shell
{
  public partial class App : PrismApplication
  {
    private Mutex appMutex;

    protected override Window CreateShell()
    {
      string softWareName = ConfigurationHelper.Read("SoftWareName");
      bool createdNew = false;
      // Requests initial ownership of a mutex named after the software; createdNew is false when a
      // mutex of that name already exists, meaning another copy holds it.
      appMutex = new Mutex(true, softWareName, out createdNew);
      if (!createdNew)
      {
        User32Helper.ActivateOtherWindow(softWareName);
        // Environment.Exit ends the process at once, so a second copy never reaches the logging
        // setup or the resolve below.
        Environment.Exit(0);
      }
      else
      {
        // Logs go to a Log folder under the user's Templates special folder, not the program
        // folder.
        var logParam = new LogParamModel
        {
          LogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Templates), "Log"),
          AppName = ConfigurationHelper.Read("SoftWareName"),
          IsLogEnabled = true
        };
        LogHelper.LogHelperInit(logParam);
        LogHelper.DeleteLogsByNum(1);
        LogHelper.LogInfo("--------------------------App Run--------------------------");
        // Handlers are attached only after logging is initialised, so each one can write to the
        // log.
        DispatcherUnhandledException += App_DispatcherUnhandledException;
        TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
      }
      return Container.Resolve<MainWindow>();
    }

    private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      try
      {
        // ExceptionObject is typed object and need not be an Exception; any other value is logged
        // through its string form.
        if (e.ExceptionObject is Exception)
        {
          LogHelper.LogError("非UI线程");
          LogHelper.LogError(e.ExceptionObject as Exception);
        }
        else
        {
          LogHelper.LogError(string.Format("发生了一个错误！信息:{0}", e.ExceptionObject));
        }
      }
      catch (Exception ex)
      {
        LogHelper.LogError("非UI线程 处理函数");
        LogHelper.LogError(ex);
      }
    }

    private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
    {
      try
      {
        LogHelper.LogError(e.Exception);
        // Marks the exception observed after logging it, so it is not treated as unhandled when
        // the faulted task is collected.
        e.SetObserved();
      }
      catch (Exception ex)
      {
        LogHelper.LogError(ex);
      }
    }

    private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
      try
      {
        // Setting Handled keeps the dispatcher running, so a UI-thread exception is logged instead
        // of ending the application.
        e.Handled = true;
        LogHelper.LogError(e.Exception);
      }
      catch (Exception ex)
      {
        LogHelper.LogError(ex);
      }
    }

    protected override void OnExit(ExitEventArgs e)
    {
      // Settings are saved before the capture service is released, and the mutex is disposed last,
      // so a copy started during this shutdown still exits.
      var lastSettingInstance = Container.Resolve<LastSettingInstance>();
      lastSettingInstance.SaveLastSetting(lastSettingInstance.GetLastSetting());
      Container.Resolve<ICaptureService>().UnInit();
      appMutex.Dispose();
      base.OnExit(e);
    }

    protected override void RegisterTypes(IContainerRegistry containerRegistry)
    {
      // Each Resolve of these types returns the same instance for the application's life.
      containerRegistry.RegisterSingleton<ICaptureService, CaptureService>();
      containerRegistry.RegisterSingleton<ICmImageService, ImageProcService.CmImageService>();
      containerRegistry.RegisterSingleton<IHidService, HidService>();
      containerRegistry.RegisterSingleton<LanguageInstance>();
      containerRegistry.RegisterSingleton<LastSettingInstance>();
      containerRegistry.RegisterSingleton<SettingInstance>();
      containerRegistry.RegisterSingleton<ToolsInstance>();
      containerRegistry.RegisterSingleton<VideoInstance>();
      // No right menu exists; its region shows an empty view.
      containerRegistry.RegisterForNavigation<VideoModel.Views.EmptyView>("BoothRightMenu");
      containerRegistry.RegisterDialog<AccountDialog, AccountDialogViewModel>("AccountDialog");
      containerRegistry.RegisterDialogWindow<CommonDialogWindow>("CommonDialogWindow");
    }

    protected override IModuleCatalog CreateModuleCatalog()
    {
      // Every assembly in the program's base directory is scanned for Prism modules.
      return new DirectoryModuleCatalog { ModulePath = AppDomain.CurrentDomain.BaseDirectory };
    }
  }
}
