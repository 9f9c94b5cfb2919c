/*
 * Drives the consignment settlement detail report. Initialize marks quantity and cost columns for
 * red display and rewrites the condition label when a product name comes in the page parameters.
 * Queries use the stock-commission detail condition. A refresh, from the button or
 * RefreshGridData, first runs the cost calculation, then rebuilds the query text from the customer
 * and product parameters and prefixes the date range if the label lacks it. Double-click and the
 * view button both open the source bill of the selected row.
 */
using System;
using System.Linq;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Common;
using CommonClient.Report;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using CommonClient.Bills;

using IndustryTradeServer.SaleManage.Report.Commission.Proxy;
using IndustryTradeServer.SaleManage.Report.Proxy;

namespace IndustryTradeClient.SaleManage.Report.Commission
{
    /// <summary>
    /// 委托结算明细表
    /// </summary>
    public class CommissionCostDetailAction : DetailReportParentAction<CommissionCostDetialForm, CommissionCostDetailServiceProxy>
    {
        public CommissionCostDetailAction(CommissionCostDetialForm form)
            : base(form)
        {
        }

        public CommissionCostDetailAction()
        {
        }

        protected override CommissionCostDetialForm CreateForm()
        {
            return GamlReader.LoadForm<CommissionCostDetialForm>("SaleManage/Report/Commission/CommissionCostDetail.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            needRedCol.Clear();
            needRedCol.Add("qty1");
            needRedCol.Add("costtotal1");
            needRedCol.Add("qty2");
            needRedCol.Add("costtotal2");


            // QueryParamStr must hold at least 24 characters here; its first 24 are followed by
            // the product name and "Cfullname".
            if (base.PageParams.GetValue<string>("ptypeid_pfullname") != null)
                Form.lblCondition.Text = String.Format("{0}存    货：{1} {2}", base.PageParams.GetValue<string>("QueryParamStr").Substring(0, 24), base.PageParams.GetValue<string>("ptypeid_pfullname"), base.PageParams.GetValue<string>("Cfullname"));

            SetButton();
        }

        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("委托");
            defaultShowCaptions.Add("结算");
            defaultShowCaptions.Add("未结算");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("单价");
            defaultShowCaptions.Add("金额");
        }

        internal void SetButton()
        {

        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockCommissionDetailCondition();
        }

        internal void DobtnViewBillClick(object sender, EventArgs e)
        {
            DoViewBillClick();
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            DoViewBillClick();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        internal void BtnRefreshData(object sender, EventArgs e)
        {
            // The base pre-refresh hook runs before the reload, so the reload sees whatever it
            // prepares.
            BeforeResfreshClick();
            RefreshGridData();
        }

        protected override void RefreshGridData()
        {
            // The cost calculation is invoked with null sender and event args, so every refresh
            // recalculates before the labels are rebuilt.
            BtnCostCaculateClick(null, null);


            // Customer and product names are resolved from local base info by their ids and
            // registered with basicParams under their captions. This happens before the query
            // string is built from basicParams.queryFields.
            SetLabelQuery(basicParams, BasicType.bctype, queryParams.GetValue<string>("CTypeId"),
            LocalBaseInfo.GetBasicLocalValueByString("bctype", "bcbfullname",
            queryParams.GetValue<string>("CTypeId")), "客    户");

            SetLabelQuery(basicParams, BasicType.ptype, queryParams.GetValue<string>("PTypeId"),
                 LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname",
                 queryParams.GetValue<string>("PTypeId")), "存    货");

            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);

            ShowQueryParamStr(basicParams.QueryParamStr);

            // The range uses the first ten characters of BeginDate and EndDate, and is prefixed
            // only when the begin part is not already in the label, so repeated refreshes don't
            // stack it.
            if (!Form.lblCondition.Text.Contains(queryParams.GetValue<string>("BeginDate").Substring(0, 10)))
            {
                Form.lblCondition.Text = String.Format("{0}--{1}",
                    queryParams.GetValue<string>("BeginDate").Substring(0, 10),
                    queryParams.GetValue<string>("EndDate").Substring(0, 10)) + " " + Form.lblCondition.Text;
            }
        }

        #region 功能: 查看单据

        /// <summary>
        /// 查看当前行对应的单据
        /// </summary>
        private void DoViewBillClick()
        {
            if (Form.grid.SelectedRowData == null)
                return;

            // Rows whose "vchcode" is "-1" or missing open nothing.
            if (Form.grid.SelectedRowData.GetValue<string>("vchcode") == "-1" || Form.grid.SelectedRowData.GetValue<string>("vchcode") == null)
                return;

            // The row's vchcode and vchtype are what AllLoadBill needs to open the bill.
            FunParams funParams = new FunParams();
            funParams.vchcode = Form.grid.SelectedRowData.GetValue<int>("vchcode");
            funParams.vchtype = Form.grid.SelectedRowData.GetValue<int>("vchtype");

            BillInterFace billInterface = new BillInterFace();
            billInterface.AllLoadBill(funParams);
        }


        #endregion 功能: 查看单据


        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/委托代销成本汇总表");
        }
    }
}
