/*
 * Runs as a resident background program that watches for three USB HID devices, identified by
 * vendor and product id, and launches the main application when one of them asks for it. At start
 * it subscribes to device arrival and removal events, opens every matching device already present
 * and starts a read thread per device that hands each report to ReceiveHidData. ReceiveHidData
 * takes one character from the report, parses it as a ReceiveTypeEnum, and SendHidData starts the
 * first other executable in this program's folder unless a process with that name is already
 * running. A key event with state 1 from EUService takes the same launch path. All activity is
 * appended to a daily log under the temp directory.
 */
using CommonLib.Enums;
using CommonLib.Helpers;
using HIDToolkit;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;
using System.Threading;

namespace StartupSvc
{
    class Program
    {
        /// <summary>
        /// These id strings are matched as substrings of device paths: in lower case against
        /// enumerated paths in OpenTouchPanel and ReceiveHidData, and in upper case against
        /// device-change names in CheckIsTouchPanel.
        /// </summary>
        static string _e429 = "vid_1a86&pid_e429";
        static string _0d0f = "vid_2e5a&pid_0d0f";
        static string _100f = "vid_2e5a&pid_100f";
        /// <summary>
        /// 接收HID数据方法
        /// </summary>
        static Action<string, byte[]> _receiveData;
        /// <summary>
        /// HIDToolkit服务接口
        /// </summary>
        static IHidService _hidService;
        /// <summary>
        /// EU服务接口
        /// </summary>
        static EUService _euService;
        /// <summary>
        /// Serializes WriteLog, which is called from the main thread and from the HID read,
        /// device-change and key-event callbacks.
        /// </summary>
        static readonly object _logLock = new object();
        static void Main(string[] args)
        {
            // "HH" is the 24-hour clock, so morning and evening entries in one daily file differ.
            WriteLog($"{DateTime.Now.ToString("HH:mm:ss")}\t Start StartupSvc");
            //receive data definition, before a panel can arrive and start a read thread with it
            _receiveData = ReceiveHidData;
            //hidtoolkit初始化
            _hidService = new HidService();
            // The handler is attached before RegisterHIDDeviceChanged, so change events raised
            // once registration is active already have a handler.
            _hidService.OnHidDeviceChanged += _hidService_OnHidDeviceChanged;
            _hidService.RegisterHIDDeviceChanged();
            _hidService.InitHidDevices();
            //EU service init
            _euService = new EUService();
            //register OnKeyEvent
            _euService.OnKeyEvent += _euService_OnKeyEvent;
            _euService.RegisterEvent();
            //open touch panel
            OpenTouchPanel();
            // The main thread only has to stay alive, because all work runs in the HID and
            // EU event callbacks.
            while (true)
            {
                // Sleeps an hour at a time and repeats, so the loop costs almost no CPU.
                Thread.Sleep(TimeSpan.FromSeconds(3600));
            } 
 
        }

        private static void _euService_OnKeyEvent(int lState, nint dwVidPid, nint dwCS)
        {
            // Only state 1 starts the application. Every other state, and the id arguments, are
            // ignored.
            if (lState == 1)
            {
                SendHidData(ReceiveTypeEnum.StartApp);
            }
        }

