/*
 * Shows an account balance report: opening balances, period and year-to-date debit and credit
 * activity, and closing balances per account, in one of three display modes. Initialize reads the
 * query parameters into fields, builds every grid column for all modes once, shows only the
 * current mode's columns, and asks the server service for rows; the async callback refreshes the
 * grid. The query dialog, the mode drop-down, the refresh menu and grid resets all reload through
 * DisplayGridData using the shared fields. Selected rows whose innerorder is "0" can open detail,
 * monthly-chart and sub-ledger reports, which receive the same period, currency and posting
 * settings as parameters.
 */
namespace IndustryTradeClient.FAManage.Report
{
	using Galbenia.Windows.Controls;
	using ClientCommonLibrary.Common;
	using IndustryTradeClient.FAManage.Common;
	using IndustryTradeClient.FAManage.Report.AssReport.CustomerReport;
	using IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport;
	using IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport;
	using IndustryTradeClient.FAManage.Report.AssReport.MtypeReport;
	using IndustryTradeClient.FAManage.Report.AssReport.VendorReport;
	using IndustryTradeServer.FAManage.Common.Proxy;
	using IndustryTradeServer.FAManage.Report.Proxy;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using Galbenia.Windows.Common;
	using Galbenia.Windows.Gaml;
	using Carpa.Collections;
	using Carpa.Common;

	public class AtypeBalanceAction : FAManageAction<AtypeBalanceForm, AtypeBalanceServiceProxy>
	{
		/// <summary>
		/// Account class filter, passed to the server as AtypeClassId; all the filter fields below
		/// are filled only by GetPageParams.
		/// </summary>
		private string aTypeTypeId;
		private string startAtypeId;
		private string endAtypeId;
		/// <summary>
		/// Start and end periods of the query; GetPageParams replaces a 0 with the current period,
		/// so both hold real periods before any load.
		/// </summary>
		private int startPeriod;
		private int endPeriod;
		/// <summary>
		/// Every period from startPeriod to endPeriod as returned by the service; rebuilt on each
		/// GetPageParams call and consumed by btnMonth_Click.
		/// </summary>
		private List<int> periodList = new List<int>();
		private int startPrePeriod;
		/// <summary>
		/// Balance bounds sent as GreaterThanTotal and LessThanTotal; -1 when the query left the
		/// field empty.
		/// </summary>
		private double banaceLarger;
		private double banaceLess;
		private int startLevel;
		private int endLevel;
		/// <summary>
		/// Check-box flags kept as ints and forwarded unchanged to the server and to the drill-down
		/// reports.
		/// </summary>
		private int chkNoData;
		private int chkNoMoney;
		private int chkNoAccount;
		private int chkEndAtype;
		/// <summary>
		/// -1 selects amount mode when the report opens or the query dialog is confirmed, and any
		/// other value selects foreign currency mode; drill-downs send -1 as ForeignId 0.
		/// </summary>
		private int Currency;
		/// <summary>
		/// Server-side mode index sent as "mode": 0 amount, 1 quantity-amount, 2 foreign currency;
		/// only SetColumnIsVisible sets it.
		/// </summary>
		private int mode;

		public AtypeBalanceAction(AtypeBalanceForm form)
			: base(form) { }

		public AtypeBalanceAction() { }

		protected override AtypeBalanceForm CreateForm()
		{
			return GamlReader.LoadForm<AtypeBalanceForm>("FAManage/Report/AtypeBalance.gaml");
		}

        /// <summary>
        /// Order matters: parameters must be read before MainRun, because MainRun loads data with
        /// them, and the refresh handler is attached only after the first load.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // A grid reset rebuilds its display, so column visibility is reapplied from the
            // drop-down text and the data is fetched again.
            this.Form.MainGrid.AfterReset += new EventHandler(this.GridAfterReset);
            this.GetPageParams(base.Form.PageParams);
			this.MainRun();

			this.Form.MainGrid.RefreshMenuClick += DoBtnRefreshClick;
        }

		/// <summary>
		/// Reuses the mode that ddeMode currently shows, so a reset keeps the user's chosen mode
		/// rather than the one implied by Currency.
		/// </summary>
		private void GridAfterReset(object sender, EventArgs e)
		{
			this.SetColumnIsVisible(this.Form.ddeMode.Text);
			this.DisplayGridData();
		}

		/// <summary>
		/// Copies the query page's condition keys into the filter fields, then resolves default
		/// periods and the period list from the service.
		/// </summary>
		private void GetPageParams(IHashObject param)
		{
			this.startAtypeId = param.GetValue<string>("condition01");
			this.endAtypeId = param.GetValue<string>("condition03");
			this.startPeriod = param.GetValue<int>("condition10");
			this.endPeriod = param.GetValue<int>("condition11");
			this.chkNoAccount = param.GetValue<int>("condition14");
			this.chkNoMoney = param.GetValue<int>("condition15");
			this.chkNoData = param.GetValue<int>("condition16");
			this.chkEndAtype = param.GetValue<int>("condition05");
			this.startLevel = param.GetValue<int>("condition06");
			this.endLevel = param.GetValue<int>("condition07");
			// An empty or missing condition12/condition13 value turns into -1 instead of being
			// parsed as a number.
			this.banaceLarger = string.IsNullOrEmpty(param.GetValue("condition12", string.Empty)) ? -1 : param.GetValue<double>("condition12");
			this.banaceLess = string.IsNullOrEmpty(param.GetValue("condition13", string.Empty)) ? -1 : param.GetValue<double>("condition13");
			this.aTypeTypeId = param.GetValue<string>("condition09");
			this.Currency = param.GetValue<int>("condition17");

			int currentPeriod = Service.GetPeriod();

			// A period of 0 means none was given, so the current period is used; start 0 and end 0
			// therefore query only the current period.
			this.startPeriod = this.startPeriod == 0 ? currentPeriod : this.startPeriod;
			this.endPeriod = this.endPeriod == 0 ? currentPeriod : this.endPeriod;
			this.startPrePeriod = Service.GetPrePeriod(this.startPeriod);

			// Cleared before refilling so that repeated queries do not pile up old periods.
			this.periodList.Clear();

			IList lstPeriod = Service.GetBetweenPeriods(this.startPeriod, this.endPeriod);
			// The service returns a non-generic list; each entry is unboxed as int into the typed
			// list.
			foreach (int item in lstPeriod)
			{
				this.periodList.Add(item);
			}
		}

