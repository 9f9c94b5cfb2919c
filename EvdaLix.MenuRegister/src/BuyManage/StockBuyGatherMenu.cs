/*
 * Defines the purchase summary, detail, estimate, expense, cost, price and invoice report menus.
 * Most classes build a fresh TBasicParams, wrap it in ReportQueryCondition, and pass one condition
 * plus a page path under MenuFunc.VersionFolder to MenuFunc.LoadReport or MenuFunc.LoadMenu. Each
 * LoadReport call adds a one-letter mode, which for the gather and estimate-detail menus is the
 * same letter given to the condition method. The two estimate-price gather menus skip conditions
 * and call PageManager.ShowPage. The goods detail menu uses LoadDynamicCondReport instead, and the
 * year-month-day menu uses LoadMenuMul. No state is shared between classes.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.BuyManage
{
    //物品采购汇总表
    public class StockBuyGatherMenu : IMenu
    {
        /// <summary>
        /// Goods summary: the letter P goes both to StockBuyGatherCondition and to LoadReport, so a
        /// different mode means changing both arguments together.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams basicParams = new TBasicParams();
            // Every gather menu in this file presets BrandTypeId to "00000" before the condition
            // is built; the detail menus below leave it at its default.
            basicParams.BrandTypeId = "00000";
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadReport(reportCondition.StockBuyGatherCondition("P"), string.Format("{0}/BuyManage/Report/StockBuyGather.gaml", MenuFunc.VersionFolder), "P", parameters.LoadParams);
        }
    }
    //供应商采购汇总
    public class BTypeBuyGatherMenu : IMenu
    {
        /// <summary>
        /// Supplier summary, mode B; otherwise the same steps as StockBuyGatherMenu.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams basicParams = new TBasicParams();
            basicParams.BrandTypeId = "00000";
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadReport(reportCondition.StockBuyGatherCondition("B"), string.Format("{0}/BuyManage/Report/BTypeBuyGather.gaml", MenuFunc.VersionFolder), "B", parameters.LoadParams);
        }
    }
    //职员采购汇总表
    public class EmployBuyGatherMenu : IMenu
    {
        /// <summary>
        /// Employee summary, mode E, with the same preset BrandTypeId.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams basicParams = new TBasicParams();
            basicParams.BrandTypeId = "00000";
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadReport(reportCondition.StockBuyGatherCondition("E"), string.Format("{0}/BuyManage/Report/EmployBuyGather.gaml", MenuFunc.VersionFolder), "E", parameters.LoadParams);
        }
    }
    //物品仓库采购汇总
    public class StockEmployBuyGatherMenu : IMenu
    {
        /// <summary>
        /// Uses mode K and the WorkShopBuyGather page, which is the same letter
        /// KtypeStockBuyDetailMenu passes for its detail report.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams basicParams = new TBasicParams();
            basicParams.BrandTypeId = "00000";
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadReport(reportCondition.StockBuyGatherCondition("K"), string.Format("{0}/BuyManage/Report/WorkShopBuyGather.gaml", MenuFunc.VersionFolder), "K", parameters.LoadParams);
        }
    }
    //部门采购汇总表
    public class DepartmentBuyGatherMenu : IMenu
    {
        /// <summary>
        /// Department summary, mode D.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams basicParams = new TBasicParams();
            basicParams.BrandTypeId = "00000";
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadReport(reportCondition.StockBuyGatherCondition("D"), string.Format("{0}/BuyManage/Report/DepartmentBuyGather.gaml", MenuFunc.VersionFolder), "D", parameters.LoadParams);
        }
    }
    //采购明细表(物品)
    public class PtypeStockBuyDetailMenu : IMenu
    {
        /// <summary>
        /// The goods detail report builds no ReportQueryCondition; LoadDynamicCondReport receives a
        /// caption, the page path, null, LoadParams and two flags.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            MenuFunc.LoadDynamicCondReport("采购明细表", true, string.Format("{0}/BuyManage/Report/StockBuyDetail.gaml",
                MenuFunc.VersionFolder), null, parameters.LoadParams, false);
        }
    }
    //采购明细表(供应商)
    public class StypeStockBuyDetailMenu : IMenu
    {
        /// <summary>
        /// The supplier, employee, department and warehouse detail menus all share
        /// StockBuyDetailCondition(), which takes no letter, so only the page path and the
        /// LoadReport mode (B, E, D or K) tell them apart.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadReport(reportCondition.StockBuyDetailCondition(), string.Format("{0}/BuyManage/Report/BTypeBuyDetail.gaml", MenuFunc.VersionFolder), "B", parameters.LoadParams);
        }
    }
    //采购明细表(职员)
    public class EmployeeStockBuyDetailMenu : IMenu
    {
        /// <summary>
        /// Employee detail, mode E.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadReport(reportCondition.StockBuyDetailCondition(), string.Format("{0}/BuyManage/Report/EmployBuyDetail.gaml", MenuFunc.VersionFolder), "E", parameters.LoadParams);
        }
    }
    //采购明细表(部门)
    public class DtypeStockBuyDetailMenu : IMenu
    {
        /// <summary>
        /// Department detail, mode D.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadReport(reportCondition.StockBuyDetailCondition(), string.Format("{0}/BuyManage/Report/DepartmentBuyDetail.gaml", MenuFunc.VersionFolder), "D", parameters.LoadParams);
        }
    }
    //采购明细表(物品仓库)
    public class KtypeStockBuyDetailMenu : IMenu
    {
        /// <summary>
        /// Mode K with the WorkShopBuyDetail page, pairing with the K summary above.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            TBasicParams basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadReport(reportCondition.StockBuyDetailCondition(), string.Format("{0}/BuyManage/Report/WorkShopBuyDetail.gaml", MenuFunc.VersionFolder), "K", parameters.LoadParams);
        }
    }
    //采购年月日分析表
    public class BuyYearMonthDayMenu : IMenu
    {
        /// <summary>
        /// The year/month/day analysis goes through LoadMenuMul, the only call in this file that
        /// also receives a HashObject of page values besides LoadParams, plus a trailing true flag.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            var basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            var para = new HashObject();
            // Presets the page's starting values: powerdetail is copied from LoadParams, and cMode
            // Y and Period "0" are stored as strings.
            para["powerdetail"] = parameters.LoadParams.powerDetailStr;
            para["cMode"] = "Y";
            para["Period"] = "0";
            para["Date"] = "";
            MenuFunc.LoadMenuMul(reportCondition.BuyYearMonthDayCondition(), string.Format("{0}/BuyManage/Report/BuyYearMonthDay.gaml", MenuFunc.VersionFolder), para, parameters.LoadParams, true);
        }
    }
    //物品采购估价汇总表
    public class PtypeStockEstimatePriceGatherMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // Opens the page with no condition object. NoQuery is true, and cMode is stored as the
            // char 'P', unlike the string modes used by BuyYearMonthDayMenu.
            var para = new HashObject();
            para["NoQuery"] = true;
            para["cMode"] = 'P';
            Galbenia.Windows.Controls.PageManager.ShowPage(string.Format("{0}/BuyManage/Report/StockEstimatePriceGather.gaml", MenuFunc.VersionFolder), para);
        }
    }
    //供应商采购估价汇总表
    public class StypeStockEstimatePriceGatherMenu : IMenu
    {
        /// <summary>
        /// Supplier counterpart of the goods estimate gather, with the char cMode 'B' and the
        /// ProviderEstimatePriceGather page.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            var para = new HashObject();
            para["NoQuery"] = true;
            para["cMode"] = 'B';
            Galbenia.Windows.Controls.PageManager.ShowPage(string.Format("{0}/BuyManage/Report/ProviderEstimatePriceGather.gaml", MenuFunc.VersionFolder), para);
        }
    }
    //物品采购估价明细表
    public class PtypeEstimatePriceDetailMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {

            var basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            // The estimate detail passes the same letter to EstimatePriceGatherDetailCondition and
            // to LoadReport: P here and B in the supplier variant.
            MenuFunc.LoadReport(reportCondition.EstimatePriceGatherDetailCondition("P"), string.Format("{0}/BuyManage/Report/PTypeEstimatePriceDetail.gaml", MenuFunc.VersionFolder), "P", parameters.LoadParams);
        }
    }
    //供应商采购估价明细表
    public class StypeEstimatePriceDetailMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {

            var basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadReport(reportCondition.EstimatePriceGatherDetailCondition("B"), string.Format("{0}/BuyManage/Report/ProviderEstimatePriceDetail.gaml", MenuFunc.VersionFolder), "B", parameters.LoadParams);
        }
    }
    //采购待暂估发票明细表
    public class GoodestimateLayMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var basicParams = new TBasicParams();
            // LMode is set to 1 before the condition is built; this is the only menu in this file
            // that sets LMode.
            basicParams.LMode = 1;
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadMenu(reportCondition.GoodEstimateLayCondition(), string.Format("{0}/BuyManage/Report/GoodestimateLay.gaml", MenuFunc.VersionFolder), parameters.LoadParams);
        }
    }
    //采购费用汇总表
    public class StockExpensesGatherMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            // The expense summary takes its condition from EstimatePriceGatherCondition(), while
            // the expense detail below uses BuyExpensesDetailCondition().
            MenuFunc.LoadMenu(reportCondition.EstimatePriceGatherCondition(), string.Format("{0}/BuyManage/Report/StockExpensesGather.gaml", MenuFunc.VersionFolder), parameters.LoadParams);
        }
    }
    //采购费用明细表
    public class StockExpensesDetailMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadMenu(reportCondition.BuyExpensesDetailCondition(), string.Format("{0}/BuyManage/Report/StockExpensesDetail.gaml", MenuFunc.VersionFolder), parameters.LoadParams);
        }
    }
    //采购成本对比表
    public class BuyCostDetailMenu : IMenu
    {
        /// <summary>
        /// The cost comparison and price analysis menus both use plain LoadMenu, with no mode
        /// letter.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            var basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadMenu(reportCondition.BuyCostDetailCondition(), string.Format("{0}/BuyManage/Report/BuyCostDetail.gaml", MenuFunc.VersionFolder), parameters.LoadParams);
        }
    }
    //采购价格分析表
    public class BuyPriceAnalyseReportMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadMenu(reportCondition.BuyAnalyseCondition(), string.Format("{0}/BuyManage/Report/BuyPriceAnalyseReport.gaml", MenuFunc.VersionFolder), parameters.LoadParams);
        }
    }
    //采购未开票明细表
    public class CMStockOpenMentPostMenu : IMenu
    {
        /// <summary>
        /// The uninvoiced detail and the invoice purchase detail both pass mode B to LoadReport,
        /// each with its own condition: StockOpenCondition() and InvoiceBuyDetaillCondition().
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            var basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadReport(reportCondition.StockOpenCondition(), string.Format("{0}/BuyManage/Report/StockOpenMentPost.gaml", MenuFunc.VersionFolder), "B", parameters.LoadParams);
        }
    }
    //发票采购明细表
    public class StockOpenMonDetailMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadReport(reportCondition.InvoiceBuyDetaillCondition(), string.Format("{0}/BuyManage/Report/InvoiceBuyDetail.gaml", MenuFunc.VersionFolder), "B", parameters.LoadParams);
        }
    }
}
