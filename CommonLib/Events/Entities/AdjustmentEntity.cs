/*
 * Message payload naming an adjustment, its numeric Value, and the file and device concerned.
 */
using System;
using CommonLib.Events.Enums;

namespace CommonLib.Events.Entities
{
    public class AdjustmentEntity
    {
        public AdjustmentEnum AdjustmentAction { get; set; }
        public double Value { get; set; }
        public Guid Id { get; set; }
        public FileTypeEnum FileType { get; set; }
        public int DeviceIndex { get; set; }
    }
}
