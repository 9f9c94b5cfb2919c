/*
 * Calls server .ajax services as JSON POSTs, with each request built by CreateClient and
 * GetMethodUri. Call does this synchronously. BeginInvoke does it asynchronously and keeps each
 * WebClient in pendingClients until it completes, so Abort can cancel it. Answers go through
 * ReadResult, which throws WebServiceException for a server error, and HTTP failures go through
 * ReadError. WithSource then tags service errors with the text set by _AddClassMessage. The
 * waiting members only record state and display nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using Carpa.Common;

namespace Carpa.Net
{
	public delegate void WebServiceSucceedEventHandler();

	public delegate void WebServiceSucceedEventHandler<T>(T result);

	public delegate void WebServiceFailedEventHandler(Exception ex);

	/// <summary>
	/// 服务器端服务返回的错误
	/// </summary>
	public class WebServiceException : Exception
	{
		/// <summary>
		/// exceptionType is null when the answer could not be read as an object.
		/// </summary>
		public WebServiceException(string message, string exceptionType)
			: base(message)
		{
			ExceptionType = exceptionType;
		}

		/// <summary>
		/// 服务器端异常的类型全名
		/// </summary>
		public string ExceptionType { get; private set; }
	}

	/// <summary>
	/// 调用服务器端 .ajax 服务：POST 到“服务路径/方法名”，正文是参数 {参数名:值}，
	/// 服务器返回 {"result":值} 或 {"error":{"message":..,"type":..}}
	/// </summary>
	public class WebServiceProxy
	{
		private readonly string path;

		public WebServiceProxy(string path)
		{
			this.path = path;

			EnableShowWaiting = true;
		}

		/// <summary>
		/// 调用服务器时显示等待框（这里不显示，只记着）
		/// </summary>
		public bool EnableShowWaiting { get; set; }

		/// <summary>
		/// 调用服务器时使拥有它的窗体不可用（这里只记着）
		/// </summary>
		public bool AutoDisableOwningForm { get; set; }

		/// <summary>
		/// 等待框的文字；没有显示时为 null
		/// </summary>
		public string WaitingText { get; private set; }

		/// <summary>
		/// 显示等待框（owner 是盖住的窗体，为 null 时盖住整个页面），直到 HideWaiting
		/// </summary>
		public void ShowWaiting(object owner, string text)
		{
			// Null text becomes empty, so a non-null WaitingText on its own means the box is
			// shown.
			WaitingText = text ?? string.Empty;
		}

		public void HideWaiting()
		{
			WaitingText = null;
		}

		/// <summary>
		/// 调用超过 milliseconds 毫秒仍未返回时显示等待框，直到 HideWaiting（这里记着等待框已显示）
		/// </summary>
		public void ShowWaitingDelay(int milliseconds)
		{
			// milliseconds is not used; the box counts as shown at once.
			WaitingText = string.Empty;
		}

		private readonly List<WebClient> pendingClients = new List<WebClient>();

		/// <summary>
		/// 取消还没有返回的异步调用：它们的回调不再执行
		/// </summary>
		public void Abort()
		{
			WebClient[] clients;

			// Copies the list under the lock and cancels outside it, so completions removing
			// themselves do not change the list being walked.
			lock (pendingClients) clients = pendingClients.ToArray();

			foreach (WebClient client in clients) client.CancelAsync();
		}

		/// <summary>
		/// 服务相对于应用程序根的路径，如 MainFaceServer/MainFaceServer.SystemInfo.LogOnService.ajax
		/// </summary>
		public string Path
		{
			get { return path; }
		}

		/// <summary>
		/// 异步调用失败而调用方没有给 onFailure 时的处理者（没有时交给 HandleError）
		/// </summary>
		public event WebServiceFailedEventHandler FailedCallback;

		/// <summary>
		/// ReadResult still runs, so a server error reaches the failure handlers even though the
		/// result is discarded.
		/// </summary>
		public void Invoke(string methodName, IHashObject parameters, WebServiceSucceedEventHandler onSuccess, WebServiceFailedEventHandler onFailure = null)
		{
			BeginInvoke(methodName, parameters, delegate(string answer)
			{
				ReadResult(answer);

				if (onSuccess != null) onSuccess();
			}, onFailure);
		}

		public void Invoke<T>(string methodName, IHashObject parameters, WebServiceSucceedEventHandler<T> onSuccess, WebServiceFailedEventHandler onFailure = null)
		{
			BeginInvoke(methodName, parameters, delegate(string answer)
			{
				// Only a WebServiceException thrown here is routed to the failure handlers. Other
				// exceptions, from the conversion or from onSuccess, are not caught in
				// BeginInvoke.
				T result = JsonUtils.ToType<T>(ReadResult(answer));

				if (onSuccess != null) onSuccess(result);
			}, onFailure);
		}

		/// <summary>
		/// 同步调用，等待服务器返回；结果作为 IHashObject，没有结果时为 null
		/// </summary>
		public IHashObject Invoke(string methodName, IHashObject parameters)
		{
			// Blocks the calling thread. Errors are thrown as WebServiceException, or as the
			// WebException itself when the body holds no service error.
			return JsonUtils.ToType<IHashObject>(Call(methodName, parameters));
		}

		public T Invoke<T>(string methodName, IHashObject parameters)
		{
			return JsonUtils.ToType<T>(Call(methodName, parameters));
		}

		/// <summary>
		/// 打开服务器端页面：POST 到服务路径（不带方法名），正文是页面参数，返回页面的上下文
		/// </summary>
		internal IHashObject OpenPage(IHashObject pageParams)
		{
			// A null method name posts to the service path itself. A missing result gives an empty
			// HashObject, never null.
			return JsonUtils.ToType<IHashObject>(Call(null, pageParams)) ?? new HashObject();
		}

		private string classMessage;

		/// <summary>
		/// 记下服务器端实现这个服务的源文件，之后调用的错误以它为 Source
		/// </summary>
		protected void _AddClassMessage(string message)
		{
			classMessage = message;
		}

		private Exception WithSource(Exception ex)
		{
			// Returns the same instance so it can be used directly in a throw.
			if (classMessage != null && ex is WebServiceException) ex.Source = classMessage;

			return ex;
		}

		private object Call(string methodName, IHashObject parameters)
		{
			using (WebClient client = CreateClient())
			{
				try
				{
					return ReadResult(client.UploadString(GetMethodUri(methodName), "POST", JsonUtils.Serialize(parameters ?? new HashObject())));
				}
				catch (WebException ex)
				{
					throw WithSource(ReadError(ex));
				}
				catch (WebServiceException ex)
				{
					throw WithSource(ex);
				}
			}
		}

		/// <summary>
		/// 回调在 UI 线程上执行；失败时没有 onFailure 则交给 FailedCallback，再没有则交给 HandleError
		/// </summary>
		private void BeginInvoke(string methodName, IHashObject parameters, Action<string> onAnswer, WebServiceFailedEventHandler onFailure)
		{
			WebClient client = CreateClient();

			// The client is added before UploadStringAsync starts, so Abort can reach the call
			// from the outset.
			lock (pendingClients) pendingClients.Add(client);

			client.UploadStringCompleted += delegate(object sender, UploadStringCompletedEventArgs e)
			{
				lock (pendingClients) pendingClients.Remove(client);

				// The client is removed and disposed before any other check, so cancelled and
				// failed calls release it too.
				client.Dispose();

				// After Abort the call ends here: neither onAnswer nor any failure handler runs.
				if (e.Cancelled) return;

				// Reading the result and running every callback happen on the UI dispatcher, not
				// on the thread that raised the completion.
				Deployment.Current.Dispatcher.BeginInvoke(delegate
				{
					Exception error = e.Error;

					if (error == null)
					{
						try
						{
							onAnswer(e.Result);

							return;
						}
						catch (WebServiceException ex)
						{
							error = ex;
						}
					}
					else if (error is WebException)
					{
						error = ReadError((WebException)error);
					}

					WithSource(error);

					if (onFailure != null)
					{
						onFailure(error);
					}
					else if (FailedCallback != null)
					{
						FailedCallback(error);
					}
					else
					{
						HandleError(error);
					}
				});
			};

			client.UploadStringAsync(GetMethodUri(methodName), "POST", JsonUtils.Serialize(parameters ?? new HashObject()));
		}

		private Uri GetMethodUri(string methodName)
		{
			// With path "S/X.ajax" and methodName "Login", the relative address is
			// "S/X.ajax/Login" before BrowserUtils makes it absolute.
			return BrowserUtils.ToAbsoluteUri(BrowserUtils.ConvertUrl(methodName == null ? path : path + "/" + methodName));
		}

		private static WebClient CreateClient()
		{
			WebClient client = new BrowserWebClient();

			client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";

			return client;
		}

		private static object ReadResult(string answer)
		{
			IHashObject response = JsonUtils.Deserialize(answer) as IHashObject;

			if (response == null) throw new WebServiceException("服务器返回的内容无法识别：" + answer, null);

			// The error member is checked first, so an answer that has both error and result
			// throws.
			IHashObject error = response["error"] as IHashObject;

			if (error != null) throw new WebServiceException(error.GetValue<string>("message"), error.GetValue<string>("type"));

			return response["result"];
		}

		/// <summary>
		/// 服务器以错误状态返回时，正文里可能有服务的错误
		/// </summary>
		private static Exception ReadError(WebException ex)
		{
			if (ex.Response == null) return ex;

			try
			{
				using (System.IO.StreamReader reader = new System.IO.StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
				{
					// If the body parses with no error member, ReadResult returns normally and the
					// original WebException is returned below. Parse or stream failures also end
					// on that path.
					ReadResult(reader.ReadToEnd());
				}
			}
			catch (WebServiceException serviceError)
			{
				return serviceError;
			}
			catch (Exception)
			{
			}

			return ex;
		}

		/// <summary>
		/// 没有失败回调的错误交给应用程序的未处理异常，与 Silverlight 插件相同
		/// </summary>
		public static void HandleError(Exception ex)
		{
			Application app = Application.Current;

			// With no current application, or when RaiseUnhandledException returns false, the
			// error is thrown again wrapped in InvalidOperationException.
			if (app == null || app.RaiseUnhandledException(ex) == false) throw new InvalidOperationException(ex.Message, ex);
		}
	}

	public class PageServiceProxy : WebServiceProxy
	{
		public PageServiceProxy(string path)
			: base(path)
		{ }
	}
}
