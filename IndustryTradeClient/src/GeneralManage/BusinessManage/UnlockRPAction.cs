/*
 * Starts the cashier module. One server call reports the cashier start period and whether it lies
 * before the system opening period. Two checks reject a missing or too early period, and only then
 * is the unlock request sent. A success message follows, and the form closes after it.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.GeneralManage.BusinessManage.Proxy;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    /// <summary>
    /// 出纳启用
    /// </summary>
    public class UnlockRPAction : PageAction<UnlockRPForm, UnlockRPServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 启用出纳
        /// </summary>
        internal void BtnUnlockClick(object sender, EventArgs e)
        {
            IHashObject periodInfo = Service.CheckRPIniperiod();
            // An RPOpenPeriod of 0 means no cashier start period has been set.
            UIUtils.CheckError(periodInfo.GetValue<int>("RPOpenPeriod") == 0, "请设置出纳启用期间。");
            // The message names OpenPeriod, the earliest period the cashier start period may use.
            UIUtils.CheckError(periodInfo.GetValue<bool>("res"), string.Format("不能选择系统开账期间({0})前的期间，请重新设置出纳启用期间。", periodInfo.GetValue<int>("OpenPeriod")));
            // The success message is shown from UnlockRP's callback, not right after the call.
            Service.UnlockRP(() =>
            {
                // The form closes only after the success message is dismissed.
                MessageBox.Show("出纳启用成功。", () =>
                {
                    Form.Close();
                });
            });
        }

        /// <summary>
        /// 帮助
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for cashier opening balances.
            AppUtils.ExecHelp("出纳管理/出纳期初", false);
        }

        public UnlockRPAction(UnlockRPForm form)
            : base(form)
        {
        }
        public UnlockRPAction()
        {
        }

        protected override UnlockRPForm CreateForm()
        {
            return GamlReader.LoadForm<UnlockRPForm>("GeneralManage/BusinessManage/UnlockRP.gaml");
        }
    }
}
