using System;
using System.Threading;
using HIDToolkit;
using Xunit;

namespace Booth.Tests
{
    /// <summary>
    /// Touch panels through HidService, on devices and reports the HID stand-in takes from the
    /// environment.
    /// </summary>
    [Collection("Hid")]
    public class HidTests
    {
        private const string Panel = @"\\?\hid#vid_1a86&pid_e429#stub";

        [Fact]
        public void OpenedPanelDeliversItsReports()
        {
            // Set before the service is created; the report is hex, so "00AA0036" arrives as the
            // four bytes 00 AA 00 36.
            Environment.SetEnvironmentVariable("HID_STUB_DEVICES", Panel);
            Environment.SetEnvironmentVariable("HID_STUB_REPORTS", "00AA0036");
            IHidService service = new HidService();
            Assert.Equal(new[] { Panel }, service.InitHidDevices());

            var received = new ManualResetEventSlim();
            byte[] report = null;
            // The upper-cased path opens the same device, so paths match regardless of case.
            Assert.True(service.OpenHidDevice(Panel.ToUpper()));
            service.StartReadThread(Panel, (path, data) => { report = data; received.Set(); });

            Assert.True(received.Wait(TimeSpan.FromSeconds(5)));
            Assert.Equal(new byte[] { 0x00, 0xAA, 0x00, 0x36 }, report);
            // A device already open is not opened again, while closing it succeeds.
            Assert.False(service.OpenHidDevice(Panel));
            Assert.True(service.CloseHidDevice(Panel));
            service.Dispose();
        }
    }
}
