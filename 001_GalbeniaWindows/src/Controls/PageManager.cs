using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Galbenia.Windows.Controls
{
	public static class PageManager
	{
		/// <summary>
		/// 桌面页面所在的程序集，按路径加载页面时缺省在其中找
		/// </summary>
		public static Assembly DefaultAssembly { get; set; }

		/// <summary>
		/// 当前的整页窗体（登录或桌面）
		/// </summary>
		public static Form CurrentForm { get; private set; }

		/// <summary>
		/// 整页显示窗体：它成为应用程序的根
		/// </summary>
		public static void Navigate(Form form)
		{
			CurrentForm = form;

			System.Windows.Application.Current.RootVisual = form;

			form.RaiseLoaded();
		}
	}

	/// <summary>
	/// 多文档面板，其中每个窗体记着打开它的动作名
	/// </summary>
	public class MDIPanel : Panel
	{
		public static readonly DependencyProperty FormActionNameProperty = DependencyProperty.RegisterAttached("FormActionName", typeof(string), typeof(MDIPanel), null);

		public static string GetFormActionName(Form form)
		{
			return (string)form.GetValue(FormActionNameProperty);
		}

		public static void SetFormActionName(Form form, string actionName)
		{
			form.SetValue(FormActionNameProperty, actionName);
		}
	}
}
