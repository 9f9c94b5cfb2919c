/*
 * A file-picking edit box whose value wraps the chosen FileInfo, and a block that uploads that
 * file with a browser WebClient. Submit finds the edit by a depth-first search of its own visual
 * tree, falling back to the form's tree. It checks the selection and Url, then starts an
 * asynchronous upload. On completion it disposes the client and handles the error or the decoded
 * result on the UI dispatcher.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using Carpa.Common;
using Carpa.Net;
using Galbenia.Windows.Common;

namespace Galbenia.Windows.Controls.Primitives
{
	/// <summary>
	/// 选择文件框的值：选了的文件，没有选时 File 为 null
	/// </summary>
	public class UploadFileInfo
	{
		public UploadFileInfo(FileInfo file)
		{
			File = file;
		}

		public FileInfo File { get; private set; }
	}
}

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 选择文件的编辑框：值是 Primitives.UploadFileInfo（没有选时其 File 为 null）
	/// </summary>
	public class FileEdit : EditBase
	{
		public FileEdit()
		{
			// The edit starts with a wrapper around null rather than a null Value. Text and Submit
			// therefore find an UploadFileInfo whose File is null.
			base.Value = new Primitives.UploadFileInfo(null);
		}

		/// <summary>
		/// 可选的文件（如“Excel files (*.xls)|*.xls”）
		/// </summary>
		public string Filter { get; set; }

		public override string Text
		{
			get
			{
				Primitives.UploadFileInfo info = Value as Primitives.UploadFileInfo;

				return info == null || info.File == null ? string.Empty : info.File.Name;
			}
			// The setter ignores input, so the shown text always comes from Value.
			set { }
		}

		/// <summary>
		/// 让用户选一个文件；取消时不变
		/// </summary>
		public void SelectFile()
		{
			FileInfo file = FileUtils.SelectFile(Filter);

			// A cancelled dialog returns null and keeps the previous selection. Otherwise a new
			// wrapper is assigned instead of changing the old one.
			if (file != null) Value = new Primitives.UploadFileInfo(file);
		}
	}

	/// <summary>
	/// 上传文件的块：Submit 把其中的（没有时是窗体中的）选择文件框所选的文件以 multipart/form-data POST 到 Url（相对于 Web 应用程序），
	/// 服务器的回答（JSON）转换成 T 后在 UI 线程上交给 onSucceed；出错交给 WebServiceProxy.HandleError
	/// </summary>
	public class FileUpload : Block
	{
		public string Url { get; set; }

		public void Submit<T>(Action<T> onSucceed)
		{
			// The block's own subtree is searched first, and the form's only when nothing is found
			// there. With several edits, the first in depth-first order wins.
			FileEdit edit = FindEdit(this) ?? (Form != null ? FindEdit(Form) : null);

			Primitives.UploadFileInfo info = edit == null ? null : edit.Value as Primitives.UploadFileInfo;

			if (info == null || info.File == null) throw new InvalidOperationException("没有选择要上传的文件");

			if (string.IsNullOrEmpty(Url)) throw new InvalidOperationException(string.Format("上传块“{0}”没有设置 Url", Name));

			WebClient client = new BrowserWebClient();

			client.UploadFileCompleted += delegate(object sender, UploadFileCompletedEventArgs e)
			{
				// The client is disposed on every completion, success or error, before switching
				// to the dispatcher.
				client.Dispose();

				Deployment.Current.Dispatcher.BeginInvoke(delegate
				{
					if (e.Error != null)
					{
						WebServiceProxy.HandleError(new InvalidOperationException(string.Format("上传文件“{0}”失败：{1}", info.File.Name, e.Error.Message), e.Error));

						return;
					}

					// The response bytes are read as UTF-8, parsed as JSON and converted to T.
					// With a null onSucceed the response is not parsed at all.
					if (onSucceed != null) onSucceed(JsonUtils.ToType<T>(JsonUtils.Deserialize(Encoding.UTF8.GetString(e.Result))));
				});
			};

			// The handler is attached before the upload starts. Url is converted first, then made
			// absolute.
			client.UploadFileAsync(BrowserUtils.ToAbsoluteUri(BrowserUtils.ConvertUrl(Url)), "POST", info.File.FullName);
		}

		private static FileEdit FindEdit(DependencyObject element)
		{
			FileEdit edit = element as FileEdit;

			if (edit != null) return edit;

			int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(element);

			// The loop stops as soon as one child's subtree yields an edit, so earlier children
			// take precedence.
			for (int i = 0; i < count && edit == null; i++) edit = FindEdit(System.Windows.Media.VisualTreeHelper.GetChild(element, i));

			return edit;
		}
	}
}
