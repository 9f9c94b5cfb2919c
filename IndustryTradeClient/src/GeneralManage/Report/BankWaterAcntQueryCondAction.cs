/*
 * Runs the query-condition dialog for a bank account flow report: Initialize fills the form either
 * from service defaults (first open) or from the previous conditions passed in PageParams, then
 * OnConfirmClick gathers the fields into queryParams, asks the service for the opening balance and
 * closes the dialog. beginDate, endDate and toDate hold the last accepted date strings; the date
 * handlers put them back when an edit is rejected. The period pickers and the date boxes update
 * each other through the service calls GetDateToPeriod and GetPeriodDates. The advanced-option
 * panels are shown and hidden by comparing the toggle button's own text, and the same text decides
 * which fields go into the query.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

using Grasp.IndustryTrade.Controls;

using ClientCommonLibrary.Common;

using IndustryTradeServer.GeneralManage.Report.Proxy;

namespace IndustryTradeClient.GeneralManage.Report {
    public class BankWaterAcntQueryCondAction : PageAction<BankWaterAcntQueryCondForm, BankWaterAcntQueryCondServiceProxy> {
        /// <summary>
        /// Last accepted begin date; used to restore the box when an edit is malformed or comes
        /// after the end date.
        /// </summary>
        protected string beginDate;
        protected string endDate;
        protected string toDate;

        /// <summary>
        /// Snapshot of the conditions. Initialize copies it from PageParams and confirm replaces
        /// it, so collapsing the advanced options resets fields to the last confirmed values, not
        /// to what is on screen.
        /// </summary>
        protected IHashObject queryParams = new HashObject();

        public BankWaterAcntQueryCondAction(BankWaterAcntQueryCondForm form)
            : base(form) {
        }

        public BankWaterAcntQueryCondAction()
            : base() {
        }
        
        protected override BankWaterAcntQueryCondForm CreateForm() {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BankWaterAcntQueryCondForm>("GeneralManage/Report/BankWaterAcntQueryCond.gaml");
        }

        public override void Initialize() {
            base.Initialize();

            // Cloned before the defaults below are written into PageParams, so the snapshot can
            // lack SettlementType and jfullname; OnPreOptionClick supplies the same defaults when
            // it reads them.
            queryParams = PageParams.Clone();

            // Limits the account selector to bank subjects and makes it show user codes, which
            // DoATypeSelected also puts in the text.
            Form.aTypeId.SelectorPageParams["Mode"] = TCMSubjectType.Bank;
            Form.aTypeId.SelectorPageParams["ShowUsercode"] = true;
            SetXWSelectorSelectOptions(Form.jTypeId, new List<BaseSelectOption>() { BaseSelectOption.Normal, BaseSelectOption.All });

            // No parameters means a first open, so defaults come from the service rather than from
            // earlier conditions.
            if (PageParams.Count == 0) {
                IHashObject result = Service.GetInfo();
                result["SettlementType"] = "00000";
                result["jfullname"] = "全部结算方式";
                // When the service gives no start date, both ends of the range fall back to the
                // current logon date.
                if (string.IsNullOrEmpty(result.GetValue<string>("StartDate"))) {
                    result["StartDate"] = Service.GetCurrentLogOnDate();
                    result["EndDate"] = Service.GetCurrentLogOnDate();
                }
                Form.DataSource = result;
                this.beginDate = result.GetValue<string>("StartDate");
                this.endDate = result.GetValue<string>("EndDate");
                // If there is no stored reference date, it falls back to the end date.
                this.toDate = result.GetValue<string>("todate", endDate);
            }
            else {
                if (string.IsNullOrEmpty(PageParams.GetValue<string>("SettlementType")))
                    PageParams["SettlementType"] = "00000";
                if (string.IsNullOrEmpty(PageParams.GetValue<string>("jfullname")))
                    PageParams["jfullname"] = "全部结算方式";
                Form.DataSource = this.PageParams;
                // A negative day count is shown as 0.
                if (PageParams.GetValue<double>("days") < 0)
                    Form.days.Text = "0";
                this.beginDate = PageParams.GetValue<string>("StartDate");
                this.endDate = PageParams.GetValue<string>("EndDate");
                this.toDate = PageParams.GetValue<string>("todate", endDate);

                // Reopens the advanced panels if they were open at the last confirm, and sets the
                // toggle to its collapse text so the next click hides them.
                if (PageParams.GetValue<bool>("PreOption")) {
                    Form.panel1.IsVisible = true;
                    Form.panel2.IsVisible = true;
                    Form.panel3.IsVisible = true;
                    Form.panel4.IsVisible = true;
                    Form.sp1.IsVisible = true;
                    Form.sp2.IsVisible = true;
                    Form.sp3.IsVisible = true;
                    Form.sp4.IsVisible = true;
                    Form.preOption.Text = "高级选项<<";
                }

                // RangeType 0 edits the begin/end range directly and shows the list panel; 2 locks
                // the range and shows the date panel. Any other value leaves the layout as the
                // form defines it.
                if (PageParams.GetValue<int>("RangeType")==0) {
                    Form.beginDate.IsEnabled = true;
                    Form.endDate.IsEnabled = true;
                    Form.radio2_List.IsVisible = true;
                    Form.radio2_Date.IsVisible = false;
                }
                else if (PageParams.GetValue<int>("RangeType") == 2) {
                    Form.beginDate.IsEnabled = false;
                    Form.endDate.IsEnabled = false;
                    Form.radio2_List.IsVisible = false;
                    Form.radio2_Date.IsVisible = true;
                }

                // The saved reference date is put back only in list mode.
                if (Form.radio2_List.IsVisible)
                    Form.toDate.Text = this.toDate;
            }

            if (ToDouble(Form.minSum.Text) == 0)
                Form.minSum.Text = "";

            if (ToDouble(Form.maxSum.Text) == 0)
                Form.maxSum.Text = "";

            IniPeriodIndex();
        }

        /// <summary>
        /// Selects the periods that contain beginDate and endDate. Index 0 stays selected when no
        /// item matches, for example when the date is outside every listed period.
        /// </summary>
        private void IniPeriodIndex() {
            int beginPeriod = Service.GetDateToPeriod(beginDate);
            int endPeriod = Service.GetDateToPeriod(endDate);

            Form.beginPeriod.SelectedIndex = 0;
            Form.endPeriod.SelectedIndex = 0;
            for (int i = 0; i < Form.beginPeriod.ItemCount; i++) {
                if (AppUtils.ToInt32(Form.beginPeriod.Items[i].Value) == beginPeriod) {
                    Form.beginPeriod.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < Form.endPeriod.ItemCount; i++) {
                if (AppUtils.ToInt32(Form.endPeriod.Items[i].Value) == endPeriod) {
                    Form.endPeriod.SelectedIndex = i;
                    break;
                }
            }
        }

        protected void SetXWSelectorSelectOptions(XWSelectorEdit seEdit, List<BaseSelectOption> selectOptions) {
            seEdit.SelectorPageParams["SelectOption"] = selectOptions;
        }

        #region 响应

        /// <summary>
        /// Value "0" means the editable begin/end range; any other value switches to the
        /// reference-date layout with the range boxes disabled.
        /// </summary>
        internal void OnRadio2Change(object sender, EventArgs e) {
            if (this.Form.radio2.Value.ToString() == "0") {
                Form.beginDate.IsEnabled = true;
                Form.endDate.IsEnabled = true;
                Form.radio2_List.IsVisible = true;
                Form.radio2_Date.IsVisible = false;
            }
            else {
                Form.beginDate.IsEnabled = false;
                Form.endDate.IsEnabled = false;
                Form.radio2_List.IsVisible = false;
                Form.radio2_Date.IsVisible = true;
            }
        }

        internal void OnPreOptionClick(object sender, EventArgs e) {
            string text = Form.preOption.Text;
            // The button text is the only record of whether the panels are open.
            if (text == "高级选项>>") {
                Form.panel1.IsVisible = true;
                Form.panel2.IsVisible = true;
                Form.panel3.IsVisible = true;
                Form.panel4.IsVisible = true;
                Form.sp1.IsVisible = true;
                Form.sp2.IsVisible = true;
                Form.sp3.IsVisible = true;
                Form.sp4.IsVisible = true;
                // On expanding, the reference date is set to the current end date and radio2's
                // change handler is raised, so the enabled and visible state matches the selected
                // range type.
                Form.toDate.Text = Form.endDate.Text;
                Form.radio2.RaiseChange();
                Form.preOption.Text = "高级选项<<";
            }
            else {
                Form.panel1.IsVisible = false;
                Form.panel2.IsVisible = false;
                Form.panel3.IsVisible = false;
                Form.panel4.IsVisible = false;
                Form.sp1.IsVisible = false;
                Form.sp2.IsVisible = false;
                Form.sp3.IsVisible = false;
                Form.sp4.IsVisible = false;

                // Collapsing throws away unconfirmed advanced edits and restores them from the
                // snapshot, using defaults when a key is missing: InState and Direction index 2,
                // RangeType "0", and the all-settlement option.
                Form.radio1.SelectedIndex = this.queryParams.GetValue<int>("InState",2);
                Form.radio2.Value = this.queryParams.GetValue<string>("RangeType","0");
                Form.radio2.RaiseChange();
                // Set after RaiseChange and read as a number, so any RangeType other than 0 or 2
                // hides both panels.
                Form.radio2_Date.IsVisible = (this.queryParams.GetValue<int>("RangeType",0) == 2);
                Form.radio2_List.IsVisible = (this.queryParams.GetValue<int>("RangeType", 0) == 0);

                Form.jTypeId.Value = this.queryParams.GetValue<string>("SettlementType", "00000");
                Form.jTypeId.Text = this.queryParams.GetValue<string>("jfullname", "全部结算方式");
                Form.beginNo.Text = this.queryParams.GetValue<string>("StartSettlementNO", "");
                Form.endNo.Text = this.queryParams.GetValue<string>("EndSettlementNo", "");
                Form.radio3.SelectedIndex = this.queryParams.GetValue<int>("Direction", 2);

                Form.preOption.Text = "高级选项>>";
            }
        }

        internal void OnConfirmClick(object sender, EventArgs e) {
            // Starts from the form's bound data, then overwrites the fields whose displayed text
            // must be sent as entered.
            this.queryParams = Form.SaveData();

            this.queryParams["StartDate"] = Form.beginDate.Text;
            this.queryParams["EndDate"] = Form.endDate.Text;
            this.queryParams["Type"] = 1;
            this.queryParams["afullname"] = Form.aTypeId.Text;
            // Records whether the advanced panels were open, so Initialize can reopen them the
            // next time.
            this.queryParams["PreOption"] = Form.preOption.Text == "高级选项<<";
            this.queryParams["SubjectID"] = Form.aTypeId.Value.ToString();
            this.queryParams["jfullname"] = Form.jTypeId.Text;

            if (this.queryParams.GetValue<bool>("PreOption")) {
                // Range mode: the query range is the begin/end dates and the day count is cleared.
                if (this.queryParams.GetValue<int>("RangeType").Equals(0)) {
                    this.queryParams["RangeStart"] = Form.beginDate.Text;
                    this.queryParams["RangeEnd"] = Form.endDate.Text;
                    this.queryParams["days"] = 0;
                }
                else if (this.queryParams.GetValue<int>("RangeType") == 2) {
                    // Reference-date mode: RangeStart is the reference date and RangeEnd is the
                    // day count. A fractional count is replaced by -10000 with days 0. For example
                    // "3.5" gives 3500 % 1000 = 500, which is rejected; "7" gives 7000 % 1000 = 0
                    // and is kept.
                    this.queryParams["RangeStart"] = Form.toDate.Text;
                    this.queryParams["RangeEnd"] = this.queryParams.GetValue<string>("days");
                    double d = this.queryParams.GetValue<double>("RangeEnd");
                    if ((d * 1000) % 1000 != 0) {
                        this.queryParams["RangeEnd"] = -10000;
                        this.queryParams["days"] = 0;
                    }
                }
            }
            else {
                // With the panels collapsed, every hidden advanced filter is reset to its default,
                // so values left in hidden fields do not narrow the query.
                this.queryParams["RangeType"] = 0;
                this.queryParams["RangeStart"] = Form.beginDate.Text;
                this.queryParams["RangeEnd"] = Form.endDate.Text;
                this.queryParams["StartTotal"] = null;
                this.queryParams["EndTotal"] = null;
                this.queryParams["InState"] = "2";
                this.queryParams["SettlementType"] = "00000";
                this.queryParams["jfullname"] = "全部结算方式";
                this.queryParams["StartSettlementNO"] = "";
                this.queryParams["EndSettlementNo"] = "";
                this.queryParams["Direction"] = "2";
            }
            //查询期初余额
            Service.GetRPBalance(this.queryParams, (result) => {
                // Runs when the asynchronous balance call returns. The dialog closes only here, so
                // the result always carries iniBalance; the form gets a clone so later changes to
                // the snapshot do not reach it.
                this.queryParams["iniBalance"] = result;
                Form.queryParams.Value = this.queryParams.Clone();
                this.Form.DoOk();  
            });
        }

        
        internal void OnCondLoaded(object sender, EventArgs e) {
            // Confirm is enabled only when an account is already shown after load.
            if (Form.aTypeId.Text.Trim() != "") {
                Form.confirm.IsEnabled = true;
            }
        }

        /// <summary>
        /// If the new begin period is after the end period, the end period is moved up to match.
        /// The callback then takes both dates from that one period; for example, begin 5 and end 3
        /// give a range covering period 5 only.
        /// </summary>
        internal void OnBeginPeriodChange(object sender, EventArgs e) {
            int beginPeriod = AppUtils.ToInt32(Form.beginPeriod.Value);
            int endPeriod = AppUtils.ToInt32(Form.endPeriod.Value);
            if (beginPeriod > endPeriod) {
                Form.endPeriod.Value = Form.beginPeriod.Value;
            }

            Service.GetPeriodDates(beginPeriod, result => {
                Form.beginDate.Text = beginDate = result.GetValue<string>("StartDate");
                if (beginPeriod > endPeriod) {
                    Form.endDate.Text = endDate = result.GetValue<string>("EndDate");
                }
            });
        }

        /// <summary>
        /// Mirror of OnBeginPeriodChange: a crossed begin period is moved down. The reference date
        /// always follows the new end date.
        /// </summary>
        internal void OnEndPeriodChange(object sender, EventArgs e) {
            int beginPeriod = AppUtils.ToInt32(Form.beginPeriod.Value);
            int endPeriod = AppUtils.ToInt32(Form.endPeriod.Value);
            if (beginPeriod > endPeriod) {
                Form.beginPeriod.Value = Form.endPeriod.Value;
            }

            Service.GetPeriodDates(endPeriod, result => {
                if(beginPeriod>endPeriod) {
                    Form.beginDate.Text = beginDate = result.GetValue<string>("StartDate");
                }
                Form.endDate.Text = endDate = result.GetValue<string>("EndDate");
                this.Form.toDate.Text = Form.endDate.Text;
            });
        }


        internal void OnBeginDateChange(object sender, EventArgs e) {
            DateTime parsedBegin;
            // Accepts only text that is exactly 10 characters after trimming and parses as a date;
            // a shorter form such as a date without leading zeros is reverted.
            if (Form.beginDate.Text.Trim().Length != 10 || !DateTime.TryParse(Form.beginDate.Text, out parsedBegin)) {
                Form.beginDate.Text = beginDate;
            }
            else {
                // A begin date after the end date is reverted inside the message box close
                // handler. The early return stops SetBeginPeriod from running now on the rejected
                // value; the handler calls it after the revert.
                if (DateTime.Parse(this.Form.beginDate.Text) > DateTime.Parse(this.Form.endDate.Text)) {
                    string msg = "开始日期不能大于结束日期。";
                    MessageBoxShowClosedHandler clsHandler = () => {
                        Form.beginDate.Text = beginDate;
                        beginDate = Form.beginDate.Text; 
                        SetBeginPeriod();  
                    };
                    Galbenia.Windows.Common.MessageBox.Show(msg, clsHandler);
                    return;
                }
                else {
                    beginDate = Form.beginDate.Text;
                }
            }
            SetBeginPeriod();
        }

        /// <summary>
        /// Matches by comparing the item's string value with the period number's string. Falls back
        /// to index 0 when nothing matches.
        /// </summary>
        private void SetBeginPeriod() {
            int beginPeriod = Service.GetDateToPeriod(this.Form.beginDate.Text);

            Form.beginPeriod.SelectedIndex = 0;
            for (int i = 0; i < Form.beginPeriod.ItemCount; i++) {
                if (Form.beginPeriod.Items[i].Value.ToString() == beginPeriod.ToString()) {
                    Form.beginPeriod.SelectedIndex = i;
                    break;
                }
            }
        }


        internal void OnEndDateChange(object sender, EventArgs e) {
            DateTime parsedEnd;
            // Same check as for the begin date; on reverting, the reference date is also set back
            // to the restored end date.
            if (Form.endDate.Text.Trim().Length != 10 || !DateTime.TryParse(Form.endDate.Text, out parsedEnd)) {
                Form.endDate.Text = endDate;
                Form.toDate.Text = this.Form.endDate.Text;
            }
            else {
                // A begin date after the end date reverts the end date after the message closes,
                // and that path leaves the reference date unchanged.
                if (DateTime.Parse(this.Form.beginDate.Text) > DateTime.Parse(this.Form.endDate.Text)) {
                    string msg = "开始日期不能大于结束日期。";
                    MessageBoxShowClosedHandler clsHandler = () => {
                        Form.endDate.Text = endDate;
                        endDate = Form.endDate.Text; 
                        SetEndPeriod();   
                    };
                    Galbenia.Windows.Common.MessageBox.Show(msg, clsHandler);
                    return;
                }
                else {
                    endDate = Form.endDate.Text;
                }
            }
            // The reference date follows the end date.
            Form.toDate.Text = this.Form.endDate.Text;
            SetEndPeriod();
        }

        private void SetEndPeriod() {
            int endPeriod = Service.GetDateToPeriod(this.Form.endDate.Text);

            Form.endPeriod.SelectedIndex = 0;
            for (int i = 0; i < Form.endPeriod.ItemCount; i++) {
                if (Form.endPeriod.Items[i].Value.ToString() == endPeriod.ToString()) {
                    Form.endPeriod.SelectedIndex = i;
                    break;
                }
            }
        }

        internal void OnToDateChange(object sender, EventArgs e) {
            // Only the length is checked here; the text is not parsed as a date.
            if (Form.toDate.Text.Trim().Length != 10) {
                Form.toDate.Text = toDate;                
            }else{
                toDate = Form.toDate.Text;           
            }
            
        }

        internal void OnAtypeChange(object sender, EventArgs e) {
            // Confirm depends on an account being chosen; clearing the selector disables it.
            if (Form.aTypeId.Text == "") {
                Form.confirm.IsEnabled = false;
            }
            else {
                Form.confirm.IsEnabled = true;
            }
        }

        internal void DoMinLstFocus(object sender, EventArgs e) {
            // An empty box counts as 0; amounts below -9999999999.99 are raised to that bound when
            // the box loses focus.
            if (Convert.ToDouble(Form.minSum.Text == string.Empty ? "0" : Form.minSum.Text) < -9999999999.99) {
                Form.minSum.Text = "-9999999999.99";
            }
        }

        internal void DoMaxLstFocus(object sender, EventArgs e) {
            if (Convert.ToDouble(Form.maxSum.Text == string.Empty ? "0" : Form.maxSum.Text) < -9999999999.99) {
                Form.maxSum.Text = "-9999999999.99";
            }
        }

        /// <summary>
        /// Gives 0 when the value cannot be converted, so callers treat blank or malformed text the
        /// same as zero.
        /// </summary>
        public double ToDouble(object sValue) {
            double iValue = 0;
            try {
                iValue = Convert.ToDouble(sValue);
            }
            catch (Exception) {
                return 0;
            }
            return iValue;
        }


        internal void DoATypeSelected(object sender, SelectorSelectedEventArgs e) {
            // Takes the first record the selector returns in its retRecords hidden field and shows
            // it as "user code, space, full name".
            HiddenField retRecordsEdit = e.Form.FindControl<HiddenField>("retRecords");

            Atype retObj = ((List<BaseInfo>)retRecordsEdit.Value)[0] as Atype;

            (sender as SelectorEdit).Text = string.Format("{0} {1}", retObj.UserCode, retObj.FullName);
        }

        #endregion
    }
}
