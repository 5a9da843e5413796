// Stand-in for HidLibrary: the HID devices come from HidSharp, or, where the environment variable
// HID_STUB_DEVICES lists device paths (separated by ';'), from that list; each such device then
// delivers the reports of HID_STUB_REPORTS (hex strings separated by ';') in order once opened.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace HidLibrary
{
    public class HidDeviceData
    {
        public enum ReadStatus
        {
            Success,
            ReadError,
            NotConnected
        }

        public HidDeviceData(byte[] data, ReadStatus status)
        {
            Data = data;
            Status = status;
        }

        public byte[] Data { get; }
        public ReadStatus Status { get; }
    }

    public static class HidDevices
    {
        public static IEnumerable<HidDevice> Enumerate()
        {
            var configured = Environment.GetEnvironmentVariable("HID_STUB_DEVICES");
            if (!string.IsNullOrEmpty(configured))
                return configured.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(p => new HidDevice(p, null)).ToList();
            // Paths here are built from the vendor and product IDs plus HidSharp's own path and
            // then lowercased, not the system device-interface paths that HidLibrary reports.
            return HidSharp.DeviceList.Local.GetHidDevices().Select(d => new HidDevice(
                $@"\\?\hid#vid_{d.VendorID:x4}&pid_{d.ProductID:x4}#{d.DevicePath}".ToLower(), d)).ToList();
        }
    }

    public class HidDevice : IDisposable
    {
        private readonly HidSharp.HidDevice device;
        private HidSharp.HidStream stream;
        private BlockingCollection<byte[]> reports;
        private CancellationTokenSource closed;

        internal HidDevice(string devicePath, HidSharp.HidDevice device)
        {
            DevicePath = devicePath;
            this.device = device;
        }

        public string DevicePath { get; }

        public bool IsOpen { get; private set; }

        /// <summary>False once a read found the device gone.</summary>
        public bool IsConnected { get; private set; } = true;

        public void OpenDevice()
        {
            closed = new CancellationTokenSource();
            IsConnected = true;
            if (device != null)
            {
                stream = device.Open();
                stream.ReadTimeout = Timeout.Infinite;
            }
            else
            {
                reports = new BlockingCollection<byte[]>();
                foreach (var hex in (Environment.GetEnvironmentVariable("HID_STUB_REPORTS") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
                    reports.Add(Convert.FromHexString(hex.Trim()));
            }
            IsOpen = true;
        }

        public void CloseDevice()
        {
            IsOpen = false;
            closed?.Cancel();
            stream?.Dispose();
            stream = null;
        }

        public Task<HidDeviceData> ReadAsync() => Task.Run(() =>
        {
            try
            {
                if (!IsOpen) return new HidDeviceData(new byte[0], HidDeviceData.ReadStatus.NotConnected);
                var data = stream != null ? stream.Read() : reports.Take(closed.Token);
                return new HidDeviceData(data, HidDeviceData.ReadStatus.Success);
            }
            catch (OperationCanceledException)
            {
                return new HidDeviceData(new byte[0], HidDeviceData.ReadStatus.NotConnected);
            }
            catch (System.IO.IOException)
            {
                // Only a failed read clears IsConnected in this stub, whereas HidLibrary checks
                // whether the device is still enumerated each time the property is read.
                IsConnected = false;
                return new HidDeviceData(new byte[0], HidDeviceData.ReadStatus.NotConnected);
            }
            catch (Exception)
            {
                return new HidDeviceData(new byte[0], IsOpen ? HidDeviceData.ReadStatus.ReadError : HidDeviceData.ReadStatus.NotConnected);
            }
        });

        public void Dispose() => CloseDevice();
    }
}
