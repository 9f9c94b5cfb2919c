/*
 * Drives a dialog that shows registration text and offers three choices: continue, register, or
 * close the whole application. The form's close button is hidden, so one of these buttons is the
 * only way out.
 */
namespace CommonClient.Dog
{
    using System;
    using Galbenia.Windows.Controls;
    using CommonServer.Dog.Proxy;
    using ClientCommonLibrary.Common;
    
    
    public class AlertRegisterAction : PageAction<AlertRegisterForm, AlertRegisterServiceProxy>
    {
        
        public AlertRegisterAction(AlertRegisterForm form)
            : base(form)
        {
        }
        
        public AlertRegisterAction()
        {
        }
        
        protected override AlertRegisterForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<AlertRegisterForm>("Dog/AlertRegister.gaml");
        }


        public override void Initialize()
        {
            base.Initialize();
            this.Form.ShowCloseButton = false;
            this.Form.regText.TextColor = "Black";
        }

        internal void DoCloseClick(object sender, System.EventArgs e)
        {
            // The dialog is cancelled before the application is shut down.
            this.Form.DoCancel();
            AppUtils.CloseApplication();
        }

        internal void DoContinueClick(object sender, System.EventArgs e)
        {
            this.Form.DoOk();
        }


        internal void DoRegisterClick(object sender, System.EventArgs e)
        {
            // Register ends the dialog the same way as Continue; the only difference is the
            // Register page parameter it sets first, for the caller to read.
            this.PageParams["Register"] = true;
            this.Form.DoOk();
        }


    }
}
