namespace Galbenia.XiWa.Script
{
    /// <summary>
    /// 自定义业务数据参数类。
    /// </summary>
    public sealed class XWBusinessDataParam
    {
        /// <summary>
        /// 取得或设置参数名称。
        /// </summary>
        public string ParamName { get; set; }
        /// <summary>
        /// 取得或设置参数类型。
        /// </summary>
        public XWBusinessDataParamKind Kind { get; set; }
        /// <summary>
        /// 取得或设置基础资料类型编号。
        /// </summary>
        public string TypeName { get; set; }
        /// <summary>
        /// 取得或设置显示名称。
        /// </summary>
        public string DisplayName { get; set; }
    }
}
