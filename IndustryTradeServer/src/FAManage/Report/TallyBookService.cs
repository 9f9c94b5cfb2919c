/*
 * Prepares the tally book page: initialization puts a fixed summary flag string and the stored
 * voucher-type sort setting into the page parameters, then loads tally book data into the context;
 * the client can later reload data or change the sort setting.
 */
using System.Data;

namespace IndustryTradeServer.FAManage.Report
{
    public class TallyBookService : IndustryTradeServer.FAManage.Common.FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
            
            this.PageParams["is_SummFlat"] = "111111111111111111111111111111";
            this.Context["caption"] = string.Format("{0}年",ServerCommonLibrary.Common.CommonFunc.GetCurrentYear());
            // Config value with default 1, placed in PageParams before the load so the query
            // receives it.
            this.PageParams["SortVoucherType"] = ServerCommonLibrary.Common.ConfigCommon.GetConfig("SortVoucherType","1","TallyBook","ClientConfig");
            this.Context["dataSource"] = this.LoadTallyBook(this.PageParams );
            this.Context["SortVoucherType"] = this.PageParams.GetValue<string>("SortVoucherType") == "1" ;
        }

        [Galbenia.Web.Ajax.WebMethod]
        [Galbenia.Web.Ajax.NeedSyncProxy]
        public DataTable LoadTallyBook(Galbenia.Web.Script.HashObject param)
        {
            return ServerCommonLibrary.Proc.FinanceReportProc.TallyBook(param);
        }

        [Galbenia.Web.Ajax.WebMethod]
        [Galbenia.Web.Ajax.NeedSyncProxy]
        public void SetSortVoucherType(bool isSortVoucherType)
        {
            // Stored as 1 or 0, the same form read during initialization.
            ServerCommonLibrary.Common.ConfigCommon.SetConfig("SortVoucherType", isSortVoucherType ? "1" : "0", "TallyBook", "ClientConfig");
        }
    }
}
