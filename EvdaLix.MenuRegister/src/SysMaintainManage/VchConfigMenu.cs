/*
 * Menu command that opens the bill grid configuration page in a modal window. When a bill form is
 * open, the user is first asked to close all bill pages. Other open windows are not checked.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;
    using Carpa.Collections;

    /// <summary>
    /// 单据配置。
    /// </summary>
    public class VchConfigMenu : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            // Only bill windows count here, unlike the menus that compare MDIPageCount with
            // OpenWinCount. Answering no leaves the bill pages open and shows nothing.
            if (CommonFunc.HasBillFormOpen()) {
                MessageCommonBox.ConfirmYesNo("当前打开了单据窗口，是否全部关闭？", delegate(bool isYes) {
                    if (isYes) {
                        // The parameter table is built inside the callback, so the page opens only
                        // after the bill pages have closed.
                        CommonFunc.CloseAllBillPage(delegate() {
                            IHashObject pageParams = new HashObject();
                            pageParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
                            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/VchGridConfig.gaml", "IndustryTrade"), pageParams);
                        });
                    }
                });
            }
            else {
                // With no bill form open, the page opens at once with the same powerdetail
                // parameter.
                IHashObject pageParams = new HashObject();
                pageParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
                PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/VchGridConfig.gaml", "IndustryTrade"), pageParams);
            }
        }

        #endregion
    }
}
