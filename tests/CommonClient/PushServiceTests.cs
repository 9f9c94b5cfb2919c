using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Xunit;

namespace Tests.CommonClient
{
	/// <summary>
	/// The push-service client as the log-on page creates it, against a service of the web
	/// application's push contract (GalreLix.IPushService) over the binding that Mono serves.
	/// </summary>
	[Collection("Client UI thread")]
	public class PushServiceTests
	{
		[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
		private class RecordingPushService : global::GalreLix.IPushService
		{
			public readonly List<string> Calls = new List<string>();

			public void Register(string account, string etypeid, string clientid)
			{
				lock (Calls) Calls.Add(account + "|" + etypeid + "|" + clientid);
			}
		}

		// A push service address on a free port of this machine.
		private static string FreeUrl()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return "http://127.0.0.1:" + port + "/PushService.svc";
		}

		private static ServiceHost Open(RecordingPushService service, string url)
		{
			ServiceHost host = new ServiceHost(service, new Uri(url));
			host.AddServiceEndpoint(typeof(global::GalreLix.IPushService), new BasicHttpBinding(), "");
			host.Open();
			return host;
		}

		private static void WaitFor(RecordingPushService service, int count)
		{
			for (int i = 0; i < 200; i++)
			{
				lock (service.Calls) if (service.Calls.Count >= count) return;
				Thread.Sleep(50);
			}
		}

		// The registration made when the client is created sends no account or operator; a later
		// one sends the current account and operator; both send the terminal's id.
		[Fact]
		public void ClientRegistersFirstWithoutThenWithTheCurrentOperator()
		{
			string url = FreeUrl();

			string dbName = GlobalStaticParams.CurrPubDbName, operatorName = GlobalStaticParams.CurrOperatorName;
			RecordingPushService service = new RecordingPushService();
			ServiceHost host = Open(service, url);
			try
			{
				PushServiceClientDelegate.CreateClient(url, true);
				WaitFor(service, 1);

				GlobalStaticParams.CurrPubDbName = "db1";
				GlobalStaticParams.CurrOperatorName = "张三";
				PushServiceClientDelegate.RegsiterCurrentClient();
				WaitFor(service, 2);
			}
			finally
			{
				PushServiceClientDelegate.Disconnect();
				host.Close();
				GlobalStaticParams.CurrPubDbName = dbName;
				GlobalStaticParams.CurrOperatorName = operatorName;
			}

			string id = PushServiceClientDelegate.ClientID;
			Assert.Equal(new[] { "||" + id, "db1|张三|" + id }, service.Calls);
		}

		// A client disconnected at logout is created anew at the next log-on, which registers
		// again.
		[Fact]
		public void ClientRegistersAgainAfterDisconnect()
		{
			string url = FreeUrl();

			RecordingPushService service = new RecordingPushService();
			ServiceHost host = Open(service, url);
			try
			{
				PushServiceClientDelegate.CreateClient(url, true);
				WaitFor(service, 1);
				PushServiceClientDelegate.Disconnect();

				PushServiceClientDelegate.CreateClient(url, true);
				WaitFor(service, 2);
			}
			finally
			{
				PushServiceClientDelegate.Disconnect();
				host.Close();
			}

			string id = PushServiceClientDelegate.ClientID;
			Assert.Equal(new[] { "||" + id, "||" + id }, service.Calls);
		}
	}
}
