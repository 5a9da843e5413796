namespace CmRecord.Model
{
    /// <summary>
    /// 麦克风
    /// </summary>
    public class MicroPhone
    {
        /// <summary>
        /// 序列
        /// </summary>
        public int IndexKey { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
