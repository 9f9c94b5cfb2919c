/*
 * Reverses the last period-end closing of the inventory ledger. The OK handler asks the service to
 * undo the closing for today's date and maps each known negative result to its reason. On success
 * it refreshes the main window's period and closes the form.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    ///  表单逻辑类
    /// </summary>
    public class ContraMonthFinalAccountsAction : PageAction<ContraMonthFinalAccountsForm, ContraMonthFinalAccountsServiceProxy>
    {
        public ContraMonthFinalAccountsAction(ContraMonthFinalAccountsForm form)
            : base(form)
        {
        }

        public ContraMonthFinalAccountsAction()
        {
        }

        protected override ContraMonthFinalAccountsForm CreateForm()
        {
            return GamlReader.LoadForm<ContraMonthFinalAccountsForm>("SysMaintainManage/BusinessManage/ContraMonthFinalAccounts.gaml");
        }

        /// <summary>初始化描述</summary>
        /// <remarks>页面操作初始化，此函数由页面调用管理自动调用</remarks>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 执行取消结账按钮事件
        /// </summary>
        internal void BtnOkClick(System.Object sender, EventArgs e)
        {
            // The call is synchronous and takes today's date as yyyy-MM-dd; each negative code
            // listed below gets its own message.
            int mred = Service.DoUnFinalAccounts(DateTime.Today.ToString("yyyy-MM-dd"));
            UIUtils.CheckError(mred == -9201, "本期已有单据过账，不能反结账。");
            UIUtils.CheckError(mred == -9202, "上期结转生成的凭证已经审核，不能反结账。");
            UIUtils.CheckError(mred == -9203, "财务已经结转，进销存不能反结账。");
            UIUtils.CheckError(mred == -9204, "进销存上期还未结账，不能反结账。");
            UIUtils.CheckError(mred == -9205, "系统还没有已结账的期间,不能反结账。");
            UIUtils.CheckError(mred == -9206, "上期结转生成的凭证已经作废，不能反结账。");
            UIUtils.CheckError(mred == -9207, "上期结转生成的凭证已经出纳签字，不能反结账。");
            UIUtils.CheckError(mred == -9208, "自动调整库存生成的调价单凭证已经被审核或签字，请先取消审核或签字。");
            UIUtils.CheckError(mred == -9209, "自动调整库存生成的调价单凭证已经被合并，请先删除凭证。");
            UIUtils.CheckError(mred == -9216, "自动调整委托库生成的委托成本调价单凭证已经被审核或签字，请先取消审核或签字。");
            UIUtils.CheckError(mred == -9217, "自动调整委托库生成的委托成本调价单凭证已经被合并，请先删除凭证。");
            // The generic check comes after the specific codes, so an unlisted negative value such
            // as -9210 still gets a message.
            UIUtils.CheckError(mred < 0, "进销存反结账时发生错误，请稍候重试。");

            MessageBox.Show("本次期末反结账成功，进销存将返回上一期间。", () =>
            {
                // The main window's period is refreshed before this form closes, matching the
                // message that the ledger returns to the previous period.
                CommonFunc.RefreshMainFormPeriod();
                Form.Close();
            });
        }
    }
}
