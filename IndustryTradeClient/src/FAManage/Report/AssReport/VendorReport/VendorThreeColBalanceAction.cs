/*
 * Shows the vendor three-column ledger report in a grid whose columns depend on the display-mode
 * dropdown: amount, quantity-and-amount, or foreign-currency amount. Page parameters carry the
 * state: is_Xtypeid and is_BtypeId hold the vendor id, is_AtypeId the account id, ForeignId picks
 * the starting mode, and GridType tells the base refresh which mode is shown. When the mode, the
 * selectors or the query conditions change, InitGrid rebuilds the columns and RefreshGridData then
 * reloads, so columns match the requested mode. The query button reopens the condition form
 * modally and merges its parameters back, and the detail button opens a detail report with a clone
 * of the parameters.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.AssReport;
using IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;


namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
	public class VendorThreeColBalanceAction : AssReportParenAction<VendorThreeColBalanceForm, VendorThreeColBalanceServiceProxy>
    {
        #region 业务逻辑
        public override void Initialize()
        {
            //显示账盘类型
            InitialAccountMode(Form.ddeMode);

            // The mode is set from ForeignId before the base setup and InitGrid, because InitGrid
            // and RefreshGridData both read the dropdown text.
            ResetGridType(PageParams.GetValue<int>("ForeignId", 0));
            base.Initialize();
            InitGrid();
            RefreshGridData();
            Form.edtBtype.Value = PageParams["is_Xtypeid"];
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.Detail };
            Form.edtBtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.Detail };
            // The vendor's full name is looked up through the service on a later dispatcher turn,
            // so the text appears after Initialize returns. The lookup uses the Value set just
            // above.
            this.Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtBtype.Text = Service.GetBasicFullName(Form.edtBtype.Value.ToString(), "Btype", "");
            });
            // Passes this fixed string unchanged as the account selector's CheckAssis page
            // parameter.
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0100000000";
            Form.edtAtype.Value = PageParams["is_AtypeId"];
            this.Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
            });
        }

        #region 事件
        //查询
        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            // The condition form is shown modally, and nothing on this page changes unless its Ok
            // event fires.
            Form form = PageManager.ShowModal(
                String.Format("{0}/FAManage/Report/AssReport/VendorReport/VendorThreeColBalanceQuery.gaml", "IndustryTrade"));
            form.Ok +=
                delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
                {
                    // Copies the condition form's parameters over this page's, then rebuilds in
                    // the same order as Initialize. Here the name lookups run at once rather than
                    // through the dispatcher.
                    form.PageParams.CopyTo(PageParams);
                    ResetGridType(PageParams.GetValue<int>("ForeignId", 0));
                    InitGrid();
                    Form.edtBtype.Value = PageParams["is_Xtypeid"];
                    Form.edtBtype.Text = Service.GetBasicFullName(Form.edtBtype.Value.ToString(), "Btype", "");
                    // is_BtypeId is kept equal to is_Xtypeid so both keys carry the chosen vendor.
                    PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];
                    Form.edtAtype.Value = PageParams["is_AtypeId"];
                    Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
                    PageParams["is_AtypeId"] = PageParams["is_AtypeId"];

                    RefreshGridData();

                };
        }

        //明细
        internal void DoBtnDetailClick(object sender, EventArgs e)
        {
            VendorThreeColDetailAction detailAction = new VendorThreeColDetailAction();
            // The detail report gets a clone of the parameters plus DisplayMode, the current
            // dropdown text, so it opens in the same mode.
            detailAction.PageParams = PageParams.Clone();
            detailAction.PageParams["DisplayMode"] = Form.ddeMode.Text;
            detailAction.ExecuteMDI();
        }
        //列
        protected override void InitGrid(bool isLoadAType = true)
        {
            // Bands and columns are cleared first so that repeated calls, one per mode or selector
            // change, do not stack up columns.
            grid.RemoveBands();
            grid.Columns.Clear();
            Column colGroupDate = new Column
            {
                Caption = "日期",
                Width = DataGridLength.SizeToCells
            };
            colGroupDate.AddColumn(new TextColumn { DataField = "year", Caption = "年", ReportField = "年" });
            colGroupDate.AddColumn(new TextColumn { DataField = "month", Caption = "月", ReportField = "月" });
            grid.Columns.Add(colGroupDate);
            grid.Columns.Add(new TextColumn() { DataField = "summary", Caption = "摘要" });
            // Modes are matched by exact dropdown text; any other text leaves only the date and
            // summary columns.
            if (Form.ddeMode.Text == "金额式")
            {
                grid.Columns.Add(new XWNumberColumn() { DataField = "debittotal", Caption = "借方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(new XWNumberColumn() { DataField = "lendtotal", Caption = "贷方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(new TextColumn() { DataField = "balancedirection", Caption = "方向" });
                grid.Columns.Add(new XWNumberColumn() { DataField = "balancetotal", Caption = "余额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
            }
            if (Form.ddeMode.Text == "数量金额式")
            {
                Column colGroupDebit = new Column { Caption = "借方" };
                colGroupDebit.AddColumn(new XWNumberColumn { DataField = "debitqty", Caption = "数量", ReportField = "借方数量", TypeName = "qty", DisplayEmptyForZero = true });
                colGroupDebit.AddColumn(new XWNumberColumn { DataField = "debittotal", Caption = "金额", ReportField = "借方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(colGroupDebit);

                Column colGroupLend = new Column { Caption = "贷方" };
                colGroupLend.AddColumn(new XWNumberColumn { DataField = "lendqty", Caption = "数量", ReportField = "贷方数量", TypeName = "qty", DisplayEmptyForZero = true });
                colGroupLend.AddColumn(new XWNumberColumn { DataField = "lendtotal", Caption = "金额", ReportField = "贷方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(colGroupLend);

                grid.Columns.Add(new TextColumn() { DataField = "balancedirection", Caption = "方向" });

                Column colGroupBalance = new Column { Caption = "余额" };
                colGroupBalance.AddColumn(new XWNumberColumn { DataField = "balanceqty", Caption = "数量", ReportField = "余额数量", TypeName = "qty", DisplayEmptyForZero = true });
                colGroupBalance.AddColumn(new XWNumberColumn { DataField = "balanceprice", Caption = "单价", ReportField = "余额单价", TypeName = "price4", DisplayEmptyForZero = true });
                colGroupBalance.AddColumn(new XWNumberColumn { DataField = "balancetotal", Caption = "金额", ReportField = "余额金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });

                grid.Columns.Add(colGroupBalance);
            }
            // In foreign-currency mode, a currency-name column comes first, and each side then
            // pairs an original-currency amount with the local-currency amount.
            if (Form.ddeMode.Text == "外币金额式")
            {
                grid.Columns.Add(new TextColumn() { DataField = "foreignname", Caption = "币种" });
                Column colGroupDebit = new Column { Caption = "借方" };
                colGroupDebit.AddColumn(new XWNumberColumn { DataField = "wdebittotal", Caption = "原币", ReportField = "借方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                colGroupDebit.AddColumn(new XWNumberColumn { DataField = "debittotal", Caption = "本币", ReportField = "借方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(colGroupDebit);

                Column colGroupLend = new Column { Caption = "贷方" };
                colGroupLend.AddColumn(new XWNumberColumn { DataField = "wlendtotal", Caption = "原币", ReportField = "贷方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                colGroupLend.AddColumn(new XWNumberColumn { DataField = "lendtotal", Caption = "本币", ReportField = "贷方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(colGroupLend);

                grid.Columns.Add(new TextColumn() { DataField = "balancedirection", Caption = "方向" });

                Column colGroupBalance = new Column { Caption = "余额" };
                colGroupBalance.AddColumn(new XWNumberColumn { DataField = "balancewtotal", Caption = "原币", ReportField = "余额原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                colGroupBalance.AddColumn(new XWNumberColumn { DataField = "balancetotal", Caption = "本币", ReportField = "余额本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(colGroupBalance);
            }

            //为数量 价格 外币 设置事件
            SetNumberColumnsEvent();
        }
        //科目改变 
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Both vendor keys take the same selector value, matching what the query handler
            // stores.
            PageParams["is_Xtypeid"] = Form.edtBtype.Value;
            PageParams["is_BtypeId"] = Form.edtBtype.Value;
            PageParams["is_AtypeId"] = Form.edtAtype.Value;
            InitGrid();
            RefreshGridData();
        }
        //标题
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title carries the mode text, for example 供应商三栏总账--金额式 in amount mode.
            action.CMReportName = string.Format("供应商三栏总账--{0}", Form.ddeMode.Text);
        }
        #endregion

        #region 组件事件
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        private void ResetGridType(int foreignId)
        {
            // Any ForeignId above 0 selects foreign-currency mode (value 3), while 0, a negative
            // or a missing ForeignId (default 0) selects amount mode (value 1).
            // Quantity-and-amount mode is reached only through the dropdown.
            if (foreignId > 0)
            {
                Form.ddeMode.Value = 3;
                Form.ddeMode.Text = "外币金额式";
            }
            else
            {
                Form.ddeMode.Value = 1;
                Form.ddeMode.Text = "金额式";
            }
        }
        //刷新gridData
        protected override void RefreshGridData()
        {
            // GridType is written before the base refresh so the request carries the mode the
            // columns were built for.
            PageParams["GridType"] = Form.ddeMode.Text;
            base.RefreshGridData();
        }
        //账盘改变
        internal override void DoDropDownEditChange(object sender, EventArgs e)
        {
            // Columns are rebuilt before the refresh because the column set depends on the newly
            // chosen mode.
            InitGrid();
            RefreshGridData();
        }
        //刷新
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }
        #endregion

        #endregion

        #region 构造函数
        public VendorThreeColBalanceAction(VendorThreeColBalanceForm form)
            : base(form)
        {
        }

        public VendorThreeColBalanceAction()
        {
        }

        protected override VendorThreeColBalanceForm CreateForm()
        {
            return GamlReader.LoadForm<VendorThreeColBalanceForm>(@"FAManage/Report/AssReport/VendorReport/VendorThreeColBalance.gaml");
        }
        #endregion
    }
}
