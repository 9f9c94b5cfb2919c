/*
 * Edits connection settings: a required server name in txtIP, plus an optional remote connection
 * that also needs a host and a password. The chkBRemote check box enables the host and password
 * boxes, both at Initialize and on every click. Each click also overwrites txtIP with a fixed
 * remote address or the loopback address 127.0.0.1. btnOkClick validates the input and sends the
 * form's SaveData to the service; when the result is zero or more, it shows a success message and
 * confirms the form.
 */
namespace IndustryTradeClient.SystemInfo
{
    using System;
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using CommonClient.Common;
    using IndustryTradeServer.SystemInfo.Proxy;
    
    public class DalteLinAutoLogonConfigAction : PageAction<DalteLinAutoLogonConfigForm, DalteLinAutoLogonConfigServiceProxy>
    {
        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
            this.Form.txtHost.IsEnabled = (bool)this.Form.chkBRemote.IsChecked;
            this.Form.txtPassWord.IsEnabled = (bool)this.Form.chkBRemote.IsChecked;
        }
        #endregion
        #region 保存按钮事件
        internal void btnOkClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(string.IsNullOrEmpty(this.Form.txtIP.Text), "服务器名称不能为空。");
            // Host and password are required only while the remote box is checked; if either is
            // empty, the error is raised.
            if ((bool)this.Form.chkBRemote.IsChecked)
                UIUtils.CheckError(string.IsNullOrEmpty(this.Form.txtHost.Text) || string.IsNullOrEmpty(this.Form.txtPassWord.Text), "启用了远程连接，必须录入远程主机和密码。");
            this.Service.Save(this.Form.SaveData(), (reult) =>
            {
                // A negative result shows nothing and leaves the form open.
                if (reult >= 0)
                {
                    MessageBox.Show("保存成功。", () =>
                    {
                        this.Form.DoOk();
                    });
                }

            });
        }
        #endregion

        #region 复选按钮事件
        internal void DockbRemoteClick(object sender, EventArgs e)
        {
            // Any server name already typed is replaced on every toggle.
            if ((bool)this.Form.chkBRemote.IsChecked)
                this.Form.txtIP.Text = "203.0.113.10";
            else this.Form.txtIP.Text = "127.0.0.1";
            this.Form.txtHost.IsEnabled = (bool)this.Form.chkBRemote.IsChecked;
            this.Form.txtPassWord.IsEnabled = (bool)this.Form.chkBRemote.IsChecked;
        }
        #endregion
        /// <summary>
        /// 初始化一个新的实例
        /// </summary>
        /// <param name="form">所属窗体</param>
        public DalteLinAutoLogonConfigAction(DalteLinAutoLogonConfigForm form) : base(form)
        {
        }

        public DalteLinAutoLogonConfigAction()
        {
        }

        /// <summary>
        /// 创建窗体实例
        /// </summary>
        /// <returns>返回窗体</returns>
        protected override DalteLinAutoLogonConfigForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<DalteLinAutoLogonConfigForm>("SystemInfo/DalteLinAutoLogonConfig.gaml");
        }
    }
}
