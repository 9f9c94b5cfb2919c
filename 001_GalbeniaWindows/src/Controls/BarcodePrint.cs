namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 条码打印控件
	/// </summary>
	public class BarcodePrint : Control
	{
	}
}
