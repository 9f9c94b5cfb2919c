/*
 * Carries two DataTable fields, PrevBill and NextBill, together as one result object.
 */
using System.Data;
namespace CommonServer.Bills
{
    public class RetViewBill
    {
        public DataTable PrevBill;
        public DataTable NextBill;
    }
}
