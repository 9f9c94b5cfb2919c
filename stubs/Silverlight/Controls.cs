// Stand-in for the Silverlight host: controls hold their content, children and values and raise
// their events; nothing is drawn. Focus is tracked by FocusManager.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Controls
{
	public class Control : FrameworkElement
	{
		public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(Control), new PropertyMetadata(true));

		public Brush Foreground { get; set; }

		public Brush Background { get; set; }

		public Brush BorderBrush { get; set; }

		public Thickness BorderThickness { get; set; }

		public Thickness Padding { get; set; }

		/// <summary>
		/// FontSize stays 0 until it is set in this stub, unlike Silverlight, where a control's
		/// default font size is 11.
		/// </summary>
		public double FontSize { get; set; }

		public FontFamily FontFamily { get; set; }

		public bool IsTabStop { get; set; }

		public int TabIndex { get; set; }


		public bool IsEnabled
		{
			get { return (bool)GetValue(IsEnabledProperty); }
			set { SetValue(IsEnabledProperty, value); }
		}

		public Control()
		{
			IsTabStop = true;
		}

		/// <summary>
		/// Focus here checks only IsEnabled and Visibility, so a control whose IsTabStop is false
		/// still takes focus and returns true, unlike Silverlight, where such a control is not
		/// focusable and Focus returns false.
		/// </summary>
		public bool Focus()
		{
			if (IsEnabled == false || Visibility != Visibility.Visible) return false;

			FocusManager.SetFocusedElement(this);

			return true;
		}

	}

	public class ContentControl : Control
	{
		public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(ContentControl), new PropertyMetadata(OnContentChanged));

		public object Content
		{
			get { return GetValue(ContentProperty); }
			set { SetValue(ContentProperty, value); }
		}

		private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ContentControl control = (ContentControl)d;

			ClearParent(e.OldValue);

			control.SetParent(e.NewValue);
		}

		internal override IEnumerable<DependencyObject> LogicalChildren
		{
			get
			{
				DependencyObject content = Content as DependencyObject;

				if (content != null) yield return content;
			}
		}
	}

	public class UserControl : Control
	{
		private UIElement content;

		public UIElement Content
		{
			get { return content; }
			set
			{
				ClearParent(content);

				content = value;

				SetParent(value);
			}
		}

		internal override IEnumerable<DependencyObject> LogicalChildren
		{
			get
			{
				if (content != null) yield return content;
			}
		}
	}

	public class Button : ButtonBase { }

	public class TextBlock : FrameworkElement
	{
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBlock), new PropertyMetadata(string.Empty));

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value ?? string.Empty); }
		}

		public Brush Foreground { get; set; }

		/// <summary>
		/// This FontSize is also 0 until set, unlike Silverlight's TextBlock, whose default is 11.
		/// </summary>
		public double FontSize { get; set; }

		public FontFamily FontFamily { get; set; }

		public Thickness Padding { get; set; }
	}

	public class TextBox : Control
	{
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBox), new PropertyMetadata(string.Empty, OnTextChanged));

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value ?? string.Empty); }
		}

		public bool IsReadOnly { get; set; }

		public bool AcceptsReturn { get; set; }

		public int MaxLength { get; set; }

		public int SelectionStart { get; set; }

		public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }

		public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }

		public event TextChangedEventHandler TextChanged;

		/// <summary>
		/// SelectAll here only moves SelectionStart to 0 and selects nothing, unlike Silverlight,
		/// where it selects the whole text.
		/// </summary>
		public void SelectAll()
		{
			SelectionStart = 0;
		}

		private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			TextBox box = (TextBox)d;

			if (box.TextChanged != null) box.TextChanged(box, new TextChangedEventArgs());
		}
	}

	public class TextChangedEventArgs : RoutedEventArgs { }

	public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

	public enum ScrollBarVisibility { Disabled, Auto, Hidden, Visible }

	public enum Orientation { Vertical, Horizontal }

	public class Panel : FrameworkElement
	{
		public Panel()
		{
			Children = new UIElementCollection(this);
		}

		public UIElementCollection Children { get; private set; }

		public Brush Background { get; set; }

		internal override IEnumerable<DependencyObject> LogicalChildren
		{
			get { return Children; }
		}
	}

	public sealed class UIElementCollection : Collection<UIElement>
	{
		private readonly FrameworkElement owner;

		internal UIElementCollection(FrameworkElement owner)
		{
			this.owner = owner;
		}

		protected override void InsertItem(int index, UIElement item)
		{
			base.InsertItem(index, item);

			owner.SetParent(item);
		}

		protected override void SetItem(int index, UIElement item)
		{
			FrameworkElement.ClearParent(this[index]);

			base.SetItem(index, item);

			owner.SetParent(item);
		}

		protected override void RemoveItem(int index)
		{
			FrameworkElement.ClearParent(this[index]);

			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			foreach (UIElement item in this) FrameworkElement.ClearParent(item);

			base.ClearItems();
		}
	}

	public class StackPanel : Panel
	{
		public Orientation Orientation { get; set; }
	}

	public class Canvas : Panel
	{
		public static readonly DependencyProperty LeftProperty = DependencyProperty.RegisterAttached("Left", typeof(double), typeof(Canvas), null);

		public static readonly DependencyProperty TopProperty = DependencyProperty.RegisterAttached("Top", typeof(double), typeof(Canvas), null);

		public static void SetLeft(UIElement element, double length) { element.SetValue(LeftProperty, length); }

		public static void SetTop(UIElement element, double length) { element.SetValue(TopProperty, length); }
	}

	public class Border : FrameworkElement
	{
		private UIElement child;

		public UIElement Child
		{
			get { return child; }
			set
			{
				ClearParent(child);

				child = value;

				SetParent(value);
			}
		}

		public Brush Background { get; set; }

		public Brush BorderBrush { get; set; }

		public Thickness BorderThickness { get; set; }

		public Thickness Padding { get; set; }

		internal override IEnumerable<DependencyObject> LogicalChildren
		{
			get
			{
				if (child != null) yield return child;
			}
		}
	}
}

