/*
 * Proxy for the PtypeBatchPrintService endpoint. GetGroupSetting and GetBillColumns fetch lists
 * for a vchtype, and the two footer flags take no arguments. CheckPrintPass and UpdatePrintCount
 * take a vchtype and vchcode pair. Every call has a callback form and a direct form.
 */
using System.Collections.Generic;
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

using CommonServer.PtypeBatchPrint;

namespace CommonServer.PtypeBatchPrint.Proxy
{
	/// <summary>
	/// The service is chosen only by the path string passed to the base constructor.
	/// </summary>
	public class PtypeBatchPrintServiceProxy : PageServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public PtypeBatchPrintServiceProxy()
			:base("CommonServer/CommonServer.PtypeBatchPrint.PtypeBatchPrintService.ajax")
		{
		}
		/// <summary>
		/// vchtype is sent as a boxed int under the key "vchtype". GetBillColumns builds an
		/// identical hash, so the same value feeds both lookups.
		/// </summary>
		public void GetGroupSetting(int vchtype, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			this.Invoke<IList>("GetGroupSetting", new HashObject(new string[]{"vchtype"},new object[]{vchtype}),onSuccess);
		}
		public IList GetGroupSetting(int vchtype)
		{
			return this.Invoke<IList>("GetGroupSetting", new HashObject(new string[]{"vchtype"},new object[]{vchtype}));
		}
		public void GetBillColumns(int vchtype, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			this.Invoke<IList>("GetBillColumns", new HashObject(new string[]{"vchtype"},new object[]{vchtype}),onSuccess);
		}
		public IList GetBillColumns(int vchtype)
		{
			return this.Invoke<IList>("GetBillColumns", new HashObject(new string[]{"vchtype"},new object[]{vchtype}));
		}
		/// <summary>
		/// No arguments, so an empty hash is sent; IsShowAssistantQtyFooter works the same way.
		/// </summary>
		public void IsShowQtyFooter(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("IsShowQtyFooter", new HashObject(),onSuccess);
		}
		public bool IsShowQtyFooter()
		{
			return this.Invoke<bool>("IsShowQtyFooter", new HashObject());
		}
		public void IsShowAssistantQtyFooter(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("IsShowAssistantQtyFooter", new HashObject(),onSuccess);
		}
		public bool IsShowAssistantQtyFooter()
		{
			return this.Invoke<bool>("IsShowAssistantQtyFooter", new HashObject());
		}
		public void CheckPrintPass(int vchtype, int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckPrintPass", new HashObject(new string[]{"vchtype","vchcode"},new object[]{vchtype,vchcode}),onSuccess);
		}
		public bool CheckPrintPass(int vchtype, int vchcode)
		{
			return this.Invoke<bool>("CheckPrintPass", new HashObject(new string[]{"vchtype","vchcode"},new object[]{vchtype,vchcode}));
		}
		/// <summary>
		/// Uses the non-generic Invoke and handler, so no typed result comes back; the direct
		/// overload below returns void for the same reason.
		/// </summary>
		public void UpdatePrintCount(int vchtype, int vchcode, WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("UpdatePrintCount", new HashObject(new string[]{"vchtype","vchcode"},new object[]{vchtype,vchcode}),onSuccess);
		}
		public void UpdatePrintCount(int vchtype, int vchcode)
		{
			this.Invoke("UpdatePrintCount", new HashObject(new string[]{"vchtype","vchcode"},new object[]{vchtype,vchcode}));
		}
	}
}
