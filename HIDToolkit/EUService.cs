/*
 * Wraps a native key library: the two delegates define the callback shapes, the events collect
 * handlers, and RegisterEvent passes the events' handlers to the native registration call, while
 * FreeRegisterEvent passes null for both callbacks.
 */
using System;
using System.Runtime.InteropServices;


namespace HIDToolkit
{
    public class EUService
    {
        public delegate void EuKeyEvent(int lState, IntPtr dwVidPid, IntPtr dwCS);
        public delegate void EuKeyDevEvent(int devChangeType);

        public event EuKeyEvent OnKeyEvent;
        public event EuKeyDevEvent OnKeyDevEvent;

        private const string SDK_DLL_PATH = "CamSDK\\UvcEuKey.dll";

        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RegEuKeyEventByIni(EuKeyEvent keyEvent,
            EuKeyDevEvent keyDevEvent);

        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RegEuKeyEvent(EuKeyEvent cbFun, EuKeyDevEvent cbDevChange, IntPtr dwVidPid,
            IntPtr dwCS, System.Text.StringBuilder guidExtensionCode);

        [DllImport(SDK_DLL_PATH, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetCheckIntervalMs(int nIntervalMs);

        public void RegisterEvent()
        {
            // Passes the events' handler lists as they are at this call, so handlers added later
            // are not passed on unless RegisterEvent runs again; an event with no subscribers is
            // passed as null.
            RegEuKeyEventByIni(OnKeyEvent, OnKeyDevEvent);
        }
        public void FreeRegisterEvent()
        {
            RegEuKeyEventByIni(null, null);
        }

    }
}
