/*
 * Runs a report page that lists customer balances under one selected account, in one of three
 * layouts chosen by the Form.ddeMode drop-down. Initialize sets the mode from page parameters,
 * builds the grid columns for that mode and loads the data. The query dialog and a mode change
 * then rebuild the columns and reload in the same order. PageParams holds the query state shared
 * by the query dialog, the data refresh and the detail page. The mode text decides the column
 * layout, the GridType parameter and the report title.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.CommonBox;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// Report page action bound to AtypeCustomerBalanceForm and AtypeCustomerBalanceServiceProxy.
    /// It keeps the last cross-type id in FSelBaseTypeId so it can be passed to the detail page.
    /// </summary>
    public class AtypeCustomerBalanceAction : AssReportParenAction<AtypeCustomerBalanceForm, AtypeCustomerBalanceServiceProxy>
    {
        /// <summary>
        /// Order matters here: the mode must be selected before InitGrid, because the columns are
        /// chosen from Form.ddeMode.Text, and RefreshGridData also sends that text as GridType.
        /// </summary>
        public override void Initialize()
        {
            InitialAccountMode(Form.ddeMode);
            // A missing SelectIndex falls back to 0, the first mode; values other than 0, 1 or 2
            // leave the current selection unchanged.
            ResetGridType(PageParams.GetValue<int>("SelectIndex", 0));
            AddDisplayZeroClumns();
            base.Initialize();
            InitGrid();
            RefreshGridData();
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0010000000";
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.MethodOptions };
            // The account id comes straight from the caller's is_AtypeId parameter.
            Form.edtAtype.Value = PageParams["is_AtypeId"];
            // Falls back to an empty string when the caller passed no is_Xtypeid.
            FSelBaseTypeId = PageParams.GetValue<string>("is_Xtypeid", "");
            // Queued on the UI dispatcher, so the display name is looked up from the service after
            // the current initialization work has finished.
            Form.Dispatcher.BeginInvoke(() => Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", ""));
        }

        public AtypeCustomerBalanceAction(AtypeCustomerBalanceForm form)
            : base(form)
        {

        }

        public AtypeCustomerBalanceAction():base()
        {

        }

        /// <summary>
        /// Opens the query page modally; nothing changes here until the user confirms with Ok.
        /// </summary>
        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            var form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AssReport/CustomerReport/AtypeCustomerBalanceQuery.gaml", "IndustryTrade"));
            form.Ok += (sender1, e1) =>
            {
                // Query results overwrite this page's parameters, so the later steps read the new
                // account, type and currency choices.
                form.PageParams.CopyTo(PageParams);
                //改变查询模式
                if (PageParams.GetValue<int>("ForeignId", 0) == 0)
                    ResetGridType(0);
                else ResetGridType(2);
                // Columns are rebuilt only after the mode is reset, so the layout matches the new
                // mode before the data is reloaded.
                InitGrid();

                Form.edtAtype.Value = PageParams["is_AtypeId"];
                FSelBaseTypeId = PageParams.GetValue<string>("is_Xtypeid", "");
                Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
                Form.Dispatcher.BeginInvoke(() => Form.edtAtype.Text = Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", ""));
                RefreshGridData();
            };
        }

        /// <summary>
        /// Last is_Xtypeid read from page parameters, or empty when there was none; it is forwarded
        /// to the detail page as AllSelTypeId.
        /// </summary>
        private string FSelBaseTypeId = "";

        /// <summary>
        /// Asks whether to open the detail ledger for the selected customer (result 0) or for all
        /// customers (result 1), then opens it as an MDI page.
        /// </summary>
        internal void DoBtnDetailClick(object sender, EventArgs e)
        {
            var action = new MultiRadioBoxAction();
            action.PageParams["title"] = "请选择";
            action.PageParams["items"] = new string[] { "当前客户","所有客户" };
            action.ExecuteModal();
            action.Form.Ok += (s1, e1) =>
            {
                var i = action.Form.PageParams.GetValue<int>("result", 0);
                // The result defaults to 0, so a missing answer counts as current customer. That
                // choice needs a selected row with a non-empty btypeid; otherwise only a message
                // is shown.
                if (i == 0 && (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("btypeid", string.Empty))))
                    Galbenia.Windows.Common.MessageBox.Show("请选择一个客户再查看明细账。");
                else
                {
                    PageParams["AllSelTypeId"] = FSelBaseTypeId;
                    var acion = new AtypeCustomerDetailAction();
                    // The detail page gets a copy of the parameters, so its own changes stay out
                    // of this page's PageParams. AllSelTypeId is written before the copy so that
                    // it is carried along.
                    acion.PageParams = PageParams.Clone();
                    // For the current customer both ids come from the row's btypeid. For all
                    // customers is_BtypeId is empty and is_Xtypeid keeps this page's value.
                    acion.PageParams["is_BtypeId"] = i == 0 ? grid.SelectedRowData["btypeid"].ToString() : "";
                    acion.PageParams["is_Xtypeid"] = i == 0 ? grid.SelectedRowData.GetValue<string>("btypeid") : PageParams["is_Xtypeid"];
                    // Passes true when all customers were chosen.
                    acion.PageParams["DetailList"] = GetBalanceDetailList(i != 0);
                    // Zero rows are shown in the detail exactly when the filter-zero box here is
                    // unchecked.
                    acion.PageParams["ShowZeroDetail"] = !Form.chkFilterZero.IsChecked;
                    //切换模式后，详细账单也切换模式
                    acion.PageParams["DisplayMode"] = Form.ddeMode.Text;
                    acion.ExecuteMDI();
                }
            };
        }

        /// <summary>
        /// Clears bands and columns first, so repeated calls after a mode change never stack
        /// columns. Group headers are plain Columns; their number columns attach through Parent,
        /// and only the header is added to the grid.
        /// </summary>
        protected override void InitGrid(bool isLoadAType = true)
        {
            grid.RemoveBands();
            grid.Columns.Clear();
            grid.Columns.Add(new TextColumn() { DataField = "busercode", Caption = "客户编号" });
            grid.Columns.Add(new TextColumn() { DataField = "bfullname", Caption = "客户全名" });

            // Quantity-amount layout: opening, debit, credit and balance groups with quantity
            // columns and money columns, plus unit price for opening and balance.
            if (Form.ddeMode.Text == "数量金额式")
            {
                grid.Columns.Add(new TextColumn() { DataField = "inidirection", Caption = "方向", ReportField = "期初方向" });
                var weiCol1 = new Column() { Caption = "期初" };
                var weiCol2 = new XWNumberColumn() { DataField = "iniqty", Caption = "数量", ReportField = "期初数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = weiCol1 };
                var weiCol3 = new XWNumberColumn() { DataField = "iniprice", Caption = "单价", ReportField = "期初单价", TypeName = "price4", DisplayEmptyForZero = true, Parent = weiCol1 };
                var weiCol4 = new XWNumberColumn() { DataField = "initotal", Caption = "金额", ReportField = "期初金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = weiCol1 };
                grid.Columns.Add(weiCol1);

                var weiCol5 = new Column() { Caption = "借方" };
                var weiCol6 = new XWNumberColumn() { DataField = "debitqty", Caption = "数量", ReportField = "借方数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = weiCol5 };
                var weiCol7 = new XWNumberColumn() { DataField = "debittotal", Caption = "金额", ReportField = "借方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = weiCol5 };
                grid.Columns.Add(weiCol5);

                var weiCol8 = new Column() { Caption = "贷方" };
                var weiCol9 = new XWNumberColumn() { DataField = "lendqty", Caption = "数量", ReportField = "贷方数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = weiCol8 };
                var weiCol10 = new XWNumberColumn() { DataField = "lendtotal", Caption = "金额", ReportField = "贷方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = weiCol8 };
                grid.Columns.Add(weiCol8);

                grid.Columns.Add(new TextColumn() { DataField = "balancedirection", Caption = "方向", ReportField = "余额方向" });
                var weiCol11 = new Column() { Caption = "余额" };
                var weiCol12 = new XWNumberColumn() { DataField = "balanceqty", Caption = "数量", ReportField = "余额数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = weiCol11 };
                var weiCol13 = new XWNumberColumn() { DataField = "balanceprice", Caption = "单价", ReportField = "余额单价", TypeName = "price4", DisplayEmptyForZero = true, Parent = weiCol11 };
                var weiCol14 = new XWNumberColumn() { DataField = "balancetotal", Caption = "金额", ReportField = "余额金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = weiCol11 };
                grid.Columns.Add(weiCol11);
            }
            else if (Form.ddeMode.Text == "外币金额式")
            {
                // Foreign-currency layout adds a currency column, and each group pairs the
                // original-currency amount (w-prefixed fields) with the local-currency amount.
                grid.Columns.Add(new TextColumn() { DataField = "foreignname", Caption = "币种" });
                grid.Columns.Add(new TextColumn() { DataField = "inidirection", Caption = "方向", ReportField = "期初方向" });
                var weiCol1 = new Column() { Caption = "期初" };
                var weiCol2 = new XWNumberColumn() { DataField = "iniwtotal", Caption = "原币", ReportField = "期初原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = weiCol1 };
                var weiCol3 = new XWNumberColumn() { DataField = "initotal", Caption = "本币", ReportField = "期初本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = weiCol1 };
                grid.Columns.Add(weiCol1);

                var weiCol5 = new Column() { Caption = "借方" };
                var weiCol6 = new XWNumberColumn() { DataField = "wdebittotal", Caption = "原币", ReportField = "借方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = weiCol5 };
                var weiCol7 = new XWNumberColumn() { DataField = "debittotal", Caption = "本币", ReportField = "借方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = weiCol5 };
                grid.Columns.Add(weiCol5);

                var weiCol8 = new Column() { Caption = "贷方" };
                var weiCol9 = new XWNumberColumn() { DataField = "wlendtotal", Caption = "原币", ReportField = "贷方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = weiCol8 };
                var weiCol10 = new XWNumberColumn() { DataField = "lendtotal", Caption = "本币", ReportField = "贷方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = weiCol8 };
                grid.Columns.Add(weiCol8);

                grid.Columns.Add(new TextColumn() { DataField = "balancedirection", Caption = "方向", ReportField = "余额方向" });
                var weiCol11 = new Column() { Caption = "余额" };
                var weiCol12 = new XWNumberColumn() { DataField = "balancewtotal", Caption = "原币", ReportField = "余额原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = weiCol11 };
                var weiCol13 = new XWNumberColumn() { DataField = "balancetotal", Caption = "本币", ReportField = "余额本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = weiCol11 };
                grid.Columns.Add(weiCol11);
            }
            else
            {
                // Any other mode text gets the plain amount layout with ungrouped columns.
                grid.Columns.Add(new TextColumn() { DataField = "inidirection", Caption = "方向", ReportField = "期初方向" });
                grid.Columns.Add(new XWNumberColumn() { DataField = "initotal", Caption = "期初金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(new XWNumberColumn() { DataField = "debittotal", Caption = "借方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(new XWNumberColumn() { DataField = "lendtotal", Caption = "贷方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });

                grid.Columns.Add(new TextColumn() { DataField = "balancedirection", Caption = "方向", ReportField = "余额方向" });
                grid.Columns.Add(new XWNumberColumn() { DataField = "balancetotal", Caption = "余额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
            }

            // Runs after every layout branch, once the new column set is complete.
            SetNumberColumnsEvent();
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // The chosen account id goes into PageParams before the base handler runs, so the base
            // handler sees the new id.
            PageParams["is_AtypeId"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title carries the current mode, e.g. mode 外币金额式 gives 科目客户总账--外币金额式.
            action.CMReportName = string.Format("科目客户总账--{0}", Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }

        protected override void RefreshGridData()
        {
            // The mode text is sent as GridType on every refresh, keeping the data shape in line
            // with the columns InitGrid built.
            PageParams["GridType"] = Form.ddeMode.Text;
            base.RefreshGridData();
        }


        /// <summary>
        /// A mode switch needs both steps: new columns first, then data loaded for that mode.
        /// </summary>
        internal override void DoDropDownEditChange(object sender, EventArgs e)
        {
            InitGrid();
            RefreshGridData();
        }

        /// <summary>
        /// Only 0, 1 and 2 map to a drop-down index; any other value leaves the current mode
        /// unchanged.
        /// </summary>
        private void ResetGridType(int SelectIndex)
        {
            if (SelectIndex == 0)
                Form.ddeMode.SelectedIndex = 0;
            else if (SelectIndex == 1)
                Form.ddeMode.SelectedIndex = 1;
            else if (SelectIndex == 2)
                Form.ddeMode.SelectedIndex = 2;
        }

        /// <summary>
        /// Builds the page's form from its Gaml layout file.
        /// </summary>
        protected override AtypeCustomerBalanceForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeCustomerBalanceForm>("FAManage/Report/AssReport/CustomerReport/AtypeCustomerBalance.gaml");
        }
    }
}
