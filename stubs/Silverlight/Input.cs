// Stand-in for the Silverlight host: input events carry what the host hands them; no device is read.
using System.Windows;

namespace System.Windows.Input
{
	[Flags]
	public enum ModifierKeys { None = 0, Alt = 1, Control = 2, Shift = 4, Windows = 8, Apple = 8 }

	public enum Key
	{
		None = 0, Back = 1, Tab = 2, Enter = 3, Shift = 4, Ctrl = 5, Alt = 6, CapsLock = 7, Escape = 8, Space = 9,
		PageUp = 10, PageDown = 11, End = 12, Home = 13, Left = 14, Up = 15, Right = 16, Down = 17, Insert = 18, Delete = 19,
		D0 = 20, D1 = 21, D2 = 22, D3 = 23, D4 = 24, D5 = 25, D6 = 26, D7 = 27, D8 = 28, D9 = 29,
		A = 30, B = 31, C = 32, D = 33, E = 34, F = 35, G = 36, H = 37, I = 38, J = 39, K = 40, L = 41, M = 42,
		N = 43, O = 44, P = 45, Q = 46, R = 47, S = 48, T = 49, U = 50, V = 51, W = 52, X = 53, Y = 54, Z = 55,
		F1 = 56, F2 = 57, F3 = 58, F4 = 59, F5 = 60, F6 = 61, F7 = 62, F8 = 63, F9 = 64, F10 = 65, F11 = 66, F12 = 67,
		NumPad0 = 68, NumPad1 = 69, NumPad2 = 70, NumPad3 = 71, NumPad4 = 72, NumPad5 = 73, NumPad6 = 74, NumPad7 = 75,
		NumPad8 = 76, NumPad9 = 77, Multiply = 78, Add = 79, Subtract = 80, Decimal = 81, Divide = 82, Unknown = 255
	}

	/// <summary>
	/// Silverlight's Keyboard.Modifiers has no setter; here anything may set it, and nothing else
	/// changes it.
	/// </summary>
	public static class Keyboard
	{
		/// <summary>
		/// The modifier keys held down; the host sets them as it hands on key events.
		/// </summary>
		public static ModifierKeys Modifiers { get; set; }
	}

	public sealed class Cursor
	{
		private readonly string name;

		private Cursor(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}

		internal static Cursor Create(string name)
		{
			return new Cursor(name);
		}
	}

	public static class Cursors
	{
		public static readonly Cursor Arrow = Cursor.Create("Arrow");
		public static readonly Cursor Hand = Cursor.Create("Hand");
		public static readonly Cursor Wait = Cursor.Create("Wait");
		public static readonly Cursor IBeam = Cursor.Create("IBeam");
		public static readonly Cursor SizeWE = Cursor.Create("SizeWE");
		public static readonly Cursor SizeNS = Cursor.Create("SizeNS");
		public static readonly Cursor None = Cursor.Create("None");
	}

	public class KeyEventArgs : RoutedEventArgs
	{
		public Key Key { get; set; }

		public int PlatformKeyCode { get; set; }

		public bool Handled { get; set; }
	}

	public delegate void KeyEventHandler(object sender, KeyEventArgs e);

	public class MouseEventArgs : RoutedEventArgs
	{
		private Point position;

		public MouseEventArgs() { }

		public MouseEventArgs(Point position)
		{
			this.position = position;
		}

		/// <summary>
		/// relativeTo is ignored: the point given to the constructor comes back for every element,
		/// where Silverlight measures it from that element.
		/// </summary>
		public Point GetPosition(UIElement relativeTo)
		{
			return position;
		}
	}

	public delegate void MouseEventHandler(object sender, MouseEventArgs e);

	public class MouseButtonEventArgs : MouseEventArgs
	{
		public MouseButtonEventArgs() { }

		public MouseButtonEventArgs(Point position) : base(position) { }

		public bool Handled { get; set; }
	}

	public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

	public class MouseWheelEventArgs : MouseEventArgs
	{
		public int Delta { get; set; }

		public bool Handled { get; set; }
	}

	public delegate void MouseWheelEventHandler(object sender, MouseWheelEventArgs e);
}
