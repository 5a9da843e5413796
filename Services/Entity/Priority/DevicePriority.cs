namespace Services.Entity.Priority
{
    /// <summary>
    /// 设备优先级。
    /// </summary>
    public class DevicePriority
    {
        /// <summary>
        /// VID。
        /// </summary>
        public string VID { get; set; }
        /// <summary>
        /// PID。
        /// </summary>
        public string PID { get; set; }

        /// <summary>
        /// 优先级。
        /// </summary>
        public int Priority { get; set; }

    }
}
