namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    /// <summary>
    /// 公告（功能号3003）的明细权限号
    /// </summary>
    public enum EAnnouncement
    {
        /// <summary>
        /// 栏目管理（公告列表、栏目列表新增栏目时同样检查明细权限3）
        /// </summary>
        ShowType = 3
    }
}
