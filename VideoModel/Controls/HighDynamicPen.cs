namespace VideoModel.Controls
{
    using System.Windows.Input.StylusPlugIns;
    using VideoModel.Interface;

    /// <summary>
    /// 动态笔迹类
    /// </summary>
    public class HighDynamicPen : DynamicRenderer
    {
        /// <summary>
        /// 事件响应对象
        /// </summary>
        private IDrawCanvas _drawCanvas;
        /// <summary>
        /// 笔迹触控信息
        /// </summary>
        private StylusInfo _stylus;
        /// <summary>
        /// 是否可以绘制
        /// </summary>
        private bool _canDraw = false;

        /// <summary>
        /// 构造方法，初始化动态笔迹类对象 
        /// </summary>
        /// <param name="element"></param>笔迹事件响应对象
        public HighDynamicPen(IDrawCanvas element)
        {
            this._drawCanvas = element;
        }

        /// <summary>
        /// 设置绘制标记
        /// </summary>
        /// <param name="status"></param>
        public void SetDrawStatus(bool status)
        {
            this._canDraw = status;
            // Clearing the tracked pen means any stroke in progress is dropped, and the next pen
            // down starts fresh.
            this._stylus = null;
        }

        /// <summary>
        /// 触控移动事件响应方法
        /// </summary>
        /// <param name="rawStylusInput"></param>
        protected override void OnStylusMove(RawStylusInput rawStylusInput)
        {
            // Read once, as SetDrawStatus may clear the field on the UI thread meanwhile.
            var stylus = this._stylus;
            // Input with device id 0 is never forwarded to the canvas.
            if (rawStylusInput.StylusDeviceId != 0)
            {
                if (stylus != null)
                {
                    // A move is passed on only after a down or move from the same device with an
                    // older timestamp. Stale or repeated samples and other devices are ignored.
                    if ((stylus.Status == StylusStatus.Down || stylus.Status == StylusStatus.Move) &&
                        stylus.Timestamp < rawStylusInput.Timestamp && stylus.StylusId == rawStylusInput.StylusDeviceId)
                    {
                        stylus.Status = StylusStatus.Move;
                        stylus.Timestamp = rawStylusInput.Timestamp;
                        this._drawCanvas.OnMove(rawStylusInput);
                    }
                }
            }
            // The base call always runs, so DynamicRenderer keeps drawing live ink whether or not
            // the canvas was told.
            base.OnStylusMove(rawStylusInput);
        }

        /// <summary>
        /// 触控按下事件事件响应方法
        /// </summary>
        /// <param name="rawStylusInput"></param>
        protected override void OnStylusDown(RawStylusInput rawStylusInput)
        {
            if (this._canDraw)
            {
                if (rawStylusInput.StylusDeviceId != 0)
                {
                    // Only one pen is tracked at a time. A second down while one is tracked is not
                    // forwarded.
                    if (this._stylus == null)
                    {
                        this._stylus = new StylusInfo();
                        this._stylus.StylusId = rawStylusInput.StylusDeviceId;
                        this._stylus.Status = StylusStatus.Down;
                        this._stylus.Timestamp = rawStylusInput.Timestamp;
                        this._drawCanvas.OnDown(rawStylusInput);
                    }
                }
            }
            base.OnStylusDown(rawStylusInput);
        }

        /// <summary>
        /// 触控提起事件响应方法
        /// </summary>
        /// <param name="rawStylusInput"></param>
        protected override void OnStylusUp(RawStylusInput rawStylusInput)
        {
            var stylus = this._stylus;
            if (rawStylusInput.StylusDeviceId != 0)
            {
                if (stylus != null && stylus.StylusId == rawStylusInput.StylusDeviceId)
                {
                    // Up is reported only after at least one move has been forwarded.
                    if (stylus.Status == StylusStatus.Move)
                    {
                        stylus.Status = StylusStatus.Up;
                        // The tracked pen is cleared before OnUp runs.
                        this._stylus = null;
                        this._drawCanvas.OnUp(rawStylusInput);
                    }
                    else
                    {
                        // A tap without a move is not reported, but frees the pen for the next down.
                        this._stylus = null;
                    }
                }
            }
            base.OnStylusUp(rawStylusInput);
        }

        /// <summary>
        /// 笔迹触控信息
        /// </summary>
        public class StylusInfo
        {
            /// <summary>
            /// 触控笔Id
            /// </summary>
            public int StylusId { get; set; }
            /// <summary>
            /// 时间戳
            /// </summary>
            public long Timestamp { get; set; }
            /// <summary>
            /// 触控状态
            /// </summary>
            public StylusStatus Status { get; set; }
        }

        /// <summary>
        /// 触控状态枚举
        /// </summary>
        public enum StylusStatus
        {
            /// <summary>
            /// 按下状态
            /// </summary>
            Down = 0,
            /// <summary>
            /// 移动状态
            /// </summary>
            Move,
            /// <summary>
            /// 提起状态
            /// </summary>
            Up,
            /// <summary>
            /// 释放状态
            /// </summary>
            Release
        }
    }
}
