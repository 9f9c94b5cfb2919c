/*
 * Client proxy for the incoming-material inspection service. Each public method packs its
 * arguments into a HashObject under named keys and forwards them through the inherited Invoke,
 * using an operation name string. Every operation has two overloads: one passes the typed result
 * to an onSuccess callback, and the other returns it directly.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BuyManage.Bills.Proxy {
    /// <summary>
    /// 作用：来料检验单的业务服务代理类
    /// </summary>
    public class QualityTestTranServiceProxy : DetailReportParentServiceProxy {
        /// <summary>
        /// Every Invoke call in this class goes to the .ajax path passed to the base class here.
        /// </summary>
        public QualityTestTranServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.BuyManage.Bills.QualityTestTranService.ajax") {
        }

		/// <summary>
		/// 是否有修改报检单的权限
		/// </summary>
		/// <param name="functionno"></param>
		/// <param name="onSuccess"></param>
		public void GetBillBugLimit(int functionno, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// The callback receives the bool result; the blocking overload below sends the same
			// key and value.
			base.Invoke<bool>("GetBillBugLimit",new HashObject(new string[]{"functionno"},new object[]{functionno}),onSuccess);
		}

		/// <summary>
		/// 是否有修改报检单的权限
		/// </summary>
		/// <param name="functionno"></param>
		public bool GetBillBugLimit(int functionno)
		{
			return base.Invoke<bool>("GetBillBugLimit",new HashObject(new string[]{"functionno"},new object[]{functionno}));
		}

		/// <summary>
		/// 根据物料类型得到物料信息
		/// </summary>
		/// <param name="ptypeid">物料类型ID</param>
		public void GetBaseInfoByPtypeid(string ptypeid,WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// ptypeid is sent under the key "ptypeid", and the matching rows come back as an
			// untyped IList.
			base.Invoke<IList>("GetBaseInfoByPtypeid",new HashObject(new string[]{"ptypeid"},new object[]{ptypeid}),onSuccess);
		}

		/// <summary>
		/// 根据物料类型得到物料信息
		/// </summary>
		/// <param name="ptypeid">物料类型ID</param>
		/// <returns>物料信息</returns>
		public IList GetBaseInfoByPtypeid(string ptypeid)
		{
			return base.Invoke<IList>("GetBaseInfoByPtypeid",new HashObject(new string[]{"ptypeid"},new object[]{ptypeid}));
		}
    }
}
