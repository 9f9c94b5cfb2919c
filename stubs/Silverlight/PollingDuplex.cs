// Stand-in for Silverlight's polling duplex binding (System.ServiceModel.PollingDuplex), which Mono
// does not have: it carries the calls as BasicHttpBinding does, the binding over which Mono serves the
// web application's PushService.svc, so a client registers and the server's callbacks cannot travel back.
namespace System.ServiceModel
{
	public class PollingDuplexHttpBinding : BasicHttpBinding
	{
		public PollingDuplexHttpBinding(System.ServiceModel.Channels.PollingDuplexMode duplexMode)
		{
		}
	}
}

namespace System.ServiceModel.Channels
{
	public enum PollingDuplexMode
	{
		MultipleMessagesPerPoll
	}
}
