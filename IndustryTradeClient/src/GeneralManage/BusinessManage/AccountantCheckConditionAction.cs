/*
 * Drives a query-condition dialog. On initialization it fills the form either from the service's
 * GetInfo result, when no page parameters were passed, or from the passed parameters, and it
 * remembers the last accepted start and end dates. The handlers toggle an advanced panel, enable
 * confirm only while a department is chosen, and reject malformed or reversed dates by restoring
 * the remembered value. On confirm, the form's saved data plus the selector text, the dates, the
 * panel state and InState are stored in queryParams before DoOk is called.
 */
using System;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.GeneralManage.BusinessManage.Proxy;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;


namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class AccountantCheckConditionAction : PageAction<AccountantCheckConditionForm, AccountantCheckConditionServiceProxy>
    {
        /// <summary>
        /// These hold the last accepted dates, which are written back into the date fields whenever
        /// typed text is rejected.
        /// </summary>
        protected string beginDate;
        protected string endDate;
        public override void Initialize()
        {
            base.Initialize();
            this.Form.aTypeId.SelectorPageParams["Mode"] = TCMSubjectType.Department;
            this.Form.aTypeId.SelectorPageParams["ShowUsercode"] = true;
            // With no incoming parameters the data arrives asynchronously through the callback;
            // with parameters, such as a previous query being reopened, confirm is enabled at
            // once.
            if (this.PageParams.Count == 0)
                this.Service.GetInfo(delegate(IHashObject result)
                {
                    this.Form.DataSource = result;
                    this.beginDate = result.GetValue<string>("StartDate");
                    this.endDate = result.GetValue<string>("EndDate");
                });
            else
            {
                this.Form.DataSource = this.PageParams;
                this.beginDate = this.PageParams.GetValue<string>("StartDate");
                this.endDate = this.PageParams.GetValue<string>("EndDate");
                this.Form.confirm.IsEnabled = true;
            }
            // A previous query that had the advanced panel open reopens with it expanded.
            if (this.PageParams.GetValue<bool>("PreOption"))
            {
                this.Form.panel1.IsVisible = true;
                this.Form.sp1.IsVisible = true;
                this.Form.preOption.Text = "高级选项<<";

            }
        }
        internal void OnPreOptionClick(object sender, EventArgs e)
        {
            string btnText = this.Form.preOption.Text;
            // Only the caption ending in ">>" counts as collapsed; any other caption is treated as
            // expanded and collapses the panel.
            if (btnText == "高级选项>>")
            {
                this.Form.panel1.IsVisible = true;
                this.Form.sp1.IsVisible = true;
                this.Form.preOption.Text = "高级选项<<";

            }
            else
            {
                this.Form.panel1.IsVisible = false;
                this.Form.sp1.IsVisible = false;
                // Collapsing resets radio2 to the incoming InState, or to "2" when none was
                // passed.
                this.Form.radio2.Value = this.PageParams.GetValue<string>("InState", "2");
                this.Form.preOption.Text = "高级选项>>";
            }
        }
        internal void OnConfirmClick(object sender, EventArgs e)
        {
            IHashObject result = new HashObject();
            result = this.Form.SaveData();
            result["afullname"] = this.Form.aTypeId.Text;
            result["StartDate"] = this.Form.beginDate.Text;
            result["EndDate"] = this.Form.endDate.Text;
            // The panel state is read from the caption, so this text must match the exact string
            // set in Initialize and OnPreOptionClick.
            result["PreOption"] = this.Form.preOption.Text == "高级选项<<";
            // The radio2 choice is sent only when the panel is open; otherwise InState is always
            // "2".
            result["InState"] = result.GetValue<bool>("PreOption") ? this.Form.radio2.Value : "2";
            this.Form.queryParams.Value = result.Clone();
            this.Form.DoOk();
        }
        internal void OnATypeSelected(object sender, EventArgs e)
        {
            // Confirm is enabled only while the selector shows non-empty text.
            if (this.Form.aTypeId.Text == "")
                this.Form.confirm.IsEnabled = false;
            else
                this.Form.confirm.IsEnabled = true;
        }
        internal void OnBeginDateChange(object sender, EventArgs e)
        {
            // Only text of exactly 10 characters after trimming is parsed; for example, "2-1-1"
            // has 5 characters and restores the remembered start date.
            if (this.Form.beginDate.Text.Trim().Length != 10)
                this.Form.beginDate.Text = beginDate;
            else
            {
                // Both fields are parsed, so the end field must also hold parseable text. A
                // reversed range shows a message whose callback puts back the remembered date.
                if (DateTime.Parse(this.Form.beginDate.Text) > DateTime.Parse(this.Form.endDate.Text))
                {
                    string message = "开始日期不能大于结束日期。";
                    MessageBox.Show(message, delegate()
                    {
                        this.Form.beginDate.Text = beginDate;
                        beginDate = this.Form.beginDate.Text;
                    });
                }
                else
                    this.beginDate = this.Form.beginDate.Text;
            }

        }
        internal void OnEndDateChange(object sender, EventArgs e)
        {
            // This mirrors OnBeginDateChange, restoring the remembered end date on bad length or a
            // reversed range.
            if (this.Form.endDate.Text.Trim().Length != 10)
                this.Form.endDate.Text = endDate;
            else
            {
                if (DateTime.Parse(this.Form.beginDate.Text) > DateTime.Parse(this.Form.endDate.Text))
                {
                    string message = "开始日期不能大于结束日期。";
                    MessageBox.Show(message, delegate()
                    {
                        this.Form.endDate.Text = endDate;
                        endDate = this.Form.endDate.Text;
                    });
                }
                else
                    this.endDate = this.Form.endDate.Text;
            }
        }



        public AccountantCheckConditionAction(AccountantCheckConditionForm form) : base(form) 
        { 
        }
        public AccountantCheckConditionAction() 
        { 
        }
        /// <summary>
        /// Builds the form from its gaml layout.
        /// </summary>
        protected override AccountantCheckConditionForm CreateForm()
        {
            return GamlReader.LoadForm<AccountantCheckConditionForm>("GeneralManage/BusinessManage/AccountantCheckCondition.gaml");
        }
    }
}
