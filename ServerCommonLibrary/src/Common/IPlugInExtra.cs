using System;

namespace ServerCommonLibrary.Common
{
	/// <summary>
	/// Optional plug-in hooks called around install and uninstall.
	/// </summary>
	public interface IPlugInExtra
	{
		/// <summary>
		/// 获取插件正式安装之前的提示信息
		/// </summary>
		/// <returns></returns>
		String GetInstallPromptString(ref bool canInstall);

		/// <summary>
		/// 获取插件正式卸载之前的提示信息
		/// </summary>
		/// <returns></returns>
		String GetUninstallPromptString();


		/// <summary>
		/// 需要刷新主页面，菜单
		/// </summary>
		/// <returns></returns>
		bool GetNeedRefreshPage();
	}
}
