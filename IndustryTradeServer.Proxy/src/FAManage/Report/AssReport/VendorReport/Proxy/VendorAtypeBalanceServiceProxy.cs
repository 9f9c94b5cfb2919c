/*
 * Binds an AssReportParentServiceProxy subclass to the VendorAtypeBalanceService path and adds
 * GetDataSource. It forwards a caller-built IHashObject under the key "param" and yields a
 * non-generic IList. The callback form returns void and delivers the list through onSuccess; the
 * blocking form returns it.
 */
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy;
using System.Collections;

namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy
{

	/// <summary>
	/// Interface Proxy class implementation.
	/// </summary>
	public class VendorAtypeBalanceServiceProxy : AssReportParentServiceProxy
	{
		public VendorAtypeBalanceServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.VendorReport.VendorAtypeBalanceService.ajax")
		{
		}
		
		#region GetDataSource
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetDataSource( IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess ) 
		{
			string service = "GetDataSource";
			string[] paramNames = new string[] { "param" };
			// param is stored as one value, not spread into separate keys, so whatever entries the
			// caller put in it are sent nested under "param".
			object[] paramValues = new object[] { param };
			this.Invoke<IList>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public IList GetDataSource( IHashObject param ) 
		{
			string service = "GetDataSource";
			string[] paramNames = new string[] { "param" };
			object[] paramValues = new object[] { param };
			return this.Invoke<IList>(service, new HashObject(paramNames, paramValues));
		}

		#endregion
	}
}
