/*
 * Drives the voucher audit page on top of RecordationParentAction. After the base setup it sets
 * the title to "反审核". It hands the save parameters to SaveAudit and shows the total and success
 * counts from the result. When either voucher number box holds just "0", it blanks that box.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using IndustryTradeServer.FAManage.Common.Proxy;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// 凭证审核反审核.
    /// </summary>
    public class RecordationAuditAction : RecordationParentAction<RecordationAuditForm, RecordationAuditServiceProxy>
    {
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            titleName = "反审核";
        }

        protected override void SaveRecordation(IHashObject saveParams)
        {
            // The result is read as a HashObject, and its TotalCount and SuccessCount values are
            // shown with the "张" unit, as in "5 张".
            Service.SaveAudit(saveParams, (result) =>
            {
                this.Form.lblTotalNum.Text = string.Format("{0} 张", (result as HashObject).GetValue<string>("TotalCount"));
                this.Form.lblSuccessNum.Text = string.Format("{0} 张", (result as HashObject).GetValue<string>("SuccessCount"));
            });
        }

        internal void BeginNo_Change(object sender, EventArgs e)
        {
            // Only an exact "0" is cleared; any other text, such as "00" or "10", is left as
            // typed.
            if (this.Form.edtBeginNo.Text == "0")
                this.Form.edtBeginNo.Text = "";
        }

        internal void EndNo_Change(object sender, EventArgs e)
        {
            if (this.Form.edtEndNo.Text == "0")
                this.Form.edtEndNo.Text = "";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordationAuditAction"/> class.
        /// </summary>
        /// <param name="form">The form.</param>
        public RecordationAuditAction(RecordationAuditForm form)
            : base(form)
        {

        }

        public RecordationAuditAction()
        {

        }

        protected override RecordationAuditForm CreateForm()
        {
            return GamlReader.LoadForm<RecordationAuditForm>("FAManage/BusinessManage/RecordationAudit.gaml");
        }

    }
}
