/*
 * Backs the modal hint dialog shown before opening settlement. Each button writes a code into the
 * hidden retValue field (0 for period setup, 1 to continue, 2 to cancel) and then ends the dialog
 * with DoOk or DoCancel, so the caller's Closed handler can read the choice.
 */
using System;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using Carpa.Collections;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class IniSettleAccountsHintAction : PageAction<IniSettleAccountsHintForm, IniSettleAccountsHintServiceProxy>
    {
        public IniSettleAccountsHintAction(IniSettleAccountsHintForm form)
            : base(form)
        {
        }

        public IniSettleAccountsHintAction()
            : base()
        { }
        private IHashObject queryParams = new HashObject();

        HiddenField hdField;

        protected override IniSettleAccountsHintForm CreateForm()
        {
            return GamlReader.LoadForm<IniSettleAccountsHintForm>("SysMaintainManage/BusinessManage/IniSettleAccountsHint.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            //复制页面参数
            queryParams = this.PageParams.Clone();
            // The field is looked up once here, so the button handlers depend on Initialize having
            // run; before that, hdField is null.
            hdField = (HiddenField)Form.FindControl("retValue");
            Form.btnOk.Focus();
            Form.ActiveControl = "btnOk";    
        }

        internal void BtnPeriodSetClick(object sender, EventArgs e)
        {
            hdField.Value = 0;
            this.Form.DoOk();
        }
        internal void BtnOkClick(object sender, EventArgs e)
        {
            hdField.Value = 1;
            this.Form.DoOk();
        }

        internal void BtnCancel(object sender, EventArgs e)
        {
            hdField.Value = 2;
            this.Form.DoCancel();

        }
    }
}
