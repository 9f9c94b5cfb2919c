/*
 * Serves the client commission summary report. SetQueryParams fixes cMode, lMode and CTypeId after
 * the base has set its parameters. The two grid methods pass those parameters to a client-paged or
 * a server-paged source, and both call P_XIWA_DaiXiaoBtypeHZ and return its first table. The
 * client-paged source fills five tax-total footer cells from the second result table when that
 * data is present and non-empty, while the server-paged source names the same five columns
 * unconditionally. GetLimit exposes CommonFunc.GetLimit(1691) to the page as a web method.
 */
using System;
using System.Data;
using System.Web;

using Galbenia.Web.Script;
using Galbenia.Web.Ajax;

using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report.Commission
{
    public class ClientCommissionGatherService : GatherReportParentService
    {
        #region 重写父类方法

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 设置查询参数
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();

            // These three values replace whatever base.SetQueryParams stored under the same keys,
            // because they are written after it.
            queryParams["cMode"] = "S";
            queryParams["lMode"] = "G";
            queryParams["CTypeId"] = "00000";
        }

        /// <summary>
        /// 重载基类获得表格模型的数据方法
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new ClientCommissionGatherDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 重载基类获得表格模型的数据方法
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new ClientCommissionGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        #endregion


        /// <summary>
        /// 检查是否有查看成本权限
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public bool GetLimit()
        {
            // Uses the same function number, 1691, as the cost check in the client commission
            // detail report.
            return CommonFunc.GetLimit(1691);
        }
    }
    [Serializable]
    public class ClientCommissionGatherDataSource : BaseReportPagerSource
    {
        public ClientCommissionGatherDataSource(string value, HashObject qureyParams) : 
            base(value, qureyParams)
        {
        }

        #region 重写父类方法

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_DaiXiaoBtypeHZ(dbHelper, this.queryParams);
            // Stored as the totals table only when the procedure returns it; otherwise doSumTable
            // keeps its prior value.
            if (tables.Length > 1)
                doSumTable = tables[1];
            return tables[0];
        }

        #endregion

        #region 加入合计

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            HashObject sumData = GetSumData();
            // With null totals data or zero entries, no footer items are added at all.
            if (sumData != null && sumData.Count > 0)
            {
                items.Add("qcsendtaxtotal", sumData["qcsendtaxtotal"]);
                items.Add("sendtaxtotal", sumData["sendtaxtotal"]);
                items.Add("jstaxtotal", sumData["jstaxtotal"]);
                items.Add("remaintaxtotal", sumData["remaintaxtotal"]);
                items.Add("backsendtaxtotal", sumData["backsendtaxtotal"]);
            }
        }
        #endregion
    }
    [Serializable]
    public class ClientCommissionGatherDataSourceOther : BaseReportPagerSourceOther
    {
        public ClientCommissionGatherDataSourceOther(string value, HashObject qureyParams) :
            base(value, qureyParams)
        {
        }
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] tables = OperationReportProc.P_XIWA_DaiXiaoBtypeHZ(dbHelper, (HashObject) this.queryParams);
            return tables[0];
        }

        #region 加入合计
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            // Names only, with no values and no emptiness check, so the server-paged footer always
            // lists all five columns.
            items.Add("qcsendtaxtotal");
            items.Add("sendtaxtotal");
            items.Add("jstaxtotal");
            items.Add("remaintaxtotal");
            items.Add("backsendtaxtotal");
        }
        #endregion
    }
}
