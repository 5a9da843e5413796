namespace CommonLib.Events.Enums
{
    /// <summary>
    /// Values are implicit from 0. Inserting a member shifts every later one, which matters
    /// wherever these are stored or compared as numbers.
    /// </summary>
    public enum AdjustmentEnum
    {
        /// <summary>
        /// 自動對焦以及自動白平衡
        /// </summary>
        Adaption,
        /// <summary>
        /// 畫面填滿
        /// </summary>
        FullScale,
        /// <summary>
        /// 調整Angle
        /// </summary>
        SetAngle,
        /// <summary>
        /// 鏡像
        /// </summary>
        Mirror,
        /// <summary>
        /// 翻轉
        /// </summary>
        Flip,
        /// <summary>
        /// 設定放大倍數
        /// </summary>
        SetZoom,
        /// <summary>
        /// 開啟調整選單
        /// </summary>
        Open,
        /// <summary>
        /// 關閉調整選單
        /// </summary>
        Close,
        /// <summary>
        /// 追加接收值(聯動,直接帶入)
        /// </summary>
        AddParameter,
        /// <summary>
        /// 同步Scale值
        /// </summary>
        SynchronizeScaleValue,
        /// <summary>
        /// 設定預設參數
        /// </summary>
        DefaultParameter,
        Minimize,
        Loaded
    }
}
