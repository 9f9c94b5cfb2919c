/*
 * Stock distribution report with one column group per warehouse in a chosen group. The warehouse
 * list comes from P_Jxc_GroupStokName, using the group id in Custom1 and the current user. The
 * query builds a field list from the warehouse count, passes it as StockQtyList, and then runs
 * P_Xiwa_GoodsStockLay. ExpandColumn and AddSummaryItems fetch the list again on each call, so
 * their position-based names qty{i+1}, total{i+1} and qtyother{i+1} line up with the query only if
 * the list is unchanged between calls. The two classes differ only in paging: the client-paged one
 * fills footer values, while the server-paged one just names the footer fields.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using System.Data;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Report
{
    [Serializable]
    public class StockDistributingListDataSource : BaseReportPagerSource, IPagerDataColumnExpand
    {
        /// <summary>
        /// Read once when the object is built and reused by AddSummaryItems.
        /// </summary>
        private bool ShowQtyFooter;
        /// <summary>
        /// Refilled by ExpandColumn; DoQuery and AddSummaryItems use their own locals with the same
        /// name.
        /// </summary>
        private DataTable dt;
        public StockDistributingListDataSource(string value, HashObject queryParams)
            :
            base(value, queryParams)
        {
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            dt = new DataTable();
            this.queryParams = queryParams;
        }

        /// <summary>
        /// Builds the field list for the procedure. A rowcount of 2 gives
        /// "qty1;qtyother1;total1;qty2;qtyother2;total2;qtyall;qtyotherall;totalall". A rowcount of
        /// 0 gives an empty string, with no totals.
        /// </summary>
        private string GetStockList(int rowcount)
        {
            string result = "";
            for (int i = 1; i <= rowcount; i++)
            {
                result = result + ";" + string.Format("qty{0};qtyother{0};total{0}", i);
            }
            if (result != "")
            {
                // Drops the leading ";" that the loop puts before the first entry.
                result = result.Substring(1);
                result = result + ";qtyall;qtyotherall;totalall";
            }
            return result;
        }

        protected override System.Data.DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // Custom1 must hold an integer group id, or int.Parse throws.
            int groupId = int.Parse(queryParams.GetValue<string>("Custom1"));
            DataTable dtStock = GetGroups(groupId);
            int rowcount = dtStock.Rows.Count;
            // The warehouse count decides how many column triples the procedure is asked for.
            queryParams["StockQtyList"] = GetStockList(rowcount);

            DataTable[] dts = OperationReportProc.P_Xiwa_GoodsStockLay(dbHelper, (HashObject)queryParams);
            if (dts.Length > 1)
                doSumTable = dts[1];

            // This local table shadows the dt field, and every return below hands back this same
            // table.
            DataTable dt = dts[0];
            if (dt.Rows.Count == 0)
                return dt;

            if (rowcount == 0)
                return dt;

            return dt;
        }

        public void ExpandColumn(Galbenia.Web.Script.ColumnExpandInfo info)
        {
            IHashObject param = queryParams;
            // The list is fetched again here rather than reused from DoQuery, and it is stored in
            // the field.
            dt = GetGroups(int.Parse(queryParams["Custom1"].ToString()));
            info.Name = "Group";
            info.Captions.Clear();
            info.DataFields.Clear();
            info.ReportFields.Clear();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                IHashObject row = dt.Rows[i] as IHashObject;
                // One caption per warehouse covers three data fields: qty, total and qtyother.
                info.Captions.Add(dt.Rows[i]["fullname"].ToString());
                info.DataFields.Add(string.Format("qty{0}", i + 1));
                info.DataFields.Add(string.Format("total{0}", i + 1));
                info.DataFields.Add(string.Format("qtyother{0}", i + 1));
            }
        }
        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            DataTable dt = GetGroups(int.Parse(queryParams["Custom1"].ToString()));
            IHashObject values = GetSumData();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (ShowQtyFooter)
                {
                    items.Add("qty" + (i + 1).ToString(), values["qty" + (i + 1).ToString()]);
                    // The qtyother footer for a warehouse is left out when the Cost parameter is
                    // SystemCostMode.仓库期初成本法.
                    if (queryParams.GetValue<SystemCostMode>("Cost") != SystemCostMode.仓库期初成本法)
                        items.Add("qtyother" + (i + 1).ToString(), values["qtyother" + (i + 1).ToString()]);
                }
                // The per-warehouse total footer is added even when the quantity footer is off.
                items.Add("total" + (i + 1).ToString(), values["total" + (i + 1).ToString()]);
            }
            if (ShowQtyFooter)
            {
                items.Add("qtyall", values["qtyall"]);
                items.Add("qtyotherall", values["qtyotherall"]);
            }
            // totalall is always added; qtyall and qtyotherall follow the quantity footer setting.
            items.Add("totalall", values["totalall"]);
        }
        private DataTable GetGroups(int groupId)
        {
            // The procedure takes positional arguments: the group id, an empty string, the current
            // user id, and then 1059.
            object[] paramArray = new object[4];
            int i = 0;
            paramArray[i++] = groupId;
            paramArray[i++] = "";
            paramArray[i++] = CurrentUser.GetCurrentUserId();
            paramArray[i++] = 1059;
            return OperationReportProc.P_Jxc_GroupStokName(paramArray);
        }
    }

    [Serializable]
    public class StockDistributingListDataSourceOther : BaseReportPagerSourceOther, IPagerDataColumnExpand
    {
        private bool ShowQtyFooter;
        private DataTable dt;
        public StockDistributingListDataSourceOther(string value, HashObject queryParams)
            :
            base(value, queryParams)
        {
            ShowQtyFooter = CommonFunc.IsShowQtyFooter();
            dt = new DataTable();
            this.queryParams = queryParams;
        }

        /// <summary>
        /// Same field list as in the client-paged source: one qty, qtyother and total triple per
        /// warehouse, followed by the three totals.
        /// </summary>
        private string GetStockList(int rowcount)
        {
            string result = "";
            for (int i = 1; i <= rowcount; i++)
            {
                result = result + ";" + string.Format("qty{0};qtyother{0};total{0}", i);
            }
            if (result != "")
            {
                result = result.Substring(1);
                result = result + ";qtyall;qtyotherall;totalall";
            }
            return result;
        }

        protected override System.Data.DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            int groupId = int.Parse(queryParams.GetValue<string>("Custom1"));
            DataTable dtStock = GetGroups(groupId);
            int rowcount = dtStock.Rows.Count;
            // The field list has to be set on queryParams before the procedure runs, because the
            // procedure reads it from there.
            queryParams["StockQtyList"] = GetStockList(rowcount);

            DataTable[] dts = OperationReportProc.P_Xiwa_GoodsStockLay(dbHelper, (HashObject)queryParams);
            // Only the main table is used here; no summary table is kept.
            DataTable dt = dts[0];
            if (dt.Rows.Count == 0)
                return dt;

            if (rowcount == 0)
                return dt;

            return dt;
        }

        public void ExpandColumn(Galbenia.Web.Script.ColumnExpandInfo info)
        {
            IHashObject param = queryParams;
            dt = GetGroups(int.Parse(queryParams["Custom1"].ToString()));
            info.Name = "Group";
            info.Captions.Clear();
            info.DataFields.Clear();
            info.ReportFields.Clear();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                IHashObject row = dt.Rows[i] as IHashObject;
                info.Captions.Add(dt.Rows[i]["fullname"].ToString());
                info.DataFields.Add(string.Format("qty{0}", i + 1));
                info.DataFields.Add(string.Format("total{0}", i + 1));
                info.DataFields.Add(string.Format("qtyother{0}", i + 1));
            }
        }
        /// <summary>
        /// Names the same footer fields as the client-paged source under the same conditions, but
        /// without values.
        /// </summary>
        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            DataTable dt = GetGroups(int.Parse(queryParams["Custom1"].ToString()));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (ShowQtyFooter)
                {
                    items.Add("qty" + (i + 1).ToString());
                    if (queryParams.GetValue<SystemCostMode>("Cost") != SystemCostMode.仓库期初成本法)
                        items.Add("qtyother" + (i + 1).ToString());
                }
                items.Add("total" + (i + 1).ToString());
            }
            if (ShowQtyFooter)
            {
                items.Add("qtyall");
                items.Add("qtyotherall");
            }
            items.Add("totalall");
        }
        private DataTable GetGroups(int groupId)
        {
            object[] paramArray = new object[4];
            int i = 0;
            paramArray[i++] = groupId;
            paramArray[i++] = "";
            paramArray[i++] = CurrentUser.GetCurrentUserId();
            paramArray[i++] = 1059;
            return OperationReportProc.P_Jxc_GroupStokName(paramArray);
        }
    }
}
