/*
 * Drives the customer three-column detail ledger page. It picks one of three layouts (amount,
 * quantity-amount, foreign-currency amount) from the GridType page parameter, builds the grid
 * columns for that layout, and loads rows through the inherited refresh. The layout text in
 * ddeMode is the shared state: InitGrid branches on it, RefreshGridData writes it back to
 * PageParams["GridType"], and the export title repeats it. A layout change and a selector pick
 * both rebuild the columns before reloading the data.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Grasp.IndustryTrade.Controls.CMControls;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Report.AssReport;
using IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    ///<summary>
    ///客户三栏明细的ACTION
    ///<summary>
    public class CustomerThreeColDetailAction : AssReportParenAction<CustomerThreeColDetailForm, CustomerThreeColDetailServiceProxy>
    {
        /// <summary>
        /// Order matters here: the layout must be in ddeMode before InitGrid runs, because InitGrid
        /// chooses its columns by ddeMode.Text; base.Initialize sits between the mode setup and the
        /// grid build.
        /// </summary>
        public override void Initialize()
        {
            InitialAccountMode(Form.ddeMode);
            AddDisplayZeroClumns();

            // A missing GridType falls back to 金额式, and RefreshGridData writes the same key back,
            // so the chosen layout stays in the page params.
            string gridType = this.PageParams.GetValue<string>("GridType", "金额式");
            Form.ddeMode.Text = gridType;
            // Maps the layout text to a number: 外币金额式 gives 3, 数量金额式 gives 2, anything else gives
            // 1. An unrecognised text still lands in Text, and InitGrid then matches none of its
            // branches, leaving only the date, voucher number and summary columns.
            Form.ddeMode.Value = gridType.Equals("外币金额式") ? 3
                : gridType.Equals("数量金额式") ? 2 : 1;

            base.Initialize();

            InitGrid();

            RefreshGridData();

            Form.unaccount.BackColor = "CFFAD8";
            Form.accounted.BackColor = "#F1F7F8";

            // The customer selector is seeded from is_Xtypeid and offers detail entries only; if
            // Value ends up null, the ToString call in the queued lookup below throws.
            Form.edtBtype.Value = this.PageParams["is_Xtypeid"];
            Form.edtBtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.DetailOnly };
            // The display name is filled through Form.Dispatcher.BeginInvoke, looked up by the
            // selected id under the "Btype" kind.
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtBtype.Text = Service.GetBasicFullName(
                                Form.edtBtype.Value.ToString(), "Btype", string.Empty);
            });

            // Same pattern for the account selector: detail entries only, seeded from is_AtypeId,
            // and its name looked up under the "AtypeCW" kind.
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0010000000";
            Form.edtAtype.Value = this.PageParams["is_AtypeId"];
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.DetailOnly };
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtAtype.Text = Service.GetBasicFullName(
                                Form.edtAtype.Value.ToString(), "AtypeCW", string.Empty);
            });
        }

        protected override void InitGrid(bool isLoadAType = true)
        {
            // Bands and columns are cleared first, so switching layouts rebuilds the grid instead
            // of stacking a new set onto the old one.
            grid.RemoveBands();
            grid.Columns.Clear();
            // Date, voucher number and summary lead every layout.
            grid.Columns.Add(new TextColumn { DataField = "date", Caption = "日期", });
            grid.Columns.Add(new TextColumn { DataField = "number", Caption = "凭证号数", });
            grid.Columns.Add(new TextColumn { DataField = "summary", Caption = "摘要", });
            if (Form.ddeMode.Text == "金额式")
            {
                grid.Columns.Add(new XWNumberColumn
                { DataField = "debittotal", Caption = "借方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(new XWNumberColumn
                { DataField = "lendtotal", Caption = "贷方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(new TextColumn { DataField = "direction", Caption = "方向", });
                grid.Columns.Add(new XWNumberColumn
                { DataField = "balancetotal", Caption = "余额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
            }
            else if (Form.ddeMode.Text == "数量金额式")
            {
                // In quantity-amount mode, each XWNumberColumn joins its header group through
                // Parent rather than being added to the grid, and only the group Column is added.
                // ReportField joins the group and child captions, e.g. 借方数量 for the debit
                // quantity.
                var column = new Column { Caption = "借方" };
                new XWNumberColumn { DataField = "debitqty", Caption = "数量", ReportField = "借方数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = column };
                new XWNumberColumn { DataField = "debittotal", Caption = "金额", ReportField = "借方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);

                column = new Column { Caption = "贷方" };
                new XWNumberColumn { DataField = "lendqty", Caption = "数量", ReportField = "贷方数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = column };
                new XWNumberColumn { DataField = "lendtotal", Caption = "金额", ReportField = "贷方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);

                grid.Columns.Add(new TextColumn { DataField = "direction", Caption = "方向", });

                column = new Column { Caption = "余额" };
                new XWNumberColumn { DataField = "balanceqty", Caption = "数量", ReportField = "余额数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = column };
                // Only the balance group has a unit price, formatted by the price4 type rather
                // than by fixed decimals.
                new XWNumberColumn { DataField = "balanceprice", Caption = "单价", ReportField = "余额单价", TypeName = "price4", DisplayEmptyForZero = true, Parent = column };
                new XWNumberColumn { DataField = "balancetotal", Caption = "金额", ReportField = "余额金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
            }
            else if (Form.ddeMode.Text == "外币金额式")
            {
                // Foreign-currency mode leads with the currency name and rate, then pairs
                // original-currency amounts (the w-prefixed fields) with local-currency amounts
                // under debit, credit and balance.
                grid.Columns.Add(new TextColumn { DataField = "foreignname", Caption = "币种", });
                grid.Columns.Add(new XWNumberColumn
                { DataField = "foreignrate", Caption = "汇率", TypeName = "price6", TextAlign = HorizontalAlignment.Left, DisplayEmptyForZero = true });

                var column = new Column { Caption = "借方" };
                new XWNumberColumn { DataField = "wdebittotal", Caption = "原币", ReportField = "借方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                new XWNumberColumn { DataField = "debittotal", Caption = "本币", ReportField = "借方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);

                column = new Column { Caption = "贷方" };
                new XWNumberColumn { DataField = "wlendtotal", Caption = "原币", ReportField = "贷方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                new XWNumberColumn { DataField = "lendtotal", Caption = "本币", ReportField = "贷方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);

                grid.Columns.Add(new TextColumn { DataField = "direction", Caption = "方向", });

                column = new Column { Caption = "余额" };
                new XWNumberColumn { DataField = "wbalancetotal", Caption = "原币", ReportField = "余额原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                new XWNumberColumn { DataField = "balancetotal", Caption = "本币", ReportField = "余额本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
            }

            // Runs once the column set for the chosen layout is complete.
            SetNumberColumnsEvent();
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // The picked customer id goes under both is_Xtypeid and is_BtypeId, and the account
            // under is_AtypeId, before the grid is rebuilt and reloaded.
            PageParams["is_Xtypeid"] = Form.edtBtype.Value;
            PageParams["is_BtypeId"] = Form.edtBtype.Value;
            PageParams["is_AtypeId"] = Form.edtAtype.Value;
            InitGrid();
            RefreshGridData();
        }

        /// <summary>
        ///设置导出报表的标题等Action属性
        /// </summary>
        /// <param name="action"></param>
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The export name appends the current layout, e.g. 客户三栏明细账--数量金额式.
            action.CMReportName = string.Format("客户三栏明细账--{0}",
                Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, System.EventArgs e)
        {
            this.Form.Close();
        }

        protected override void RefreshGridData()
        {
            // This keeps PageParams["GridType"] matching the layout the columns were built for.
            PageParams["GridType"] = Form.ddeMode.Text;
            base.RefreshGridData();
        }

        internal override void DoDropDownEditChange(object sender, EventArgs e)
        {
            // A layout change needs new columns, so InitGrid runs first; reloading alone would
            // keep the previous layout's columns.
            InitGrid();
            RefreshGridData();
        }

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            // Reloads rows only and leaves the columns as they are.
            RefreshGridData();
        }

        public CustomerThreeColDetailAction(CustomerThreeColDetailForm form)
            : base(form)
        {
        }

        public CustomerThreeColDetailAction()
        {
        }

        protected override CustomerThreeColDetailForm CreateForm()
        {
            return GamlReader.LoadForm<CustomerThreeColDetailForm>
                ("FAManage/Report/AssReport/CustomerReport/CustomerThreeColDetail.gaml");
        }
    }
}
