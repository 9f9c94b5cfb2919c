/*
 * Drives a ledger screen that lists supplier detail rows for the account chosen in edtAtype.
 * Initialize prepares the mode dropdown and the selector, then looks up the selector's display
 * name later on the dispatcher queue. InitGrid rebuilds every column from the current ddeMode
 * text, and RefreshGridData copies that same text into PageParams["GridType"] before the base
 * class reloads. The handlers share state through PageParams: "is_AtypeId" holds the chosen
 * account and "GridType" holds the layout mode. A mode change must rebuild the columns before
 * refreshing, so the data that arrives matches the new layout.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;


namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
    /// <summary>
    /// 财务管理/报表/辅助明细查询/科目辅助明细统计表
    /// </summary>
    public class AtypeVendorDetailAction : AssReportParenAction<AtypeVendorDetailForm, AtypeVendorDetailServiceProxy>
    {
        /// <summary>
        /// Fills the mode dropdown and adds the zero-display columns before base.Initialize runs,
        /// then styles the form and seeds the selector after it.
        /// </summary>
        public override void Initialize()
        {
            this.InitialAccountMode(this.Form.ddeMode);
            this.AddDisplayZeroClumns();

            base.Initialize();

            this.Form.unaccount.BackColor = "CFFAD8";
            this.Form.accounted.BackColor = "#F1F7F8";

            // Passes "CheckAssis" as an opaque flag string to the selector page, and
            // IsUnEndCanSelect as its only select option.
            this.Form.edtAtype.SelectorPageParams["CheckAssis"] = "0100000000";
            this.Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.IsUnEndCanSelect };
            // Starts from the account id in PageParams, which DoSelectorSelected overwrites on
            // each new pick.
            this.Form.edtAtype.Value = this.PageParams["is_AtypeId"];

            // The full-name lookup is queued on the dispatcher rather than run inline, so it
            // happens after Initialize returns; it expects Value to be non-null by then.
            this.Form.Dispatcher.BeginInvoke(() =>
            {
                // Only the shown Text changes; Value keeps the raw id that queries use.
                this.Form.edtAtype.Text = this.Service.GetBasicFullName(this.Form.edtAtype.Value.ToString(), "AtypeCW", "");
            });
        }        


        /// <summary>
        /// Clears bands and columns first, so repeated calls after mode changes never stack
        /// duplicate columns.
        /// </summary>
        protected override void InitGrid(bool isLoadAType = true)
        {
            this.grid.RemoveBands();
            this.grid.Columns.Clear();

            // The first five text columns are added in every mode; only the columns after them
            // depend on ddeMode.
            this.grid.Columns.Add(new TextColumn() { DataField = "busercode", Caption = "供应商编号" });
            this.grid.Columns.Add(new TextColumn() { DataField = "bfullname", Caption = "供应商全名" });
            this.grid.Columns.Add(new TextColumn() { DataField = "date", Caption = "日期" });
            this.grid.Columns.Add(new TextColumn() { DataField = "number", Caption = "凭证号数" });
            this.grid.Columns.Add(new TextColumn() { DataField = "summary", Caption = "摘要" });
            // Modes are matched by exact dropdown text, so any other text yields just the five
            // shared columns.
            if (this.Form.ddeMode.Text == "金额式")
            {
                // The flat amount layout has debit, credit, direction and balance, each amount
                // shown to 2 decimals with zeros left blank.
                this.grid.Columns.Add(new XWNumberColumn() { DataField = "debittotal", Caption = "借方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                this.grid.Columns.Add(new XWNumberColumn() { DataField = "lendtotal", Caption = "贷方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                this.grid.Columns.Add(new TextColumn() { DataField = "direction", Caption = "方向", ReportField = "方向" });
                this.grid.Columns.Add(new XWNumberColumn() { DataField = "balancetotal", Caption = "余额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
            }
            else if (this.Form.ddeMode.Text == "数量金额式")
            {
                // The child number columns below are never added to the grid directly; setting
                // Parent attaches them under this group header, which alone is added to the grid.
                Column debitColumn = new Column();
                debitColumn = new Column() { Caption = "借方" };
                new XWNumberColumn()
                {
                    DataField = "debitqty",
                    Caption = "数量",
                    ReportField = "借方数量",
                    TypeName = "qty",
                    DisplayEmptyForZero = true,
                    Parent = debitColumn
                };
                new XWNumberColumn()
                {
                    DataField = "debittotal",
                    Caption = "金额",
                    ReportField = "借方金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = debitColumn
                };
                this.grid.Columns.Add(debitColumn);

                Column lendColumn = new Column() { Caption = "贷方" };
                new XWNumberColumn()
                {
                    DataField = "lendqty",
                    Caption = "数量",
                    ReportField = "贷方数量",
                    TypeName = "qty",
                    DisplayEmptyForZero = true,
                    Parent = lendColumn
                };
                new XWNumberColumn()
                {
                    DataField = "lendtotal",
                    Caption = "金额",
                    ReportField = "贷方金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = lendColumn
                };
                this.grid.Columns.Add(lendColumn);
                // Direction stays a flat column placed between the credit and balance groups, as
                // in the other two layouts.
                this.grid.Columns.Add(new TextColumn() { DataField = "direction", Caption = "方向", ReportField = "方向" });

                Column balanceColumn = new Column() { Caption = "余额" };
                new XWNumberColumn()
                {
                    DataField = "balanceqty",
                    Caption = "数量",
                    ReportField = "余额数量",
                    TypeName = "qty",
                    DisplayEmptyForZero = true,
                    Parent = balanceColumn
                };
                // Balance is the only group with a unit price column, formatted with the "price4"
                // type; the debit and credit groups carry quantity and amount only.
                new XWNumberColumn()
                {
                    DataField = "balanceprice",
                    Caption = "单价",
                    ReportField = "余额单价",
                    TypeName = "price4",
                    DisplayEmptyForZero = true,
                    Parent = balanceColumn
                };
                new XWNumberColumn()
                {
                    DataField = "balancetotal",
                    Caption = "金额",
                    ReportField = "余额金额",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = balanceColumn
                };
                this.grid.Columns.Add(balanceColumn);
            }
            else if (this.Form.ddeMode.Text == "外币金额式")
            {
                // The foreign currency layout puts currency and rate first as flat columns, then
                // pairs each w-prefixed original currency field with its home currency field
                // inside a group.
                this.grid.Columns.Add(new TextColumn() { DataField = "foreignname", Caption = "币种" });
                this.grid.Columns.Add(new XWNumberColumn() { DataField = "foreignrate", Caption = "汇率", TypeName = "price6", TextAlign = HorizontalAlignment.Left, DisplayEmptyForZero = true });
                Column debitColumn = new Column();
                debitColumn = new Column() { Caption = "借方" };
                new XWNumberColumn()
                {
                    DataField = "wdebittotal",
                    Caption = "原币",
                    ReportField = "借方原币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = debitColumn
                };
                new XWNumberColumn()
                {
                    DataField = "debittotal",
                    Caption = "本币",
                    ReportField = "借方本币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = debitColumn
                };
                this.grid.Columns.Add(debitColumn);

                Column lendColumn = new Column() { Caption = "贷方" };
                new XWNumberColumn()
                {
                    DataField = "wlendtotal",
                    Caption = "原币",
                    ReportField = "贷方原币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = lendColumn
                };
                new XWNumberColumn()
                {
                    DataField = "lendtotal",
                    Caption = "本币",
                    ReportField = "贷方本币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = lendColumn
                };
                this.grid.Columns.Add(lendColumn);
                this.grid.Columns.Add(new TextColumn() { DataField = "direction", Caption = "方向", ReportField = "方向" });

                Column balanceColumn = new Column() { Caption = "余额" };
                new XWNumberColumn()
                {
                    DataField = "wbalancetotal",
                    Caption = "原币",
                    ReportField = "余额原币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = balanceColumn
                };
                new XWNumberColumn()
                {
                    DataField = "balancetotal",
                    Caption = "本币",
                    ReportField = "余额本币",
                    TypeName = "accounttotal",
                    DisplayEmptyForZero = true,
                    DecimalDigits = 2,
                    Parent = balanceColumn
                };
                this.grid.Columns.Add(balanceColumn);
            }           
            // Runs once, after the columns for whichever mode was picked are all in place.
            this.SetNumberColumnsEvent();
        }

        /// <summary>
        /// Stores the new account id before calling base, so whatever base does next already sees
        /// the new selection.
        /// </summary>
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            this.PageParams["is_AtypeId"] = (sender as XWSelectorEdit).Value;     
            base.DoSelectorSelected(sender, e);
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);

            // Set after base.SetReportTitle so this name replaces any name base set; for example,
            // in mode "数量金额式" the title becomes "科目供应商明细账--数量金额式".
            action.CMReportName = string.Format("科目供应商明细账--{0}", this.Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        /// <summary>
        /// GridType is rewritten from the dropdown on every refresh, so the requested data shape
        /// follows the mode currently shown.
        /// </summary>
        protected override void RefreshGridData()
        {
            this.PageParams["GridType"] = this.Form.ddeMode.Text;
            base.RefreshGridData();
        }

        /// <summary>
        /// Columns are rebuilt before data is reloaded, so rows for the new mode bind to the fields
        /// of the new layout.
        /// </summary>
        internal override void DoDropDownEditChange(object sender, EventArgs e)
        {
            this.InitGrid();
            this.RefreshGridData();
        }

        /// <summary>
        /// Reloads with the current mode and account and leaves the column layout as it is.
        /// </summary>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            this.RefreshGridData();
        }

       #region 构造方法
        public AtypeVendorDetailAction(AtypeVendorDetailForm form)
            : base(form)
        { }

       public AtypeVendorDetailAction() { }
       #endregion

       /// <summary>
       /// Loads the form layout from the gaml file at this relative path and types it as
       /// AtypeVendorDetailForm.
       /// </summary>
       protected override AtypeVendorDetailForm CreateForm()
       {
           return Galbenia.Windows.Gaml.GamlReader.LoadForm<AtypeVendorDetailForm>("FAManage/Report/AssReport/VendorReport/AtypeVendorDetail.gaml");
       }
    }
}
