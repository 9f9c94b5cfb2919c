/*
 * Runs the registration dialog for one plug-in. Initialize reads a PlugInRegRet passed as a page
 * parameter, locks the dongle number field and puts the plug-in caption in the title. Confirming
 * requires the dongle number, mobile number and registration code to be filled in, and can verify
 * the code through the service. It then hands a new PlugInRegRet with the trimmed inputs to
 * OnSuccessed before closing with OK.
 */
using System;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using CommonServer.PlugIn.Proxy;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;

namespace CommonClient.PlugIn
{
    public class PlugInPubRegAction : PageAction<PlugInPubRegForm, PlugInPubRegServiceProxy>
    {
        private PlugInRegRet FPlugInRegRet;

        /// <summary>
        /// This callback is optional: when it is unset, confirming still closes the dialog but the
        /// entered values are passed nowhere.
        /// </summary>
        public PlugInPubRegSuccessed OnSuccessed;

        public PlugInPubRegAction(PlugInPubRegForm form)
            : base(form)
        {
        }

        public PlugInPubRegAction()
        {
        }

        protected override PlugInPubRegForm CreateForm()
        {
            return GamlReader.LoadForm<PlugInPubRegForm>("PlugIn/PlugInPubReg.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();            
            FPlugInRegRet = PageParams.GetValue<PlugInRegRet>("PlugInRegRet");
            Form.teDogNo.IsReadOnly = true;
            Form.Title = string.Format("应用注册码【{0}】", FPlugInRegRet.PlugInCaption);
        }  
      
        internal void DobtnOkClick(object sender, System.EventArgs e)
        {
            UIUtils.CheckError(string.IsNullOrEmpty(Form.teDogNo.Text.Trim()),
                VersionSystem.OnlineVerify ? "狗号不能为空，请在软件注册时填写正确的加密狗号。" : "狗号不能为空，请先插上加密狗并重新进入软件。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.teMobile.Text.Trim()), "手机号不能为空，请重新输入。");
            UIUtils.CheckError(string.IsNullOrEmpty(Form.meKeyNo.Text.Trim()), "注册码不能为空，请重新输入。");
            // Server verification runs only when the incoming PlugInRegRet sets CheckKeyNo;
            // otherwise any non-empty code is accepted.
            if (FPlugInRegRet.CheckKeyNo)
                UIUtils.CheckError(!Service.CheckKeyNo(Form.teDogNo.Text, Form.teMobile.Text,
                  FPlugInRegRet.FileName, Form.meKeyNo.Text), "注册码输入错误，请重新输入。");
            PlugInRegRet ret = new PlugInRegRet();
            ret.DogNo = Form.teDogNo.Text.Trim();
            ret.Mobile = Form.teMobile.Text.Trim();
            ret.FileName = FPlugInRegRet.FileName;
            ret.KeyNo = Form.meKeyNo.Text.Trim();
            if (OnSuccessed != null)
                OnSuccessed(ret);
            Form.DoOk();
        }

        internal void DobtnCloseClick(object sender, System.EventArgs e)
        {
            Form.DoCancel();
        }
    }
}
