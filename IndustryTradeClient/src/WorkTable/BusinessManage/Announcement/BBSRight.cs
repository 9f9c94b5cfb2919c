namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    /// <summary>
    /// 用户论坛权限
    /// </summary>
    public enum BBSRight { 
        /// <summary>
        /// 无
        /// </summary>
        None,
        /// <summary>
        /// 发布
        /// </summary>
        Issue,
        /// <summary>
        /// 查看和回复
        /// </summary>
        ViewOrReply,
        /// <summary>
        /// 删除
        /// </summary>
        Delete, 
        /// <summary>
        /// 管理
        /// </summary>
        Manage ,
        /// <summary>
        /// 枚举结束
        /// </summary>
        BBSRightEnd }; 
}
