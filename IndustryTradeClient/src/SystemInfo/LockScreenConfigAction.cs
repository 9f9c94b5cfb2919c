/*
 * Drives the lock-screen password dialog. One handler checks that the new and confirmation fields
 * match, sends the old and new passwords to the service, and maps its integer result to messages.
 * Another handler asks the service to delete the password. Both close the form with DoOk once the
 * success message's callback runs.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.SystemInfo
{
    /// <summary>
    /// [类名]LockScreenConfigAction
    /// [描  述]锁屏设置
    /// </summary>
    ///---------------------------------------------------------------------------------------------------------- 
    public class LockScreenConfigAction : PageAction<LockScreenConfigForm, IndustryTradeServer.SystemInfo.Proxy.LockScreenConfigServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }


        /// <summary>
        /// 密码修改确定
        /// </summary>
        internal void BtnOKClick(object sender, EventArgs e)
        {
            //判断二次密码是否一致
            UIUtils.CheckError(Form.edtNewPassword.Text != Form.edtConNewPassword.Text, "新密码与确认密码不符。");
            //调用接口修改密码

            Service.LockScrPassword(Form.edtOldPassword.Text, Form.edtNewPassword.Text, result =>
            {
                // result is the service's status code: -1 is reported as a wrong old password and
                // -2 as a failed change. For any other value neither check fires and the success
                // message follows.
                UIUtils.CheckError(result == -1, "原密码录入错误，请检查。");
                UIUtils.CheckError(result == -2, "密码修改失败，请稍后再试。");

                MessageBox.Show("密码修改成功。", () =>
                {
                    Form.DoOk();
                });
            }
            );
        }

        /// <summary>
        /// 清除密码
        /// </summary>
        internal void btnClearClick(object sender, EventArgs e)
        {
            Service.DeletePassword(result =>
            {
                // Here -1 means no lock-screen password existed to clear; any other result goes on
                // to the success message.
                UIUtils.CheckError(result == -1, "您尚未设置过锁屏密码。");
                MessageBox.Show("清除密码成功。", () =>
                {
                    Form.DoOk();
                });
            });
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">对应的Form实例</param>
        public LockScreenConfigAction(LockScreenConfigForm form)
            : base(form)
        {
        }

        /// <summary>
        /// 无参数构造函数
        /// </summary>
        public LockScreenConfigAction()
            : base()
        {
        }

        /// <summary>
        /// 创建窗体对象
        /// </summary>
        protected override LockScreenConfigForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<LockScreenConfigForm>("SystemInfo/LockScreenConfig.gaml");
        }
    }
}
