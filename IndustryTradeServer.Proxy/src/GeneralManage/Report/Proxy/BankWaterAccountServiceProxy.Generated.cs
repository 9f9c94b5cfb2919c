using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.GeneralManage.Report.Proxy
{
    /// <summary>
    /// [生成]银行日记账服务
    /// </summary>
    public class BankWaterAccountServiceProxy : RPBaseReportServiceProxy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BankWaterAccountServiceProxy"/> class. 
        /// </summary>
        public BankWaterAccountServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.Report.BankWaterAccountService.ajax")
        {
        }

        /// <summary>
        /// 行取消结算
        /// </summary>
        /// <param name="param"></param>
        /// <param name="onSuccess"></param>
		public void CancelCheck(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
			// The row is sent whole under the key "param", and nothing is returned apart from the
			// completion callback.
			base.Invoke("CancelCheck", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess, null);
		}

        /// <summary>
        /// 结算行修改
        /// </summary>
        /// <param name="rowData"></param>
        /// <param name="onSuccess"></param>
		public void UpdateCheck(IHashObject rowData, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
			// Unlike CancelCheck and DeleteCheck, this call returns the updated row as an
			// IHashObject.
			base.Invoke<IHashObject>("UpdateCheck", new HashObject(new string[] { "rowData" }, new object[] { rowData }), onSuccess, null);
		}

        /// <summary>
        /// 结算行删除
        /// </summary>
        /// <param name="rowData"></param>
        /// <param name="onSuccess"></param>
		public void DeleteCheck(IHashObject rowData, WebServiceSucceedEventHandler onSuccess)
        {
			base.Invoke("DeleteCheck", new HashObject(new string[] { "rowData" }, new object[] { rowData }), onSuccess, null);
		}

        /// <summary>
        /// 预算行的信息删除
        /// </summary>
        /// <param name="rowData"></param>
        /// <param name="onSuccess"></param>
		public void DeleteRowData(IHashObject rowData, WebServiceSucceedEventHandler onSuccess)
        {
			// DeleteRowData and DeleteCheck send the same "rowData" key to different server
			// methods, so the two names must not be swapped.
			base.Invoke("DeleteRowData", new HashObject(new string[] { "rowData" }, new object[] { rowData }), onSuccess, null);
		}

        /// <summary>
        /// 单据是否已经被删除
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="onSuccess"></param>
		public void VoucherIsExists(int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
			// Only the callback form takes the result asynchronously; the bool overload below
			// blocks.
			base.Invoke<bool>("VoucherIsExists", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
		}

        /// <summary>
        /// 单据是否已经被删除
        /// </summary>
        /// <param name="vchcode"></param>
		public bool VoucherIsExists(int vchcode)
        {
			return base.Invoke<bool>("VoucherIsExists", new HashObject(new string[] { "vchcode" }, new object[] { vchcode })); 
		}

        /// <summary>
        /// 获取单据期初
        /// </summary>
        /// <param name="param"></param>
        /// <param name="onSuccess"></param>
		public void GetRPBalance(IHashObject param, WebServiceSucceedEventHandler<double> onSuccess)
        {
			// The balance arrives as a double, so exact decimal amounts can be rounded.
			base.Invoke<double>("GetRPBalance", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess, null);
		}

        /// <summary>
        /// 检查是否进行月结
        /// </summary>
        /// <param name="onSuccess"></param>
		public void MonthCheck(WebServiceSucceedEventHandler<string> onSuccess)
        {
			// The month-end state comes back as a string rather than a bool.
			base.Invoke<string>("MonthCheck", new HashObject(), onSuccess, null);
		}
    }
}
