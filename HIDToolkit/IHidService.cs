/*
 * Declares the device operations that HidService implements explicitly, so they are reached only
 * through this interface; the change event reuses HidService's delegate.
 */
using System;
using System.Collections.Generic;

namespace HIDToolkit
{
    public interface IHidService
    {
        event HidService.HidDeviceChangedHandle OnHidDeviceChanged;
        bool RegisterHIDDeviceChanged();
        List<string> InitHidDevices();
        List<string> GetHidDevices();
        bool OpenHidDevice(string path);
        bool CloseHidDevice(string path);
        void StartReadThread(string path, Action<string, byte[]> ReceiveData);
        void Dispose();
    }
}
