/*
 * Proxy for the AtypePrintSelectService path. On top of the FAManageServiceProxy calls, it fetches
 * an IHashObject by a cMode string, by no argument, or by an Int32 year. GetATypeData is offered
 * only with a callback. The other two operations also have a blocking overload that returns the
 * same IHashObject.
 */
using System;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    public class AtypePrintSelectServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.FAManageServiceProxy
    {
		public AtypePrintSelectServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.AtypePrintSelectService.ajax")
		{
		}

		public void GetATypeData(String cMode, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("GetATypeData", new HashObject(new String[] { "cMode" }, new Object[] { cMode }), onSuccess, null);
		}

		public void GetYearData(WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// When an operation takes no arguments, an empty HashObject is sent rather than null.
			Invoke<IHashObject>("GetYearData", new HashObject(), onSuccess, null);
		}

		public IHashObject GetYearData()
		{
			return Invoke<IHashObject>("GetYearData", new HashObject());
		}

		public void AccountYearDateEnds(Int32 Year, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("AccountYearDateEnds", new HashObject(new String[] { "Year" }, new Object[] { Year }), onSuccess, null);
		}

		public IHashObject AccountYearDateEnds(Int32 Year)
		{
			return Invoke<IHashObject>("AccountYearDateEnds", new HashObject(new String[] { "Year" }, new Object[] { Year }));
		}
	}
}
