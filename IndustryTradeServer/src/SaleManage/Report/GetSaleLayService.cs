/*
 * Builds a warehouse sales distribution report whose columns depend on a group list. The service
 * registers function number 1655 and its captions, and hands out one of two data sources: one for
 * in-memory paging and one for server paging. Each source fetches the groups through
 * P_Jxc_GroupStokName, using the Custom1 query value. It builds the column list qty1/total1 …
 * qtyN/totalN plus four fixed columns, and passes that list as QtyList to P_Bs_Xiwa_GetSaleLay.
 * ExpandColumn re-reads the same group list to caption the columns, so column N lines up with the
 * Nth group row only while both fetches return the same rows in the same order.
 */
using System;
using System.Data;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

using Galbenia.Web.Ajax;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.SaleManage.Report
{
    public class GetSaleLayService : GatherReportParentService
    {
        public override void Initialize()
        {
            // functionno is assigned before base.Initialize() so the value is already in place
            // while the base initialization runs.
            functionno = 1655;
            base.Initialize();
            base.Context["FormCaption"] = "仓库销售分布表";
            base.Context["ckNameCaption"] = "显示所有存货";
        }
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new KLayDataSource(AppUtils.ConnectionString,queryParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new KLayDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        #region 获取分组信息
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetGroups(int groupId)
        {
            // Takes the same four arguments (group id, empty string, current user id, 1655) as the
            // data sources' own GetGroups, so the client sees the same group list that the report
            // columns are built from.
            return OperationReportProc.P_Jxc_GroupStokName(new object[] { groupId, "", CurrentUser.GetCurrentUserId(), 1655 });
        }
        #endregion

        /// <summary>
        /// 获取当前会计期末日期
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public string CurrJxcPeriodToEndDate()
        {
            return CommonFunc.CurrJxcPeriodToEndDate();
        }

        /// <summary>
        /// 获取当前会计期初日期
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public string CurrJxcPeriodToBeginDate()
        {
            return CommonFunc.CurrJxcPeriodToStartDate();
        }
    }

    [Serializable]
    public class KLayDataSource : BaseReportPagerSource, IPagerDataColumnExpand
    {
        #region Constractors
        /// <summary>
        /// dt holds the group list last fetched by ExpandColumn. rowcout is the group count from
        /// the last DoQuery and drives AddSummaryItems.
        /// </summary>
        DataTable dt;
        int rowcout = 0;
        public KLayDataSource(string value,HashObject queryParams)
            : base(value,queryParams)
        {
            dt = new DataTable();
            this.queryParams = queryParams;
         }
        #endregion
        #region Query
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // int.Parse throws when Custom1 is not an integer, and ToString throws when the key
            // holds null, so the query needs a numeric Custom1.
            DataTable dt = GetGroups(int.Parse(queryParams["Custom1"].ToString()));
            rowcout = dt.Rows.Count;
            queryParams["QtyList"] = GetQtyList(rowcout);

            DataTable[] returnTables = OperationReportProc.P_Bs_Xiwa_GetSaleLay(dbHelper, queryParams);
            // When the procedure returns more than one table, the second is kept as doSumTable;
            // only the first becomes the grid data.
            if (returnTables.Length > 1)
                doSumTable = returnTables[1];
            return returnTables[0];
        }
        private DataTable GetGroups(int groupId)
        {
            return OperationReportProc.P_Jxc_GroupStokName(new object[] { groupId, "", CurrentUser.GetCurrentUserId(), 1655 });
        }
        #endregion
        /// <summary>
        /// Example: a rowcount of 2 builds
        /// ";qty1;total1;qty2;total2;total_current;qty_commission;total_commission;qty_current",
        /// and Substring(1) drops the leading semicolon. With 0 groups the result is just the four
        /// fixed names. Substring(1) always has something to drop, because the fixed suffix starts
        /// with ';'.
        /// </summary>
        private string GetQtyList(int rowcount)
        {
            string qtylist = "";
            for (int i = 1; i <= rowcount; i++)
            {
                qtylist += string.Format(";qty{0};total{0}", i);
            }
            qtylist += ";total_current;qty_commission;total_commission;qty_current";
           
            qtylist = qtylist.Substring(1);
            return qtylist;
        }
        /// <summary>
        /// Renames the input table to "Gather" (the input is changed as a side effect) and returns
        /// a copy holding only the rows where qty_current or total_current is non-zero.
        /// </summary>
        public DataTable ViewFilter(DataTable dt)
        {
            System.Data.DataTable resultTable = new System.Data.DataTable();
            System.Data.DataView dataview = new System.Data.DataView();

            dt.TableName = "Gather";//约定名
            dataview.Table = dt;
            dataview.AllowDelete = dataview.AllowEdit = dataview.AllowNew = true;

            dataview.RowFilter = "qty_current<>0 or total_current<>0";
            return dataview.ToTable();
        }
        #region 计算合计行
        /// <summary>
        /// The per-group totals are always added. The quantity entries are added only when
        /// IsShowQtyFooter is true. Values come from GetSumData, looked up by the same names used
        /// in QtyList.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject summaryData = GetSumData();
            bool isShowQty = CommonFunc.IsShowQtyFooter();
            // The loop index starts at 0, but the names use i + 1 to match the 1-based names from
            // GetQtyList. rowcout is 0 until DoQuery has run, so before that no per-group items
            // are added.
            for (int i = 0; i < rowcout; i++)
            {
                if (isShowQty)
                    items.Add(string.Format("qty{0}", i + 1), summaryData[string.Format("qty{0}", i + 1)]);
                items.Add(string.Format("total{0}", i + 1), summaryData[string.Format("total{0}", i + 1)]);
            }
            items.Add("total_current", summaryData["total_current"]);
            items.Add("total_commission", summaryData["total_commission"]);
            if (isShowQty)
            {
                items.Add("qty_commission", summaryData["qty_commission"]);
                items.Add("qty_current", summaryData["qty_current"]);
            }
        }
        #endregion

        #region IPagerDataColumnExpand 成员
        /// <summary>
        /// 扩展合并列标题。
        /// CalcColumnCaption=销售
        /// DataFields=qty,total,qty_current,total_current;strStockTtpeName1_qty,strStockTypeName1_total
        /// Captions=数量,金额,当前数量,当前金额;广州仓库1_数量,广州仓库_金额
        /// </summary>
        public void ExpandColumn(ColumnExpandInfo info)
        {
            IHashObject pp = queryParams;
            info.Name = "Group";
            // Each group row adds one caption, taken from fullname, and two data fields, qtyN and
            // totalN. So there are two fields per caption, in the same order as the columns named
            // in QtyList.
            dt = GetGroups(int.Parse(queryParams["Custom1"].ToString()));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                IHashObject groupoj = dt.Rows[i] as IHashObject;
                info.Captions.Add(string.Format("{0}", dt.Rows[i]["fullname"].ToString()));
                info.DataFields.Add(string.Format("qty{0}", i + 1));
                info.DataFields.Add(string.Format("total{0}", i + 1));
            }
        }
        #endregion
    }
    [Serializable]
    public class KLayDataSourceOther : BaseReportPagerSourceOther, IPagerDataColumnExpand
    {
        #region Constructors
        DataTable dt;
        int rowcout = 0;
        public KLayDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            dt = new DataTable();
            this.queryParams = queryParams;
        }
        #endregion

        #region 分页数据
        protected override System.Data.DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable dt = GetGroups(int.Parse(queryParams["Custom1"].ToString()));
            rowcout = dt.Rows.Count;
            queryParams["QtyList"] = GetQtyList(rowcout);
            // Any extra tables from the procedure are ignored here, unlike the in-memory source,
            // which keeps the second one.
            DataTable[] tables = OperationReportProc.P_Bs_Xiwa_GetSaleLay(dbHelper, queryParams);
            return tables[0];
        }
        private DataTable GetGroups(int groupId)
        {
            return OperationReportProc.P_Jxc_GroupStokName(new object[] { groupId, "", CurrentUser.GetCurrentUserId(), 1655 });
        }
        #endregion

        private string GetQtyList(int rowcount)
        {
            string qtylist = "";
            for (int i = 1; i <= rowcount; i++)
            {
                qtylist += string.Format(";qty{0};total{0}", i);
            }
            qtylist += ";total_current;qty_commission;total_commission;qty_current";

            qtylist = qtylist.Substring(1);
            return qtylist;
        }

        public DataTable ViewFilter(DataTable dt)
        {
            System.Data.DataTable resultTable = new System.Data.DataTable();
            System.Data.DataView dataview = new System.Data.DataView();

            dt.TableName = "Gather";//约定名
            dataview.Table = dt;
            dataview.AllowDelete = dataview.AllowEdit = dataview.AllowNew = true;

            dataview.RowFilter = "qty_current<>0 or total_current<>0";
            return dataview.ToTable();
        }

        #region 计算合计行
        /// <summary>
        /// Only column names are registered, with no values attached. The set follows the same
        /// rules as the in-memory source: per-group totals always, and quantities only when
        /// IsShowQtyFooter is true.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            bool isShowQty = CommonFunc.IsShowQtyFooter();
            for (int i = 0; i < rowcout; i++)
            {
                if (isShowQty)
                    items.Add(string.Format("qty{0}", i + 1));
                items.Add(string.Format("total{0}", i + 1));
            }
            items.Add("total_current");
            items.Add("total_commission");
            if (isShowQty)
            {
                items.Add("qty_commission");
                items.Add("qty_current");
            }
        }
        #endregion

        #region IPagerDataColumnExpand 成员
        /// <summary>
        /// 扩展合并列标题。
        /// CalcColumnCaption=销售
        /// DataFields=qty,total,qty_current,total_current;strStockTtpeName1_qty,strStockTypeName1_total
        /// Captions=数量,金额,当前数量,当前金额;广州仓库1_数量,广州仓库_金额
        /// </summary>
        public void ExpandColumn(ColumnExpandInfo info)
        {
            IHashObject pp = queryParams;
            info.Name = "Group";
            dt = GetGroups(int.Parse(queryParams["Custom1"].ToString()));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                IHashObject groupoj = dt.Rows[i] as IHashObject;
                info.Captions.Add(string.Format("{0}", dt.Rows[i]["fullname"].ToString()));
                info.DataFields.Add(string.Format("qty{0}", i + 1));
                info.DataFields.Add(string.Format("total{0}", i + 1));
            }
        }
        #endregion
    }
}
