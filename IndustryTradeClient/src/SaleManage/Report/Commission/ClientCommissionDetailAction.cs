/*
 * Drives the client commission detail report page. Initialize runs the base setup, then marks four
 * columns for red display and shows the customer condition passed in PageParams. RefreshGridData
 * reloads the paged grid from queryParams and rebuilds the condition label from basicParams,
 * putting the date range in front. The view-bill button and a row double-click both go through
 * DoViewBillClick, which opens the bill behind the selected row.
 */
using System;
using System.Linq;
using CommonClient.Report;
using IndustryTradeServer.SaleManage.Report.Commission;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using IndustryTradeServer.SaleManage.Report.Commission.Proxy;
using CommonClient.Common;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.SaleManage.Report.Commission
{
    public class ClientCommissionDetailAction : DetailReportParentAction<ClientCommissionDetailForm, ClientCommissionDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

            //设置需要显示为红冲的列
            needRedCol.Clear();
            // The list is cleared first, so only these four fields are marked, whatever
            // base.Initialize had put in it.
            needRedCol.Add("qty1");
            needRedCol.Add("tax_total1");
            needRedCol.Add("qty2");
            needRedCol.Add("tax_total2");

            //设置查询条件显示
            if (PageParams.GetValue<string>("bctypeid_bcbfullname") != null)
                Form.lblCondition.Text = string.Format("{0}  客    户：{1}", PageParams.GetValue<string>("QueryParamStr")
                    , PageParams.GetValue<string>("bctypeid_bcbfullname"));
        }

        //添加默认显示字段
        protected override void InitDefaultShowCaptions()
        {
            this.defaultShowCaptions.Add("日期");
            this.defaultShowCaptions.Add("单据编号");
            this.defaultShowCaptions.Add("单据类型");
            this.defaultShowCaptions.Add("委托");
            this.defaultShowCaptions.Add("结算");
            this.defaultShowCaptions.Add("未结算");
            this.defaultShowCaptions.Add("数量");
            this.defaultShowCaptions.Add("单价");
            this.defaultShowCaptions.Add("金额");
            this.defaultShowBaseInfoFields.Add("ptypeid");
        }

        //获得查询条件
        override protected Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The report's query condition comes from the ReportQueryCondition helper, not from
            // this page.
            return queryCondition.ClinetCommissionDetailCondition();
        }

        internal override void BtnViewBillClick(object sender, EventArgs e)
        {
            DoViewBillClick();
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {            
            DoViewBillClick();
        }

        //刷新数据
        internal void BtnRefreshData(object sender, EventArgs e)
        {
            // Calls the base RefreshGridData directly, so the label rebuilding in this class's
            // override does not run on this path.
            base.BeforeResfreshClick();
            base.RefreshGridData();
        }

        //刷新数据
        protected override void RefreshGridData()
        {
            // The grid is reloaded first; the label steps below only change the condition text.
            grid.Pager.Refresh(queryParams);            

            //设置查询条件
            this.SetLabelQuery(basicParams, BasicType.bctype, queryParams.GetValue<string>("CTypeId"),
                LocalBaseInfo.GetBasicLocalValueByString("bctype", "bcbfullname", queryParams.GetValue<string>("CTypeId")), "客    户");
            // Each SetLabelQuery call adds one labelled condition to basicParams.queryFields, here
            // the stock item's full name looked up locally from its id.
            this.SetLabelQuery(basicParams, BasicType.ptype, queryParams.GetValue<string>("PTypeId"),
                LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId")), "存    货");
            // The display string is built only after both conditions are added, so it includes the
            // customer and the stock item.
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            this.ShowQueryParamStr(basicParams.QueryParamStr);

            //判断是否设置日期，已设置说明查询条件有改变，把条件放入显示的查询条件中
            if (!Form.lblCondition.Text.Contains(queryParams.GetValue<string>("BeginDate").Substring(0, 10)))
            {
                // The date range is added only when the label does not already hold the begin
                // date, so refreshing with the same start date does not add it twice. BeginDate
                // and EndDate must be at least ten characters long, or Substring throws.
                Form.lblCondition.Text = queryParams.GetValue<string>("BeginDate").Substring(0, 10) + "--" +
                    queryParams.GetValue<string>("EndDate").Substring(0, 10) + 
                    " " + Form.lblCondition.Text;
            }
        }

        //查单
        private void DoViewBillClick()
        {
            // Stops when no row is selected, and when the row's vchcode is "-1" or missing, since
            // there is then no bill to open.
            if (Form.grid.SelectedRowData == null) return;
            if (Form.grid.SelectedRowData.GetValue<string>("vchcode") == "-1" ||
                Form.grid.SelectedRowData.GetValue<string>("vchcode") == null) return;
            FunParams funParams = new FunParams();
            // Both values are read as ints and passed to AllLoadBill, which loads the matching
            // bill.
            funParams.vchcode = Form.grid.SelectedRowData.GetValue<int>("vchcode");
            funParams.vchtype = Form.grid.SelectedRowData.GetValue<int>("vchtype");
            new CommonClient.Bills.BillInterFace().AllLoadBill(funParams);
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            // Opens the help topic for this report.
            AppUtils.ExecHelp("业务查询/客户委托代销汇总表");
        }

        #region 构造函数

        public ClientCommissionDetailAction(ClientCommissionDetailForm form)
            : base(form) { }

        public ClientCommissionDetailAction()
            : base() { }

        protected override ClientCommissionDetailForm CreateForm()
        {
            // The form's layout comes from this gaml file.
            return (Galbenia.Windows.Gaml.GamlReader.LoadForm<ClientCommissionDetailForm > ("SaleManage/Report/Commission/ClientCommissionDetail.gaml"));
        }

        #endregion
    }
}
