/*
 * Cashier-side menu handlers that derive from MenuCheckAction for its CheckIniOver and
 * CheckRPIniOver checks and implement IMenu. Every LoadMenu first passes both checks, negated, to
 * UIUtils.CheckError with a message, and only then opens its page. The check about the initial
 * period close comes ahead of the cashier-enablement check. Pages open in one of three ways:
 * directly as modal or normal pages, through MenuFunc with a condition built by
 * ReportQueryCondition, or as a condition dialog whose Ok handler opens the result page.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;

namespace EvdaLix.MenuRegister.GeneralManage
{
    /// <summary>
    /// 出纳轧账功能
    /// </summary>
    public class RPSettleMenu : MenuCheckAction, IMenu
    {
        /// <summary>
        /// Settle runs both guards, then opens the RPSettle page as a modal dialog. Its second
        /// message names settling, where the report handlers use a generic message.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            UIUtils.CheckError(!this.CheckIniOver(), "还未期初结账，不能使用该模块。");
            UIUtils.CheckError(!this.CheckRPIniOver(), "出纳还未启用，不能轧账。");
            PageManager.ShowModal(string.Format("{0}/GeneralManage/BusinessManage/RPSettle.gaml", "IndustryTrade"));
        }
    }

    /// <summary>
    /// 出纳反轧账功能
    /// </summary>
    public class RPUnSettleMenu : MenuCheckAction, IMenu
    {
        /// <summary>
        /// Reverse settle mirrors the settle handler, with RPUnSettle.gaml and its own second
        /// message.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            UIUtils.CheckError(!this.CheckIniOver(), "还未期初结账，不能使用该模块。");
            UIUtils.CheckError(!this.CheckRPIniOver(), "出纳还未启用，不能反轧账。");
            PageManager.ShowModal(string.Format("{0}/GeneralManage/BusinessManage/RPUnSettle.gaml", "IndustryTrade"));
        }
    }

    /// <summary>
    /// 资金管理年报表
    /// </summary>
    public class CheckManageMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            UIUtils.CheckError(!this.CheckIniOver(), "还未期初结账，不能使用该模块。");
            UIUtils.CheckError(!this.CheckRPIniOver(), "出纳账还未启用，不能使用该模块。");
            // A condition object is built from a fresh TBasicParams. Its CheckManageCondition
            // receives the hash object, and MenuFunc.LoadMenu opens the page with that result, the
            // caller's LoadParams and false.
            ReportQueryCondition queryCond = new ReportQueryCondition(new TBasicParams());
            IHashObject hashObj = new HashObject();
            hashObj["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // Mode carries TCMSubjectType.Y into CheckManageCondition together with the permission
            // string.
            hashObj["Mode"] = TCMSubjectType.Y;
            MenuFunc.LoadMenu(queryCond.CheckManageCondition(hashObj), string.Format("{0}/GeneralManage/BusinessManage/CheckManage.gaml", "IndustryTrade"), parameters.LoadParams, false);
        }
    }

    /// <summary>
    /// 银行往来月报表
    /// </summary>
    public class BankBillManageMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            UIUtils.CheckError(!this.CheckIniOver(), "还未期初结账，不能使用该模块。");
            UIUtils.CheckError(!this.CheckRPIniOver(), "出纳账还未启用，不能使用该模块。");
            ReportQueryCondition queryCond = new ReportQueryCondition(new TBasicParams());
            // Unlike the yearly report, no hash object is built here. BankBillManageCondition
            // takes no arguments, and MenuFunc.LoadReport also receives the literal "S".
            MenuFunc.LoadReport(queryCond.BankBillManageCondition(), string.Format("{0}/GeneralManage/BusinessManage/BankBillManage.gaml", "IndustryTrade"), "S", parameters.LoadParams, false);
        }
    }

    /// <summary>
    /// 银行对账单
    /// </summary>
    public class BankDuiZhangBillMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            UIUtils.CheckError(!this.CheckIniOver(), "还未期初结账，不能使用该模块。");
            UIUtils.CheckError(!this.CheckRPIniOver(), "出纳账还未启用，不能使用该模块。");
            // The condition form is kept in a local variable so the Ok handler below can read its
            // hidden field after the user confirms.
            Form queryForm = PageManager.ShowModal(string.Format("{0}/GeneralManage/Report/BankDuiZhangCond.gaml", "IndustryTrade"));
            queryForm.Ok += delegate
            {
                // The hidden field queryParams supplies the result page's arguments. The as-cast
                // yields null if its value is not a HashObject, and that null is passed on.
                PageManager.ShowPage(string.Format("{0}/GeneralManage/Report/BankDuiZhangBill.gaml", "IndustryTrade"), 
                    (IHashObject)(queryForm.FindControl<HiddenField>("queryParams").Value as HashObject));
            };
        }
    }

    /// <summary>
    /// 银行未达账架页面
    /// </summary>
    public class BankCheckMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            UIUtils.CheckError(!this.CheckIniOver(), "还未期初结账，不能使用该模块。");
            UIUtils.CheckError(!this.CheckRPIniOver(), "出纳账还未启用，不能使用该模块。");
            // The unchecked-items page opens as a normal page with no arguments once both guards
            // pass.
            PageManager.ShowPage(string.Format("{0}/GeneralManage/BusinessManage/BankCheck.gaml", "IndustryTrade"));
        }
    }

    /// <summary>
    /// 银行调账单管理
    /// </summary>
    public class BalanceAdjustReportMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            UIUtils.CheckError(!this.CheckIniOver(), "还未期初结账，不能使用该模块。");
            UIUtils.CheckError(!this.CheckRPIniOver(), "出纳账还未启用，不能使用该模块。");
            PageManager.ShowPage(string.Format("{0}/GeneralManage/Report/BalanceAdjustReport.gaml", "IndustryTrade"));
        }
    }

    /// <summary>
    /// 业务对账核销
    /// </summary>
    public class AccountantCheckMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            UIUtils.CheckError(!this.CheckIniOver(), "还未期初结账，不能使用该模块。");
            UIUtils.CheckError(!this.CheckRPIniOver(), "出纳账还未启用，不能使用该模块。");
            // Same two-step flow as the bank statement handler: first a condition form, then on Ok
            // the AccountantCheck page, fed from the form's queryParams hidden field.
            Form queryForm = PageManager.ShowModal(string.Format("{0}/GeneralManage/BusinessManage/AccountantCheckCondition.gaml", "IndustryTrade"));
            queryForm.Ok += delegate
            {
                PageManager.ShowPage(string.Format("{0}/GeneralManage/BusinessManage/AccountantCheck.gaml", "IndustryTrade"),
                    (IHashObject)(queryForm.FindControl<HiddenField>("queryParams").Value as HashObject));
            };
        }
    }
}
