/*
 * Server-pager counterpart of RPProcessDataSource. It always calls p_jxc_BillPayProcess with the
 * whole parameter hash, never a procName. It returns only the first table and declares total and
 * billtotal as summary columns.
 */
using System;
using System.Data;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
using ServerCommonLibrary;

namespace IndustryTradeServer.CAManage.Report
{
    [Serializable]
    public class RPProcessDataSourceOther : BaseReportPagerSourceOther
    {
        public RPProcessDataSourceOther(string value, Galbenia.Web.Script.HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            DataTable[] dts = OperationReportProc.p_jxc_BillPayProcess(dbHelper, queryParams as HashObject);
            return dts[0];
        }
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            //动态添加合计项目
            items.Add("total");
            items.Add("billtotal");
        }
    }
}
