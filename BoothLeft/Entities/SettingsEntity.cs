using System;

namespace BoothLeft.Entities
{
    /// <summary>
    /// 系统设置实体类
    /// </summary>
    [Serializable]
    public class SettingsEntity
    {
        /// <summary>
        /// 保存位置
        /// </summary>
        public bool SaveType { get; set; }
        /// <summary>
        /// 用户格式化
        /// </summary>
        public bool FormatType { get; set; }
        /// <summary>
        /// 保存路径
        /// </summary>
        public string SavePaht { get; set; }
        /// <summary>
        /// 格式化值
        /// </summary>
        public string FormatValue { get; set; }
    }
}
