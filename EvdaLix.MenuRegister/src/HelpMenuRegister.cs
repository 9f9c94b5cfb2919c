/*
 * Registers the help and system menu captions, eighteen in all, by calling MenuFunc.RegistorMenu
 * once for each caption with its menu class type. The method runs the calls in order, keeps no
 * state, and the class has no other members.
 */
using CommonClient.Common;

namespace EvdaLix.MenuRegister
{
    public static class HelpMenuRegister
    {
        /// <summary>
        /// Calling this method again repeats all eighteen calls with the same caption and type
        /// pairs.
        /// </summary>
        public static void Register()
        {
            MenuFunc.RegistorMenu("在线帮助", typeof(HelpMenu));
            MenuFunc.RegistorMenu("重新注册", typeof(ReRegisterMenu));
            MenuFunc.RegistorMenu("服务支持", typeof(RegServerInfoMenu));
            MenuFunc.RegistorMenu("设置锁屏密码", typeof(LockScreenConfigMenu));
            MenuFunc.RegistorMenu("锁定软件", typeof(LockSoftWareMenu));
            // The 《》 marks are part of the caption string itself and are passed exactly as
            // written.
            MenuFunc.RegistorMenu("《管家婆》版本信息", typeof(AboutMenu));
            MenuFunc.RegistorMenu("启用OA设置", typeof(SetOAMenu));
            MenuFunc.RegistorMenu("财务报表连接设置", typeof(DalteLinAutoLogonConfigMenu));
            // These five types are written with a MenuRegister. prefix while the others use bare
            // names. Both forms are type references resolved by normal C# name lookup from inside
            // this namespace.
            MenuFunc.RegistorMenu("官网地址", typeof(MenuRegister.CMWebSiteMenu));
            MenuFunc.RegistorMenu("打开账套", typeof(MenuRegister.LogOnMenu));
            MenuFunc.RegistorMenu("更换操作员", typeof(MenuRegister.ChangeOPMenu));
            MenuFunc.RegistorMenu("同步基本信息", typeof(MenuRegister.RefreshBaseInfoMenu));
            MenuFunc.RegistorMenu("我的二维码", typeof(MenuRegister.MyQRCodeMenu));
            MenuFunc.RegistorMenu("性能检测报告", typeof(MenuRegister.PerformanceViewMenu));
            MenuFunc.RegistorMenu("意见反馈设置", typeof(FeedbackSettingMenu));
            // The plug-in entries are registered the same way even though two of their types,
            // PlugInUserPower and PlugInOnlineRegInfo, do not end in Menu.
            MenuFunc.RegistorMenu("应用安装", typeof(RegisterPlugInMenu));
            MenuFunc.RegistorMenu("权限设置", typeof(PlugInUserPower));
            MenuFunc.RegistorMenu("注册信息", typeof(PlugInOnlineRegInfo));
        }
    }
}
