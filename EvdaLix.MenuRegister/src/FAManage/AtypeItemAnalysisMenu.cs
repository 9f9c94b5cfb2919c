/*
 * Shows the item analysis condition dialog with ShowModal, and its Ok event opens the
 * AtypeItemAnalysis page, passing along the dialog's PageParams.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class AtypeItemAnalysisMenu : IMenu
    {
        #region
        //这里是一些简单窗口的菜单
        #endregion


        public void LoadMenu(MenuParameters parameters)
        {
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/AtypeAnalysis/AtypeItemAnalysisCondition.gaml", "IndustryTrade"));

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // Both paths sit under IndustryTrade/FAManage/Report/AtypeAnalysis, with the
                // condition page named by a Condition suffix.
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AtypeAnalysis/AtypeItemAnalysis.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
