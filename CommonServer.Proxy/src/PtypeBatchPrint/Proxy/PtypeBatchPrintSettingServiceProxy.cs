/*
 * Proxy for the PtypeBatchPrintSettingService endpoint. GetGridData returns an IList for a vchtype
 * through a callback only. SaveSetting sends a vchtype with an xml string and returns a bool
 * either through a callback or directly.
 */
using System.Collections.Generic;
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

using CommonServer.PtypeBatchPrint;

namespace CommonServer.PtypeBatchPrint.Proxy
{
	///<summary>
	///PtypeBatchPrintSettingService.ajax?method=GetGridData
	///</summary>
	public class PtypeBatchPrintSettingServiceProxy : PageServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public PtypeBatchPrintSettingServiceProxy()
			:base("CommonServer/CommonServer.PtypeBatchPrint.PtypeBatchPrintSettingService.ajax")
		{
		}
		public void GetGridData(int vchtype, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			this.Invoke<IList>("GetGridData", new HashObject(new string[]{"vchtype"},new object[]{vchtype}),onSuccess);
		}
		/// <summary>
		/// The xml string is sent as-is under the key "xml" alongside vchtype.
		/// </summary>
		public void SaveSetting(int vchtype, string xml, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("SaveSetting", new HashObject(new string[]{"vchtype","xml"},new object[]{vchtype,xml}),onSuccess);
		}
		public bool SaveSetting(int vchtype, string xml)
		{
			return this.Invoke<bool>("SaveSetting", new HashObject(new string[]{"vchtype","xml"},new object[]{vchtype,xml}));
		}
	}
}
