/*
 * Plain settable properties describing one camera device; nothing here validates or derives any
 * value.
 */
using System;

namespace Services.Entity
{
    public class DeviceEntity
    {
        public string Name { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// Defaults to Guid.Empty until a value is assigned.
        /// </summary>
        public Guid Id { get; set; }

        public string PID { get; set; }

        public string VID { get; set; }

        public string IP { get; set; }

        public string CameraType { get; set; }

        /// <summary>
        /// 旋转度
        /// </summary>
        public int Rotate { get; set; }
    }
}
