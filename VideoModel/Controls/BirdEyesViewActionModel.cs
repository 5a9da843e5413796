namespace VideoModel.Controls
{
    /// <summary>
    /// Horizontal and vertical offset of one overview move; no range or unit is enforced here.
    /// </summary>
    public class BirdEyesViewActionModel
    {
        /// <summary>
        /// X的偏移
        /// </summary>
        public double OffsetX { get; set; }

        /// <summary>
        /// Y的偏移
        /// </summary>
        public double OffsetY { get; set; }
    }
}
