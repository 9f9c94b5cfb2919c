/*
 * Drives cashier operations on the CashierService endpoint. GetCashier queries an IList by a start
 * and end date and further filters. Cashier sends a mode string, a single vchCode and two strings,
 * and gets back an IHashObject. SetSortVoucherType sends one flag. Each operation has a callback
 * overload and an overload that returns the result to the caller, and both build the same
 * HashObject, so their keys must be kept identical when either one is edited.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Common.Proxy;
namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
	public class CashierServiceProxy : FAManageServiceProxy
	{
		public CashierServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.CashierService.ajax")
		{
		}
		public void GetCashier(string startDate, string endDate, int cashier, string summFlat, int ii_checkVoucherNo, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// The dates are sent as strings and are not parsed here, so their format is whatever
			// the caller supplies.
			base.Invoke<IList>("GetCashier", new HashObject
			{
				{
					"startDate",
					startDate
				},

				{
					"endDate",
					endDate
				},

				{
					"cashier",
					cashier
				},

				{
					"summFlat",
					summFlat
				},

				{
					"ii_checkVoucherNo",
					ii_checkVoucherNo
				}
			}, onSuccess, null);
		}
		public IList GetCashier(string startDate, string endDate, int cashier, string summFlat, int ii_checkVoucherNo)
		{
			return base.Invoke<IList>("GetCashier", new HashObject
			{
				{
					"startDate",
					startDate
				},

				{
					"endDate",
					endDate
				},

				{
					"cashier",
					cashier
				},

				{
					"summFlat",
					summFlat
				},

				{
					"ii_checkVoucherNo",
					ii_checkVoucherNo
				}
			});
		}
		public void Cashier(string mode, int vchCode, string szCashier, string szMessage, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// mode is passed through unchanged; this proxy does not check which mode values are
			// valid.
			base.Invoke<IHashObject>("Cashier", new HashObject
			{
				{
					"mode",
					mode
				},

				{
					"vchCode",
					vchCode
				},

				{
					"szCashier",
					szCashier
				},

				{
					"szMessage",
					szMessage
				}
			}, onSuccess, null);
		}
		public IHashObject Cashier(string mode, int vchCode, string szCashier, string szMessage)
		{
			return base.Invoke<IHashObject>("Cashier", new HashObject
			{
				{
					"mode",
					mode
				},

				{
					"vchCode",
					vchCode
				},

				{
					"szCashier",
					szCashier
				},

				{
					"szMessage",
					szMessage
				}
			});
		}
		public void SetSortVoucherType(bool isSortVoucherType, WebServiceSucceedEventHandler onSuccess)
		{
			// Uses the non-generic Invoke with a plain WebServiceSucceedEventHandler, so no typed
			// result reaches the callback.
			base.Invoke("SetSortVoucherType", new HashObject
			{
				{
					"isSortVoucherType",
					isSortVoucherType
				}
			}, onSuccess, null);
		}
		public void SetSortVoucherType(bool isSortVoucherType)
		{
			base.Invoke("SetSortVoucherType", new HashObject
			{
				{
					"isSortVoucherType",
					isSortVoucherType
				}
			});
		}
	}
}
