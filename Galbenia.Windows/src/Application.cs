/*
 * Gives the client one shared server context. On Startup it reads the host's InitParams entry
 * "ServerContext" as JSON and wraps the resulting map in a ServerContext that replaces the static
 * default. Only then does it call DoStartup, so subclasses can read ServerContext and HasLogin
 * from DoStartup onward. GamlContext looks names up in the IHashObject it wraps, and ServerContext
 * adds nothing to it. An AbortException that reaches UnhandledException is marked handled and its
 * message is shown if it is not empty; other exceptions are left unhandled here.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using Carpa.Common;

namespace Galbenia.Windows
{
	/// <summary>
	/// 客户端程序的基类：启动时从宿主的 InitParams["ServerContext"]（服务器页面 Context 的 JSON）
	/// 读出服务器上下文，再调用 DoStartup
	/// </summary>
	public abstract class Application : System.Windows.Application
	{
		/// <summary>
		/// Starts as an empty map, so ServerContext is not null before Startup runs and reading it
		/// then finds no variables.
		/// </summary>
		private static ServerContext serverContext = new ServerContext(new HashObject());

		protected Application()
		{
			Startup += delegate(object sender, StartupEventArgs e)
			{
				string text;

				IHashObject values = null;

				if (e.InitParams != null && e.InitParams.TryGetValue("ServerContext", out text))
				{
					// If the text is not a JSON object, for example an array or a bare number, the
					// as-cast yields null and the empty map below is used.
					values = JsonUtils.Deserialize(text) as IHashObject;
				}

				serverContext = new ServerContext(values ?? new HashObject());

				DoStartup();
			};

			Exit += delegate { DoExit(); };

			// 中止操作的异常只把消息显示给用户
			UnhandledException += delegate(object sender, ApplicationUnhandledExceptionEventArgs e)
			{
				if (e.ExceptionObject is AbortException)
				{
					if (string.IsNullOrEmpty(e.ExceptionObject.Message) == false) Galbenia.Windows.Common.MessageBox.Show(e.ExceptionObject.Message);

					e.Handled = true;
				}
			};
		}

		public static ServerContext ServerContext
		{
			get { return serverContext; }
		}

		/// <summary>
		/// 服务器端是否已登录（服务器上下文的 hasLogin）
		/// </summary>
		public static bool HasLogin
		{
			// Convert.ToBoolean accepts the bool that JSON true becomes and strings such as
			// "True"; an int from JSON converts too, with 0 giving false.
			get { return ServerContext.VariableExists("hasLogin") && Convert.ToBoolean(ServerContext["hasLogin"]); }
		}

		protected virtual void DoStartup()
		{ }

		protected virtual void DoExit()
		{ }
	}

	/// <summary>
	/// 页面的变量（按名称），不存在的变量为 null
	/// </summary>
	public class GamlContext
	{
		private readonly IHashObject values;

		public GamlContext(IHashObject values)
		{
			this.values = values;
		}

		public object this[string name]
		{
			get { return values[name]; }
		}

		public bool VariableExists(string name)
		{
			return values.ContainsKey(name);
		}
	}

	/// <summary>
	/// 服务器传给客户端的变量，不存在的变量为 null
	/// </summary>
	public class ServerContext : GamlContext
	{
		public ServerContext(IHashObject values)
			: base(values)
		{ }
	}
}
