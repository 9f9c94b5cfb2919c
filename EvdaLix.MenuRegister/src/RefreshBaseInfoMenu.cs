/*
 * Menu command that asks the server, through the base-info service proxy, to refresh basic data.
 * When the proxy calls back, the local base-info cache is cleared and the user is told.
 */
namespace EvdaLix.MenuRegister {
    using CommonServer.BaseTypeInfo.Proxy;
    using Galbenia.Windows.Common;
    using ClientCommonLibrary.Common;
    using Carpa.Net;

    /// <summary>
    /// 刷新基本资料菜单。
    /// </summary>
    public class RefreshBaseInfoMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            BaseIntfServiceProxy proxy = new BaseIntfServiceProxy();
            proxy.RefreshBasinfo(delegate {
                // The cache is cleared only inside the callback, so the client keeps its cached
                // data until the server call has reported back.
                XWClientBaseInfoCache.ClearCache();
                MessageBox.Show("同步基本信息成功。");
            });
        }
        #endregion
    }
}
