/*
 * Runs a per-bill sales cost and profit report page built on DetailReportParentAction. Initialize
 * marks the total, cost and profit columns in needRedCol, selects the first entry of the type
 * drop-down and sets a caption replacement for the bctypeid column. The filter dialog and the type
 * drop-down change queryParams and refresh the grid. The detail button reads queryParams together
 * with the selected row to open a detail page. Printing adds the begin and end dates from
 * PageParams to the master data.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using CommonClient.Report;
using Galbenia.Windows.Common;
using IndustryTradeServer.SaleManage.Report.Proxy;
using IndustryTradeClient.SaleManage.Report;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using CommonClient;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Gaml;
using CommonClient.CommonBox;
using Grasp.IndustryTrade.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using System.Windows.Controls.Primitives;

namespace IndustryTradeClient.SaleManage.Report
{
    public class PSaleCostQueryAction
        : DetailReportParentAction<PSaleCostQueryForm, PSaleCostQueryServiceProxy>
    {
        const int SALE_VCHTYPE = 11;
        const int SALEBACK_VCHTYPE = 45;
        const int COMMISSION_JS_VCHTYPE = 26;
        /// <summary>
        /// Maps the type drop-down index to the VchType query value: index 0 gives 0, 1 gives 11, 2
        /// gives 45, 3 gives 26 and 4 gives 260000. The drop-down therefore needs five entries in
        /// this order.
        /// </summary>
        private int[] typeValues = new int[] { 0, SALE_VCHTYPE, SALEBACK_VCHTYPE, COMMISSION_JS_VCHTYPE, 260000 };
        
        public PSaleCostQueryAction(PSaleCostQueryForm form)
            : base(form)
        {
        }

        public PSaleCostQueryAction()
            :base()
        {
        }

        protected override PSaleCostQueryForm CreateForm()
        {
            return GamlReader.LoadForm<PSaleCostQueryForm>("SaleManage/Report/PSaleCostQuery.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            needRedCol.Clear();
            needRedCol.Add("total");
            needRedCol.Add("costtotal");
            needRedCol.Add("profittotal");
            this.Form.ddlTypes.SelectedIndex = 0;
            ((XWGrid)this.Form.grid).ClearReplaceBaseInfoCaption();
            ((XWGrid)this.Form.grid).AddReplaceBaseInfoCaption("bctypeid", "单位", "客户");
        }

        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("折后金额");
            defaultShowCaptions.Add("销售成本");
            defaultShowCaptions.Add("销售毛利");
            defaultShowCaptions.Add("销售毛利率(%)");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.PSaleCostCondition();
        }

        //过滤
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            //显示过滤条件窗口
            QueryConditionBoxAction queryForm = new QueryConditionBoxAction();
            // The dialog edits a clone, so queryParams stays untouched unless the dialog is
            // settled. FirstQuery is set to false on that copy only.
            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;
            // On settle, each key in the dialog's parameters overwrites queryParams before
            // SetBasicParams and AfterQueryConditonClick run. Keys absent from the dialog keep
            // their old values.
            queryForm.OnSettled += delegate
            {
                BeforeQueryFormOk();
                foreach (string key in queryForm.Form.PageParams.Keys)
                    queryParams[key] = queryForm.Form.PageParams[key];
                SetBasicParams();
                AfterQueryConditonClick();
            };
            queryForm.Form.ShowModal();
        }

        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            //显示销售相关单据
            if (grid.SelectedRowData == null || grid.SelectedRowData.GetValue<int>("vchcode") <= 0)
                return;
            // Rows without a vchcode above zero and grouping summary rows have no single bill to
            // open, so the button does nothing for them.
            if(CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData))
                return;
            // A separate local parameter set is built for the detail page. It takes the product id
            // and powerdetail from the page's queryParams, with the defaults shown, and the bill
            // type and code from the selected row.
            IHashObject queryParams = new HashObject();
            IHashObject data = this.Form.grid.SelectedRowData;
            queryParams["PTypeId"] = this.queryParams.GetValue<string>("PTypeId","00000");
            queryParams["VchType"] = data.GetValue<int>("vchtype");
            queryParams["VchCode"] = data.GetValue<int>("vchcode");
            queryParams["powerdetail"] = this.queryParams.GetValue<string>("powerdetail", "");
            MenuFunc.ShowPage(string.Format("{0}/SaleManage/Report/PSaleCostDetail.gaml", "IndustryTrade"), queryParams, true);
        }

        internal void ddlTypesOnChange(object sender, EventArgs e)
        {
            // For example, choosing index 2 sets VchType to 45 before the grid reloads.
            queryParams["VchType"] = typeValues[this.Form.ddlTypes.SelectedIndex];

            // The drop-down stays disabled until the pager's refresh callback re-enables it, so a
            // second change cannot start while a reload is running.
            Form.ddlTypes.IsEnabled = false;
            Form.grid.Pager.Refresh(queryParams, delegate() { Form.ddlTypes.IsEnabled = true; });
        }

        internal void DoBeforeDataBind(object sender, EventArgs e)
        {
            //计算百分比
            CountRowRate();
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售按单毛利表", false);
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);

            MasterFieldData fieldData = new MasterFieldData();
            fieldData.name = "开始日期";
            fieldData.dataField = fieldData.name;
            // Both dates come from PageParams and default to an empty string. The caption serves
            // both as the field's data field and as its key in MasterData.
            fieldData.value = PageParams.GetValue<string>("BeginDate", "");

            e.MasterFields.Add(fieldData);
            e.MasterData.Add(fieldData.name, fieldData.value);

            fieldData = new MasterFieldData();
            fieldData.name = "结束日期";
            fieldData.dataField = fieldData.name;
            fieldData.value = PageParams.GetValue<string>("EndDate", "");

            e.MasterFields.Add(fieldData);
            e.MasterData.Add(fieldData.name, fieldData.value);
        }
    }
}
