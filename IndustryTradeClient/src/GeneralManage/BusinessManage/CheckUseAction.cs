/*
 * Backs a cheque form that records use (status 1), write-off (status 2) or voiding (status 3).
 * Initialize fills a blank use or void date with today's date and binds PageParams to the form. It
 * also keeps the purchase time and both date texts in fields for later checks. Each button reads
 * the current status from the service and rejects conflicting states. It then runs one of two
 * validation methods and saves the form data with the new status, closing the form on success.
 * Change handlers clamp amounts and restore dates whose text has the wrong length.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Carpa.Collections;

using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using Carpa.Net;

using IndustryTradeServer.GeneralManage.BusinessManage;
using IndustryTradeServer.GeneralManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class CheckUseAction : PageAction<CheckUseForm, CheckUseServiceProxy>
    {
        /// <summary>
        /// buyTime is set once in Initialize. useTime and blankOutTime are parsed again by each
        /// validation run. useDate and blankoutDate hold the last date text of accepted length.
        /// </summary>
        protected DateTime buyTime;
        protected DateTime useTime;
        protected DateTime blankOutTime;
        protected string useDate;
        protected string blankoutDate;

        public override void Initialize()
        {
            base.Initialize();
            // The "yyyy-MM-dd" format gives 10 characters, which matches the length the date
            // change handlers accept.
            if(PageParams["blankouttime"].ToString().Trim()=="")PageParams["blankouttime"] = DateTime.Today.ToString("yyyy-MM-dd");
            if(PageParams["usetime"].ToString().Trim()=="")PageParams["usetime"] = DateTime.Today.ToString("yyyy-MM-dd");
            this.Form.DataSource = PageParams;
            useDate = PageParams.GetValue<string>("usetime");
            blankoutDate = PageParams.GetValue<string>("blankouttime");
            buyTime= PageParams.GetValue<DateTime>("buytime");
            // A status above 1 means written off or voided, matching the values the buttons send,
            // so the use fields are locked.
            if (PageParams.GetValue<int>("status")>1)
            {
                this.Form.useman.IsReadOnly = true;
                this.Form.usetime.IsReadOnly = true;
                this.Form.uselimit.IsReadOnly = true;
                this.Form.usemoney.IsReadOnly = true;
                this.Form.gathereid.IsReadOnly = true;
            }
        }

        #region 事件处理

        internal void BtnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void BtnUseClick(object sender, EventArgs e)
        {
            // The status is read from the service rather than from PageParams, so a change made
            // since the page opened is still seen.
            int status=Service.GetCheckStatus(PageParams.GetValue<int>("id"));
            UIUtils.CheckError(status == 2, "支票已经被核销。");
            UIUtils.CheckError(status == 3, "支票已经被作废。");

            BeforeCheckUseSub();

            IHashObject data = Form.SaveData();
            // After SaveData, the two dates are replaced with the raw text of the date boxes.
            data["usetime"] = Form.usetime.Text;
            data["blankouttime"] = Form.blankouttime.Text;
            data["status"] = 1;
            Service.CheckUse(data , new WebServiceSucceedEventHandler(() =>
            {
                Form.Close();
            }));
        }

        internal void BtnHXClick(object sender, EventArgs e)
        {
            // Only a voided cheque is rejected here. Status 2 is not checked, so a written-off
            // cheque reaches the validation again.
            int status = Service.GetCheckStatus(PageParams.GetValue<int>("id"));
            UIUtils.CheckError(status == 3, "支票已经被作废。");

            HXAndAbortCheck();

            IHashObject data = Form.SaveData();
            data["status"] = 2;
            Service.CheckUse(data, new WebServiceSucceedEventHandler(() =>
            {
                Form.Close();
            }));
        }

        internal void BtnAbortClick(object sender, EventArgs e)
        {
            int status = Service.GetCheckStatus(PageParams.GetValue<int>("id"));
            UIUtils.CheckError(status == 2, "支票已经被核销。");

            // Voiding uses the same validation as write-off, including the void-date and operator
            // checks.
            HXAndAbortCheck();

            IHashObject data = Form.SaveData();
            data["status"] = 3;
            Service.CheckUse(data, new WebServiceSucceedEventHandler(() =>
            {
                Form.Close();
            }));
        }

        /// <summary>
        /// 领用前检查非法输入
        /// </summary>
        protected void BeforeCheckUseSub()
        {
            // DateTime.Parse throws FormatException when the use-date text cannot be parsed.
            useTime = System.DateTime.Parse(Form.usetime.Text);
            UIUtils.CheckError(useTime < buyTime, "支票领用日期不能小于支票购置日期。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.useman.Text.Trim()), "必须输入领用人。");
            string specialChar = "'";
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(specialChar, Form.useman.Text), "\"领用人\"不能输入带有单引号的字符。");
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(specialChar, Form.gathereid.Text), "\"收款人\"不能输入带有单引号的字符。");
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(specialChar, Form.used.Text), "\"用途\"不能输入带有单引号的字符。");
            // Empty amounts become "0" before the comparison. With a blank limit and an amount of
            // 500, the check becomes 0 < 500 and reports the error.
            if (Form.uselimit.Text == "") Form.uselimit.Text = "0";
            if (Form.usemoney.Text == "") Form.usemoney.Text = "0";
            // The error fires only when the limit is strictly smaller, so a limit of 1000 with an
            // amount of 1000 passes.
            UIUtils.CheckError(AppUtils.ToDouble(Form.uselimit.Text) < AppUtils.ToDouble(Form.usemoney.Text), "您输入的使用金额大于该支票使用限额，不能进行领用、作废或核销。\n请重新输入使用金额数。");
        }

        /// <summary>
        /// 核销或作废前检查非法输入
        /// </summary>
        protected void HXAndAbortCheck()
        {
            // Unlike BeforeCheckUseSub, this method does not default empty amounts to "0".
            useTime = System.DateTime.Parse(Form.usetime.Text);
            blankOutTime = System.DateTime.Parse(Form.blankouttime.Text);
            UIUtils.CheckError(useTime < buyTime, "支票领用日期不能小于支票购置日期。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.useman.Text.Trim()), "必须输入领用人。");
            string specialChar = "'";
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(specialChar, Form.useman.Text), "\"领用人\"不能输入带有单引号的字符。");
            // Both comparisons are strict, so a void date equal to the purchase or use date is
            // accepted.
            UIUtils.CheckError(buyTime > blankOutTime, "支票核销或作废日期不能小于购置日期。");
            UIUtils.CheckError(useTime > blankOutTime, "支票核销或作废日期不能小于领用日期。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.hxr.Text.Trim()), "必须输入核销或作废人。");
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(specialChar, Form.hxr.Text), "\"核销或作废人\"不能输入带有单引号的字符。");
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(specialChar, Form.gathereid.Text), "\"收款人\"不能输入带有单引号的字符。");
            UIUtils.CheckError(CommonFunc.CheckSpecialChar(specialChar, Form.used.Text), "\"用途\"不能输入带有单引号的字符。");
            UIUtils.CheckError(AppUtils.ToDouble(Form.uselimit.Text) < AppUtils.ToDouble(Form.usemoney.Text), "您输入的使用金额大于该支票使用限额，不能进行领用、作废或核销。\n请重新输入使用金额数。");
        }
        #endregion

        #region 页面数据单级验证事件
        internal void OnLimitChange(object sender, EventArgs e)
        {
            if (Form.uselimit.Text.Trim() == "") Form.uselimit.Text = "0";
            // Values are clamped to the range ±10,000,000,000. Typing 25000000000 becomes
            // "10000000000".
            if (AppUtils.ToDouble(Form.uselimit.Text) > 10000000000) Form.uselimit.Text = "10000000000";
            if (AppUtils.ToDouble(Form.uselimit.Text) < -10000000000) Form.uselimit.Text = "-10000000000";
        }

        internal void OnTotalChange(object sender, EventArgs e)
        {
            if (Form.usemoney.Text.Trim() == "") Form.usemoney.Text = "0";
            if (AppUtils.ToDouble(Form.usemoney.Text) > 10000000000) Form.usemoney.Text = "10000000000";
            if (AppUtils.ToDouble(Form.usemoney.Text) < -10000000000) Form.usemoney.Text = "-10000000000";
        }

        internal void OnUseTimeChange(object sender, EventArgs e)
        {
            // Text of any length other than 10 reverts to the last accepted value, so a
            // 9-character entry is undone. Text of length 10 becomes the new fallback.
            if (Form.usetime.Text.Length != 10) Form.usetime.Text = useDate;
            else useDate = Form.usetime.Text;
        }

        internal void OnBlankoutChange(object sender, EventArgs e)
        {
            // The void date follows the same revert-or-remember rule as the use date.
            if (Form.blankouttime.Text.Length != 10) Form.blankouttime.Text = blankoutDate;
            else blankoutDate = Form.blankouttime.Text;
        }
        #endregion

        public CheckUseAction(CheckUseForm form) : base(form) { }

        public CheckUseAction() { }

        protected override CheckUseForm CreateForm()
        {
            return GamlReader.LoadForm<CheckUseForm>("GeneralManage/BusinessManage/CheckUse.gaml");
        }
    }
}
