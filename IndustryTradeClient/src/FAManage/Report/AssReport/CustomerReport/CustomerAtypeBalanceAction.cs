/*
 * Drives a customer account-balance report window. On load it picks a grid layout from the
 * ForeignId page parameter, builds the columns for that layout and loads the data. It repeats the
 * same build-then-load sequence whenever the query dialog, the layout drop-down or the customer
 * selector changes. PageParams is the shared state: the query dialog writes into it, is_Xtypeid
 * feeds the customer selector and is copied into is_BtypeId, and RefreshGridData adds GridType
 * from the drop-down text before loading. The drop-down's Text, not its Value, decides which
 * column set InitGrid builds, so InitGrid must run after the mode is set and before the data is
 * refreshed.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer;
using IndustryTradeServer.FAManage;
using IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    public class CustomerAtypeBalanceAction : AssReportParenAction<CustomerAtypeBalanceForm, CustomerAtypeBalanceServiceProxy>
    {
        public override void Initialize()
        {
            // Mode setup runs first, so that ResetGridType can then overwrite the drop-down with
            // the layout implied by ForeignId before any columns are built.
            InitialAccountMode(Form.ddeMode);
            ResetGridType(PageParams.GetValue<int>("ForeignId", 0));
            // isXXKM is set before base.Initialize, so the base setup already sees it.
            this.isXXKM = true;
            base.Initialize();
            // Columns are built after base.Initialize and before the first RefreshGridData, so the
            // loaded rows land in the layout chosen above.
            InitGrid();
            Form.grid.AllowRefreshGrid = true;
            RefreshGridData();

            (Form.edtBtype.SelectorPageParams as IDictionary<string, object>)["SelectOption"] = new List<ClientCommonLibrary.Common.BaseSelectOption>() { ClientCommonLibrary.Common.BaseSelectOption.OnlyEndNode };
            // The customer selector, limited on the line above to end nodes, starts on the
            // customer held in is_Xtypeid.
            Form.edtBtype.Value = PageParams["is_Xtypeid"];
            // The full-name lookup is queued on the dispatcher instead of running inline. Value
            // must already hold an id, since ToString is called on it.
            Form.Dispatcher.BeginInvoke(() => { Form.edtBtype.Text = this.Service.GetBasicFullName(Form.edtBtype.Value.ToString(), "Btype", ""); });
        }

        /// <summary>
        /// Chooses the layout from the currency id. Any positive ForeignId selects Value 3 with the
        /// foreign-currency amount caption. Anything else selects Value 1 with the plain amount
        /// caption, including the default 0 when the key is absent. This method never selects the
        /// quantity-amount layout.
        /// </summary>
        private void ResetGridType(int foreignId)
        {
            if (foreignId > 0)
            {
                Form.ddeMode.Value = 3; Form.ddeMode.Text = "外币金额式";
            }
            else
            {
                Form.ddeMode.Value = 1; Form.ddeMode.Text = "金额式";
            }
        }

        /// <summary>
        /// 点击查询
        /// </summary>
        internal void DoBtnQueryClick(object sender, EventArgs e)
        {
            // The query dialog is modal, and the handler below runs only when the user confirms
            // with Ok.
            var form = PageManager.ShowModal(String.Format("{0}/FAManage/Report/AssReport/CustomerReport/CustomerAtypeBalanceQuery.gaml", "IndustryTrade"));
            form.Ok += (sender1, e1) =>
            {
                // Dialog parameters are merged into this page's PageParams. The layout is then
                // re-derived from the possibly new ForeignId, so choosing a currency switches to
                // the foreign-currency columns before the grid is rebuilt.
                form.PageParams.CopyTo(PageParams as IDictionary<string, object>);
                ResetGridType(PageParams.GetValue<int>("ForeignId", 0));
                InitGrid();
                Form.edtBtype.Value = PageParams["is_Xtypeid"];
                // Unlike Initialize, this name lookup runs synchronously inside the Ok handler.
                Form.edtBtype.Text = this.Service.GetBasicFullName(Form.edtBtype.Value.ToString(), "Btype", "");
                // is_BtypeId is kept equal to is_Xtypeid, the same pairing that DoSelectorSelected
                // keeps.
                PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];
                RefreshGridData();
            };
        }

        /// <summary>
        /// 点击明细
        /// </summary>
        internal void DoBtnDetailClick(object sender, EventArgs e)
        {
            // Opens the detail report as an MDI child and hands it a Clone of the current
            // PageParams, so it starts with the same query settings as this report.
            new CustomerAtypeDetailAction() { PageParams = PageParams.Clone() }.ExecuteMDI();
        }

        /// <summary>
        /// A layout change rebuilds the columns before reloading, so RefreshGridData sends the new
        /// drop-down text as GridType.
        /// </summary>
        internal override void DoDropDownEditChange(object sender, EventArgs e)
        {
            InitGrid();
            RefreshGridData();
        }

        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Both parameter keys receive the picked customer. This override rebuilds and reloads
            // the grid itself and does not call the base handler.
            PageParams["is_BtypeId"] = PageParams["is_Xtypeid"] = (sender as XWSelectorEdit).Value;
            InitGrid();
            RefreshGridData();
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title carries the active layout, for example 客户科目总账--外币金额式 when the
            // foreign-currency mode is selected.
            action.CMReportName = string.Format("客户科目总账--{0}", Form.ddeMode.Text);
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        protected override void RefreshGridData()
        {
            // The layout is sent as the drop-down's display text, not its numeric Value. The
            // captions compared in InitGrid and set in ResetGridType must therefore stay in step
            // with whatever reads GridType.
            PageParams["GridType"] = Form.ddeMode.Text;
            base.RefreshGridData();
        }

        protected override void InitGrid(bool isLoadAType = true)
        {
            // Bands and columns are cleared first, so each rebuild replaces the previous layout
            // instead of appending to it.
            grid.RemoveBands();
            grid.Columns.Clear();
            grid.Columns.Add(new TextColumn() { DataField = "ausercode", Caption = "科目编号" });
            grid.Columns.Add(new TextColumn() { DataField = "afullname", Caption = "科目全名" });
            // The branches match on the exact drop-down captions. Any text other than the
            // quantity-amount or foreign-currency captions falls through to the plain amount
            // layout.
            if (Form.ddeMode.Text == "数量金额式")
            {
                grid.Columns.Add(new TextColumn() { DataField = "inidirection", Caption = "方向", ReportField = "期初方向" });
                // These are grouped headers: each XWNumberColumn joins its group through Parent
                // rather than grid.Columns.Add. ReportField gives repeated captions such as 数量
                // distinct names such as 期初数量 and 借方数量.
                var column = new Column() { Caption = "期初" };
                new XWNumberColumn() { DataField = "iniqty", Caption = "数量", ReportField = "期初数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = column };
                new XWNumberColumn() { DataField = "iniprice", Caption = "单价", ReportField = "期初单价", TypeName = "price4", DisplayEmptyForZero = true, Parent = column };
                new XWNumberColumn() { DataField = "initotal", Caption = "金额", ReportField = "期初金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
                column = new Column() { Caption = "借方" };
                new XWNumberColumn() { DataField = "debitqty", Caption = "数量", ReportField = "借方数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = column };
                new XWNumberColumn() { DataField = "debittotal", Caption = "金额", ReportField = "借方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
                column = new Column() { Caption = "贷方" };
                new XWNumberColumn() { DataField = "lendqty", Caption = "数量", ReportField = "贷方数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = column };
                new XWNumberColumn() { DataField = "lendtotal", Caption = "金额", ReportField = "贷方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
                // The direction columns sit outside the groups, one before the opening figures and
                // one before the balance.
                grid.Columns.Add(new TextColumn() { DataField = "balancedirection", Caption = "方向", ReportField = "余额方向" });
                column = new Column() { Caption = "余额" };
                new XWNumberColumn() { DataField = "balanceqty", Caption = "数量", ReportField = "余额数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = column };
                new XWNumberColumn() { DataField = "balanceprice", Caption = "单价", ReportField = "余额单价", TypeName = "price4", DisplayEmptyForZero = true, Parent = column };
                new XWNumberColumn() { DataField = "balancetotal", Caption = "金额", ReportField = "余额金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
            }
            else if (Form.ddeMode.Text == "外币金额式")
            {
                // The foreign layout adds a currency column and pairs an original-currency and a
                // local-currency amount in each group, with no quantity or price columns.
                grid.Columns.Add(new TextColumn() { DataField = "foreignname", Caption = "币种" });
                grid.Columns.Add(new TextColumn() { DataField = "inidirection", Caption = "方向", ReportField = "期初方向" });
                var column = new Column() { Caption = "期初" };
                new XWNumberColumn() { DataField = "iniwtotal", Caption = "原币", ReportField = "期初原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                new XWNumberColumn() { DataField = "initotal", Caption = "本币", ReportField = "期初本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
                column = new Column() { Caption = "借方" };
                new XWNumberColumn() { DataField = "wdebittotal", Caption = "原币", ReportField = "借方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                new XWNumberColumn() { DataField = "debittotal", Caption = "本币", ReportField = "借方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
                column = new Column() { Caption = "贷方" };
                new XWNumberColumn() { DataField = "wlendtotal", Caption = "原币", ReportField = "贷方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                new XWNumberColumn() { DataField = "lendtotal", Caption = "本币", ReportField = "贷方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
                grid.Columns.Add(new TextColumn() { DataField = "balancedirection", Caption = "方向", ReportField = "余额方向" });
                column = new Column() { Caption = "余额" };
                new XWNumberColumn() { DataField = "balancewtotal", Caption = "原币", ReportField = "余额原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                new XWNumberColumn() { DataField = "balancetotal", Caption = "本币", ReportField = "余额本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
            }
            else
            {
                // The plain layout is flat, with one column per figure and no group headers, so
                // ReportField is set only on the direction columns.
                grid.Columns.Add(new TextColumn() { DataField = "inidirection", Caption = "方向", ReportField = "期初方向" });
                grid.Columns.Add(new XWNumberColumn() { DataField = "initotal", Caption = "期初金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(new XWNumberColumn() { DataField = "debittotal", Caption = "借方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(new XWNumberColumn() { DataField = "lendtotal", Caption = "贷方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(new TextColumn() { DataField = "balancedirection", Caption = "方向", ReportField = "余额方向" });
                grid.Columns.Add(new XWNumberColumn() { DataField = "balancetotal", Caption = "余额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
            }

            // This runs after every column of the chosen layout exists, so the newly created
            // number columns are the ones it sees.
            SetNumberColumnsEvent();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            // Reloads the data with the current columns; the layout is not rebuilt here.
            this.RefreshGridData();
        }

        public CustomerAtypeBalanceAction(CustomerAtypeBalanceForm form)
            : base(form)
        {
        }

        public CustomerAtypeBalanceAction()
            : base()
        {
        }

        protected override CustomerAtypeBalanceForm CreateForm()
        {
            // Builds the form from its GAML markup file.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<CustomerAtypeBalanceForm>(
                "FAManage/Report/AssReport/CustomerReport/CustomerAtypeBalance.gaml");
        }
    }
}
