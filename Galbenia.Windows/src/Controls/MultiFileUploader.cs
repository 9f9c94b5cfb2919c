/*
 * Sends files one at a time: each upload's completion, run through the UI dispatcher, starts the
 * next index, and past the last index onUploaded is called; a failure ends the chain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Browser;
using Carpa.Common;
using Carpa.Net;

namespace Galbenia.Windows.Controls
{
	/// <summary>
	/// 把文件传到服务器：每个文件以 multipart/form-data POST 到 Web 应用程序的
	/// _FW/UI/MultiFileUpload.gspx（服务器端由 MultiFileReceiver 收下，放在会话中；第一个文件的地址带 first，会话中的文件从它重新算起），
	/// 一个传完再传下一个，都传完后在 UI 线程上调用 onUploaded；出错交给 WebServiceProxy.HandleError
	/// </summary>
	public class MultiFileUploader
	{
		public const string UploadUrl = "_FW/UI/MultiFileUpload.gspx";

		public MultiFileUploader()
		{
			IsProgressorVisible = true;
		}

		/// <summary>
		/// 上传时是否显示进度
		/// </summary>
		public bool IsProgressorVisible { get; set; }

		public void Upload(IList<FileInfo> files, System.Action onUploaded)
		{
			// The list is copied so the indexes used along the chain do not follow later changes
			// to the caller's list; an empty list calls onUploaded at once.
			UploadNext(new List<FileInfo>(files), 0, onUploaded);
		}

		private void UploadNext(List<FileInfo> files, int index, System.Action onUploaded)
		{
			if (index >= files.Count)
			{
				if (onUploaded != null) onUploaded();

				return;
			}

			// A new client per file, disposed in its own completion handler.
			WebClient client = new BrowserWebClient();

			client.UploadFileCompleted += delegate(object sender, UploadFileCompletedEventArgs e)
			{
				client.Dispose();

				Deployment.Current.Dispatcher.BeginInvoke(delegate
				{
					if (e.Error != null)
					{
						// Returning here leaves the remaining files unsent and onUploaded
						// uncalled.
						WebServiceProxy.HandleError(new InvalidOperationException(string.Format("上传文件“{0}”失败：{1}", files[index].Name, e.Error.Message), e.Error));

						return;
					}

					UploadNext(files, index + 1, onUploaded);
				});
			};

			client.UploadFileAsync(BrowserUtils.ToAbsoluteUri(BrowserUtils.ConvertUrl(index == 0 ? UploadUrl + "?first=1" : UploadUrl)), "POST", files[index].FullName);
		}
	}
}
