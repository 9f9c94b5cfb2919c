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

	public static class Colors
	{
		public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
		public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
		public static Color Red { get { return Color.FromArgb(255, 255, 0, 0); } }
		public static Color Green { get { return Color.FromArgb(255, 0, 128, 0); } }
		public static Color Blue { get { return Color.FromArgb(255, 0, 0, 255); } }
		public static Color Gray { get { return Color.FromArgb(255, 128, 128, 128); } }
		public static Color Transparent { get { return Color.FromArgb(0, 255, 255, 255); } }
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

	public abstract class Transform : GeneralTransform { }

	public sealed class MatrixTransform : Transform { }

	public abstract class Geometry : DependencyObject { }
}
