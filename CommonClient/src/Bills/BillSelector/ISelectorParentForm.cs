using Carpa.Collections;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillSelector
{
    /// <summary>
    /// 提供子窗体能对父Form访问的接口
    /// </summary>
    public interface ISelectorParentForm
    {
        /// <summary>
        /// 检查明细权限
        /// </summary>
        /// <param name="detail">明细权限</param>
        bool CheckDetailLimit(FuncDetailPowers detail);
        /// <summary>
        /// 增加一条序列号
        /// </summary>
        /// <param name="grid">序列号表格控件</param>
        /// <param name="rowData">当前商品列数据</param>
        /// <param name="sSerialNo">序列号</param>
        /// <param name="sSerialNoComment">序列号备注</param>
        void AddOneSerialNo(CMXWGrid grid, IHashObject rowData, string sSerialNo, string sSerialNoComment);
        /// <summary>
        /// 查找序列号是否已存在
        /// </summary>
        /// <param name="grid">序列号表格控件</param>
        /// <param name="guid">查找的行标识</param>
        /// <param name="sSerialNo">序列号</param>
        bool FindSameSerialNo(CMXWGrid grid, string guid, string sSerialNo);
        /// <summary>
        /// 刷新序列号表格数据
        /// </summary>
        /// <param name="grid">序列号表格控件</param>
        void RefreshSerialNoGrid(CMXWGrid grid);
    }
}
