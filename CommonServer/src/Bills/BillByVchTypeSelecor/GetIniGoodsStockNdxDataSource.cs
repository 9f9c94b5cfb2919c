/*
 * Paged data source for the index list of opening stock bills; it stores the query parameters, and
 * each query passes them to BillProcFactory.P_JXC_GetIniGoodsStockBill through LoadDataByProc.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    [Serializable]
    public class GetIniGoodsStockNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public GetIniGoodsStockNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            return LoadDataByProc(queryParams);
        }

        private DataTable LoadDataByProc(HashObject param)
        {
            return BillProcFactory.P_JXC_GetIniGoodsStockBill(param);
        }
    }
}
