// Stand-in for the Silverlight host (System.Windows and its sub-namespaces): only the types and
// members that the client calls, holding their state and raising their events; nothing is drawn.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Interop;

namespace System.Windows
{
	public class StartupEventArgs : EventArgs
	{
		public StartupEventArgs(IDictionary<string, string> initParams)
		{
			InitParams = initParams;
		}

		public IDictionary<string, string> InitParams { get; private set; }
	}

	public class ApplicationUnhandledExceptionEventArgs : EventArgs
	{
		public ApplicationUnhandledExceptionEventArgs(Exception ex)
		{
			ExceptionObject = ex;
		}

		public Exception ExceptionObject { get; private set; }

		public bool Handled { get; set; }
	}

	public class Application
	{
		public Application()
		{
			Current = this;
			Host = new SilverlightHost();
			Resources = new ResourceDictionary();
		}

		public static Application Current { get; private set; }

		public SilverlightHost Host { get; private set; }

		public UIElement RootVisual { get; set; }

		public ResourceDictionary Resources { get; private set; }

		public event StartupEventHandler Startup;

		public event EventHandler Exit;

		public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

		/// <summary>
		/// The host's part: the plug-in has loaded the application from Host.Source and raises
		/// Startup with its init params on the UI thread.
		/// </summary>
		public void Start()
		{
			Deployment.Current.Dispatcher.BeginInvoke(delegate
			{
				if (Startup != null) Startup(this, new StartupEventArgs(Host.InitParams));
			});
		}

		/// <summary>
		/// The host's part: an exception that nothing caught on the UI thread goes to
		/// UnhandledException; true when a handler took it.
		/// </summary>
		public bool RaiseUnhandledException(Exception ex)
		{
			ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs(ex);

			if (UnhandledException != null) UnhandledException(this, e);

			return e.Handled;
		}

		/// <summary>
		/// The host's part when the page is closed.
		/// </summary>
		public void Shutdown()
		{
			if (Exit != null) Exit(this, EventArgs.Empty);

			Deployment.Current.Dispatcher.Shutdown();
		}
	}

	public delegate void StartupEventHandler(object sender, StartupEventArgs e);

	/// <summary>
	/// The application's package: its assemblies are loaded from the streams that the client
	/// downloaded.
	/// </summary>
	public class AssemblyPart
	{
		public string Source { get; set; }

		/// <summary>
		/// As in Silverlight, an assembly already loaded under the same name is handed back instead of a second copy.
		/// </summary>
		public Assembly Load(Stream assemblyStream)
		{
			MemoryStream memory = new MemoryStream();

			assemblyStream.CopyTo(memory);

			byte[] bytes = memory.ToArray();

			string name = Assembly.ReflectionOnlyLoad(bytes).FullName;

			foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (loaded.ReflectionOnly == false && loaded.FullName == name) return loaded;
			}

			return Assembly.Load(bytes);
		}
	}

	public class Deployment : DependencyObject
	{
		private static readonly Deployment current = new Deployment();

		public static Deployment Current
		{
			get { return current; }
		}
	}

	public class ResourceDictionary : Dictionary<object, object>
	{
		public bool Contains(object key)
		{
			return ContainsKey(key);
		}
	}
}

namespace System.Windows.Interop
{
	public class SilverlightHost
	{
		public SilverlightHost()
		{
			Content = new Content();
			InitParams = new Dictionary<string, string>();
		}

		/// <summary>
		/// The URI of the application package; the host sets it.
		/// </summary>
		public Uri Source { get; set; }

		public IDictionary<string, string> InitParams { get; private set; }

		public Content Content { get; private set; }
	}

	public class Content
	{
		public double ActualWidth { get; set; }

		public double ActualHeight { get; set; }

		public event EventHandler Resized;
	}
}
