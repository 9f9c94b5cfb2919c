/*
 * Supplies a fixed service path to its selector proxy base and adds no members of its own.
 */
using Carpa.Collections;
using Carpa.Net;
namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy {
	public class BillSearchBillServiceProxy : BaseBillSelectorServiceProxy {
		public BillSearchBillServiceProxy ()
			: base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.BillSearchBillService.ajax")
		{
		}
	}
}
