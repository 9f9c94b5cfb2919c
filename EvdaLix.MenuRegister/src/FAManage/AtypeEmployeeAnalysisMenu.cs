/*
 * Opens the employee analysis condition dialog modally and hooks its Ok event so that the
 * AtypeEmployeeAnalysis report opens with the dialog's PageParams.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class AtypeEmployeeAnalysisMenu : IMenu
    {
        #region
        //这里是一些简单窗口的菜单
        #endregion


        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AtypeAnalysis/AtypeEmployeeAnalysisCondition.gaml", "IndustryTrade"));

            // The menu parameters are not used, so the condition dialog's PageParams is the only
            // input the report page gets.
            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AtypeAnalysis/AtypeEmployeeAnalysis.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
