/*
 * Contract for a drawing surface fed by raw stylus input: implementers handle down, move and up
 * input as StylusPlugIn callbacks deliver it, and release their resources in Dispose.
 */
using System.Windows.Input.StylusPlugIns;

namespace VideoModel.Interface
{
    public interface IDrawCanvas
    {
        void Dispose();
        /// <summary>
        /// Stylus触屏设备移动事件
        /// </summary>
        void OnMove(System.Windows.Input.StylusPlugIns.RawStylusInput rawStylusInput);
        /// <summary>
        /// Stylus触屏设备按下事件
        /// </summary>
        void OnDown(System.Windows.Input.StylusPlugIns.RawStylusInput rawStylusInput);
        /// <summary>
        /// Stylus触屏设备抬起事件
        /// </summary>            
        void OnUp(System.Windows.Input.StylusPlugIns.RawStylusInput rawStylusInput);
    }
}
