/*
 * Page action for the RP lock command: the lock button asks the server proxy to lock RP and
 * reports success, and the help button opens the cashier opening-balance help topic.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.GeneralManage.BusinessManage.Proxy;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class LockRPAction : PageAction<LockRPForm, LockRPServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void BtnlockClick(object sender, EventArgs e)
        {
            Service.LockRP( delegate()
            {
                // Shown from the callback passed to LockRP, and the form is closed from the
                // message's own callback, so the form closes only after the user dismisses the
                // success message.
                MessageBox.Show("出纳反启用成功。", delegate()
                {
                    Form.Close();
                });
            });
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("出纳管理/出纳期初",false);
        }

        public LockRPAction(LockRPForm form):base(form)
        {
        }

        public LockRPAction()
        {
        }

        protected override LockRPForm CreateForm()
        {
            return GamlReader.LoadForm<LockRPForm>("GeneralManage/BusinessManage/LockRP.gaml");
        }
    }
}
