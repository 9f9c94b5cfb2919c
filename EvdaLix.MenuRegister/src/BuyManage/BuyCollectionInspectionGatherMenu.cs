/*
 * Defines five purchase quality-inspection report menus. Each builds a fresh TBasicParams, wraps
 * it in a ReportQueryCondition and asks that object for one condition. It then passes the
 * condition, a page path under MenuFunc.VersionFolder and parameters.LoadParams to
 * MenuFunc.LoadMenu. The classes share no state, so every call starts from new parameters. Two of
 * the classes use the same gather condition and differ only in the page they open.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.BuyManage
{
    /// <summary>
    /// 采购品管汇总表物品基础
    /// </summary>
    public class BuyQualityInspectionGatherBaseP : IMenu
    {
        /// <summary>
        /// Uses the same BuyQualityInspectionGather() condition as BuyQualityInspectionGatherBaseB;
        /// only the page file, ending in P, differs.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            var basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadMenu(reportCondition.BuyQualityInspectionGather(), string.Format("{0}/BuyManage/Report/BuyQualityInspectionGatherP.gaml", MenuFunc.VersionFolder), parameters.LoadParams);
        }
    }

    /// <summary>
    /// 采购品管汇总表供应商基础
    /// </summary>
    public class BuyQualityInspectionGatherBaseB : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            // BuyQualityInspectionGather() is shared with the P variant, so editing that condition
            // method affects both reports.
            MenuFunc.LoadMenu(reportCondition.BuyQualityInspectionGather(), string.Format("{0}/BuyManage/Report/BuyQualityInspectionGatherB.gaml", MenuFunc.VersionFolder), parameters.LoadParams);
        }
    }
    /// <summary>
    /// 采购品管明细表
    /// </summary>
    public class BuyQualityInspectionDetail:IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadMenu(reportCondition.BuyQualityInspectionDetail(), string.Format("{0}/BuyManage/Report/BuyQualityInspectionDetail.gaml", MenuFunc.VersionFolder), parameters.LoadParams);
        }
    }
    /// <summary>
    /// 免检表
    /// </summary>
    public class LetInspectionDetail : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            MenuFunc.LoadMenu(reportCondition.LetInspectionDetail(), string.Format("{0}/BuyManage/Report/LetInspectionDetail.gaml", MenuFunc.VersionFolder), parameters.LoadParams);
        }
    }
    /// <summary>
    /// 采购品管检验明细表
    /// </summary>
    public class BuyQualityInspectionProject : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            var basicParams = new TBasicParams();
            var reportCondition = new ReportQueryCondition(basicParams);
            // Takes its condition from BuyInspectionDetailAsItem(), not from
            // BuyQualityInspectionDetail(), even though both classes open detail pages.
            MenuFunc.LoadMenu(reportCondition.BuyInspectionDetailAsItem(), string.Format("{0}/BuyManage/Report/BuyQualityInspectionProject.gaml", MenuFunc.VersionFolder), parameters.LoadParams);
        }
    }

   
}
