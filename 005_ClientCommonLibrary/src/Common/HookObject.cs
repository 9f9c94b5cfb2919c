using System;
using System.Collections.Generic;
using System.Reflection;
using Grasp.IndustryTrade.Controls.CMControls;

namespace ClientCommonLibrary.Common
{
	/// <summary>
	/// 插件单据挂接: the bill hooks that plug-ins register per vchtype (GlobalStaticParams.IniAllBillHook,
	/// rows vchtype/typename). A hook is an object of the named type, made once and kept until
	/// ClearBillHook; each HookBill* call runs the method of that name on every hook of the bill's
	/// vchtype that has one.
	/// </summary>
	public static class HookObject
	{
		private static Dictionary<string, object> billHooks = new Dictionary<string, object>();

		public static void ClearBillHook()
		{
			billHooks.Clear();
		}

		private static List<object> GetBillHooks(int vchtype)
		{
			List<object> hooks = new List<object>();
			foreach (string typeName in GlobalStaticParams.GetBillHookTypeName(vchtype))
			{
				object hook;
				if (!billHooks.TryGetValue(typeName, out hook))
				{
					Type type = Type.GetType(typeName);
					hook = type == null ? null : Activator.CreateInstance(type);
					billHooks[typeName] = hook;
				}
				if (hook != null)
					hooks.Add(hook);
			}
			return hooks;
		}

		/// <summary>
		/// 菜单挂接: the hook object registered for the menu (GlobalStaticParams.IniAllMenuHook), or null.
		/// </summary>
		public static IMenuHook GetMenuHookObject(string menuName)
		{
			string typeName = GlobalStaticParams.GetMenuHookTypeName(menuName);
			Type type = string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName);
			return type == null ? null : Activator.CreateInstance(type) as IMenuHook;
		}

		/// <summary>
		/// 插件单据管理: the bill manager a plug-in registers for its vchtype (GlobalStaticParams.IniAllBillManage),
		/// made for the bill, or null.
		/// </summary>
		public static IBillManage GetPluginBillManage(int vchtype, int vchcode)
		{
			string typeName = GlobalStaticParams.GetPluginBillManageTypeName(vchtype);
			Type type = string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName);
			return type == null ? null : Activator.CreateInstance(type, vchtype, vchcode) as IBillManage;
		}

		/// <summary>
		/// 公式接管: true when a hook of the bill takes over the formula of the column.
		/// </summary>
		public static bool HookBillFormulaTakeOverControl(int vchtype, int billType, CMXWGrid grid, string columnName)
		{
			foreach (object hook in GetBillHooks(vchtype))
			{
				MethodInfo method = hook.GetType().GetMethod("HookBillFormulaTakeOverControl");
				if (method != null && (bool)method.Invoke(hook, new object[] { billType, grid, columnName }))
					return true;
			}
			return false;
		}
	}
}
