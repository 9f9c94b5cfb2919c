/*
 * Binds an account chosen from a list to a user id and password through the page's service proxy.
 * Initialize resets the inputs, and the button handler checks them, sends them, and refreshes the
 * form once the success message is closed.
 */
using System;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using Carpa.Collections;
using IndustryTradeServer.SystemInfo.Proxy;

using ClientCommonLibrary.Common;


namespace IndustryTradeClient.SystemInfo
{
    public class SetOAAction : PageAction<SetOAForm, SetOAServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Selects the first account when the list has any entries; -1 leaves nothing selected
            // when the list is empty.
            this.Form.selAccount.SelectedIndex = this.Form.selAccount.ItemCount > 0 ? 0 : -1;

            this.Form.txtUserId.Text = "";
            this.Form.txtPassword.Text = "";
        }

        internal void BtnSetOaClick(object sender, EventArgs e)
        {
            //20100903 启用按钮
            String szAccount = this.Form.selAccount.Text;
            String szUserId = this.Form.txtUserId.Text;

            // Only the user id is required; an empty password is passed to the service unchanged.
            if (string.IsNullOrEmpty(szUserId))
            {
                MessageBox.Show("用户名不能为空。");
                this.Form.txtUserId.Focus();
                return;
            }

            String szPassword = this.Form.txtPassword.Text;
            // The call takes a completion callback, so the success message appears only after the
            // service replies.
            this.Service.SetOAAccount(szAccount, szUserId, szPassword, delegate()
            {
                MessageBox.Show("启用成功。", delegate()
                {
                    // The refresh waits until the user dismisses the message.
                    this.Form.Refresh();
                });
            });
        }

        internal void btnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        public SetOAAction(SetOAForm form) : base(form) { }
        public SetOAAction() : base() { }
        protected override SetOAForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<SetOAForm>("SystemInfo/SetOA.gaml");
        }
    }
}
