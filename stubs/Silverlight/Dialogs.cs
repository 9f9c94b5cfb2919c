// Stand-in for the Silverlight host: the file dialogs and the clipboard. No dialog is shown here, so
// no user picks a file: ShowDialog answers false (cancelled) and no file is opened. The clipboard
// holds the text set on it.
using System.Collections.Generic;
using System.IO;

namespace System.Windows.Controls
{
	public sealed class OpenFileDialog
	{
		public string Filter { get; set; }

		public int FilterIndex { get; set; }

		public bool Multiselect { get; set; }

		/// <summary>
		/// The chosen file; none is chosen here.
		/// </summary>
		public FileInfo File { get; private set; }

		public IEnumerable<FileInfo> Files
		{
			get { return File == null ? new FileInfo[0] : new[] { File }; }
		}

		public bool? ShowDialog()
		{
			return false;
		}
	}

	public sealed class SaveFileDialog
	{
		public string Filter { get; set; }

		public int FilterIndex { get; set; }

		public string DefaultExt { get; set; }

		/// <summary>
		/// The chosen file's name; none is chosen here.
		/// </summary>
		public string SafeFileName { get; private set; }

		public bool? ShowDialog()
		{
			return false;
		}

		/// <summary>
		/// Only after a file was chosen, as in Silverlight.
		/// </summary>
		public Stream OpenFile()
		{
			throw new InvalidOperationException("没有选择文件");
		}
	}
}

namespace System.Windows
{
	public static class Clipboard
	{
		private static string text = string.Empty;

		public static void SetText(string value)
		{
			if (value == null) throw new ArgumentNullException("value");

			text = value;
		}

		public static string GetText()
		{
			return text;
		}

		public static bool ContainsText()
		{
			return text.Length > 0;
		}
	}
}
