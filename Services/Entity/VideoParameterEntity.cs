namespace Services.Entity
{
    public class VideoParameterEntity
    {
        /// <summary>
        /// Which device these values apply to, as an index.
        /// </summary>
        public int DeviceIndex { get; set; }

        /// <summary>
        /// 表示用例的第几个参数，看用例定义，1-n，不同用例用法不一样
        /// </summary>
        public int Para1 { get; set; }

        /// <summary>
        /// video contrast/brightness/iso 视频拍摄对比度/亮度/镜头，可以任意传参默认为0就行了
        /// </summary>
        public int Para2 { get; set; }

        /// <summary>
        /// 设置阀值的最小值，预留不用设置
        /// </summary>
        public int Min { get; set; }

        /// <summary>
        /// 设置阀值的最大值，预留不用设置
        /// </summary>
        public int Max { get; set; }

        /// <summary>
        /// 设置阀值，预留不用设置
        /// </summary>
        public int Lvalue { get; set; }

        /// <summary>
        /// 设置阀值的默认值，预留不用设置
        /// </summary>
        public int Ldefault { get; set; } 

        /// <summary>
        /// 表示所设置或者获取到的阀值类型，具体请参考RunVideoFlagEnum，预留不用设置
        /// </summary>
        public int Flag { get; set; }
    }

}
