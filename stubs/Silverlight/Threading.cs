// Stand-in for the Silverlight host: the UI thread's dispatcher is a queue that the host's
// thread runs (Run) until the application shuts down; timers post their ticks to it.
using System.Collections.Concurrent;
using System.Threading;

namespace System.Windows.Threading
{
	public class DispatcherOperation
	{
	}

	public sealed class Dispatcher
	{
		private readonly BlockingCollection<System.Action> queue = new BlockingCollection<System.Action>();

		private Thread thread;

		public bool CheckAccess()
		{
			return thread == null || thread == Thread.CurrentThread;
		}

		public DispatcherOperation BeginInvoke(System.Action a)
		{
			queue.Add(a);

			return new DispatcherOperation();
		}

		public DispatcherOperation BeginInvoke(Delegate d, params object[] args)
		{
			return BeginInvoke(delegate { d.DynamicInvoke(args); });
		}

		private static readonly System.Action stop = delegate { };

		/// <summary>
		/// The host's message loop: runs the queued work on the calling thread until Shutdown,
		/// or until the timeout passes with nothing queued. Exceptions go to the application's
		/// UnhandledException, as the plug-in does.
		/// </summary>
		public void Run(TimeSpan idleTimeout)
		{
			thread = Thread.CurrentThread;

			System.Action work;

			while (queue.TryTake(out work, idleTimeout) && work != stop)
			{
				try
				{
					work();
				}
				catch (Exception ex)
				{
					if (ex is Reflection.TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;

					Application app = Application.Current;

					if (app == null || app.RaiseUnhandledException(ex) == false) throw;
				}
			}
		}

		public void Shutdown()
		{
			queue.Add(stop);
		}
	}

	public class DispatcherTimer
	{
		private Timer timer;

		public TimeSpan Interval { get; set; }

		public bool IsEnabled
		{
			get { return timer != null; }
		}

		public event EventHandler Tick;

		public void Start()
		{
			Stop();

			Dispatcher dispatcher = Deployment.Current.Dispatcher;

			Timer t = null;

			t = new Timer(delegate
			{
				dispatcher.BeginInvoke(delegate
				{
					// A tick queued before Stop is dropped.
					if (timer == t && Tick != null) Tick(this, EventArgs.Empty);
				});
			}, null, Interval, Interval);

			timer = t;
		}

		public void Stop()
		{
			if (timer != null)
			{
				timer.Dispose();

				timer = null;
			}
		}
	}
}
