/*
 * Calls the ImportVoucherService endpoint in three ways. GetMessage turns an int msgNo into a
 * string. ExecMerge sends an int mode plus five strings and gets an IHashObject. ReadDlyData
 * forwards a pageParams object and gets an IHashObject. Each operation comes as a callback
 * overload and a returning overload that send the same keys.
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Common.Proxy;
namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
	public class ImportVoucherServiceProxy : FAManageServiceProxy
	{
		public ImportVoucherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.ImportVoucherService.ajax")
		{
		}
		public void GetMessage(int msgNo, WebServiceSucceedEventHandler<string> onSuccess)
		{
			base.Invoke<string>("GetMessage", new HashObject
			{
				{
					"msgNo",
					msgNo
				}
			}, onSuccess, null);
		}
		public string GetMessage(int msgNo)
		{
			return base.Invoke<string>("GetMessage", new HashObject
			{
				{
					"msgNo",
					msgNo
				}
			});
		}
		public void ExecMerge(int mode, string strMode, string strVCode, string strVType, string makeBillDate, string strVOldCode, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// mode (int) and strMode (string) are sent as two separate keys; neither is derived
			// from the other here.
			base.Invoke<IHashObject>("ExecMerge", new HashObject
			{
				{
					"mode",
					mode
				},

				{
					"strMode",
					strMode
				},

				{
					"strVCode",
					strVCode
				},

				{
					"strVType",
					strVType
				},

				{
					"makeBillDate",
					makeBillDate
				},

				{
					"strVOldCode",
					strVOldCode
				}
			}, onSuccess, null);
		}
		public IHashObject ExecMerge(int mode, string strMode, string strVCode, string strVType, string makeBillDate, string strVOldCode)
		{
			return base.Invoke<IHashObject>("ExecMerge", new HashObject
			{
				{
					"mode",
					mode
				},

				{
					"strMode",
					strMode
				},

				{
					"strVCode",
					strVCode
				},

				{
					"strVType",
					strVType
				},

				{
					"makeBillDate",
					makeBillDate
				},

				{
					"strVOldCode",
					strVOldCode
				}
			});
		}
		public void ReadDlyData(IHashObject pageParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// pageParams is nested whole as one value under its key rather than spread into
			// separate keys.
			base.Invoke<IHashObject>("ReadDlyData", new HashObject
			{
				{
					"pageParams",
					pageParams
				}
			}, onSuccess, null);
		}
		public IHashObject ReadDlyData(IHashObject pageParams)
		{
			return base.Invoke<IHashObject>("ReadDlyData", new HashObject
			{
				{
					"pageParams",
					pageParams
				}
			});
		}
	}
}
