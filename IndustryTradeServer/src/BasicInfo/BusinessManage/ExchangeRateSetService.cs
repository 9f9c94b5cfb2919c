/*
 * Backs a page for editing one foreign-currency exchange-rate record. Initialize takes the row
 * passed in by the caller, turns its numeric period into a display string and hands the row and
 * name to the page. UpdateRate sends the edited values to a stored-procedure wrapper in update
 * mode.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.Common;
using System;
using CommonServer.Selector;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    public class ExchangeRateSetService : PageService
    {
        OperatorForeignCurrency waibi = new OperatorForeignCurrency();

        public override void Initialize()
        {
            base.Initialize();
            var pageParams = base.PageParams.GetValue<Galbenia.Web.Script.IHashObject>("DataRow");
            // The period arrives as an int and is replaced in place by a formatted string, so the
            // page shows the readable form while UpdateRate later has to strip it back to digits.
            pageParams["period"] = ServerCommonLibrary.Common.MonthCommon.FormatSimplePeriod(pageParams.GetValue<int>("period"));
            Context["Data"] = pageParams;
            Context["Name"] = base.PageParams.GetValue<string>("Name");
        }
        [WebMethod]
        public bool UpdateRate(Galbenia.Web.Script.IHashObject pram)
        {
            // The "U" mode selects an update. Removing the month and year characters turns the
            // displayed period back into its digit form before it is passed on. The result is
            // whatever the procedure wrapper reports.
            return BaseInfoProc.P_CW_OperatWaiBiRate(new Object[]{
                "U",
                pram["typeid"],
                pram["foreignid"],
                pram["year"],
                pram.GetValue<String>("period").Replace("月", "").Replace("年", ""),
                pram.GetValue<String>("rate"),
                pram.GetValue<String>("tzrate"),
                0,
                ""
            });
        }
    }
}
