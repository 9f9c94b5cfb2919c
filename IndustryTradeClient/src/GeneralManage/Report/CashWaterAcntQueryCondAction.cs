/*
 * Drives the query-condition dialog for the cash-flow account report. Initialize fills the form
 * from page parameters or, when none are passed, from server info that falls back to the logon
 * date, then points the period pickers at the periods containing those dates. Paired handlers keep
 * the date boxes and period pickers in step: a period change asks the server for that period's
 * dates, and a date change looks up the period that holds it. The beginDate and endDate fields
 * keep the last accepted dates and are put back when an edit is rejected. On confirm, the form
 * data plus dates, subject and option flags go to the server for an opening balance, then into the
 * form's queryParams field before the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Report;
using IndustryTradeServer.GeneralManage.Report.Proxy;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using System.Windows.Browser;

namespace IndustryTradeClient.GeneralManage.Report
{
    public class CashWaterAcntQueryCondAction : PageAction<CashWaterAcntQueryCondForm, CashWaterAcntQueryCondServiceProxy>
    {
        /// <summary>
        /// Last accepted date texts. Edits that are not exactly 10 characters, or that put the
        /// start after the end, are replaced with these values.
        /// </summary>
        protected string beginDate;
        protected string endDate;

        public override void Initialize()
        {
            base.Initialize();
            
            Form.aTypeId.SelectorPageParams["Mode"] = TCMSubjectType.smt_NonCommon;
            Form.aTypeId.SelectorPageParams["ShowUsercode"] = true;
            // An empty PageParams means a fresh dialog. Otherwise the parameters of an earlier
            // query are shown again, along with the advanced panels if that query used them.
            if (PageParams.Count == 0)
            {
                IHashObject hash = Service.GetInfo();
                // If the server info has no StartDate, the current logon date becomes both start
                // and end, so the range starts as a single day.
                if (string.IsNullOrEmpty(hash.GetValue<string>("StartDate")))
                {
                    hash["StartDate"] = Service.GetCurrentLogOnDate();
                    hash["EndDate"] = Service.GetCurrentLogOnDate();
                }
                    Form.DataSource = hash;
                    beginDate = hash.GetValue<string>("StartDate");
                    endDate = hash.GetValue<string>("EndDate");
               
            }
            else
            {
                Form.DataSource = PageParams;
                beginDate = PageParams.GetValue<string>("StartDate");
                endDate = PageParams.GetValue<string>("EndDate");
                // This shows panel2 and panel4 and sets the button text ending in "<<", which
                // OnConfirmClick reads as PreOption being true.
                if (PageParams.GetValue<bool>("PreOption"))
                {
                    Form.panel2.IsVisible = true;
                    Form.panel4.IsVisible = true;
                    Form.preOption.Text = "高级选项<<";
                }
            }

            if (ToDouble(Form.minSum.Text) == 0)
                Form.minSum.Text = "";
            if (ToDouble(Form.maxSum.Text) == 0)
                Form.maxSum.Text = "";

            IniPeriodIndex();
        }

        /// <summary>
        /// Selects the picker items whose values equal the periods the server maps beginDate and
        /// endDate to. If no item matches, index 0 stays selected.
        /// </summary>
        private void IniPeriodIndex()
        {
            int beginPeriod = Service.GetDateToPeriod(beginDate);
            int endPeriod = Service.GetDateToPeriod(endDate);
            Form.beginPeriod.SelectedIndex = 0;
            Form.endPeriod.SelectedIndex = 0;
            for (int i = 0; i < Form.beginPeriod.ItemCount; i++)
            {
                if (Form.beginPeriod.Items[i].Value.ToInt32() == beginPeriod)
                {
                    Form.beginPeriod.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < Form.endPeriod.ItemCount; i++)
            {
                if (Form.endPeriod.Items[i].Value.ToInt32() == endPeriod)
                {
                    Form.endPeriod.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// The button's own text sets the direction: text ending in "&gt;&gt;" expands the panels,
        /// and any other text collapses them. Collapsing also sets radio3 back to index 2.
        /// </summary>
        internal void OnPreOptionClick(object sender, EventArgs e)
        {
            string text = Form.preOption.Text;
            if (text == "高级选项>>")
            {
                Form.panel2.IsVisible = true;
                Form.sp2.IsVisible = true;
                Form.panel4.IsVisible = true;
                Form.sp4.IsVisible = true;
                Form.preOption.Text = "高级选项<<";
            }
            else
            {
                Form.panel2.IsVisible = false;
                Form.sp2.IsVisible = false;
                Form.panel4.IsVisible = false;
                Form.sp4.IsVisible = false;
                Form.radio3.SelectedIndex = 2;
                Form.preOption.Text = "高级选项>>";
            }
        }

        /// <summary>
        /// 账表查询
        /// </summary>
        internal void OnConfirmClick(object sender, EventArgs e)
        {
            IHashObject queryParams = new HashObject();
            queryParams = Form.SaveData();
            queryParams["StartDate"] = Form.beginDate.Text;
            queryParams["EndDate"] = Form.endDate.Text;
            queryParams["Type"] = 0;
            queryParams["afullname"] = Form.aTypeId.Text;
            queryParams["RangeStart"] = Form.beginDate.Text;
            queryParams["RangeEnd"] = Form.endDate.Text;
            queryParams["SubjectID"] = Form.aTypeId.Value.ToString();
            // PreOption is derived from the button text, so it is true only while the advanced
            // panels are expanded.
            queryParams["PreOption"] = Form.preOption.Text == "高级选项<<";
            // Without advanced options, StartTotal and EndTotal are sent as "0" and Direction as
            // "2", overwriting whatever SaveData read from the hidden controls.
            if (!queryParams.GetValue<bool>("PreOption"))
            {
                queryParams["StartTotal"] = "0";
                queryParams["EndTotal"] = "0";
                queryParams["Direction"] = "2";
            }
            // The dialog closes only inside this callback. The returned balance is stored as
            // iniBalance before the parameters are placed in the form's queryParams field and DoOk
            // runs.
            Service.GetRPBalance(queryParams, result =>
            {
                queryParams["iniBalance"] = result;
                Form.queryParams.Value = queryParams.Clone();
                Form.DoOk();

            });
        }

        /// <summary>
        /// Confirm stays disabled while the subject text is empty.
        /// </summary>
        internal void OnATypeSelected(object sender, EventArgs e)
        {
            if (Form.aTypeId.Text == "")
                Form.confirm.IsEnabled = false;
            else
               Form.confirm.IsEnabled = true;
        }

        /// <summary>
        /// On load, confirm is enabled if a subject is already filled in.
        /// </summary>
        internal void OnCondLoaded(object sender, EventArgs e)
        {
            if (Form.aTypeId.Text.Trim() != "")
                Form.confirm.IsEnabled = true;
        }

        /// <summary>
        /// Both period values are read before the end picker is moved, so the callback still uses
        /// the original comparison. Example: choosing begin 5 while end is 3 moves the end picker
        /// to 5 and fills both date boxes with period 5's start and end dates. Otherwise only the
        /// start date changes.
        /// </summary>
        internal void OnBeginPeriodChange(object sender, EventArgs e)
        {

            int beginPeriod = Form.beginPeriod.Value.ToInt32();
            int endPeriod = Form.endPeriod.Value.ToInt32();
            if (beginPeriod > endPeriod)
            {
                Form.endPeriod.Value = Form.beginPeriod.Value;
            }
            Service.GetPeriodDates(beginPeriod, (result) =>
            {
                Form.beginDate.Text = beginDate = result.GetValue<string>("StartDate");
                if (beginPeriod > endPeriod)
                {
                    Form.endDate.Text = endDate = result.GetValue<string>("EndDate");
                }
            });
        }

        /// <summary>
        /// This mirrors OnBeginPeriodChange. Moving the end before the begin drags the begin picker
        /// along, and both dates take the chosen period's range; otherwise only the end date
        /// changes.
        /// </summary>
        internal void OnEndPeriodChange(object sender, EventArgs e)
        {
            int beginPeriod = Form.beginPeriod.Value.ToInt32();
            int endPeriod = Form.endPeriod.Value.ToInt32();
            if (beginPeriod > endPeriod)
            {
                Form.beginPeriod.Value = Form.endPeriod.Value;
            }
            Service.GetPeriodDates(endPeriod, result =>
            {
                if (beginPeriod > endPeriod)
                {
                    Form.beginDate.Text = beginDate = result.GetValue<string>("StartDate");
                }
                Form.endDate.Text = endDate = result.GetValue<string>("EndDate");
            });
        }

        /// <summary>
        /// Trimmed text that is not exactly 10 characters is treated as incomplete and replaced by
        /// the last accepted start date. A complete date later than the end date is rejected with a
        /// message. Every path ends by re-syncing the begin period picker.
        /// </summary>
        internal void OnBeginDateChange(object sender, EventArgs e)
        {
            if (!(Form.beginDate.Text.Trim().Length == 10))
            {
                Form.beginDate.Text = beginDate;
            }
            else
            {
                if (DateTime.Parse(Form.beginDate.Text) > DateTime.Parse(Form.endDate.Text))
                {
                    string msg = "开始日期不能大于结束日期。";
                    // The message is asynchronous: the reset and SetBeginPeriod in the callback run
                    // later, after the last accepted date is restored.
                    MessageBox.Show(msg, () =>
                    {
                        Form.beginDate.Text = beginDate;
                        beginDate = Form.beginDate.Text;
                        SetBeginPeriod();
                    });
                    // Returning here stops SetBeginPeriod from running before the message is
                    // closed.
                    return;
                }
                else
                {
                    beginDate = Form.beginDate.Text;
                }
            }
            SetBeginPeriod();
        }

        /// <summary>
        /// Selects the begin period that holds the date in the box. If the server's period matches
        /// no item, index 0 is selected.
        /// </summary>
        private void SetBeginPeriod()
        {
            int period = Service.GetDateToPeriod(Form.beginDate.Text);
            Form.beginPeriod.SelectedIndex = 0;

            for (int i = 0; i < Form.beginPeriod.ItemCount; i++)
            {
                if (Form.beginPeriod.Items[i].Value.ToString() == period.ToString())
                {
                    Form.beginPeriod.SelectedIndex = i;

                    break;
                }
            }
        }

        /// <summary>
        /// Applies the same rules as OnBeginDateChange to the end date, using endDate as the
        /// fallback and re-syncing the end period picker.
        /// </summary>
        internal void OnEndDateChange(object sender, EventArgs e)
        {
            if (!(Form.endDate.Text.Trim().Length == 10))
            {
                Form.endDate.Text = endDate;
            }
            else
            {

                if (DateTime.Parse(Form.beginDate.Text) > DateTime.Parse(Form.endDate.Text))
                {
                    string msg = "开始日期不能大于结束日期。";
                    MessageBox.Show(msg, () =>
                    {
                        Form.endDate.Text = endDate;
                        endDate = Form.endDate.Text;
                        SetEndPeriod();
                    });
                    return;
                }
                else
                {
                    endDate = Form.endDate.Text;
                }
            }
            SetEndPeriod();
        }

        private void SetEndPeriod()
        {
            int period = Service.GetDateToPeriod(Form.endDate.Text);
            Form.endPeriod.SelectedIndex = 0;

            for (int i = 0; i < Form.endPeriod.ItemCount; i++)
            {
                if (Form.endPeriod.Items[i].Value.ToString() == period.ToString())
                {
                    Form.endPeriod.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// An empty box counts as 0. Any value below -9.99999999999E+09 is replaced by
        /// -9999999999.99; for example, -20000000000 becomes -9999999999.99. Larger values are left
        /// as typed.
        /// </summary>
        internal void DoMinLstFocus(object sender, EventArgs e)
        {
            if (Convert.ToDouble(Form.minSum.Text == string.Empty ? "0" : Form.minSum.Text) < -9.99999999999E+09)
            {
                Form.minSum.Text = "-9999999999.99";
            }
        }

        /// <summary>
        /// Applies the same lower clamp to the maximum amount box.
        /// </summary>
        internal void DoMaxLstFocus(object sender, EventArgs e)
        {
            if (Convert.ToDouble(Form.maxSum.Text == string.Empty ? "0" : Form.maxSum.Text) < -9.99999999999E+09)
            {
                Form.maxSum.Text = "-9999999999.99";
            }
        }

        public double ToDouble(object sValue)
        {
            double result = 0;
            try
            {
                result = Convert.ToDouble(sValue);
            }
            catch
            {
                return 0;
            }
            return result;
        }

        internal void DoATypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            //【科目全名：科目代码、科目名称中间用空格分隔】
            HiddenField hff = e.Form.FindControl<HiddenField>("retRecords");
            // Only the first record in the selector's retRecords list is used. The box then shows
            // its user code and full name separated by a space.
            Atype at = ((List<BaseInfo>)hff.Value)[0] as Atype;
            (sender as SelectorEdit).Text = string.Format("{0} {1}", at.UserCode, at.FullName);
        }

      
 
        
        public CashWaterAcntQueryCondAction(CashWaterAcntQueryCondForm form) : base(form)
        {

        }

        public CashWaterAcntQueryCondAction()
        {
        }

        protected override CashWaterAcntQueryCondForm CreateForm()
        {
            // Builds the form from the gaml layout at this relative path.
            return GamlReader.LoadForm<CashWaterAcntQueryCondForm>("GeneralManage/Report/CashWaterAcntQueryCond.gaml");
        }
    }
}
