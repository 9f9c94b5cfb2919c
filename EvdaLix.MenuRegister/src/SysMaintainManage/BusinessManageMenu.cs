/*
 * Menu handlers for system maintenance, each an IMenu whose LoadMenu closes the application, opens
 * a modal page under SysMaintainManage resolved against GlobalInfo.FrmName, or launches the bill
 * selector. Several pass a condition to UIUtils.CheckError before showing their page, either on
 * the key level in SysDef.PassLevel or on the number of open MDI pages. BillSelectorMenu derives
 * from MenuCheckAction so it can call the inherited CheckFunctionNo as a permission check.
 */
using System;
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Bills;
using CommonClient.Selector;
using CommonServer.Selector;
using CommonServer.Selector.Proxy;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.SysMaintainManage
{
    /// <summary>
    /// 退出系统
    /// </summary>
    public class QuiteAppMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            AppUtils.CloseApplication();
        }
    }


    /// <summary>
    /// 修改口令
    /// </summary>
    public class ChangePassMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Galbenia.Windows.Controls.PageManager.ShowModal(string.Format(@"{0}/SysMaintainManage/BusinessManage/ChangePass.gaml",
                GlobalInfo.FrmName));
        }
    }

    /// <summary>
    /// 密钥管理器
    /// </summary>
    public class PassTokenMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // The page is shown only when the PassToken ActiveX install check succeeds; otherwise
            // the menu returns without opening anything.
            if (!PassTokenInfoCommon.CheckPassTokenInfoActiveXInstall())
                return;

            Galbenia.Windows.Controls.PageManager.ShowModal(string.Format(@"{0}/SysMaintainManage/BusinessManage/PassToken.gaml",
                 GlobalInfo.FrmName));
        }
    }

    /// <summary>
    /// 数据库备份
    /// </summary>
    public class SystemRebuildMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // With more than one MDI page open, the user is asked to close them all first.
            // Answering no leaves everything as it is, and the rebuild page is not shown.
            if (PageManager.MDIPageCount > 1)
            {
                MessageCommonBox.ConfirmYesNo("当前打开了其他窗口，是否全部关闭？",
                        delegate(bool result)
                        {
                            if (result)
                            {
                                // The key-level check and the modal page run in the completion
                                // callback, so they happen only after CloseAllPage has finished.
                                CommonFunc.CloseAllPage(delegate()
                                {
                                    UIUtils.CheckError(SysDef.PassLevel == 0, "你的安全钥匙是普通级别，不能进入该功能模块。");
                                    PageManager.ShowModal(string.Format(@"{0}/SysMaintainManage/BusinessManage/CMSystemRebuild.gaml",
                                    GlobalInfo.FrmName));
                                });
                            }
                        });
            }
            else
            {
                UIUtils.CheckError(SysDef.PassLevel == 0, "你的安全钥匙是普通级别，不能进入该功能模块。");
                PageManager.ShowModal(string.Format(@"{0}/SysMaintainManage/BusinessManage/CMSystemRebuild.gaml",
                GlobalInfo.FrmName));
            }
        }
    }

    /// <summary>
    /// 账套启用
    /// </summary>
    public class StartAccountMenu : MenuCheckAction, IMenu
    {

        public void LoadMenu(MenuParameters parameters)
        {
            // IniOver decides how many open pages are tolerated. With IniOver true one page may
            // stay open and two reach the error; with IniOver false a single open page already
            // reaches it.
            if (GlobalStaticParams.IniOver)
                UIUtils.CheckError(PageManager.MDIPageCount > 1, "请关闭其他功能模块窗口，再启用账套。");
            else
                UIUtils.CheckError(PageManager.MDIPageCount > 0, "请关闭其他功能模块窗口，再启用账套。");

            PageManager.ShowModal(string.Format(@"{0}/SysMaintainManage/BusinessManage/StartAccount.gaml",
                   GlobalInfo.FrmName));
        }
    }

    /// <summary>
    /// 启用选项
    /// </summary>
    public class AccountOptionMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            UIUtils.CheckError(SysDef.PassLevel == 0, "你的安全钥匙是普通级别，不能进入该功能模块。");
            PageManager.ShowModal(string.Format(@"{0}/SysMaintainManage/BusinessManage/AccountOption.gaml",
                   GlobalInfo.FrmName));
        }

    }

    /// <summary>
    /// 单据选择器
    /// </summary>
    public class BillSelectorMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            BillSelectorAction billaction = new BillSelectorAction();

            // Starts the selector at the last parent id stored under the key VCH, or at the
            // literal "00000" when none has been stored.
            billaction.PageParams["ParID"] = BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId.ContainsKey("VCH") ? BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId["VCH"] : "00000";
            billaction.ExecuteModal();
            // The handler is attached after ExecuteModal and reads the selection from the form's
            // hidden retRecords field when Ok fires.
            billaction.Form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>((sender1, e1) =>
                {
                   
                    List<BaseInfo> record = (List<BaseInfo>)((EditControl)billaction.Form.GetControl<HiddenField>("retRecords")).Value;

                    // Only the first returned record's TypeId is used, so the list must hold at
                    // least one entry. A TypeId of "0" opens nothing.
                    string billType = record[0].TypeId;
                    if(billType!="0")
                    {
                        // The type id is mapped to a function number through GetBillFunctionNo and
                        // checked with the inherited CheckFunctionNo. Without that permission a
                        // message box is shown instead of the bill.
                        if (!CheckFunctionNo(GlobalStaticParams.GetBillFunctionNo(AppUtils.ToInt32(billType))))
                        {
                            MessageBox.Show("你没有这个功能的权限,不能打开。");
                        }
                        else
                        {
                            BillInterFace inter = new BillInterFace();
                            // A new bill of the selected type is created, and the menu's
                            // LoadParams are passed through.
                            inter.AllNewBill(int.Parse(billType), parameters.LoadParams);
                        }
                    }
                });
        }

    }

    /// <summary>
    /// 操作事件记载表
    /// </summary>
    public class SysEventLogMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            ReportQueryCondition con = new ReportQueryCondition();
            // The log condition from ReportQueryCondition is passed to MenuFunc.LoadMainMenu along
            // with the report page path and the menu's LoadParams.
            MenuFunc.LoadMainMenu(con.SysEventLogCondition(),
                 string.Format(@"{0}/SysMaintainManage/Report/SysEventLog.gaml",
                 GlobalInfo.FrmName), parameters.LoadParams, false);
        }
    }   

    /// <summary>
    /// 月财务结账
    /// </summary>
    public class MonthFinalSettleAccountsMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Galbenia.Windows.Controls.PageManager.ShowModal(string.Format(@"{0}/SysMaintainManage/BusinessManage/MonthFinalSettleAccounts.gaml",
                      GlobalInfo.FrmName));
        }
    }

    /// <summary>
    /// 反月财务结账
    /// </summary>
    public class ContraMonthFinalAccountsMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Galbenia.Windows.Controls.PageManager.ShowModal(string.Format(@"{0}/SysMaintainManage/BusinessManage/ContraMonthFinalAccounts.gaml",
                      GlobalInfo.FrmName));
        }
    }

 
}
