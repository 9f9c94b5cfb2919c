/*
 * Menu command that opens the voucher import page in a modal window. The page lies under the
 * BusinessManage folder of a fixed prefix.
 */
namespace EvdaLix.MenuRegister.SysMaintainManage {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 凭证导入菜单。
    /// </summary>
    public class InOutVoucherMenu : IMenu {

        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/InOutVoucher.gaml", "IndustryTrade"));
        }

        #endregion
    }
}
