/*
 * Menu command that locks the software by showing the lock page in a modal window. It does so only
 * while the shared lock flag is unset.
 */
namespace EvdaLix.MenuRegister {
    using ClientCommonLibrary.Common;
    using Galbenia.Windows.Controls;

    /// <summary>
    /// 锁定软件菜单。
    /// </summary>
    public class LockSoftWareMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            if (!SysDef.SoftWareHasLock) {
                PageManager.ShowModal(string.Format("{0}/SystemInfo/LockSoftWare.gaml", "IndustryTrade"));
                // The flag is set right after the modal call, so any later load does nothing while
                // it stays true. This class never clears it.
                SysDef.SoftWareHasLock = true;
            }
        }
        #endregion
    }
}
