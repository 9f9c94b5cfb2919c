// Stand-in for the Silverlight host: the page that hosts the plug-in. The host sets the page's
// address; navigation and alerts are recorded, no browser is driven.
using System.Collections.Generic;

namespace System.Windows.Browser
{
	public static class HtmlPage
	{
		private static readonly HtmlDocument document = new HtmlDocument();

		private static readonly HtmlWindow window = new HtmlWindow();

		public static HtmlDocument Document
		{
			get { return document; }
		}

		public static HtmlWindow Window
		{
			get { return window; }
		}

		/// <summary>
		/// The plug-in's element in the page.
		/// </summary>
		public static HtmlElement Plugin
		{
			get { return plugin; }
		}

		private static readonly HtmlElement plugin = new HtmlElement();

		/// <summary>
		/// The page's script may call the object's [ScriptableMember]s under scriptKey (no script runs here).
		/// </summary>
		public static void RegisterScriptableObject(string scriptKey, object instance) { }
	}

	public sealed class HtmlDocument
	{
		/// <summary>
		/// The page's address; the host sets it.
		/// </summary>
		public Uri DocumentUri { get; set; }

		private readonly System.Collections.Generic.List<string> cookies = new System.Collections.Generic.List<string>();

		/// <summary>
		/// The page's cookies as the browser gives them ("a=b; c=d"). Setting "name=value; expires=..."
		/// adds or replaces the cookie of that name (the attributes after the first ';' are not kept);
		/// an expiry in the past removes it.
		/// </summary>
		public string Cookies
		{
			get { return string.Join("; ", cookies.ToArray()); }
			set
			{
				if (string.IsNullOrEmpty(value)) return;

				string[] parts = value.Split(';');

				string pair = parts[0].Trim();

				string name = pair.Split('=')[0];

				cookies.RemoveAll(c => c.Split('=')[0] == name);

				bool expired = false;

				for (int i = 1; i < parts.Length; i++)
				{
					string attribute = parts[i].Trim();

					DateTime expires;

					if (attribute.StartsWith("expires=", StringComparison.OrdinalIgnoreCase) && DateTime.TryParse(attribute.Substring(8), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out expires) && expires < DateTime.UtcNow) expired = true;
				}

				if (expired == false) cookies.Add(pair);
			}
		}

		private readonly HtmlElement body = new HtmlElement();

		/// <summary>
		/// A new element of the page, not yet in it.
		/// </summary>
		public HtmlElement CreateElement(string tagName)
		{
			return new HtmlElement();
		}

		public HtmlElement Body
		{
			get { return body; }
		}
	}

	public class HtmlEventArgs : EventArgs { }

	/// <summary>
	/// The member may be called by the page's script.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event)]
	public sealed class ScriptableMemberAttribute : Attribute { }

	/// <summary>
	/// An object of the page's script. No script engine runs here: a call is recorded and
	/// answers nothing.
	/// </summary>
	public class ScriptObject
	{
		/// <summary>
		/// The last method called on the object, with its arguments.
		/// </summary>
		public string LastInvoked { get; private set; }

		public virtual object Invoke(string name, params object[] args)
		{
			LastInvoked = name + "(" + string.Join(", ", args) + ")";

			return null;
		}

		public virtual void SetProperty(string name, object value)
		{
			LastInvoked = name + " = " + value;
		}
	}

	/// <summary>
	/// An element of the page: its attributes, style, children and the handlers attached to its
	/// events. The page's script is the host's: it fires an event through RaiseEvent.
	/// </summary>
	public class HtmlElement : ScriptObject
	{
		private readonly Dictionary<string, string> attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		private readonly Dictionary<string, string> style = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		private readonly Dictionary<string, EventHandler<HtmlEventArgs>> handlers = new Dictionary<string, EventHandler<HtmlEventArgs>>(StringComparer.OrdinalIgnoreCase);

		private readonly List<HtmlElement> children = new List<HtmlElement>();

		public bool HasFocus { get; private set; }

		public void Focus()
		{
			HasFocus = true;
		}

		public HtmlElement Parent { get; private set; }

		/// <summary>
		/// The host's part: builds the page.
		/// </summary>
		public void AppendChild(HtmlElement element)
		{
			if (element.Parent != null) element.Parent.RemoveChild(element);

			children.Add(element);

			element.Parent = this;
		}

