/*
 * Backs the cost settlement attachment report. Initialize first calls SetQueryParams, which picks
 * the lowest eligible voucher type as the default, the current period and mode V. It then builds
 * the grid source, the title, the period list with the current period's position, and the plugin
 * flag. Every grid source runs P_jxc_JZSYView with the voucher type, its name, the period and the
 * mode. GetGridData, GetGridData2 and GetGridDataByServerPager write kMode into the HashObject
 * they receive, so the caller's parameters change. The Other source is the variant meant for large
 * result sets.
 */
using System;
using System.Collections.Generic;
using CommonServer.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using ServerCommonLibrary.Common;
using System.Data;


namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 期间费用分摊
    /// </summary>
    public class CostSettleService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            SetQueryParams();
            // GetGridData2 stamps kMode P onto the shared queryParams, so later reads of that
            // collection see P.
            Context["dataSource1"] = GetGridData2((HashObject)queryParams);
            //单据的标题
            Context["title"] = queryParams.GetValue<string>("cMode") == "V" ? "结转成本附件" : "结账成本附件(按存货)";
            // 帐套期间数据
            List<string> periodData = MonthCommon.GetPeriodData(true);
            // The view gets the full list of periods to choose from.
            Context["periodData"] = periodData;
            // List.IndexOf returns -1 when the current period is not in the list.
            Context["index"] = periodData.IndexOf(MonthCommon.GetCurrentJxcPeriodSix());
            //是否安装了开账差异处理插件
            Context["hasInvoiceOpenAccountPlugin"] = CommonFunc.HasInvoiceOpenAcoountPlugin();
        }

        /// <summary>
        /// 设置查询参数
        /// </summary>
        protected override void SetQueryParams()
        {
            // The base defaults are set first, so the values below override any keys they share.
            base.SetQueryParams();
            DataTable vchtypes = GetVchtypes();
            // GetVchtypes orders by Vchtype, so row 0 is the smallest eligible type. With no rows,
            // the type falls back to 0 and the name to an empty string.
            if (vchtypes != null && vchtypes.Rows.Count > 0)
            {
                queryParams["Vchtype"] = AppUtils.ToInt32(vchtypes.Rows[0]["vchtype"]);
                queryParams["VchName"] = vchtypes.Rows[0]["vchname"].ToString();
            }
            else
            {
                queryParams["Vchtype"] = 0;
                queryParams["VchName"] = "";
            }
            // Period is later read back as an int for @szPeriod.
            queryParams["Period"] = CommonFunc.GetJxcPeriod1();
            // Because this runs in Initialize, the title check there always sees V on first load.
            queryParams["cMode"] = "V";
        }

        /// <summary>
        /// 得到单据数据
        /// </summary>
        /// <param name="queryParams">查询参数</param>
        /// <returns>单据数据</returns>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // This is the only source built with kMode V; GetGridData2 and the server-paged source
            // use P.
            queryParams["kMode"] = "V";
            return new CostSettleDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 得到单据数据
        /// </summary>
        /// <param name="queryParams">查询参数</param>
        /// <returns>单据数据</returns>
        public BaseReportPagerSource GetGridData2(HashObject queryParams)
        {
            queryParams["kMode"] = "P";
            return new CostSettleDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            queryParams["kMode"] = "P";
            return new CostSettleDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        /// <summary>
        /// 获得单据类型
        /// </summary>
        /// <returns>单据类型</returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetVchtypes()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Keeps leaf voucher types (Sonnum 0) that are positive, not deleted, of version e
                // or em, and whose parent type is in the listed set.
                string sql = @"Select Name as VchName, Vchtype, ParVchtype
                                From dbo.GetVchtype()
                                Where Vchtype > 0 and Sonnum = 0 and Version in ('e', 'em') and Deleted = 0 and Vchtype not in (210002, 210003)
                                   and ParVchtype in (11,45,16,141,9,21,25,30,26,172,173,174,176,182,183,184,189,196,212,213,214) {0}
                                Order By Vchtype";
                // Fills the {0} placeholder with a second filter that drops these codes by their
                // own Vchtype, even though they also appear among the allowed parent codes.
                string strIn = "";
                strIn += "182, 183, 184, 189, 196, 212, 213, 214";
                strIn += ", 172, 173, 174, 176";
                sql = string.Format(sql,
                    string.Format(" and Vchtype not in ({0})", strIn));
                return dbHelper.ExecuteSQL(sql);
            }
        }
    }


    /// <summary>
    /// 结转成本或分摊
    /// </summary>
    [Serializable]
    public class CostSettleDataSource : BaseReportPagerSource
    {
        /// <summary>
        /// The parameters are stored again in this class's field, which DoQuery reads.
        /// </summary>
        public CostSettleDataSource(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            // Each parameter is read with the type the procedure expects: Vchtype and Period as
            // int, VchName and cMode as string.
            dbHelper.AddParameter("@Vchtype", queryParams.GetValue<int>("Vchtype"));
            dbHelper.AddParameter("@VchName", queryParams.GetValue<string>("VchName"));
            dbHelper.AddParameter("@szPeriod", queryParams.GetValue<int>("Period"));
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
            // The procedure may return several result sets: the first holds the rows and an
            // optional second holds totals.
            System.Data.DataTable[] result = dbHelper.ExecuteProcedureEx("P_jxc_JZSYView ");

            // The second set is kept in doSumTable only when present; otherwise the field is left
            // as it was.
            if (result.Length > 1)
                this.doSumTable = result[1];

            return result[0];
        }

        /// <summary>
        /// The quantity footer appears only when the setting allows it; the total footer is always
        /// added, both filled from GetSumData.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject ihs = GetSumData();
            if (CommonFunc.IsShowQtyFooter()) //显示数量脚
                items.Add("qty", ihs["qty"]);
            items.Add("total", ihs["total"]);
        }
    }

    /// <summary>
    /// 结转成本或分摊 适用于一万条以上的数量
    /// </summary>
    [Serializable]
    public class CostSettleDataSourceOther : BaseReportPagerSourceOther
    {
        public CostSettleDataSourceOther(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// Runs the same procedure as CostSettleDataSource but keeps only the first result set.
        /// </summary>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@Vchtype", queryParams.GetValue<int>("Vchtype"));
            dbHelper.AddParameter("@VchName", queryParams.GetValue<string>("VchName"));
            dbHelper.AddParameter("@szPeriod", queryParams.GetValue<int>("Period"));
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
            DataTable[] result = dbHelper.ExecuteProcedureEx("P_jxc_JZSYView ");
            return result[0];
        }

        /// <summary>
        /// Unlike the paged source, this adds the footer column names without values.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            if (CommonFunc.IsShowQtyFooter()) //显示数量脚
                items.Add("qty");
            items.Add("total");
        }
    }
}
