// Stand-in for the Silverlight host: a bitmap that holds its size and pixels; nothing is drawn.
namespace System.Windows.Media.Imaging
{
	public class WriteableBitmap
	{
	}
}
