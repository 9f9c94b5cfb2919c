namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 条码打印控件。条码打印机是设备，这里没有：这是一个替身（stand-in），只记着交给它的数据，
	/// 不显示标签设置，也不打印（Print 返回 false，即打印失败）
	/// </summary>
	public class BarcodePrint : Control
	{
		/// <summary>
		/// 各列的标题与宽度
		/// </summary>
		public string[] Titles { get; private set; }

		public string[] Widths { get; private set; }

		/// <summary>
		/// 各行的数据依次连在一起，每行 Titles.Length 个
		/// </summary>
		public string[] Data { get; private set; }

		/// <summary>
		/// 交给打印机的数据：列的标题、宽度与各行的值
		/// </summary>
		public void WriteData(string[] titles, string[] widths, string[] data)
		{
			Titles = titles;
			Widths = widths;
			Data = data;
		}

		/// <summary>
		/// 打开打印机的标签设置（这里没有打印机，不显示）
		/// </summary>
		public void Config()
		{
		}

		/// <summary>
		/// 打印写入的数据；返回是否打印了（没有打印机，总是 false）
		/// </summary>
		public bool Print()
		{
			return false;
		}

		/// <summary>
		/// 打印 count 份
		/// </summary>
		public bool Print(int count)
		{
			return false;
		}
	}
}