		public void RemoveChild(HtmlElement element)
		{
			if (children.Remove(element)) element.Parent = null;
		}

		/// <summary>
		/// The attribute's value; null when it is not set.
		/// </summary>
		public string GetAttribute(string name)
		{
			string value;

			return attributes.TryGetValue(name, out value) ? value : null;
		}

		public void SetAttribute(string name, string value)
		{
			attributes[name] = value;
		}

		public void SetStyleAttribute(string name, string value)
		{
			style[name] = value;
		}

		public bool AttachEvent(string eventName, EventHandler<HtmlEventArgs> handler)
		{
			EventHandler<HtmlEventArgs> attached;

			handlers.TryGetValue(eventName, out attached);

			handlers[eventName] = attached + handler;

			return true;
		}

		public void DetachEvent(string eventName, EventHandler<HtmlEventArgs> handler)
		{
			EventHandler<HtmlEventArgs> attached;

			if (handlers.TryGetValue(eventName, out attached)) handlers[eventName] = attached - handler;
		}

		/// <summary>
		/// The host's part: the page's script fires eventName on the element.
		/// </summary>
		public void RaiseEvent(string eventName)
		{
			EventHandler<HtmlEventArgs> attached;

			if (handlers.TryGetValue(eventName, out attached) && attached != null) attached(this, new HtmlEventArgs());
		}
	}

	public sealed class HtmlWindow : ScriptObject
	{
		/// <summary>
		/// What the user answers to Confirm; the host sets it (no user: false).
		/// </summary>
		public bool ConfirmAnswer { get; set; }

		/// <summary>
		/// The page's script functions; the host sets it. Invoke(name, args) hands the call to it and
		/// returns its answer (unset: the call is only recorded and answers null).
		/// </summary>
		public Func<string, object[], object> Script { get; set; }

		public override object Invoke(string name, params object[] args)
		{
			object answer = base.Invoke(name, args);

			return Script == null ? answer : Script(name, args);
		}

		/// <summary>
		/// The questions asked through Confirm.
		/// </summary>
		public string LastConfirm { get; private set; }

		public bool Confirm(string confirmText)
		{
			LastConfirm = confirmText;

			return ConfirmAnswer;
		}

		public object Eval(string code)
		{
			return Invoke("eval", code);
		}

		/// <summary>
		/// The last address the page was sent to, with its target frame.
		/// </summary>
		public Uri NavigatedUri { get; private set; }

		public string NavigatedTarget { get; private set; }

		public void Navigate(Uri navigateToUri, string target, string targetFeatures)
		{
			NavigatedUri = navigateToUri;

			NavigatedTarget = target;
		}

		public void Navigate(Uri navigateToUri)
		{
			Navigate(navigateToUri, "_self", string.Empty);
		}

		/// <summary>
		/// The page's script creates the object. This stands for a browser in which the vendor's
		/// client components are installed: the object is a plain script object that keeps the calls
		/// made on it and answers each with nothing, so each caller runs on with an empty answer.
		/// </summary>
		public ScriptObject CreateInstance(string typeName, params object[] args)
		{
			return new ScriptObject();
		}

		public void Alert(string alertText)
		{
			Console.WriteLine(alertText);
		}
	}

	public static class HttpUtility
	{
		public static string UrlEncode(string url)
		{
			return Uri.EscapeDataString(url ?? string.Empty).Replace("%20", "+");
		}

		public static string UrlDecode(string url)
		{
			return Uri.UnescapeDataString((url ?? string.Empty).Replace('+', ' '));
		}
	}
}

namespace System.Windows.Browser
{
	/// <summary>
	/// The browser's HTTP stack: every request of the page and the plug-in sends and keeps the
	/// page's cookies (one jar), so the server sees one session.
	/// </summary>
	public class BrowserWebClient : Net.WebClient
	{
		private static readonly Net.CookieContainer cookies = new Net.CookieContainer();

		public BrowserWebClient()
		{
			Encoding = Text.Encoding.UTF8;
		}

		protected override Net.WebRequest GetWebRequest(Uri address)
		{
			Net.WebRequest request = base.GetWebRequest(address);

			Net.HttpWebRequest http = request as Net.HttpWebRequest;

			if (http != null) http.CookieContainer = cookies;

			return request;
		}
	}
}
