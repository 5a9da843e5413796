using CommonLib.Helpers;
using System;

namespace Services.Entity
{
    /// <summary>
    /// 应用程序上次关闭时设置
    /// </summary>
    [Serializable]
    public class LastSettingEntity
    {
        public LastSettingEntity()
        {
            // Every new instance starts with these defaults, so settings saved before a field
            // existed come back with that field's default value.
            this.SavePath = PathHelper.GetCurrentAlbumPath();
            this.SaveType = false;
            // The meaning of true and false here is not fixed by this class; it is read elsewhere
            // alongside OutPutFormat.
            this.FormatType = true;
            this.CustomPrefix = "";
            // Empty vid and pid mean no device has been remembered yet.
            this.DeviceVid = "";
            this.DevicePid = "";
            // Resolution is kept as text in width x height form, for example 1920x1080, so
            // consumers must parse it.
            this.Resolution = "1920x1080";
            // False selects 50 Hz, matching the note on FrequencyType.
            this.FrequencyType = false;
            this.EnablePTZ = true;
            // Zero selects mp4 and jpg; one selects mov and png.
            this.OutPutFormat = 0;
            this.EnableMic = true;
            // Zero selects Windows Media Video 9; one is H264 and two is FLV.
            this.CompressionType = 0;
            this.Language = "en-us";
            this.AutoHideBar = false;
        }

        /// <summary>
        /// 视频/图片保存目录
        /// </summary>
        public string SavePath { get; set; }

        /// <summary>
        /// false：每次保存视频；true：每天保存一个视频
        /// </summary>
        public bool SaveType { get; set; }

        /// <summary>
        /// 视频/图片格式
        /// </summary>
        public bool FormatType { get; set; }

        /// <summary>
        /// 视频/图片自定义前缀
        /// </summary>
        public string CustomPrefix { get; set; }

        /// <summary>
        /// 设备vid
        /// </summary>
        public string DeviceVid { get; set; }

        /// <summary>
        /// 设备pid
        /// </summary>
        public string DevicePid { get; set; }

        /// <summary>
        /// 分辨率
        /// </summary>
        public string Resolution { get; set; }

        /// <summary>
        /// false:50hz;true:60hz;
        /// </summary>
        public bool FrequencyType { get; set; }

        /// <summary>
        /// 启用360度旋转
        /// </summary>
        public bool EnablePTZ { get; set; }

        /// <summary>
        /// 录像或者拍照的输出视频/图片格式，0 mp4 jpg；1 QuickTime mov png
        /// </summary>
        public int OutPutFormat { get; set; }

        /// <summary>
        /// 是否启用麦克风
        /// </summary>
        public bool EnableMic { get; set; }

        /// <summary>
        /// 视频压缩格式 0：windows media video 9 ， 1：H264，2：FLV
        /// </summary>
        public int CompressionType { get; set; }

        /// <summary>
        /// 语言
        /// </summary>

        public string Language { get; set; }
        /// <summary>
        /// 图片采集是否自动隐藏标注文件栏
        /// </summary>
        public bool AutoHideBar { get; set; }
    }
}
