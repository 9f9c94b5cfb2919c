/*
 * Reverses the initial-period settlement. IniReAccountClick first runs ordered service checks:
 * initial settlement done, no settled stock periods, no booked vouchers, cashier not enabled, no
 * payroll allocation, and no fixed-asset depreciation, disposals, changes or workload entries.
 * Each check reports its message through UIUtils.CheckError before IniReSettleStock is called.
 */
using System;
using Carpa;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 期初
    /// </summary>
    public class IniReSettleAccountsAction : PageAction<IniReSettleAccountsForm, IniReSettleAccountsServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        internal void IniReAccountClick(object sender, System.EventArgs e)
        {
            // IsIniOverd returning 0 means there is no initial settlement to reverse, so this is
            // the first check.
            UIUtils.CheckError(Service.IsIniOverd() == 0, "系统还未期初结账。");
            UIUtils.CheckError(Service.CheckJxcSettleAccount(), "已有结账期间，不能进行期初反结账。\n注：请对已经结账的会计期间依次反结账，然后再期初反结账。");
            UIUtils.CheckError(Service.CheckVoucherIsBooked(), "凭证已经记账，不能进行期初反结账。");
            UIUtils.CheckError(Service.CheckRPIsOpen(), "出纳已经启用，不能进行期初反结账。");
            UIUtils.CheckError(Service.CheckHasGZDly(), "工资已经费用分配，不能进行期初反结账。");
            UIUtils.CheckError(Service.CheckHasFixDep(), "固定资产已经计提折旧，不能进行期初反结账。");
            UIUtils.CheckError(Service.CheckHasFixDel(), "已有固定资产减少，不能进行期初反结账。");
            UIUtils.CheckError(Service.CheckHasFixChange(), "固定资产已经变更或减值准备，不能进行期初反结账。");
            UIUtils.CheckError(Service.CheckHasFixWorkdays(), "固定资产已经录入工作量，不能进行期初反结账。");
            //反结账
            Service.IniReSettleStock();
            // The callback runs from the message box, so the IniOver reset, the main form period
            // refresh and the close follow after the message is shown.
            MessageBox.Show("系统期初反结账成功。",
              () =>
              {
                  //期初反结账期间不用计算会计期间
                  GlobalStaticParams.IniOver = false;
                  //刷新会计期间
                  CommonFunc.RefreshMainFormPeriod();
                  this.Form.Close();
              });
        }

        public IniReSettleAccountsAction(IniReSettleAccountsForm form)
            : base(form)
        {
        }

        public IniReSettleAccountsAction()
            : base()
        {

        }
        protected override IniReSettleAccountsForm CreateForm()
        {
            return GamlReader.LoadForm<IniReSettleAccountsForm> ("SysMaintainManage/BusinessManage/IniReSettleAccounts.gaml");
        }


    }
}
