/*
 * Menu command that re-registers the product. It picks one of two paths from a global version
 * flag: online verification, which only an administrator may start, or the dongle registration
 * helper.
 */
namespace EvdaLix.MenuRegister {
    using CommonClient.Dog;
    using Galbenia.Windows.Common;
    using ClientCommonLibrary.Common;
    using CommonClient.OnlineVerify;

    /// <summary>
    /// 重新注册菜单。
	/// 点击登录界面的加密狗信息中的重新注册按钮触发的菜单命令对象
    /// </summary>
    public class ReRegisterMenu : IMenu {
        #region IMenu 成员

        /// <summary>
        /// 载入菜单。
        /// </summary>
        /// <param name="parameters">菜单参数。</param>
        public void LoadMenu(MenuParameters parameters) {
            if (VersionSystem.OnlineVerify) {
                // On the online path, a non-administrator only gets a message box and no
                // registration runs.
                if (!GlobalStaticParams.CurrOperatorIsAdmin) {
                    MessageBox.Show("只有会计主管能使用此功能。");
                }
                else {
                    OnlineRegAction action = new OnlineRegAction();
                    action.ExecuteModal();
                }
            }
            else {
                // Without online verification, registration goes through the dongle helper
                // instead, and no operator check is made.
                DogRegister register = new DogRegister();
                register.AgainRegister();
            }
        }
        #endregion
    }
}
