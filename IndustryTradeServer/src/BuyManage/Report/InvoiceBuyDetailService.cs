/*
 * Backs a report page with two grids. Both are filled from the stored procedure
 * P_XIWA_InvoiceBuyDetail, with @SZTYPE set to 1 for the first grid and 2 for the second. Each
 * grid has two sources. One keeps the procedure's second result set for footer values. The Other
 * variant only names the footer columns. IsDBToPager decides which variant is stored for the
 * second grid, while the first grid comes through the overridden base hooks. All four sources send
 * the same filters from queryParams, plus the session user id. The second grid's footer adds three
 * quantity columns when the quantity footer setting is on.
 */
using System;
using CommonServer;
using ServerCommonLibrary.Proc;

using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using System.Data;
using ServerCommonLibrary.Common;
using CommonServer.Report;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 经营报表-购销情况表
    /// </summary>
    public class InvoiceBuyDetailService : DetailReportParentService
    {

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // The second grid is built after base.Initialize() from the same queryParams, so both
            // grids share one set of filters.
            base.Initialize();
            // When IsDBToPager is true, the stored source also carries footer totals. When it is
            // false, the Other variant is stored, which only names its footer columns.
            if (IsDBToPager())
            {
                Context["dataSource2"] = GetGridData2((HashObject)queryParams);
            }
            else
            {
                Context["dataSource2"] = GetGridData2Other((HashObject)queryParams);
            }
            
        }
        
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // First grid for the pager mode. GetGridDataByServerPager below returns its Other
            // counterpart with the same parameters.
            return new InvoiceBuyDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new InvoiceBuyDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// Marked as a web method, so the client can rebuild the second grid with new filters
        /// without running Initialize again.
        /// </summary>
        [WebMethod]
        public BaseReportPagerSource GetGridData2(HashObject queryParams)
        {
            return new InvoiceBuyDetailDataSource2(AppUtils.ConnectionString, queryParams);
        }

        [WebMethod]
        public BaseReportPagerSourceOther GetGridData2Other(HashObject queryParams)
        {
            return new InvoiceBuyDetailDataSource2Other(AppUtils.ConnectionString, queryParams);
        }
    }

    /// <summary>
    /// Paged source for the first grid. It keeps a second result set as doSumTable when the
    /// procedure returns one.
    /// </summary>
    [Serializable]
    public class InvoiceBuyDetailDataSource : BaseReportPagerSource
    {

        public InvoiceBuyDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // All four sources call the same procedure. The value 1 is used by this grid and its
            // Other variant, and 2 by the second grid's pair.
            dbHelper.AddParameter("@SZTYPE", 1);
            // Each filter is read from queryParams as a string and passed on as is.
            dbHelper.AddParameter("@SZSTYPEID", this.queryParams.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@SZETYPEID", this.queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@SZDTYPEID", this.queryParams.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@SZBEGINDATE", this.queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@SZENDDATE", this.queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@SZNUMBER", this.queryParams.GetValue<string>("BillNumber"));
            // The operator id comes from the session user, not from queryParams.
            dbHelper.AddParameter("@OPERATORID", CurrentUser.GetCurrentUserId());

            DataTable[] temp = dbHelper.ExecuteProcedureEx("P_XIWA_InvoiceBuyDetail");

            // With only one result set, doSumTable is left as it was.
            if (temp.Length > 1)
                doSumTable = temp[1];
            return temp[0];
        }

        /// <summary>
        /// 设置页脚对象
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Each footer column takes its value from the same-named key in GetSumData. This grid
            // shows six amount and user-defined columns with no quantities.
            IHashObject datas = GetSumData();
            items.Add("total1", datas["total1"]);
            items.Add("invoicetotal", datas["invoicetotal"]);
            items.Add("settletotal", datas["settletotal"]);
            items.Add("userdefined14", datas["userdefined14"]);
            items.Add("userdefined15", datas["userdefined15"]);
            items.Add("userdefined16", datas["userdefined16"]);
        }
    }

    /// <summary>
    /// Server-pager counterpart of InvoiceBuyDetailDataSource. Its procedure parameters match it,
    /// so switching modes does not change the rows.
    /// </summary>
    [Serializable]
    public class InvoiceBuyDetailDataSourceOther : BaseReportPagerSourceOther
    {

        public InvoiceBuyDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@SZTYPE", 1);
            dbHelper.AddParameter("@SZSTYPEID", this.queryParams.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@SZETYPEID", this.queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@SZDTYPEID", this.queryParams.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@SZBEGINDATE", this.queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@SZENDDATE", this.queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@SZNUMBER", this.queryParams.GetValue<string>("BillNumber"));
            dbHelper.AddParameter("@OPERATORID", CurrentUser.GetCurrentUserId());

            DataTable[] temp = dbHelper.ExecuteProcedureEx("P_XIWA_InvoiceBuyDetail");

            // Any second result set is ignored here.
            return temp[0];
        }

        /// <summary>
        /// 设置页脚对象
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // The same six footer columns as InvoiceBuyDetailDataSource, registered by name only.
            items.Add("total1");
            items.Add("invoicetotal");
            items.Add("settletotal");
            items.Add("userdefined14");
            items.Add("userdefined15");
            items.Add("userdefined16");
        }
    }

    [Serializable]
    public class InvoiceBuyDetailDataSource2 : BaseReportPagerSource
    {
        /// <summary>
        /// Read once in the constructor and kept on the serialized instance, so AddSummaryItems
        /// uses the setting as it was when the source was created.
        /// </summary>
        private bool ShowQtyFooter;

        public InvoiceBuyDetailDataSource2(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // 2 selects the second grid's result from the shared procedure. The filter parameters
            // that follow are the same as those for the first grid.
            dbHelper.AddParameter("@SZTYPE", 2);
            dbHelper.AddParameter("@SZSTYPEID", this.queryParams.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@SZETYPEID", this.queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@SZDTYPEID", this.queryParams.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@SZBEGINDATE", this.queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@SZENDDATE", this.queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@SZNUMBER", this.queryParams.GetValue<string>("BillNumber"));
            dbHelper.AddParameter("@OPERATORID", CurrentUser.GetCurrentUserId());

            DataTable[] temp = dbHelper.ExecuteProcedureEx("P_XIWA_InvoiceBuyDetail");

            // A second result set, when present, becomes doSumTable, matching the first grid's
            // source.
            if (temp.Length > 1)
                doSumTable = temp[1];
            return temp[0];
        }

        /// <summary>
        /// 设置页脚对象
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject datas = GetSumData();
            // Example: with ShowQtyFooter true the footer has nine columns (three quantity columns
            // plus six amount columns). With it false, it has the six amount columns only.
            if (ShowQtyFooter)
            {
                items.Add("qty", datas["qty"]);
                items.Add("invoiceqty", datas["invoiceqty"]);
                items.Add("uninvoiceqty", datas["uninvoiceqty"]);
            }
            items.Add("total1", datas["total1"]);
            items.Add("invoicetotal", datas["invoicetotal"]);
            items.Add("settletotal", datas["settletotal"]);
            items.Add("userdefined14", datas["userdefined14"]);
            items.Add("userdefined15", datas["userdefined15"]);
            items.Add("userdefined16", datas["userdefined16"]);
        }
    }

    [Serializable]
    public class InvoiceBuyDetailDataSource2Other : BaseReportPagerSourceOther
    {
        /// <summary>
        /// Captured in the constructor in the same way as in InvoiceBuyDetailDataSource2, so both
        /// modes follow one snapshot of the setting.
        /// </summary>
        private bool ShowQtyFooter;

        public InvoiceBuyDetailDataSource2Other(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Same parameters as InvoiceBuyDetailDataSource2.DoQuery, so both paging modes return
            // the same rows for the second grid.
            dbHelper.AddParameter("@SZTYPE", 2);
            dbHelper.AddParameter("@SZSTYPEID", this.queryParams.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@SZETYPEID", this.queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@SZDTYPEID", this.queryParams.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@SZBEGINDATE", this.queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@SZENDDATE", this.queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@SZNUMBER", this.queryParams.GetValue<string>("BillNumber"));
            dbHelper.AddParameter("@OPERATORID", CurrentUser.GetCurrentUserId());

            DataTable[] temp = dbHelper.ExecuteProcedureEx("P_XIWA_InvoiceBuyDetail");

            // Only the first table is returned, and no footer totals are kept.
            return temp[0];
        }

        /// <summary>
        /// 设置页脚对象
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Same conditional footer as InvoiceBuyDetailDataSource2, but with column names only
            // and no values.
            if (ShowQtyFooter)
            {
                items.Add("qty");
                items.Add("invoiceqty");
                items.Add("uninvoiceqty");
            }
            items.Add("total1");
            items.Add("invoicetotal");
            items.Add("settletotal");
            items.Add("userdefined14");
            items.Add("userdefined15");
            items.Add("userdefined16");
        }
    }

}
