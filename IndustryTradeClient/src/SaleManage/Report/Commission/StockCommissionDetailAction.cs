/*
 * Drives the consignment detail report screen: it loads the form layout, fills needRedCol with two
 * pairs of quantity and tax total fields, picks the report's query condition and opens the source
 * bill for a selected row. A refresh reloads the grid pager with the current query parameters,
 * then rebuilds the condition label from the customer and product ids and makes sure the date
 * range sits at its front. Initialize may also write the label from page parameters passed in by
 * the opening screen.
 */
using System;
using System.Windows;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using ClientCommonLibrary;
using CommonClient.Bills;
using System.Windows.Controls;
using IndustryTradeServer.SaleManage.Report.Commission.Proxy;

namespace IndustryTradeClient.SaleManage.Report.Commission
{
    /// <summary>
    ///委托代销明细表
    /// </summary>
    public class StockCommissionDetailAction : DetailReportParentAction<StockCommissionDetailForm, StockCommissionDetailServiceProxy>
    {
        public StockCommissionDetailAction(StockCommissionDetailForm form) : base(form) { }
        public StockCommissionDetailAction() { }
        protected override StockCommissionDetailForm CreateForm()
        {
            return GamlReader.LoadForm<StockCommissionDetailForm>("SaleManage/Report/Commission/StockCommissionDetail.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // Clearing first drops any entries already in needRedCol, so only these four fields
            // are in the list.
            needRedCol.Clear();
            needRedCol.Add("qty1");
            needRedCol.Add("tax_total1");
            needRedCol.Add("qty2");
            needRedCol.Add("tax_total2");
            // The label is rewritten only when the opener passed a product name. It then keeps the
            // first 24 characters of QueryParamStr, so that string must be at least that long, and
            // appends the product and Cfullname values.
            if (this.PageParams.GetValue<string>("ptypeid_pfullname") != null)
                this.Form.lblCondition.Text = string.Format(
                    "{0}存    货：{1} {2}",
                     this.PageParams.GetValue<string>("QueryParamStr").Substring(0,24),//=>日期： 2011-10-05--2011-10-05
                    this.PageParams.GetValue<string>("ptypeid_pfullname"),
                     this.PageParams.GetValue<string>("Cfullname"));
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

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockCommissionDetailCondition();
        }
        internal void DoBtnViewBillClick(object sender, EventArgs e)
        {
            this.DoViewBillClick();
        }

        internal void DoRowDoubleClick(object sender, System.EventArgs e)
        {
            this.DoViewBillClick();
        }

        private void DoViewBillClick()
        {
            if (this.Form.grid.SelectedRowData == null) return;
            // Rows whose vchcode is the string -1, or that have no vchcode, have no bill to open.
            // Returning here also keeps the integer reads below from running on them.
            if (this.Form.grid.SelectedRowData.GetValue<string>("vchcode") == "-1" || this.Form.grid.SelectedRowData.GetValue<string>("vchcode") == null) return;
            FunParams paras = new FunParams();
            paras.vchcode = this.Form.grid.SelectedRowData.GetValue<int>("vchcode");
            paras.vchtype = this.Form.grid.SelectedRowData.GetValue<int>("vchtype");
            BillInterFace billInterFace = new BillInterFace();
            billInterFace.AllLoadBill(paras);
        }



        internal void BtnRefreshData(object sender, System.EventArgs e)
        {
            this.BeforeResfreshClick();
            RefreshGridData();
        }

        protected override void RefreshGridData()
        {
            grid.Pager.Refresh(this.queryParams);
            // Each SetLabelQuery call records the id from queryParams with its local full name
            // under a caption. QueryParamStr is rebuilt from all recorded fields, so these calls
            // must come first.
            SetLabelQuery(basicParams, BasicType.Ctype, queryParams.GetValue<string>("CTypeId"), LocalBaseInfo.GetBasicLocalValueByString("bctype", "bcbfullname", queryParams.GetValue<string>("CTypeId")), "客    户");
            SetLabelQuery(basicParams, BasicType.Ptype, queryParams.GetValue<string>("PTypeId"), LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")), "存    货");
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);

            this.ShowQueryParamStr(basicParams.QueryParamStr);
            // The date range is prefixed only when the label lacks the first ten characters of
            // BeginDate, so repeated refreshes do not stack the range twice. BeginDate and EndDate
            // must each be at least ten characters long.
            if (!this.Form.lblCondition.Text.Contains(queryParams.GetValue<string>("BeginDate").Substring(0,10)))
            {
                this.Form.lblCondition.Text = queryParams.GetValue<string>("BeginDate").Substring(0, 10) + "--" + queryParams.GetValue<string>("EndDate").Substring(0,10) + " " + this.Form.lblCondition.Text;
            }
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/客户委托代销汇总表", false);
        }
    }
}
