/*
 * Answers account-type and period questions from the FACommonService endpoint. It returns a full
 * path for an atypeId, tells whether an atypeId exists, tells whether a period is checked out, and
 * returns the list from GetAtypeClass. Each query has a callback overload and an overload that
 * returns the value, and both are built from the same keys.
 */
using Carpa.Collections;
using Carpa.Net;
using System.Collections;
namespace IndustryTradeServer.FAManage.Common.Proxy
{
	public class FACommonServiceProxy : PageServiceProxy
	{
		public FACommonServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Common.FACommonService.ajax")
		{
		}
		public void GetATypeFullPath(string atypeId, string sign, WebServiceSucceedEventHandler<string> onSuccess)
		{
			// sign is sent as a string alongside atypeId; this proxy does not interpret it.
			base.Invoke<string>("GetATypeFullPath", new HashObject
			{
				{
					"atypeId",
					atypeId
				},

				{
					"sign",
					sign
				}
			}, onSuccess, null);
		}
		public string GetATypeFullPath(string atypeId, string sign)
		{
			return base.Invoke<string>("GetATypeFullPath", new HashObject
			{
				{
					"atypeId",
					atypeId
				},

				{
					"sign",
					sign
				}
			});
		}
		public void ATypeIsExists(string atypeId, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			base.Invoke<bool>("ATypeIsExists", new HashObject
			{
				{
					"atypeId",
					atypeId
				}
			}, onSuccess, null);
		}
		public bool ATypeIsExists(string atypeId)
		{
			return base.Invoke<bool>("ATypeIsExists", new HashObject
			{
				{
					"atypeId",
					atypeId
				}
			});
		}
		public void CheckPeriodIsCheckOut(int period, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// period is an int sent unchanged; no range check is made here.
			base.Invoke<bool>("CheckPeriodIsCheckOut", new HashObject
			{
				{
					"period",
					period
				}
			}, onSuccess, null);
		}
		public bool CheckPeriodIsCheckOut(int period)
		{
			return base.Invoke<bool>("CheckPeriodIsCheckOut", new HashObject
			{
				{
					"period",
					period
				}
			});
		}
		public void GetAtypeClass(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// There are no arguments, so an empty HashObject is sent.
			base.Invoke<IList>("GetAtypeClass", new HashObject(), onSuccess, null);
		}
		public IList GetAtypeClass()
		{
			return base.Invoke<IList>("GetAtypeClass", new HashObject());
		}
	}
}
