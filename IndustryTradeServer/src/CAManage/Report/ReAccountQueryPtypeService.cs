/*
 * Serves the receivables-settled-by-inventory query. Initialize places the form caption and the
 * query parameters in Context. Both grid methods build their sources from the page's PageParams
 * rather than from the argument they receive. Both sources run p_jxc_BillReAccountQueryPtye and
 * show its first table. The platform source also keeps the second table to fill the total,
 * alltotal and nototal footer values, while the external source only names those columns.
 */
using System;
using CommonServer.Report;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.CAManage.Report
{
	/// <summary>
	/// 应收按存货结算查询的服务类
	/// </summary>
	public class ReAccountQueryPtypeService : DetailReportParentService
    {
        #region 方法体 Initialize

        /// <summary>
        /// 初始化方法
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Set after base.Initialize, so these values are the ones left in Context.
            this.Context["FormCaption"] = "应收按存货结算查询";

            // 接口取列价格传参
            this.Context["queryParams"] = queryParams;
        }
        #endregion

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Uses this.PageParams, not the queryParams parameter.
            return new ReAccountQueryPtypeDataSource(AppUtils.ConnectionString, this.PageParams);
        }


        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ReAccountQueryPtypeDataSourceOther(AppUtils.ConnectionString, this.PageParams);
        }
    }
    /// <summary>
    /// 应收按存货结算查询的Pager数据源
    /// </summary>
    [Serializable]
    public class ReAccountQueryPtypeDataSource : BaseReportPagerSource
    {
        public ReAccountQueryPtypeDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {

            // 解决使用分页控件之后 不能展开
            bool isgroup = this.queryParams.GetValue<bool>("IsGroup");
            DataTable[] tables = ServerCommonLibrary.Proc.OperationReportProc.p_jxc_BillReAccountQueryPtye(dbHelper, this.queryParams);
            // A second result table, when present, becomes doSumTable for the footer; the first
            // table is the grid rows.
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject nObject = this.GetSumData();//获取合计数据
            items.Add("total", nObject["total"]);//数量
            items.Add("alltotal", nObject["alltotal"]);//客户累计回款额
            items.Add("nototal", nObject["nototal"]);//客户累计未回款金额
        }
    }
    /// <summary>
    /// 外挂分页的应收按存货结算查询的Pager数据源
    /// </summary>
    [Serializable]
    public class ReAccountQueryPtypeDataSourceOther : BaseReportPagerSourceOther
    {
        public ReAccountQueryPtypeDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // 解决使用分页控件之后 不能展开
            bool isgroup = this.queryParams.GetValue<bool>("IsGroup");
            // Only the first table is returned; totals are not read here.
            DataTable[] dt = ServerCommonLibrary.Proc.OperationReportProc.p_jxc_BillReAccountQueryPtye(dbHelper, this.queryParams);

            return dt[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Names only, with no values.
            items.Add("total");//数量
            items.Add("alltotal");//客户累计回款金额
            items.Add("nototal");//客户累计未回款金额           
        }
    }
  
}
