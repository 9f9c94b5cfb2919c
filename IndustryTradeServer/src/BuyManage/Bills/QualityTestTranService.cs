/*
 * Serves the quality test transaction report. The page service hands out one of two data sources,
 * and each runs the same stored procedure with the page's query parameters. The client-paged
 * source keeps the procedure's second table for its quantity footer. The server-paged source
 * returns only the first table and names the footer columns without values. Two web methods give
 * the page a permission check by function number and a goods detail lookup.
 */
using System;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;


using Global = ServerCommonLibrary.Common;
using CB = ServerCommonLibrary.Bills;

using CommonServer.Report;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BuyManage.Bills
{
    /// <summary>
    /// Quality test transaction report with a lookup for goods details.
    /// </summary>
    public class QualityTestTranService : DetailReportParentService
    {
        public override void Initialize()
        {

            base.Initialize();

        }

        /// <summary>
        /// Each call builds a new source from the parameters it is given, and nothing is cached on
        /// the service.
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new QualityTestTranDataSource(AppUtils.ConnectionString, queryParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new QualityTestTranDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// The function number is passed unchanged to CommonFunc.GetLimit, and its answer is
        /// returned as is.
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public bool GetBillBugLimit(int functionno)
        {
            return CommonFunc.GetLimit(functionno);
        }

        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetBaseInfoByPtypeid(string ptypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Custom fields are blanked unless their flag is 1 on the goods record.
                string sql = @"select UserCode, FullName, Unit1, [Standard], [Type], barcode, costmode, 
                                      CASE WHEN bCustom1 = 1 THEN Custom1 ELSE '' END AS custom1,
                                      CASE WHEN bCustom2 = 1 THEN Custom2 ELSE '' END AS custom2
                                      from ptype where typeid=@ptypeid";
                // A null id becomes an empty string, which matches no rows.
                dbHelper.AddParameter("@ptypeid", ptypeid ?? "");
                return dbHelper.ExecuteSQL(sql);
            }
        }
    }

    [Serializable]
    public class QualityTestTranDataSource : BaseReportPagerSource
    {
        public QualityTestTranDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Kept on the instance so DoQuery hands the same parameters to the stored procedure.
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // data[0] is read without a length check, so the procedure must return at least one
            // table.
            DataTable[] data = CB.BillProcFactory.p_Jxc_QualityTestTran(dbHelper, queryParams);

            // The second table, when present, holds quantity totals for the footer.
            if (data.Length > 1) doSumTable = data[1];
            return data[0];
        }

        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            IHashObject sumData = GetSumData();
            if (CommonFunc.IsShowQtyFooter())
            {
                // The sum data must carry qty and toqty keys for these footer cells to get values.
                items.Add("qty", sumData["qty"]);
                items.Add("toqty", sumData["toqty"]);
            }
        }
    }

    [Serializable]
    public class QualityTestTranDataSourceOther : BaseReportPagerSourceOther
    {
        public QualityTestTranDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // Any totals table from the procedure is ignored on this path.
            DataTable[] data = CB.BillProcFactory.p_Jxc_QualityTestTran(dbHelper, queryParams);

            return data[0];
        }

        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter())
            {
                // Only the column names are registered here, and no values are passed.
                items.Add("qty");
                items.Add("toqty");
            }
        }
    }
}
