/*
 * Produces the stock-distribution report with one column set per stock group; the group list comes
 * from P_Jxc_GroupStokName for the group id in Custom1. DoQuery turns the group count into a
 * column list passed to P_Xiwa_GoodsStockLay as StockQtyList. ExpandColumn builds one caption and
 * three data fields per group, and AddSummaryItems adds matching footers. All three number the
 * groups 1, 2, and so on by their row order in the group table, which each method fetches again.
 */
using System;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using System.Data;
using CommonServer.Report;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.XiWa;


namespace IndustryTradeServer.StockManage.Report
{
    /// <summary>
    /// 分仓库存分布statement
    /// </summary>
    [Serializable]
    public class StockDistributingDataSource : BaseReportPagerSource, IPagerDataColumnExpand
    {
        /// <summary>
        /// Read once in the constructor, so a change to the quantity-footer setting only affects
        /// sources created afterwards.
        /// </summary>
        private bool ShowQtyFooter;
        /// <summary>
        /// Group table stored by ExpandColumn. AddSummaryItems tests it to decide on the qtyall,
        /// qtyotherall and totalall footers; until ExpandColumn runs, it is the empty table from
        /// the constructor.
        /// </summary>
        private DataTable dt;
        #region 构造函数
        public StockDistributingDataSource(string value, HashObject queryParams) : base(value, queryParams)
        {
            this.ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            this.dt = new DataTable();
            this.queryParams = queryParams;            
        }
        #endregion

        private string GetStockList(int rowcount)
        {
            string result = "";
            // Example: rowcount 2 builds ";qty1;qtyother1;total1;qty2;qtyother2;total2". The
            // leading separator is then cut and ";qtyall;qtyotherall;totalall" is appended.
            // Rowcount 0 gives an empty string with no overall columns.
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
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Custom1 must hold an integer group id, or int.Parse throws. StockQtyList is written
            // into queryParams itself, so the procedure receives the column list along with the
            // user's parameters.
            int groupid = int.Parse(queryParams.GetValue<string>("Custom1"));
            DataTable dtgroup = GetGroups(groupid);
            int groupNum = dtgroup.Rows.Count;
            queryParams["StockQtyList"] = GetStockList(groupNum);
            DataTable[] tables = OperationReportProc.P_Xiwa_GoodsStockLay(dbHelper, queryParams);
            // A second result table, when present, is kept in doSumTable for the footers.
            if (tables.Length > 1)
                doSumTable = tables[1];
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
            // For group i (0-based), the fields are qty{i+1}, total{i+1} and qtyother{i+1},
            // matching the names GetStockList sent to the procedure. With two groups this gives
            // six data fields under two captions.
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
            HashObject summaryData = base.GetSumData();
            // qtyotherN is left out of the footer when Cost is the Lot mode. totalN is added for
            // every group regardless of the quantity switch.
            for (int i = 0; i < groupTable.Rows.Count; i++)
            {
                if (ShowQtyFooter)
                {
                    items.Add("qty" + (i + 1).ToString(), summaryData["qty" + (i + 1).ToString()]);
                    if (queryParams.GetValue<SystemCostMode>("Cost") != SystemCostMode.Lot)
                        items.Add("qtyother" + (i + 1).ToString(), summaryData["qtyother" + (i + 1).ToString()]);
                }                                   
                items.Add("total" + (i + 1).ToString(), summaryData["total" + (i + 1).ToString()]);
            }
            // Tests the field set by ExpandColumn, not groupTable, so the overall footers appear
            // only after ExpandColumn has loaded at least one group.
            if (dt.Rows.Count > 0)
            {
                if (ShowQtyFooter)
                {
                    items.Add("qtyall", summaryData["qtyall"]);
                    items.Add("qtyotherall", summaryData["qtyotherall"]);
                }                
                items.Add("totalall", summaryData["totalall"]);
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
            // 1059 is the same function number StockDistributingService assigns to functionno. The
            // empty string and the current user id are passed positionally to P_Jxc_GroupStokName.
            object[] paramts = new object[] { groupId, "", CurrentUser.GetCurrentUserId(), 1059 };
            return OperationReportProc.P_Jxc_GroupStokName(paramts);
        }
    }
}
