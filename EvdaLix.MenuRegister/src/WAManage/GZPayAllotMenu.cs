/*
 * Opens wage cost allocation. It runs the same initial-closing check as the piece-rate menu, then
 * builds a period query at index 0 and loads the GZPayAllot page from the Pay folder.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.WAManage
{
    /// <summary>
    /// 工资费用分配菜单
    /// </summary>
    public class GZPayAllotMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            UIUtils.CheckError(!CheckIniOver(), "还未期初结账，不能使用该模块。");

            TBasicParams entity = new TBasicParams();
            entity.SelectIndex = 0;
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            // Pairs with GZPayAllotSetupMenu, which opens the allocation setup page with no query
            // condition.
            MenuFunc.LoadMenu(reportFilters.PeriodQueryCondition(), string.Format("{0}/WAManage/BusinessManage/Pay/GZPayAllot.gaml", SysDef.appFilePath), parameters.LoadParams, false);
        }
    }
}
