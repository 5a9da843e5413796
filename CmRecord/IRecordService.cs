using System;
using System.Collections.Generic;


//DLL工程   生成DLL文件

namespace CmRecord
{
    /// <summary>
    /// 录屏服务
    /// </summary>
    public interface IRecordService
    {
        /// <summary>
        /// 开始录屏时调用
        /// </summary>
        bool StartRecording();

        /// <summary>
        /// 开始录制
        /// </summary>
        /// <param name="savePath">保存路径</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="quality">质量：0-51 值越小，质量越好</param>
        bool StartRecording(string savePath, int width, int height, int quality);

        //输入摄像头数据源
        bool InputFrame(IntPtr frame, int Width, int Height, int BitCount);

        //设置帧率
        bool SetFrameRate(int rate);

        //设置保存路径
        bool SetPath(string savePath);

        //设置强制输出分辨率
        bool SetResolution(int width, int height);

        //选择麦克风
        bool SetMicroPhone(int indexKey);

        //设置是否录制音频
        bool SetRecordAudio(bool isRecordAudio);

        //设置多录模式参数
        bool SetMultiRecordParam(int layoutMode, int[] offsetX, int[] offsetY, int[] width, int[] height);

        //录制停止返回值
        bool StopRecording();

        /// <summary>
        /// 开始屏幕录制
        /// </summary>
        /// <returns></returns>
        bool StartRecordingScreen();

        /// <summary>
        /// 屏幕录制
        /// </summary>
        /// <param name="savePath">保存路径</param>
        /// <param name="left">X</param>
        /// <param name="top">Y</param>
        /// <param name="right">X+Width</param>
        /// <param name="bottom">Y+Height</param>
        /// <param name="quality">质量：0-51 值越小，质量越好</param>
        /// <returns></returns>
        bool StartRecordingScreen(string savePath, int left, int top, int right, int bottom, int quality);

        /// <summary>
        /// 设置屏幕录制区大小
        /// </summary>
        /// <param name="left">X</param>
        /// <param name="top">Y</param>
        /// <param name="right">X+Width</param>
        /// <param name="bottom">Y+Height</param>
        /// <returns></returns>
        bool SetScreenPosition(int left, int top, int right, int bottom);

        /// <summary>
        /// 获取Mic
        /// </summary>
        /// <returns></returns>
        List<Model.MicroPhone> GetMicroPhone();
    }
}
