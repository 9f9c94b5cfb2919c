namespace IndustryTradeClient.WAManage.BusinessManage.Pay
{
    /// <summary>
    /// 科目选择框的方式（选择框的 PageParams["Mode"]，服务端 ASelector 把它作 P_CW_AtypeSelect 的 @prm_Mode；0 是常用科目，缺省 30）
    /// </summary>
    public enum SelectorType
    {
        /// <summary>
        /// 按当前级列出（按级添加下属时用）；not shown: 没有文件给出这个号，取 0（常用）与 30（缺省）之外的 1
        /// </summary>
        当前级 = 1
    }
}
