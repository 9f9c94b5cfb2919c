/*
 * Drives the vendor three-column ledger page. It builds the grid columns for one of three layouts
 * chosen in ddeMode and reloads the data when the layout, vendor or account changes. Initialize
 * takes the layout from PageParams GridType and the vendor and account from is_Xtypeid and
 * is_AtypeId, then builds and fills the grid and looks up the selector names asynchronously.
 * InitGrid always rebuilds from an empty grid, so each change calls it before RefreshGridData, and
 * RefreshGridData writes the current layout back to GridType. The report title carries the layout
 * name.
 */
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using IndustryTradeClient.FAManage.Report.AssReport;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy;

namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport
{
    /// <summary>
    /// 供应商三栏明细账页面控制器
    /// </summary>
    public class VendorThreeColDetailAction : AssReportParenAction<VendorThreeColDetailForm, VendorThreeColDetailServiceProxy>
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // The mode dropdown is set up here, before its Text and Value are assigned below.
            InitialAccountMode(Form.ddeMode);

            //添加显示零金额、数量
            AddDisplayZeroClumns();

            // GridType defaults to 金额式. The mapping gives 外币金额式 3, 数量金额式 2 and anything else 1;
            // for example, 数量金额式 yields 2. An unknown string yields 1 but keeps its own Text,
            // which matches none of InitGrid's branches, so only the date, number and summary
            // columns are built.
            var gridType = PageParams.GetValue("GridType", "金额式");
            //设置表格格式--默认显示连续金额式 
            Form.ddeMode.Text = gridType;
            Form.ddeMode.Value = gridType.Equals("外币金额式") ? 3 : (gridType.Equals("数量金额式") ? 2 : 1);

            // base.Initialize runs after the mode is set and before InitGrid, which branches on
            // ddeMode.Text.
            base.Initialize();

            // 初始化表头，加载表格数据
            InitGrid();
            // This first load happens before edtBtype and edtAtype receive their values below.
            RefreshGridData();

            Form.unaccount.BackColor = "CFFAD8";
            Form.accounted.BackColor = "#F1F7F8";

            //赋值并确定供应商选择器类型，只能选供应商
            Form.edtBtype.Value = PageParams["is_Xtypeid"];
            Form.edtBtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.LastLevel };
            // The full-name lookup through the service is queued on the dispatcher, so Initialize
            // does not wait for it. The queued call reads Value when it runs and uses the Btype
            // kind.
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtBtype.Text = this.Service.GetBasicFullName(Form.edtBtype.Value.ToString(), "Btype", string.Empty);
            });

            //会计科目 100000
            Form.edtAtype.SelectorPageParams["CheckAssis"] = "0100000000";
            // is_AtypeId is the key DoSelectorSelected writes. Like the vendor selector, this one
            // offers only last-level nodes, and its list is also filtered by CheckAssis.
            Form.edtAtype.Value = PageParams["is_AtypeId"];
            Form.edtAtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.LastLevel };
            // The account name is looked up the same deferred way, using the AtypeCW kind.
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.edtAtype.Text = this.Service.GetBasicFullName(Form.edtAtype.Value.ToString(), "AtypeCW", string.Empty);
            });
        }
        /// <summary>初始化表头</summary>
        protected override void InitGrid(bool isLoadAType = true)
        {
            // Columns and bands are cleared first, so each call, including one after a layout
            // change, starts from an empty grid.
            grid.Columns.Clear();
            grid.RemoveBands();

            grid.Columns.Add(new TextColumn { DataField = "date", Caption = "日期" });
            grid.Columns.Add(new TextColumn { DataField = "number", Caption = "凭证号数" });
            grid.Columns.Add(new TextColumn { DataField = "summary", Caption = "摘要" });

            // 金额式 adds flat debit, credit, direction and balance columns after the three common
            // ones.
            if (Form.ddeMode.Text == "金额式")
            {
                grid.Columns.Add(new XWNumberColumn { DataField = "debittotal", Caption = "借方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(new XWNumberColumn { DataField = "lendtotal", Caption = "贷方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(new TextColumn { DataField = "direction", Caption = "方向" });
                grid.Columns.Add(new XWNumberColumn { DataField = "balancetotal", Caption = "余额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
            }
            else if (Form.ddeMode.Text == "数量金额式")
            {
                // Banded layout: each band is a parent Column, and child columns join it through
                // Parent while only the band is added to the grid. The result groups quantity and
                // amount under 借方 and 贷方, then 方向, then quantity, unit price and amount under 余额.
                var debitBand = new Column { Caption = "借方" };
                var debitqty = new XWNumberColumn { DataField = "debitqty", Caption = "数量", ReportField = "借方数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = debitBand };
                var debittotal = new XWNumberColumn { DataField = "debittotal", Caption = "金额", ReportField = "借方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = debitBand };
                grid.Columns.Add(debitBand);
                var lendBand = new Column { Caption = "贷方" };
                var lendqty = new XWNumberColumn { DataField = "lendqty", Caption = "数量", ReportField = "贷方数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = lendBand };
                var lendtotal = new XWNumberColumn { DataField = "lendtotal", Caption = "金额", ReportField = "贷方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = lendBand };
                grid.Columns.Add(lendBand);
                grid.Columns.Add(new TextColumn { DataField = "direction", Caption = "方向" });
                var balanceBand = new Column { Caption = "余额" };
                var balanceqty = new XWNumberColumn { DataField = "balanceqty", Caption = "数量", ReportField = "余额数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = balanceBand };
                var balanceprice = new XWNumberColumn { DataField = "balanceprice", Caption = "单价", ReportField = "余额单价", TypeName = "price4", DisplayEmptyForZero = true, Parent = balanceBand };
                var balancetotal = new XWNumberColumn { DataField = "balancetotal", Caption = "金额", ReportField = "余额金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = balanceBand };
                grid.Columns.Add(balanceBand);
            }
            else if (Form.ddeMode.Text == "外币金额式")
            {
                // Currency and rate come before the bands, and each band pairs an
                // original-currency field (w-prefixed) with the local amount.
                grid.Columns.Add(new TextColumn { DataField = "foreignname", Caption = "币种" });
                grid.Columns.Add(new XWNumberColumn { DataField = "foreignrate", Caption = "汇率", TypeName = "price6", TextAlign = System.Windows.HorizontalAlignment.Left, DisplayEmptyForZero = true });
                var debitBand = new Column { Caption = "借方" };
                var wdebittotal = new XWNumberColumn { DataField = "wdebittotal", Caption = "原币", ReportField = "借方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = debitBand };
                var debittotal = new XWNumberColumn { DataField = "debittotal", Caption = "本币", ReportField = "借方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = debitBand };
                grid.Columns.Add(debitBand);
                var lendBand = new Column { Caption = "贷方" };
                var wlendtotal = new XWNumberColumn { DataField = "wlendtotal", Caption = "原币", ReportField = "贷方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = lendBand };
                var lendtotal = new XWNumberColumn { DataField = "lendtotal", Caption = "本币", ReportField = "贷方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = lendBand };
                grid.Columns.Add(lendBand);
                grid.Columns.Add(new TextColumn { DataField = "direction", Caption = "方向" });
                var balanceBand = new Column { Caption = "余额" };
                var wbalancetotal = new XWNumberColumn { DataField = "wbalancetotal", Caption = "原币", ReportField = "余额原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = balanceBand };
                var balancetotal = new XWNumberColumn { DataField = "balancetotal", Caption = "本币", ReportField = "余额本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = balanceBand };
                grid.Columns.Add(balanceBand);
            }
            // Runs after every branch, so it covers whichever columns were just built.
            SetNumberColumnsEvent();
        }

        /// <summary>处理选择器确认按钮点击后的事件</summary>
        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            //保存往来单位编码入参
            PageParams["is_Xtypeid"] = Form.edtBtype.Value;
            // The vendor value is stored under both is_Xtypeid and is_BtypeId. is_Xtypeid and
            // is_AtypeId are the keys Initialize reads.
            PageParams["is_BtypeId"] = Form.edtBtype.Value;
            PageParams["is_AtypeId"] = Form.edtAtype.Value;

            // A new vendor or account rebuilds the columns and then reloads the data.
            InitGrid();
            RefreshGridData();
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // Example: in 数量金额式 mode the name becomes 供应商三栏明细账--数量金额式.
            action.CMReportName = string.Format("供应商三栏明细账--{0}", Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }

        /// <summary>刷新表格数据</summary>
        protected override void RefreshGridData()
        {
            // Saving the layout before the base reload keeps GridType, the key Initialize uses as
            // its default, in step with the dropdown.
            PageParams["GridType"] = Form.ddeMode.Text;
            base.RefreshGridData();
        }

        internal override void DoDropDownEditChange(object sender, System.EventArgs e)
        {
            // A layout change needs a new column set, so InitGrid runs before the reload.
            InitGrid();
            RefreshGridData();
        }

        internal void BtnRefreshClick(object sender, System.EventArgs e)
        {
            // Reloads data only; the columns stay as last built.
            this.RefreshGridData();
        }

        public VendorThreeColDetailAction(VendorThreeColDetailForm form) : base(form) { }

        public VendorThreeColDetailAction() { }

        protected override VendorThreeColDetailForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<VendorThreeColDetailForm>("FAManage/Report/AssReport/VendorReport/VendorThreeColDetail.gaml");
        }
    }
}
