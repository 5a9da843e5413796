/*
 * Lists the eraser modes; PointEraser is zero and so is the default.
 */
namespace CommonLib.Enums
{
    public enum EraserTypeEnum
    {
        PointEraser,
        LassoEraser,
        /// <summary>
        /// 清除全部
        /// </summary>
        ClearAll
    }
}
