/*
 * Holds rich-text content as a Xaml string and adds up the bytes of the images embedded in it as
 * base64 data addresses. FileList only holds its own attachment collection.
 */
using System;
using System.Text.RegularExpressions;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.MultiFileUploadBox.Classes;

namespace Grasp.IndustryTrade.Controls.RichEditor
{
	/// <summary>
	/// 富文本编辑框：内容以 Xaml 文本保存（图片以 data:…;base64 的地址嵌在其中）
	/// </summary>
	public class Editor : Control
	{
		public Editor()
		{
			Xaml = string.Empty;
		}

		public string Xaml { get; set; }

		/// <summary>
		/// 把编辑中的内容写进 Xaml 并返回它（内容本来就以 Xaml 保存，这里不用再转换）
		/// </summary>
		public string GetXaml()
		{
			if (Xaml == null) Xaml = string.Empty;

			return Xaml;
		}

		/// <summary>
		/// Group 1 captures only the base64 characters after "base64,"; it ends at the first
		/// character outside that alphabet, such as a closing quote.
		/// </summary>
		private static readonly Regex embeddedImage = new Regex("data:[^;\"']*;base64,([A-Za-z0-9+/=]+)");

		/// <summary>
		/// 内容中嵌入的图片的字节数
		/// </summary>
		public long GetXamlImageSize()
		{
			long size = 0;

			foreach (Match match in embeddedImage.Matches(Xaml ?? string.Empty))
			{
				string data = match.Groups[1].Value;

				// The decoded size is length / 4 * 3, minus one byte per trailing '='; e.g. "QUJD"
				// is 3 bytes and "QUI=" is 2.
				size += data.Length / 4 * 3 - (data.EndsWith("==") ? 2 : data.EndsWith("=") ? 1 : 0);
			}

			return size;
		}
	}

	/// <summary>
	/// 附件列表
	/// </summary>
	public class FileList : Control
	{
		public FileList()
		{
			Files = new FileCollection();
		}

		public FileCollection Files { get; set; }
	}
}
