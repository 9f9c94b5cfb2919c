/*
 * Drives a client window for a stock-difference summary report. The form is loaded from a gaml
 * layout and the query condition is built by a report-condition helper. The action tracks whether
 * the query starts at the root goods id "00000", sends that flag to the server after the query is
 * confirmed, and after each refresh uses it to gate the previous-level button. Three detail
 * buttons each ask the service for a permission check. When the check passes, they build
 * parameters from the selected row and a shared date range, then open a detail page.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;
using CommonServer.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    public class GoodsStocksDiffAction : GatherReportParentAction<GoodsStocksDiffForm, GoodsStocksDiffServiceProxy>
    {
        /// <summary>
        /// True when the parent goods id is the root "00000", which means the whole goods tree is
        /// being queried rather than one branch.
        /// </summary>
        private bool _QueryAll;
        private bool QueryAll
        {
            get { return _QueryAll; }
            set { _QueryAll = value; }
        }

        /// <summary>
        /// The list-view flag is cleared before the base initializer runs. The tree field names are
        /// set after it, and then QueryAll is derived from the incoming parameters.
        /// </summary>
        public override void Initialize()
        {
            isShowListView = false;
            base.Initialize();
            //父节点ID名称
            parIdName = "PTypeId";
            typeidFieldName = "ptypeid";
            sonnumname = "sonnum";
            // A missing parent id defaults to "00000", so opening the report with no parent id
            // counts as a full query.
            QueryAll = queryParams.GetValue<string>(parIdName, "00000").Equals("00000");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.GoodsStocksDiffCondition();
        }

        protected override void AfterQueryConditonClick()
        {
            // An empty or missing parent id is rewritten to "00000" so the stored parameter and
            // QueryAll agree; for example, "" becomes "00000" and QueryAll becomes true.
            queryParams[parIdName] = string.IsNullOrEmpty(queryParams.GetValue<string>(parIdName)) ? "00000" : queryParams.GetValue<string>(parIdName);
            QueryAll = queryParams.GetValue<string>(parIdName, "00000").Equals("00000");
            // The flag is written into the query parameters before the base call, so it travels
            // with the query that call submits.
            queryParams["QueryAll"] = QueryAll;
            base.AfterQueryConditonClick();
        }

        internal void btnRefreshClick(object sender, EventArgs e)
        {
            // Refreshes the grid through its pager rather than issuing a new query.
            Form.grid.Pager.Refresh();
        }

        //获取明细表的开始时间
        private void GetDetailBeginDate(ref string sBeginDate, ref string sEndDate)
        {
            // The start comes from the server context and the end from the ToDate query parameter.
            sBeginDate = ServerContext["sBeginDate"].ToString();
            sEndDate = queryParams.GetValue<string>("ToDate");
            string sAccountBeginDate = ServerContext["AccountBeginDate"].ToString();
            string sAccountEndDate = ServerContext["AccountEndDate"].ToString();
            // When both account-period bounds are known, an end date outside the period collapses
            // the range to that single day. So does a start date later than the end date. In every
            // other case the range is left as read.
            if (!string.IsNullOrEmpty(sAccountBeginDate) && !string.IsNullOrEmpty(sAccountEndDate))
            {
                if (AppUtils.ToDateTime(sEndDate) < AppUtils.ToDateTime(sAccountBeginDate) || AppUtils.ToDateTime(sEndDate) > AppUtils.ToDateTime(sAccountEndDate))
                {
                    sBeginDate = sEndDate;
                }
                else if (AppUtils.ToDateTime(sBeginDate) > AppUtils.ToDateTime(sEndDate))
                {
                    sBeginDate = sEndDate;
                }
            }
            else
            {
                // Without an account period, the requested ToDate is discarded too, and both ends
                // become the current logon date.
                sBeginDate = GlobalStaticParams.CurrLogOnDate;
                sEndDate = GlobalStaticParams.CurrLogOnDate;
            }
        }
        internal void btnPaperDetailClick(object sender, EventArgs e)
        {            
            // Permission 1821 is checked asynchronously, and all the work below runs inside the
            // callback. CheckError receives the negated flag, so a missing right is reported
            // before any row is read.
            Service.HasLimit(1821, obj =>
            {
                bool result = obj.GetValue<bool>("hasLimit");
                UIUtils.CheckError(!result, "没有使用库存数量明细表的权限。");

                IHashObject gridRow = Form.grid.SelectedRowData;
                // No page opens when no row is selected, when the row has no goods id, or when it
                // is a grouping summary row.
                if (gridRow == null || string.IsNullOrEmpty(gridRow.GetValue<string>("ptypeid"))) return;
                if (CheckSelectRowDataIsGroupingSummaryRow(grid, gridRow)) return;
                 TBasicParams tBasicParams = new TBasicParams();
                tBasicParams.PTypeId = gridRow.GetValue<string>("ptypeid");
                tBasicParams.KTypeId = queryParams.GetValue<string>("KTypeId");
                tBasicParams.QueryParamStr = "";
                tBasicParams.ProDate = "";
                tBasicParams.BlockNo = "";
                // The begin and end dates are written by reference straight into the parameter
                // object, so they must be filled before the caption string below uses them.
                GetDetailBeginDate(ref tBasicParams.BeginDate, ref tBasicParams.EndDate);
                // The caption gets the goods full name unless the row is the root id. It gets the
                // warehouse full name unless the warehouse id is the root id or empty.
                if (gridRow.GetValue<string>("ptypeid") != "00000")
                    tBasicParams.QueryParamStr = tBasicParams.QueryParamStr + "存    货：" + LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", gridRow.GetValue<string>("ptypeid"));
                if (queryParams.GetValue<string>("KTypeId") != "00000" && queryParams.GetValue<string>("KTypeId") != "")
                    tBasicParams.QueryParamStr = tBasicParams.QueryParamStr + " 仓    库：" + LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId"));
                // The date range goes first, giving for example "begin--end 存    货：name 仓
                // 库：name".
                tBasicParams.QueryParamStr = tBasicParams.BeginDate + "--" + tBasicParams.EndDate + " " + tBasicParams.QueryParamStr;
                var queryParam = tBasicParams.ToHash();
                // These keys are added after ToHash, so they exist only in the hash sent to the
                // quantity detail page and not on the parameter object.
                queryParam["cMode"] = 4;
                queryParam["GoodsNo"] = 0;
                queryParam["SelectIndex"] = "1";
                // The detail-limit value from the permission reply is passed on, or an empty
                // string if the reply has none.
                queryParam["powerdetail"] = obj.GetValue<string>("detailLimit", "");
                PageManager.ShowPage(string.Format("{0}/StockManage/Report/StockQtyDetail.gaml", "IndustryTrade"), queryParam);
            });
        }
        internal void btnFactDetailClick(object sender, EventArgs e)
        {
            // Uses the same flow under permission 2135. It adds Comment "0" and Checked 1 and
            // opens the fact detail page without extra hash keys.
            Service.HasLimit(2135, obj =>
            {
                bool result = obj.GetValue<bool>("hasLimit");
                UIUtils.CheckError(!result, "没有使用仓库账面对账明细表的权限。");

                IHashObject gridRow = Form.grid.SelectedRowData;
                if (gridRow == null || string.IsNullOrEmpty(gridRow.GetValue<string>("ptypeid"))) return;
                if (CheckSelectRowDataIsGroupingSummaryRow(grid, gridRow)) return;
                TBasicParams tBasicParams = new TBasicParams();
                tBasicParams.PTypeId = gridRow.GetValue<string>("ptypeid");
                tBasicParams.KTypeId = queryParams.GetValue<string>("KTypeId");
                tBasicParams.Comment = "0";
                tBasicParams.Checked = 1;
                tBasicParams.BlockNo = "";
                tBasicParams.QueryParamStr = "";
                GetDetailBeginDate(ref tBasicParams.BeginDate, ref tBasicParams.EndDate);
                if (gridRow.GetValue<string>("ptypeid") != "00000")
                    tBasicParams.QueryParamStr = tBasicParams.QueryParamStr + "存    货：" + LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", gridRow.GetValue<string>("ptypeid"));
                if (queryParams.GetValue<string>("KTypeId") != "00000" && queryParams.GetValue<string>("KTypeId") != "")
                    tBasicParams.QueryParamStr = tBasicParams.QueryParamStr + " 仓    库：" + LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId"));
                tBasicParams.QueryParamStr = tBasicParams.BeginDate + "--" + tBasicParams.EndDate + " " + tBasicParams.QueryParamStr;
                var queryParam = tBasicParams.ToHash();
                queryParam["powerdetail"] = obj.GetValue<string>("detailLimit", "");
                PageManager.ShowPage(string.Format("{0}/StockManage/Report/GoodsStockFactDetail.gaml", "IndustryTrade"), queryParam);
            });
        }
        internal void btnStockDetailClick(object sender, EventArgs e)
        {
             // Uses the same flow under permission 1991. Here SelectIndex is set on the parameter
             // object itself, and Comment is left empty.
             Service.HasLimit(1991, obj =>
            {
                bool result = obj.GetValue<bool>("hasLimit");
                UIUtils.CheckError(!result, "没有使用仓库明细表的权限。");

                IHashObject gridRow = Form.grid.SelectedRowData;
                if (gridRow == null || string.IsNullOrEmpty(gridRow.GetValue<string>("ptypeid"))) return;
                if (CheckSelectRowDataIsGroupingSummaryRow(grid, gridRow)) return;
                TBasicParams tBasicParams = new TBasicParams();
                tBasicParams.PTypeId = gridRow.GetValue<string>("ptypeid");
                tBasicParams.KTypeId = queryParams.GetValue<string>("KTypeId");
                tBasicParams.QueryParamStr = "";
                tBasicParams.SelectIndex = 1;
                tBasicParams.BlockNo = "";
                tBasicParams.Comment = "";
                GetDetailBeginDate(ref tBasicParams.BeginDate, ref tBasicParams.EndDate);
                if (gridRow.GetValue<string>("ptypeid") != "00000")
                    tBasicParams.QueryParamStr = tBasicParams.QueryParamStr + "存    货：" + LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", gridRow.GetValue<string>("ptypeid"));
                if (queryParams.GetValue<string>("KTypeId") != "00000" && queryParams.GetValue<string>("KTypeId") != "")
                    tBasicParams.QueryParamStr = tBasicParams.QueryParamStr + " 仓    库：" + LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId"));
                tBasicParams.QueryParamStr = tBasicParams.BeginDate + "--" + tBasicParams.EndDate + " " + tBasicParams.QueryParamStr;
                var queryParam = tBasicParams.ToHash();
                queryParam["powerdetail"] = obj.GetValue<string>("detailLimit", "");
                PageManager.ShowPage(string.Format("{0}/StockManage/Report/GoodsStocksDetail.gaml", "IndustryTrade"), queryParam);
            }); 
        }
        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for this report; the second argument is passed as false.
            AppUtils.ExecHelp("业务查询/仓库账面差异汇总表", false);
        }

        protected override void AfterRefreshGridData()
        {
            base.AfterRefreshGridData();
            // The button keeps whatever state the base refresh gave it only when the query started
            // at the root. A branch query always disables it.
            Form.btnPreLevel.IsEnabled = Form.btnPreLevel.IsEnabled && QueryAll;
        }
        public GoodsStocksDiffAction(GoodsStocksDiffForm form) : base(form)
        {
        }
        public GoodsStocksDiffAction()
        {
        }
        protected override GoodsStocksDiffForm CreateForm()
        {
            // The form layout path is relative; the framework loader resolves it.
            return GamlReader.LoadForm<GoodsStocksDiffForm>("StockManage/Report/GoodsStocksDiff.gaml");
        }
    }
}