        private static void _hidService_OnHidDeviceChanged(int devChangeType, string dbccName)
        {
            // Any change type other than 1 or 2 falls through the switch and does nothing.
            switch (devChangeType)
            {
                case 1:
                    //DBT_DEVICEARRIVAL
                    if (CheckIsTouchPanel(dbccName))
                    {
                        WriteLog($"{DateTime.Now.ToString("HH:mm:ss")}\t Event - Device Connected device Path: {dbccName}");
                        // The device list is read again, so a panel plugged in after start is found.
                        _hidService.InitHidDevices();
                        if (_hidService.OpenHidDevice(dbccName))
                        {
                            _hidService.StartReadThread(dbccName, _receiveData);
                            WriteLog($"{DateTime.Now.ToString("HH:mm:ss")}\t Open HID Sucess device Path: {dbccName}");
                        }
                    }
                    break;
                case 2:
                    //DBT_DEVICEREMOVEALL
                    if (CheckIsTouchPanel(dbccName))
                    {
                        WriteLog($"{DateTime.Now.ToString("HH:mm:ss")}\t Event - Device Disconnected device Path: {dbccName}");
                        if (_hidService.CloseHidDevice(dbccName))
                        {
                            WriteLog($"{DateTime.Now.ToString("HH:mm:ss")}\t Close HID Sucess device Path: {dbccName}");
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Matches only upper-case ids. A name containing "VID_2E5A&amp;PID_100F" passes, but the
        /// same path in lower case does not.
        /// </summary>
        private static bool CheckIsTouchPanel(string devicePath)
        {
            if (devicePath.Contains(_0d0f.ToUpper()) || devicePath.Contains(_e429.ToUpper())
                || devicePath.Contains(_100f.ToUpper()))
            {
                return true;
            }
            return false;
        }

        #region usbdevicewatcher

        static void USBDevice_Connected(object sender, EventArrivedEventArgs e)
        {
            WriteLog($"{DateTime.Now.ToString("HH:mm:ss")}\t Event Connected Device");
            if (CheckDeviceStatus(e))
            {
                WriteLog($"{DateTime.Now.ToString("HH:mm:ss")}\t Connected Touch Panel Device");
                CloseTouchPanel();
                OpenTouchPanel();
            }
        }
        static void USBDevice_Disconnected(object sender, EventArrivedEventArgs e)
        {
            WriteLog($"{DateTime.Now.ToString("HH:mm:ss")}\t Event Disconnected Device");
            if (CheckDeviceStatus(e))
            {
                WriteLog($"{DateTime.Now.ToString("HH:mm:ss")}\t Disconnected Touch Panel Device");
                CloseTouchPanel();
                OpenTouchPanel();
            }
        }
        static bool CheckDeviceStatus(EventArrivedEventArgs e)
        {
            // get txt with inserted device id
            var targetInstance = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            // PNPDeviceID usually looks like "USB\VID_ABCD&PID_1234\...". The first two matches of
            // an underscore followed by four word characters are then the vendor and product ids.
            var deviceId = targetInstance.Properties["PNPDeviceID"];
            //check deviceid 
            var matches = Regex.Matches(deviceId.Value.ToString(), @"_\w{4}", RegexOptions.IgnoreCase);
            if (matches.Count > 1)
            {
                var vid = matches[0].Value.Substring(1, 4);
                var pid = matches[1].Value.Substring(1, 4);
                //major by vid,pid 
                var confVid = ConfigurationHelper.Read("HasTouchPanelVisualizer").ToLower();
                // With the example above, the key is "abcd,1234;". Every entry in the
                // HasTouchPanelVisualizer setting therefore needs its own trailing semicolon to
                // match, including the last one.
                var vidpid = $"{vid.ToLower()},{pid.ToLower()};";
                if (confVid.Contains(vidpid))
                {
                    return true;
                }

            }
            return false;
        }

        #endregion

        #region usbhid

        static void OpenTouchPanel()
        {
            // Each matching device that opens gets its own read thread, and every thread reports
            // through the same _receiveData delegate.
            foreach (var item in _hidService.GetHidDevices())
            {
                if (item.Contains(_e429) || item.Contains(_0d0f) || item.Contains(_100f))
                {
                    if (_hidService.OpenHidDevice(item))
                    {
                        _hidService.StartReadThread(item, _receiveData);
                        WriteLog($"{DateTime.Now.ToString("HH:mm:ss")}\t Open HID Sucess device Path: {item}");
                    }
                }
            }
        }
          
        static void CloseTouchPanel()
        {
            // Disposes the whole HID service, not one device, so every open panel is affected
            // before OpenTouchPanel runs again.
            _hidService.Dispose();
        }

        /// <summary>
        /// 接收HID数据
        /// </summary>
        /// <param name="path">设备地址</param>
        /// <param name="data">接收的数据</param>
        static void ReceiveHidData(string path, byte[] data)
        {
            string value = string.Empty;
            // The command character sits at a different offset per device. For e429 paths it is at
            // index 4 of the report, and for the other two ids it is at index 3. ASCII decoding
            // turns any byte above 127 into "?".
            if (path.Contains(_e429))
            {
                value = Convert.ToString(System.Text.Encoding.ASCII.GetChars(data)[4]);
            }
            else if (path.Contains(_0d0f) || path.Contains(_100f))
            {
                value = Convert.ToString(System.Text.Encoding.ASCII.GetChars(data)[3]);
            }
            // A zero byte or whitespace at that position means the report carries no command.
            if (!string.IsNullOrWhiteSpace(value) && value != "\0")
            {
                // A character that is neither a ReceiveTypeEnum name nor a number is ignored.
                if (Enum.TryParse(value, out ReceiveTypeEnum sendType))
                {
                    //根据type进行执行程序相应的操作，发送HID数据到板卡
                    SendHidData(sendType);
                }
            }
        }
        static void SendHidData(ReceiveTypeEnum type)
        {
            WriteLog($"{DateTime.Now.ToString("HH:mm:ss")}\t ReceiveValue:{type.ToString()}!");
            switch (type)
            {
                case ReceiveTypeEnum.StartApp:
                    {
                        // Any executable in the base directory other than this program and
                        // MUpdate.exe is a candidate. Directory.GetFiles returns them in no
                        // guaranteed order, so with several candidates the one chosen can vary.
                        var exePath = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.exe").FirstOrDefault(x => !x.Contains("StartupSvc.exe") && !x.Contains("MUpdate.exe"));
                        Process[] ps = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exePath));
                        // Checking for a running process by file name keeps repeated commands from
                        // starting a second instance.
                        if (ps.Length == 0)
                        {
                            WriteLog($"{DateTime.Now.ToString("HH:mm:ss")}\t run app:{exePath}!");
                            Process.Start(exePath);
                        }
                        break;
                    }
            }
        }
          
        #endregion


        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="msg">日志信息</param>
        static void WriteLog(string msg)
        {
            // Naming the file by date gives one log per day. FileMode.Append creates the file on
            // the first write of the day.
            var logFileName = $"{DateTime.Now.ToString("yyyy-MM-dd")}.log";
            // The directory is created outside the lock. Directory.CreateDirectory does nothing if
            // the folder already exists, so concurrent callers do not conflict there.
            var logFileDir = Path.Combine(Path.GetTempPath(), "Log", "Svc");
            if (!Directory.Exists(logFileDir))
            {
                Directory.CreateDirectory(logFileDir);
            }
            var logFilePath = Path.Combine(logFileDir, logFileName);
            // The HID, device change and key callbacks log from their own threads, one at a time.
            lock (_logLock)
            {
                using (var file = new FileStream(logFilePath, FileMode.Append))
                using (var writer = new StreamWriter(file))
                {
                    writer.WriteLine(msg);
                }
            }
        }

    }
}
