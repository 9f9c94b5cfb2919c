/*
 * Menu command that opens the My QR Code page in a modal window. The path is built from a fixed
 * prefix and the SystemInfo folder.
 */
namespace EvdaLix.MenuRegister {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 我的二维码菜单。
    /// </summary>
    public class MyQRCodeMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            PageManager.ShowModal(string.Format("{0}/SystemInfo/MyQRCode.gaml", "IndustryTrade"));
        }
        #endregion
    }
}
