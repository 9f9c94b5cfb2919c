using System;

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

	/// <summary>
	/// 执行动作时传给动作的参数；动作创建出窗体后引发 ExecuteEvent，sender 是窗体
	/// </summary>
	public class ActionExecuteParam
	{
		public event EventHandler ExecuteEvent;

		public void RaiseExecuteEvent(object sender)
		{
			if (ExecuteEvent != null) ExecuteEvent(sender, EventArgs.Empty);
		}
	}

	public class PageActionExecuteParam : ActionExecuteParam
	{
		public object Value { get; set; }

		public Carpa.Collections.IHashObject FormParams { get; set; }

		public Carpa.Collections.IHashObject PageParams { get; set; }
	}

	/// <summary>
	/// 按名称执行配置中的动作，由启动程序（BootLoaderApplication）设置执行者
	/// </summary>
	public static class ActionManager
	{
		public static IActionExecutor ActionExecutor { get; set; }

		public static void ExecuteAction(string actionName)
		{
			ExecuteAction(actionName, null);
		}

		public static void ExecuteAction(string actionName, ActionExecuteParam executeParam)
		{
			if (ActionExecutor == null) throw new InvalidOperationException("插件还未初始化");

			ActionExecutor.ExecuteAction(actionName, executeParam);
		}
	}
}
