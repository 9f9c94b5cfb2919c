using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillSelector
{
    /// <summary>
    /// 选择基础资料界面回调
    /// </summary>
    public interface IAfterSelectBase
    {
        /// <summary>
        /// 选择基础资料界面回调
        /// </summary>
        /// <param name="basicType">基础资料类型</param>
        /// <param name="rowData">返回的资料数据</param>
        void AfterSelectBase(BasicType basicType, IHashObject rowData);
    }
}
