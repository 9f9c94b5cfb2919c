/*
 * Adds no operations of its own and only binds the inherited selector members to a fixed service
 * path.
 */
namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
    using Carpa.Net;

    public class ExpenseBillByVchTypeServiceProxy : BaseBillSelectorServiceProxy
    {
        public ExpenseBillByVchTypeServiceProxy() : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.ExpenseBillByVchTypeService.ajax")
        {
        }
    }
}
