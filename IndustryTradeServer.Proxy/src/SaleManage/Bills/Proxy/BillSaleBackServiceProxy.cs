using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.SaleManage.Bills.Proxy {
	/// <summary>
	/// 退货出库服务端代理类
	/// </summary>
	public class BillSaleBackServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy {
		/// <summary>
		/// 退货出库
		/// </summary>
		public BillSaleBackServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Bills.BillSaleBackService.ajax") {}
		/// <summary>
		/// 异步请求LoadSaleBill
		/// </summary>
		/// <param name='vchtype'>真实单据类型编号</param>
		/// <param name='dlyorders'>发货单编号串</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void LoadSaleBill(int vchtype, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			// The key strings must match the server method's parameter names exactly, since the
			// arguments travel as a name-to-value table rather than by position.
			base.Invoke<IHashObject>("LoadSaleBill", new HashObject(new string[]{"vchtype","dlyorders"}, new object[]{vchtype, dlyorders}), onSuccess, null);
		}
		/// <summary>
		/// 异步请求GetBtypeGatheringDate
		/// </summary>
		/// <param name='btypeId'>往来单位编号</param>
		/// <param name='billdate'>单据日期</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void GetBtypeGatheringDate(string btypeId, string billdate, WebServiceSucceedEventHandler<string> onSuccess) {
			// billdate is sent as a string, so its format is whatever the server parses; the
			// result also comes back as a string.
			base.Invoke<string>("GetBtypeGatheringDate", new HashObject(new string[]{"btypeId","billdate"}, new object[]{btypeId, billdate}), onSuccess, null);
		}
		/// <summary>
		/// 同步请求GetBtypeGatheringDate
		/// </summary>
		/// <param name='btypeId'>往来单位编号</param>
		/// <param name='billdate'>单据日期</param>
		public string GetBtypeGatheringDate(string btypeId, string billdate) {
			return base.Invoke<string>("GetBtypeGatheringDate", new HashObject(new string[]{"btypeId","billdate"}, new object[]{btypeId, billdate}));
		}
		/// <summary>
		/// 异步请求CompareVchFormat
		/// </summary>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void CompareVchFormat(WebServiceSucceedEventHandler<bool> onSuccess) {
			// An empty HashObject is still sent, because the invoke always expects a parameter
			// table, even for methods with no arguments.
			base.Invoke<bool>("CompareVchFormat", new HashObject(), onSuccess, null);
		}
		/// <summary>
		/// 同步请求CompareVchFormat
		/// </summary>
		public bool CompareVchFormat() {
			return base.Invoke<bool>("CompareVchFormat", new HashObject());
		}
		/// <summary>
		/// 异步请求LoadBuildData
		/// </summary>
		/// <param name='sourcevchvode'>源单编号</param>
		/// <param name='sourcevchtype'>源单类型</param>
		/// <param name='dvchtype'>单据类型</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			// The key "sourcevchvode" is spelled as the server parameter is; correcting it here
			// alone would leave the server without a value for it.
			base.Invoke<IHashObject>("LoadBuildData", new HashObject(new string[]{"sourcevchvode","sourcevchtype","dvchtype"}, new object[]{sourcevchvode, sourcevchtype, dvchtype}), onSuccess, null);
		}
		/// <summary>
		/// 异步请求LoadSaleInvoiceData
		/// </summary>
		/// <param name='sourcevchvode'>上次发货单编号</param>
		/// <param name='sourcevchtype'>上次单据类型</param>
		/// <param name='invoiceType'>发票类型(1 销售订货  2 销售发货  3 销售零售)</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void LoadSaleInvoiceData(int sourcevchvode, int sourcevchtype, int invoiceType, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			// invoiceType takes 1, 2 or 3 as listed above; the proxy passes any other int through
			// unchecked.
			base.Invoke<IHashObject>("LoadSaleInvoiceData", new HashObject(new string[]{"sourcevchvode","sourcevchtype","invoiceType"}, new object[]{sourcevchvode, sourcevchtype, invoiceType}), onSuccess, null);
		}
		/// <summary>
		/// 同步请求LoadSaleInvoiceData
		/// </summary>
		/// <param name='sourcevchvode'>上次发货单编号</param>
		/// <param name='sourcevchtype'>上次单据类型</param>
		/// <param name='invoiceType'>发票类型(1 销售订货  2 销售发货  3 销售零售)</param>
		public IHashObject LoadSaleInvoiceData(int sourcevchvode, int sourcevchtype, int invoiceType) {
			return base.Invoke<IHashObject>("LoadSaleInvoiceData", new HashObject(new string[]{"sourcevchvode","sourcevchtype","invoiceType"}, new object[]{sourcevchvode, sourcevchtype, invoiceType}));
		}
		/// <summary>
		/// 异步请求CheckBeforeInvoice
		/// </summary>
		/// <param name='vchtype'>单据类型</param>
		/// <param name='vchcode'>单据编号</param>
		/// <param name='mode'>mode为0时:删除单据,为1时:生成发票</param>
		/// <param name='onSuccess'>成功时的回调函数</param>
		public void CheckBeforeInvoice(int vchtype, int vchcode, int mode, WebServiceSucceedEventHandler onSuccess) {
			// mode 0 checks before deleting the bill and mode 1 before generating an invoice; this
			// handler takes no result, so a failed check can only come back through the failure
			// path, which is passed as null here.
			base.Invoke("CheckBeforeInvoice", new HashObject(new string[]{"vchtype","vchcode","mode"}, new object[]{vchtype, vchcode, mode}), onSuccess, null);
		}
		/// <summary>
		/// 同步请求CheckBeforeInvoice
		/// </summary>
		/// <param name='vchtype'>单据类型</param>
		/// <param name='vchcode'>单据编号</param>
		/// <param name='mode'>mode为0时:删除单据,为1时:生成发票</param>
		public void CheckBeforeInvoice(int vchtype, int vchcode, int mode) {
			// The synchronous form returns nothing, so a check that does not pass can only show up
			// as an exception thrown by the invoke.
			base.Invoke("CheckBeforeInvoice", new HashObject(new string[]{"vchtype","vchcode","mode"}, new object[]{vchtype, vchcode, mode}));
		}
	}
}
