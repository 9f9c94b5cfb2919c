/*
 * Drives the query-condition dialog for the dealings detail report. Initialize fills the date
 * range and the three inclusion boxes, taking saved SysDef dates first and page parameters
 * otherwise. The handlers keep the boxes consistent and normalise dates typed by the user. The OK
 * handler validates, writes every chosen condition back into PageParams along with a display list
 * of query fields, and then calls DoOk. PageParams both seeds the dialog and carries its result
 * back, and its CheckAccount flag locks chkARAP on.
 */
using System;
using System.Windows;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using IndustryTradeServer.CAManage.Report.Proxy;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using System.Collections.Generic;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.CAManage.Report
{
    /// <summary>
    /// CSComeAndGoDetailQueryCondAction
    /// </summary>
    [PageAction]
    public class CSComeAndGoDetailQueryCondAction : PageAction<CSComeAndGoDetailQueryCondForm, CSComeAndGoDetailQueryCondServiceProxy>
    {
        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // InitDate is called after base.Initialize, because it reads PageParams and the form's
            // controls.
            InitDate();
        }

        /// <summary>
        /// InitDate
        /// </summary>
        private void InitDate()
        {
            //加载日期默认值
            Form.edtBeginDate.Text = (!string.IsNullOrEmpty(SysDef.BeginDate)) ? SysDef.BeginDate : PageParams.GetValue<string>("BeginDate", "");
            // As with the begin date, a non-empty SysDef end date wins over the EndDate page
            // parameter. If neither is set, the editor starts with empty text.
            Form.edtEndDate.Text = (!string.IsNullOrEmpty(SysDef.EndDate)) ? SysDef.EndDate : PageParams.GetValue<string>("EndDate", "");
            // Inclusion flags are stored as integers where 1 means checked. Any other value, or a
            // missing key, leaves the box unchecked.
            Form.chkCash.IsChecked = PageParams.GetValue<int>("IncludeCash", 0) == 1 ? true : false;
            Form.chkPre.IsChecked = PageParams.GetValue<int>("IncludePre", 0) == 1 ? true : false;
            Form.chkARAP.IsChecked = PageParams.GetValue<int>("IncludeARAP", 0) == 1 ? true : false;
            Form.chkARAP.IsEnabled = !Form.chkCash.IsChecked;

            // Ticking chkCash forces chkARAP on and disables it, which is the same rule
            // DochkCashChange applies later.
            if (Form.chkCash.IsChecked)
                Form.chkARAP.IsChecked = true;
            // When CheckAccount is set, chkARAP is checked and locked whatever chkCash says.
            if (PageParams.GetValue<bool>("CheckAccount"))
            {
                Form.chkARAP.IsChecked = true;
                Form.chkARAP.IsEnabled = false;
            }

            // 加载 参数设置是否保存日期 
            if (Form.chkSaveDate.IsVisible && (!string.IsNullOrEmpty(SysDef.BeginDate) || !string.IsNullOrEmpty(SysDef.EndDate)))
                Form.chkSaveDate.IsChecked = true;
        }

        /// <summary>
        /// DoDateRangeChange
        /// </summary>
        internal void DoDateRangeChange(object sender, EventArgs e)
        {
            string datearea1 = "", datearea2 = "";
            // The drop-down's value selects a preset range. A value matching no case leaves both
            // strings empty.
            switch (((sender as DropDownEdit).Value).ToString())
            {
                case "week":
                    datearea1 = DateCommon.Monday;
                    datearea2 = DateCommon.Sunday;
                    break;
                case "lastweek":
                    datearea1 = DateCommon.LastMonday;
                    datearea2 = DateCommon.LastSunday;
                    break;
                case "month":
                    datearea1 = DateCommon.MonthFirstDay;
                    datearea2 = DateCommon.MonthEndDay;
                    break;
                case "lastmonth":
                    datearea1 = DateCommon.LastMonthFirstDay;
                    datearea2 = DateCommon.LastMonthEndDay;
                    break;
                case "querter":
                    datearea1 = DateCommon.QuarterBeginDay;
                    datearea2 = DateCommon.QuarterEndDay;
                    break;
                case "lastquerter":
                    datearea1 = DateCommon.LastQuarterBeginDay;
                    datearea2 = DateCommon.LastQuarterEndDay;
                    break;
                case "year":
                    datearea1 = DateCommon.YearBeginDay;
                    datearea2 = DateCommon.YearEndDay;
                    break;
            }
            DateTime date = AppUtils.ToDateTime(datearea1);
            if (date < Form.edtBeginDate.MinValue)
                Form.edtBeginDate.Text = AppUtils.ToDateTime(Form.edtBeginDate.MinValue).ToString("yyyy-MM-dd");
            else if (date > Form.edtBeginDate.MaxValue)
                Form.edtBeginDate.Text = AppUtils.ToDateTime(Form.edtBeginDate.MaxValue).ToString("yyyy-MM-dd");
            else
                Form.edtBeginDate.Text = datearea1;
            Form.edtBeginDate.Text = datearea1;
            date = AppUtils.ToDateTime(datearea2);
            if (date < Form.edtEndDate.MinValue)
                Form.edtEndDate.Text = AppUtils.ToDateTime(Form.edtEndDate.MinValue).ToString("yyyy-MM-dd");
            else if (date > Form.edtEndDate.MaxValue)
                Form.edtEndDate.Text = AppUtils.ToDateTime(Form.edtEndDate.MaxValue).ToString("yyyy-MM-dd");
            else
                Form.edtEndDate.Text = datearea2;
            Form.edtEndDate.Text = datearea2;
        }

        /// <summary>
        /// DobtnOKClick
        /// </summary>
        internal void DobtnOKClick(object sender, EventArgs e)
        {
            // If validation fails, nothing is written to PageParams and DoOk is not reached.
            if (!CheckBeforeOk())
                return;
            List<QueryFields> queryFields = new List<QueryFields>();
            QueryFields queryField = new QueryFields();

            queryField.label = "开始日期";
            queryField.value = AppUtils.ToDateTime(Form.edtBeginDate.Value).ToString("yyyy-MM-dd");
            queryField.text = Form.edtBeginDate.Text;
            queryField.baseType = BasicType.TypeDate;
            queryField.labelQueryType = LabelQueryType.Begin;
            queryFields.Add(queryField);
            // The yyyy-MM-dd string becomes the default for the next opening. It is also reused
            // below for SysDef and for the summary string.
            string beginDate = Form.edtBeginDate.Date.Value.ToString("yyyy-MM-dd");
            PageParams["BeginDate"] = beginDate; // 默认参数

            queryField = new QueryFields();
            queryField.label = "结束日期";
            queryField.value = AppUtils.ToDateTime(Form.edtEndDate.Value).ToString("yyyy-MM-dd");
            queryField.text = Form.edtEndDate.Text;
            queryField.baseType = BasicType.TypeDate;
            queryField.labelQueryType = LabelQueryType.End;
            queryFields.Add(queryField);
            string endDate = Form.edtEndDate.Date.Value.ToString("yyyy-MM-dd");
            PageParams["EndDate"] = endDate; // 默认参数

            PageParams["IncludeCash"] = Form.chkCash.IsChecked ? 1 : 0;
            PageParams["IncludePre"] = Form.chkPre.IsChecked ? 1 : 0;
            PageParams["IncludeARAP"] = Form.chkARAP.IsChecked ? 1 : 0;
            // Dates are written to SysDef only when the save-date box is ticked, and InitDate
            // prefers SysDef on the next opening.
            if (Form.chkSaveDate.IsChecked)
            {
                SysDef.BeginDate = beginDate;
                SysDef.EndDate = endDate;
            }

            string str = string.Empty;
            // A begin B and an end E give "B--E". If either date is empty, the string stays empty.
            if (!string.IsNullOrEmpty(beginDate) && !string.IsNullOrEmpty(endDate))
                str = beginDate + "--" + endDate;
            PageParams["QueryParamStr"] = str;

            // The two-entry list (begin, then end, each with its label, text, date type and query
            // role) goes back to the caller alongside the flat parameters.
            PageParams["queryFields"] = queryFields;

            // DoOk runs last, after every parameter has been written.
            Form.DoOk();
        }

        /// <summary>
        /// 数据验证
        /// </summary>
        private bool CheckBeforeOk()
        {
            // At least one of chkPre and chkARAP must be ticked. chkCash alone does not pass this
            // check.
            if (!Form.chkPre.IsChecked && !Form.chkARAP.IsChecked)
            {
                Galbenia.Windows.Common.MessageBox.Show(string.Format("{0}和{1}至少选择一项。", Form.chkPre.Text, Form.chkARAP.Text));
                return false;
            }
            return true;
        }

        /// <summary>
        /// DoDateEditLostFocus
        /// </summary>
        internal void DoDateEditLostFocus(object sender, EventArgs e)
        {
            // The handler ignores senders that are not DateEdit. A CMDateEdit with CanBlackText
            // set keeps whatever it holds, blank included.
            if (!(sender is DateEdit))
                return;
            if (sender is CMDateEdit)
            {
                if ((sender as CMDateEdit).CanBlackText)
                    return;
            }
            DateTime dt = default(DateTime);
            // Text that fails to parse, or parses to a date before 1899-12-31, is cleared so that
            // the fallback below fills it.
            if (DateTime.TryParse((sender as DateEdit).Text.Trim(), out dt))
            {
                if (dt < AppUtils.ToDateTime("1899-12-31"))
                    (sender as DateEdit).Text = "";
            }
            else
                (sender as DateEdit).Text = "";


            // A blank editor gets its DefaultValue if that renders non-empty, otherwise today in
            // yyyy-MM-dd form. Either way the field does not stay empty.
            if ((sender as DateEdit).Text.Trim() == "")
            {
                if ((sender as DateEdit).DefaultValue.ToString() != "")
                    (sender as DateEdit).Text = (sender as DateEdit).DefaultValue.ToString();
                else
                    (sender as DateEdit).Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// DochkCashChange
        /// </summary>
        internal void DochkCashChange(object sender, EventArgs e)
        {
            // When CheckAccount is set, the lock set by InitDate is kept, so toggling chkCash
            // changes nothing.
            if (PageParams.GetValue<bool>("CheckAccount"))
                return;
            // Unticking chkCash re-enables chkARAP but leaves it checked, so the user must clear
            // it by hand.
            Form.chkARAP.IsEnabled = !Form.chkCash.IsChecked;
            if (Form.chkCash.IsChecked)
                Form.chkARAP.IsChecked = true;
        }

        /// <summary>
        /// DobtnCancelClick
        /// </summary>
        internal void DobtnCancelClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        /// <summary>
        /// 构造
        /// </summary>
        public CSComeAndGoDetailQueryCondAction(CSComeAndGoDetailQueryCondForm form)
            : base(form) { }

        /// <summary>
        /// 构造
        /// </summary>
        public CSComeAndGoDetailQueryCondAction() { }


        /// <summary>
        /// CreateForm
        /// </summary>
        protected override CSComeAndGoDetailQueryCondForm CreateForm()
        {
            return GamlReader.LoadForm<CSComeAndGoDetailQueryCondForm>("CAManage/Report/CSComeAndGoDetailQueryCond.gaml");
        }

    }
}
