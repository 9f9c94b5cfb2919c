using System;
using System.Collections.Generic;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Common
{
	/// <summary>
	/// 插件菜单项目接口
	/// </summary>
	public interface IPlugInMenuClass
	{
		/// <summary>
		/// 获取插件名称
		/// </summary>
		/// <returns></returns>
		String GetPlugInCaption();

		/// <summary>
		/// 获取开发者
		/// </summary>
		/// <returns></returns>
		String GetPlugInDeveloper();

		/// <summary>
		/// 获取脚本文件路径
		/// </summary>
		/// <returns></returns>
		String GetSqlFilePath();

		/// <summary>
		/// 获取所有的子菜单名称和可用版本
		/// </summary>
		/// <returns></returns>
		IList<TMenuRegType> GetAllRegMenus(int nPubVersion2);

		/// <summary>
		/// 注册 BillType、PlugInMenu
		/// </summary>
		/// <returns></returns>
		string AfterRegisterPlugIn();

		/// <summary>
		/// 删除插件菜单id
		/// </summary>
		/// <param name="dbHelper"></param>
		/// <returns></returns>
		string AfterDeletePlugIn(DbHelper dbHelper);

		/// <summary>
		/// 检查加密锁信息
		/// </summary>
		/// <param name="PubRegKeyNo"></param>
		/// <param name="TrailBillCount"></param>
		/// <param name="PlugInCheckTrialEnded"></param>
		/// <param name="APlugInOnlineReg"></param>
		/// <returns></returns>
		bool NeedCheckKeyNo(ref string PubRegKeyNo, ref int TrailBillCount, ref bool PlugInCheckTrialEnded, ref bool APlugInOnlineReg);

		/// <summary>
		/// 获取文件版本号
		/// </summary>
		String GetFileVersion();
	}

}
