using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace Tests.Client
{
	/// <summary>
	/// A web server on this machine for the client's requests: answer(path and query, request body)
	/// gives the status and the bytes of the answer.
	/// </summary>
	internal sealed class LocalServer : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();

		public LocalServer(Func<string, string, byte[]> answer)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);

			probe.Start();

			int port = ((IPEndPoint)probe.LocalEndpoint).Port;

			probe.Stop();

			Url = "http://127.0.0.1:" + port + "/";

			listener.Prefixes.Add(Url);

			listener.Start();

			Thread thread = new Thread(delegate()
			{
				while (listener.IsListening)
				{
					HttpListenerContext context;

					try
					{
						context = listener.GetContext();
					}
					catch (Exception)
					{
						return;
					}

					string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();

					byte[] data = answer(context.Request.Url.PathAndQuery, body);

					context.Response.StatusCode = data == null ? 404 : 200;

					if (data != null) context.Response.OutputStream.Write(data, 0, data.Length);

					context.Response.Close();
				}
			});

			thread.IsBackground = true;

			thread.Start();
		}

		public string Url { get; private set; }

		/// <summary>
		/// The view at path as the web application ships it (GalreLix/...), or null where none is.
		/// </summary>
		public static byte[] SiteView(string path, [CallerFilePath] string thisFile = "")
		{
			string file = Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "GalreLix", path.TrimStart('/'));

			return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
