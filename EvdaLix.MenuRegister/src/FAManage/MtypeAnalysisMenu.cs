/*
 * Menu handlers, each an IMenu whose LoadMenu opens a financial analysis or statement report. Most
 * handlers show a query or condition form with PageManager.ShowModal and subscribe to its Ok
 * event, which opens the report page and passes on the form's PageParams. The two Analyseby menus
 * first build a preset HashObject condition and pass it into a shared condition form. Several
 * handlers call DalteLin.DalteLin.CheckDalteLinVersion first and return when it fails. The
 * statement menus skip the forms: they read an auto-logon configuration through MenuCheckAction
 * and hand a .gcp file name with its connection fields to DalteLinInfo.LoadReport.
 */
using System;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.DalteLin;
using DalteLin = ClientCommonLibrary.DalteLin;
using CommonClient.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using System.Windows.Controls;
using System.ComponentModel;
using Galbenia.Windows.Common;
using System.Windows;


namespace EvdaLix.MenuRegister.FAManage
{
    //员工存货成本绩效分析
    public class EmployeeMtypeAnalysisMenu : IMenu
    {
        /// <summary>
        /// The eight Mtype analysis menus below all follow this pattern. They open this report's
        /// condition form modally, then open the report page once the form is confirmed; only the
        /// two .gaml paths differ between them.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            // Every page path in this file is a fixed relative path with GlobalInfo.FrmName as its
            // prefix. The returned Form is kept so its Ok event and PageParams can be used
            // afterwards.
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/EmployeeMtypeAnalysisCondition.gaml",
            GlobalInfo.FrmName));
            // The handler is attached to the returned form rather than run here, so the report
            // page opens only when the form raises Ok. If the condition form is left without
            // confirming, nothing more happens.
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
            {
                // The closure reads form.PageParams when Ok fires, so the report page gets the
                // condition values the form holds at confirmation, not those it held when
                // ShowModal returned.
                PageManager.ShowPage(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/EmployeeMtypeAnalysis.gaml", GlobalInfo.FrmName), form.PageParams);
            });
        }
    }

    //存货成本员工绩效分析
    public class MtypeEmployeeAnalysisMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeEmployeeAnalysisCondition.gaml",
            GlobalInfo.FrmName));
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
            {
                PageManager.ShowPage(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/MtypeEmployeeAnalysis.gaml", GlobalInfo.FrmName), form.PageParams);
            });
        }
    }

    //部门存货成本绩效分析
    public class DepartmentMtypeAnalysisMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/DepartmentMtypeAnalysisCondition.gaml",
            GlobalInfo.FrmName));
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
            {
                PageManager.ShowPage(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/DepartmentMtypeAnalysis.gaml", GlobalInfo.FrmName), form.PageParams);
            });
        }
    }

    //存货成本部门分析
    public class MtypeDepartmentAnalysisMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeDepartmentAnalysisCondition.gaml",
            GlobalInfo.FrmName));
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
            {
                PageManager.ShowPage(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/MtypeDepartmentAnalysis.gaml", GlobalInfo.FrmName), form.PageParams);
            });
        }
    }

    //客户存货成本绩效分析
    public class CustomerMtypeAnalysisMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/CustomerMtypeAnalysisCondition.gaml",
            GlobalInfo.FrmName));
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
            {
                PageManager.ShowPage(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/CustomerMtypeAnalysis.gaml", GlobalInfo.FrmName), form.PageParams);
            });
        }
    }

    //存货成本客户绩效分析
    public class MtypeCustomerAnalysisMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeCustomerAnalysisCondition.gaml",
            GlobalInfo.FrmName));
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
            {
                PageManager.ShowPage(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/MtypeCustomerAnalysis.gaml", GlobalInfo.FrmName), form.PageParams);
            });
        }
    }

    //供应商存货成本绩效分析
    public class VendorMtypeAnalysisMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/VendorMtypeAnalysisCondition.gaml",
            GlobalInfo.FrmName));
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
            {
                PageManager.ShowPage(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/VendorMtypeAnalysis.gaml", GlobalInfo.FrmName), form.PageParams);
            });
        }
    }

    //存货成本供应商分析
    public class MtypeVendorAnalysisMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/MtypeQueryCondition/MtypeVendorAnalysisCondition.gaml",
            GlobalInfo.FrmName));
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
            {
                PageManager.ShowPage(string.Format(@"{0}/FAManage/Report/MtypeAnalysis/MtypeVendorAnalysis.gaml", GlobalInfo.FrmName), form.PageParams);
            });
        }
    }

    //利润表自主分析
    public class AnalysebyProfitMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            //检查是否安装了报表软件
            if (!DalteLin.DalteLin.CheckDalteLinVersion())
            {
                // If the version check fails the menu just returns, and this method shows no
                // message of its own.
                return;
            }

            // Preset condition for the shared AnalysebyCond form. AnalysebyAssMenu builds the same
            // four keys and differs only in FMode (0 there, 1 here) and CfgName.
            IHashObject condit = new HashObject();
            condit["FMode"] = 1;
            condit["CfgName"] = "利润表";
            condit["FAnalyseItem"] = 0;
            condit["CMbtCustom08"] = 1;
            // Unlike the Mtype menus, the condition is passed as the second argument of ShowModal.
            // This lets the same AnalysebyCond.gaml form serve both the profit and the asset
            // analysis; only the page opened on Ok differs.
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Analysis/AnalysebyCond.gaml",
            GlobalInfo.FrmName),condit);
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
            {
                PageManager.ShowPage(string.Format(@"{0}/FAManage/Analysis/AnalysebyProfit.gaml", GlobalInfo.FrmName), form.PageParams);
            });
        }
    }

    /// <summary>
    /// Counterpart of AnalysebyProfitMenu for the balance sheet configuration. It uses the same
    /// version check and condition form, with FMode 0, and opens the result in AnalysebyAss.gaml.
    /// </summary>
    public class AnalysebyAssMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            //检查是否安装了报表软件
            if (!DalteLin.DalteLin.CheckDalteLinVersion())
            {
                return;
            }

            IHashObject condit = new HashObject();
            condit["FMode"] = 0;
            condit["CfgName"] = "资产负债表";
            condit["FAnalyseItem"] = 0;
            condit["CMbtCustom08"] = 1;
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Analysis/AnalysebyCond.gaml",
            GlobalInfo.FrmName),condit);
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
            {
                PageManager.ShowPage(string.Format(@"{0}/FAManage/Analysis/AnalysebyAss.gaml", GlobalInfo.FrmName), form.PageParams);
            });
        }
    }

    //财务指标分析表
    public class FinancialIndexAnalysisMenu : IMenu
    {
        /// <summary>
        /// Same confirm-then-open pattern as the Mtype menus, but the version check runs first, so
        /// the query form is never shown when that check fails.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            //检查是否安装了报表软件
            if (!DalteLin.DalteLin.CheckDalteLinVersion())
            {
                return;
            }

            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/FinancialIndexAnalysisQuery.gaml",
                GlobalInfo.FrmName));
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
            {
                PageManager.ShowPage(string.Format(@"{0}/FAManage/Report/FinancialIndexAnalysis.gaml", GlobalInfo.FrmName), form.PageParams);
            });
        }
    }

    //现金流量表
    public class CashFlowStatementMenu : IMenu
    {
        /// <summary>
        /// The statement menus (cash flow, balance sheet, profit, user) use no gaml form. They hand
        /// a report file straight to DalteLinInfo.LoadReport, with connection details taken from
        /// the auto-logon configuration.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            if (!DalteLin.DalteLin.CheckDalteLinVersion())
                return;

            // config starts as a new record and is filled through the ref parameter.
            // MenuCheckAction is created only to call GetDalteLinAutoLogonConfig.
            TAutoLogonRecord config = new TAutoLogonRecord();
            MenuCheckAction action = new MenuCheckAction();
            // If the configuration cannot be obtained, the method ends without loading a report or
            // showing a message.
            if (action.GetDalteLinAutoLogonConfig(ref config))
            {
                DalteLinInfo reportInfo = new DalteLinInfo();
                // Arguments in order are TradePath from the config, the .gcp file name fixed for
                // this menu, then ServerName, RemoteSign, RemoteHost and RemotePass. The other
                // statement menus pass the same config fields.
                reportInfo.LoadReport(
                    config.TradePath
                    , "现金流量表.gcp"
                    , config.ServerName, config.RemoteSign, config.RemoteHost, config.RemotePass);
            }
        }
    }

   //自己锁定的-员工存货成本绩效分析
    public class MtypeEmployeeAccountMenu : IMenu
    {
        /// <summary>
        /// The AssReport variants follow the Mtype pattern but take their query and report pages
        /// from FAManage/Report/AssReport/MtypeReport, with names ending in AccountQuery and
        /// Account.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/AssReport/MtypeReport/MtypeEmployeeAccountQuery.gaml",
                GlobalInfo.FrmName));
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
                {
                    PageManager.ShowPage(string.Format(@"{0}/FAManage/Report/AssReport/MtypeReport/MtypeEmployeeAccount.gaml", GlobalInfo.FrmName), form.PageParams);
                });
        }
    }

    //自己锁定的-部门存货成本绩效分析
    public class MtypeDepartmentAccountMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/AssReport/MtypeReport/MtypeDepartmentAccountQuery.gaml",
                GlobalInfo.FrmName));
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
            {
                PageManager.ShowPage(string.Format(@"{0}/FAManage/Report/AssReport/MtypeReport/MtypeDepartmentAccount.gaml", GlobalInfo.FrmName), form.PageParams);
            });
        }
    }

    //自己锁定的-客户存货成本绩效分析
    public class MtypeCustomerAccountMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/AssReport/MtypeReport/MtypeCustomerAccountQuery.gaml",
                GlobalInfo.FrmName));
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
            {
                PageManager.ShowPage(string.Format(@"{0}/FAManage/Report/AssReport/MtypeReport/MtypeCustomerAccount.gaml", GlobalInfo.FrmName), form.PageParams);
            });
        }
    }

    //供应商存货成本绩效分析
    public class MtypeVendorAccountMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format(@"{0}/FAManage/Report/AssReport/MtypeReport/MtypeVendorAccountQuery.gaml",
                GlobalInfo.FrmName));
            form.Ok += new EventHandler<CancelEventArgs>((sender, e) =>
            {
                PageManager.ShowPage(string.Format(@"{0}/FAManage/Report/AssReport/MtypeReport/MtypeVendorAccount.gaml", GlobalInfo.FrmName), form.PageParams);
            });
        }
    }

    //资产负债表
    public class BalanceSheetStatementMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            if (!DalteLin.DalteLin.CheckDalteLinVersion())
                return;

            TAutoLogonRecord config = new TAutoLogonRecord();
            MenuCheckAction action = new MenuCheckAction();
            if (action.GetDalteLinAutoLogonConfig(ref config))
            {
                DalteLinInfo reportInfo = new DalteLinInfo();
                reportInfo.LoadReport(
                    config.TradePath
                    , "资产负债表.gcp"
                    , config.ServerName, config.RemoteSign, config.RemoteHost, config.RemotePass);
            }
        }
    }

    //利润表
    public class ProfitStatementMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            if (!DalteLin.DalteLin.CheckDalteLinVersion())
                return;

            TAutoLogonRecord config = new TAutoLogonRecord();
            MenuCheckAction action = new MenuCheckAction();
            if (action.GetDalteLinAutoLogonConfig(ref config))
            {
                DalteLinInfo reportInfo = new DalteLinInfo();
                reportInfo.LoadReport(
                    config.TradePath
                    , "利润表.gcp"
                    , config.ServerName, config.RemoteSign, config.RemoteHost, config.RemotePass);
            }
        }
    }

    //我的报表
    public class UserStatementMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            if (!DalteLin.DalteLin.CheckDalteLinVersion())
                return;

            TAutoLogonRecord config = new TAutoLogonRecord();
            MenuCheckAction action = new MenuCheckAction();
            if (action.GetDalteLinAutoLogonConfig(ref config))
            {
                DalteLinInfo reportInfo = new DalteLinInfo();
                // Same call as the other statement menus, except that the file name argument is an
                // empty string.
                reportInfo.LoadReport(
                    config.TradePath
                    , ""
                    , config.ServerName, config.RemoteSign, config.RemoteHost, config.RemotePass);
            }
        }
    }
}
