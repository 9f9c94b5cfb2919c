// Stand-in for the Silverlight host: a bitmap that holds its size and pixels; nothing is drawn.
// A bitmap taken of an element has the element's size, and its pixels stay 0 (transparent), as
// no renderer draws the element here.
namespace System.Windows.Media.Imaging
{
	public class WriteableBitmap
	{
		public WriteableBitmap(int pixelWidth, int pixelHeight)
		{
			PixelWidth = Math.Max(pixelWidth, 0);
			PixelHeight = Math.Max(pixelHeight, 0);
			Pixels = new int[PixelWidth * PixelHeight];
		}

		/// <summary>
		/// The element as it would be drawn, at its actual size (transform is not applied: nothing is drawn).
		/// </summary>
		public WriteableBitmap(UIElement element, Transform transform)
			: this((int)SizeOf(element).Width, (int)SizeOf(element).Height)
		{ }

		private static Size SizeOf(UIElement element)
		{
			FrameworkElement framework = element as FrameworkElement;

			if (framework == null) return new Size(0, 0);

			return new Size((int)Math.Ceiling(framework.ActualWidth), (int)Math.Ceiling(framework.ActualHeight));
		}

		public int PixelWidth { get; private set; }

		public int PixelHeight { get; private set; }

		/// <summary>
		/// Row by row, each pixel a packed ARGB int.
		/// </summary>
		public int[] Pixels { get; private set; }
	}
}
