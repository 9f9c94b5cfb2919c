using Galbenia.Web.Script;
using System.Data;

namespace ServerCommonLibrary.Bills
{
    /// <summary>
    /// 存储过程处理返回值
    /// </summary>
    public class DefaultProcReturnValue
    {
        /// <summary>
        /// 错误代码, 大于 0 为成功, 小于0 为失败
        /// </summary>
        public int retCode = 0;
        /// <summary>
        /// 错误消息
        /// </summary>
        public string errMessage = "";
        /// <summary>
        /// 返回哈希表
        /// </summary>
        public IHashObject retHashObject = new HashObject();
        /// <summary>
        /// 返回数据集
        /// </summary>
        public DataTable retDataTable = new DataTable();
    }
}
