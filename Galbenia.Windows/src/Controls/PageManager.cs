/*
 * Keeps the static, process-wide record of what is on screen: one main form set as the
 * application's root visual, an ordered list of MDI pages with one active page, and a stack of
 * modal dialogs. Path-based methods resolve a gaml path to an action type through CreateAction,
 * which can apply page parameters, and then show the action's form. Every showing method sets
 * IsShown before it calls RaiseLoaded. ReplacePage puts a new form into the old form's slot, and
 * RemovePage drops a form from both lists and chooses a new active page.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Framework;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 显示页面：整页（登录、桌面）、多文档页面和模式对话框。页面按 gaml 路径打开：
	/// 路径的第一段若是 RegisterPathMap 注册的名称则在其程序集中找，否则在 DefaultAssembly 中找；
	/// “A/B/Name.gaml”对应该程序集中命名空间以 .A.B 结尾的 NameAction（不分大小写）
	/// </summary>
	public static class PageManager
	{
		/// <summary>
		/// The keys are the first segments of gaml paths, compared without regard to case;
		/// registering a name again replaces the assembly.
		/// </summary>
		private static readonly Dictionary<string, Assembly> pathMaps = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// The order in which pages were opened; RemovePage uses the last entry as the fallback
		/// active page.
		/// </summary>
		private static readonly List<Form> mdiForms = new List<Form>();

		/// <summary>
		/// Used as a stack: ShowModal appends, so the last entry is the topmost dialog.
		/// </summary>
		private static readonly List<Form> modalForms = new List<Form>();

		/// <summary>
		/// 桌面页面所在的程序集，按路径打开页面时缺省在其中找
		/// </summary>
		public static Assembly DefaultAssembly { get; set; }

		/// <summary>
		/// 整页显示的窗体（登录或桌面）
		/// </summary>
		public static Form MainForm { get; private set; }

		/// <summary>
		/// 打开着的多文档页面（一份副本：关闭其中的页面不影响遍历）
		/// </summary>
		public static Form[] MDIForms
		{
			get { return mdiForms.ToArray(); }
		}

		public static int MDIPageCount
		{
			get { return mdiForms.Count; }
		}

		/// <summary>
		/// 打开着的模式对话框，最上面的在最后
		/// </summary>
		public static IList<Form> ModalForms
		{
			// This is a read-only view over the live list, so it reflects later openings and
			// closings.
			get { return modalForms.AsReadOnly(); }
		}

		public static Form ActiveMDIForm { get; private set; }

		public static void RegisterPathMap(string name, Assembly assembly)
		{
			pathMaps[name] = assembly;
		}

		/// <summary>
		/// 整页显示窗体：它成为应用程序的根
		/// </summary>
		public static void Navigate(Form form)
		{
			// The outgoing main form is marked hidden before the new one takes its place.
			if (MainForm != null) MainForm.IsShown = false;

			MainForm = form;

			form.IsShown = true;

			System.Windows.Application.Current.RootVisual = form;

			form.RaiseLoaded();
		}

		/// <summary>
		/// 按 gaml 路径创建动作，整页显示其窗体
		/// </summary>
		public static Form Navigate(string path, IHashObject pageParams)
		{
			Form form = CreateAction(path, pageParams).Form;

			Navigate(form);

			return form;
		}

		public static void AddPage(Form form)
		{
			// Adding a page twice leaves one entry, but the page still becomes active and raises
			// Loaded again.
			if (mdiForms.Contains(form) == false) mdiForms.Add(form);

			form.IsShown = true;

			ActiveMDIForm = form;

			form.RaiseLoaded();
		}

		public static void ActivateMDIForm(Form form)
		{
			// A form that is not in the MDI list is ignored, and the active page stays the same.
			if (mdiForms.Contains(form)) ActiveMDIForm = form;
		}

		public static void ShowModal(Form form)
		{
			// CurrentForm is read before this form is pushed, so a dialog's parent is the dialog
			// that was topmost before it.
			form.ParentForm = CurrentForm;

			form.IsModal = true;

			form.IsShown = true;

			modalForms.Add(form);

			form.RaiseLoaded();
		}

		/// <summary>
		/// 最上面的对话框，没有时是当前的多文档页面或主页面
		/// </summary>
		private static Form CurrentForm
		{
			// With two dialogs open this is the second one; with none, it is the active MDI page;
			// with no active page, it is MainForm, which can be null.
			get { return modalForms.Count > 0 ? modalForms[modalForms.Count - 1] : ActiveMDIForm ?? MainForm; }
		}

		/// <summary>
		/// 非模式对话框：显示出来，不进模式对话框的列表
		/// </summary>
		public static void ShowModaless(Form form)
		{
			// A modeless form is not in either list, so RemovePage and ReplacePage find no slot
			// for it.
			form.ParentForm = CurrentForm;

			form.IsShown = true;

			form.RaiseLoaded();
		}

		/// <summary>
		/// newForm 代替 oldForm：在同一多文档位置、同一层对话框或作为主页面显示
		/// </summary>
		internal static void ReplacePage(Form oldForm, Form newForm)
		{
			// Both indices are taken before anything changes, because the slot assignments below
			// depend on where the old form was.
			int mdi = mdiForms.IndexOf(oldForm), modal = modalForms.IndexOf(oldForm);

			oldForm.IsShown = false;

			if (MainForm == oldForm)
			{
				// Navigate sets the new main form itself, and the MDI and modal lists are left
				// alone.
				Navigate(newForm);

				return;
			}

			newForm.ParentForm = oldForm.ParentForm;

			newForm.IsModal = oldForm.IsModal;

			newForm.IsShown = true;

			// The modal slot is checked before the MDI slot. An old form that is in neither list
			// and is not modal makes the new form a new MDI page; if it is modal, the new form is
			// shown but not tracked.
			if (modal >= 0) modalForms[modal] = newForm;
			else if (mdi >= 0) mdiForms[mdi] = newForm;
			else if (oldForm.IsModal == false) mdiForms.Add(newForm);

			// && binds tighter than ||, so the new form becomes active if the old one was active
			// or if the new one was just appended as an MDI page.
			if (ActiveMDIForm == oldForm || modal < 0 && mdi < 0 && oldForm.IsModal == false) ActiveMDIForm = newForm;

			newForm.RaiseLoaded();
		}

		internal static void RemovePage(Form form)
		{
			mdiForms.Remove(form);

			modalForms.Remove(form);

			// The active page falls back to the most recently added remaining MDI page, or to null
			// when none are left.
			if (ActiveMDIForm == form) ActiveMDIForm = mdiForms.Count > 0 ? mdiForms[mdiForms.Count - 1] : null;
		}

		/// <summary>
		/// 按 gaml 路径创建动作，作为多文档页面显示其窗体
		/// </summary>
		public static Form ShowPage(string path, IHashObject pageParams)
		{
			Form form = CreateAction(path, pageParams).Form;

			form.Show();

			return form;
		}

		public static Form ShowPage(string path)
		{
			return ShowPage(path, null);
		}

		public static Form ShowModal(string path, IHashObject pageParams)
		{
			Form form = CreateAction(path, pageParams).Form;

			form.ShowModal();

			return form;
		}

		public static Form ShowModal(string path)
		{
			return ShowModal(path, null);
		}

		internal static IPageAction CreateAction(string path, IHashObject pageParams)
		{
			Assembly assembly = DefaultAssembly;

			// Backslashes become slashes and leading slashes are dropped, so "\\Sales\\Order.gaml"
			// becomes "Sales/Order.gaml".
			string relative = path.Replace('\\', '/').TrimStart('/');

			int index = relative.IndexOf('/');

			Assembly mapped;

			// index > 0 means there is a first segment to look up; a path with one segment, or one
			// whose segment is not registered, stays in DefaultAssembly with the full relative
			// path.
			if (index > 0 && pathMaps.TryGetValue(relative.Substring(0, index), out mapped))
			{
				assembly = mapped;

				relative = relative.Substring(index + 1);
			}

			if (assembly == null) throw new InvalidOperationException(string.Format("页面“{0}”不在已注册的程序集中", path));

			// The extension is dropped and slashes become dots, so "A/B/Name.gaml" gives
			// "A.B.Name", which is matched against full type names ending in ".A.B.NameAction".
			string name = System.IO.Path.ChangeExtension(relative, null).Replace('/', '.');

			// The first matching non-abstract IPageAction in GetTypes order wins, and the match
			// ignores case.
			foreach (Type type in assembly.GetTypes())
			{
				if (type.FullName.EndsWith("." + name + "Action", StringComparison.OrdinalIgnoreCase) && typeof(IPageAction).IsAssignableFrom(type) && type.IsAbstract == false)
				{
					// The action type needs a public parameterless constructor.
					IPageAction action = (IPageAction)Activator.CreateInstance(type);

					// Reading action.Form creates the form here, and the parameters are stored on
					// it before anything shows it.
					if (pageParams != null) action.Form.PageParams = pageParams;

					return action;
				}
			}

			throw new InvalidOperationException(string.Format("程序集“{0}”中没有页面“{1}”的动作", assembly.GetName().Name, path));
		}
	}

	/// <summary>
	/// 多文档面板（视图中的控件），其中每个窗体记着打开它的动作名
	/// </summary>
	public class MDIPanel : Control
	{
		/// <summary>
		/// 切换到另一页之前（可取消）
		/// </summary>
		public event EventHandler<System.ComponentModel.CancelEventArgs> PageSelecting;

		/// <summary>
		/// 用户选了多文档页面 form：PageSelecting 没有取消时切换到它
		/// </summary>
		public void SelectPage(Form form)
		{
			// A new CancelEventArgs starts with Cancel false, so the switch happens when there are
			// no handlers.
			System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();

			if (PageSelecting != null) PageSelecting(this, e);

			if (e.Cancel == false) PageManager.ActivateMDIForm(form);
		}

		/// <summary>
		/// An attached string on each form holds the name of the action that opened it; it is null
		/// when never set.
		/// </summary>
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
