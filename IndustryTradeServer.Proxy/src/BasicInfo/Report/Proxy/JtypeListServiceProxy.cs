/*
 * Binds a BaseListServiceProxy subclass to the JtypeListService path and offers GetJtypeList in
 * two forms. One returns nothing and hands the IHashObject result to onSuccess; the other returns
 * it directly. Both build a HashObject from matching name and value arrays and pass it, with the
 * service name, to the inherited Invoke.
 */
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;
using IndustryTradeServer.BasicInfo.Report.Proxy;

namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
	/// <summary>
	/// Interface Proxy class implementation.
	/// </summary>
	public class JtypeListServiceProxy : BaseListServiceProxy
	{
		public JtypeListServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.JtypeListService.ajax")
		{
		}
		
		#region GetJtypeList
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void GetJtypeList( string jtypeid, WebServiceSucceedEventHandler<IHashObject> onSuccess ) 
		{
			string service = "GetJtypeList";
			string[] paramNames = new string[] { "jtypeid" };
			// The value is sent under the key "jtypeid". Invoke receives that string, not the C#
			// parameter name.
			object[] paramValues = new object[] { jtypeid };
			this.Invoke<IHashObject>(service, new HashObject(paramNames, paramValues), onSuccess, null);
		}

		/// <summary>
		/// Synchronously
		/// </summary>
		public IHashObject GetJtypeList( string jtypeid ) 
		{
			string service = "GetJtypeList";
			string[] paramNames = new string[] { "jtypeid" };
			object[] paramValues = new object[] { jtypeid };
			return this.Invoke<IHashObject>(service, new HashObject(paramNames, paramValues));
		}

		#endregion
	}
}
