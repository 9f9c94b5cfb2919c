/*
 * Opens the wage payment detail page after the initial-closing check, with a period query whose
 * SelectIndex is fixed at 0.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.WAManage
{
    /// <summary>
    /// 工资发放明细表
    /// </summary>
    public class GZInputPayDetailMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            UIUtils.CheckError(!CheckIniOver(), "还未期初结账，不能使用该模块。");

            TBasicParams entity = new TBasicParams();
            // Index 0 is hard-coded, whereas AddGZPieceWorkMenu takes its index from GetPeriod and
            // uses PeriodQuery2Condition.
            entity.SelectIndex = 0;
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);
            MenuFunc.LoadMenu(reportFilters.PeriodQueryCondition(), string.Format("{0}/WAManage/BusinessManage/Data/GZInputPayDetail.gaml", SysDef.appFilePath), parameters.LoadParams, false);
        }
    }
}
