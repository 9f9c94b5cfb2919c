/*
 * The page root Form, the attributes and interfaces its setup uses, and two small static settings
 * holders. A Form stacks a title panel over a body panel and keeps its field data in a
 * DataController. On its first template application it fills [Control] fields by reflection, runs
 * InitializeAction, raises Loading and lets its action open the page. Showing, activating and
 * closing go through PageManager. Ok, Cancel and Closing can veto a close; otherwise Closed fires
 * and the action is disposed. Properties written as ${name} are recorded and later set from server
 * variables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Common;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 由动作决定窗体能否打开（如单据正被他人使用）
	/// </summary>
	public interface ICheckFormCanOpen
	{
		/// <summary>
		/// 用打开窗体的参数判断是否需要检查
		/// </summary>
		bool NeedCheckFormCanOpen(IHashObject pageParams);

		/// <summary>
		/// This is called only after NeedCheckFormCanOpen returned true. Returning false makes
		/// Form.CheckFormCanOpen throw AbortException.
		/// </summary>
		bool CheckFormCanOpen();
	}

	/// <summary>
	/// 窗体的字段：窗体显示时取得视图中同名（或 Name 指定名称）的控件
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ControlAttribute : Attribute
	{
		/// <summary>
		/// This leaves Name null, so BindControlFields uses the field's own name as the control
		/// name.
		/// </summary>
		public ControlAttribute()
		{ }

		public ControlAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	/// <summary>
	/// 窗体类上：窗体的动作类
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionAttribute : Attribute
	{
		public ActionAttribute(Type actionType)
		{
			ActionType = actionType;
		}

		public Type ActionType { get; private set; }
	}

	/// <summary>
	/// 窗体第一次显示时由窗体调用：动作打开服务器端页面并初始化
	/// </summary>
	internal interface IFormAction
	{
		void OpenPage();
	}

	/// <summary>
	/// 一个页面（gaml 视图）的根，其中的控件按名称查找。第一次显示时先调用 InitializeAction
	/// 取得控件并挂上动作的事件，引发 Loading，再由动作打开服务器端页面并初始化，最后引发 Loaded
	/// </summary>
	public class Form : UserControl
	{
		/// <summary>
		/// Once set, later template applications skip the whole setup sequence, so binding,
		/// InitializeAction, Loading and OpenPage run once per form.
		/// </summary>
		private bool initialized;

		public Form()
		{
			// This forwards the base Loaded to this class's own Loaded event, which hides the
			// inherited one. Handlers added through a Form-typed reference attach to the new
			// event.
			base.Loaded += delegate { if (Loaded != null) Loaded(this, EventArgs.Empty); };

			ShowCloseButton = true;

			// The root stacks the title panel above the body. Controls is built over the body, so
			// top-level controls sit below the title.
			StackPanel root = new StackPanel();

			StackPanel body = new StackPanel();

			TitlePanel = new HPanel();

			root.Children.Add(TitlePanel);

			root.Children.Add(body);

			Content = root;

			Controls = new ControlCollection(body);

			DataController = new DataController(this);
		}

		/// <summary>
		/// 窗体顶部的标题区
		/// </summary>
		public Block TitlePanel { get; private set; }

		/// <summary>
		/// 窗体的数据：按数据字段读写，写入时同步到绑定该字段的编辑框
		/// </summary>
		public DataController DataController { get; private set; }

		private object dataSource;

		/// <summary>
		/// 窗体的数据源：设置时以其中（IHashObject 的）各字段的值填按 DataField 绑定的编辑框
		/// </summary>
		public object DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;

				// A source that is not an IHashObject is still stored, but Load receives null for
				// it.
				DataController.Load(value as IHashObject);
			}
		}

		/// <summary>
		/// 按数据源重新填各编辑框（放弃用户的改动）
		/// </summary>
		public void Refresh()
		{
			// This reloads from the stored source. As with the DataSource setter, a non-hash
			// source reaches Load as null.
			DataController.Load(dataSource as IHashObject);
		}

		/// <summary>
		/// 按 gaml 路径以新的参数重新打开页面：新页面的窗体代替这个窗体（同一多文档位置或对话框），这个窗体关闭
		/// </summary>
		public Form Refresh(string path, IHashObject pageParams)
		{
			// The replacement is created and swapped in before this form raises Closed and
			// disposes its action. Unlike Close, this raises no Closing event, does not call
			// RemovePage and leaves IsShown unchanged.
			Form form = PageManager.CreateAction(path, pageParams).Form;

			PageManager.ReplacePage(this, form);

			if (Closed != null) Closed(this, EventArgs.Empty);

			if (Action != null) Action.Dispose();

			return form;
		}

		/// <summary>
		/// 窗体中编辑框或表格的值改了之后（sender 是改了的控件）
		/// </summary>
		public event EventHandler Change;

		internal void RaiseChange(object sender)
		{
			// The sender passed on is the changed control, not the form.
			if (Change != null) Change(sender, EventArgs.Empty);
		}

		/// <summary>
		/// 打开窗体的客户端参数：MenuID 是打开它的菜单动作的名称（PageAction.ActionName；不是从菜单打开时为空串）
		/// </summary>
		public FormClientParams ClientParams
		{
			// Each read builds a new object. MenuID is an empty string when there is no action or
			// its ActionName is null.
			get { return new FormClientParams(Action != null ? Action.ActionName ?? string.Empty : string.Empty); }
		}

		/// <summary>
		/// 窗体的脚本（浏览器版页面的脚本；这里不执行，只记着）
		/// </summary>
		public string Script { get; set; }

		/// <summary>
		/// 把视图中名为 name 的右键菜单交给 T 的动作：菜单成为它所属表格的右键菜单（名称“menu_表格名”，
		/// 否则是窗体中第一个还没有右键菜单的表格），用户在表格上按右键时弹出
		/// </summary>
		public T InitPopupMenu<T>(string name) where T : Carpa.Action.ContextMenuAsyncAction, new()
		{
			T action = new T();

			// GetControl throws when the name is missing or is not a PopupMenu. In that case no
			// action is attached or returned.
			action.Attach(this, GetControl<PopupMenu>(name));

			return action;
		}

		/// <summary>
		/// 窗体中按 DataField 绑定的编辑框的值
		/// </summary>
		public IHashObject SaveData()
		{
			return DataController.Save();
		}

		/// <summary>
		/// includeHidden 为 false 时不取不显示的编辑框，includeDisabled 为 false 时不取不可用的
		/// </summary>
		public IHashObject SaveData(bool includeHidden, bool includeDisabled = true)
		{
			return DataController.Save(includeHidden, includeDisabled);
		}

		/// <summary>
		/// 动态加入或移除控件之后，重新收集窗体中按数据字段绑定的控件
		/// </summary>
		public void ResetControls()
		{
			DataController.Reset();
		}

		/// <summary>
		/// 窗体的顶层控件
		/// </summary>
		public ControlCollection Controls { get; private set; }

		/// <summary>
		/// 创建一个控件，由调用方放进窗体
		/// </summary>
		public T CreateControl<T>() where T : UIElement, new()
		{
			return new T();
		}

		/// <summary>
		/// 创建这个窗体的动作
		/// </summary>
		public PageAction Action { get; set; }

		public IHashObject FormParams { get; set; }

		public IHashObject PageParams { get; set; }

		public string Title { get; set; }

		/// <summary>
		/// 是否是当前的页面（整页、最上面的对话框或当前的 MDI 页面）；设为 true 即切换到这个 MDI 页面
		/// </summary>
		public bool IsActive
		{
			get
			{
				// While any modal dialog is open, only the topmost one counts as active. Otherwise
				// the active form is the current MDI page, or the main form when no MDI page is
				// active.
				if (PageManager.ModalForms.Count > 0) return PageManager.ModalForms[PageManager.ModalForms.Count - 1] == this;

				return PageManager.ActiveMDIForm == this || PageManager.MainForm == this && PageManager.ActiveMDIForm == null;
			}
			set
			{
				// Setting false does nothing.
				if (value) PageManager.ActivateMDIForm(this);
			}
		}

		public bool ShowCloseButton { get; set; }

		/// <summary>
		/// 对话框可以拖动（没有绘制，只记着）
		/// </summary>
		public bool AllowMove { get; set; }

		/// <summary>
		/// 不显示窗体的边框（没有绘制，只记着）
		/// </summary>
		public bool HideBorder { get; set; }

		/// <summary>
		/// 以模式对话框显示
		/// </summary>
		public bool IsModal { get; internal set; }

		/// <summary>
		/// 已显示且未关闭
		/// </summary>
		public bool IsShown { get; internal set; }

		public event EventHandler Loading;

		/// <summary>
		/// 窗体中的按键（先于窗体的 KeyDown 处理者）
		/// </summary>
		public event EventHandler<KeyPressEventArgs> KeyPress;

		protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
		{
			KeyPressEventArgs press = new KeyPressEventArgs(e.Key);

			// KeyPress handlers see the key first. Their Handled flag carries over to the
			// underlying key event.
			if (KeyPress != null) KeyPress(this, press);

			if (press.Handled) e.Handled = true;

			// An Enter that no one handled clicks the first matching button. The search is
			// depth-first from the form, and the key counts as handled only when a button was
			// found.
			if (e.Handled == false && e.Key == System.Windows.Input.Key.Enter)
			{
				Button button = FindShortcutButton(this, Shortcut.Enter);

				if (button != null)
				{
					button.DoClick();

					e.Handled = true;
				}
			}
		}

		private static Button FindShortcutButton(DependencyObject element, Shortcut shortcut)
		{
			Button button = element as Button;

			// A matching button that is disabled or hidden is skipped, but its own children are
			// still searched.
			if (button != null && button.Shortcut == shortcut && button.IsEnabled && button.IsVisible) return button;

			int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(element);

			for (int i = 0; i < count; i++)
			{
				button = FindShortcutButton(System.Windows.Media.VisualTreeHelper.GetChild(element, i), shortcut);

				if (button != null) return button;
			}

			return null;
		}

		public event EventHandler<CancelEventArgs> Closing;

		/// <summary>
		/// 窗体显示出来之后
		/// </summary>
		public new event EventHandler Loaded;

		public event EventHandler Closed;

		public event EventHandler<CancelEventArgs> Ok;

		/// <summary>
		/// 用户取消（如点“取消”）；没有被取消时关闭窗体
		/// </summary>
		public event EventHandler<CancelEventArgs> Cancel;

		/// <summary>
		/// This is a hook for subclasses. It runs after [Control] fields are bound and before
		/// Loading, so those fields are already set here.
		/// </summary>
		protected virtual void InitializeAction()
		{ }

		/// <summary>
		/// 按名称取控件；没有或类型不符时抛出异常
		/// </summary>
		public T GetControl<T>(string name) where T : class
		{
			object control = FindControl(name);

			if (control == null) throw new InvalidOperationException(string.Format("窗体“{0}”中没有控件“{1}”", GetType().FullName, name));

			T result = control as T;

			if (result == null) throw new InvalidOperationException(string.Format("窗体“{0}”中的控件“{1}”是“{2}”，不是“{3}”", GetType().FullName, name, control.GetType().FullName, typeof(T).FullName));

			return result;
		}

		/// <summary>
		/// 按名称取控件；没有时抛出异常
		/// </summary>
		public object GetControl(string name)
		{
			// Every found object converts to object, so here only a missing control throws.
			return GetControl<object>(name);
		}

		/// <summary>
		/// 按名称找控件，没有时返回 null
		/// </summary>
		public object FindControl(string name)
		{
			object found = FindName(name);

			// 视图编译器给表格的列起的名称“__卍表格名卍列名”：视图中列可以只写“列名”
			string[] parts = found != null || name == null ? null : name.Split('卍');

			if (parts != null && parts.Length == 3 && parts[0] == "__")
			{
				DataGrid grid = FindName(parts[1]) as DataGrid;

				if (grid == null) return null;

				// Each top-level column and its descendants are compared by Name, and the first
				// match is returned. A missing grid or a column not found gives null.
				foreach (Column band in grid.Columns)
				{
					foreach (Column column in band.SelfAndDescendants())
					{
						if (column.Name == parts[2]) return column;
					}
				}
			}

			return found;
		}

		/// <summary>
		/// 按名称找控件，没有或类型不符时返回 null
		/// </summary>
		public T FindControl<T>(string name) where T : class
		{
			return FindControl(name) as T;
		}

		private string activeControl;

		/// <summary>
		/// 当前控件的名称（如右键菜单要处理的表格）；设置时焦点移到该控件
		/// </summary>
		public string ActiveControl
		{
			get { return activeControl; }
			set
			{
				activeControl = value;

				// The name is stored even when no Control by that name exists. Focus moves only
				// when a Control is found.
				Control control = string.IsNullOrEmpty(value) ? null : FindControl(value) as Control;

				if (control != null) control.Focus();
			}
		}

		/// <summary>
		/// 窗体中有焦点的控件；焦点不在窗体中时为 null
		/// </summary>
		public Control FocusedControl
		{
			get
			{
				Control control = System.Windows.Input.FocusManager.GetFocusedElement() as Control;

				// This walks up logical parents from the focused element. Reaching a
				// non-FrameworkElement or the root without meeting this form gives null, as does
				// focus on a non-Control.
				for (DependencyObject parent = control; parent != null; parent = parent is FrameworkElement ? ((FrameworkElement)parent).Parent : null)
				{
					if (parent == this) return control;
				}

				return null;
			}
		}

		public override void OnApplyTemplate()
		{
			if (initialized) return;

			initialized = true;

			// Fields are bound first so that InitializeAction and Loading handlers can use them. A
			// missing or mistyped control throws here, before any later step runs.
			BindControlFields();

			InitializeAction();

			if (Loading != null) Loading(this, EventArgs.Empty);

			IFormAction action = Action as IFormAction;

			// An action that does not implement IFormAction, or a null Action, skips opening the
			// page.
			if (action != null) action.OpenPage();
		}

		private void BindControlFields()
		{
			// This walks from the concrete type up to, but not including, Form. It reads each
			// level's declared fields, so private [Control] fields of intermediate base forms are
			// bound too.
			for (Type type = GetType(); type != typeof(Form); type = type.BaseType)
			{
				foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
				{
					ControlAttribute attribute = (ControlAttribute)Attribute.GetCustomAttribute(field, typeof(ControlAttribute));

					if (attribute == null) continue;

					string name = attribute.Name ?? field.Name;

					object control = GetControl<object>(name);

					// GetControl has already thrown for a missing control. This catches a control
					// whose type does not fit the field's declared type.
					if (field.FieldType.IsInstanceOfType(control) == false) throw new InvalidOperationException(string.Format("窗体“{0}”中的控件“{1}”是“{2}”，不是“{3}”", GetType().FullName, name, control.GetType().FullName, field.FieldType.FullName));

					field.SetValue(this, control);
				}
			}
		}

		/// <summary>
		/// 作为多文档页面显示
		/// </summary>
		public void Show()
		{
			PageManager.AddPage(this);
		}

		/// <summary>
		/// 作为模式对话框显示，用户确定时引发 Ok
		/// </summary>
		public void ShowModal()
		{
			PageManager.ShowModal(this);
		}

		/// <summary>
		/// 在 owner 之上作为模式对话框显示
		/// </summary>
		public void ShowModal(Form owner)
		{
			// ParentForm is set only after ShowModal returns. A null owner leaves ParentForm
			// unchanged.
			PageManager.ShowModal(this);

			if (owner != null) ParentForm = owner;
		}

		/// <summary>
		/// 作为非模式对话框显示：不挡住打开它的窗体
		/// </summary>
		public void ShowModaless()
		{
			PageManager.ShowModaless(this);
		}

		/// <summary>
		/// 以对话框显示时，打开它的窗体（当时最上面的对话框或当前页面）
		/// </summary>
		public Form ParentForm { get; internal set; }

		/// <summary>
		/// 对话框怎样关闭的：确定为 true，取消为 false，还没关闭为 null
		/// </summary>
		public bool? DialogResult { get; set; }

		/// <summary>
		/// 确定：Ok 没有取消时关闭
		/// </summary>
		public void DoOk()
		{
			CancelEventArgs e = new CancelEventArgs();

			if (Ok != null) Ok(this, e);

			if (e.Cancel) return;

			// DialogResult is set only when Ok was not cancelled. Close(true) then skips the
			// Closing event.
			DialogResult = true;

			Close(true);
		}

		/// <summary>
		/// 取消：Cancel 没有取消时关闭
		/// </summary>
		public void DoCancel()
		{
			CancelEventArgs e = new CancelEventArgs();

			if (Cancel != null) Cancel(this, e);

			if (e.Cancel) return;

			// This mirrors DoOk, but records false.
			DialogResult = false;

			Close(true);
		}

		public void Close()
		{
			Close(false);
		}

		/// <summary>
		/// 关闭；force 为 true 时不询问 Closing
		/// </summary>
		public void Close(bool force)
		{
			// Closing a form that is not shown does nothing, so a second Close has no effect.
			if (IsShown == false) return;

			if (force == false)
			{
				CancelEventArgs e = new CancelEventArgs();

				if (Closing != null) Closing(this, e);

				if (e.Cancel) return;
			}

			// IsShown is cleared before removal and before Closed, so a Close called from a Closed
			// handler returns at once.
			IsShown = false;

			PageManager.RemovePage(this);

			if (Closed != null) Closed(this, EventArgs.Empty);

			if (Action != null) Action.Dispose();
		}

		private sealed class ContextBinding
		{
			public object Control;

			public PropertyInfo Property;

			public string Name;
		}

		private readonly List<ContextBinding> contextBindings = new List<ContextBinding>();

		/// <summary>
		/// 视图中写作“${name}”的属性：页面在服务器上打开后以服务器的变量 name 设置
		/// </summary>
		internal void AddContextBinding(object control, PropertyInfo property, string name)
		{
			contextBindings.Add(new ContextBinding { Control = control, Property = property, Name = name });
		}

		/// <summary>
		/// 以服务器的变量设置“${name}”的属性；没有该变量时为 null（文字的转换成属性的类型）
		/// </summary>
		internal void ApplyContextBindings(ServerContext context)
		{
			// This flag is true only while the loop below runs.
			ApplyingContext = true;

			foreach (ContextBinding binding in contextBindings)
			{
				// A missing variable sets the property to null. A string value for a non-string
				// property is first converted using the property's name and type.
				object value = context.VariableExists(binding.Name) ? context[binding.Name] : null;

				if (value is string && binding.Property.PropertyType != typeof(string)) value = Gaml.GamlUtils.ConvertPropValue((string)value, binding.Property.Name, binding.Property.PropertyType);

				Gaml.GamlUtils.SetControlProp(binding.Control, binding.Property, binding.Property.Name, value);
			}

			ApplyingContext = false;
		}

		/// <summary>
		/// 正以服务器的变量设置“${name}”的属性：这是控件的初值（如服务器给出的视图中的值），不算改动
		/// </summary>
		internal bool ApplyingContext { get; private set; }

		/// <summary>
		/// 动作实现了 ICheckFormCanOpen 且需要检查而检查不通过时，中止打开
		/// </summary>
		public void CheckFormCanOpen(IHashObject pageParams)
		{
			ICheckFormCanOpen check = Action as ICheckFormCanOpen;

			// A null pageParams is passed as an empty HashObject. CheckFormCanOpen is called only
			// when the check is needed.
			if (check != null && check.NeedCheckFormCanOpen(pageParams ?? new HashObject()) && check.CheckFormCanOpen() == false)
			{
				throw new AbortException();
			}
		}
	}

	/// <summary>
	/// 打开窗体的客户端参数
	/// </summary>
	public sealed class FormClientParams
	{
		public FormClientParams(string menuID)
		{
			MenuID = menuID;
		}

		public string MenuID { get; private set; }
	}

	/// <summary>
	/// 应用程序的设置
	/// </summary>
	public static class ApplicationSet
	{
		/// <summary>
		/// 查询使用缓存：报表的结果留在服务器的查询缓存中分页（系统参数 159，GlobalStaticParams.IniGlobalSysCon 载入时设置）
		/// </summary>
		public static bool QueryAutoUseCache { get; set; }
	}

	/// <summary>
	/// 表格的常量：每页行数是框架的缺省（ClientSettings.GridDefaultPagerPageSize）
	/// </summary>
	public static class SystemConstant
	{
		public static int DEF_PAGESIZE
		{
			// This property and GRID_PAGE_SIZE both return the same client setting.
			get { return Galbenia.Windows.Common.ClientSettings.GridDefaultPagerPageSize; }
		}

		public static int GRID_PAGE_SIZE
		{
			get { return Galbenia.Windows.Common.ClientSettings.GridDefaultPagerPageSize; }
		}
	}
}
