/*
 * A plain struct of device fields; it is copied on assignment, and unset fields default to null or
 * zero.
 */
using System;

namespace CommonLib.Helpers
{
    public struct PnPEntityInfo
    {
        public string PNPDeviceID;
        public string Name;
        public string Description;
        public string Service;
        public string Status;
        public ushort VendorID;
        public ushort ProductID;
        public Guid ClassGuid;
    }
}
