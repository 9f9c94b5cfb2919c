/*
 * Runs a query-condition dialog that collects an account, a date range, a settlement type and
 * optional advanced filters, then asks the service for a balance before closing. Initialize fills
 * the form from service defaults when no page parameters arrive, or from the passed-in parameters
 * when they do, and then selects the matching accounting periods. The fields beginDate, endDate
 * and toDate hold the last accepted date texts, and the change handlers restore them when an edit
 * is rejected. Period selectors and date boxes are kept in step through the service's
 * GetDateToPeriod and GetPeriodDates. OnConfirmClick builds queryParams, waits for GetRPBalance,
 * copies the result into the form's queryParams field and calls DoOk.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using ClientCommonLibrary.Common;
using IndustryTradeServer.GeneralManage.Report.Proxy;
using Galbenia.Windows.Common;
using Carpa.Net;
using Galbenia.Windows.Gaml;
using System.Windows.Threading;

namespace IndustryTradeClient.GeneralManage.Report
{
    public class BankDuiZhangCondAction : PageAction<BankDuiZhangCondForm, BankDuiZhangCondServiceProxy>
    {
        /// <summary>
        /// Last accepted begin and end date texts; OnBeginDateChange and OnEndDateChange put them
        /// back when the typed text is not 10 characters long or when begin would be later than
        /// end.
        /// </summary>
        protected string beginDate;
        protected string endDate;
        /// <summary>
        /// Last accepted cut-off date for the toDate box; when no "todate" key is present it falls
        /// back to endDate.
        /// </summary>
        protected string toDate;

        /// <summary>
        /// Starts as a copy of PageParams and is replaced by the form's saved data on confirm;
        /// OnPreOptionClick reads it to reset the advanced controls when they are collapsed.
        /// </summary>
        protected IHashObject queryParams = new HashObject();//用来存放查询参数

        public BankDuiZhangCondAction(BankDuiZhangCondForm form)
            : base(form)
        {
        }

        public BankDuiZhangCondAction()
        {
        }

        protected override BankDuiZhangCondForm CreateForm()
        {
            // Loads the form layout from its gaml resource path when the action is built without a
            // form.
            return GamlReader.LoadForm<BankDuiZhangCondForm>("GeneralManage/Report/BankDuiZhangCond.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            // Cloned before the else branch below writes defaults into PageParams, so queryParams
            // keeps only the passed values; the GetValue defaults in OnPreOptionClick supply the
            // same fallbacks.
            queryParams = this.PageParams.Clone();

            // The account selector opens in main-subject mode with user codes shown, and the
            // settlement selector offers only the Balance and None options.
            this.Form.aTypeId.SelectorPageParams["Mode"] = TCMSubjectType.MainSubject;
            this.Form.aTypeId.SelectorPageParams["ShowUsercode"] = true;
            this.SetXWSelectorSelectOptions(this.Form.jTypeId, new List<BaseSelectOption>() { BaseSelectOption.Balance, BaseSelectOption.None });

            // No page parameters means a fresh open, so the defaults come from GetInfo with
            // settlement type "00000" and its label.
            if (PageParams.Count == 0)
            {
                IHashObject result = this.Service.GetInfo();
                result["SettlementType"] = "00000";
                result["jfullname"] = "全部结算方式";
                // When the service gives no start date, both ends of the range use the current
                // logon date.
                if (string.IsNullOrEmpty(result.GetValue<string>("StartDate")))
                {
                    result["StartDate"] = Service.GetCurrentLogOnDate();
                    result["EndDate"] = Service.GetCurrentLogOnDate();
                }
                this.Form.DataSource = result;
                beginDate = result.GetValue<string>("StartDate");
                endDate = result.GetValue<string>("EndDate");
                toDate = result.GetValue<string>("todate", endDate);
            }
            else
            {
                // Reopened with saved conditions: fill in a settlement type and label only when
                // they are missing.
                if (string.IsNullOrEmpty(PageParams.GetValue<string>("SettlementType")))
                    PageParams["SettlementType"] = "00000";
                if (string.IsNullOrEmpty(PageParams.GetValue<string>("jfullname")))
                    PageParams["jfullname"] = "全部结算方式";
                this.Form.DataSource = PageParams;
                // A negative days value is shown as "0" in the days box.
                if (PageParams.GetValue<double>("days") < 0)
                { Form.days.Text = "0"; }
                beginDate = PageParams.GetValue<string>("StartDate");
                endDate = PageParams.GetValue<string>("EndDate");
                toDate = PageParams.GetValue<string>("todate", endDate);
                // PreOption true means the advanced panels were open when these conditions were
                // built. They are reopened and the button gets the collapse label, which
                // OnPreOptionClick tests to decide the next toggle.
                if (PageParams.GetValue<bool>("PreOption"))
                {
                    this.Form.panel1.IsVisible = true;
                    this.Form.panel2.IsVisible = true;
                    this.Form.panel3.IsVisible = true;
                    this.Form.panel4.IsVisible = true;

                    this.Form.sp1.IsVisible = true;
                    this.Form.sp2.IsVisible = true;
                    this.Form.sp3.IsVisible = true;
                    this.Form.sp4.IsVisible = true;
                    this.Form.radio2.RaiseChange();
                    this.Form.preOption.Text = "高级选项<<";
                }
                // RangeType 0 enables the date boxes and shows the list part; 2 disables them and
                // shows the date part; any other value leaves the controls as they are.
                if (PageParams.GetValue<int>("RangeType") == 0)
                {
                    this.Form.beginDate.IsEnabled = true;
                    this.Form.endDate.IsEnabled = true;

                    this.Form.radio2_List.IsVisible = true;
                    this.Form.radio2_Date.IsVisible = false;
                }
                else if (PageParams.GetValue<int>("RangeType") == 2)
                {
                    this.Form.beginDate.IsEnabled = false;
                    this.Form.endDate.IsEnabled = false;
                    this.Form.radio2_List.IsVisible = false;
                    this.Form.radio2_Date.IsVisible = true;
                }
                // The saved cut-off date is written only when the list part is showing.
                if (this.Form.radio2_List.IsVisible == true)
                {
                    this.Form.toDate.Text = toDate;
                }
            }
            // Must run after beginDate and endDate are set above, because it maps them to periods.
            IniPeriodIndex();
        }

        private void IniPeriodIndex()
        {
            // Maps each date to a period number and selects the first item whose value matches.
            // For example, if period 3 comes back and the items hold 1 to 12, the item with value
            // 3 is selected. With no match, index 0 set beforehand stays selected.
            int beginPeriod = this.Service.GetDateToPeriod(beginDate);
            int endPeriod = this.Service.GetDateToPeriod(endDate);
            this.Form.beginPeriod.SelectedIndex = 0;
            this.Form.endPeriod.SelectedIndex = 0;
            for (int i = 0; i < this.Form.beginPeriod.ItemCount; i++)
            {
                if (AppUtils.ToInt32(this.Form.beginPeriod.Items[i].Value) == beginPeriod)
                {
                    this.Form.beginPeriod.SelectedIndex = i;
                    break;
                }
            }
            for (int j = 0; j < this.Form.endPeriod.ItemCount; j++)
            {
                if (AppUtils.ToInt32(this.Form.endPeriod.Items[j].Value) == endPeriod)
                {
                    this.Form.endPeriod.SelectedIndex = j;
                    return;
                }
            }
        }

        protected void SetXWSelectorSelectOptions(XWSelectorEdit seEdit, List<BaseSelectOption> selectOptions)
        {
            // Stores the option list in the selector's page parameters under "SelectOption".
            seEdit.SelectorPageParams["SelectOption"] = selectOptions;
        }

        internal void OnRadio2Change(object sender, EventArgs e)
        {
            // Value "0" is the date-range mode with editable begin and end dates; any other value
            // disables them and shows the date part, as Initialize does for RangeType 2.
            if (Form.radio2.Value.ToString() == "0")
            {
                this.Form.beginDate.IsEnabled = true;
                this.Form.endDate.IsEnabled = true;
                this.Form.radio2_List.IsVisible = true;
                this.Form.radio2_Date.IsVisible = false;
            }
            else
            {
                this.Form.beginDate.IsEnabled = false;
                this.Form.endDate.IsEnabled = false;
                this.Form.radio2_List.IsVisible = false;
                this.Form.radio2_Date.IsVisible = true;
            }
        }

        internal void OnPreOptionClick(object sender, EventArgs e)
        {
            // The button text is the toggle state, so these label strings must match the ones used
            // in Initialize and OnConfirmClick.
            string s = this.Form.preOption.Text;
            if (s == "高级选项>>")
            {
                this.Form.panel1.IsVisible = true;
                this.Form.panel2.IsVisible = true;
                this.Form.panel3.IsVisible = true;
                this.Form.panel4.IsVisible = true;

                this.Form.sp1.IsVisible = true;
                this.Form.sp2.IsVisible = true;
                this.Form.sp3.IsVisible = true;
                this.Form.sp4.IsVisible = true;

                // Opening the advanced options starts the cut-off date at the current end date.
                this.Form.toDate.Text = this.Form.endDate.Text;
                this.Form.preOption.Text = "高级选项<<";
            }
            else
            {
                this.Form.panel1.IsVisible = false;
                this.Form.panel2.IsVisible = false;
                this.Form.panel3.IsVisible = false;
                this.Form.panel4.IsVisible = false;

                this.Form.sp1.IsVisible = false;
                this.Form.sp2.IsVisible = false;
                this.Form.sp3.IsVisible = false;
                this.Form.sp4.IsVisible = false;

                // Collapsing resets every advanced control to the value in queryParams, or to the
                // defaults InState 2, RangeType "0", settlement "00000" and Direction 2, so hidden
                // filters do not linger.
                this.Form.radio1.SelectedIndex = queryParams.GetValue<int>("InState", 2);
                this.Form.radio2.Value = queryParams.GetValue<string>("RangeType", "0");
                this.Form.radio2.RaiseChange();

                this.Form.radio2_Date.IsVisible = queryParams.GetValue<int>("RangeType", 0) == 2;
                this.Form.radio2_List.IsVisible = queryParams.GetValue<int>("RangeType", 0) == 0;
                this.Form.jTypeId.Value = queryParams.GetValue<string>("SettlementType", "00000");
                this.Form.jTypeId.Text = queryParams.GetValue<string>("jfullname", "全部结算方式");
                this.Form.beginNo.Text = queryParams.GetValue<string>("StartSettlementNO", "");
                this.Form.endNo.Text = queryParams.GetValue<string>("EndSettlementNo", "");
                this.Form.radio3.SelectedIndex = queryParams.GetValue<int>("Direction", 2);
                this.Form.preOption.Text = "高级选项>>";
            }
        }

        //查询
        internal void OnConfirmClick(object sender, EventArgs e)
        {
            #region 科目笔数查询条件数据处理

            // SaveData gives the form's bound values; the keys below then overwrite or add to
            // them.
            queryParams = Form.SaveData();
            queryParams["StartDate"] = this.Form.beginDate.Text;
            queryParams["EndDate"] = this.Form.endDate.Text;

            queryParams["Type"] = 2;
            queryParams["afullname"] = this.Form.aTypeId.Text;
            // Stored as a boolean from the button label; Initialize reads this key from PageParams
            // to decide whether to reopen the panels.
            queryParams["PreOption"] = (this.Form.preOption.Text == "高级选项<<");
            queryParams["jfullname"] = this.Form.jTypeId.Text;
            if (queryParams.GetValue<bool>("PreOption"))
            {
                // Date-range mode: the range is the begin and end dates, and days is zeroed.
                if (queryParams.GetValue<int>("RangeType") == 0)
                {
                    queryParams["RangeStart"] = this.Form.beginDate.Text;
                    queryParams["RangeEnd"] = this.Form.endDate.Text;
                    queryParams["days"] = 0;
                }
                else if (queryParams.GetValue<int>("RangeType") == 2)
                {
                    // Cut-off mode: the range starts at the cut-off date and ends at the day
                    // count. Days 2.5 gives 2500 % 1000 = 500, so RangeEnd becomes -10000 and days
                    // becomes 0; days 3 gives 3000 % 1000 = 0 and "3" is kept.
                    queryParams["RangeStart"] = this.Form.toDate.Text;
                    queryParams["RangeEnd"] = queryParams.GetValue<string>("days");
                    double reg = queryParams.GetValue<double>("RangeEnd");
                    if ((reg * 1000) % 1000 != 0)
                    {
                        queryParams["RangeEnd"] = -10000;
                        queryParams["days"] = 0;
                    }
                }
            }
            else
            {
                // Without advanced options, every advanced filter is forced to its default so
                // stale form values are not sent.
                queryParams["RangeType"] = 0;
                queryParams["RangeStart"] = this.Form.beginDate.Text;
                queryParams["RangeEnd"] = this.Form.endDate.Text;
                queryParams["StartTotal"] = null;
                queryParams["EndTotal"] = null;
                queryParams["InState"] = "2";
                queryParams["SettlementType"] = ""; //默认结算方式筛选全部
                queryParams["StartSettlementNO"] = "";
                queryParams["EndSettlementNo"] = "";
                queryParams["Direction"] = "2";
            }

            #endregion

            // Asynchronous: the dialog closes only inside the callback, once the balance arrives
            // as iniBalance. "00000" is turned into an empty string so both paths send the same
            // settlement value, and a clone goes into the form's hidden field before DoOk.
            this.Service.GetRPBalance(queryParams, delegate(double result)
            {
                queryParams["iniBalance"] = result;
                if (queryParams.GetValue<string>("SettlementType", string.Empty) == "00000") queryParams["SettlementType"] = string.Empty;
                this.Form.queryParams.Value = queryParams.Clone();
                this.Form.DoOk();
            });
        }

        internal void OnATypeSelected(object sender, EventArgs e)
        {
            // Confirm is usable only while an account is shown; an empty account text disables it.
            if (this.Form.aTypeId.Text == "")
                this.Form.confirm.IsEnabled = false;
            else
                this.Form.confirm.IsEnabled = true;
        }

        internal void OnCondLoaded(object sender, EventArgs e)
        {
            // On load this only enables the button, using trimmed text; it never disables it.
            if (this.Form.aTypeId.Text.Trim() != "")
                this.Form.confirm.IsEnabled = true;
        }
        //开始期间改变
        internal void OnBeginPeriodChange(object sender, EventArgs e)
        {
            // Both period numbers are read before the end selector may be moved, so the callback
            // still sees the original order. For example, begin 5 and end 3 pushes end to 5, and
            // period 5's dates fill both boxes.
            int beginPeriod = AppUtils.ToInt32(this.Form.beginPeriod.Value);
            int endPeriod = AppUtils.ToInt32(this.Form.endPeriod.Value);
            if (beginPeriod > endPeriod)
            {
                this.Form.endPeriod.Value = this.Form.beginPeriod.Value;
            }

            this.Service.GetPeriodDates(beginPeriod, delegate(IHashObject result)
            {
                // The begin date is always taken from the period; the end date changes only when
                // it was pushed.
                this.Form.beginDate.Text = beginDate= result.GetValue<string>("StartDate");
                if (beginPeriod > endPeriod)
                {
                    this.Form.endDate.Text = endDate=result.GetValue<string>("EndDate");
                }
            });
        }

        internal void OnEndPeriodChange(object sender, EventArgs e)
        {
            // Like OnBeginPeriodChange, this compares the selectors' Value.
            int beginPeriod = AppUtils.ToInt32(this.Form.beginPeriod.Value);
            // Mirror of the begin case: a begin period later than the end is pulled back, and the
            // cut-off date always follows the new end date.
            int endPeriod = AppUtils.ToInt32(this.Form.endPeriod.Value);
            if (beginPeriod > endPeriod)
            {
                this.Form.beginPeriod.Value = this.Form.endPeriod.Value;
            }

            this.Service.GetPeriodDates(endPeriod, delegate(IHashObject result)
            {
                if (beginPeriod > endPeriod)
                {
                    this.Form.beginDate.Text = beginDate = result.GetValue<string>("StartDate");
                }
                this.Form.endDate.Text = endDate = result.GetValue<string>("EndDate");
                this.Form.toDate.Text = this.Form.endDate.Text;
                
            });
        }

        internal void OnToDateChange(object sender, EventArgs e)
        {
            // Only 10-character text is accepted; anything else restores the last accepted cut-off
            // date.
            if (this.Form.toDate.Text.Trim().Length != 10)
                this.Form.toDate.Text = toDate;
            else
                toDate = this.Form.toDate.Text;
        }

        internal void OnBeginDateChange(object sender, EventArgs e)
        {
            // Text that is 10 characters long but not a date makes DateTime.Parse throw, and the
            // end date box is parsed too. On begin later than end, the revert and period sync
            // happen in the message box callback, so the return skips SetBeginPeriod here.
            if (this.Form.beginDate.Text.Trim().Length != 10)
                this.Form.beginDate.Text = beginDate;
            else
            {
                if (DateTime.Parse(this.Form.beginDate.Text) > DateTime.Parse(this.Form.endDate.Text))
                {
                    Galbenia.Windows.Common.MessageBox.Show("开始日期不能大于结束日期。", delegate
                    {
                        this.Form.beginDate.Text = beginDate;
                        SetBeginPeriod();
                    });
                    return;
                }
                else
                    beginDate = this.Form.beginDate.Text;
            }
            SetBeginPeriod();
        }
        private void SetBeginPeriod()
        {
            // Compares item values to the period number as strings; with no match the current
            // selection is left unchanged, unlike IniPeriodIndex, which falls back to index 0.
            int beginPeriod = this.Service.GetDateToPeriod(this.Form.beginDate.Text);
            for (int i = 0; i < this.Form.beginPeriod.ItemCount; i++)
            {
                if (this.Form.beginPeriod.Items[i].Value.ToString() == beginPeriod.ToString())
                {
                    this.Form.beginPeriod.SelectedIndex = i;
                    return;
                }
            }
        }

        internal void OnEndDateChange(object sender, EventArgs e)
        {
            // Same checks as OnBeginDateChange, but on the end date box.
            if (this.Form.endDate.Text.Trim().Length != 10)
                this.Form.endDate.Text = endDate;
            else
            {
                if (DateTime.Parse(this.Form.beginDate.Text) > DateTime.Parse(this.Form.endDate.Text))
                {
                    Galbenia.Windows.Common.MessageBox.Show("开始日期不能大于结束日期。", delegate
                    {
                        this.Form.endDate.Text = endDate;
                        SetEndPeriod();
                    });
                    return;
                }
                else
                    endDate = this.Form.endDate.Text; 
            }
            // The ageing cut-off is set from the end date box.
            this.Form.toDate.Text = this.Form.endDate.Text;
            SetEndPeriod();
        }

        private void SetEndPeriod()
        {
            // Mirror of SetBeginPeriod for the end period selector.
            int endPeriod = this.Service.GetDateToPeriod(this.Form.endDate.Text);
            for (int i = 0; i < this.Form.endPeriod.ItemCount; i++)
            {
                if (this.Form.endPeriod.Items[i].Value.ToString() == endPeriod.ToString())
                {
                    this.Form.endPeriod.SelectedIndex = i;
                    return;
                }
            }
        }

        internal void DoTotalChange(object sender, EventArgs e)
        {
            if (this.Form.minSum.Text.Trim() == "") this.Form.minSum.Text = "0";
            if (this.Form.maxSum.Text.Trim() == "") this.Form.maxSum.Text = "0";
            if (Convert.ToDouble(this.Form.minSum.Text) < -9999999999.99)
            {
                this.Form.minSum.Text = "-9999999999.99";
            }
            if (Convert.ToDouble(this.Form.maxSum.Text) < -9999999999.99)
            {
                this.Form.maxSum.Text = "-9999999999.99";
            }
        }


        internal void DoATypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Takes the first record from the selector form's "retRecords" field as an Atype and
            // shows its user code and full name, separated by a space. An empty list, a sender
            // that is not a SelectorEdit, or a first record that is not an Atype makes this fail.
            HiddenField retField = e.Form.FindControl<HiddenField>("retRecords");
            Atype value = (retField.Value as List<BaseInfo>)[0] as Atype;
            SelectorEdit selectorEdit = sender as SelectorEdit;
            selectorEdit.Text = string.Format("{0} {1}", value.UserCode, value.FullName);
        }
    }
}
