namespace ServerCommonLibrary.PlugIn
{
    /// <summary>
    /// Starts in a failed state, so a result that is never filled in reads as a failed submission.
    /// </summary>
    public class PlugInRegisterResult
    {
        /// <summary>
        /// 操作结果代码
        /// </summary>
        public int retCode = -1;

        /// <summary>
        /// 提示消息
        /// </summary>
        public string retMsg = "注册信息提交失败，请检查网络。";
    }
}
