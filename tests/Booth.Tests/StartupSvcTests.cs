/*
 * Each test launches the built service through dotnet with chosen environment variables. It then
 * reports whether the fake main program ran within about four seconds, and kills the service
 * process whether or not it did.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Booth.Tests
{
    /// <summary>
    /// StartupSvc run as a process on the HID and camera-key stand-ins, in a copy of its folder
    /// with a fake main program beside it that leaves a file when it starts.
    /// </summary>
    public class StartupSvcTests
    {
        private const string Panel = @"\\?\hid#vid_1a86&pid_e429#stub";

        private static bool MainProgramStarts(params (string name, string value)[] environment)
        {
            // Goes five levels up from the test output, then picks the StartupSvc output folder
            // named like the folder above the test output.
            var build = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../StartupSvc/bin",
                new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net10.0-windows"));
            var folder = TestProgram.TempFolder();
            foreach (var file in Directory.GetFiles(build))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            var main = Path.Combine(folder, "Main.exe");
            File.WriteAllText(main, "#!/bin/sh\ntouch \"$(dirname \"$0\")/started\"\n");
            // Main.exe is a shell script here, so it needs the execute bit before it can be
            // launched.
            File.SetUnixFileMode(main, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);

            // UseShellExecute must be false for the Environment entries below to reach the child
            // process.
            var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(folder, "StartupSvc.dll")}\"") { UseShellExecute = false };
            foreach (var (name, value) in environment)
                start.Environment[name] = value;
            using var service = Process.Start(start);
            try
            {
                var started = Path.Combine(folder, "started");
                // Polls 40 times at 100 ms, so a negative result takes the full four seconds.
                for (int i = 0; i < 40 && !File.Exists(started); i++)
                    Thread.Sleep(100);
                return File.Exists(started);
            }
            finally
            {
                service.Kill();
            }
        }

        [Fact]
        public void StartKeyOfATouchPanelStartsTheMainProgram()
        {
            Assert.True(MainProgramStarts(("HID_STUB_DEVICES", Panel), ("HID_STUB_REPORTS", "0000000036")));
        }

        [Fact]
        public void CameraKeyStartsTheMainProgram()
        {
            Assert.True(MainProgramStarts(("HID_STUB_DEVICES", ""), ("FAKE_EUKEY_PRESS", "1")));
        }

        [Fact]
        public void OtherTouchPanelKeyStartsNothing()
        {
            // Same device as the start-key test but a different report, which the service is
            // expected to ignore.
            Assert.False(MainProgramStarts(("HID_STUB_DEVICES", Panel), ("HID_STUB_REPORTS", "0000000031")));
        }
    }
}
