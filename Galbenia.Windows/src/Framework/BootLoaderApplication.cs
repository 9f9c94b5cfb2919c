/*
 * Application subclass that boots the client. DoStartup reads the configuration version and flags
 * from the server context. InitPlugin downloads a configuration zip, loading Client.config into
 * the ProductManager and every other entry as a plugin definition. Actions are then run by name,
 * either the login or desktop action at startup or any action through IActionExecutor. Before an
 * action runs, its plugin assembly and any attached plugins still needing download are fetched one
 * after another, and each zip's assemblies are loaded and its Plugin type registered. The managers
 * and the pending download state are static and shared by every caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using System.Text;
using Galbenia.Windows.Framework.Common;
using ICSharpCode.SharpZipLib.Core;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Framework.Plugins;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Framework.Models;
using Carpa.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;




namespace Galbenia.Windows.Framework
{
	/// <summary>
	/// 自定义的主程序，用来加载配置文件
	/// </summary>
	public class BootLoaderApplication : Application, IActionExecutor, IGetPluginObject
	{
		/// <summary>
		/// When the server context supplies "__DesktopAction", ShowDesktop runs it instead of the
		/// configured DesktopAction.
		/// </summary>
		private static string desktopActionForTest;
		private static ProductManager productManager;
		private static PluginManager pluginManager;
		/// <summary>
		/// Sent as the v parameter of the configuration URL, so the URL differs for each
		/// configuration version.
		/// </summary>
		private static int configsVersionTag;
		/// <summary>
		/// Each context holds one pending download chain; starting another chain that needs a
		/// download replaces it.
		/// </summary>
		private static DownloadContext downloadContext;
		private static ExecuteContext executeContext;

		private class DownloadContext
		{
			public System.Action OnSuccess { get; set; }

			public IList<Plugin> AttachActionPlugins { get; set; }
		}

		private class ExecuteContext
		{
			public Models.Action Action { get; set; }

			public ActionExecuteParam ExecuteParam { get; set; }

			public bool IsDesktop { get; set; }

			public IList<Plugin> AttachActionPlugins { get; set; }
		}
	
		private static BootLoaderApplication app;

		public BootLoaderApplication()
		{
			App = this;
		}

		public static BootLoaderApplication App
		{
			get { return app; }
			private set { app = value; }
		}

		#region 启动

		protected override void DoStartup()
		{
			// 服务器端传过来的客户端配置信息的版本号
			configsVersionTag = (int)Application.ServerContext["__ConfigsVersionTag"];

			FileDividePluginName = (bool)Application.ServerContext["__FileDividePluginName"];

			if (Application.ServerContext.VariableExists("__DesktopAction"))
			{
				desktopActionForTest = (string)Application.ServerContext["__DesktopAction"];
			}
		}

		public void InitPlugin(bool showMain = false)
		{
			string url = BrowserUtils.ConvertUrl("_FW/UI/XapDownload.gspx?Kind=Config&v=" + configsVersionTag);

			System.Action callback = null;

			// Without showMain, no action is started once the configuration has loaded.
			if (showMain)
			{
				callback = ExecuteMainAction;
			}

			ConfigUtils.Download("配置", url, null, DoLoadConfigs, callback);

			ActionManager.ActionExecutor = this;
		}
	
		internal static PluginManager PluginManager
		{
			get { return pluginManager; }
		}
		
		#endregion

		#region 下载配置

		/// <summary>
		/// 配置文件是否分开下载
		/// </summary>
		internal bool FileDividePluginName
		{
			get;
			private set;
		}

		/// <summary>
		/// Rebuilds both managers on every call. Each file entry is read as UTF-8 text. The
		/// StreamReader is left undisposed because disposing it would close the shared zip stream.
		/// </summary>
		private void DoLoadConfigs(Stream stream, object state)
		{
			productManager = new ProductManager();

			pluginManager = new PluginManager();

			using (ZipInputStream zipStream = new ZipInputStream(stream))
			{
				ZipEntry entry;

				while ((entry = zipStream.GetNextEntry()) != null)
				{
					if (entry.IsFile == false) continue;

					StreamReader reader = new StreamReader(zipStream, Encoding.UTF8);

					string content = reader.ReadToEnd();

					if (entry.Name == "Client.config")
					{
						productManager.Load(content);
					}
					else
					{
						Plugin plugin = pluginManager.LoadPlugin(entry.Name, content);

						// 如果是当前程序集则设置当前程序集

						string name = base.GetType().Assembly.FullName;

						// Keeps the simple assembly name before the first comma of FullName. A
						// plugin with that name is given the running assembly, so it is never
						// downloaded.
						name = name.Substring(0, name.IndexOf(','));

						if (name.Equals(plugin.Name))
						{
							plugin.PluginAssembly = base.GetType().Assembly;
						}

						plugin.LastModifiedTime = entry.DateTime;
					}
				}
			}

			pluginManager.Init();

			// DesktopAction is mandatory, while LoginAction may be empty.
			if (string.IsNullOrEmpty(productManager.DesktopAction)) throw new InvalidOperationException(string.Format("必须在“{0}”中指定 DesktopAction 属性", "Client.config"));
		}

		#endregion
	
		#region 执行动作（登录、桌面等）

		/// <summary>
		/// Shows the desktop when no login action is configured. If already logged in, it first
		/// makes sure the login action's plugins are downloaded, then shows the desktop; otherwise
		/// it shows the login action.
		/// </summary>
		private void ExecuteMainAction()
		{
			if (string.IsNullOrEmpty(productManager.LoginAction))
			{
				ShowDesktop();
			}
			else
			{
				if (Application.HasLogin)
				{
					DoDownlaodAction(productManager.LoginAction, ShowDesktop);
				}
				else
				{
					ShowLogin();
				}
			}
		}

		// for LoginForm

		private static void DoDownlaodAction(string actionName, System.Action onSuccess)
		{
			Models.Action actionModel = pluginManager.GetAction(actionName);

			Plugin plugin = actionModel.Plugin;

			IList<Plugin> attachActionPlugins = actionModel.NeedDownloadAttachActionPlugins;

			// 如果已下载了这个页的程序集

			if (plugin.PluginAssembly != null && attachActionPlugins.Count == 0)
			{
				onSuccess();

				return;
			}

			downloadContext = new DownloadContext();

			downloadContext.OnSuccess = onSuccess;

			downloadContext.AttachActionPlugins = attachActionPlugins;

			if (plugin.PluginAssembly == null)
			{
				DownloadPlugin(plugin, DownloadPlugin_SuccessForDownlaod);
			}
			else
			{
				DownloadPlugin_SuccessForDownlaod();
			}
		}

		/// <summary>
		/// Takes attached plugins one at a time from the front and passes itself as the download
		/// callback, so downloads run in sequence. With [A, B], A downloads, then B, then the list
		/// is empty and OnSuccess runs.
		/// </summary>
		private static void DownloadPlugin_SuccessForDownlaod()
		{
			if (downloadContext.AttachActionPlugins.Count == 0)
			{
				downloadContext.OnSuccess();
			
				return;
			}

			Plugin attachActionPlugin = downloadContext.AttachActionPlugins[0];

			downloadContext.AttachActionPlugins.RemoveAt(0);

			DownloadPlugin(attachActionPlugin, DownloadPlugin_SuccessForDownlaod);
		}

		// for Login

		public static void ShowLogin()
		{
			DoExecuteAction(productManager.LoginAction, null, true);
		}

		// for LoginForm

		public static void ShowDesktop()
		{
			string actionName = string.IsNullOrEmpty(desktopActionForTest) ? productManager.DesktopAction : desktopActionForTest;

			DoExecuteAction(actionName, null, true);
		}

		// for IActionExecutor.ExecuteAction

		void IActionExecutor.ExecuteAction(string actionName, ActionExecuteParam executeParam)
		{
			DoExecuteAction(actionName, executeParam, false);
		}

		/// <summary>
		/// Runs immediately when nothing needs downloading; otherwise it stores the request and
		/// resumes it from the download chain. The main plugin is fetched first.
		/// </summary>
		private static void DoExecuteAction(string actionName, ActionExecuteParam executeParam, bool isDesktop)
		{
			Models.Action actionModel = pluginManager.GetAction(actionName);

			Plugin plugin = actionModel.Plugin;

			IList<Plugin> attachActionPlugins = actionModel.NeedDownloadAttachActionPlugins;

			// 如果不需要下载则直接执行

			if (plugin.PluginAssembly != null && attachActionPlugins.Count == 0)
			{
				DoExecuteAction(actionModel, executeParam, isDesktop);

				return;
			}

			executeContext = new ExecuteContext();

			executeContext.Action = actionModel;

			executeContext.ExecuteParam = executeParam;

			executeContext.IsDesktop = isDesktop;

			executeContext.AttachActionPlugins = attachActionPlugins;

			if (plugin.PluginAssembly == null)
			{
				DownloadPlugin(plugin, DownloadPlugin_SuccessForExecute);
			}
			else
			{
				DownloadPlugin_SuccessForExecute();
			}
		}

		private static void DownloadPlugin_SuccessForExecute()
		{
			if (executeContext.AttachActionPlugins.Count == 0)
			{
				DoExecuteAction(executeContext.Action, executeContext.ExecuteParam, executeContext.IsDesktop);

				return;
			}

			Plugin attachActionPlugin = executeContext.AttachActionPlugins[0];

			executeContext.AttachActionPlugins.RemoveAt(0);
			
			DownloadPlugin(attachActionPlugin, DownloadPlugin_SuccessForExecute);
		}

		#endregion
	
		#region 下载插件

		/// <summary>
		/// The version tag derived from the plugin's last-modified time goes into the URL, and the
		/// plugin is passed as state for DoLoadPlugin.
		/// </summary>
		private static void DownloadPlugin(Plugin plugin, System.Action onSuccess)
		{
			int versionTag = ConfigUtils.GetVersionTag(plugin.LastModifiedTime);

			string url = BrowserUtils.ConvertUrl(string.Format("_FW/UI/XapDownload.gspx?Kind=Plugin&Name={0}&v={1}", plugin.Name, versionTag));

			ConfigUtils.Download("插件", url, plugin, DoLoadPlugin, onSuccess);
		}

		/// <summary>
		/// Loads every file entry as an assembly. The entry whose file name without extension
		/// matches plugin.Assembly ignoring case, such as "Sales.dll" for "sales", becomes
		/// PluginAssembly.
		/// </summary>
		private static void DoLoadPlugin(Stream stream, object state)
		{
			Plugin plugin = (Plugin)state;

			List<string> names = new List<string>();

			byte[] buffer = new byte[4 * 1024];

			Assembly assembly = null;
		
			using (ZipInputStream zipStream = new ZipInputStream(stream))
			{
				ZipEntry entry;

				while ((entry = zipStream.GetNextEntry()) != null)
				{
					if (entry.IsFile == false) continue;

					AssemblyPart part = new AssemblyPart();

					using (MemoryStream memStream = new MemoryStream())
					{
						StreamUtils.Copy(zipStream, memStream, buffer);

						memStream.Position = 0;

						assembly = part.Load(memStream);
					}

					string name = System.IO.Path.GetFileNameWithoutExtension(entry.Name);

					names.Add(name);

					if (string.Equals(name, plugin.Assembly, StringComparison.OrdinalIgnoreCase))
					{
						plugin.PluginAssembly = assembly;
					}
				}
			}

			assembly = plugin.PluginAssembly;

			// The error lists every assembly name found in the zip.
			if (assembly == null) throw new InvalidOperationException(string.Format("“{0}”中没找到程序集“{1}”", string.Join(",", names.ToArray()), plugin.Assembly));

			string typeName = string.Format("{0}.Plugin", plugin.Assembly);

			Type type = assembly.GetType(typeName);

			// A "{Assembly}.Plugin" type is optional, but when present it must implement IPlugin.
			// Register failures are wrapped with the type name.
			if (type != null)
			{
				object instance = Activator.CreateInstance(type);

				IPlugin plugInstance = instance as IPlugin;

				if (plugInstance == null) throw new InvalidOperationException(string.Format("“{0}”没有实现接口“Galbenia.Windows.Framework.IPlugin”", typeName));

				try
				{
					plugInstance.Register();
				}
				catch (Exception ex)
				{
					throw new InvalidOperationException(string.Format("调用“{0}”的 Register 接口失败", typeName), ex);
				}
			}
		}
		#endregion

		#region 执行动作（内部）

		/// <summary>
		/// Resolves the action type once and caches it on the model, but creates a new instance on
		/// every call. A desktop call only navigates when the action is a page action with a form;
		/// otherwise Execute is called.
		/// </summary>
		private static void DoExecuteAction(Models.Action actionModel, ActionExecuteParam executeParam, bool isDesktop)
		{
			if (actionModel.ActionType == null)
			{
				actionModel.ActionType = ConfigUtils.GetType(actionModel.Plugin.PluginAssembly, actionModel.TypeFullName);
				
				// 创建附加的动作对象

				actionModel.InitAttachActionsType();

			}

			IAction actionInstance = (IAction)Activator.CreateInstance(actionModel.ActionType);

			ApplyProperties(actionInstance, actionModel.Properties);

			IActionEx actionEx = actionInstance as IActionEx;

			Form form = null;

			if (actionEx != null)
			{
				actionEx.ActionName = actionModel.Name;

				if (executeParam != null)
				{
					actionEx.ExecuteParam = executeParam;
				}

				IPageAction pageAction = actionInstance as IPageAction;

				if (pageAction != null)
				{
					// 这个对象是各个动作实例共享的，所以要放在菜单执行事件中处理			
					Form executeForm = pageAction.Form;

					if (executeParam != null)
					{
						executeParam.RaiseExecuteEvent(executeForm);
					}

					PageActionExecuteParam pageExecuteParam = executeParam as PageActionExecuteParam;

					if (pageAction != null && pageExecuteParam != null)
					{
						pageAction.Form.FormParams = pageExecuteParam.FormParams;

						pageAction.Form.PageParams = pageExecuteParam.PageParams;

						// 如果 data 是 IHashObject 则用 data 检查，解决了默认选中记录在翻页时的问题

						if (pageExecuteParam.Value != null && pageExecuteParam.Value is IHashObject)
							pageAction.Form.CheckFormCanOpen(pageExecuteParam.Value as IHashObject);
						else
							pageAction.Form.CheckFormCanOpen(pageAction.Form.PageParams);
					}

					// Forms opened outside the desktop are tagged with their action name for the
					// MDI panel.
					if (executeForm != null && isDesktop == false)
					{
						MDIPanel.SetFormActionName(executeForm, actionModel.Name);
					}

					if (isDesktop)
					{
						form = executeForm;
					}
				}
			}

			if (form != null)
			{
				PageManager.DefaultAssembly = actionModel.Plugin.PluginAssembly;

				PageManager.Navigate(form);
			}
			else
			{
				actionInstance.Execute();
			}
		}

		/// <summary>
		/// Every configured property must be a public instance property of the action, or the
		/// method throws. Its text value is converted to the property's type before being set.
		/// </summary>
		private static void ApplyProperties(object instance, IList<Property> properties)
		{
			Type type = instance.GetType();

			BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;

			foreach (Property item in properties)
			{
				string name = item.Name;

				PropertyInfo info = type.GetProperty(name, flags);

				if (info == null) throw new InvalidOperationException(string.Format("类“{0}”没有属性“{1}”", type.FullName, name));

				object value = GamlUtils.ConvertPropValue(item.Value, name, info.PropertyType);

				GamlUtils.SetControlProp(instance, info, name, value);
			}
		}

		#endregion

		#region IGetPluginObject 成员

		/// <summary>
		/// Only the action's own plugin is fetched here, and synchronously; attached plugins are
		/// not downloaded.
		/// </summary>
		object IGetPluginObject.GetPluginObject(string actionName, params object[] args)
		{
			Models.Action actionModel = pluginManager.GetAction(actionName);

			Plugin plugin = actionModel.Plugin;

			// 相当于下载同步下载插件

			if (plugin.PluginAssembly == null) DownLoadPluginSync(plugin);

			var obj = GetPluginObject(actionModel, args);

			return obj;
		}

		/// <summary>
		/// Requests the same plugin zip as DownloadPlugin with Type=Text and loads it through
		/// DoLoadPlugin; the request is disposed even when loading throws.
		/// </summary>
		private void DownLoadPluginSync(Plugin plugin)
		{
			SyncXmlHttpRequest req = new SyncXmlHttpRequest();

			try
			{
				int versionTag = ConfigUtils.GetVersionTag(plugin.LastModifiedTime);

				string url = BrowserUtils.ConvertUrl(string.Format("_FW/UI/XapDownload.gspx?Kind=Plugin&Name={0}&v={1}&Type=Text", plugin.Name, versionTag));

				req.DownLoadFile(new Uri(url, UriKind.Relative), plugin, DoLoadPlugin);
			}
			finally
			{
				req.Dispose();
			}
		}

		private object GetPluginObject(Models.Action actionModel, params object[] args)
		{
			if (actionModel.ActionType == null)
			{
				actionModel.ActionType = ConfigUtils.GetType(actionModel.Plugin.PluginAssembly, actionModel.TypeFullName);

				// 创建附加的动作对象

				actionModel.InitAttachActionsType();
			}

			// The args select the constructor of the action type.
			var originalInstance = Activator.CreateInstance(actionModel.ActionType, args);

			return originalInstance;
		}

		#endregion
	}
}
