/*
 * Builds the account-by-customer detail ledger report on top of AssReportParenAction. It sets the
 * account selector to a default account taken from PageParams, and it builds the grid columns for
 * the layout chosen in the ddeMode dropdown: amount, quantity-amount or foreign-currency. Changing
 * the layout rebuilds the columns and fetches the data again, and each fetch records the layout
 * text in PageParams as GridType. Picking a new account stores its id in PageParams before the
 * base handler runs, and the report title includes the layout name.
 */
using System;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using ClientCommonLibrary.Common;

using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
	/// <summary>
	/// 科目客户明细账
	/// </summary>
	public class AtypeCustomerDetailAction : AssReportParenAction<AtypeCustomerDetailForm, IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy.AtypeCustomerDetailServiceProxy>
	{
        public AtypeCustomerDetailAction(AtypeCustomerDetailForm form) : base(form)
        {
        }

        public AtypeCustomerDetailAction()
        {
        }

        protected override AtypeCustomerDetailForm CreateForm()
        {
            return GamlReader.LoadForm<AtypeCustomerDetailForm>("FAManage/Report/AssReport/CustomerReport/AtypeCustomerDetail.gaml");
        }

        /// <summary>
        /// 初始加载
        /// </summary>
        public override void Initialize()
        {
            // Prepares the layout dropdown, whose Text decides the column set in InitGrid, before
            // base.Initialize runs.
            InitialAccountMode(Form.ddeMode);
            AddDisplayZeroClumns();
            base.Initialize();
            Form.unaccount.BackColor = "CFFAD8";
            Form.accounted.BackColor = "#F1F7F8";

            //科目查询条件
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0010000000";
            Form.edtAtype.SelectorPageParams["SelectOption"] = new System.Collections.Generic.List<BaseSelectOption>() { BaseSelectOption.Leaf };
            // The default account comes from is_AtypeId, the same key DoSelectorSelected updates
            // when the user picks another account.
            Form.edtAtype.Value = PageParams["is_AtypeId"]; // 设置默认科目.
            // The deferred call reads Value when the dispatcher runs it and looks up the full name
            // among the AtypeCW basics.
            Form.Dispatcher.BeginInvoke(() =>
            {
                // 设置科目名称. 需要先set完默认值, 才能根据默认值获得名称. 所以直接生硬写在这溜儿了.
                Form.edtAtype.Text = base.Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", "");
            });
        }

        /// <summary>
        /// 初始化Grid列
        /// </summary>
        protected override void InitGrid(bool isLoadAType = true)
        {
            // Bands and columns are cleared first, so repeated calls such as those on each layout
            // change do not stack columns.
            grid.RemoveBands();
            grid.Columns.Clear();

            // All three layouts share these five columns; dropdown text that matches no layout
            // leaves only these five.
            var busercode = new TextColumn() { DataField = "busercode", Caption = "客户编号" };
            var bfullname = new TextColumn() { DataField = "bfullname", Caption = "客户全名" };
            var date = new TextColumn() { DataField = "date", Caption = "日期" };
            var number = new TextColumn() { DataField = "number", Caption = "凭证号数" };
            var summary = new TextColumn() { DataField = "summary", Caption = "摘要" };

            grid.Columns.Add(busercode);
            grid.Columns.Add(bfullname);
            grid.Columns.Add(date);
            grid.Columns.Add(number);
            grid.Columns.Add(summary);

            // The layout is chosen by exact comparison with the dropdown text.
            if (Form.ddeMode.Text == "金额式")
            {
                // Amount layout: flat debit, credit, direction and balance columns, with totals
                // shown to 2 decimals and left blank when zero.
                var debittotal = new XWNumberColumn() { DataField = "debittotal", Caption = "借方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 };
                var lendtotal = new XWNumberColumn() { DataField = "lendtotal", Caption = "贷方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 };
                var direction = new TextColumn() { DataField = "direction", Caption = "方向", ReportField = "方向" };
                var balancetotal = new XWNumberColumn() { DataField = "balancetotal", Caption = "余额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 };

                grid.Columns.Add(debittotal);
                grid.Columns.Add(lendtotal);
                grid.Columns.Add(direction);
                grid.Columns.Add(balancetotal);
            }
            else if (Form.ddeMode.Text == "数量金额式")
            {
                // In the quantity-amount layout only the group header columns go into
                // grid.Columns; each child column attaches through its Parent, so for example
                // debitqty and debittotal appear under 借方.
                Column debit = new Column();
                debit = new Column() { Caption = "借方" };
                var debitqty = new XWNumberColumn() { DataField = "debitqty", Caption = "数量", ReportField = "借方数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = debit };
                var debittotal = new XWNumberColumn() { DataField = "debittotal", Caption = "金额", ReportField = "借方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = debit };
                grid.Columns.Add(debit);

                Column lend = new Column() { Caption = "贷方" };
                var lendqty = new XWNumberColumn() { DataField = "lendqty", Caption = "数量", ReportField = "贷方数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = lend };
                var lendtotal = new XWNumberColumn() { DataField = "lendtotal", Caption = "金额", ReportField = "贷方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = lend };
                grid.Columns.Add(lend);

                var direction = new TextColumn() { DataField = "direction", Caption = "方向", ReportField = "方向" };
                grid.Columns.Add(direction);

                Column balance = new Column() { Caption = "余额" };
                var balanceqty = new XWNumberColumn() { DataField = "balanceqty", Caption = "数量", ReportField = "余额数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = balance };
                // The balance group places a unit price, formatted with price4, between the
                // quantity and the amount.
                var balanceprice = new XWNumberColumn() { DataField = "balanceprice", Caption = "单价", ReportField = "余额单价", TypeName = "price4", DisplayEmptyForZero = true, Parent = balance };
                var balancetotal = new XWNumberColumn() { DataField = "balancetotal", Caption = "金额", ReportField = "余额金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = balance };
                grid.Columns.Add(balance);
            }
            else if (Form.ddeMode.Text == "外币金额式")
            {
                // Foreign-currency layout: currency name and rate come first, then each group
                // pairs the original-currency amount with the base-currency amount.
                var foreignname = new TextColumn() { DataField = "foreignname", Caption = "币种" };
                var foreignrate = new XWNumberColumn() { DataField = "foreignrate", Caption = "汇率", TypeName = "price6", DisplayEmptyForZero = true, TextAlign = HorizontalAlignment.Left };
                grid.Columns.Add(foreignname);
                grid.Columns.Add(foreignrate);

                Column debit = new Column();
                debit = new Column() { Caption = "借方" };
                var wdebittotal = new XWNumberColumn() { DataField = "wdebittotal", Caption = "原币", ReportField = "借方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = debit };
                var debittotal = new XWNumberColumn() { DataField = "debittotal", Caption = "本币", ReportField = "借方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = debit };
                grid.Columns.Add(debit);

                Column lend = new Column() { Caption = "贷方" };
                var wlendtotal = new XWNumberColumn() { DataField = "wlendtotal", Caption = "原币", ReportField = "贷方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = lend };
                var lendtotal = new XWNumberColumn() { DataField = "lendtotal", Caption = "本币", ReportField = "贷方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = lend };
                grid.Columns.Add(lend);

                var direction = new TextColumn() { DataField = "direction", Caption = "方向", ReportField = "方向" };
                grid.Columns.Add(direction);

                Column balance = new Column() { Caption = "余额" };
                var wbalancetotal = new XWNumberColumn() { DataField = "wbalancetotal", Caption = "原币", ReportField = "余额原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = balance };
                var balancetotal = new XWNumberColumn() { DataField = "balancetotal", Caption = "本币", ReportField = "余额本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = balance };
                grid.Columns.Add(balance);
            }

            // Runs after all columns exist, so every number column built above is included.
            this.SetNumberColumnsEvent();
        }

        //选择新科目
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Stores the picked account in is_AtypeId before the base handler runs, which keeps
            // PageParams in step with the selector.
            PageParams["is_AtypeId"] = (sender as XWSelectorEdit).Value;
            base.DoSelectorSelected(sender, e);
       }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The layout text is appended; for example, 金额式 gives 科目客户明细账--金额式.
            action.CMReportName = string.Format("科目客户明细账--{0}", Form.ddeMode.Text);
        }

		internal void DoBtnCloseClick(object sender, EventArgs e)
		{
			this.Form.Close();
		}

        internal override void DoDropDownEditChange(object sender, EventArgs e)
        {
            // The columns are rebuilt before the new fetch, so the fetched rows bind to the
            // current layout's fields.
            this.InitGrid();
            RefreshGridData();
        }

        protected override void RefreshGridData()
        {
            // GridType carries the displayed layout with every fetch, including fetches from the
            // refresh button and from layout changes.
            this.PageParams["GridType"] = this.Form.ddeMode.Text;
            base.RefreshGridData();
        }

		internal void BtnRefreshClick(object sender, EventArgs e)
		{
			this.RefreshGridData();
		}
	}
}
