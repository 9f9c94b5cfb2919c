/*
 * Wraps the platform's open-file dialog to pick a single file.
 */
using System.IO;
using System.Windows.Controls;

namespace Galbenia.Windows.Common
{
	public static class FileUtils
	{
		/// <summary>
		/// 让用户选一个文件（filter 如“Excel files (*.xls)|*.xls”）；取消时返回 null
		/// </summary>
		public static FileInfo SelectFile(string filter)
		{
			OpenFileDialog dialog = new OpenFileDialog { Filter = filter, Multiselect = false };

			// ShowDialog returns a nullable bool, so both false and null give null.
			return dialog.ShowDialog() == true ? dialog.File : null;
		}
	}
}
