/*
 * Menu command that starts the year-end carry-forward. It runs the key-level check first, offers
 * to close other windows, then checks that opening-balance settlement is done before it opens the
 * year-close page in a modal window.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Common;
    using CommonClient.Common;

    /// <summary>
    /// 年结转菜单。
    /// </summary>
    public class YearCloseMenu : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            UIUtils.CheckError(SysDef.PassLevel == 0, "你的安全钥匙是普通级别，不能进入该功能模块。");

            // 检查账套是否期初结账
            if (PageManager.MDIPageCount > 1) {
                MessageCommonBox.ConfirmYesNo("当前打开了其他窗口，是否全部关闭？", delegate(bool isYes) {
                    if (isYes) {
                        CommonFunc.CloseAllPage(delegate() {
                            // The settlement check runs only after the pages have closed, so it
                            // sees the account state at that moment. A false result from
                            // CheckIniOver passes true to CheckError, together with the message.
                            MenuCheckAction action = new MenuCheckAction();
                            UIUtils.CheckError(!action.CheckIniOver(), "账套还未期初结账，不能做年结存。可能其他客户端已经做了年结存。");

                            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/YearClose.gaml", "IndustryTrade"));
                        });
                    }
                });
            }
            else {
                // Without the prompt, the same settlement check runs before the page opens.
                MenuCheckAction action = new MenuCheckAction();
                UIUtils.CheckError(!action.CheckIniOver(), "账套还未期初结账，不能做年结存。可能其他客户端已经做了年结存。");

                PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/YearClose.gaml", "IndustryTrade"));
            }
        }

        #endregion
    }
}
