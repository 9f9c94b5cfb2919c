/*
 * Menu command that switches to another account set by opening the change-account page. Before the
 * switch it offers to close any windows beyond the ones the caller counts. Both paths build the
 * same parameter table, holding the caller's power-detail string and a ReOpen flag.
 */
namespace EvdaLix.MenuRegister {
    using ClientCommonLibrary.Common;
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Common;

    /// <summary>
    /// 更换账套菜单。
    /// </summary>
    public class LogOnMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            // This is the same rule as for changing operator: MDI pages minus OpenWinCount. For
            // example, 4 pages with OpenWinCount 1 gives 3, so the user is asked first. Answering
            // no leaves everything open and shows nothing.
            if (PageManager.MDIPageCount - parameters.OpenWinCount > 0) {
                MessageCommonBox.ConfirmYesNo("当前打开了其他窗口，是否全部关闭？",
                    delegate(bool isYes) {
                        if (isYes) {
                            CommonFunc.CloseAllPage(
                                   delegate() {
                                       // 显示切换账套窗口
                                       IHashObject pageParams = new HashObject();
                                       // The operator's rights string from LoadParams is forwarded
                                       // under powerdetail for the account page to read.
                                       pageParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
                                       // ReOpen is set to true on both paths, so the page receives
                                       // the same parameters whether or not windows were closed
                                       // first.
                                       pageParams["ReOpen"] = true;
                                       AppUtils.ShowPage("MainFace.ChangeAccount", pageParams);
                                   }
                               );
                        }
                    });
            }
            else {
                IHashObject pageParams = new HashObject();
                pageParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
                pageParams["ReOpen"] = true;
                AppUtils.ShowPage("MainFace.ChangeAccount", pageParams);
            }
        }
        #endregion
    }
}
