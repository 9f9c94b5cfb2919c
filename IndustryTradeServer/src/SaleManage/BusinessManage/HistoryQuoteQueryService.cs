/*
 * Builds the historical quote query page. Initialize resolves the product full name from the
 * "ptypeid" page parameter for display. It also hands a pager data source the whole parameter set.
 * That source later runs the history quote procedure filtered by "ptypeid" and "btypeid".
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.SaleManage.BusinessManage
{
    /// <summary>
    /// 历史报价查询
    /// </summary>
    public class HistoryQuoteQueryService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["pFullName"] = GetPtypeFullName(PageParams.GetValue<string>("ptypeid", ""));
            Context["dataSource"] = new HistoryQuotePagerSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }

        private string GetPtypeFullName(string ptypeId)
        {
            // Looks up base info of kind "P". A missing record falls back to an empty hash, so the
            // method returns "" instead of throwing on null.
            IHashObject info = BaseInfoProc.GetBSBaseInfo("P", ptypeId);
            if (info == null)
                info = new HashObject();

            return info.GetValue<string>("fullname", "");
        }
    }

    [Serializable()]
    public class HistoryQuotePagerSource : XWDbPagerDataSource<HashObject>
    {
        public HistoryQuotePagerSource(string dbConnection, HashObject queryParams)
            : base(dbConnection)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A missing "ptypeid" or "btypeid" entry is passed to the procedure as an empty string
            // rather than null.
            return OperationReportProc.P_BS_Xiwa_HistoryQuote(queryParams.GetValue<string>("ptypeid", ""), queryParams.GetValue<string>("btypeid", ""));
        }

    }
}
