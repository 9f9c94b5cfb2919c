/*
 * Wraps the host browser page. Cookies are read and written through HtmlPage.Document.Cookies,
 * relative addresses are resolved against the host page's address, and the plugin's own size
 * stands in for the screen size. CarpaBrowser.IsRunning is plain settable state; BrowserUtils only
 * reads it.
 */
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

	/// <summary>
	/// 宿主页面的 Cookie（HtmlPage.Document.Cookies）
	/// </summary>
	public static class CookiesUtils
	{
		/// <summary>
		/// 设置 Cookie，days 天后过期
		/// </summary>
		public static void SetCookie(string name, string value, int days)
		{
			// The value is URL-encoded so a ';' or '=' in it cannot split the cookie; the name is
			// not encoded. "R" gives the RFC 1123 date that expires takes, and a negative days
			// gives a past date, which makes the browser drop the cookie.
			HtmlPage.Document.Cookies = string.Format("{0}={1}; expires={2}", name, HttpUtility.UrlEncode(value ?? string.Empty), DateTime.UtcNow.AddDays(days).ToString("R"));
		}

		/// <summary>
		/// Cookie 的值；没有时为 null
		/// </summary>
		public static string GetCookie(string name)
		{
			// The cookie string has the form "a=1; b=2"; each piece is trimmed and split at its
			// first '=', so a value containing '=' stays whole.
			foreach (string item in (HtmlPage.Document.Cookies ?? string.Empty).Split(';'))
			{
				string pair = item.Trim();

				int index = pair.IndexOf('=');

				// index > 0 skips pieces with no '=' or an empty name; the name compare is
				// case-sensitive and the first match wins.
				if (index > 0 && pair.Substring(0, index) == name) return HttpUtility.UrlDecode(pair.Substring(index + 1));
			}

			return null;
		}

		/// <summary>
		/// 有这个 Cookie（value 为空时不论值）
		/// </summary>
		public static bool Exists(string name, string value)
		{
			string current = GetCookie(name);

			return current != null && (string.IsNullOrEmpty(value) || current == value);
		}
	}

	/// <summary>
	/// 浏览器的屏幕：可用的大小取插件在宿主页面中的大小（宿主不给出屏幕的大小）
	/// </summary>
	public static class Browser
	{
		public static double AvailableScreenHeight
		{
			get { return System.Windows.Application.Current.Host.Content.ActualHeight; }
		}

		public static double AvailableScreenWidth
		{
			get { return System.Windows.Application.Current.Host.Content.ActualWidth; }
		}
	}

	public static class BrowserUtils
	{
		/// <summary>
		/// 运行在产品自己的浏览器外壳中（同 CarpaBrowser.IsRunning）
		/// </summary>
		public static bool IsRunningInCarpaBrowser
		{
			get { return CarpaBrowser.IsRunning; }
		}

		/// <summary>
		/// 把相对于应用程序根的地址（可带 ~/）转成以 / 开头的路径；应用程序根是宿主页面所在的目录
		/// </summary>
		public static string ConvertUrl(string url)
		{
			// Absolute URLs and root-relative paths pass through unchanged.
			if (url.Contains("://") || url.StartsWith("/")) return url;

			if (url.StartsWith("~/")) url = url.Substring(2);

			string path = HtmlPage.Document.DocumentUri.AbsolutePath;

			// Example: host page /app/Default.aspx and url "~/Report.aspx" give /app/Report.aspx.
			return path.Substring(0, path.LastIndexOf('/') + 1) + url;
		}

		/// <summary>
		/// 把 text 编码为地址中的参数值
		/// </summary>
		public static string UrlEncode(string text)
		{
			// Null becomes an empty string, and spaces are encoded as %20.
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