		/// <summary>
		/// Fills the mode drop-down with amount (value 1) and quantity-amount (value 2), and adds
		/// foreign-currency amount (value 3) only when the system setting check passes; the first
		/// item is selected.
		/// </summary>
		private void InitialAccountMode(DropDownEdit accountMode)
		{
			accountMode.Items.Clear();
			ListItem timi;
			
			timi = new ListItem();
			timi.Value = 1;
			timi.Text = "金额式";
			accountMode.Items.Add(timi);

			timi = new ListItem();
			timi.Value = 2;
			timi.Text = "数量金额式";
			accountMode.Items.Add(timi);

			//外币
			if (GlobalStaticParams.CheckSysCon(88) == true)			
			{
				timi = new ListItem();
				timi.Value = 3;
				timi.Text = "外币金额式";
				accountMode.Items.Add(timi);
			}

			accountMode.SelectedIndex = 0;

		}

		/// <summary>
		/// First load: builds the mode list and all grid columns, chooses foreign-currency mode
		/// when a currency is set and amount mode otherwise, then fetches rows.
		/// </summary>
		private void MainRun()
		{
			this.InitialAccountMode(this.Form.ddeMode);
			this.InitGrid();
			if (Currency != -1)
			{
				this.SetColumnIsVisible("外币金额式");
			}
			else
			{
				this.SetColumnIsVisible("金额式");
			}
			this.DisplayGridData();
		}

