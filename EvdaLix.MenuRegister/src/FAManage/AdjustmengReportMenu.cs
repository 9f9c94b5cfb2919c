/*
 * Opens the adjustment report in two steps. A modal query form under the fixed "IndustryTrade"
 * folder collects the conditions, and its Ok event opens the report page with the form's
 * PageParams.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace EvdaLix.MenuRegister.FAManage
{
    public class AdjustmengReportMenu : IMenu
    {
        public void LoadMenu(MenuParameters parameters)
        {
            // An empty parameter object; no keys are preset before the query form opens.
            IHashObject Params = new HashObject();
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/BusinessManage/AdjustmentReportQuery.gaml", "IndustryTrade"), Params);
            form.Ok += (sender, e) =>
            {
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/AdjustmentReport.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
