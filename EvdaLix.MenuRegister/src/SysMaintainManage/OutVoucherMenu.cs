/*
 * Menu command that opens the voucher export page in a modal window. The page lies under the
 * BusinessManage folder of a fixed prefix.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 凭证导出菜单。
    /// </summary>
    public class OutVoucherMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {

            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/OutVoucher.gaml", "IndustryTrade"));
        }

        #endregion
    }
}
