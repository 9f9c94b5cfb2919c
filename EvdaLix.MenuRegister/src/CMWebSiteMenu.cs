/*
 * Menu command that sends the browser helper to the product web site each time the menu entry is
 * loaded. It does not open a page inside the client.
 */
namespace EvdaLix.MenuRegister {
    using ClientCommonLibrary.Common;
    using Carpa.Common;

    /// <summary>
    /// 网站菜单。
    /// </summary>
    public class CMWebSiteMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            BrowserUtils.Navigate("http://www.product-site.example", "", "");
        }
        #endregion
    }
}
