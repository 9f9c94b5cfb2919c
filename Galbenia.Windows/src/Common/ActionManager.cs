/*
 * Sends named actions to the single IActionExecutor held in ActionManager, passing an optional
 * parameter object. Through that object's ExecuteEvent, the executor reports the window it
 * created. PageActionExecuteParam adds page and form parameters.
 */
using System;
using Galbenia.Windows.Framework;

namespace Galbenia.Windows.Common
{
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

		private Carpa.Collections.IHashObject pageParams;

		/// <summary>
		/// 没有单独设置时是 Value（打开页面的调用方把页面参数放在 Value 中）
		/// </summary>
		public Carpa.Collections.IHashObject PageParams
		{
			// A PageParams that has been set wins. Otherwise Value is used, but only when it is an
			// IHashObject; any other Value gives null.
			get { return pageParams ?? Value as Carpa.Collections.IHashObject; }
			set { pageParams = value; }
		}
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
			// Calling before the executor is set throws, so startup must assign ActionExecutor
			// first.
			if (ActionExecutor == null) throw new InvalidOperationException("插件还未初始化");

			ActionExecutor.ExecuteAction(actionName, executeParam);
		}
	}
}
