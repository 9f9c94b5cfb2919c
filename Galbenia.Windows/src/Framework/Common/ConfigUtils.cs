/*
 * Configuration helpers: an asynchronous download whose result is read on the UI thread, a
 * cache-busting version number taken from a timestamp, and type lookup by name.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Browser;
using System.Reflection;
using System.Windows;
using Carpa.Common;
using Carpa.Net;

namespace Galbenia.Windows.Framework.Common
{
	/// <summary>
	/// 读取下载内容的方法，state 是下载时传入的对象
	/// </summary>
	public delegate void LoadStreamHandler(Stream stream, object state);

	public static class ConfigUtils
	{
		private static readonly DateTime versionBase = new DateTime(2000, 1, 1);

		/// <summary>
		/// 异步下载 url（相对于应用程序根），在 UI 线程上调用 load 读取，然后调用 onSuccess；
		/// 下载或读取失败交给 WebServiceProxy.HandleError，caption 说明下载的是什么
		/// </summary>
		public static void Download(string caption, string url, object state, LoadStreamHandler load, System.Action onSuccess)
		{
			WebClient client = new BrowserWebClient();

			client.OpenReadCompleted += delegate(object sender, OpenReadCompletedEventArgs e)
			{
				// The completion callback is marshalled to the UI dispatcher so that load and
				// onSuccess can touch UI objects.
				Deployment.Current.Dispatcher.BeginInvoke(delegate
				{
					try
					{
						if (e.Error != null) throw new InvalidOperationException(string.Format("下载{0}失败：{1}", caption, e.Error.Message), e.Error);

						using (Stream stream = e.Result)
						{
							load(stream, state);
						}
					}
					catch (Exception ex)
					{
						// Covers both download errors and exceptions thrown by load; returning
						// here skips onSuccess.
						WebServiceProxy.HandleError(ex);

						return;
					}
					finally
					{
						// Runs on both paths and before onSuccess, so the client is already
						// disposed when onSuccess runs.
						client.Dispose();
					}

					if (onSuccess != null) onSuccess();
				});
			};

			client.OpenReadAsync(BrowserUtils.ToAbsoluteUri(url), state);
		}

		/// <summary>
		/// 由修改时间得到版本号（自 2000-01-01 起的秒数），放在下载地址中使缓存失效
		/// </summary>
		public static int GetVersionTag(DateTime time)
		{
			// For example, 2000-01-02 00:00 gives 86400; any time before the base gives 0.
			return (int)Math.Max(0, (time - versionBase).TotalSeconds);
		}

		/// <summary>
		/// 先在 assembly 中找，再按程序集限定名找；找不到抛出异常
		/// </summary>
		public static Type GetType(Assembly assembly, string typeFullName)
		{
			Type type = assembly == null ? null : assembly.GetType(typeFullName);

			// Falls back to Type.GetType, which can resolve an assembly-qualified name.
			if (type == null) type = Type.GetType(typeFullName);

			if (type == null) throw new InvalidOperationException(string.Format("没有找到类型“{0}”", typeFullName));

			return type;
		}
	}
}
