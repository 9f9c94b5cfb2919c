/*
 * Binds a PageServiceProxy to the multi-settled subject service path, with no calls.
 */
namespace CommonServer.Bills.Subject.Proxy
{
	
	public class MultiSettledServiceProxy : Carpa.Net.PageServiceProxy
	{
		
		public MultiSettledServiceProxy():base("CommonServer/CommonServer.Bills.Subject.MultiSettledService.ajax")
		{
		}
	}
}
