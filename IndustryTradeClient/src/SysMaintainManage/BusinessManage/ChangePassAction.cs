/*
 * Changes the current user's password. OK first checks that the new and confirmation fields match.
 * It then sends the old and new passwords to the service. A negative result raises an error, and
 * any other result shows a success message, then closes the form with Ok. Cancel closes the form
 * without Ok.
 */
using System;
using Carpa.Net;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 修改口令
    /// </summary>
    public class ChangePassAction : PageAction<ChangePassForm, IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy.ChangePassServiceProxy>
    {
        public ChangePassAction(ChangePassForm form)
            : base(form)
        {
        }

        public ChangePassAction()
        {
        }

        protected override ChangePassForm CreateForm()
        {
            return GamlReader.LoadForm<ChangePassForm>("SysMaintainManage/BusinessManage/ChangePass.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        #region 按钮单击事件
        internal void BtnOKClick(object sender, EventArgs e)
        {
            // The match check runs before any server call, so a mismatch never reaches the
            // service.
            UIUtils.CheckError(Form.edtNewPassword.Text != Form.edtConNewPassword.Text, "新密码与确认密码不符。");

            Service.ChangePassword(Form.edtOldPassword.Text, Form.edtNewPassword.Text, (int result) =>
            {
                // Only a negative result counts as failure. Zero and positive values are treated
                // as success.
                UIUtils.CheckError(result < 0, "密码修改失败。");

                MessageBox.Show("密码修改成功。", () =>
                {
                    // The form closes with Ok only after the user closes the success message.
                    Form.DoOk();
                });

            });
        }

        internal void BtnCancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        #endregion

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("文件/修改口令");
        }
    }
}
