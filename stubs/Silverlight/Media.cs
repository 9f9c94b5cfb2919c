// Stand-in for the Silverlight host: brushes, colours and transforms hold their values; nothing is drawn.
using System.Windows;

namespace System.Windows.Media
{
	public struct Color
	{
		public byte A { get; set; }

		public byte R { get; set; }

		public byte G { get; set; }

		public byte B { get; set; }

		public static Color FromArgb(byte a, byte r, byte g, byte b)
		{
			return new Color { A = a, R = r, G = g, B = b };
		}

		public override string ToString()
		{
			return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
		}
	}

	/// <summary>
	/// Named colours, with Silverlight's values.
	/// </summary>
	public static class Colors
	{
		public static Color Cyan { get { return Color.FromArgb(0xFF, 0x00, 0xFF, 0xFF); } }

		public static Color Red { get { return Color.FromArgb(0xFF, 0xFF, 0x00, 0x00); } }

		public static Color Yellow { get { return Color.FromArgb(0xFF, 0xFF, 0xFF, 0x00); } }
	}

	public abstract class Brush : DependencyObject
	{
		public double Opacity { get; set; }
	}

	public sealed class SolidColorBrush : Brush
	{
		public SolidColorBrush() { }

		public SolidColorBrush(Color color)
		{
			Color = color;
		}

		public Color Color { get; set; }
	}

	public abstract class GeneralTransform : DependencyObject
	{
		public Point Transform(Point point)
		{
			return point;
		}
	}

	internal sealed class IdentityTransform : GeneralTransform { }

	public abstract class Transform : GeneralTransform { }
}

namespace System.Windows.Media.Effects
{
	public abstract class Effect : DependencyObject { }

	/// <summary>
	/// A shadow behind the element; it holds its settings, nothing is drawn.
	/// </summary>
	public sealed class DropShadowEffect : Effect
	{
		public double BlurRadius { get; set; }

		public double ShadowDepth { get; set; }

		public double Opacity { get; set; }

		public double Direction { get; set; }
	}
}
