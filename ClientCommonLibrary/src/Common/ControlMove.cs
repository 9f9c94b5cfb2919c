namespace ClientCommonLibrary.Common
{
	/// <summary>
	/// Keeps a control at its place in a design of baseWidth x baseHeight when the page is drawn at
	/// another size: Move scales its left/top margin.
	/// </summary>
	public class ControlMove
	{
		private readonly System.Windows.Controls.Control control;

		private readonly double baseWidth, baseHeight, left, top;

		public ControlMove(System.Windows.Controls.Control control, double baseWidth, double baseHeight, double left, double top)
		{
			this.control = control;
			this.baseWidth = baseWidth;
			this.baseHeight = baseHeight;
			this.left = left;
			this.top = top;
		}

		public void Move(double width, double height)
		{
			control.Margin = new System.Windows.Thickness(baseWidth == 0 ? left : left * width / baseWidth, baseHeight == 0 ? top : top * height / baseHeight, 0, 0);
		}
	}
}
