/*
 * Shows a detail grid for the edtBtype value taken from PageParams["is_Xtypeid"], in one of three
 * column layouts picked by the text of ddeMode. Initialize turns the saved "GridType" text into
 * ddeMode's Text and a numeric Value, runs the base setup, then builds the columns and loads the
 * data. A new mode from the dropdown, a new selector choice and the refresh button all feed back
 * into RefreshGridData, and all but the button rebuild the columns with InitGrid first.
 * RefreshGridData writes the current mode text into PageParams["GridType"] before the base load
 * runs. The report title includes the mode text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using Carpa.Collections;
using System.Windows.Media.Effects;
using IndustryTradeClient.FAManage.Report.AssReport.VendorReport;

 namespace IndustryTradeClient.FAManage.Report.AssReport.VendorReport {
	public class VendorAtypeDetailAction:AssReportParenAction<VendorAtypeDetailForm , VendorAtypeDetailServiceProxy > {	
		public override void Initialize() {
            // The account modes and zero-display columns are set up before base.Initialize runs.
            InitialAccountMode(Form.ddeMode);
            AddDisplayZeroClumns();

            string mode = PageParams.GetValue<string>("GridType", "金额式");
            Form.ddeMode.Text = mode;
            // The mode text maps to a numeric value. For example, "数量金额式" gives 2, and any text
            // other than the two named modes gives 1. ddeMode.Text still keeps the original text.
            Form.ddeMode.Value = mode.Equals("外币金额式") ? (object)3 : mode.Equals("数量金额式") ? (object)2 : (object)1;

            base.Initialize();

            // The grid is built only after base.Initialize, then filled straight away.
            InitGrid();
            RefreshGridData();

            Form.unaccount.BackColor = "CFFAD8";
            Form.accounted.BackColor = "#F1F7F8";
            (Form.edtBtype.SelectorPageParams as IDictionary<string, object>)["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Leaf };
            Form.edtBtype.Value = PageParams["is_Xtypeid"];
            // BeginInvoke runs the name lookup later on the UI dispatcher, so Initialize returns
            // before edtBtype.Text gets the full name fetched by the service.
            Form.Dispatcher.BeginInvoke(() => {
                Form.edtBtype.Text = Service.GetBasicFullName(Form.edtBtype.Value.ToString(), "Btype", "");
            });
        }


		/// <summary>
		/// Removing bands and clearing columns first lets this method be called again on every mode
		/// or selector change without stacking up duplicate columns.
		/// </summary>
		protected override void InitGrid(bool isLoadAType=true) {

            grid.RemoveBands();

            grid.Columns.Clear();

            // These five text columns appear in every layout. If the mode text matches none of the
            // three branches below, they are the only columns.
            grid.Columns.Add(new TextColumn { DataField = "ausercode", Caption = "科目编号" });
            grid.Columns.Add(new TextColumn { DataField = "afullname", Caption = "科目全名" });
            grid.Columns.Add(new TextColumn { DataField = "date", Caption = "日期" });
            grid.Columns.Add(new TextColumn { DataField = "number", Caption = "凭证号数" });
            grid.Columns.Add(new TextColumn { DataField = "summary", Caption = "摘要" });
            
            // The branches compare ddeMode.Text exactly, so the text must equal one of the three
            // mode strings.
            if (Form.ddeMode.Text == "金额式")
            {
                grid.Columns.Add(new XWNumberColumn { DataField = "debittotal", Caption = "借方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits=2 });
                grid.Columns.Add(new XWNumberColumn { DataField = "lendtotal", Caption = "贷方", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
                grid.Columns.Add(new TextColumn { DataField = "direction", Caption = "方向" ,ReportField="方向"});
                grid.Columns.Add(new XWNumberColumn { DataField = "balancetotal", Caption = "余额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2 });
            }
            else if (Form.ddeMode.Text == "数量金额式")
            {
                Column column = new Column();

                column = new Column { Caption = "借方" };
                XWNumberColumn debitqty = new XWNumberColumn {DataField="debitqty", Caption = "数量",ReportField="借方数量",TypeName = "qty", DisplayEmptyForZero = true, Parent = column };
                XWNumberColumn debittotal = new XWNumberColumn { DataField="debittotal",Caption = "金额",ReportField="借方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                // Each XWNumberColumn joins its group through Parent. Only the group Column is
                // added to the grid, which gives a two-level header.
                grid.Columns.Add(column);
                column = new Column { Caption = "贷方" };
                XWNumberColumn lendqty = new XWNumberColumn { DataField="lendqty",Caption = "数量",ReportField="贷方数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = column };
                XWNumberColumn lendtotal = new XWNumberColumn { DataField="lendtotal",Caption = "金额",ReportField="贷方金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
                grid.Columns.Add(new TextColumn { DataField = "direction",Caption = "方向" ,ReportField="方向"});

                column = new Column { Caption = "余额" };
                XWNumberColumn balanceqty = new XWNumberColumn { DataField="balanceqty",Caption = "数量",ReportField="余额数量", TypeName = "qty", DisplayEmptyForZero = true, Parent = column };
                XWNumberColumn balanceprice = new XWNumberColumn { DataField="balanceprice",Caption = "单价",ReportField="余额单价", TypeName = "price4", DisplayEmptyForZero = true, Parent = column };
                XWNumberColumn balancetotal = new XWNumberColumn { DataField="balancetotal",Caption = "金额",ReportField="余额金额", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
            }
            else if (Form.ddeMode.Text == "外币金额式")
            {
                grid.Columns.Add(new TextColumn { DataField = "foreignname", Caption = "币种" });
                // The exchange rate uses the "price6" type, and unlike the amount columns it sets
                // no DecimalDigits.
                grid.Columns.Add(new XWNumberColumn { DataField="foreignrate",Caption = "汇率", TypeName = "price6", TextAlign = HorizontalAlignment.Left, DisplayEmptyForZero = true });
                Column column = new Column();

                column = new Column { Caption = "借方" };
                XWNumberColumn wdebittotal = new XWNumberColumn {DataField="wdebittotal",Caption = "原币",ReportField="借方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                XWNumberColumn debittotal = new XWNumberColumn { DataField="debittotal",Caption = "本币",ReportField="借方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
                column = new Column { Caption = "贷方" };
                XWNumberColumn wlendtotal = new XWNumberColumn { DataField="wlendtotal",Caption = "原币",ReportField="贷方原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                XWNumberColumn lendtotal = new XWNumberColumn { DataField="lendtotal",Caption = "本币",ReportField="贷方本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
                grid.Columns.Add(new TextColumn { DataField = "direction",Caption = "方向" ,ReportField="方向"});

                column = new Column { Caption = "余额" };
                XWNumberColumn wbalancetotal = new XWNumberColumn { DataField="wbalancetotal",Caption = "原币",ReportField="余额原币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                XWNumberColumn balancetotal = new XWNumberColumn { DataField="balancetotal",Caption = "本币",ReportField="余额本币", TypeName = "accounttotal", DisplayEmptyForZero = true, DecimalDigits = 2, Parent = column };
                grid.Columns.Add(column);
            }

            // This runs last, once every number column for the chosen layout exists.
            SetNumberColumnsEvent();
        }


        internal override void DoSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            (PageParams as IDictionary<string, object>)["is_BtypeId"] = (sender as XWSelectorEdit).Value;
            (PageParams as IDictionary<string, object>)["is_Xtypeid"] = (sender as XWSelectorEdit).Value;

            // The grid is rebuilt before reloading so the columns match the current mode when the
            // new rows arrive.
            InitGrid();
            RefreshGridData();
        }
         
        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            // The mode text is appended to the base title, for example "供应商科目明细账--数量金额式".
            action.CMReportName = String.Format("供应商科目明细账--{0}", Form.ddeMode.Text);
        }

        internal void DoBtnCloseClick(object sender, EventArgs e) {
			Form.Close();
		}
		
        /// <summary>
        /// A mode change needs new columns, so the grid is rebuilt before the data is reloaded.
        /// </summary>
        internal override void DoDropDownEditChange(object sender, EventArgs e)
        {
            InitGrid();
            RefreshGridData();
        }

        protected override void RefreshGridData()
        {
            // The mode text is stored first so PageParams carries the current layout when the base
            // refresh runs.
            PageParams["GridType"] = Form.ddeMode.Text;
            base.RefreshGridData();
        }

        /// <summary>
        /// This reloads the data only, keeping the columns already built for the current mode.
        /// </summary>
        internal void BtnRefreshClick(object sender, EventArgs e)
        {
            RefreshGridData();
        }

        public VendorAtypeDetailAction(VendorAtypeDetailForm form) : base(form) {}
		public VendorAtypeDetailAction() { }

        /// <summary>
        /// Loads the form layout from its gaml resource path.
        /// </summary>
        protected override VendorAtypeDetailForm CreateForm() {
            return GamlReader.LoadForm<VendorAtypeDetailForm>("FAManage/Report/AssReport/VendorReport/VendorAtypeDetail.gaml");
        }
	}
}
