// Stand-in for the Silverlight host: shapes, images, the scroll viewer and storyboards hold their
// values; nothing is drawn or animated. A storyboard that begins sets each animation's target
// property to the animation's end value at once, the state a finished animation leaves.
using System.Collections.Generic;

namespace System.Windows.Media
{
	/// <summary>
	/// How an image fills its element.
	/// </summary>
	public enum Stretch { None, Fill, Uniform, UniformToFill }

	public abstract class ImageSource : DependencyObject { }
}

namespace System.Windows.Media.Imaging
{
	/// <summary>
	/// An image by its address (not loaded: nothing is drawn).
	/// </summary>
	public sealed class BitmapImage : ImageSource
	{
		public BitmapImage() { }

		public BitmapImage(Uri uriSource)
		{
			UriSource = uriSource;
		}

		public Uri UriSource { get; set; }

		/// <summary>
		/// The image from its encoded bytes (nothing is decoded or drawn here).
		/// </summary>
		public void SetSource(IO.Stream streamSource) { }
	}
}

namespace System.Windows.Shapes
{
	public abstract class Shape : FrameworkElement
	{
		public Media.Brush Stroke { get; set; }

		public double StrokeThickness { get; set; }

		public Media.Brush Fill { get; set; }
	}

	public sealed class Line : Shape
	{
		public double X1 { get; set; }

		public double Y1 { get; set; }

		public double X2 { get; set; }

		public double Y2 { get; set; }
	}
}

namespace System.Windows.Controls
{
	public sealed class Image : FrameworkElement
	{
		public Media.ImageSource Source { get; set; }

		public Media.Stretch Stretch { get; set; }
	}

	/// <summary>
	/// A scrolling area around its content (nothing scrolls: the content keeps its size).
	/// </summary>
	public class ScrollViewer : ContentControl
	{
		public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }

		public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }
	}
}

namespace System.Windows
{
	public struct Duration
	{
		public Duration(TimeSpan timeSpan)
			: this()
		{
			TimeSpan = timeSpan;
		}

		public TimeSpan TimeSpan { get; private set; }
	}

	/// <summary>
	/// The property an animation targets.
	/// </summary>
	public sealed class PropertyPath
	{
		public PropertyPath(object parameter)
		{
			Property = parameter as DependencyProperty;
		}

		public DependencyProperty Property { get; private set; }
	}
}

namespace System.Windows.Media.Animation
{
	public abstract class Timeline : DependencyObject
	{
		public Duration Duration { get; set; }

		internal DependencyObject Target { get; set; }

		internal PropertyPath TargetProperty { get; set; }

		internal abstract void Finish();
	}

	public sealed class DoubleAnimation : Timeline
	{
		public double? From { get; set; }

		public double? To { get; set; }

		internal override void Finish()
		{
			if (Target != null && TargetProperty != null && TargetProperty.Property != null && To.HasValue) Target.SetValue(TargetProperty.Property, To.Value);
		}
	}

	public sealed class Storyboard : Timeline
	{
		private readonly List<Timeline> children = new List<Timeline>();

		public IList<Timeline> Children
		{
			get { return children; }
		}

		public static void SetTarget(Timeline element, DependencyObject value)
		{
			element.Target = value;
		}

		public static void SetTargetProperty(Timeline element, PropertyPath path)
		{
			element.TargetProperty = path;
		}

		/// <summary>
		/// Nothing is animated: each child ends at once at its end value.
		/// </summary>
		public void Begin()
		{
			Finish();
		}

		internal override void Finish()
		{
			foreach (Timeline child in children) child.Finish();
		}
	}
}
