/*
 * Changes the print password. New and confirm values are compared on the client, then the old and
 * new passwords go to the service. Result -1 and -2 become error messages, any other result counts
 * as success, and the dialog closes with OK after the success message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using CommonClient.Common;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{    
    public class ChangePrintPasswordAction : PageAction<ChangePrintPasswordForm, ChangePrintPasswordServiceProxy>
    {
        /// <summary>
        /// 初始化方法
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();           
        
        }
       
        /// <summary>
        /// 确认修改
        /// </summary>
        internal void BtnOKClick(object sender, EventArgs e)
        {
            // A mismatch stops here, before any service call.
            UIUtils.CheckError(Form.edtNewPassword.Text != Form.edtConNewPassword.Text, "新密码与确认密码不符。");

            Service.ChangePassword(Form.edtOldPassword.Text, Form.edtNewPassword.Text, (int result) =>
            {
                // -1 reports a wrong old password and -2 a failed change. Every other result value
                // falls through to the success path.
                UIUtils.CheckError(result == -1, "原密码录入错误，请检查。");
                UIUtils.CheckError(result == -2, "密码修改失败，请稍后再试。");                
                MessageBox.Show("密码修改成功。", () =>
                {
                    // The dialog closes with OK only from the message box callback, after the
                    // success message.
                    Form.DoOk();
                });
            });
        }       

        public ChangePrintPasswordAction(ChangePrintPasswordForm form) : base(form)
        {
        }

        public ChangePrintPasswordAction()
        {
        }

        protected override ChangePrintPasswordForm CreateForm()
        {
            return GamlReader.LoadForm<ChangePrintPasswordForm>("SysMaintainManage/BusinessManage/ChangePrintPassword.gaml");
        }
    }
}
