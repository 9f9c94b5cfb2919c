/*
 * Binds a PageServiceProxy to the query condition group name service path, with no calls.
 */
namespace CommonServer.CommonBox.Proxy
{
	
	public class QueryConditionGroupNameServiceProxy : Carpa.Net.PageServiceProxy
	{
		
		public QueryConditionGroupNameServiceProxy():base("CommonServer/CommonServer.CommonBox.QueryConditionGroupNameService.ajax")
		{
		}
	}
}
