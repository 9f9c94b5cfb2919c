/*
 * Runs a commission-cost summary report whose grid rows are product types that can be drilled into
 * level by level, with the shared drill-down logic in the base class. Initialize tells that logic
 * which query parameter, row field and child-count field to use. A new query condition resets the
 * report to the root level "00000" and reloads it. The detail button asks the service for
 * permission and, inside that callback, builds parameters from the current query and the selected
 * row, then opens the commission cost detail page.
 */
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeClient.SaleManage.Report;
using IndustryTradeServer.SaleManage.Report.Commission.Proxy;
using System;
using System.Windows;

namespace IndustryTradeClient.SaleManage.Report.Commission
{

    /// <summary>
    /// 界面行动控制类。
    /// </summary>
    public partial class CommissionCostGatherAction : GatherReportParentAction<CommissionCostGatherForm, CommissionCostGatherServiceProxy>
    {

        public override void Initialize()
        {
            base.Initialize();
            // The base class drills down with these names: "PTypeId" is the query parameter
            // holding the current parent, "ptypeid" is the row field read as the next parent, and
            // "ptypeid_psonnum" holds a row's child count.
            this.parIdName = "PTypeId";
            this.typeidFieldName = "ptypeid";
            this.sonnumname = "ptypeid_psonnum";
            SetButton();
        }

        internal void SetButton()
        {
        }

        /// <summary>
        /// Maps the shared query-condition dialog state to this report's condition set.
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.CommissionCostGatherCondition();
        }

        internal void BtnListViewClick(object sender, EventArgs e)
        {
            base.ListBase(Form.grid.Name, "");
        }

        /// <summary>
        /// After the user confirms a new condition, the report returns to the top level: parent id
        /// "00000", group mode on, the list button caption reset and "previous level" disabled,
        /// because there is no level above the root.
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            Form.btnListView.Text = "列表";
            Form.btnPreLevel.IsEnabled = false;
            isGroup = true;
            queryParams["IsGroup"] = false;
            queryParams["PTypeId"] = "00000";
            RefreshGridData();
        }

        internal void BtnDetailViewClick(object sender, EventArgs e)
        {
            // A missing selection, an empty ptypeid or a grouping summary row ends the click
            // quietly, with no message.
            if (Form.grid.SelectedRowData == null || string.IsNullOrEmpty(Form.grid.SelectedRowData.GetValue<string>("ptypeid"))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;

            // The permission check runs asynchronously, and every later step runs inside the
            // callback. The selected row is read there, at callback time.
            Service.GetLimit(delegate(bool ok)
            {
                UIUtils.CheckError(!ok, "没有使用委托代销成本明细表的权限。");
                // A nonzero child count marks a category row. Only leaf products have a detail
                // ledger.
                UIUtils.CheckError(Form.grid.SelectedRowData.GetValue<int>("ptypeid_psonnum") != 0, "不能查看一类存货的明细账。");
                IHashObject rehd = new HashObject();
                rehd["CTypeId"] = queryParams.GetValue<string>("CTypeId");
                rehd["PTypeId"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
                rehd["BeginDate"] = queryParams.GetValue<string>("BeginDate");
                rehd["EndDate"] = queryParams.GetValue<string>("EndDate");
                string temp = queryParams.GetValue<string>("QueryParamStr");
                // Looks for the customer label in the printable condition text. A match at
                // position 0 goes to the same branch as no match, so Cfullname becomes null.
                int var = temp.IndexOf("客    户：");
                if (var > 0 )
                {
                    // With no brand filter (BrandTypeId "00000" or empty), the customer text runs
                    // to the end of the string. For "…客    户：A" this gives "客    户：A", label
                    // included.
                    if (queryParams.GetValue<string>("BrandTypeId") == "00000")
                    {
                        rehd["Cfullname"] = temp.Substring(var, temp.Length - var);
                    }
                    if (queryParams.GetValue<string>("BrandTypeId").Length == 0)
                    {
                        rehd["Cfullname"] = temp.Substring(var, temp.Length - var);
                    }
                    // With a brand filter, the customer text is cut just before the brand label.
                    // For "客    户：A 品    牌：B" it becomes "客    户：A ".
                    if (queryParams.GetValue<string>("BrandTypeId").Length != 0 && queryParams.GetValue<string>("BrandTypeId") != "00000")
                    {
                        rehd["Cfullname"] = temp.Substring(var, temp.IndexOf("品    牌：") - var);
                    }
                }
                else
                    rehd["Cfullname"] = null;
                rehd["QueryParamStr"] = queryParams.GetValue<string>("QueryParamStr");
                rehd["ptypeid_pfullname"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid_pfullname");

                // The detail page gets only the keys set in rehd, not the full queryParams.
                PageManager.ShowPage(string.Format("{0}/SaleManage/Report/Commission/CommissionCostDetail.gaml", "IndustryTrade"), rehd);
                
            });
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/委托代销成本汇总表", false);
        }

        public CommissionCostGatherAction(CommissionCostGatherForm form)
            : base(form)
        {
        }

        public CommissionCostGatherAction()
        {
        }

        protected override CommissionCostGatherForm CreateForm()
        {
            return GamlReader.LoadForm<CommissionCostGatherForm>("SaleManage/Report/Commission/CommissionCostGather.gaml");
        }
    }
}
