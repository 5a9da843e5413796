using Services.Entity;
using System;

namespace BoothLeft.Entities
{
    /// <summary>
    /// Flat, string-typed device row for display. The comment below maps each property to an
    /// SDK_DeviceInfo field.
    /// </summary>
    public class DeviceInfoEntity
    {
        //  值，内部调用				SDK_DeviceInfo.Index 
        //设备名称				SDK_DeviceInfo.Name
        //连接方式				SDK_DeviceInfo.Connect
        //Mac地址				SDK_DeviceInfo.Mac
        //状态					SDK_DeviceInfo.Status

        public int Index { get; set; }

        public string Name { get; set; }

        public string ConnectType { get; set; }

        public string MacAddress { get; set; }

        public string Status { get; set; }
      
    }
}
