/*
 * Seeds a HashObject with starting values, opens the SubjectGatherCond dialog modally with it, and
 * when that dialog fires Ok opens the SubjectGather report with the dialog's PageParams.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;

namespace EvdaLix.MenuRegister.FAManage
{
    public class SubjectGatherMenu : IMenu
    {
        #region
        //这里是一些简单窗口的菜单
        #endregion


        public void LoadMenu(MenuParameters parameters)
        {
            IHashObject pageParams = new HashObject();
            // LimitType is stored as the string "1", while Period is stored as the integer -1.
            pageParams["LimitType"] = "1";
            pageParams["Period"] = -1;
            Form form = PageManager.ShowModal(string.Format("{0}/FAManage/Report/SubjectGatherCond.gaml", "IndustryTrade"), pageParams);

            form.Ok += delegate(object sender, System.ComponentModel.CancelEventArgs e)
            {
                // The report receives form.PageParams as read at Ok time, not the local pageParams
                // object.
                PageManager.ShowPage(string.Format("{0}/FAManage/Report/SubjectGather.gaml", "IndustryTrade"), form.PageParams);
            };
        }
    }
}
