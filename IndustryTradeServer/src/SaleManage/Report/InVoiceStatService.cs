/*
 * Report service for the sales invoicing and collection analysis. Initialize sets the page title,
 * and SetQueryParams adds Filter = 0 after the base parameters are built. Both grid data sources
 * copy CTypeId into STypeId before calling P_Xiwa_InvoiceStat. The source from GetGridData also
 * keeps a second result table as its summary, while the server-paged source returns only the first
 * table.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report
{
    /// <summary>
    /// 销售开票回款分析
    /// </summary>
    public class InVoiceStatService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["Title"] = "销售开票回款分析";
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Set after base.SetQueryParams, so it overrides any Filter value the base put in
            // place.
            queryParams["Filter"] = 0;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new InVoiceStatDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new InVoiceStatDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 权限检查
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool GetLimit()
        {
            // Returns the result of permission check 1896 to the client as a bool instead of
            // raising an error.
            return CommonFunc.GetLimit(1896);
        }

    }

    [Serializable]
    public class InVoiceStatDataSource : BaseReportPagerSource
    {
        public InVoiceStatDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Overwrites STypeId with the CTypeId value on the shared queryParams object before
            // each query. Running it again gives the same result.
            queryParams["STypeId"] = queryParams.GetValue<string>("CTypeId");

            // The as cast gives null when queryParams is not a HashObject, and that null is what
            // the procedure wrapper receives.
            DataTable[] dts = OperationReportProc.P_Xiwa_InvoiceStat(dbHelper, queryParams as HashObject);

            // The second table, if present, becomes the footer summary. The first table is always
            // the grid rows.
            if (dts.Length > 1)
                doSumTable = dts[1];

            return dts[0];
        }
    }

    [Serializable]
    public class InVoiceStatDataSourceOther : BaseReportPagerSourceOther
    {
        public InVoiceStatDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Makes the same CTypeId-to-STypeId copy as the client-paged source, so both sources
            // send the procedure the same parameters.
            queryParams["STypeId"] = queryParams.GetValue<string>("CTypeId");

            DataTable[] dts = OperationReportProc.P_Xiwa_InvoiceStat(dbHelper, queryParams as HashObject);
            return dts[0];
        }
    }
}
