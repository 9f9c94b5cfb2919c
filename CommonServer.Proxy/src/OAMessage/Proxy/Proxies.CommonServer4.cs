/*
 * Binds a PageServiceProxy to the message details service path, with no calls.
 */
namespace CommonServer.OAMessage.Proxy
{
	
	public class MessageDetailsServiceProxy : Carpa.Net.PageServiceProxy
	{
		
		public MessageDetailsServiceProxy():base("CommonServer/CommonServer.OAMessage.MessageDetailsService.ajax")
		{
		}
	}
}
