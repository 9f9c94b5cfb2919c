/*
 * Records a run of purchased cheque numbers. It checks the run against the MaxChequeNo system
 * limit, then saves each number in turn with P_CN_SaveCheck. It stops with an error at the first
 * duplicate.
 */
using System;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.GeneralManage.BusinessManage {
	/// <summary>
	///支票购入类 
	/// </summary>
	public class CheckBuyService : PageService {
		public override void Initialize() {
			base.Initialize();
		}

		[WebMethod()]
		public void CheckBuy(HashObject checkParams) {
			string startNo = checkParams.GetValue<string>("startNo");
			string endNo = checkParams.GetValue<string>("endNo");
			int len = endNo.Length;
			IHashObject rtn = ReceiveAndPayOutProc.P_Gbl_GetSysValueCW("MaxChequeNo");
			string number = rtn.GetValue<string>("@prm_Return");
			if (number == null || number.Trim() == "")
				number = "50";
			double days = endNo.ToDouble() - startNo.ToDouble();
			// Compares the difference between the two numbers, not the count. With a limit of 50,
			// 001 to 050 (difference 49) passes, but 001 to 051 (difference 50) is rejected.
			CommonFunc.CheckError(number.ToDouble() <= days, string.Format("一次购入支票数量不能大于{0}张，请重新输入购入支票号码段。", number));
			long sNo = startNo.ToInt64();
			while (endNo.ToInt64() >= sNo) {
				// Each number is padded to the length of endNo. For example, endNo "000120" and
				// sNo 99 give "000099".
				checkParams["startNo"] = sNo.ToString().PadLeft(len, '0');
				double res = ReceiveAndPayOutProc.P_CN_SaveCheck(checkParams);
				// A save result of 2 raises the duplicate error for that number and ends the loop.
				CommonFunc.CheckError(res == 2, string.Format("支票号【{0}】重复。", checkParams.GetValue<string>("startNo")));
				sNo++;
			}
		}
	}
}