		/// <summary>
		/// Columns for all three modes always exist; this only switches their visibility by
		/// comparing displayMode with the three mode captions, so any other text hides every
		/// mode-specific column. It also updates mode and the drop-down index, which
		/// DisplayGridData and the drill-downs read later.
		/// </summary>
		private void SetColumnIsVisible(string displayMode)
		{
			this.Form.MainGrid.FindColumn("Jini").IsVisible = displayMode == "金额式";
			this.Form.MainGrid.FindColumn("JPeriodDebit").IsVisible = displayMode == "金额式";
			this.Form.MainGrid.FindColumn("JPeriodLend").IsVisible = displayMode == "金额式";
			this.Form.MainGrid.FindColumn("JYearDebit").IsVisible = displayMode == "金额式";
			this.Form.MainGrid.FindColumn("JYearLend").IsVisible = displayMode == "金额式";
			this.Form.MainGrid.FindColumn("JBalance").IsVisible = displayMode == "金额式";

			this.Form.MainGrid.FindColumn("SiniQty").IsVisible = displayMode == "数量金额式";
			this.Form.MainGrid.FindColumn("SiniPrice").IsVisible = displayMode == "数量金额式";
			this.Form.MainGrid.FindColumn("SiniTotal").IsVisible = displayMode == "数量金额式";
			this.Form.MainGrid.FindColumn("SPeriodDebitQty").IsVisible = displayMode == "数量金额式";
			this.Form.MainGrid.FindColumn("SPeriodDebitTotal").IsVisible = displayMode == "数量金额式";
			this.Form.MainGrid.FindColumn("SPeriodLendQty").IsVisible = displayMode == "数量金额式";
			this.Form.MainGrid.FindColumn("SPeriodLendTotal").IsVisible = displayMode == "数量金额式";
			this.Form.MainGrid.FindColumn("SYearDebitQty").IsVisible = displayMode == "数量金额式";
			this.Form.MainGrid.FindColumn("SYearDebitTotal").IsVisible = displayMode == "数量金额式";
			this.Form.MainGrid.FindColumn("SYearLendQty").IsVisible = displayMode == "数量金额式";
			this.Form.MainGrid.FindColumn("SYearLendTotal").IsVisible = displayMode == "数量金额式";
			this.Form.MainGrid.FindColumn("SQty").IsVisible = displayMode == "数量金额式";
			this.Form.MainGrid.FindColumn("SPrice").IsVisible = displayMode == "数量金额式";
			this.Form.MainGrid.FindColumn("SBalance").IsVisible = displayMode == "数量金额式";

			this.Form.MainGrid.FindColumn("Currency").IsVisible = displayMode == "外币金额式";
			// Currency is the only column here whose report visibility is switched too, so it
			// prints only in foreign-currency mode.
			this.Form.MainGrid.FindColumn("Currency").ReportVisible = displayMode == "外币金额式";
			this.Form.MainGrid.FindColumn("WiniOutMoney").IsVisible = displayMode == "外币金额式";
			this.Form.MainGrid.FindColumn("WiniTotal").IsVisible = displayMode == "外币金额式";

			this.Form.MainGrid.FindColumn("WPeriodDebitOutMoney").IsVisible = displayMode == "外币金额式";
			this.Form.MainGrid.FindColumn("WPeriodDebitTotal").IsVisible = displayMode == "外币金额式";
			this.Form.MainGrid.FindColumn("WPeriodLendOutMoney").IsVisible = displayMode == "外币金额式";
			this.Form.MainGrid.FindColumn("WPeriodLendTotal").IsVisible = displayMode == "外币金额式";
			this.Form.MainGrid.FindColumn("WYearDebitOutMoney").IsVisible = displayMode == "外币金额式";
			this.Form.MainGrid.FindColumn("WYearDebitTotal").IsVisible = displayMode == "外币金额式";
			this.Form.MainGrid.FindColumn("WYearLendOutMoney").IsVisible = displayMode == "外币金额式";
			this.Form.MainGrid.FindColumn("WYearLendTotal").IsVisible = displayMode == "外币金额式";

			this.Form.MainGrid.FindColumn("WOutMoney").IsVisible = displayMode == "外币金额式";
			this.Form.MainGrid.FindColumn("WBalance").IsVisible = displayMode == "外币金额式";

			// Maps the caption to the server mode index and keeps the drop-down in step; unknown
			// text falls back to index 0.
			if (displayMode == "外币金额式")
            {
				mode = 2;
				this.Form.ddeMode.SelectedIndex = 2;
			}
			else if (displayMode == "数量金额式")
			{
				mode = 1;
                this.Form.ddeMode.SelectedIndex = 1;
			}
			else
            {
				mode = 0;
                this.Form.ddeMode.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Rebuilds the column set from scratch; clearing columns and bands first keeps repeated
		/// calls from duplicating headers.
		/// </summary>
		private void InitGrid()
		{
			this.Form.MainGrid.Columns.Clear();
			this.Form.MainGrid.RemoveBands();

			this.Form.MainGrid.Columns.Add(new TextColumn { Caption = "科目编码", ReportField = "科目编码", ColumnName = "UserCode", DataField = "usercode" });

			this.Form.MainGrid.Columns.Add(new TextColumn { Caption = "科目名称", ReportField = "科目名称", ColumnName = "FullName", DataField = "fullname" });

			// Currency code column; shown only in foreign-currency mode by SetColumnIsVisible.
			this.Form.MainGrid.Columns.Add(new TextColumn { Caption = "币种", ReportField = "币种", ColumnName = "Currency", DataField = "currency" });

			this.Form.MainGrid.Columns.Add(new TextColumn { Caption = "方向", ReportField = "期初方向", ColumnName = "Direction1", DataField = "direction1", Width = DataGridLength.Auto });

			// Amount-mode columns use 2 decimals, while the grouped quantity and foreign-currency
			// columns below use 4. Every number column hooks OnGetDisplayText so negatives display
			// without a sign.
			XWNumberColumn ly1 = new XWNumberColumn { Caption = "期初金额", ColumnName = "Jini", DataField = "initotal", DecimalDigits = 2, TypeName = "accounttotal", DisplayEmptyForZero = true };
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(ly1);
			ly1 = new XWNumberColumn { Caption = "本期借方发生", ReportField = "本期借方", ColumnName = "JPeriodDebit", DataField = "perioddebittotal", DecimalDigits = 2, DisplayEmptyForZero = true, TypeName = "accounttotal" };
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(ly1);
			ly1 = new XWNumberColumn { Caption = "本期贷方发生", ReportField = "本期贷方", ColumnName = "JPeriodLend", DataField = "periodlendtotal", DecimalDigits = 2, DisplayEmptyForZero = true, TypeName = "accounttotal" };
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(ly1);
			ly1 = new XWNumberColumn { Caption = "本年借方发生", ReportField = "本年借方", ColumnName = "JYearDebit", DataField = "yeardebittotal", DecimalDigits = 2, DisplayEmptyForZero = true, TypeName = "accounttotal" };
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(ly1);
			ly1 = new XWNumberColumn { Caption = "本年贷方发生", ReportField = "本年贷方", ColumnName = "JYearLend", DataField = "yearlendtotal", DecimalDigits = 2, DisplayEmptyForZero = true, TypeName = "accounttotal" };
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(ly1);

			// Parent columns with Children form banded headers; the quantity-amount opening
			// balance group shares the initotal field with Jini and WiniTotal, and visibility
			// decides which of them appears.
			Column parent = new Column { Caption = "期初余额" };
			ly1 = new XWNumberColumn { Caption = "数量", ReportField = "期初数量", TypeName = "qty", ColumnName = "SiniQty", DataField = "iniqty", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			ly1 = new XWNumberColumn { Caption = "单价", ReportField = "期初单价", TypeName = "price4", ColumnName = "SiniPrice", DataField = "iniprice", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			ly1 = new XWNumberColumn { Caption = "金额", ReportField = "期初金额", TypeName = "accounttotal", ColumnName = "SiniTotal", DataField = "initotal", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(parent);

			parent = new Column { Caption = "本期借方发生" };
			ly1 = new XWNumberColumn { Caption = "数量", ReportField = "本期借方发生数量", TypeName = "qty", ColumnName = "SPeriodDebitQty", DataField = "perioddebitqty", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			ly1 = new XWNumberColumn { Caption = "金额", ReportField = "本期借方发生金额", TypeName = "accounttotal", ColumnName = "SPeriodDebitTotal", DataField = "perioddebittotal", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(parent);

			parent = new Column { Caption = "本期贷方发生" };
			ly1 = new XWNumberColumn { Caption = "数量", ReportField = "本期贷方发生数量", TypeName = "qty", ColumnName = "SPeriodLendQty", DataField = "periodlendqty", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			ly1 = new XWNumberColumn { Caption = "金额", ReportField = "本期贷方发生金额", TypeName = "accounttotal", ColumnName = "SPeriodLendTotal", DataField = "periodlendtotal", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(parent);

			parent = new Column { Caption = "本年借方发生" };
			ly1 = new XWNumberColumn { Caption = "数量", ReportField = "本年借方发生数量", TypeName = "qty", ColumnName = "SYearDebitQty", DataField = "yeardebitqty", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			ly1 = new XWNumberColumn { Caption = "金额", ReportField = "本年借方发生金额", TypeName = "accounttotal", ColumnName = "SYearDebitTotal", DataField = "yeardebittotal", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(parent);

			parent = new Column { Caption = "本年贷方发生" };
			ly1 = new XWNumberColumn { Caption = "数量", ReportField = "本年贷方发生数量", TypeName = "qty", ColumnName = "SYearLendQty", DataField = "yearlendqty", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			ly1 = new XWNumberColumn { Caption = "金额", ReportField = "本年贷方发生金额", TypeName = "accounttotal", ColumnName = "SYearLendTotal", DataField = "yearlendtotal", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(parent);

			// Foreign-currency groups pair the original-currency amount (outmoney fields) with the
			// local amount, which is bound to the same total fields as the other modes.
			parent = new Column { Caption = "期初余额" };
			ly1 = new XWNumberColumn { Caption = "原币", ReportField = "期初原币", TypeName = "accounttotal", ColumnName = "WiniOutMoney", DataField = "inioutmoney", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			ly1 = new XWNumberColumn { Caption = "本币", ReportField = "期初本币", TypeName = "accounttotal", ColumnName = "WiniTotal", DataField = "initotal", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(parent);

			parent = new Column { Caption = "本期借方发生" };
			ly1 = new XWNumberColumn { Caption = "原币", ReportField = "本期借方发生原币", TypeName = "accounttotal", ColumnName = "WPeriodDebitOutMoney", DataField = "perioddebitoutmoney", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			ly1 = new XWNumberColumn { Caption = "本币", ReportField = "本期借方发生本币", TypeName = "accounttotal", ColumnName = "WPeriodDebitTotal", DataField = "perioddebittotal", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(parent);

			parent = new Column { Caption = "本期贷方发生" };
			ly1 = new XWNumberColumn { Caption = "原币", ReportField = "本期贷方发生原币", TypeName = "accounttotal", ColumnName = "WPeriodLendOutMoney", DataField = "periodlendoutmoney", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			ly1 = new XWNumberColumn { Caption = "本币", ReportField = "本期贷方发生本币", TypeName = "accounttotal", ColumnName = "WPeriodLendTotal", DataField = "periodlendtotal", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(parent);

			parent = new Column { Caption = "本年借方发生" };
			ly1 = new XWNumberColumn { Caption = "原币", ReportField = "本年借方发生原币", TypeName = "accounttotal", ColumnName = "WYearDebitOutMoney", DataField = "yeardebitoutmoney", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			ly1 = new XWNumberColumn { Caption = "本币", ReportField = "本年借方发生本币", TypeName = "accounttotal", ColumnName = "WYearDebitTotal", DataField = "yeardebittotal", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(parent);

			parent = new Column { Caption = "本年贷方发生" };
			ly1 = new XWNumberColumn { Caption = "原币", ReportField = "本年贷方发生原币", TypeName = "accounttotal", ColumnName = "WYearLendOutMoney", DataField = "yearlendoutmoney", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			ly1 = new XWNumberColumn { Caption = "本币", ReportField = "本年贷方发生本币", TypeName = "accounttotal", ColumnName = "WYearLendTotal", DataField = "yearlendtotal", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(parent);

			// Closing direction; GetPrintData uses it with the balance to split closing balances
			// into debit and credit print columns.
			this.Form.MainGrid.Columns.Add(new TextColumn { Caption = "方向", ReportField = "期末方向", ColumnName = "Direction2", DataField = "direction2", Width = DataGridLength.Auto });

			XWNumberColumn ly2 = new XWNumberColumn { Caption = "期末余额", ColumnName = "JBalance", DataField = "balance", DecimalDigits = 2, TypeName = "accounttotal", DisplayEmptyForZero = true };
			ly2.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(ly2);

			parent = new Column { Caption = "期末余额" };
			XWNumberColumn ly3 = new XWNumberColumn { Caption = "数量", ReportField = "期末数量", TypeName = "qty", ColumnName = "SQty", DataField = "qty", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly3);
			ly3.GetDisplayText += this.OnGetDisplayText;
			XWNumberColumn ly4 = new XWNumberColumn { Caption = "单价", ReportField = "期末单价", TypeName = "price4", ColumnName = "SPrice", DataField = "price", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly4);
			ly4.GetDisplayText += this.OnGetDisplayText;
			XWNumberColumn ly5 = new XWNumberColumn { Caption = "金额", ReportField = "期末金额", TypeName = "accounttotal", ColumnName = "SBalance", DataField = "balance", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly5);
			ly5.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(parent);

			parent = new Column { Caption = "期末余额" };
			ly1 = new XWNumberColumn { Caption = "原币", ReportField = "期末原币", TypeName = "accounttotal", ColumnName = "WOutMoney", DataField = "outmoney", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			ly1 = new XWNumberColumn { Caption = "本币", ReportField = "期末本币", TypeName = "accounttotal", ColumnName = "WBalance", DataField = "balance", DecimalDigits = 4, DisplayEmptyForZero = true };
			parent.Children.Add(ly1);
			ly1.GetDisplayText += this.OnGetDisplayText;
			this.Form.MainGrid.Columns.Add(parent);

			// Hidden columns that keep typeid, direction, innerorder and foreignid on each row for
			// the row checks, drill-downs and row colouring.
			this.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "TypeID", ReportField = "TypeID", DataField = "typeid", IsVisible = false, ReportVisible = false });
			this.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "Direction", ReportField = "Direction", DataField = "direction", IsVisible = false, ReportVisible = false });
			this.Form.MainGrid.Columns.Add(new TextColumn { ColumnName = "InnerOrder", ReportField = "InnerOrder", DataField = "innerorder", IsVisible = false, ReportVisible = false });
			this.Form.MainGrid.Columns.Add(new XWNumberColumn { ColumnName = "Foreignid", ReportField = "Foreignid", DataField = "foreignid", IsVisible = false, ReportVisible = false });
		}

		/// <summary>
		/// Builds the server query from the current fields and mode; the result arrives through the
		/// callback, which replaces the grid data.
		/// </summary>
		private void DisplayGridData()
		{
			// Period caption shown on the form; LoadPrintMasterData also prints it as the month
			// field.
			this.Form.lblMonth.Text = "    期间：" + CommonFunc.FormatPointPeriod(this.startPeriod) + "--" + CommonFunc.FormatPointPeriod(this.endPeriod);
			IHashObject param = new HashObject();
			param["BeginAtypeId"] = this.startAtypeId;
			param["EndAtypeId"] = this.endAtypeId;
			param["OnlyEndAtype"] = this.chkEndAtype;
			param["BeginAtypeLevel"] = this.startLevel;
			param["EndAtypeLevel"] = this.endLevel;
			param["AtypeClassId"] = this.aTypeTypeId;
			param["BeginPeriod"] = this.startPeriod;
			param["EndPeriod"] = this.endPeriod;
			param["GreaterThanTotal"] = this.banaceLarger;
			param["LessThanTotal"] = this.banaceLess;
			param["IncludeUnAccount"] = this.chkNoAccount;
			param["NotShowNoAccrual"] = this.chkNoMoney;
			param["NotShowNoData"] = this.chkNoData;
			param["Currency"] = this.Currency;
			param["mode"] = this.mode;

			// Asynchronous call: the grid refreshes only when the callback runs, so code right
			// after this line still sees the old rows.
			this.Service.GetAtypeBalance(param, delegate(IList result)
			{
				this.Form.MainGrid.Refresh(result);
			});
		}

		/// <summary>
		/// Opens the query page modally; only on Ok are the fields reloaded, the mode reset from
		/// Currency, and the data fetched again.
		/// </summary>
		internal void btnQuery_Click(object sender, EventArgs e)
		{
			AtypeBalanceQueryAction page = new AtypeBalanceQueryAction();

			page.Form.Ok += delegate(object obj, CancelEventArgs args)
			{
				this.GetPageParams(page.Form.PageParams);

				// Confirming a query drops any mode picked in the drop-down and picks
				// foreign-currency or amount mode again from Currency.
				if (Currency != -1)
				{
					this.SetColumnIsVisible("外币金额式");
				}
				else
				{
					this.SetColumnIsVisible("金额式");
				}
				this.DisplayGridData();
			};

			page.ExecuteModal();
		}

        internal void btnHelpClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务报表/账簿查询", false);
        }

		/// <summary>
		/// Switching the mode changes both the visible columns and the mode value sent to the
		/// server, so data is fetched again rather than only re-shown.
		/// </summary>
		internal void ddeMode_Change(object sender, EventArgs e)
		{
			this.SetColumnIsVisible(this.Form.ddeMode.Text);
			this.DisplayGridData();
		}

		/// <summary>
		/// Colours a number cell red when its raw field value is below zero; a missing field counts
		/// as 0 and stays uncoloured.
		/// </summary>
		internal void MainGrid_CellRendering(object sender, DataGridCellRenderingEventArgs e)
		{
			if (!(e.Column is NumberColumn)) return;

			HashObject param = e.RowData as HashObject;
			if (param == null) return;

			if (param.GetValue(e.Column.DataField, 0d) < 0)
				e.TextColor = "red";
		}

		/// <summary>
		/// Formats number cells with the absolute value, so a negative shows as a positive figure
		/// and only the red colour from CellRendering marks it.
		/// </summary>
		internal void OnGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
		{
			if (e.RowData == null) return;
			if (!(e.Column is XWNumberColumn)) return;
			XWNumberColumn currentColumn = e.Column as XWNumberColumn;
			// Columns typed accounttotal pass true as the total flag to NumberUtils.Format;
			// quantity and price columns pass false.
			bool isTotal = (currentColumn.TypeName == "accounttotal");
			double value = e.Value == null ? 0 : Convert.ToDouble(e.Value);
			// Example: -12.5 with DecimalDigits 2 is formatted from 12.5. Zero gives an empty cell
			// when DisplayEmptyForZero is set, otherwise "0." padded with DecimalDigits zeros,
			// such as "0.00".
			if (value < 0)
				e.Text = NumberUtils.Format(Math.Abs(value), currentColumn.DecimalDigits, currentColumn.DecimalDigits, isTotal, currentColumn.DisplayEmptyForZero);
			else if (value > 0)
				e.Text = NumberUtils.Format(value, currentColumn.DecimalDigits, currentColumn.DecimalDigits, isTotal, currentColumn.DisplayEmptyForZero);
			else
				e.Text = currentColumn.DisplayEmptyForZero ? string.Empty : string.Format("0.{0}", new string('0', currentColumn.DecimalDigits));
		}

		/// <summary>
		/// Opens the detail ledger for the selected account row. Three CheckError guards run in
		/// order: report permission, a row that has a typeid and innerorder "0", and rights on that
		/// account, each paired with its own message.
		/// </summary>
		internal void btnDetail_Click(object sender, EventArgs e)
		{
			UIUtils.CheckError(!Service.GetLimit((int)LimitKeys.DetailTypeReportList), "您没有查看明细分类账的权限。");

			IHashObject aRow = this.Form.MainGrid.SelectedRowData;

			UIUtils.CheckError(aRow == null || string.IsNullOrEmpty(aRow.GetValue<string>("typeid")) || aRow.GetValue<string>("innerorder", "") != "0", "请将光标移动到有科目的数据行上，再调阅明细账。");

			UIUtils.CheckError(!Service.ATypeHasRights(aRow.GetValue("typeid", string.Empty)), string.Format("会计科目[{0}]没有权限。", aRow.GetValue("fullname", string.Empty).Trim()));

			DetailCountAction action = new DetailCountAction();

			// is_SummFlat is a string of 30 '1' characters.
			action.PageParams["is_SummFlat"] = new string('1', 30);
			// The range starts at the selected account but ends at the query's end account, not at
			// the selected one.
			action.PageParams["atypeBegin"] = aRow.GetValue<string>("typeid");
			action.PageParams["atypeEnd"] = this.endAtypeId;
			action.PageParams["beginDate"] = this.Service.PeriodToStartDate(this.startPeriod);
			action.PageParams["endDate"] = this.Service.PeriodToEndDate(this.endPeriod);
			action.PageParams["beginPeriod"] = this.startPeriod;
			action.PageParams["endPeriod"] = this.endPeriod;
			action.PageParams["isAccounte"] = this.chkNoAccount;
			action.PageParams["lFs"] = this.chkNoData;
			action.PageParams["isMerge"] = 0;
			// The detail report gets ForeignId 0 when Currency is -1, otherwise the currency id;
			// IShowType carries the drop-down index.
			action.PageParams["ForeignId"] = (this.Currency == -1 ? 0 : this.Currency);
			action.PageParams["DateType"] = 2;
			action.PageParams["IShowType"] = this.Form.ddeMode.SelectedIndex;

			action.ExecuteMDI();
		}

        /// <summary>
        /// Opens a per-period chart for the selected account over periodList; an empty period list
        /// is reported through CheckError, while no rows or a row without a typeid or with
        /// innerorder other than "0" just returns.
        /// </summary>
        internal void btnMonth_Click(object sender, EventArgs e)
        {
            UIUtils.CheckError(periodList.Count <= 0, "当前所选择期间都不在当前账套所设置会计期间内，不能进行比较。");

            if (this.Form.MainGrid.RowCount <= 0) return;

            IHashObject aRow = this.Form.MainGrid.SelectedRowData;

            if (aRow == null ||
                string.IsNullOrEmpty(aRow.GetValue<string>("typeid")) ||
                aRow.GetValue<string>("innerorder", "") != "0")
                return;

            GetDrawBarCWAction action = new GetDrawBarCWAction();

            action.PageParams["AtypeId"] = aRow.GetValue<string>("typeid");
            // GetFullName keeps only the last entry's fullname from the service result.
            action.PageParams["FullName"] = GetFullName(Service.GetFullNameByTypeid(aRow.GetValue<string>("typeid")));
            action.PageParams["ii_Account"] = this.chkNoAccount;
            action.PageParams["PeriodList"] = this.periodList;
            // The chart range comes from the first and last entries of periodList, in the order
            // the service returned them.
            action.PageParams["StartPeriod"] = this.periodList[0];
            action.PageParams["EndPeriod"] = this.periodList[this.periodList.Count - 1];
            // Currency is passed here as it is, including -1, unlike the other drill-downs.
            action.PageParams["ForeignId"] = Currency;

            action.ExecuteMDI();
        }

		/// <summary>
		/// Appends the current mode caption to the printed report title.
		/// </summary>
		protected override void SetReportTitle(Grasp.IndustryTrade.Controls.CMControls.CMReportAction action)
		{
			base.SetReportTitle(action);

			action.CMReportName = string.Format("科目余额账--{0}", this.Form.ddeMode.Text);
		}

		/// <summary>
		/// Rows whose innerorder is "0" (the rows drill-downs accept) get a white background; all
		/// other rows are shaded.
		/// </summary>
		internal void ManGird_RowRendering(object sender, DataGridRowRenderingEventArgs e)
		{
			IHashObject param = e.RowData as IHashObject;
			if (param.GetValue("innerorder", string.Empty) != "0")
				e.BackColor = "DBE8EE";
			else
				e.BackColor = "white";
		}

		/// <summary>
		/// A double click behaves the same as the detail button, guards included.
		/// </summary>
		internal void MainGrid_RowDoubleClick(object sender, EventArgs e)
		{
			this.btnDetail_Click(sender, e);
		}

        /// <summary>
        /// Adds the mode caption and period caption to the print header, plus a year value when
        /// both periods share it.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);

            this.AddMasterField("显示方式", this.Form.ddeMode.Text, ref e);
            this.AddMasterField("月份", this.Form.lblMonth.Text, ref e);
            // Integer division by 100 compares the part above the last two digits: periods 1203
            // and 1211 both give 12, so "12" is printed; 1203 and 1301 give different values and
            // the year field is left empty.
            if (this.startPeriod / 100 == this.endPeriod / 100)
                this.AddMasterField("查询条件所在年份", (startPeriod / 100).ToString(), ref e);
            else
                this.AddMasterField("查询条件所在年份", "", ref e);

        }

        /// <summary>
        /// Only amount mode prints with the fixed debit/credit layout built in GetPrintData; the
        /// other modes use the base layout.
        /// </summary>
        protected override void LoadPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            if (this.Form.ddeMode.Text == "金额式") //科目余额账才写固定列头
            {
                this.GetPrintData(ref e);
            }
            else
                base.LoadPrintDetailData(ref e);
        }

        /// <summary>
        /// Defines the 11 print columns under the given group name; their dataField names match the
        /// keys GetPrintData writes into each row.
        /// </summary>
        internal DetailFieldDataCollection InitialPrintFields(string title)
        {
            DetailFieldData fieldData = null;
            DetailFieldDataCollection fields = new DetailFieldDataCollection();

            fieldData = new DetailFieldData {
                groupName = title,
                dataField = "Code",
                name = "科目编码",
                hidden = false
            };
            fields.Add(fieldData);

            fieldData = new DetailFieldData {
                groupName = title,
                dataField = "Name",
                name = "科目名称",
                hidden = false
            };
            fields.Add(fieldData);

            fieldData = new DetailFieldData {
                groupName = title,
                dataField = "IniDebitTotal",
                name = "期初借方",
                hidden = false
            };
            fields.Add(fieldData);

            fieldData = new DetailFieldData {
                groupName = title,
                dataField = "IniLendTotal",
                name = "期初贷方",
                hidden = false
            };
            fields.Add(fieldData);

            fieldData = new DetailFieldData {
                groupName = title,
                dataField = "DebitTotal",
                name = "本期借方",
                hidden = false
            };
            fields.Add(fieldData);

            fieldData = new DetailFieldData {
                groupName = title,
                dataField = "LendTotal",
                name = "本期贷方",
                hidden = false
            };
            fields.Add(fieldData);

            fieldData = new DetailFieldData {
                groupName = title,
                dataField = "AllDebitTotal",
                name = "本年借方",
                hidden = false
            };
            fields.Add(fieldData);

            fieldData = new DetailFieldData {
                groupName = title,
                dataField = "AllLendTotal",
                name = "本年贷方",
                hidden = false
            };
            fields.Add(fieldData);

            fieldData = new DetailFieldData {
                groupName = title,
                dataField = "DebitBalance",
                name = "余额借方",
                hidden = false
            };
            fields.Add(fieldData);

            fieldData = new DetailFieldData {
                groupName = title,
                dataField = "LendBalance",
                name = "余额贷方",
                hidden = false
            };
            fields.Add(fieldData);

            fieldData = new DetailFieldData {
                groupName = title,
                dataField = "FullName",
                name = "会计科目",
                hidden = false
            };
            fields.Add(fieldData);

            return fields;
        }

        /// <summary>
        /// Turns the grid's current rows into print rows under the name "printGrid", creating the
        /// field and data containers when the event has none.
        /// </summary>
        internal void GetPrintData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            if (e.DetailFields == null)
                e.DetailFields = new HashObject();
            if (e.DetailDataList == null)
                e.DetailDataList = new HashObject();

            string detailName = "printGrid";
            DetailFieldDataCollection fields = this.InitialPrintFields(detailName);
            e.DetailFields.Add(detailName, fields);

            IHashObjectList detailData = new HashObjectList();
            if (this.Form.MainGrid.DataSource != null)
            {
                foreach (IHashObject data in this.Form.MainGrid.DataSource)
                {
                    IHashObject detailRow = new HashObject();
                    detailRow["Code"] = data.GetValue<string>("usercode", string.Empty);
                    detailRow["Name"] = data.GetValue<string>("fullname", string.Empty);
                    // Opening amounts are split by direction1: "借" puts initotal in the debit
                    // column and "贷" in the credit column. Example: direction1 "贷" with initotal
                    // 150 leaves the debit column empty and formats 150 with 2 decimals in the
                    // credit column; any other direction leaves both empty.
                    double iniDebit = data.GetValue<string>("direction1", string.Empty) == "借" ? data.GetValue<double>("initotal", 0d) : 0;
                    // Zero amounts, as judged by BasicFun.TotalIsZero, print as empty strings
                    // instead of formatted zeros.
                    detailRow["IniDebitTotal"] = BasicFun.TotalIsZero(iniDebit) ? string.Empty : BasicFun.FloatToStringBit(iniDebit, 2);
                    double iniLend = data.GetValue<string>("direction1", string.Empty) == "贷" ? data.GetValue<double>("initotal", 0d) : 0;
                    detailRow["IniLendTotal"] = BasicFun.TotalIsZero(iniLend) ? string.Empty : BasicFun.FloatToStringBit(iniLend, 2);
                    double debit = data.GetValue<double>("perioddebittotal", 0d);
                    detailRow["DebitTotal"] = BasicFun.TotalIsZero(debit) ? string.Empty : BasicFun.FloatToStringBit(debit, 2);
                    double lend = data.GetValue<double>("periodlendtotal", 0d);
                    detailRow["LendTotal"] = BasicFun.TotalIsZero(lend) ? string.Empty : BasicFun.FloatToStringBit(lend, 2);
                    double year_debit = data.GetValue<double>("yeardebittotal", 0d);
                    detailRow["AllDebitTotal"] = BasicFun.TotalIsZero(year_debit) ? string.Empty : BasicFun.FloatToStringBit(year_debit, 2);
                    double year_lend = data.GetValue<double>("yearlendtotal", 0d);
                    detailRow["AllLendTotal"] = BasicFun.TotalIsZero(year_lend) ? string.Empty : BasicFun.FloatToStringBit(year_lend, 2);
                    // Closing balance is split the same way using direction2 and balance.
                    double debitBalance = data.GetValue<string>("direction2") == "借" ? data.GetValue<double>("balance", 0d) : 0;
                    detailRow["DebitBalance"] = BasicFun.TotalIsZero(debitBalance) ? string.Empty : BasicFun.FloatToStringBit(debitBalance, 2);
                    double lendBalance = data.GetValue<string>("direction2") == "贷" ? data.GetValue<double>("balance", 0d) : 0;
                    detailRow["LendBalance"] = BasicFun.TotalIsZero(lendBalance) ? string.Empty : BasicFun.FloatToStringBit(lendBalance, 2);
                    // Combined "code name" text with a single space between the two parts.
                    detailRow["FullName"] = string.Format("{0} {1}", data.GetValue<string>("usercode", string.Empty), data.GetValue<string>("fullname", string.Empty));

                    detailData.Add(detailRow);
                }
            }
            // Added even when the grid has no data source, so the print always finds an entry,
            // possibly an empty list.
            e.DetailDataList.Add(detailName, detailData);
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        /// <summary>
        /// Reloads with the current fields and mode; the query dialog is not reopened.
        /// </summary>
        internal void DoBtnRefreshClick(object sender, EventArgs e)
        {
            this.DisplayGridData();
        }

        private string GetXtypeIdQueryStr(IList infoList)
        {
            string FullName = "";
            foreach (HashObject vType in infoList)
            {
                if (string.IsNullOrEmpty(FullName))
                    FullName = vType.GetValue<string>("typeid", "");
                else
                    FullName = FullName + "," + vType.GetValue<string>("typeid", "");
            }
            return FullName;
        }

        /// <summary>
        /// Returns the fullname of the last entry, or an empty string when the list is empty.
        /// </summary>
        private string GetFullName(IList infoList)
        {
            string FullName = "";
            foreach (HashObject vType in infoList)
            {
                FullName = vType.GetValue<string>("fullname", "");
            }
            return FullName;
        }


        /// <summary>
        /// Opens the customer sub-ledger for the selected account. It relies on the menu item being
        /// enabled only for qualifying rows by OnRowSelectionChanged, because SelectedRowData is
        /// read without a null check.
        /// </summary>
        internal void DoLinkQueryBCtype(object sender, EventArgs e)
        {
            UIUtils.CheckError(!Service.GetLimit((int)LimitKeys.CustomerReport), "没有使用科目客户账的权限。");

            AtypeCustomerBalanceAction action = new AtypeCustomerBalanceAction();

            action.PageParams["bookname"] = "CKX";
            action.PageParams["is_AtypeId"] = this.Form.MainGrid.SelectedRowData.GetValue<string>("typeid");
            action.PageParams["ii_Account"] = this.chkNoAccount;
            action.PageParams["is_STime"] = this.Service.PeriodToStartDate(this.startPeriod);
            action.PageParams["is_ETime"] = this.Service.PeriodToEndDate(this.endPeriod);
            action.PageParams["BeginPeriod"] = this.startPeriod;
            action.PageParams["EndPeriod"] = this.endPeriod;
            action.PageParams["DateType"] = 1;
            // Customer and vendor ledgers get "all" as is_Xtypeid and the drop-down index as
            // SelectIndex; the project, department and employee ledgers instead copy the account
            // id and send the mode caption.
            action.PageParams["is_Xtypeid"] = "all";
            action.PageParams["Leveal"] = 5;
            action.PageParams["is_MtypeidDL"] = "";
            // A Currency of -1 goes out as ForeignId 0, otherwise the currency id.
            if (Currency == -1)
                action.PageParams["ForeignId"] = 0;
            else
                action.PageParams["ForeignId"] = this.Currency;
            action.PageParams["SelectIndex"] = this.Form.ddeMode.SelectedIndex;

            action.ExecuteMDI();
        }

        /// <summary>
        /// Vendor sub-ledger; same parameters as the customer link apart from the book name and the
        /// permission key.
        /// </summary>
        internal void DoLinkQueryBStype(object sender, EventArgs e)
        {
            UIUtils.CheckError(!Service.GetLimit((int)LimitKeys.VendorReport), "没有使用科目供应商账的权限。");

            AtypeVendorBalanceAction action = new AtypeVendorBalanceAction();

            action.PageParams["bookname"] = "SKX";
            action.PageParams["is_AtypeId"] = this.Form.MainGrid.SelectedRowData.GetValue<string>("typeid");
            action.PageParams["ii_Account"] = this.chkNoAccount;
            action.PageParams["is_STime"] = this.Service.PeriodToStartDate(this.startPeriod);
            action.PageParams["is_ETime"] = this.Service.PeriodToEndDate(this.endPeriod);
            action.PageParams["BeginPeriod"] = this.startPeriod;
            action.PageParams["EndPeriod"] = this.endPeriod;
            action.PageParams["DateType"] = 1;
            action.PageParams["is_Xtypeid"] = "all";
            action.PageParams["Leveal"] = 5;
            action.PageParams["is_MtypeidDL"] = "";
            if(Currency == -1)
                action.PageParams["ForeignId"] = 0;
            else
                action.PageParams["ForeignId"] = this.Currency;
            action.PageParams["SelectIndex"] = this.Form.ddeMode.SelectedIndex;

            action.ExecuteMDI();
        }

        /// <summary>
        /// Project sub-ledger; no ForeignId is passed, and is_Xtypeid is the selected account id.
        /// </summary>
        internal void DoLinkQueryMtype(object sender, EventArgs e)
        {
            UIUtils.CheckError(!Service.GetLimit((int)LimitKeys.MtypeReport), "没有使用科目项目账的权限。");

            AtypeMtypeBalanceAction action = new AtypeMtypeBalanceAction();

            action.PageParams["bookname"] = "MKX";
            action.PageParams["is_AtypeId"] = this.Form.MainGrid.SelectedRowData.GetValue<string>("typeid");
            action.PageParams["ii_Account"] = this.chkNoAccount;
            action.PageParams["is_STime"] = this.Service.PeriodToStartDate(this.startPeriod);
            action.PageParams["is_ETime"] = this.Service.PeriodToEndDate(this.endPeriod);
            action.PageParams["BeginPeriod"] = this.startPeriod;
            action.PageParams["EndPeriod"] = this.endPeriod;
            action.PageParams["DateType"] = 1;
            action.PageParams["is_Xtypeid"] = action.PageParams["is_AtypeId"];
            action.PageParams["Leveal"] = 5;
            action.PageParams["is_MtypeidDL"] = "";
            action.PageParams["DisplayMode"] = this.Form.ddeMode.Text;

            action.ExecuteMDI();
        }

        /// <summary>
        /// Department sub-ledger; parameters match the project link apart from the book name and
        /// permission key.
        /// </summary>
        internal void DoLinkQueryDtype(object sender, EventArgs e)
        {
            UIUtils.CheckError(!Service.GetLimit((int)LimitKeys.DepartmentReport), "没有使用科目部门账的权限。");

            AtypeDepartmentBalanceAction action = new AtypeDepartmentBalanceAction();

            action.PageParams["bookname"] = "DKX";
            action.PageParams["is_AtypeId"] = this.Form.MainGrid.SelectedRowData.GetValue<string>("typeid");
            action.PageParams["ii_Account"] = this.chkNoAccount;
            action.PageParams["is_STime"] = this.Service.PeriodToStartDate(this.startPeriod);
            action.PageParams["is_ETime"] = this.Service.PeriodToEndDate(this.endPeriod);
            action.PageParams["BeginPeriod"] = this.startPeriod;
            action.PageParams["EndPeriod"] = this.endPeriod;
            action.PageParams["DateType"] = 1;
            action.PageParams["is_Xtypeid"] = action.PageParams["is_AtypeId"];
            action.PageParams["Leveal"] = 5;
            action.PageParams["is_MtypeidDL"] = "";
            action.PageParams["DisplayMode"] = this.Form.ddeMode.Text;

            action.ExecuteMDI();
        }

        /// <summary>
        /// Employee sub-ledger; parameters match the project link apart from the book name and
        /// permission key.
        /// </summary>
        internal void DoLinkQueryEtype(object sender, EventArgs e)
        {
            UIUtils.CheckError(!Service.GetLimit((int)LimitKeys.EmployeeReport), "没有使用科目职员账的权限。");

            AtypeEmployeeBalanceAction action = new AtypeEmployeeBalanceAction();

            action.PageParams["bookname"] = "EKX";
            action.PageParams["is_AtypeId"] = this.Form.MainGrid.SelectedRowData.GetValue<string>("typeid");
            action.PageParams["ii_Account"] = this.chkNoAccount;
            action.PageParams["is_STime"] = this.Service.PeriodToStartDate(this.startPeriod);
            action.PageParams["is_ETime"] = this.Service.PeriodToEndDate(this.endPeriod);
            action.PageParams["BeginPeriod"] = this.startPeriod;
            action.PageParams["EndPeriod"] = this.endPeriod;
            action.PageParams["DateType"] = 1;
            action.PageParams["is_Xtypeid"] = action.PageParams["is_AtypeId"];
            action.PageParams["Leveal"] = 5;
            action.PageParams["is_MtypeidDL"] = "";
            action.PageParams["DisplayMode"] = this.Form.ddeMode.Text;

            action.ExecuteMDI();
        }

        /// <summary>
        /// Disables all five sub-ledger menu items first, so an empty grid, an empty row or a
        /// non-account row leaves them all off.
        /// </summary>
        internal void OnRowSelectionChanged(object sender, EventArgs e)
        {
            this.Form.miBCtype.IsEnabled = false;
            this.Form.miBStype.IsEnabled = false;
            this.Form.miMtype.IsEnabled = false;
            this.Form.miDtype.IsEnabled = false;
            this.Form.miEtype.IsEnabled = false;

            if (this.Form.MainGrid.RecordCount == 0
                || this.Form.MainGrid.IsEmptyRow(this.Form.MainGrid.SelectedRowIndex) 
                || this.Form.MainGrid.SelectedRowData == null) return;

            IHashObject aRow = this.Form.MainGrid.SelectedRowData;

            // Only rows with a typeid and innerorder "0" can enable the links, the same rule the
            // detail and chart actions use.
            if (string.IsNullOrEmpty(aRow.GetValue("typeid", "")) || aRow.GetValue<string>("innerorder", "") != "0") return;

            // Each link is enabled by its own boolean flag on the row, and a missing flag counts
            // as false.
            this.Form.miBCtype.IsEnabled = aRow.GetValue("checkclient", false);
            this.Form.miBStype.IsEnabled = aRow.GetValue("checkbtype", false);
            this.Form.miMtype.IsEnabled = aRow.GetValue("checkmtype", false);
            this.Form.miDtype.IsEnabled = aRow.GetValue("checkdep", false);
            this.Form.miEtype.IsEnabled = aRow.GetValue("checketype", false);
        }
	}
}
