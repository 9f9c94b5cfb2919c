/*
 * Proxy for the GetFinanceVoucherService path with two operations: a voucher list over a date
 * range, and a Boolean selection check. Each operation has a callback overload and a blocking
 * overload built from identical argument maps. A change to any key or its order must therefore be
 * made in both overloads.
 */
using System;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    public class GetFinanceVoucherServiceProxy : PageServiceProxy
    {
		public GetFinanceVoucherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.GetFinanceVoucherService.ajax")
		{
		}

		/// <summary>
		/// Both dates travel as strings, and haveSelected travels as an Int32. All five values are
		/// forwarded unchanged, each paired with its key by array index.
		/// </summary>
		public void P_CW_GetVoucherList(Int32 modeNo, String beginDate, String endDate, Int32 haveSelected, Int32 vchcode, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			Invoke<System.Collections.IList>("P_CW_GetVoucherList", new HashObject(new String[] { "modeNo", "beginDate", "endDate", "haveSelected", "vchcode" }, new Object[] { modeNo, beginDate, endDate, haveSelected, vchcode }), onSuccess, null);
		}

		public System.Collections.IList P_CW_GetVoucherList(Int32 modeNo, String beginDate, String endDate, Int32 haveSelected, Int32 vchcode)
		{
			return Invoke<System.Collections.IList>("P_CW_GetVoucherList", new HashObject(new String[] { "modeNo", "beginDate", "endDate", "haveSelected", "vchcode" }, new Object[] { modeNo, beginDate, endDate, haveSelected, vchcode }));
		}

		/// <summary>
		/// The keys here are selectModeNo and currentVchCode. They are independent of the modeNo
		/// and vchcode keys used by the list call, so each must match its own remote parameter.
		/// </summary>
		public void CheckVoucherIsSelected(Int32 selectModeNo, Int32 currentVchCode, WebServiceSucceedEventHandler<Boolean> onSuccess)
		{
			Invoke<Boolean>("CheckVoucherIsSelected", new HashObject(new String[] { "selectModeNo", "currentVchCode" }, new Object[] { selectModeNo, currentVchCode }), onSuccess, null);
		}

		public Boolean CheckVoucherIsSelected(Int32 selectModeNo, Int32 currentVchCode)
		{
			return Invoke<Boolean>("CheckVoucherIsSelected", new HashObject(new String[] { "selectModeNo", "currentVchCode" }, new Object[] { selectModeNo, currentVchCode }));
		}
	}
}
