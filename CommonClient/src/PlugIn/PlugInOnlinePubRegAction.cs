/*
 * Handles an online registration request for a plug-in. The plug-in's file name, caption and
 * developer come from PageParams. On load it fills the form from company data in ServerContext. If
 * that data passes the same checks as manual input, it submits at once without messages.
 * Otherwise, unless PlugInOverdue is set, it records the plug-in info and closes. The Apply button
 * validates the form and submits with a callback that closes on success or shows a failure
 * message. Closing the form invokes OnSuccessed with nRet.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonServer.PlugIn.Proxy;
using Galbenia.Windows;
using System.Windows.Threading;

namespace CommonClient.PlugIn
{
    public class PlugInOnlinePubRegAction: PageAction<PlugInOnlinePubRegForm, PlugInOnlinePubRegServiceProxy>
    {
        /// <summary>
        /// Passed to OnSuccessed when the form closes.
        /// </summary>
        private int nRet = 0;
        public PlugInOnlinePubRegSuccessed OnSuccessed;

        public PlugInOnlinePubRegAction(PlugInOnlinePubRegForm form)
            : base(form)
        {
        }

        public PlugInOnlinePubRegAction()
        {
        }

        protected override PlugInOnlinePubRegForm CreateForm()
        {
            return GamlReader.LoadForm<PlugInOnlinePubRegForm>("PlugIn/PlugInOnlinePubReg.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            Form.lblMessage.Text = PageParams.GetValue<string>("PlugInCaption");
        }

        /// <summary>
        /// 检测电子邮件地址是否正确
        /// </summary>
        /// <param name="eMail"></param>
        /// <returns></returns>
        private bool checkEMail(string eMail)
        {
            if (string.IsNullOrEmpty(eMail)) return false;

            int aPos = eMail.IndexOf("@");
            if (aPos >= 0) {
                if (eMail.IndexOf("@", aPos + 1) >= 0)
                    return false;
            }
            else
                return false;

            aPos = eMail.IndexOf(".", aPos + 1);

            // The '.' search starts after the '@', so a hit is always above 0.
            return aPos > 0 && !(eMail[eMail.Length - 1] == '.');
        }

        private IHashObject GetInputInfo()
        {
            IHashObject dataObj = Form.SaveData();
            string email = dataObj.GetValue<string>("email");
            // E-mail is optional; it is checked only when something was entered.
            if (!string.IsNullOrEmpty(email)) UIUtils.CheckError(!checkEMail(email), "请输入正确的E-Mail。");
            // The mobile number must be exactly 11 characters. A missing value is treated as empty
            // and also shows this message.
            UIUtils.CheckError((dataObj.GetValue<string>("cellphone") ?? "").Length != 11, "请输入正确的手机号码。");
            dataObj["pluginfilename"] = PageParams.GetValue<string>("PlugInFileName");
            dataObj["plugincaption"] = PageParams.GetValue<string>("PlugInCaption");
            dataObj["plugindeveloper"] = PageParams.GetValue<string>("PlugInDeveloper");
            // The result and message keys are removed from the form data before it is sent.
            dataObj.Remove("result");
            dataObj.Remove("message");
            return dataObj;
        }

        internal void DoApplyRegisterClick(object sender, EventArgs e)
        {
            IHashObject dataObj = GetInputInfo();
            DoSubmit(dataObj);
        }

        /// <summary>
        /// The silent path calls the service synchronously and closes on retcode 0 or above, or on
        /// -2. The default path is asynchronous and closes on any retcode but -1. On -1 it shows a
        /// message and leaves the form open.
        /// </summary>
        private void DoSubmit(IHashObject data, bool ShowMsg = true)
        {
            if (!ShowMsg)
            {
                IHashObject result = Service.SubmitRegister(data);
                int retcode = result.GetValue<int>("retcode");
                if ((retcode >= 0) || (retcode == -2))
                        Form.Close();
            }
            else
                Service.SubmitRegister(data, (IHashObject result) => {
                    int retcode = result.GetValue<int>("retcode");
                    if (retcode != -1) Form.Close();
                    if (retcode == -1) Galbenia.Windows.Common.MessageBox.Show("申请注册失败，请检查后重试。");
                });

        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // Set only once the silent submit has been made. The finally block uses it to skip
            // recording plug-in info.
            bool NotDoOverdue = false;
            string fname = PageParams.GetValue<string>("PlugInFileName");
            string pcaption = PageParams.GetValue<string>("PlugInCaption");
            string pdeveloper = PageParams.GetValue<string>("PlugInDeveloper");
            try {
                // A missing ServerContext entry makes ToString throw here; the finally block still
                // runs.
                string company = ServerContext["CompanyName"].ToString();
                string address = ServerContext["Address"].ToString();
                string contact = ServerContext["Contact"].ToString();
                string telephone = ServerContext["Telephone"].ToString();
                string email = ServerContext["EMail"].ToString();
                string mobile = ServerContext["Mobile"].ToString();

                Form.edtCompany.Text = company;
                Form.edtAddress.Text = address;
                Form.edtContact.Text = contact;
                Form.edtTelephone.Text = telephone;
                Form.edtEMail.Text = email;
                Form.edtCellphone.Text = mobile;

                // The auto-submit needs company, contact and mobile, a valid e-mail if one is
                // given, and an 11-character mobile. Any failed check returns with the fields
                // filled for manual entry.
                if (string.IsNullOrEmpty(company) || string.IsNullOrEmpty(contact) || string.IsNullOrEmpty(mobile)) return;
                if (!string.IsNullOrEmpty(email))
                    if (!checkEMail(email)) return;
                if (mobile.Length != 11) return;
                IHashObject applyData = new HashObject();
                applyData["pluginfilename"] = fname;
                applyData["plugincaption"] = pcaption;
                applyData["plugindeveloper"] = pdeveloper;
                applyData["company"] = company;
                applyData["address"] = address;
                applyData["contact"] = contact;
                applyData["telephone"] = telephone;
                applyData["email"] = email;
                applyData["cellphone"] = mobile;

                DoSubmit(applyData, false);
                NotDoOverdue = true;

            } finally {
                // Runs on every exit, including the early returns above. It records plug-in info
                // and closes unless PlugInOverdue is set or the silent submit went ahead.
                if (!PageParams.GetValue<bool>("PlugInOverdue") && !NotDoOverdue)
                    Service.AddPlugInInfo(fname, pcaption, pdeveloper, delegate()
                    {
                        Form.Close();
                    });
            }
        }

        internal void DoFromClosed(object sender, EventArgs e)
        {
            if (OnSuccessed != null) OnSuccessed(nRet);
        }

    }
}
