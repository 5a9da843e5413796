namespace VideoModel.Entity
{
    /// <summary>
    /// Kind of stamp action offered in the stamp options.
    /// </summary>
    public enum StampTypeEnum
    {
        /// <summary>
        /// 默认盖章
        /// </summary>
        DefaultStamp,
        /// <summary>
        /// 自定义盖章
        /// </summary>
        CustomStamp,
        /// <summary>
        /// 添加印章
        /// </summary>
        AddStamp
    }
}
