/*
 * Drives the general ledger report screen. It reads query conditions from PageParams, fetches the
 * account list and grid rows through the service proxy, and controls how amount, quantity and
 * foreign currency columns are shown. Initialize and the query dialog's Ok handler run the same
 * chain: period range and label, grid type, account list with its display flags, display mode,
 * then RefreshData. RefreshData, the prior/next buttons and the print data all share FAtypeList
 * and FCurrentAtypeIndex, so the account list must be loaded before any of them run. The cell
 * formatting and colouring hooks depend on column name lists filled once in Initialize, and the
 * remaining handlers open detail, monthly comparison and auxiliary ledger screens seeded from the
 * selected row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeClient.FAManage.Report.AssReport.CustomerReport;
using IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport;
using IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport;
using IndustryTradeClient.FAManage.Report.AssReport.MtypeReport;
using IndustryTradeClient.FAManage.Report.AssReport.VendorReport;
using IndustryTradeServer.FAManage.Report.Proxy;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;


namespace IndustryTradeClient.FAManage.Report {
    /// <summary>
    /// 总分类账脚本
    /// </summary>
    public class ClassCountAction
        : FAManageAction<ClassCountForm, ClassCountServiceProxy> {

        #region 全局变量
        /// <summary>
        /// Row field names whose zero values are printed as a zero string on data rows instead of
        /// being left blank; filled by SetColumnsNeedDisplayZero and read by DoGetDisplayText.
        /// </summary>
        private List<string> displayZeroColumns = new List<string>();
        private string columnOfBalance = "isDisplayZeroOfBalance"; //判断是否需要显示零的列
        /// <summary>
        /// These three strings are names of boolean flags read from each row in DoGetDisplayText:
        /// isDataColumn marks data rows, columnOfTotal marks total rows, and the balance flag
        /// decides whether a zero endtotal is printed.
        /// </summary>
        private string columnOfData = "isDataColumn";
        private string columnOfTotal = "columnOfTotal";//是否为合计行
        /// <summary>
        /// Row fields whose negative values are drawn in red by OnCellRenderingAccount and printed
        /// without the minus sign by DoGetDisplayText.
        /// </summary>
        protected List<string> needRedCol = new List<string>();

        /// <summary>
        /// periodList holds the periods between the queried begin and end period and feeds the
        /// monthly comparison; beginPeriodList holds a leading 0 followed by the periods from the
        /// open period to the end period.
        /// </summary>
        private List<int> periodList = new List<int>();
        private List<int> beginPeriodList = new List<int>();
        /// <summary>
        /// Accounts returned for the current query, in service order; FCurrentAtypeIndex points at
        /// the account shown when a single account is displayed and stays -1 until GetATypeList
        /// first runs.
        /// </summary>
        private List<AtypeRecInfo> FAtypeList = new List<AtypeRecInfo>();
        private int foreignId = 0; //是否显示外币
        private int isAccount = 0; //是否显示核算数量
        private int NoFs = 0; //是否不显示方向
        private int NoData = 0; //是否不显示日期
        private int FCurrentAtypeIndex = -1;
        /// <summary>
        /// True when all accounts are listed at once (condition08 equal to 0); while it is true,
        /// the prior and next buttons stay disabled.
        /// </summary>
        private bool isShowAll = true;
        private int gridType = 0; //是否显示多级科目 0--显示一二级    1--显示一级
        #endregion

        /// <summary>
        /// Order matters. The period lists and label come first, then the grid hooks and column
        /// settings. GetATypeList must run before the mode selector is set, because foreignId is
        /// only read there. SetButton runs while isShowAll still holds its default true, so the
        /// navigation buttons start disabled; RefreshData re-evaluates them once the account list
        /// is loaded.
        /// </summary>
        public override void Initialize() {
            base.Initialize();

            RefreshDisplayValue();
            Form.grid.AfterReset += OnGridAfterReset;
            SetColumnsDecimalPrecision();
            SetNeedRedClumns();
            SetColumnsNeedDisplayZero();
            SetButton();
            GetATypeList();

            // Index 2 is the third selector item, the foreign currency mode, which SetButton adds
            // only when system setting 88 is on.
            Form.Crash.SelectedIndex = (foreignId == 0) ? 0 : 2;
            //设置列的显示
            if (foreignId == 0)
                SetColumnIsVisible("金额式");
            else
                SetColumnIsVisible("外币金额式");
            // GridType must be written into PageParams before RefreshData sends PageParams to the
            // service.
            SetGridType();
            RefreshData();
            Form.grid.RefreshMenuClick += DoBtnRefreshClick;
        }

        /// <summary>
        /// Derives PageParams["GridType"] from condition21: any nonzero value gives 1 and zero
        /// gives 0. GetATypeList later copies it into gridType.
        /// </summary>
        private void SetGridType() {
            if (PageParams.GetValue<int>("condition21") != 0)
                PageParams["GridType"] = 1;
            else
                PageParams["GridType"] = 0;
        }

        #region 显示参数
        /// <summary>
        /// Rebuilds the period label and both period lists from condition11 and condition12 on
        /// every call. Both lists are cleared first, so repeated queries never accumulate periods.
        /// </summary>
        private void RefreshDisplayValue() {
            int beginPeriod = PageParams.GetValue<int>("condition11");
            int endPeriod = PageParams.GetValue<int>("condition12");
            Form.lblQueryCondtion.Text = string.Format("期间：{0}--{1}",
              ClientCommonLibrary.Common.CommonFunc.FormatPointPeriod(beginPeriod),
              ClientCommonLibrary.Common.CommonFunc.FormatPointPeriod(endPeriod));
            periodList.Clear();
            // The service returns the periods in the range as a non-generic IList; the foreach
            // casts each item to int.
            IList list = Service.GetBetweenPeriods(beginPeriod, endPeriod);
            foreach (int item in list) {
                periodList.Add(item);
            }
            beginPeriodList.Clear();
            // beginPeriodList always starts with 0, so it has one more entry than the periods
            // returned from the open period to the end period.
            beginPeriodList.Add(0);
            list = Service.GetBetweenPeriods(ClientCommonLibrary.Common.AppUtils.ToInt32(ServerContext["OpenPeriod"]), endPeriod);
            foreach (int item in list) {
                beginPeriodList.Add(item);
            }
        }

        /// <summary>
        /// True when condition08 is the string "0"; the print data uses it to decide whether the
        /// single-account fields are added.
        /// </summary>
        private bool IsDisplayAll() {
            return PageParams.GetValue<string>("condition08") == "0";
        }

        /// <summary>
        /// Rebuilds the display mode selector with two fixed items, plus the foreign currency item
        /// only when system setting 88 is on, so it holds two or three items. It resets to the
        /// first item and its columns; callers may then override both.
        /// </summary>
        private void SetButton() {
            Form.Crash.Items.Clear();
            Form.Crash.Items.Add(new ListItem { Text = "金额式", Value = "1" });
            Form.Crash.Items.Add(new ListItem { Text = "数量金额式", Value = "2" });
            if (GlobalStaticParams.CheckSysCon(88))
                Form.Crash.Items.Add(new ListItem { Text = "外币金额式", Value = "3" });
            Form.Crash.SelectedIndex = 0;
            SetColumnIsVisible("金额式");
            SetATypeButtonEnabled(isShowAll);
        }

        /// <summary>
        /// When all accounts are listed, both navigation buttons are off. Otherwise they follow the
        /// current index: with 3 accounts, index 0 enables only next, index 1 enables both, and
        /// index 2 enables only prior.
        /// </summary>
        private void SetATypeButtonEnabled(bool isListAllType) {
            if (isListAllType) {
                Form.btnPrior.IsEnabled = false;
                Form.btnNext.IsEnabled = false;
            } else {
                Form.btnPrior.IsEnabled = FCurrentAtypeIndex > 0;
                Form.btnNext.IsEnabled = FCurrentAtypeIndex < (FAtypeList.Count - 1);
            }
        }
        #endregion

        #region 明细账数据
        /// <summary>
        /// Loads the account list from the service for the current PageParams, resets the index to
        /// the first account, and copies the display conditions into fields. It must run after
        /// SetGridType, because gridType is read from PageParams["GridType"].
        /// </summary>
        private void GetATypeList() {
            IList list = Service.GetAllAtype(PageParams);

            FAtypeList.Clear();
            foreach (var t in list) {
                var atypeRec = new AtypeRecInfo();
                // Each returned item is read as a HashObject holding typeid, usercode, fullname
                // and direction.
                var row = t as HashObject;
                atypeRec.TypeId = row.GetValue<string>("typeid");
                atypeRec.UserCode = row.GetValue<string>("usercode");
                atypeRec.FullName = row.GetValue<string>("fullname");
                atypeRec.Direction = row.GetValue<string>("direction");
                FAtypeList.Add(atypeRec);
            }
            // The index is reset to the first account on every reload, so a new query never keeps
            // an index from the previous list.
            FCurrentAtypeIndex = 0;
            foreignId = PageParams.GetValue<int>("condition21");
            isAccount = PageParams.GetValue<int>("condition20");
            isShowAll = PageParams.GetValue<int>("condition08") == 0;
            gridType = PageParams.GetValue<int>("GridType");
            NoFs = PageParams.GetValue<int>("condition10");
            NoData = PageParams.GetValue<int>("condition13");
        }

        /// <summary>
        /// Reloads the grid for either the whole account list or the current account. With no
        /// accounts, the grid is cleared and navigation is disabled. Otherwise the first and last
        /// TypeId of the list form the range; for example, a list of accounts A, B, C requests A to
        /// C.
        /// </summary>
        private void RefreshData() {
            if (FAtypeList.Count <= 0) {
                Form.grid.Clear();
                Form.btnPrior.IsEnabled = false;
                Form.btnNext.IsEnabled = false;
            } else {
                string atypeIdStart = FAtypeList[0].TypeId;
                string atypeIdEnd = FAtypeList[FAtypeList.Count - 1].TypeId;

                // When condition08 is 1, only the current account is requested, by using its
                // TypeId as both ends of the range.
                if (PageParams.GetValue<int>("condition08") == 1) {
                    atypeIdStart = FAtypeList[FCurrentAtypeIndex].TypeId;
                    atypeIdEnd = FAtypeList[FCurrentAtypeIndex].TypeId;
                }

                Form.grid.Refresh(Service.GetGridData(PageParams, atypeIdStart, atypeIdEnd));
                // The buttons are re-evaluated after each load, so prior/next reflect the current
                // FCurrentAtypeIndex.
                SetATypeButtonEnabled(isShowAll);
            }
        }
        #endregion

        #region 事件
        /// <summary>
        /// 前期初始化函数	
        /// </summary>
        public ClassCountAction(ClassCountForm form)
            : base(form) {
        }

        public ClassCountAction() { }
        /// <summary>
        /// Supplies the screen's form by loading the ClassCount gaml layout.
        /// </summary>
        protected override ClassCountForm CreateForm() {
            return GamlReader.LoadForm<ClassCountForm>("FAManage/Report/ClassCount.gaml");
        }

        //查询
        internal void DoBtnQuery(object sender, EventArgs e) {
            // Opens the query dialog in mode "E". Its Ok handler copies a clone of the dialog's
            // PageParams into this screen and reruns the Initialize chain (periods, grid type,
            // account list, display mode, data), so this screen does not hold the dialog's own
            // parameter object.
            ClassCountQueryAction classCountQueryAction = new ClassCountQueryAction();
            classCountQueryAction.Form.PageParams["is_Mode"] = "E";
            classCountQueryAction.Form.ShowModal();

            classCountQueryAction.Form.Ok += (sender1, e1) => {
                     PageParams = classCountQueryAction.Form.PageParams.Clone();
                     RefreshDisplayValue();
                     SetGridType();
                     GetATypeList();

                     Form.Crash.SelectedIndex = (foreignId == 0) ? 0 : 2;
                     if (foreignId == 0)
                         SetColumnIsVisible("金额式");
                     else
                         SetColumnIsVisible("外币金额式");

                     // The mode is applied again from the selector text after the index has been
                     // set from foreignId.
                     SetColumnIsVisible(Form.Crash.Text.Trim());
                     RefreshData();
                 };
        }
        /// <summary>
        /// 改变显示格式
        /// </summary>
        internal void DoChangeCrash(object sender, EventArgs e) {
            // Handles a change in the display mode selector. Columns follow the selected text; the
            // foreign currency mode sets GridType 1 and the others set 0. The selector index is
            // then re-set to match the text before the grid is reloaded with the new GridType.
            SetColumnIsVisible(Form.Crash.Text);
            if (Form.Crash.Text == "外币金额式") {
                Form.Crash.SelectedIndex = 2;
                PageParams["GridType"] = 1;
            } else {
                PageParams["GridType"] = 0;
                Form.Crash.SelectedIndex = Form.Crash.Text == "金额式" ? 0 : 1;

            }
            RefreshData();
        }

        //外币的显示等
        private void SetColumnIsVisible(string displayMode) {
            //外币金额式--借方外币，贷方外币，余额外币----不显示：本币
            //数量金额式--借方数量，单价数量，余额数量----不显示：本币
            //金额式------借方金额，贷方金额，余额金额----不显示：数量
            Form.grid.FindColumn("ForeignName").IsVisible = displayMode == "外币金额式";

            // Each column is visible for exactly one mode text, and any other text hides every
            // column listed here. Amount mode shows the plain debit, credit and balance columns;
            // quantity mode shows the Qty, _s and EndPrice columns; foreign mode shows the _f
            // columns plus the Total columns.
            Form.grid.FindColumn("ColumnDebit").IsVisible = displayMode == "金额式";
            Form.grid.FindColumn("ColumnDebitQty").IsVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("ColumnDebitTotal_f").IsVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("ColumnDebitTotal_s").IsVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("ColumnDebitTotal").IsVisible = displayMode == "外币金额式";

            Form.grid.FindColumn("ColumnLend").IsVisible = displayMode == "金额式";
            Form.grid.FindColumn("ColumnLendQty").IsVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("ColumnLendTotal_f").IsVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("ColumnLendTotal_s").IsVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("ColumnLendTotal").IsVisible = displayMode == "外币金额式";

            Form.grid.FindColumn("ColumnTotal").IsVisible = displayMode == "金额式";
            Form.grid.FindColumn("ColumnEndQty").IsVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("ColumnEndTotal_f").IsVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("ColumnEndTotal_s").IsVisible = displayMode == "数量金额式";
            Form.grid.FindColumn("ColumnEndTotal").IsVisible = displayMode == "外币金额式";
            Form.grid.FindColumn("ColumnEndPrice").IsVisible = displayMode == "数量金额式";
        }

        //上一科目
        internal void DoBtnnPrior(object sender, EventArgs e) {
            // Moves to the previous account and reloads; SetATypeButtonEnabled disables this
            // button at index 0.
            FCurrentAtypeIndex--;
            RefreshData();
        }

        //下一科目
        internal void DoBtnNext(object sender, EventArgs e) {
            // Moves to the next account and reloads; SetATypeButtonEnabled disables this button at
            // the last index of FAtypeList.
            FCurrentAtypeIndex++;
            RefreshData();
        }

        //查看明细账
        internal void DobtnViewDetail(object sender, EventArgs e) {
            // Opens the detail ledger for the selected account after three checks: permission
            // 1222, a row with a debit or credit total of at least 0.0001 in absolute value, and
            // rights on the row's account.
            UIUtils.CheckError(!Service.GetLimit(1222), "你没有查看明细分类账的权限。");

            var userObject = Form.grid.SelectedRowData;
            if (userObject == null)
                return;
            // Rows where both debittotal and lendtotal are within 0.0001 of zero, such as 0.00004
            // and 0, count as rows without data.
            UIUtils.CheckError(Math.Abs(AppUtils.ToDouble(userObject["debittotal"])) < 0.0001
                 && Math.Abs(AppUtils.ToDouble(userObject["lendtotal"])) < 0.0001, "请将光标移动到有数据行上，再调阅明细账。");
            var typeId = userObject.GetValue<string>("typeid", string.Empty);
            UIUtils.CheckError(!Service.ATypeHasRights(typeId), string.Format("会计科目[{0}]没有权限。", Service.GetATypeName(typeId)));

            DetailCountAction detailCountAction = new DetailCountAction();
            // The detail screen receives the selected account as the start, an empty end account,
            // the period range from condition11 and condition12, and the current display mode text
            // and index.
            detailCountAction.PageParams["atypeBegin"] = typeId;
            detailCountAction.PageParams["atypeEnd"] = string.Empty;
            detailCountAction.PageParams["beginDate"] = PageParams["beginDate"];
            detailCountAction.PageParams["endDate"] = PageParams["endDate"];
            detailCountAction.PageParams["condition20"] = "1";
            detailCountAction.PageParams["condition09"] = 0;
            detailCountAction.PageParams["condition10"] = 0;
            detailCountAction.PageParams["DisplayMode"] = Form.Crash.Text;
            detailCountAction.PageParams["ForeignId"] = foreignId;
            detailCountAction.PageParams["isAccounte"] = isAccount;
            detailCountAction.PageParams["DateType"] = 2;
            detailCountAction.PageParams["lFs"] = NoData;
            detailCountAction.PageParams["beginPeriod"] = PageParams.GetValue<int>("condition11");
            detailCountAction.PageParams["endPeriod"] = PageParams.GetValue<int>("condition12");
            detailCountAction.PageParams["DateType"] = 2;
            detailCountAction.PageParams["IShowType"] = Form.Crash.SelectedIndex;
            detailCountAction.ExecuteMDI();
        }

        //月份比较
        internal void DoBtnMonthCompare(object sender, EventArgs e) {
            // periodList must not be empty, because its first and last entries become the
            // comparison range.
            UIUtils.CheckError(periodList.Count <= 0, "当前所选择期间都不在当前账套所设置会计期间内，不能进行比较。");
            var userObject = Form.grid.SelectedRowData;
            if (userObject == null)
                return;
            UIUtils.CheckError(string.IsNullOrEmpty(userObject.GetValue<string>("typeid")), "请将光标移动到有数据行上，再调阅每月比较。");
            GetDrawBarCWAction getDrawBarCW = new GetDrawBarCWAction();
            getDrawBarCW.PageParams["AtypeId"] = userObject.GetValue<string>("typeid");
            // Uses the row's fullname when it is not an empty string; otherwise it asks the
            // service for the account name.
            if (userObject.GetValue<string>("fullname") != "")
                getDrawBarCW.PageParams["FullName"] = userObject.GetValue<string>("fullname");
            else
                getDrawBarCW.PageParams["FullName"] = Service.GetATypeName(userObject.GetValue<string>("typeid"));
            getDrawBarCW.PageParams["ii_Account"] = isAccount;
            getDrawBarCW.PageParams["PeriodList"] = periodList;

            getDrawBarCW.PageParams["StartPeriod"] = periodList[0];
            getDrawBarCW.PageParams["EndPeriod"] = periodList[periodList.Count - 1];
            getDrawBarCW.PageParams["ForeignId"] = PageParams.GetValue<int>("condition21");
            getDrawBarCW.ExecuteMDI();
        }

        internal void HClick(object sender, EventArgs e) {
            // Opens the help topic for the ledger queries.
            AppUtils.ExecHelp("账务报表/账簿查询", false);
        }

        protected override void SetReportTitle(CMReportAction action) {
            base.SetReportTitle(action);
            // The printed report name ends with the current display mode text.
            action.CMReportName = string.Format("总分类账簿--{0}", Form.Crash.Text.Trim());
        }

        //需要标红的列
        private void SetNeedRedClumns() {
            // The list is cleared first, so calling this again does not duplicate names.
            needRedCol.Clear();
            needRedCol.Add("debitoutmoney");
            needRedCol.Add("debittotal");
            needRedCol.Add("debitqty");
            needRedCol.Add("lendoutmoney");
            needRedCol.Add("lendtotal");
            needRedCol.Add("lendqty");
            needRedCol.Add("endoutmoney");
            needRedCol.Add("endqty");
            needRedCol.Add("endtotal");
        }

        /// <summary>
        /// 需要显示零值的栏目
        /// </summary>
        private void SetColumnsNeedDisplayZero() {
            // The price columns are listed here but not in needRedCol, so negative prices keep
            // their minus sign while zero prices are still printed on data rows.
            displayZeroColumns.Clear();
            displayZeroColumns.Add("debitoutmoney");
            displayZeroColumns.Add("debittotal");
            displayZeroColumns.Add("debitqty");
            displayZeroColumns.Add("lendoutmoney");
            displayZeroColumns.Add("lendtotal");
            displayZeroColumns.Add("lendqty");
            displayZeroColumns.Add("debitprice");
            displayZeroColumns.Add("lendprice");
            displayZeroColumns.Add("endoutmoney");
            displayZeroColumns.Add("endqty");
            displayZeroColumns.Add("endtotal");
            displayZeroColumns.Add("endprice");
        }

        /// <summary>
        /// Fixes 2 decimal digits on the amount columns. DoGetDisplayText reads DecimalDigits back,
        /// so these columns format with 2 digits and a printed zero becomes "0.00".
        /// </summary>
        private void SetColumnsDecimalPrecision() {
            (Form.grid.FindColumn("ColumnDebit") as XWNumberColumn).DecimalDigits = 2;
            (Form.grid.FindColumn("ColumnDebitTotal_f") as XWNumberColumn).DecimalDigits = 2;
            (Form.grid.FindColumn("ColumnDebitTotal") as XWNumberColumn).DecimalDigits = 2;
            (Form.grid.FindColumn("ColumnDebitTotal_s") as XWNumberColumn).DecimalDigits = 2;
            (Form.grid.FindColumn("ColumnLend") as XWNumberColumn).DecimalDigits = 2;
            (Form.grid.FindColumn("ColumnLendTotal_f") as XWNumberColumn).DecimalDigits = 2;
            (Form.grid.FindColumn("ColumnLendTotal") as XWNumberColumn).DecimalDigits = 2;
            (Form.grid.FindColumn("ColumnLendTotal_s") as XWNumberColumn).DecimalDigits = 2;
            (Form.grid.FindColumn("ColumnTotal") as XWNumberColumn).DecimalDigits = 2;
            (Form.grid.FindColumn("ColumnEndTotal_f") as XWNumberColumn).DecimalDigits = 2;
            (Form.grid.FindColumn("ColumnEndTotal") as XWNumberColumn).DecimalDigits = 2;
            (Form.grid.FindColumn("ColumnEndTotal_s") as XWNumberColumn).DecimalDigits = 2;

        }

        /// <summary>
        /// Builds a zero with count decimal places: count 2 gives "0.00", and count 0 or a negative
        /// count gives "0".
        /// </summary>
        private string ReturnZeroString(int count) {
            return count <= 0 ? "0" : string.Format("0.{0}", new string('0', count));
        }

        /// <summary>
        /// Formats number cells unless the column has ReplaceText or the text is already empty. The
        /// sign is taken from the row field named by the column's DataField, while the printed
        /// number comes from the cell value.
        /// </summary>
        internal override void DoGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e) {
            if (!string.IsNullOrEmpty(e.Column.ReplaceText))
                return;

            var columnName = e.Column.DataField;
            if (e.Text == "")
                return;

            var rowData = e.RowData as HashObject;
            if (rowData == null)
                return;
            var colValue = rowData.GetValue<double>(columnName);
            // A negative value in a needRedCol column is printed as its absolute value. For
            // example, -12.5 in debittotal is formatted as 12.5 with the column's digits, and the
            // red colour from OnCellRenderingAccount marks the sign. Other negative values keep
            // the minus.
            if (colValue < 0)
                e.Text = NumberUtils.Format(needRedCol.IndexOf(columnName) >= 0 ? Math.Abs(Convert.ToDouble(e.Value)) : Convert.ToDouble(e.Value), ((XWNumberColumn)e.Column as NumberColumn).DecimalDigits, ((XWNumberColumn)e.Column as NumberColumn).DecimalDigits, ((XWNumberColumn)e.Column as NumberColumn).DecimalDigits == 2 ? true : false, true);
            else if (colValue == 0) {
                // A zero balance is printed only when the row's isDisplayZeroOfBalance flag is
                // true; otherwise the cell is blank.
                if (columnName == "endtotal") {
                    e.Text = rowData.GetValue<bool>(columnOfBalance) ? ReturnZeroString(((XWNumberColumn)e.Column as NumberColumn).DecimalDigits) : string.Empty;
                } else {
                    // On data rows, a zero is printed for columns in displayZeroColumns, and the
                    // other columns are left blank.
                    if (rowData.GetValue<bool>(columnOfData))
                        e.Text = displayZeroColumns.IndexOf(columnName) >= 0 ? ReturnZeroString(((XWNumberColumn)e.Column as NumberColumn).DecimalDigits) : string.Empty;
                    else if (rowData.GetValue<bool>(columnOfTotal)) {
                        // On total rows, a zero price is printed only when endqty, rounded to the
                        // column's digits, is not zero. For example, endqty 0.004 with 2 digits
                        // rounds to 0 and leaves the price blank. outrate follows the same rule
                        // against wendtotal.
                        if (columnName == "endprice" && Math.Round(rowData.GetValue<double>("endqty"), ((XWNumberColumn)e.Column as NumberColumn).DecimalDigits) != 0) {
                            e.Text = ReturnZeroString(((XWNumberColumn)e.Column as NumberColumn).DecimalDigits);
                        } else if (columnName == "outrate" && Math.Round(rowData.GetValue<double>("wendtotal"), ((XWNumberColumn)e.Column as NumberColumn).DecimalDigits) != 0) {
                            e.Text = ReturnZeroString(((XWNumberColumn)e.Column as NumberColumn).DecimalDigits);
                        } else {
                            e.Text = string.Empty;
                        }
                    } else
                        e.Text = string.Empty;
                }

            } else
                e.Text = NumberUtils.Format(Convert.ToDouble(e.Value), ((XWNumberColumn)e.Column as NumberColumn).DecimalDigits, ((XWNumberColumn)e.Column as NumberColumn).DecimalDigits, ((XWNumberColumn)e.Column as NumberColumn).DecimalDigits == 2 ? true : false, true);
        }

        //合计设置背景色
        internal void OnGridRowRendering(object sender, DataGridRowRenderingEventArgs e) {
            // Rows with ordersign 0 and a non-empty summary get the DBE8EE background; all other
            // rows, and rows that are not HashObjects, are white.
            var row = e.RowData as HashObject;
            if (row == null)
                e.BackColor = "white";
            else {
                if (AppUtils.ToInt32(row["ordersign"]) == 0 && !string.IsNullOrEmpty(row.GetValue<string>("summary")))
                    e.BackColor = "DBE8EE";
                else
                    e.BackColor = "white";
            }
        }

        //标红
        internal void OnCellRenderingAccount(object sender,
           DataGridCellRenderingEventArgs e) {
            // Only columns in needRedCol are checked; a negative value in the row field named by
            // the column turns its text red.
            var columeName = e.Column.DataField;
            if (!needRedCol.Contains(columeName))
                return;
            var rowData = e.RowData as HashObject;
            if (rowData == null)
                return;
            if (rowData.GetValue<double>(columeName) < 0)
                e.TextColor = "red";
        }


        protected override void LoadPrintMasterData(
            ref BusinessReportInterceptorCheckReportEventArgs e) {
            // Adds the account code, the full name, and the code and name combined only when a
            // single account is shown; with an empty account list these fields are empty strings.
            base.LoadPrintMasterData(ref e);
            string masterValue;
            if (!IsDisplayAll()) {
                masterValue = FAtypeList.Count <= 0 ? string.Empty : FAtypeList[FCurrentAtypeIndex].UserCode;
                AddMasterField("科目编码", masterValue, ref e);
                masterValue = FAtypeList.Count <= 0 ? string.Empty : FAtypeList[FCurrentAtypeIndex].FullName;
                AddMasterField("科目全名", masterValue, ref e);
                masterValue = FAtypeList.Count <= 0 ? string.Empty : string.Format("{0} {1}", FAtypeList[FCurrentAtypeIndex].UserCode, FAtypeList[FCurrentAtypeIndex].FullName);
                AddMasterField("会计科目", masterValue, ref e);
            }
            AddMasterField("会计期间", Form.lblQueryCondtion.Text.Trim(), ref e);
            int beginPeriod = PageParams.GetValue<int>("condition11");
            int endPeriod = PageParams.GetValue<int>("condition12");
            // Integer division by 100 compares each period without its last two digits. For
            // example, 1503 and 1511 both give 15, so the year field is "15", while 1511 and 1602
            // differ and the field is blank.
            if (beginPeriod / 100 == endPeriod / 100)
                AddMasterField("查询条件所在年份", (beginPeriod / 100).ToString(), ref e);
            else
                AddMasterField("查询条件所在年份", "", ref e);
        }

        /// <summary>
        /// Reapplies the selected mode's column visibility whenever the grid raises AfterReset.
        /// </summary>
        private void OnGridAfterReset(object sender, EventArgs e) {
            SetColumnIsVisible(Form.Crash.Text.Trim());
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        internal void DoBtnCloseClick(object sender, EventArgs e) {
            Form.Close();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        internal void DoBtnRefreshClick(object sender, EventArgs e) {
            RefreshData();
        }

        /// <summary>
        /// Joins each row's typeid with commas, so rows a, b, c give "a,b,c". An empty list gives
        /// an empty string, and empty ids are dropped only while nothing has been added yet.
        /// </summary>
        private string GetXtypeIdQueryStr(IList infoList) {
            string xtypeIdStr = "";
            foreach (HashObject info in infoList) {
                if (string.IsNullOrEmpty(xtypeIdStr))
                    xtypeIdStr = info.GetValue<string>("typeid", "");
                else
                    xtypeIdStr += "," + info.GetValue<string>("typeid", "");
            }
            return xtypeIdStr;
        }

        /// <summary>
        ///联查到科目客户账
        /// </summary>
        internal void DoLinkQueryBCtype(object sender, EventArgs e) {
            // Opens the account customer ledger for the selected row's atypeid after permission
            // 1585. The service converts the period range to start and end dates, and is_Xtypeid
            // is "all".
            UIUtils.CheckError(!Service.GetLimit(1585), "没有使用科目客户账的权限。");
            AtypeCustomerBalanceAction action = new AtypeCustomerBalanceAction();
            action.PageParams["bookname"] = "CKX";
            action.PageParams["is_AtypeId"] = Form.grid.SelectedRowData.GetValue<string>("atypeid");
            action.PageParams["ii_Account"] = isAccount;
            action.PageParams["is_STime"] = Service.PeriodToStartDate(PageParams.GetValue<int>("condition11"));
            action.PageParams["is_ETime"] = Service.PeriodToEndDate(PageParams.GetValue<int>("condition12"));
            action.PageParams["is_Xtypeid"] = "all";
            action.PageParams["Leveal"] = 1;
            action.PageParams["is_MtypeidDL"] = "";
            action.PageParams["DisplayMode"] = Form.Crash.Text;
            action.PageParams["ForeignId"] = foreignId;
            action.PageParams["BeginPeriod"] = PageParams.GetValue<int>("condition11");
            action.PageParams["EndPeriod"] = PageParams.GetValue<int>("condition12");
            action.PageParams["DateType"] = 1;
            action.PageParams["SelectIndex"] = Form.Crash.SelectedIndex;
            action.ExecuteMDI();
        }

        /// <summary>
        ///联查到科目供应商账
        /// </summary>
        internal void DoLinkQueryBStype(object sender, EventArgs e) {
            // Works like the customer link, but with permission 1590, book name "SKX" and the
            // vendor ledger screen.
            UIUtils.CheckError(!Service.GetLimit(1590), "没有使用科目供应商账的权限。");
            AtypeVendorBalanceAction action = new AtypeVendorBalanceAction();
            action.PageParams["bookname"] = "SKX";
            action.PageParams["is_AtypeId"] = Form.grid.SelectedRowData.GetValue<string>("atypeid");
            action.PageParams["ii_Account"] = isAccount;
            action.PageParams["is_STime"] = Service.PeriodToStartDate(PageParams.GetValue<int>("condition11"));
            action.PageParams["is_ETime"] = Service.PeriodToEndDate(PageParams.GetValue<int>("condition12"));
            action.PageParams["is_Xtypeid"] = "all";
            action.PageParams["Leveal"] = 1;
            action.PageParams["is_MtypeidDL"] = "";
            action.PageParams["BeginPeriod"] = PageParams.GetValue<int>("condition11");
            action.PageParams["EndPeriod"] = PageParams.GetValue<int>("condition12");
            action.PageParams["DateType"] = 1;
            action.PageParams["DisplayMode"] = Form.Crash.Text;
            action.PageParams["ForeignId"] = foreignId;
            action.PageParams["SelectIndex"] = Form.Crash.SelectedIndex;
            action.ExecuteMDI();
        }

        /// <summary>
        ///联查到科目项目账
        /// </summary>
        internal void DoLinkQueryMtype(object sender, EventArgs e) {
            // Unlike the customer and vendor links, is_Xtypeid is the selected account id, and the
            // mode index is passed as IShowType.
            UIUtils.CheckError(!Service.GetLimit(1595), "没有使用科目项目账的权限。");
            AtypeMtypeBalanceAction action = new AtypeMtypeBalanceAction();
            action.PageParams["bookname"] = "MKX";
            action.PageParams["is_AtypeId"] = Form.grid.SelectedRowData.GetValue<string>("atypeid");
            action.PageParams["ii_Account"] = isAccount;
            action.PageParams["is_STime"] = Service.PeriodToStartDate(PageParams.GetValue<int>("condition11"));
            action.PageParams["is_ETime"] = Service.PeriodToEndDate(PageParams.GetValue<int>("condition12"));
            action.PageParams["is_Xtypeid"] = action.PageParams["is_AtypeId"];
            action.PageParams["Leveal"] = 1;
            action.PageParams["is_MtypeidDL"] = "";
            action.PageParams["DisplayMode"] = Form.Crash.Text;
            action.PageParams["ForeignId"] = foreignId;
            action.PageParams["BeginPeriod"] = PageParams.GetValue<int>("condition11");
            action.PageParams["EndPeriod"] = PageParams.GetValue<int>("condition12");
            action.PageParams["DateType"] = 1;
            action.PageParams["IShowType"] = Form.Crash.SelectedIndex;
            action.ExecuteMDI();
        }

        /// <summary>
        ///联查到科目部门账
        /// </summary>
        internal void DoLinkQueryDtype(object sender, EventArgs e) {
            // Uses permission 1580 and passes the selected account id as is_Xtypeid; no mode index
            // is passed here.
            UIUtils.CheckError(!Service.GetLimit(1580), "没有使用科目部门账的权限。");
            AtypeDepartmentBalanceAction action = new AtypeDepartmentBalanceAction();
            action.PageParams["bookname"] = "DKX";
            action.PageParams["is_AtypeId"] = Form.grid.SelectedRowData.GetValue<string>("atypeid");
            action.PageParams["ii_Account"] = isAccount;
            action.PageParams["is_STime"] = Service.PeriodToStartDate(PageParams.GetValue<int>("condition11"));
            action.PageParams["is_ETime"] = Service.PeriodToEndDate(PageParams.GetValue<int>("condition12"));
            action.PageParams["is_Xtypeid"] = action.PageParams["is_AtypeId"];
            action.PageParams["Leveal"] = 1;
            action.PageParams["is_MtypeidDL"] = "";
            action.PageParams["DisplayMode"] = Form.Crash.Text;
            action.PageParams["ForeignId"] = foreignId;
            action.PageParams["BeginPeriod"] = PageParams.GetValue<int>("condition11");
            action.PageParams["EndPeriod"] = PageParams.GetValue<int>("condition12");
            action.PageParams["DateType"] = 1;
            action.ExecuteMDI();
        }

        /// <summary>
        ///联查到职员账账
        /// </summary>
        internal void DoLinkQueryEtype(object sender, EventArgs e) {
            // Uses permission 1575; like the department link, it passes the account id as
            // is_Xtypeid and no mode index.
            UIUtils.CheckError(!Service.GetLimit(1575), "没有使用科目职员账的权限。");
            AtypeEmployeeBalanceAction action = new AtypeEmployeeBalanceAction();
            action.PageParams["bookname"] = "EKX";
            action.PageParams["is_AtypeId"] = Form.grid.SelectedRowData.GetValue<string>("atypeid");
            action.PageParams["ii_Account"] = isAccount;
            action.PageParams["is_STime"] = Service.PeriodToStartDate(PageParams.GetValue<int>("condition11"));
            action.PageParams["is_ETime"] = Service.PeriodToEndDate(PageParams.GetValue<int>("condition12"));
            action.PageParams["is_Xtypeid"] = action.PageParams["is_AtypeId"];
            action.PageParams["Leveal"] = 1;
            action.PageParams["is_MtypeidDL"] = "";
            action.PageParams["DisplayMode"] = Form.Crash.Text;
            action.PageParams["ForeignId"] = foreignId;
            action.PageParams["BeginPeriod"] = PageParams.GetValue<int>("condition11");
            action.PageParams["EndPeriod"] = PageParams.GetValue<int>("condition12");
            action.PageParams["DateType"] = 1;
            action.ExecuteMDI();
        }
        #endregion

        #region 右键控制
        /// <summary>
        /// Disables every link menu item first, so an empty grid, an empty row or a row without
        /// atypeid leaves them all off. Each item is then enabled only when its row flag equals 1.
        /// </summary>
        internal void OnRowSelectionChanged(object sender, EventArgs e) {
            Form.miBCtype.IsEnabled = false;
            Form.miBStype.IsEnabled = false;
            Form.miMtype.IsEnabled = false;
            Form.miDtype.IsEnabled = false;
            Form.miEtype.IsEnabled = false;

            if (Form.grid.RecordCount == 0
                || Form.grid.IsEmptyRow(Form.grid.SelectedRowIndex)
                || Form.grid.SelectedRowData == null)
                return;
            IHashObject rowData = Form.grid.SelectedRowData;
            if (string.IsNullOrEmpty(rowData.GetValue<string>("atypeid", "")))
                return;
            Form.miBCtype.IsEnabled = AppUtils.ToInt32(rowData["checkclient"]) == 1;
            Form.miBStype.IsEnabled = AppUtils.ToInt32(rowData["checkbtype"]) == 1;
            Form.miMtype.IsEnabled = AppUtils.ToInt32(rowData["checkmtype"]) == 1;
            Form.miDtype.IsEnabled = AppUtils.ToInt32(rowData["checkdep"]) == 1;
            Form.miEtype.IsEnabled = AppUtils.ToInt32(rowData["checketype"]) == 1;
        }
        #endregion
    }
}
