/*
 * Backs the plug-in online registration form: it prefills contact details from ServerContext,
 * checks the e-mail and mobile entries, and submits them through the service proxy. When the
 * loaded details already include company, contact and mobile, the fields are locked and only
 * Modify is enabled. Modify unlocks the fields and swaps which button is enabled, after which
 * Apply validates the input and submits it.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonServer.PlugIn.Proxy;

namespace CommonClient.PlugIn {
    public class PlugInOnlineRegInfoAction : PageAction<PlugInOnlineRegInfoForm, PlugInOnlineRegInfoServiceProxy> {
        public override void Initialize() {
            base.Initialize();
        }

        bool checkEMail(string eMail) {
            if (string.IsNullOrEmpty(eMail)) return false;
            int pos = eMail.IndexOf("@");
            if (pos < 0) return false;
            if (eMail.IndexOf("@", pos + 1) >= 0) return false;
            pos = eMail.IndexOf(".", pos + 1);
            return pos > 0 && eMail[eMail.Length - 1] != '.';
        }

        IHashObject GetInputInfo() {
            IHashObject data = Form.SaveData();
            // The e-mail is optional and is only checked when filled in, whereas the mobile number
            // must be exactly 11 characters, with a missing value counting as empty.
            string eMail = data.GetValue<string>("email");
            if (!string.IsNullOrEmpty(eMail))
                UIUtils.CheckError(!checkEMail(eMail), "请输入正确的E-Mail。");
            UIUtils.CheckError((data.GetValue<string>("cellphone") ?? string.Empty).Length != 11, "请输入正确的手机号码。");
            // The result and message entries are dropped from the saved data before it is
            // submitted.
            data.Remove("result");
            data.Remove("message");
            return data;
        }

        internal void DoApplyRegisterClick(object sender, EventArgs e) {
            IHashObject data = GetInputInfo();
            //提交数据
            DoSubmit(data);
        }

        void DoSubmit(IHashObject data) {
            // The reply arrives in a callback; a retcode of zero or more counts as success, and
            // any negative value counts as failure.
            Service.SubmitRegister(data, delegate(IHashObject result) {
                int nRetcode = result.GetValue<int>("retcode");
                if (nRetcode >= 0)
                    MessageBox.Show("注册信息提交成功。");
                else
                    MessageBox.Show("申请注册失败，请检查后重试。");
            });
        }



        internal void DoFormLoaded(object sender, EventArgs e) {
            // Each value is turned into a string with ToString, and all six are copied into the
            // matching edit boxes before the lock decision is made.
            string CompanyName = ServerContext["CompanyName"].ToString();
            string Address = ServerContext["Address"].ToString();
            string Contact = ServerContext["Contact"].ToString();
            string Telephone = ServerContext["Telephone"].ToString();
            string EMail = ServerContext["EMail"].ToString();
            string Mobile = ServerContext["Mobile"].ToString();

            Form.edtCompany.Text = CompanyName;
            Form.edtAddress.Text = Address;
            Form.edtContact.Text = Contact;
            Form.edtTelephone.Text = Telephone;
            Form.edtEMail.Text = EMail;
            Form.edtCellphone.Text = Mobile;
            // Address, telephone and e-mail may be empty and the details still lock. All six
            // fields are disabled together, so a loaded record stays read-only until Modify is
            // clicked.
            if (!string.IsNullOrEmpty(CompanyName) && !string.IsNullOrEmpty(Contact) && !string.IsNullOrEmpty(Mobile)) {
                Form.edtCompany.IsEnabled = false;
                Form.edtAddress.IsEnabled = false;
                Form.edtContact.IsEnabled = false;
                Form.edtTelephone.IsEnabled = false;
                Form.edtEMail.IsEnabled = false;
                Form.edtCellphone.IsEnabled = false;

                Form.btnApply.IsEnabled = false;
                Form.btnModify.IsEnabled = true;
            }
            else {
                Form.btnApply.IsEnabled = true;
                Form.btnModify.IsEnabled = false;
            }
        }

        internal void DobtnModifyClick(object sender, EventArgs e) {
            Form.edtCompany.IsEnabled = true;
            Form.edtAddress.IsEnabled = true;
            Form.edtContact.IsEnabled = true;
            Form.edtTelephone.IsEnabled = true;
            Form.edtEMail.IsEnabled = true;
            Form.edtCellphone.IsEnabled = true;

            Form.btnApply.IsEnabled = true;
            Form.btnModify.IsEnabled = false;
        }

        internal void DobtnCloseClick(object sender, EventArgs e) {
            Form.Close();
        }

        #region 构造函数
        public PlugInOnlineRegInfoAction(PlugInOnlineRegInfoForm form)
            : base(form) {
        }

        public PlugInOnlineRegInfoAction() {
        }
        #endregion 构造函数

        /// <summary>
        /// 创建表单
        /// </summary>
        protected override PlugInOnlineRegInfoForm CreateForm() {
            return GamlReader.LoadForm<PlugInOnlineRegInfoForm>("PlugIn/PlugInOnlineRegInfo.gaml");
        }
    }
}
