/*
 * Opens piece-rate wage entry. An initial-closing check runs first, and then a
 * PeriodQuery2Condition starts at the index returned by GetPeriod.
 */
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

namespace EvdaLix.MenuRegister.WAManage
{
    /// <summary>
    /// 计件工资录入菜单
    /// </summary>
    public class AddGZPieceWorkMenu : MenuCheckAction, IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // The first argument is true when CheckIniOver, inherited from MenuCheckAction,
            // returns false. The message says the module cannot be used before initial-period
            // closing.
            UIUtils.CheckError(!CheckIniOver(), "还未期初结账，不能使用该模块。");

            TBasicParams entity = new TBasicParams();
            int period = this.GetPeriod();
            entity.SelectIndex = period;
            ReportQueryCondition reportFilters = new ReportQueryCondition(entity);

            MenuFunc.LoadMenu(reportFilters.PeriodQuery2Condition(), string.Format("{0}/WAManage/BusinessManage/Data/GZPieceWorkInput.gaml", SysDef.appFilePath), parameters.LoadParams, false);
        }
    }
}
