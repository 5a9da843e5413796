/*
 * Tracks HID devices through HidLibrary and looks them up by path. InitHidDevices enumerates
 * devices and fills two lists. The open, close and read calls search those lists with a
 * case-insensitive path match. StartReadThread begins an async read loop that hands each
 * successful report to a callback. Device-change notification is registered with a native library.
 */
using HidLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace HIDToolkit
{
    public class HidService:IHidService
    {

        public delegate void HidDeviceChangedHandle(int devChangeType, string dbccName);


        public event HidDeviceChangedHandle OnHidDeviceChanged;

        private List<HidDevice> _hidDevices;
        /// <summary>
        /// Holds the DevicePath of each entry in _hidDevices, in the same order. Both lists stay
        /// null until InitHidDevices runs, so other members need that call first.
        /// </summary>
        private List<string> _devices;
        private const string SDK_DLL_PATH = "CamSDK\\UsbHidKeyTools.dll";


        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RegisterAnyHIDDeviceChanged(HidDeviceChangedHandle anyHidDevChanged);


       
        /// <summary>
        /// Re-enumerates and replaces both lists; a device already open keeps its HidDevice object,
        /// and an open one that is gone is disposed.
        /// </summary>
        List<string> IHidService.InitHidDevices()
        {
            _devices = new List<string>();
            var opened = _hidDevices?.Where(x => x.IsOpen).ToList() ?? new List<HidDevice>();
            // Reuses an open object whose path matches exactly. If A is open and enumeration finds
            // A and B, the list holds the old A object and a new B.
            _hidDevices = HidDevices.Enumerate().Select(x => opened.FirstOrDefault(o => o.DevicePath == x.DevicePath) ?? x).ToList();
            opened.Except(_hidDevices).ToList().ForEach(x => x.Dispose());
            foreach(var device in _hidDevices)
            {
                _devices.Add(device.DevicePath);
            }
            return _devices;
        }

        List<string> IHidService.GetHidDevices()
        {
            return _devices;
        }

        bool IHidService.OpenHidDevice(string path)
        {
            try
            {
                // Compares the paths in upper case, so any casing of a path matches, and the first
                // match wins.
                var device = _hidDevices.FirstOrDefault(x => x.DevicePath.ToUpper() == path.ToUpper());
                if(device == null) return false;

                // Returns true only when this call opened the device. It returns false for an
                // unknown path or a device that is already open.
                if (!device.IsOpen)
                {
                    device.OpenDevice();
                    return true;
                }
                return false;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        bool IHidService.CloseHidDevice(string path)
        {
            try
            {
                var device = _hidDevices.FirstOrDefault(x => x.DevicePath.ToUpper() == path.ToUpper());
                if (device == null) return false;

                // Returns true only when this call closed the device. It returns false for an
                // unknown path or a device that is not open.
                if (device.IsOpen)
                {
                    device.CloseDevice();
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// The loop runs until the device disconnects or is closed. Any exception from a read is
        /// swallowed and reading goes on. Data is delivered only if the device is still open after
        /// the read completes.
        /// </summary>
        internal async void ReadData(HidDevice device, Action<string, byte[]> ReceiveData)
        {
            while (device.IsConnected && device.IsOpen)
            {
                try
                {
                    var data = await device.ReadAsync();
                    if (data.Status == HidDeviceData.ReadStatus.Success && device.IsOpen)
                    {
                        ReceiveData?.Invoke(device.DevicePath, data.Data);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        void IHidService.StartReadThread(string path, Action<string, byte[]> ReceiveData)
        {
            var device = _hidDevices.FirstOrDefault(x => x.DevicePath.ToUpper() == path.ToUpper());
            if (device != null)
            {
                // The call is not awaited, so it returns once the first read is pending. An
                // unknown path is ignored.
                ReadData(device, ReceiveData);
            }
        }

        void IHidService.Dispose()
        {
            // Disposes each device but leaves both lists in place.
            foreach (var device in _hidDevices)
            {
                device.Dispose();
            }
        }
        bool IHidService.RegisterHIDDeviceChanged()
        {
             // Hands the native side the handlers subscribed at this moment.
             return RegisterAnyHIDDeviceChanged(OnHidDeviceChanged);
        }
    }
}
