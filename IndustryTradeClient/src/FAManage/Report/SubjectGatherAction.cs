/*
 * Drives a subject summary report page: it builds the grid columns and the amount-mode drop-down,
 * loads rows from the service with the current PageParams, and keeps the on-screen and print
 * captions in step with those parameters. A Currency of -1 selects the plain amount columns and
 * any other value the foreign-currency ones; SetColumnIsVisible applies that choice and records it
 * in PageParams before each reload. The query dialog replaces PageParams on confirm, then Refresh
 * fetches data and ShowQueryParamStr recomputes the captions that LoadPrintMasterData later
 * prints. Rendering handlers tint parent rows by level and turn negative amounts red while showing
 * their absolute value, and a row double-click or the detail button opens the detail ledger for
 * the selected subject.
 */
using System;
using IndustryTradeServer.FAManage.Report.Proxy;
using IndustryTradeClient.FAManage.Common;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;


namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// The caption fields below are written only inside the dispatcher callback of
    /// ShowQueryParamStr and read when printing, so a printout reflects the parameters of the last
    /// completed caption update.
    /// </summary>
    public class SubjectGatherAction : FAManageAction<SubjectGatherForm,SubjectGatherServiceProxy>
    {
        /// <summary>
        /// Voucher-type and number-range caption printed under 凭证号; it stays empty until the first
        /// ShowQueryParamStr callback runs.
        /// </summary>
        private string printlblRange = "";
        /// <summary>
        /// Start and end of the queried range: taken from the service in period mode, or copied
        /// from RangeStart and RangeEnd in date mode.
        /// </summary>
        private string startDate;
        private string endDate;
        private int Period;
        /// <summary>
        /// Period caption printed under 期间; it is null until the first ShowQueryParamStr callback
        /// runs.
        /// </summary>
        private string PrintPeriod;
        /// <summary>
        /// Row tints indexed by level in OnRowRendering, so levels 0 to 9 fit; level 0 rows are
        /// caught before the lookup there, and a level 2 parent row gets the third entry, #DBF0FD.
        /// </summary>
        public static string[] ColorArry = new string[] { "#FFFFFF", "#98D8F3", "#DBF0FD", "#FCF8E2", "#FFFFFF", "#FFFFFF", "#FFFFFF", "#FFFFFF", "#FFFFFF", "#FFFFFF" }; 
        public override void Initialize()
        {
            base.Initialize();       
            // The drop-down items and the grid columns must exist before SetColumnIsVisible below,
            // because it looks columns up by name and sets the drop-down's selected index.
            InitialAccountMode(this.Form.ddeMode);
            InitGrid();
            if (!(PageParams.GetValue<int>("Currency") == -1)) {
                this.SetColumnIsVisible("外币金额式");
            }
            else
            {
                this.SetColumnIsVisible("金额式"); 
            }
            // After each grid reset, column visibility is reapplied from the drop-down's current
            // text.
            this.Form.grid.AfterReset += OnGridAfterReset;
            ShowQueryParamStr();
                       
            // The spacer takes the MDI width less 550, so a width of 1600 leaves 1050.
            Form.pnlSpacer.Width = CommonFunc.MdiWidth - 550;
            // The grid's own refresh menu runs the same reload as the refresh button.
            Form.grid.RefreshMenuClick += this.DoBtnRefreshClick;
        }

        private static WebServiceSucceedEventHandler<IHashObject> bar;

        internal void BtnQueryConditonClick(object sender, EventArgs e)
        {
            // The dialog starts from this report's parameters, so it opens showing the current
            // query.
            SubjectGatherCondAction queryForm = new SubjectGatherCondAction();
            queryForm.PageParams = Form.PageParams;
            // Only a confirmed condition dialog replaces PageParams; a clone is taken so later
            // edits in that dialog do not change this report's parameters.
            queryForm.Form.Ok += (sender1, e1) =>
            {
                PageParams = queryForm.Form.PageParams.Clone();
                // The mode is chosen before Refresh because SetColumnIsVisible writes PageParams
                // mode, which the reload then sends to the service.
                if (!(PageParams.GetValue<int>("Currency") == -1))
                {
                    this.SetColumnIsVisible("外币金额式");
                }
                else
                {
                    this.SetColumnIsVisible("金额式");
                }
                Refresh();
                
            };
            queryForm.ExecuteModal();
        }

        protected void Refresh()
        {
            // Fetches the data source for the current PageParams from the service and hands it to
            // the grid, then rebuilds the captions from the same parameters.
            Form.grid.Refresh(Service.GetDataSource(PageParams));   
            ShowQueryParamStr();    
        }

        private void OnGridAfterReset(object sender, EventArgs e)
        {
            this.SetColumnIsVisible(Form.ddeMode.Text);
        }

        protected void InitialAccountMode(DropDownEdit accountMode)
        {
            // A missing DisplayMode reads as empty and selects the plain item.
            string displayMode = PageParams.GetValue<string>("DisplayMode", "");

            accountMode.Items.Clear();
            ListItem item = new ListItem();
            // Item values 0 and 1 match the mode numbers SetColumnIsVisible stores in PageParams.
            item.Value = 0;
            item.Text = "金额式";
            accountMode.Items.Add(item);
            // The foreign-currency item is offered only when system setting 88 is on; otherwise
            // the list holds the single plain item.
            if (GlobalStaticParams.CheckSysCon(88))
            {
                item = new ListItem();
                item.Value = 1;
                item.Text = "外币金额式";
                accountMode.Items.Add(item);
            }
            if (displayMode.Equals("外币金额式"))
            {
                accountMode.Value = 1;
                accountMode.Text = "外币金额式";
            }
            else
            {
                accountMode.Value = 0;
                accountMode.Text = "金额式";
            }
        }

        protected void ShowQueryParamStr()
        {
            
            // Deferred to the dispatcher so labels and print captions are set after the current UI
            // work completes; PrintPeriod and printlblRange are stale until this callback runs.
            Form.Dispatcher.BeginInvoke(() =>
            {
                // A missing RangeType counts as 0, the period mode; any other value means an
                // explicit date range.
                if (PageParams.GetValue<int>("RangeType", 0) == 0)
                {
                    // In period mode the date fields come from the service, Period 0 meaning the
                    // whole current year.
                    GetDateRange();
                    string start = "";
                    string end = "";
                    // An empty range start shows as "1" and an empty range end as "所有", so the
                    // printed voucher-number range is never blank.
                    if (string.IsNullOrEmpty(PageParams.GetValue<string>("RangeStart", ""))) start = "1"; else start = PageParams.GetValue<string>("RangeStart", "");
                    if (string.IsNullOrEmpty(PageParams.GetValue<string>("RangeEnd", ""))) end = "所有"; else end = PageParams.GetValue<string>("RangeEnd", "");
                    // For voucher type A, an empty RangeStart and a RangeEnd of 20 this gives "A 1
                    // 至 20".
                    printlblRange = string.Format("{0} {1} 至 {2}", PageParams.GetValue<string>("VoucherTypeName", ""), start, end);
                    // The label and the print caption come from the same period formatting, so
                    // screen and printout agree.
                    Form.lblDate.Text = "    期间：" + CommonFunc.FormatPointPeriod(PageParams.GetValue<int>("Period"));
                    PrintPeriod = CommonFunc.FormatPointPeriod(PageParams.GetValue<int>("Period"));
                }
                else
                {
                    startDate = PageParams.GetValue<string>("RangeStart", "");
                    endDate = PageParams.GetValue<string>("RangeEnd", "");
                    Period = PageParams.GetValue<int>("Period");                    
                    // In date mode RangeStart and RangeEnd hold dates, so the voucher range is
                    // always printed as 1 至 所有 after the type name.
                    printlblRange = string.Format("{0} {1} 至 {2}", PageParams.GetValue<string>("VoucherTypeName", ""), "1", "所有");
                    // RangeStart and RangeEnd must be at least ten characters laid out as
                    // yyyy?MM?dd; for "2020-03-05" the pieces are 2020, 03 and 05, giving
                    // "2020.03.05". A shorter string throws here.
                    Form.lblDate.Text = string.Format("    期间: {0}.{1}.{2}--{3}.{4}.{5}", PageParams.GetValue<string>("RangeStart", "").Substring(0, 4),PageParams.GetValue<string>("RangeStart", "").Substring(5, 2),PageParams.GetValue<string>("RangeStart", "").Substring(8, 2), PageParams.GetValue<string>("RangeEnd", "").Substring(0, 4), PageParams.GetValue<string>("RangeEnd", "").Substring(5, 2), PageParams.GetValue<string>("RangeEnd", "").Substring(8, 2));
                    PrintPeriod = string.Format("{0}.{1}.{2}--{3}.{4}.{5}", PageParams.GetValue<string>("RangeStart", "").Substring(0, 4), PageParams.GetValue<string>("RangeStart", "").Substring(5, 2), PageParams.GetValue<string>("RangeStart", "").Substring(8, 2), PageParams.GetValue<string>("RangeEnd", "").Substring(0, 4), PageParams.GetValue<string>("RangeEnd", "").Substring(5, 2), PageParams.GetValue<string>("RangeEnd", "").Substring(8, 2));
                }
            });
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("账务报表/账簿查询", false);
        }

        internal void DoDetailClick(object sender, EventArgs e)
        {
            // The permission check runs before any row check, so a user without right 1222 is
            // refused even on an empty grid.
            UIUtils.CheckError(!Service.GetLimit(1222), "您没有查看明细分类账的权限。");
            if (Form.grid.RecordCount == 0) return;

            // Rows without a typeid get no drill-down.
            if (string.IsNullOrEmpty(Form.grid.SelectedRowData.GetValue<string>("typeid", ""))) return;
            // The rest runs inside the callback given to HasDetailRight and then inside the
            // lookup's result callback, so the page opens only if both callbacks are invoked.
            Service.HasDetailRight(delegate
            {
                // The account lookup uses the row's sno, not its typeid.
                string typeid = Form.grid.SelectedRowData.GetValue<string>("sno", "");
                Service.GetAtypeByUserCode(typeid, result =>
                {
                    // param is the lookup result itself, not a copy, so every field the lookup
                    // returned also reaches the detail page along with the ones set below.
                    IHashObject param = result;
                    param["atypeBegin"] = result.GetValue<string>("typeid", "");

                    // VoucherState 0 passes isAccounte 0; any other state passes 1.
                    if (PageParams.GetValue<int>("VoucherState", 0) == 0)
                        param["isAccounte"] = 0;
                    else
                        param["isAccounte"] = 1;
                    param["DeparID"] = "";

                    int period = PageParams.GetValue<int>("Period");
                    IHashObject period_param = null;
                    // Explicit dates are used only when both ends are set and RangeType is "0" is
                    // not the case; otherwise the dates come from the period, with Period 0
                    // meaning the whole current year.
                    if (!string.IsNullOrEmpty(PageParams.GetValue<string>("RangeStart", "")) && !string.IsNullOrEmpty(PageParams.GetValue<string>("RangeEnd", "")))
                    {
                        // For example, RangeStart 2020-03-01, RangeEnd 2020-03-31 and RangeType 1
                        // pass those two dates straight through, while RangeType 0 with Period 3
                        // takes both dates from GetPeriodDateEnds(3).
                        if (PageParams.GetValue<string>("RangeType") == "0")
                        {
                            if (period == 0)
                            {
                                period_param = Service.GetCurrentYearDateEnds();
                                param["beginDate"] = period_param.GetValue<string>("StartDate");
                                param["endDate"] = period_param.GetValue<string>("EndDate");
                            }
                            else
                            {
                                period_param = Service.GetPeriodDateEnds(period);
                                param["beginDate"] = period_param.GetValue<string>("StartDate");
                                param["endDate"] = period_param.GetValue<string>("EndDate");
                            }
                        }
                        else
                        {
                            param["beginDate"] = PageParams.GetValue<string>("RangeStart");
                            param["endDate"] = PageParams.GetValue<string>("RangeEnd");
                        }
                    }
                    else
                    {
                        if (period == 0)
                        {
                            period_param = Service.GetCurrentYearDateEnds();
                            param["beginDate"] = period_param.GetValue<string>("StartDate");
                            param["endDate"] = period_param.GetValue<string>("EndDate");
                        }
                        else
                        {
                            period_param = Service.GetPeriodDateEnds(period);
                            param["beginDate"] = period_param.GetValue<string>("StartDate");
                            param["endDate"] = period_param.GetValue<string>("EndDate");
                        }
                    }
                    param["lFs"] = 0;

                    param["SealUpKeep"] = 1;
                    param["lFs"] = 0;
                    param["isMerge"] = 0;
                    // A subject with code 1001 and name X is shown to the detail page as "1001 X".
                    param["condition06"] = string.Format("{0} {1}", result.GetValue<string>("usercode", ""), result.GetValue<string>("fullname", ""));
                    // Currency -1 is passed as ForeignId 0; any other value is passed on as the
                    // currency id.
                    if (PageParams.GetValue<int>("Currency") == -1)
                        param["ForeignId"] = 0;
                    else
                        param["ForeignId"] = PageParams.GetValue<int>("Currency");
                    // Plain mode opens the detail ledger with show type 0 and foreign-currency
                    // mode with 2.
                    if (Form.ddeMode.Text == "金额式")
                        param["IShowType"] = 0;
                    else
                        param["IShowType"] = 2;
                    // DateType is set only for a nonzero period; for Period 0 the detail page
                    // keeps its own default.
                    if (period != 0)
                        param["DateType"] = 2;
                    // Begin and end period are both the report's period, so the detail ledger
                    // covers that single period.
                    param["beginPeriod"] = PageParams.GetValue<string>("Period");
                    param["endPeriod"] = PageParams.GetValue<string>("Period");

                    
                    // The format call yields IndustryTrade/FAManage/Report/DetailCount.gaml.
                    PageManager.ShowPage(string.Format("{0}/FAManage/Report/DetailCount.gaml", "IndustryTrade"), param);
                });
            });
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            // Double-click goes through the same permission, empty-grid and typeid checks as the
            // detail button.
            this.DoDetailClick(sender, e);
        }

        internal void OnRowRendering(object sender, DataGridRowRenderingEventArgs e)
        {
            // Rows that are not a HashObject keep their default colour.
            HashObject row = e.RowData as HashObject;
            // With SubjectLevel 1 the limit is 3: parent rows at levels 1 and 2 get #98D8F3 and
            // #DBF0FD, while a level 3 parent row and every leaf row are white.
            if (row != null)
            {
                // Level 0 rows get a fixed tint. Parent rows (sonnum above 0) below SubjectLevel +
                // 2 take their colour by level from ColorArry, so the level must stay within its
                // ten entries.
                if (row.GetValue<int>("leveal", 0) == 0) e.BackColor = "#FFFFE1";
                else if ((row.GetValue<int>("leveal", 0) < PageParams.GetValue<int>("SubjectLevel", 0) + 2) && row.GetValue<int>("sonnum", 0) > 0) e.BackColor = ColorArry[row.GetValue<int>("leveal", 0)];
                else e.BackColor = "white";
            }
        }

        private string GetPeriodCaption()
        {
            int period = PageParams.GetValue<int>("Period");
            // This caption uses FormatSimplePeriod, while the on-screen label in ShowQueryParamStr
            // uses FormatPointPeriod.
            if (period == 0)
                return "会计期间：当前年度";
            else
                return string.Format("会计期间：{0}", CommonFunc.FormatSimplePeriod(period));
        }

        /// <summary>
        /// Fills startDate and endDate from the StartDate and EndDate keys the service returns; it
        /// is called from the dispatcher callback in ShowQueryParamStr, so these fields change only
        /// there.
        /// </summary>
        private void GetDateRange()
        {
            IHashObject param;
            int pid = PageParams.GetValue<int>("Period");
            if (pid == 0)
            {
                param = Service.GetCurrentYearDateEnds();
                this.startDate = param.GetValue<string>("StartDate");
                this.endDate = param.GetValue<string>("EndDate");
            }
            else
            {
                param = Service.GetPeriodDateEnds(pid);
                this.startDate = param.GetValue<string>("StartDate");
                this.endDate = param.GetValue<string>("EndDate");
            }
        }

        internal void OnBeforeDataBind(object sender, EventArgs e)
        {
            // The three counters read from the result default to 0 when a key is missing.
            this.Service.SubjectGatherData(PageParams, result =>
            {
                int count = result.GetValue<int>("@VoucherCount",0);
	            int havekeepacnt = result.GetValue<int>("@HaveKeepAcnt",0);
	            int attachcount = result.GetValue<int>("@AttachCount",0);
            });
        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Base master fields load first; the two added here use the captions from the last
            // ShowQueryParamStr callback, so printing before it has run gives an empty voucher
            // range and a null period.
            base.LoadPrintMasterData(ref e);
            int period = PageParams.GetValue<int>("Period");
            AddMasterField("期间", PrintPeriod, ref e);
            AddMasterField("凭证号", printlblRange, ref e);

        }
        /// <summary>
        /// Same reload as after the query dialog's confirm, but PageParams is left unchanged.
        /// </summary>
        internal void DoBtnRefreshClick(object sender,EventArgs e) {
            Refresh();
        }

        internal void MainGrid_CellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            // Each check pairs a data field with every column that displays it, so the plain and
            // grouped local-currency columns both turn red for the same negative total.
            HashObject row = e.RowData as HashObject;
            
            //判断借方原币小于0,改变颜色
            if (row.GetValue<double>("deoriginal") < 0 && e.Column.ColumnName == "ColDeOriginal") e.TextColor = "red";

            //判断本期本币借方小于0,改变颜色
            if (row.GetValue<double>("debittotal") < 0 && (e.Column.ColumnName == "ColDebitTotalW" || e.Column.ColumnName == "ColDebitTotal")) e.TextColor = "red";

            //判断贷方原币小于0,改变颜色
            if (row.GetValue<double>("leoriginal") < 0 && e.Column.ColumnName == "ColLeOriginal") e.TextColor = "red";

            //判断本期本币贷方小于0,改变颜色
            if (row.GetValue<double>("lendtotal") < 0 && (e.Column.ColumnName == "ColLebitTotalW" || e.Column.ColumnName == "ColLebitTotal")) e.TextColor = "red";
        }

        /// <summary>
        /// Negative amounts are shown as their absolute value; the sign is instead shown by the red
        /// text colour set in MainGrid_CellRendering. Empty cells, such as zeros hidden by
        /// DisplayEmptyForZero, are left alone.
        /// </summary>
        internal void OnGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Text)) return;
            // For -1234.5 the text is built from 1234.5 with the same formatting call as a
            // positive value, so only the colour tells the two apart.
            if (Convert.ToDouble(e.Value) < 0)
                e.Text = Carpa.Common.NumberUtils.Format(Math.Abs(Convert.ToDouble(e.Value)), 2, 2, true, true);
            else
                e.Text = Carpa.Common.NumberUtils.Format(Convert.ToDouble(e.Value), 2, 2, true, true);
        }

        internal void DoChangeMode(object sender, EventArgs e)
        {
            // Visibility is set first so PageParams mode is updated before Refresh sends the
            // query.
            this.SetColumnIsVisible(Form.ddeMode.Text);
            Refresh();
        }

        /// <summary>
        /// Plain mode shows single debit and credit columns; foreign mode shows the grouped
        /// original-currency and local-currency pairs plus the currency column. The mode is also
        /// written to PageParams["mode"] so the next query uses it, and the drop-down index is kept
        /// in step, which assumes the foreign item exists at index 1.
        /// </summary>
        private void SetColumnIsVisible(string displayMode)
        {
            // Only the currency column also gets ReportVisible here; the amount columns change
            // only their on-screen visibility.
            Form.grid.FindColumn("Currency").IsVisible = displayMode == "外币金额式" ? true : false;
            Form.grid.FindColumn("Currency").ReportVisible = displayMode == "外币金额式" ? true : false;
            Form.grid.FindColumn("ColDeOriginal").IsVisible = displayMode == "外币金额式" ? true : false;
            Form.grid.FindColumn("ColDebitTotalW").IsVisible = displayMode == "外币金额式" ? true : false;
            // A mode text matching neither name hides every amount column and stores mode 0.
            Form.grid.FindColumn("ColDebitTotal").IsVisible = displayMode == "金额式" ? true : false;
            
            Form.grid.FindColumn("ColLeOriginal").IsVisible = displayMode == "外币金额式" ? true : false;
            Form.grid.FindColumn("ColLebitTotalW").IsVisible = displayMode == "外币金额式" ? true : false;
            Form.grid.FindColumn("ColLebitTotal").IsVisible = displayMode == "金额式" ? true : false;
            if (displayMode == "外币金额式")
            {
                PageParams["mode"] = 1;
                Form.ddeMode.SelectedIndex = 1;
            }
            else
            {
                PageParams["mode"] = 0;
                Form.ddeMode.SelectedIndex = 0;
            }
        }

        internal void InitGrid()
        {
            // Bands and columns are cleared first so calling this again does not duplicate
            // columns.
            Form.grid.RemoveBands();
            Form.grid.Columns.Clear();

            // btypeid is carried in each row but is neither shown nor printed.
            Form.grid.Columns.Add(new TextColumn() { ColumnName = "btypeid", DataField = "btypeid", Caption = "", ReportField = "btypeid", IsVisible = false, ReportVisible = false });
            Form.grid.Columns.Add(new TextColumn() { DataField = "usercode", ReportField = "科目代码", Caption = "科目代码" });
            Form.grid.Columns.Add(new TextColumn() { DataField = "fullname", ReportField = "科目名称", Caption = "科目名称" });
            // The ColumnName values set here must match the names SetColumnIsVisible and
            // MainGrid_CellRendering look up.
            Form.grid.Columns.Add(new TextColumn() { ColumnName = "Currency", DataField = "currency", ReportField = "币种", Caption = "币种" });

            // A plain Column with children acts as the 借方 header over its original and
            // local-currency sub-columns; 贷方 below works the same way.
            Column column = new Column() { Caption = "借方" };

            XWNumberColumn columnJFYB = new XWNumberColumn() { ColumnName = "ColDeOriginal", DataField = "deoriginal", Caption = "原币", ReportField = "借方原币", DisplayEmptyForZero = true, DecimalDigits = 2 };
            column.Children.Add(columnJFYB);
            // Every number column routes its text through OnGetDisplayText, so negative amounts
            // display without a sign.
            columnJFYB.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(this.OnGetDisplayText);

            XWNumberColumn columnJF = new XWNumberColumn() { ColumnName = "ColDebitTotalW", DataField = "debittotal", Caption = "本币", ReportField = "借方本币", DisplayEmptyForZero = true, DecimalDigits = 2 };
            column.Children.Add(columnJF);
            columnJF.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(this.OnGetDisplayText);
            Form.grid.Columns.Add(column);
            
            column = new Column() { Caption = "贷方" };
            
            XWNumberColumn columnDFYB = new Galbenia.Windows.Controls.XWNumberColumn() { ColumnName = "ColLeOriginal", DataField = "leoriginal", Caption = "原币", ReportField = "贷方原币", DisplayEmptyForZero = true, DecimalDigits = 2 };
            column.Children.Add(columnDFYB);
            columnDFYB.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(this.OnGetDisplayText);
            
            XWNumberColumn columnDF = new XWNumberColumn() { ColumnName = "ColLebitTotalW", DataField = "lendtotal", Caption = "本币", ReportField = "贷方本币", DisplayEmptyForZero = true, DecimalDigits = 2 };
            column.Children.Add(columnDF);
            columnDF.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(this.OnGetDisplayText);
            Form.grid.Columns.Add(column);


            // These bind to the same fields as the grouped local-currency columns;
            // SetColumnIsVisible shows only one set at a time.
            XWNumberColumn columnJF1 = new Galbenia.Windows.Controls.XWNumberColumn() { ColumnName = "ColDebitTotal", DataField = "debittotal", Caption = "借方", DisplayEmptyForZero = true, DecimalDigits = 2 };
            Form.grid.Columns.Add(columnJF1);
            columnJF1.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(this.OnGetDisplayText);
            
            XWNumberColumn columnDF1 = new XWNumberColumn() { ColumnName = "ColLebitTotal", DataField = "lendtotal", Caption = "贷方", DisplayEmptyForZero = true, DecimalDigits = 2 };
            Form.grid.Columns.Add(columnDF1);
            columnDF1.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(this.OnGetDisplayText);
            
           
            // Hidden columns keep leveal, sonnum, typeid, sno and foreignid in each row for row
            // colouring and drill-down.
            Form.grid.Columns.Add(new XWNumberColumn() { Caption = "leveal", ReportField = "leveal", DataField = "leveal", IsVisible = false, ReportVisible = false });
            Form.grid.Columns.Add(new XWNumberColumn() { Caption = "sonnum", ReportField = "sonnum", DataField = "sonnum", IsVisible = false, ReportVisible = false });
            Form.grid.Columns.Add(new TextColumn() { Caption = "typeid", ReportField = "typeid", DataField = "typeid", IsVisible = false, ReportVisible = false });
            Form.grid.Columns.Add(new XWNumberColumn() { Caption = "sno", ReportField = "sno", DataField = "sno", IsVisible = false, ReportVisible = false });
            Form.grid.Columns.Add(new XWNumberColumn() { Caption = "foreignid", ReportField = "foreignid", DataField = "foreignid", IsVisible = false, ReportVisible = false });
        }

        protected override void SetReportTitle(Grasp.IndustryTrade.Controls.CMControls.CMReportAction action)
        {
            base.SetReportTitle(action);
            // The title carries the mode text, for example 科目汇总表--金额式.
            action.CMReportName = string.Format("科目汇总表--{0}", Form.ddeMode.Text);
        }

        public SubjectGatherAction(SubjectGatherForm form)
            : base(form)
        {
        }

        public SubjectGatherAction()
        {
        }

        protected override SubjectGatherForm CreateForm()
        {
            // Loads the form layout from the gaml resource path.
            return GamlReader.LoadForm<SubjectGatherForm>("FAManage/Report/SubjectGather.gaml");
        }
    }
}
