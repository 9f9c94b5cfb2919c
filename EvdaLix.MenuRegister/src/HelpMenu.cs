namespace EvdaLix.MenuRegister {
    using ClientCommonLibrary.Common;

    /// <summary>
    /// 帮助手册菜单。
    /// </summary>
    public class HelpMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            // Calls the help entry with an empty topic and false as the second argument.
            AppUtils.ExecHelp("", false);
        }
        #endregion
    }
}
