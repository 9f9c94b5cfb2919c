/*
 * Declares contracts for actions: plain executable actions, named actions that carry an execute
 * parameter, page actions tied to a form, self-registering plugins, executors that run an action
 * by name, and a factory that builds plugin objects by action name.
 */
using System;
using Galbenia.Windows.Common;

namespace Galbenia.Windows.Framework
{
	public interface IAction
	{
		void Execute();
	}

	public interface IActionEx : IAction
	{
		string ActionName { get; set; }

		ActionExecuteParam ExecuteParam { get; set; }
	}

	public interface IPageAction : IActionEx
	{
		Galbenia.Windows.Controls.Form Form { get; }
	}

	/// <summary>
	/// 插件程序集中名为“程序集名.Plugin”的类，下载后调用 Register
	/// </summary>
	public interface IPlugin
	{
		void Register();
	}

	public interface IActionExecutor
	{
		void ExecuteAction(string actionName, ActionExecuteParam executeParam);
	}

	/// <summary>
	/// 按动作名创建插件中的对象，必要时同步下载插件
	/// </summary>
	public interface IGetPluginObject
	{
		object GetPluginObject(string actionName, params object[] args);
	}

}
