/*
 * Forwards two lookups to one .ajax service path. Each comes as a callback overload that passes
 * onSuccess to Invoke and a returning overload that hands back Invoke's int directly.
 */
using System;

using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Common.Proxy
{
	public class VoucherCommonServiceProxy:FAManageServiceProxy
	{
	   public VoucherCommonServiceProxy()
		   :base("IndustryTradeServer/IndustryTradeServer.FAManage.Common.VoucherCommonService.ajax")
		{
		}
			
	
		
		/// <summary>
		/// Five integers go out under the keys voucherType, voucherNo, mode, vchcode and period;
		/// both overloads must keep this order in step across the two arrays.
		/// </summary>
		public void GetVoucherOtherVchcode(System.Int32 voucherType,System.Int32 voucherNo,System.Int32 mode,
			System.Int32 vchcode,System.Int32 period, WebServiceSucceedEventHandler<System.Int32> onSuccess)
		{
			this.Invoke<System.Int32>("GetVoucherOtherVchcode",  new HashObject(
				new string[]{"voucherType","voucherNo","mode","vchcode","period"},
				new object[]{voucherType,voucherNo,mode,vchcode,period}
			)
				, onSuccess);
		}
		
		public System.Int32 GetVoucherOtherVchcode(System.Int32 voucherType,System.Int32 voucherNo,System.Int32 mode,
			System.Int32 vchcode,System.Int32 period)
		{
			return this.Invoke<System.Int32>("GetVoucherOtherVchcode",  new HashObject(
				new string[]{"voucherType","voucherNo","mode","vchcode","period"},
				new object[]{voucherType,voucherNo,mode,vchcode,period}
			)
				);
		}
		
		public void DateToPeriodDefCurr(String date, WebServiceSucceedEventHandler<System.Int32> onSuccess)
		{
			this.Invoke<System.Int32>("DateToPeriodDefCurr",  new HashObject(
				new string[]{"date"},
				new object[]{date}
			)
				, onSuccess);
		}
		
		/// <summary>
		/// The date travels as a string that is not parsed on this side, and the reply is read as
		/// an int.
		/// </summary>
		public System.Int32 DateToPeriodDefCurr(String date)
		{
			return this.Invoke<System.Int32>("DateToPeriodDefCurr",  new HashObject(
				new string[]{"date"},
				new object[]{date}
			)
				);
		}
		
	}
}
