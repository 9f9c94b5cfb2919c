/*
 * Runs a dialog for entering an attachment number and comment for a bill of one voucher type.
 * Initialize reads Vchtype from the page params and asks the server for a new number. DoOk checks
 * that the number is not empty, has no special characters and is at most 60 characters, and that
 * the comment is at most 250 characters. If the server reports the number as already used, a
 * message is shown and a fresh number replaces it. Otherwise both values are written back into
 * PageParams for the caller and the dialog closes with OK.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using IndustryTradeServer.WorkTable.BusinessManage.TaskBill.Proxy;
using Carpa.Net;
using ClientCommonLibrary;
using Galbenia.Windows.Common;
using IndustryTradeServer.WorkTable.BusinessManage.TaskBill;
using IndustryTradeServer.WorkTable.BusinessManage.OAMessage;

namespace IndustryTradeClient.WorkTable.BusinessManage.TaskBill
{
    public class AffixNoAction : PageAction<AffixNoForm, AffixNoServiceProxy>
    {
        /// <summary>
        /// Set once in Initialize; every number request and existence check uses it.
        /// </summary>
        private int vchtype = 0;

        public override void Initialize()
        {
            base.Initialize();
            vchtype = PageParams.GetValue<int>("Vchtype");
            Form.AffixNo.Text = Service.GetNewAffixNo(vchtype);
        }

        internal void DoOk(object sender, EventArgs e)
        {
            UIUtils.CheckError(Form.AffixNo.Text == null || Form.AffixNo.Text.ToString() == "", "附件编号不能为空！");
            CheckNo();

            UIUtils.CheckError(Form.AffixNo.Text.Length > 60, "附件编号长度超长！");
            UIUtils.CheckError(Form.Comment.Text.Length > 250, "附件说明长度超长！");

            // A true result means the number is already taken. The replacement number is fetched
            // only after the message is dismissed, and the dialog stays open.
            if (Service.GetAffixNo(Form.AffixNo.Text.ToString(), vchtype))
            {
                MessageBox.Show("已存在附件编号。", delegate()
                {
                    Form.AffixNo.Text = Service.GetNewAffixNo(vchtype);
                });
                return;
            }
            // The caller reads the results from these two page params after OK.
            PageParams["AffixNo"] = Form.AffixNo.Text;
            PageParams["Comment"] = Form.Comment.Text;

            Form.DoOk();
        }
        internal void DoedtBillNumberClick(object sender, EventArgs e)
        {
            Form.AffixNo.Text = Service.GetNewAffixNo(vchtype);
        }
        private void CheckNo()
        {
            string mysign = "";
            // Only the displayed list is rewritten, turning && into & and adding a space after
            // each comma. The check itself uses the raw SpecialChar string against the trimmed
            // text.
            mysign = CommonFunc.SpecialChar.Replace("&&", "&");
            mysign = mysign.Replace(",", ", ");
            UIUtils.CheckError(
                  CommonFunc.CheckSpecialChar(CommonFunc.SpecialChar, Form.AffixNo.Text.Trim()),
                  string.Format("附件编号不能包含以下特殊字符：{0}", mysign));
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // Focus is queued on the dispatcher rather than set inline, so the number box gets it
            // after the load handler returns.
            Form.Dispatcher.BeginInvoke(delegate()
            {
                Form.AffixNo.Focus();
            });
        }

        public AffixNoAction(AffixNoForm form)
            : base(form)
        {
        }

        public AffixNoAction()
        {
        }

        protected override AffixNoForm CreateForm()
        {
            return GamlReader.LoadForm<AffixNoForm>("WorkTable/BusinessManage/TaskBill/AffixNo.gaml");
        }
    }
}
