/*
 * Calls the remote commission rebate bill service at the path given to the base constructor. Each
 * method packs its arguments into a HashObject keyed by name, passes the operation name to the
 * inherited Invoke, and hands the resulting IHashObject to onSuccess.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.SaleManage.Bills.Proxy
{
    /// <summary>
    /// [生成]提成回扣单服务
    /// </summary>
    public class BillCommissionBackServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BillCommissionBackServiceProxy"/> class. 
        /// </summary>
        public BillCommissionBackServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Bills.BillCommissionBackService.ajax")
        {
        }

        /// <summary>
        /// 加载关联的销售单
        /// </summary>
        /// <param name="vchcode">单据内码</param>
        /// <param name="vchtype">单据类型</param>
        /// <param name="billtype">单据模块的视图类型</param>
        /// <param name="dlyorders">录入界面的发货单</param>
        /// <param name="onSuccess"></param>
		public void LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
			// The four key strings and the four values are matched by position, so their order in
			// the two arrays must stay aligned.
			base.Invoke<IHashObject>("LoadOtherBill", new HashObject(new string[] { "vchcode", "vchtype", "billtype", "dlyorders" }, new object[] { vchcode, vchtype, billtype, dlyorders }), onSuccess, null);
		}

		/// <summary>
		/// Takes the bill codes as one string rather than a single int code.
		/// </summary>
		public void LoadOtherBillData(string vchcodes, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
			base.Invoke<IHashObject>("LoadOtherBillData", new HashObject(new string[] { "vchcodes", "dlyorders" }, new object[] { vchcodes, dlyorders }), onSuccess, null);
		}

		public void LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
			// The key strings are sent exactly as written, so renaming a parameter does not change
			// the key unless the string is changed too.
			base.Invoke<IHashObject>("LoadBuildData", new HashObject(new string[] { "sourcevchvode", "sourcevchtype", "dvchtype" }, new object[] { sourcevchvode, sourcevchtype, dvchtype }), onSuccess, null);
		}
    }
}
