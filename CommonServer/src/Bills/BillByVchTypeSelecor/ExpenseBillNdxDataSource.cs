/*
 * Paged data source for the loan bill index list; it keeps the query parameters it was given and
 * passes them to BillProcFactory.P_Jxc_DlyExpenseNdxQuery on each query.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    [Serializable]
    public class ExpenseBillNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public ExpenseBillNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            return BillProcFactory.P_Jxc_DlyExpenseNdxQuery(queryParams);
        }
    }
}
