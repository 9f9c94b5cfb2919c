namespace CommonClient.Bills.BillSelector
{
    /// <summary>
    /// 检查仓库权限
    /// </summary>
    public interface ICheckKRight
    {
        /// <summary>
        /// 检查仓库权限
        /// </summary>
        /// <param name="ktypeid">仓库标识</param>
        bool CheckKRight(string ktypeid);
    }
}
