/*
 * UI helpers that mostly record state instead of drawing. Overlays are a counter, messages go to
 * the MessageBox list, and the CheckError overloads abort by throwing AbortException. ColorUtils
 * turns HTML color text into a brush.
 */
using System;
using System.Windows;

namespace Galbenia.Windows.Common
{
	public static class UIUtils
	{
		/// <summary>
		/// 插件在页面中的大小
		/// </summary>
		public static Size ApplicationHostSize
		{
			get
			{
				// Reads the actual size of the current application's content each time it is
				// called.
				System.Windows.Interop.Content content = System.Windows.Application.Current.Host.Content;

				return new Size(content.ActualWidth, content.ActualHeight);
			}
		}

		/// <summary>
		/// 遮罩层的层数：弹出的窗口显示时盖住其下的页面，不再接收输入
		/// </summary>
		public static int OverlayCount { get; private set; }

		/// <summary>
		/// 窗体中用的图片：按地址（如“/程序集;component/路径”）的图片源
		/// </summary>
		public static System.Windows.Media.ImageSource GetFormImageSource(Galbenia.Windows.Controls.Form form, string url)
		{
			// form is not used; relative and absolute addresses are both accepted.
			return new System.Windows.Media.Imaging.BitmapImage(new Uri(url, UriKind.RelativeOrAbsolute));
		}

		public static void ShowOverlay(UIElement owner)
		{
			// owner is not used; each call should be paired with a HideOverlay.
			OverlayCount++;
		}

		public static void HideOverlay()
		{
			// The count never goes below 0, so extra hides are ignored.
			if (OverlayCount > 0) OverlayCount--;
		}

		/// <summary>
		/// condition 为 true 时显示 message（不中止）
		/// </summary>
		public static void CheckAlert(bool condition, string message)
		{
			if (condition) MessageBox.Show(message);
		}

		/// <summary>
		/// condition 为 true 时不显示消息地中止
		/// </summary>
		public static void CheckError(bool condition)
		{
			if (condition) throw new Carpa.Common.AbortException();
		}

		/// <summary>
		/// 条件成立时中止当前操作，消息显示给用户
		/// </summary>
		public static void CheckError(this bool condition, string message)
		{
			if (condition) throw new Carpa.Common.AbortException(message);
		}

		/// <summary>
		/// condition 为 true 时以 string.Format(format, args) 为消息中止
		/// </summary>
		public static void CheckError(bool condition, string format, params object[] args)
		{
			// string.Format runs only when condition is true, so args are not formatted otherwise.
			if (condition) CheckError(true, string.Format(format, args));
		}

		/// <summary>
		/// 让用户确认（浏览器的确认框），返回用户是否确定
		/// </summary>
		public static bool Confirm(string message)
		{
			// Blocks until the user answers the browser's confirm dialog.
			return System.Windows.Browser.HtmlPage.Window.Confirm(message);
		}

		public static void ShowMessage(string message)
		{
			MessageBox.Show(message);
		}

		public static void ShowErrorMessage(string message)
		{
			// Same as ShowMessage, with no separate error style.
			MessageBox.Show(message);
		}
	}

	public static class ColorUtils
	{
		/// <summary>
		/// 颜色名（如 red）或 #RRGGBB、#AARRGGBB
		/// </summary>
		public static System.Windows.Media.SolidColorBrush CreateSolidColorBrush(string color)
		{
			// ColorTranslator from System.Drawing does the parsing, and the alpha it reports is
			// copied into the brush color.
			System.Drawing.Color c = System.Drawing.ColorTranslator.FromHtml(color);

			return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B));
		}
	}
}
