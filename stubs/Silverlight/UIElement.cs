// Stand-in for the Silverlight host: elements keep their state, their tree (Parent, children,
// names) and raise their events; layout takes the sizes set on them, nothing is drawn.
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
	public enum Visibility { Visible, Collapsed }

	public enum HorizontalAlignment { Left, Center, Right, Stretch }

	public enum VerticalAlignment { Top, Center, Bottom, Stretch }

	public struct Size
	{
		/// <summary>
		/// Negative sizes are kept here; Silverlight's Size throws on a negative width or height.
		/// </summary>
		public Size(double width, double height) : this()
		{
			Width = width;
			Height = height;
		}

		public double Width { get; set; }

		public double Height { get; set; }

		public static Size Empty
		{
			get { return new Size(double.NegativeInfinity, double.NegativeInfinity); }
		}

		public bool IsEmpty
		{
			get { return Width < 0; }
		}
	}

	public struct Point
	{
		public Point(double x, double y) : this()
		{
			X = x;
			Y = y;
		}

		public double X { get; set; }

		public double Y { get; set; }
	}

	public struct Thickness
	{
		public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }

		public Thickness(double left, double top, double right, double bottom) : this()
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public double Left { get; set; }

		public double Top { get; set; }

		public double Right { get; set; }

		public double Bottom { get; set; }
	}

	public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

	public class RoutedEventArgs : EventArgs
	{
		public object OriginalSource { get; set; }
	}

	public class SizeChangedEventArgs : RoutedEventArgs
	{
		public SizeChangedEventArgs(Size previousSize, Size newSize)
		{
			PreviousSize = previousSize;
			NewSize = newSize;
		}

		public Size PreviousSize { get; private set; }

		public Size NewSize { get; private set; }
	}

	public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

	public class UIElement : DependencyObject
	{
		public static readonly DependencyProperty VisibilityProperty = DependencyProperty.Register("Visibility", typeof(Visibility), typeof(UIElement), null);

		public static readonly DependencyProperty OpacityProperty = DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1d));

		public Visibility Visibility
		{
			get { return (Visibility)GetValue(VisibilityProperty); }
			set { SetValue(VisibilityProperty, value); }
		}

		/// <summary>
		/// Whether the element takes drops (held; nothing is dragged here).
		/// </summary>
		public bool AllowDrop { get; set; }

		public double Opacity
		{
			get { return (double)GetValue(OpacityProperty); }
			set { SetValue(OpacityProperty, value); }
		}

		public Media.Effects.Effect Effect { get; set; }

		public Size DesiredSize { get; private set; }

		internal Size RenderSize { get; set; }

		/// <summary>
		/// Nothing is drawn: an element wants the size set on it, at most the available size.
		/// </summary>
		public void Measure(Size availableSize)
		{
			Size size = MeasureCore(availableSize);

			DesiredSize = new Size(Math.Min(size.Width, availableSize.Width), Math.Min(size.Height, availableSize.Height));
		}

		internal virtual Size MeasureCore(Size availableSize)
		{
			return new Size(0, 0);
		}

		/// <summary>
		/// Empty here: no layout pass runs, unlike Silverlight, which measures and arranges.
		/// </summary>
		public void UpdateLayout() { }

		/// <summary>
		/// The visual is ignored and points come back unchanged; Silverlight gives the offset
		/// between the two elements.
		/// </summary>
		public GeneralTransform TransformToVisual(UIElement visual)
		{
			return new IdentityTransform();
		}

		/// <summary>
		/// Of these events only KeyDown, GotFocus, LostFocus and MouseLeftButtonUp are raised by
		/// this class; Silverlight raises them all from input.
		/// </summary>
		public event MouseButtonEventHandler MouseLeftButtonDown;

		public event MouseButtonEventHandler MouseLeftButtonUp;

		public event MouseEventHandler MouseEnter;

		public event MouseEventHandler MouseLeave;

		public event MouseWheelEventHandler MouseWheel;

		public event KeyEventHandler KeyDown;

		public event KeyEventHandler KeyUp;

		public event RoutedEventHandler GotFocus;

		public event RoutedEventHandler LostFocus;

		/// <summary>
		/// The event stays on this element; Silverlight's KeyDown bubbles up to the parents unless
		/// handled.
		/// </summary>
		protected internal void RaiseKeyDown(KeyEventArgs e)
		{
			OnKeyDown(e);

			if (KeyDown != null) KeyDown(this, e);
		}

		protected virtual void OnKeyDown(KeyEventArgs e) { }

		protected virtual void OnKeyUp(KeyEventArgs e) { }

		protected virtual void OnGotFocus(RoutedEventArgs e) { }

		protected virtual void OnLostFocus(RoutedEventArgs e) { }

		protected virtual void OnMouseLeftButtonDown(MouseButtonEventArgs e) { }

		protected virtual void OnMouseLeftButtonUp(MouseButtonEventArgs e) { }

		protected virtual void OnMouseEnter(MouseEventArgs e) { }

		protected virtual void OnMouseLeave(MouseEventArgs e) { }

		protected virtual void OnMouseWheel(MouseWheelEventArgs e) { }

		internal void RaiseGotFocus()
		{
			RoutedEventArgs e = new RoutedEventArgs { OriginalSource = this };

			OnGotFocus(e);

			if (GotFocus != null) GotFocus(this, e);
		}

		internal void RaiseLostFocus()
		{
			RoutedEventArgs e = new RoutedEventArgs { OriginalSource = this };

			OnLostFocus(e);

			if (LostFocus != null) LostFocus(this, e);
		}

		internal void RaiseMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			OnMouseLeftButtonUp(e);

			if (MouseLeftButtonUp != null) MouseLeftButtonUp(this, e);
		}
	}

	public class FrameworkElement : UIElement
	{
		public static readonly DependencyProperty DataContextProperty = DependencyProperty.Register("DataContext", typeof(object), typeof(FrameworkElement), null);

		public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));

		public static readonly DependencyProperty HeightProperty = DependencyProperty.Register("Height", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));

		public static readonly DependencyProperty TagProperty = DependencyProperty.Register("Tag", typeof(object), typeof(FrameworkElement), null);

		private bool loaded;

		public FrameworkElement()
		{
			MaxWidth = double.PositiveInfinity;
			MaxHeight = double.PositiveInfinity;
			Resources = new ResourceDictionary();
		}

		public string Name { get; set; }

		public object Tag
		{
			get { return GetValue(TagProperty); }
			set { SetValue(TagProperty, value); }
		}

		/// <summary>
		/// Inherited down the tree, as in Silverlight.
		/// </summary>
		public object DataContext
		{
			get
			{
				object value = ReadLocalValue(DataContextProperty);

				if (value != DependencyProperty.UnsetValue) return value;

				FrameworkElement parent = Parent as FrameworkElement;

				return parent == null ? null : parent.DataContext;
			}
			set { SetValue(DataContextProperty, value); }
		}

		public double Width
		{
			get { return (double)GetValue(WidthProperty); }
			set { SetSize(WidthProperty, value); }
		}

		public double Height
		{
			get { return (double)GetValue(HeightProperty); }
			set { SetSize(HeightProperty, value); }
		}

		/// <summary>
		/// SizeChanged and ActualWidth follow at once; Silverlight updates them in a later layout
		/// pass.
		/// </summary>
		private void SetSize(DependencyProperty dp, double value)
		{
			Size old = new Size(ActualWidth, ActualHeight);

			SetValue(dp, value);

			Size size = new Size(ActualWidth, ActualHeight);

			if (old.Width != size.Width || old.Height != size.Height)
			{
				RenderSize = size;

				if (SizeChanged != null) SizeChanged(this, new SizeChangedEventArgs(old, size));
			}
		}

		public double MinWidth { get; set; }

		public double MinHeight { get; set; }

		public double MaxWidth { get; set; }

		public double MaxHeight { get; set; }

		/// <summary>
		/// MinWidth and MaxWidth do not clamp it, as they would in Silverlight.
		/// </summary>
		public double ActualWidth
		{
			get { return double.IsNaN(Width) ? RenderSize.Width : Width; }
		}

		public double ActualHeight
		{
			get { return double.IsNaN(Height) ? RenderSize.Height : Height; }
		}

		public Thickness Margin { get; set; }

		public HorizontalAlignment HorizontalAlignment { get; set; }

		public VerticalAlignment VerticalAlignment { get; set; }

		public Style Style { get; set; }

		public Cursor Cursor { get; set; }

		public ResourceDictionary Resources { get; set; }

		public DependencyObject Parent { get; internal set; }

		public event RoutedEventHandler Loaded;

		public event SizeChangedEventHandler SizeChanged;

		/// <summary>
		/// Margin, MinWidth, MaxWidth and children are not counted, unlike Silverlight's measure.
		/// </summary>
		internal override Size MeasureCore(Size availableSize)
		{
			return new Size(double.IsNaN(Width) ? 0 : Width, double.IsNaN(Height) ? 0 : Height);
		}

		/// <summary>
		/// The element's children in the tree, for FindName and the visual tree helper.
		/// </summary>
		internal virtual IEnumerable<DependencyObject> LogicalChildren
		{
			get { yield break; }
		}

		/// <summary>
		/// The element's own descendants first (its name scope), then the whole tree.
		/// </summary>
		public object FindName(string name)
		{
			FrameworkElement found = FindDescendant(name);

			if (found != null) return found;

			FrameworkElement root = this;

			while (root.Parent is FrameworkElement) root = (FrameworkElement)root.Parent;

			return root.FindDescendant(name);
		}

		internal FrameworkElement FindDescendant(string name)
		{
			if (Name == name) return this;

			foreach (DependencyObject child in LogicalChildren)
			{
				FrameworkElement element = child as FrameworkElement;

				FrameworkElement found = element == null ? null : element.FindDescendant(name);

				if (found != null) return found;
			}

			return null;
		}

		/// <summary>
		/// A child that already has a parent is moved without error; Silverlight throws.
		/// </summary>
		internal void SetParent(object child)
		{
			FrameworkElement element = child as FrameworkElement;

			if (element != null)
			{
				element.Parent = this;

				if (loaded) element.RaiseLoaded();
			}
		}

		internal static void ClearParent(object child)
		{
			FrameworkElement element = child as FrameworkElement;

			if (element != null) element.Parent = null;
		}

		/// <summary>
		/// The host's part: the element and its children enter the page.
		/// </summary>
		public void RaiseLoaded()
		{
			if (loaded) return;

			loaded = true;

			OnApplyTemplate();

			foreach (DependencyObject child in LogicalChildren)
			{
				FrameworkElement element = child as FrameworkElement;

				if (element != null) element.RaiseLoaded();
			}

			if (Loaded != null) Loaded(this, new RoutedEventArgs { OriginalSource = this });
		}

		public virtual void OnApplyTemplate() { }
	}

	public sealed class Style
	{
		public Style(Type targetType)
		{
			TargetType = targetType;
		}

		public Type TargetType { get; private set; }
	}
}
