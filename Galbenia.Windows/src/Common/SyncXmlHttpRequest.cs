/*
 * Downloads Base64 text synchronously with a WebClient, decodes it, and hands the bytes to a
 * reader supplied by the caller.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Browser;
using Carpa.Common;
using Galbenia.Windows.Framework.Common;

namespace Galbenia.Windows.Common
{
	/// <summary>
	/// 同步下载：在调用的线程上等待服务器返回
	/// </summary>
	public sealed class SyncXmlHttpRequest : IDisposable
	{
		private WebClient client = new BrowserWebClient();

		/// <summary>
		/// uri 相对于宿主页面（地址中带 Type=Text），服务器以 Base64 文本返回内容；解码后调用 load 读取
		/// </summary>
		public void DownLoadFile(Uri uri, object state, LoadStreamHandler load)
		{
			Uri absolute = uri.IsAbsoluteUri ? uri : BrowserUtils.ToAbsoluteUri(uri.OriginalString);

			// Invalid Base64 throws FormatException. The stream is disposed when load returns, so
			// load must finish reading before then.
			using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(client.DownloadString(absolute))))
			{
				load(stream, state);
			}
		}

		public void Dispose()
		{
			if (client != null)
			{
				// Clearing the field makes a second Dispose do nothing; DownLoadFile must not run
				// after Dispose.
				client.Dispose();

				client = null;
			}
		}
	}
}
