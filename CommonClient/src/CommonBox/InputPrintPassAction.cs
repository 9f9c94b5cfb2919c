/*
 * Dialog action that sends the typed print password to the service's CheckPsw. In the reply
 * callback it runs the error check, accepts the form and raises OnSuccessed.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.CommonBox.Proxy;
using Galbenia.Windows.Common;
using Carpa.Net;

namespace CommonClient.CommonBox
{
    public class InputPrintPassAction : PageAction<InputPrintPassForm, InputPrintPassServiceProxy>
    {
        internal void btnOKClick(object sender, EventArgs e)
        {
            this.Service.CheckPsw(this.Form.edtPrintPsw.Text, (int result) =>
            {
                // A result of -1 is the case reported as a wrong print password.
                UIUtils.CheckError(result == -1, "打印密码录入错误，请检查。");
                this.Form.DoOk();
                if (OnSuccessed != null)
                    OnSuccessed();
            });
        }

        /// <summary>
        /// Raised after the form is accepted; it may be left null.
        /// </summary>
        public OnSettled OnSuccessed;
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void DoCloseCheck(object sender, EventArgs e)
        {
            // Closing through this handler cancels the form rather than accepting it.
            this.Form.DoCancel();
        }
        public InputPrintPassAction(InputPrintPassForm form) : base(form) { }
        public InputPrintPassAction() { }
        protected override InputPrintPassForm CreateForm()
        {
            return GamlReader.LoadForm<InputPrintPassForm>("CommonBox/InputPrintPass.gaml");
        }
    }
}
