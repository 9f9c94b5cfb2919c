/*
 * Runs the cashier reverse-settlement from a single form. The unsettle button calls the service,
 * and its success callback shows a confirmation message and then closes the form. The help button
 * opens the cashier settlement help topic.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.GeneralManage.BusinessManage.Proxy;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    /// <summary>
    /// 出纳反轧账
    /// </summary>
    public class RPUnSettleAction : PageAction<RPUnSettleForm, RPUnSettleServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 帮助
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for cashier settlement, since the reverse operation shares that
            // page.
            AppUtils.ExecHelp("出纳管理/日常业务/出纳轧账", false);
        }

        /// <summary>
        /// 反轧账
        /// </summary>
        internal void OnUnSettleClick(object sender, EventArgs e)
        {
            // The message and the form closing happen only inside the service callback, so the
            // form stays open until the call reports back.
            Service.RPUnSettle(() =>
            {
                MessageBox.Show("出纳反轧账成功。");
                Form.Close();
            });
        }

        public RPUnSettleAction(RPUnSettleForm form)
            : base(form)
        {
        }
        public RPUnSettleAction()
        {
        }

        protected override RPUnSettleForm CreateForm()
        {
            return GamlReader.LoadForm<RPUnSettleForm>("GeneralManage/BusinessManage/RPUnSettle.gaml");
        }
    }
}
