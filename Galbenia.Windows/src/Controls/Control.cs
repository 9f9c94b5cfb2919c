/*
 * Defines the base control for gaml views and the small controls, event-argument types and enums
 * built on it. Control forwards the WPF KeyDown, GotFocus and LostFocus events to its own events,
 * with itself as sender. It turns each key-down into a KeyPress notification and, for an Enter
 * left unhandled, an EnterPress. It finds its Form by walking logical parents and builds tab order
 * from a depth-first walk of the form's visual tree. RadioButton and CheckBox keep their own
 * checked flag and report changes through the EditControl helpers they inherit via ToggleButton.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// gaml 中的控件
	/// </summary>
	public interface IControl
	{
		string Name { get; }

		bool IsVisible { get; set; }

		bool IsEnabled { get; set; }
	}

	/// <summary>
	/// gaml 中所有控件的基类：名称、显示、可用、标签与提示
	/// </summary>
	public class Control : System.Windows.Controls.ContentControl, IControl
	{
		public Control()
		{
			// Each base WPF event is forwarded to the same-named event declared below, which hides
			// the base one with new. Without these subscriptions the hiding events would never
			// fire.
			base.KeyDown += delegate(object sender, KeyEventArgs e) { if (KeyDown != null) KeyDown(this, e); };

			base.GotFocus += delegate { if (GotFocus != null) GotFocus(this, EventArgs.Empty); };

			base.LostFocus += delegate { if (LostFocus != null) LostFocus(this, EventArgs.Empty); };
		}

		/// <summary>
		/// 按键（在 KeyPress、EnterPress 之后）
		/// </summary>
		public new event EventHandler<KeyEventArgs> KeyDown;

		public new event EventHandler GotFocus;

		public new event EventHandler LostFocus;

		public bool IsVisible
		{
			get { return Visibility == Visibility.Visible; }
			// Setting false collapses the control, so it takes no layout space; a Hidden control
			// also reads as not visible.
			set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
		}

		/// <summary>
		/// 能否得到焦点：可用、显示且参与 Tab 切换
		/// </summary>
		public bool CanFocus
		{
			get { return IsEnabled && IsVisible && IsTabStop; }
		}

		/// <summary>
		/// 焦点移到窗体中（按先后次序）这个控件之后第一个能得到焦点的控件
		/// </summary>
		public bool FocusNext()
		{
			Form form = Form;

			if (form == null) return false;

			// The order is rebuilt from the form's visual tree on every call, so controls added or
			// removed since the last move are taken into account.
			List<Control> order = new List<Control>();

			CollectControls(form, order);

			// If this control is not in the list, IndexOf gives -1, so i starts at 0, the i > 0
			// test fails and the method returns false. Otherwise later controls are tried in
			// order. Example: with order [A, this, B, C] and B disabled, B is skipped and C gets
			// focus. Reaching the end does not wrap around to A.
			for (int i = order.IndexOf(this) + 1; i > 0 && i < order.Count; i++)
			{
				if (order[i].CanFocus && order[i].Focus()) return true;
			}

			return false;
		}

		/// <summary>
		/// Pre-order, depth-first walk: a parent is added before its children, and children follow
		/// in visual child index order. FocusNext treats this order as tab order.
		/// </summary>
		private static void CollectControls(DependencyObject element, List<Control> order)
		{
			Control control = element as Control;

			if (control != null) order.Add(control);

			int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(element);

			for (int i = 0; i < count; i++)
			{
				CollectControls(System.Windows.Media.VisualTreeHelper.GetChild(element, i), order);
			}
		}

		/// <summary>
		/// 得到焦点；selectAll 为 true 时文字编辑框全选其文字
		/// </summary>
		public bool Focus(bool selectAll)
		{
			// selectAll takes effect only after focus has actually moved; controls other than
			// TextEdit ignore it.
			if (Focus() == false) return false;

			TextEdit edit = this as TextEdit;

			if (selectAll && edit != null) edit.SelectAll();

			return true;
		}

		/// <summary>
		/// 编辑框前面的标签文字
		/// </summary>
		public string Label { get; set; }

		/// <summary>
		/// 打印时这个控件的值在报表中的字段名
		/// </summary>
		public string ReportField { get; set; }

		/// <summary>
		/// 在所在面板中的水平对齐（同 HorizontalAlignment）
		/// </summary>
		public HorizontalAlignment HAlign
		{
			get { return HorizontalAlignment; }
			set { HorizontalAlignment = value; }
		}

		/// <summary>
		/// 在所在面板中的垂直对齐（同 VerticalAlignment）
		/// </summary>
		public VerticalAlignment VAlign
		{
			get { return VerticalAlignment; }
			set { VerticalAlignment = value; }
		}

		public string Hint { get; set; }

		/// <summary>
		/// 在页面中的位置（左上角），如在按钮、标签旁弹出菜单
		/// </summary>
		public Point Position
		{
			get { return TransformToVisual(null).Transform(new Point(0, 0)); }
		}

		/// <summary>
		/// 控件的值（编辑框、隐藏字段、复选框各按自己的值）
		/// </summary>
		public virtual object Value { get; set; }

		/// <summary>
		/// 颜色名或 #RRGGBB
		/// </summary>
		public string BackColor { get; set; }

		public string TextColor { get; set; }

		public string LabelTextColor { get; set; }

		public int LabelAlignLength { get; set; }

		/// <summary>
		/// 标签在 LabelAlignLength 的宽度中右对齐
		/// </summary>
		public bool LabelIsRightAlign { get; set; }

		/// <summary>
		/// 绑定的数据字段名
		/// </summary>
		public string DataField { get; set; }

		/// <summary>
		/// 控件所在的窗体
		/// </summary>
		public Form Form
		{
			get
			{
				// Walks logical parents, not visual ones, until it reaches a Form. Each
				// intermediate parent must be a FrameworkElement for the cast to succeed. Returns
				// null when the control is outside any Form, and FocusNext and SettingInitialValue
				// test for that.
				DependencyObject parent = Parent;

				while (parent != null && (parent is Form) == false)
				{
					parent = ((FrameworkElement)parent).Parent;
				}

				return (Form)parent;
			}
		}

		/// <summary>
		/// 属性改变后重新布局；没有绘制，只更新大小
		/// </summary>
		public virtual void Render()
		{
			// Measuring with unlimited space makes the control report its natural DesiredSize;
			// Arrange is not run.
			Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
		}

		public event EventHandler<KeyPressEventArgs> KeyPress;

		public event EventHandler<EnterPressEventArgs> EnterPress;

		/// <summary>
		/// 按键先作为 KeyPress 通知，没有处理的回车再引发 EnterPress
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// KeyPress subscribers see the key first, and whatever they leave in Handled is copied
			// to the WPF event. Only an Enter they did not handle goes on to OnEnterPress, which
			// SelectorEdit and ButtonEditBase override.
			KeyPressEventArgs press = new KeyPressEventArgs(e.Key);

			if (KeyPress != null) KeyPress(this, press);

			e.Handled = press.Handled;

			if (e.Key == Key.Enter && e.Handled == false) OnEnterPress();
		}

		protected virtual void OnEnterPress()
		{
			RaiseEnterPress(new EnterPressEventArgs());
		}

		/// <summary>
		/// Protected so that overrides of OnEnterPress can raise EnterPress with a derived argument
		/// type and then read Cancel or FocusNext back from it.
		/// </summary>
		protected void RaiseEnterPress(EnterPressEventArgs e)
		{
			if (EnterPress != null) EnterPress(this, e);
		}
	}

	public class KeyPressEventArgs : EventArgs
	{
		public KeyPressEventArgs(Key key)
		{
			Key = key;
		}

		public Key Key { get; private set; }

		/// <summary>
		/// 按键对应的字符，不是字符键时为 '\0'
		/// </summary>
		public char Char
		{
			get
			{
				// Letters map to lower case whatever the Shift state, because only the Key is
				// known. For example, Key.C gives 'c', Key.D7 and Key.NumPad7 both give '7', and
				// Enter gives a carriage return.
				if (Key >= Key.A && Key <= Key.Z) return (char)('a' + (Key - Key.A));

				if (Key >= Key.D0 && Key <= Key.D9) return (char)('0' + (Key - Key.D0));

				if (Key >= Key.NumPad0 && Key <= Key.NumPad9) return (char)('0' + (Key - Key.NumPad0));

				if (Key == Key.Space) return ' ';

				if (Key == Key.Enter) return '\r';

				return '\0';
			}
		}

		public bool Handled { get; set; }
	}

	public class EnterPressEventArgs : EventArgs
	{
		public bool Cancel { get; set; }

		/// <summary>
		/// 处理后焦点移到下一个控件
		/// </summary>
		public bool FocusNext { get; set; }
	}

	public class IntEventArgs : EventArgs
	{
		public IntEventArgs(int value)
		{
			Value = value;
		}

		public int Value { get; private set; }
	}

	public class Button : Primitives.ButtonBase
	{
		/// <summary>
		/// 点这个按钮的快捷键：窗体中按该键（没有被别的控件处理时）如同点了按钮
		/// </summary>
		public Shortcut Shortcut { get; set; }
	}

	/// <summary>
	/// 按钮的快捷键
	/// </summary>
	public enum Shortcut
	{
		None,

		Enter
	}

	/// <summary>
	/// 图片地址的种类：Default 相对于应用程序，Url 与 Absolute 是完整地址，Internal 在客户端程序集中，Resx 是资源
	/// </summary>
	public enum UrlKind
	{
		Default,

		Url,

		Absolute,

		Internal,

		Resx
	}

	/// <summary>
	/// 随所在区域的宽度调整自己的控件
	/// </summary>
	public interface IControlAutoWidth
	{
		void ResetWidth(double width);
	}

	/// <summary>
	/// 随所在区域的高度调整自己的控件
	/// </summary>
	public interface IControlAutoHeight
	{
		void ResetHeight(double height);
	}

	/// <summary>
	/// 动作声明它的窗体中必须有的控件（类型与名称）
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireControlAttribute : Attribute
	{
		public RequireControlAttribute(Type controlType, string name)
		{
			ControlType = controlType;
			Name = name;
		}

		public Type ControlType { get; private set; }

		public string Name { get; private set; }
	}

	public class OkButton : Button { }

	public class SpeedButton : Button { }

	public class XWPrintButton : Button { }

	public class CancelButton : Button { }

	public class CloseButton : Button { }

	public class ImageButton : Button
	{
		/// <summary>
		/// 图片地址
		/// </summary>
		public string Image { get; set; }

		/// <summary>
		/// 鼠标悬停时的图片地址
		/// </summary>
		public string HoverImage { get; set; }
	}

	/// <summary>
	/// 视图中的文字标签
	/// </summary>
	public class TextLabel : Label { }

	/// <summary>
	/// 显示文字的控件（标签）的基类
	/// </summary>
	public class LabelBase : Control
	{
		public string Text { get; set; }
	}

	public class Label : LabelBase
	{

		public bool WordWrap { get; set; }

		public event EventHandler Click;

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			// Click is raised on left-button release, and only while the label is enabled; Image
			// below raises Click without this check.
			if (IsEnabled && Click != null) Click(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// 单选按钮：选中时同一容器中同组的其他按钮取消选中
	/// </summary>
	public class RadioButton : Primitives.ToggleButton
	{

		private bool isChecked;

		public string GroupName { get; set; }

		public bool IsChecked
		{
			get { return isChecked; }
			set
			{
				// Assigning the current state again raises no events.
				if (isChecked == value) return;

				isChecked = value;

				if (value)
				{
					// Only direct children of the same Panel with an equal GroupName are
					// unchecked. Buttons in other panels are left alone even when the group
					// matches, and two null group names count as equal.
					System.Windows.Controls.Panel panel = Parent as System.Windows.Controls.Panel;

					if (panel != null)
					{
						foreach (UIElement item in panel.Children)
						{
							RadioButton other = item as RadioButton;

							if (other != null && other != this && other.GroupName == GroupName) other.IsChecked = false;
						}
					}
				}

				// This setter has no SettingInitialValue check, so Change and the form's change
				// fire even while the form applies initial values.
				RaiseChange();

				RaiseFormChange();
			}
		}

		public override object Value
		{
			get { return IsChecked; }
			set { IsChecked = ToBoolean(value); }
		}
	}

	/// <summary>
	/// 一段文字；也是窗体中放子页面的区域：Refresh 按 gaml 路径打开页面，其窗体放在这里
	/// </summary>
	public class Run : Control
	{
		public string Text { get; set; }

		/// <summary>
		/// 放在这里的子页面的窗体，没有时为 null
		/// </summary>
		public Form ChildForm { get; private set; }

		/// <summary>
		/// 子页面的窗体初始化（动作打开了它的服务器端页面）之后
		/// </summary>
		public event EventHandler ChildFormInitialized;

		/// <summary>
		/// 按 gaml 路径以 pageParams 创建页面的动作，其窗体代替原来的子页面放在这里；
		/// 区域已显示时子页面随即初始化，否则在区域显示时
		/// </summary>
		public void Refresh(string path, Carpa.Collections.IHashObject pageParams)
		{
			Form form = PageManager.CreateAction(path, pageParams).Form;

			Form old = ChildForm;

			ChildForm = form;

			// Comparing against ChildForm means a form replaced before it loaded never raises
			// ChildFormInitialized.
			form.Loaded += delegate { if (ChildForm == form && ChildFormInitialized != null) ChildFormInitialized(this, EventArgs.Empty); };

			// The new form becomes Content before the old form's action is disposed. On the first
			// call there is no old form, so disposal is skipped.
			Content = form;

			if (old != null && old.Action != null) old.Action.Dispose();
		}
	}

	public class HSpacer : Control { }

	public class VSpacer : Control { }

	/// <summary>
	/// 一条横线
	/// </summary>
	public class HLine : Control { }

	public class Image : Control
	{
		public string Url { get; set; }

		public UrlKind UrlKind { get; set; }

		public event EventHandler Click;

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			if (Click != null) Click(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// 不显示的值（一种编辑框：值改变时引发 Change）
	/// </summary>
	public class HiddenField : EditControl { }

	public class CheckBox : Primitives.ToggleButton
	{
		private bool isChecked;

		/// <summary>
		/// 改变时引发 Change
		/// </summary>
		public bool IsChecked
		{
			get { return isChecked; }
			set
			{
				if (isChecked == value) return;

				isChecked = value;

				// The stored state changes even while initial values are applied; only the
				// notifications are skipped then.
				if (SettingInitialValue) return;

				// Notifications run in this order: Change, then Checked or UnChecked, then
				// CheckedChange, then the form's change.
				RaiseChange();

				if (value && Checked != null) Checked(this, EventArgs.Empty);

				if (value == false && UnChecked != null) UnChecked(this, EventArgs.Empty);

				if (CheckedChange != null) CheckedChange(this, EventArgs.Empty);

				RaiseFormChange();
			}
		}

		/// <summary>
		/// 动态选项的编号等（由页面设、页面读）
		/// </summary>
		public object VersionTag { get; set; }

		/// <summary>
		/// 勾选状态改变之后（在 Change 之后引发）
		/// </summary>
		public event EventHandler CheckedChange;

		/// <summary>
		/// 选中、取消选中之后（在 Change 之后引发）
		/// </summary>
		public event EventHandler Checked;

		public event EventHandler UnChecked;

		/// <summary>
		/// 从窗体的数据（DataSource、DataController.SetValue，按 DataField）取得值之后
		/// </summary>
		public event EventHandler DataBind;

		internal void RaiseDataBind()
		{
			if (DataBind != null) DataBind(this, EventArgs.Empty);
		}

		public override object Value
		{
			get { return IsChecked; }
			set { IsChecked = ToBoolean(value); }
		}

		/// <summary>
		/// 用户点击：切换选中后引发 Click
		/// </summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			// A disabled or read-only box ignores the click entirely. Otherwise the toggle runs
			// first, so Click handlers already see the new IsChecked.
			if (IsEnabled == false || IsReadOnly) return;

			IsChecked = !IsChecked;

			DoClick();
		}
	}
}

namespace Galbenia.Windows.Controls.Primitives
{
	/// <summary>
	/// 按钮的基类
	/// </summary>
	public class ButtonBase : Control
	{
		public string Text { get; set; }

		public event EventHandler Click;

		/// <summary>
		/// 与用户点击相同：可用时引发 Click
		/// </summary>
		public void DoClick()
		{
			// A disabled button raises nothing here, even when DoClick is called from code.
			if (IsEnabled && Click != null) Click(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// 有选中状态的按钮（复选框、单选按钮）的基类：是一种编辑框（值改变时引发 Change），
	/// Text 是按钮上的文字，用户点击时引发 Click
	/// </summary>
	public class ToggleButton : EditBase
	{
		public override string Text { get; set; }

		/// <summary>
		/// 选中状态的值：文字“1”“true”为选中，数字非 0 为选中
		/// </summary>
		protected static bool ToBoolean(object value)
		{
			string text = value as string;

			// Strings are trimmed and then compared, so " TRUE " and "1" are checked while "0",
			// "yes" and an empty string are not. Any other value, such as an int or a bool, goes
			// through ConvertUtils.ChangeType<bool>.
			if (text != null) return text.Trim() == "1" || string.Equals(text.Trim(), "true", StringComparison.OrdinalIgnoreCase);

			return Carpa.Common.ConvertUtils.ChangeType<bool>(value);
		}

		public event EventHandler Click;

		/// <summary>
		/// 与用户点击相同：可用时引发 Click
		/// </summary>
		public void DoClick()
		{
			if (IsEnabled && Click != null) Click(this, EventArgs.Empty);
		}
	}
}
