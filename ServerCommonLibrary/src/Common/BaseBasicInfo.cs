namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 基本资料基类: each kind of base info (Atype, ...) names the table that holds it.
    /// </summary>
    public class BaseBasicInfo
    {
        /// <summary>
        /// 获取当前资料的表格名称; a plain base info names no table.
        /// </summary>
        public virtual string GetTableName()
        {
            return string.Empty;
        }
    }
}
