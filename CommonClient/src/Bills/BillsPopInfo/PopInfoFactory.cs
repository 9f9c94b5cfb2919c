namespace CommonClient.Bills.BillsPopInfo
{
    /// <summary>
    /// 当信息完成加载后触发事件
    /// </summary>
    /// <param name="popInfo">信息数据</param>
    public delegate void PopInfoLoaded(string popInfo);
}
