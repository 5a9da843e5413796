using System;
using System.IO;
using System.Runtime.InteropServices;
using CmCaptureService;
using CommonLib.Languages;
using HIDToolkit;
using Prism.Events;
using Prism.Ioc;
using Prism.Services.Dialogs;
using Services.Instances;

namespace Booth.Tests
{
    /// <summary>
    /// The program's container as App.RegisterTypes fills it, on the Prism stand-in. The
    /// working directory holds the shipped Languages folder, where LanguageInstance looks for it,
    /// a small second language (fr-fr) made here and one with no texts yet (de-de).
    /// </summary>
    internal static class TestProgram
    {
        private static readonly object sync = new object();
        private static bool ready;

        public static UnityContainerExtension Container()
        {
            lock (sync)
            {
                if (!ready)
                {
                    var dir = Path.Combine(Path.GetTempPath(), "booth-tests-" + Guid.NewGuid().ToString("N"));
                    var languages = Path.Combine(dir, "Languages\\");
                    Directory.CreateDirectory(languages);
                    foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Languages")))
                        File.Copy(file, Path.Combine(languages, Path.GetFileName(file)));
                    File.WriteAllText(Path.Combine(languages, "fr-fr.xml"),
                        "<BookList Key=\"fr-fr\" Name=\"Français\"><Display Key=\"Common_Ok\" Value=\"D'accord\" />" +
                        "<Display Key=\"Key_VideoFilter_Normal\" Value=\"Normale\" /></BookList>");
                    File.WriteAllText(Path.Combine(languages, "de-de.xml"), "<BookList Key=\"de-de\" Name=\"Deutsch\" />");
                    Environment.CurrentDirectory = dir;
                    ready = true;
                }
            }
            var container = new UnityContainerExtension();
            container.RegisterInstance(typeof(IContainerProvider), container);
            container.RegisterInstance(typeof(IEventAggregator), new EventAggregator());
            container.RegisterSingleton<IDialogService, DialogService>();
            container.RegisterSingleton<ICaptureService, CaptureService>();
            container.RegisterSingleton<ImageProcService.ICmImageService, ImageProcService.CmImageService>();
            container.RegisterSingleton<IHidService, HidService>();
            container.RegisterSingleton<LanguageInstance>();
            container.RegisterSingleton<LastSettingInstance>();
            container.RegisterSingleton<SettingInstance>();
            container.RegisterSingleton<ToolsInstance>();
            container.RegisterSingleton<VideoInstance>();
            return container;
        }

        [DllImport("CamSDK\\CmCapture4.dll")]
        private static extern int camCloseDev(int index);

        /// <summary>
        /// Closes the stand-in's camera left open by an earlier test; closing it through the
        /// program would release WPF bitmaps, which do not load here.
        /// </summary>
        public static void CloseCamera() => camCloseDev(0);

        public static string TempFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "booth-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
