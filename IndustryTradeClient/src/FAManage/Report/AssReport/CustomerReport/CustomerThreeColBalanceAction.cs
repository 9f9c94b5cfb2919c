/*
 * Drives a customer three-column general ledger report page. It picks a display mode, builds grid
 * columns to match that mode, and reloads data through the inherited refresh. The mode comes from
 * the "ForeignId" page parameter at start-up and after each query dialog, and it can also be
 * changed in the mode dropdown. Every one of these paths rebuilds columns with InitGrid before
 * calling RefreshGridData, which stamps the mode into PageParams as "GridType". PageParams is the
 * shared state: the query dialog copies its values in, selector picks write customer and account
 * ids back, and the detail page receives a clone.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    public class CustomerThreeColBalanceAction : AssReportParenAction<CustomerThreeColBalanceForm, CustomerThreeColBalanceServiceProxy>
    {
        /// <summary>
        /// Order matters here: the mode is set before base.Initialize and InitGrid, so the first
        /// column layout and the first data load both use it. Grid refreshing is switched on after
        /// the columns exist, just before the first load.
        /// </summary>
        public override void Initialize()
        {
            InitialAccountMode(Form.ddeMode);
            // A missing "ForeignId" defaults to 0, which selects the plain amount mode.
            ResetGridType(PageParams.GetValue<int>("ForeignId", 0));
            base.Initialize();
            InitGrid();
            Form.grid.AllowRefreshGrid = true;
            RefreshGridData();
            Form.edtBtype.Value = PageParams["is_Xtypeid"];
            (Form.edtAtype.SelectorPageParams as Dictionary<string, object>)["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.None };
            (Form.edtBtype.SelectorPageParams as Dictionary<string, object>)["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.None };
            // The full-name lookup is queued on the form's dispatcher, so it runs after Initialize
            // returns rather than inline; the query handler below does the same lookups
            // synchronously.
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtBtype.Text = Service.GetBasicFullName(Form.edtBtype.Value.ToString(), "Btype", "");
            });
            (Form.edtAtype.SelectorPageParams as Dictionary<string, object>)["CheckAssis"] = "0010000000";
            // The account selector's value comes from "is_AtypeId", and its display name is looked
            // up with the kind "AtypeCW", not the "Btype" kind used for the customer.
            Form.edtAtype.Value = PageParams["is_AtypeId"];
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
            });
        }

        #region 查询
        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            // Opens the query page modally; nothing on this page changes unless the user confirms
            // with Ok.
            var form = PageManager.ShowModal("{0}/FAManage/Report/AssReport/CustomerReport/CustomerThreeColBalanceQuery.gaml".FormatEx("IndustryTrade"));
            form.Ok += (sender1, e1) =>
            {
                // Query values overwrite the current PageParams, so the mode is recomputed from
                // the possibly new "ForeignId" and the columns are rebuilt before any data is
                // loaded.
                form.PageParams.CopyTo(PageParams);
                ResetGridType(PageParams.GetValue<int>("ForeignId", 0));
                InitGrid();
                Form.edtBtype.Value = PageParams["is_Xtypeid"];
                Form.edtBtype.Text = Service.GetBasicFullName(Form.edtBtype.Value.ToString(), "Btype", "");
                // "is_Xtypeid" is mirrored into "is_BtypeId" so both keys hold the same customer
                // id, the same pairing DoSelectorSelected keeps.
                PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];
                Form.edtAtype.Value = PageParams["is_AtypeId"];
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
                PageParams["is_AtypeId"] = PageParams["is_AtypeId"];
                RefreshGridData();
            };
        }
        #endregion

        #region 明细
        internal void DoBtnDetailClick(object sender, EventArgs e)
        {
            var action = new CustomerThreeColDetailAction();
            // The detail page gets PageParams.Clone() instead of this page's own dictionary, plus
            // the current mode text under "DisplayMode".
            action.PageParams = PageParams.Clone();
            action.PageParams["DisplayMode"] = Form.ddeMode.Text;
            action.ExecuteMDI();
        }
        #endregion

        /// <summary>
        /// Rebuilds every column from scratch. Old bands and columns are cleared, then a date band
        /// with year and month children and a summary column always come first, and the numeric
        /// columns depend on the mode text. For example, the mode "外币金额式" adds a currency column,
        /// debit and credit bands that each hold original and local amounts, a direction column and
        /// a balance band. A mode text that matches none of the three branches leaves only the date
        /// and summary columns. The isLoadAType argument is not read here.
        /// </summary>
        protected override void InitGrid(bool isLoadAType = true)
        {
            //表头
            grid.RemoveBands();
            grid.Columns.Clear();

            // Child columns attach to the band through Parent rather than through
            // grid.Columns.Add; only the band itself is added to the grid.
            var col = new Column { Caption = "日期", Width = DataGridLength.SizeToCells };
            new TextColumn { DataField = "year", Caption = "年", ReportField = "年", Parent = col };
            new TextColumn { DataField = "month", Caption = "月", ReportField = "月", Parent = col };
            grid.Columns.Add(col);
            grid.Columns.Add(new TextColumn { DataField = "summary", Caption = "摘要" });

            //数据列
            if (Form.ddeMode.Text == "金额式")
            {
                // Amount mode: flat debit, credit, direction and balance columns, with zeros shown
                // blank and two decimals.
                grid.Columns.Add(new XWNumberColumn { DataField = "debittotal", Caption = "借方", DisplayEmptyForZero = true, TypeName = "accounttotal", DecimalDigits = 2 });
                grid.Columns.Add(new XWNumberColumn { DataField = "lendtotal", Caption = "贷方", DisplayEmptyForZero = true, TypeName = "accounttotal", DecimalDigits = 2 });

                grid.Columns.Add(new TextColumn { DataField = "balancedirection", Caption = "方向" });
                grid.Columns.Add(new XWNumberColumn { DataField = "balancetotal", Caption = "余额", DisplayEmptyForZero = true, TypeName = "accounttotal", DecimalDigits = 2 });
            }
            else if (Form.ddeMode.Text == "数量金额式")
            {
                // Quantity-amount mode: the debit and credit bands each pair a quantity with an
                // amount, and the balance band also carries a unit price typed "price4".
                col = new Column { Caption = "借方" };
                new XWNumberColumn { DataField = "debitqty", Caption = "数量", ReportField = "借方数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = col };
                new XWNumberColumn { DataField = "debittotal", Caption = "金额", ReportField = "借方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = col };
                grid.Columns.Add(col);
                col = new Column { Caption = "贷方" };
                new XWNumberColumn { DataField = "lendqty", Caption = "数量", ReportField = "贷方数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = col };
                new XWNumberColumn { DataField = "lendtotal", Caption = "金额", ReportField = "贷方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = col };
                grid.Columns.Add(col);

                grid.Columns.Add(new TextColumn { DataField = "balancedirection", Caption = "方向" });
                col = new Column { Caption = "余额" };
                new XWNumberColumn { DataField = "balanceqty", Caption = "数量", ReportField = "余额数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = col };
                new XWNumberColumn { DataField = "balanceprice", Caption = "单价", ReportField = "余额单价", TypeName = "price4", DisplayEmptyForZero = true, Parent = col };
                new XWNumberColumn { DataField = "balancetotal", Caption = "金额", ReportField = "余额金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = col };
                grid.Columns.Add(col);
            }
            else if (Form.ddeMode.Text == "外币金额式")
            {
                // In foreign-currency mode, per the captions, fields prefixed with "w" hold
                // original-currency amounts and the unprefixed fields hold local-currency amounts.
                grid.Columns.Add(new TextColumn { DataField = "foreignname", Caption = "币种" });

                col = new Column { Caption = "借方" };
                new XWNumberColumn { DataField = "wdebittotal", Caption = "原币", ReportField = "借方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = col };
                new XWNumberColumn { DataField = "debittotal", Caption = "本币", ReportField = "借方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = col };
                grid.Columns.Add(col);
                col = new Column { Caption = "贷方" };
                new XWNumberColumn { DataField = "wlendtotal", Caption = "原币", ReportField = "贷方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = col };
                new XWNumberColumn { DataField = "lendtotal", Caption = "本币", ReportField = "贷方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = col };
                grid.Columns.Add(col);

                grid.Columns.Add(new TextColumn { DataField = "balancedirection", Caption = "方向" });
                col = new Column { Caption = "余额" };
                new XWNumberColumn { DataField = "balancewtotal", Caption = "原币", ReportField = "余额原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = col };
                new XWNumberColumn { DataField = "balancetotal", Caption = "本币", ReportField = "余额本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = col };
                grid.Columns.Add(col);
            }
            SetNumberColumnsEvent();
        }

        /// <summary>
        /// The current selector values are copied into PageParams before the base handling runs, so
        /// the parameters already name the newly picked customer and account.
        /// </summary>
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            PageParams["is_Xtypeid"] = Form.edtBtype.Value;
            PageParams["is_BtypeId"] = Form.edtBtype.Value;
            PageParams["is_AtypeId"] = Form.edtAtype.Value;
            base.DoSelectorSelected(sender, e);
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The report title carries the current mode text; in amount mode, for example, it
            // reads "客户三栏总账--金额式".
            action.CMReportName = "客户三栏总账--{0}".FormatEx(Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// A ForeignId above 0 selects foreign-currency mode, and 0 or a negative id selects plain
        /// amount mode; for example, ForeignId 3 gives Money and "外币金额式". Both Value and Text are
        /// set because InitGrid and RefreshGridData branch on Text.
        /// </summary>
        private void ResetGridType(int foreignId)
        {
            if (foreignId > 0)
            {
                Form.ddeMode.Value = ControlLib.GridDataType.Money;
                Form.ddeMode.Text = "外币金额式";
            }
            else
            {
                Form.ddeMode.Value = ControlLib.GridDataType.Amount;
                Form.ddeMode.Text = "金额式";
            }
        }

        protected override void RefreshGridData()
        {
            // The mode text goes into "GridType" before the base refresh, so the data load sees
            // the same mode the columns were built for.
            PageParams["GridType"] = Form.ddeMode.Text;
            base.RefreshGridData();
        }

        /// <summary>
        /// Changing the mode dropdown rebuilds the columns first, so the reloaded data lands in a
        /// layout that has the fields for the new mode.
        /// </summary>
        internal override void DoDropDownEditChange(object sender, EventArgs e)
        {
            InitGrid();
            RefreshGridData();
        }
        #region 刷新
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }
        #endregion

        #region 构造函数
        public CustomerThreeColBalanceAction(CustomerThreeColBalanceForm form)
            : base(form)
        { }

        public CustomerThreeColBalanceAction() { }

        #endregion

        protected override CustomerThreeColBalanceForm CreateForm()
        {
            // Loads the page layout from its gaml file.
            return GamlReader.LoadForm<CustomerThreeColBalanceForm>("FAManage/Report/AssReport/CustomerReport/CustomerThreeColBalance.gaml");
        }
    }
}
