/*
 * Serves the sales invoice statistics report, which shows two grids fed by one stored procedure,
 * P_XIWA_GetInvoiceSaleDetail. Each grid has a client-paged and a server-paged source. All four
 * sources bind the same CTypeId, ETypeId, DTypeId, date-range and bill-number filters plus the
 * current user's id, and they differ in @szType: 1 for the first grid and 2 for the second. After
 * base.Initialize, Initialize stores the second grid's source in Context["dataSource2"]. The
 * client-paged sources keep a second result table for footer values, while the server-paged ones
 * only name footer columns.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using CommonServer.Report;   
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Common=ServerCommonLibrary.Common;
namespace IndustryTradeServer.SaleManage.Report
{
    /// <summary>
    /// 本类主要用于处理本系统销售发票统计表
    /// </summary>
    public class InvoiceSaleDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();

            // When IsDBToPager() is true the second grid gets InvoiceSaleDetailDataSource2,
            // otherwise InvoiceSaleDetailDataSource2Other. queryParams is read after
            // base.Initialize returns, so the second grid uses whatever the base set there.
            if (IsDBToPager())
                this.Context["dataSource2"] = GetGridData2((HashObject)this.queryParams);
            else
                this.Context["dataSource2"] = GetGridData2Other((HashObject)this.queryParams);
        }

        /// <summary>
        /// Adds nothing to the base query parameters; the second grid is filtered by the same
        /// values as the first.
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
        }

        /// <summary>
        /// 取得表格数据,并赋值给DataSource
        /// </summary>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new InvoiceSaleDetailDataSource(Common.AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 基于服务器分页,得到数据集
        /// </summary>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new InvoiceSaleDetailDataSourceOther(Common.AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// Not an override: within this service only Initialize calls it, to build the second
        /// grid's source.
        /// </summary>
        public BaseReportPagerSource GetGridData2(HashObject queryParams)
        {
            return new InvoiceSaleDetailDataSource2(Common.AppUtils.ConnectionString, queryParams);
        }

        public BaseReportPagerSourceOther GetGridData2Other(HashObject queryParams)
        {
            return new InvoiceSaleDetailDataSource2Other(Common.AppUtils.ConnectionString, queryParams);
        }
    }

    /// <summary>
    /// 本类主要用于处理本系统销售发票统计表的数据
    /// </summary> 
    [Serializable]//这个一定要加
    public class InvoiceSaleDetailDataSource : BaseReportPagerSource
    {
        public InvoiceSaleDetailDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // @szType tells the procedure which result set to build: 1 here for the first grid, 2
            // in the two second-grid sources. A change to this parameter list has to be repeated
            // in all four sources, which bind the same names in the same order.
            dbHelper.AddParameter("@szType", 1);
            dbHelper.AddParameter("@szCTypeID", this.queryParams.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szETypeID", this.queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szDTypeID", this.queryParams.GetValue<string>("DTypeId"));

            dbHelper.AddParameter("@szBeginDate", this.queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", this.queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@szBillNumber", this.queryParams.GetValue<string>("BillNumber"));
            // The operator id comes from the logged-in user, so it is never taken from the
            // request's filter values.
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            // ExecuteProcedureEx returns every result table. dt[0] holds the grid rows, and a
            // second table, if present, is kept as doSumTable for the footer.
            DataTable[] dt = dbHelper.ExecuteProcedureEx("P_XIWA_GetInvoiceSaleDetail");
            if (dt.Length > 1)
                this.doSumTable = dt[1]; // 汇总数据表有数据表示需要显示表格的合计行

            return dt[0];
        }

        #region IXWDataSource 成员
        /// <summary>
        /// Footer values are read by column name from GetSumData. The first grid's footer includes
        /// totalzero, which the second grid's footer does not.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = GetSumData();

            items.Add("total1", sumData["total1"]);
            items.Add("total2", sumData["total2"]);
            items.Add("total3", sumData["total3"]);
            items.Add("totalzero", sumData["totalzero"]);

            items.Add("userdefined14", sumData["userdefined14"]);
            items.Add("userdefined15", sumData["userdefined15"]);
            items.Add("userdefined16", sumData["userdefined16"]);
        }
        #endregion
    }

    /// <summary>
    /// 本类主要用于处理本系统销售发票统计表的数据(服务器分页)
    /// </summary> 
    [Serializable]//这个一定要加
    public class InvoiceSaleDetailDataSourceOther : BaseReportPagerSourceOther
    {
        public InvoiceSaleDetailDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// Same parameters and procedure as InvoiceSaleDetailDataSource.DoQuery, but any second
        /// result table is dropped; this source's footer registers column names only.
        /// </summary>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@szType", 1);
            dbHelper.AddParameter("@szCTypeID", this.queryParams.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szETypeID", this.queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szDTypeID", this.queryParams.GetValue<string>("DTypeId"));

            dbHelper.AddParameter("@szBeginDate", this.queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", this.queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@szBillNumber", this.queryParams.GetValue<string>("BillNumber"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            DataTable[] dt = dbHelper.ExecuteProcedureEx("P_XIWA_GetInvoiceSaleDetail");

            return dt[0];
        }

        #region IXWDataSource 成员
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            items.Add("total1");
            items.Add("total2");
            items.Add("total3");
            items.Add("totalzero");

            items.Add("userdefined14");
            items.Add("userdefined15");
            items.Add("userdefined16");
        }
        #endregion
    }

    /// <summary>
    /// 本类主要用于处理本系统销售发票统计表的数据
    /// </summary> 
    [Serializable]//这个一定要加
    public class InvoiceSaleDetailDataSource2 : BaseReportPagerSource
    {
        /// <summary>
        /// Read once in the constructor, so AddSummaryItems uses the setting in effect when the
        /// source was built rather than when the footer is drawn.
        /// </summary>
        private bool ShowQtyFooter;

        public InvoiceSaleDetailDataSource2(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Type 2 selects the second grid's result set from the same procedure.
            dbHelper.AddParameter("@szType", 2);
            dbHelper.AddParameter("@szCTypeID", this.queryParams.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szETypeID", this.queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szDTypeID", this.queryParams.GetValue<string>("DTypeId"));

            dbHelper.AddParameter("@szBeginDate", this.queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", this.queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@szBillNumber", this.queryParams.GetValue<string>("BillNumber"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            DataTable[] dt = dbHelper.ExecuteProcedureEx("P_XIWA_GetInvoiceSaleDetail");
            if (dt.Length > 1)
                this.doSumTable = dt[1]; // 汇总数据表有数据表示需要显示表格的合计行

            return dt[0];
        }

        #region IXWDataSource 成员
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject sumData = GetSumData();

            // Quantity totals qty, invqty and uninvoiceqty appear only when the footer setting was
            // on; the amount and user-defined totals are added in every case. With the setting off
            // the footer has six items, and with it on nine.
            if (ShowQtyFooter)
            {
                items.Add("qty", sumData["qty"]);                
                items.Add("invqty", sumData["invqty"]);
                items.Add("uninvoiceqty", sumData["uninvoiceqty"]);
            }

            items.Add("total1", sumData["total1"]);
            items.Add("total2", sumData["total2"]);
            items.Add("total3", sumData["total3"]);

            items.Add("userdefined14", sumData["userdefined14"]);
            items.Add("userdefined15", sumData["userdefined15"]);
            items.Add("userdefined16", sumData["userdefined16"]);
        }
        #endregion
    }

    /// <summary>
    /// 本类主要用于处理本系统销售发票统计表的数据(服务器分页)
    /// </summary> 
    [Serializable]//这个一定要加
    public class InvoiceSaleDetailDataSource2Other : BaseReportPagerSourceOther
    {
        private bool ShowQtyFooter;

        public InvoiceSaleDetailDataSource2Other(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@szType", 2);
            dbHelper.AddParameter("@szCTypeID", this.queryParams.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szETypeID", this.queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szDTypeID", this.queryParams.GetValue<string>("DTypeId"));

            dbHelper.AddParameter("@szBeginDate", this.queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", this.queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@szBillNumber", this.queryParams.GetValue<string>("BillNumber"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            DataTable[] dt = dbHelper.ExecuteProcedureEx("P_XIWA_GetInvoiceSaleDetail");

            return dt[0];
        }

        #region IXWDataSource 成员
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Same rule as the client-paged second grid: the three quantity columns are named only
            // when ShowQtyFooter was true at construction.
            if (ShowQtyFooter)
            {
                items.Add("qty");
                items.Add("invqty");
                items.Add("uninvoiceqty");
            }

            items.Add("total1");
            items.Add("total2");
            items.Add("total3");

            items.Add("userdefined14");
            items.Add("userdefined15");
            items.Add("userdefined16");
        }
        #endregion
    }
}
