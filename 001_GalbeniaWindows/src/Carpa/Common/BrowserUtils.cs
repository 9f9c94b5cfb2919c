using System;
using System.Windows.Browser;

namespace Carpa.Common
{
	/// <summary>
	/// 产品自己的浏览器外壳；由宿主设置是否运行在其中
	/// </summary>
	public static class CarpaBrowser
	{
		public static bool IsRunning { get; set; }
	}

	public static class BrowserUtils
	{
		/// <summary>
		/// 把相对于应用程序根的地址（可带 ~/）转成以 / 开头的路径；应用程序根是宿主页面所在的目录
		/// </summary>
		public static string ConvertUrl(string url)
		{
			if (url.Contains("://") || url.StartsWith("/")) return url;

			if (url.StartsWith("~/")) url = url.Substring(2);

			string path = HtmlPage.Document.DocumentUri.AbsolutePath;

			return path.Substring(0, path.LastIndexOf('/') + 1) + url;
		}

		/// <summary>
		/// 把 text 编码为地址中的参数值
		/// </summary>
		public static string UrlEncode(string text)
		{
			return Uri.EscapeDataString(text ?? string.Empty);
		}

		/// <summary>
		/// 在本窗口打开 url
		/// </summary>
		public static void Navigate(string url)
		{
			Navigate(url, "_self", null);
		}

		/// <summary>
		/// 让浏览器打开 url（相对于应用程序根，可带 ~/）；空地址是重新打开宿主页面
		/// </summary>
		public static void Navigate(string url, string target, string targetFeatures)
		{
			Uri uri = string.IsNullOrEmpty(url) ? HtmlPage.Document.DocumentUri : ToAbsoluteUri(ConvertUrl(url));

			HtmlPage.Window.Navigate(uri, target, targetFeatures);
		}

		/// <summary>
		/// 相对地址按宿主页面的地址解析
		/// </summary>
		public static Uri ToAbsoluteUri(string url)
		{
			return new Uri(HtmlPage.Document.DocumentUri, url);
		}
	}
}
