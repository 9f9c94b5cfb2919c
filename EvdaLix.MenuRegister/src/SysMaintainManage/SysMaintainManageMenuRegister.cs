/*
 * Binds each system-maintenance caption, such as 退出, 账套选项 or 年结存, to a handler type through
 * MenuFunc.RegistorMenu. The static Register method keeps no state and only makes these calls in
 * order. Captions are grouped into system, voucher, settlement, search and serial-number sections.
 */
using CommonClient.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.SysMaintainManage
{
    public static class SysMaintainManageMenuRegister
    {
          /// <summary>
          /// Each call pairs a caption string with a Type obtained through typeof. Renaming a
          /// handler class therefore fails at compile time, while a changed caption is only a
          /// different string.
          /// </summary>
          public static void Register()
        {

            #region 系统菜单
	        CommonClient.Common.MenuFunc.RegistorMenu("退出", typeof(QuiteAppMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("启用账套", typeof(StartAccountMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("系统重建", typeof(SystemRebuildMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("业务录入", typeof(BillSelectorMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("安全钥匙", typeof(PassTokenMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("修改口令", typeof(ChangePassMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("系统日志", typeof(SysEventLogMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("升级补丁", typeof(UpdateAccMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("账套修复", typeof(UpdateSystemMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("单据格式配置", typeof(VchConfigMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("业务单据导入", typeof(ImportBillDataMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("业务单据导出", typeof(ExportBillDataMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("操作员授权", typeof(SetRightMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("单据审核中心", typeof(AuditCenterMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("账套选项", typeof(AccountOptionMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("单据编号格式设置", typeof(BillNumberFormatMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("单据审核设置", typeof(MultiLevelAuditMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("单据自由项选择设置", typeof(FreeDomBasicSelectSetMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("航天金穗数据导出", typeof(ExportToJSMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("基本信息授权", typeof(BaseRightsMenu));

            #region 凭证相关
            // Voucher import and export are registered to two separate handler types.
            CommonClient.Common.MenuFunc.RegistorMenu("凭证导入", typeof(InOutVoucherMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("凭证导出", typeof(OutVoucherMenu));
            #endregion

            #region 结账及年结存
            // The settlement entries come in pairs, initial settle and unsettle and then
            // period-end settle and reverse, and are followed by the year-end close.
            CommonClient.Common.MenuFunc.RegistorMenu("期初结账", typeof(IniSettleAccounts));
            CommonClient.Common.MenuFunc.RegistorMenu("期初反结账", typeof(IniReSettleAccounts));
            CommonClient.Common.MenuFunc.RegistorMenu("进销存期末结账", typeof(MonthFinalSettleAccountsMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("进销存期末反结账", typeof(ContraMonthFinalAccountsMenu));
            CommonClient.Common.MenuFunc.RegistorMenu("年结存", typeof(YearCloseMenu));
            #endregion
            
            #region 搜索配置
            // The search setting caption maps to SetUpdateBillInfoTask, whose name does not end in
            // Menu, just like the settlement and serial-number types.
            CommonClient.Common.MenuFunc.RegistorMenu("搜索设置", typeof(SetUpdateBillInfoTask));
            #endregion

            //序列号菜单
            CommonClient.Common.MenuFunc.RegistorMenu("序列号自动生成规则", typeof (SerialNumRules));

            #endregion

        }

    }
}
