/*
 * Server-paged variant of the stock-distribution source. DoExQuery builds the same per-group
 * StockQtyList and returns only the first table of P_Xiwa_GoodsStockLay, ExpandColumn creates the
 * same grouped columns, and AddSummaryItems names the footer columns without passing values. Each
 * method fetches the group table anew and numbers groups by row order, so the column names line up
 * only while that order stays the same.
 */
using System;
using Galbenia.Web.Script;
using CommonServer.Report;
using System.Data;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;
using Galbenia.XiWa;

namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 分仓库存分布statement
    /// </summary>
    [Serializable]
    public class StockDistributingDataSourceOther : BaseReportPagerSourceOther, IPagerDataColumnExpand
    {
        /// <summary>
        /// Taken from the quantity-footer setting once, when the source is created.
        /// </summary>
        private bool ShowQtyFooter;
        /// <summary>
        /// Filled by ExpandColumn and tested by AddSummaryItems for the overall footers; it is
        /// empty until ExpandColumn runs.
        /// </summary>
        private DataTable dt;
        #region 构造函数
        public StockDistributingDataSourceOther(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.dt = new DataTable();
            this.queryParams = queryParams;            
        }
        #endregion

        private string GetStockList(int rowcount)
        {
            string result = "";
            // Example: rowcount 1 yields "qty1;qtyother1;total1;qtyall;qtyotherall;totalall" once
            // the leading ';' is removed. Rowcount 0 yields "" and no overall columns.
            for (int i = 1; i <= rowcount; i++)
            {
                result = string.Format("{0};qty{1};qtyother{1};total{1}", result, i);
            }
            if (result != "")
            {
                result = result.Substring(1);
                result += ";qtyall;qtyotherall;totalall";
            }
            return result;
        }

        /// <summary>
        /// 查询数据.
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // The group id in Custom1 decides the group list and, through its size, the per-group
            // column names placed in queryParams before the procedure runs. A non-numeric value
            // makes int.Parse throw.
            int groupid = int.Parse(queryParams.GetValue<string>("Custom1"));
            DataTable dtgroup = GetGroups(groupid);
            int groupNum = dtgroup.Rows.Count;
            queryParams["StockQtyList"] = GetStockList(groupNum);
            DataTable[] tables = OperationReportProc.P_Xiwa_GoodsStockLay(dbHelper, queryParams);
            // Any totals table the procedure returns is not kept by this source.
            DataTable dt = tables[0];
            if (dt.Rows.Count > 0)
            {
                return dt;
            }
            else if (groupNum == 0)
                return dt;
            else
                return dt;
        }


        /// <summary>
        /// 动态列处理
        /// </summary>
        /// <param name="info"></param>
        public void ExpandColumn(ColumnExpandInfo info)
        {
            this.dt = GetDt();
            info.Name = "Group";
            info.Captions.Clear();
            info.DataFields.Clear();
            info.ReportFields.Clear();
            // Each group adds one caption from its fullname and three fields in the order qty,
            // total, qtyother, numbered from 1 to match the StockQtyList names.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                info.Captions.Add(dt.Rows[i]["fullname"].ToString());
                info.DataFields.Add(string.Format("qty{0}", i + 1));
                info.DataFields.Add(string.Format("total{0}", i + 1));
                info.DataFields.Add(string.Format("qtyother{0}", i + 1));
            }
            
        }

        public override void AddSummaryItems(SummaryItemCollection items)
        {
            DataTable groupTable = GetDt();
            for (int i = 0; i < groupTable.Rows.Count; i++)
            {
                if (ShowQtyFooter)
                {
                    items.Add("qty" + (i + 1).ToString());
                    // Under the Lot cost mode the per-group qtyother footer is skipped; totalN is
                    // named for every group.
                    if (queryParams.GetValue<SystemCostMode>("Cost") != SystemCostMode.Lot)
                        items.Add("qtyother" + (i + 1).ToString());
                }                 
                items.Add("total" + (i + 1).ToString());
            }
            // Uses this.dt from ExpandColumn, so the overall footers depend on ExpandColumn having
            // found at least one group.
            if (dt.Rows.Count > 0)
            {
                if (ShowQtyFooter)
                {
                    items.Add("qtyall");
                    items.Add("qtyotherall");
                }                 
                items.Add("totalall");
            }
        }

        private DataTable GetDt()
        {
            DataTable dt = new DataTable();
            dt = GetGroups(int.Parse(queryParams["Custom1"].ToString()));
            return dt;
        }

        private DataTable GetGroups(int groupId)
        {
            // Same arguments as StockDistributingService.GetGroups, including function number
            // 1059.
            object[] paramts = new object[] { groupId, "", CurrentUser.GetCurrentUserId(), 1059 };
            return OperationReportProc.P_Jxc_GroupStokName(paramts);
        }
    }
}