namespace System.Windows.Controls.Primitives
{
	public class ButtonBase : ContentControl
	{
		public event RoutedEventHandler Click;

		/// <summary>
		/// A click, as the host hands it on from the mouse or the keyboard.
		/// </summary>
		protected virtual void OnClick()
		{
			if (Click != null) Click(this, new RoutedEventArgs { OriginalSource = this });
		}

		/// <summary>
		/// The host's part: the user clicks the button.
		/// </summary>
		public void PerformClick()
		{
			if (IsEnabled) OnClick();
		}
	}

	public sealed class Popup : FrameworkElement
	{
		private UIElement child;

		private bool isOpen;

		public UIElement Child
		{
			get { return child; }
			set
			{
				ClearParent(child);

				child = value;

				SetParent(value);
			}
		}

		public double HorizontalOffset { get; set; }

		public double VerticalOffset { get; set; }

		public bool IsOpen
		{
			get { return isOpen; }
			set
			{
				if (isOpen == value) return;

				isOpen = value;

				if (value)
				{
					RaiseLoaded();

					if (Opened != null) Opened(this, EventArgs.Empty);
				}
				else if (Closed != null)
				{
					Closed(this, EventArgs.Empty);
				}
			}
		}

		public event EventHandler Opened;

		public event EventHandler Closed;

		internal override IEnumerable<DependencyObject> LogicalChildren
		{
			get
			{
				if (child != null) yield return child;
			}
		}
	}
}


namespace System.Windows.Media
{
	public class FontFamily
	{
		public FontFamily(string familyName)
		{
			Source = familyName;
		}

		public string Source { get; private set; }
	}
}

namespace System.Windows.Input
{
	public static class FocusManager
	{
		private static object focused;

		public static object GetFocusedElement()
		{
			return focused;
		}

		internal static void SetFocusedElement(UIElement element)
		{
			if (focused == element) return;

			UIElement old = focused as UIElement;

			focused = element;

			if (old != null) old.RaiseLostFocus();

			element.RaiseGotFocus();
		}
	}
}

namespace System.Windows
{
	public enum GridUnitType { Auto, Pixel, Star }

	public struct GridLength
	{
		public GridLength(double pixels) : this(pixels, GridUnitType.Pixel) { }

		public GridLength(double value, GridUnitType type) : this()
		{
			Value = value;
			GridUnitType = type;
		}

		public double Value { get; private set; }

		public GridUnitType GridUnitType { get; private set; }

		public static GridLength Auto
		{
			get { return new GridLength(1, GridUnitType.Auto); }
		}
	}
}

namespace System.Windows.Controls
{
	public sealed class ColumnDefinition : DependencyObject
	{
		public ColumnDefinition()
		{
			Width = new GridLength(1, GridUnitType.Star);
		}

		public GridLength Width { get; set; }
	}

	/// <summary>
	/// A panel of columns: each child is in the column set on it (Grid.SetColumn); nothing is laid out.
	/// </summary>
	public class Grid : Panel
	{
		public static readonly DependencyProperty ColumnProperty = DependencyProperty.RegisterAttached("Column", typeof(int), typeof(Grid), new PropertyMetadata(0));

		public Grid()
		{
			ColumnDefinitions = new Collection<ColumnDefinition>();
		}

		public Collection<ColumnDefinition> ColumnDefinitions { get; private set; }

		public static void SetColumn(UIElement element, int value)
		{
			element.SetValue(ColumnProperty, value);
		}

		public static int GetColumn(UIElement element)
		{
			return (int)element.GetValue(ColumnProperty);
		}
	}
}
