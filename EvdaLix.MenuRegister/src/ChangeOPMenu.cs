/*
 * Menu command that switches the current operator by opening the change-operator page in a modal
 * window. If other windows are open, the user is first asked whether to close them all.
 */
namespace EvdaLix.MenuRegister {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 更换操作员菜单。
    /// </summary>
    public class ChangeOPMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            // OpenWinCount is subtracted so that windows the caller already counts are not treated
            // as other windows. For example, 3 MDI pages with OpenWinCount 1 leaves 2, so the user
            // is asked first.
            if (PageManager.MDIPageCount - parameters.OpenWinCount > 0) {
                MessageCommonBox.ConfirmYesNo("当前打开了其他窗口，是否全部关闭？",
                    delegate(bool isYes) {
                        if (isYes) {
                            // The page is shown only from the close-all callback, after the pages
                            // have closed. Answering no leaves every window open and shows
                            // nothing.
                            CommonFunc.CloseAllPage(
                                    delegate() {
                                        PageManager.ShowModal(string.Format("{0}/SystemInfo/ChangeOP.gaml", "IndustryTrade"));
                                    }
                                );
                        }
                    });
            }
            else {
                // With no other windows open, the page opens at once without a prompt.
                PageManager.ShowModal(string.Format("{0}/SystemInfo/ChangeOP.gaml", "IndustryTrade"));
            }
        }
        #endregion
    }
}
