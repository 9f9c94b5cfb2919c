/*
 * Selector page for bill type 201 that offers both an index list and a detail list. Initialize
 * gives the index source and the detail source each a separate Clone of the page parameters.
 * GetDetail answers later detail requests by building a fresh GetIniGoodsStockDetailDataSource
 * from the caller's parameters.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    public class GetIniGoodsStockService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
            IHashObject ndxPageParams = PageParams.Clone();
            IHashObject detailPageParams = PageParams.Clone();
            Context["NdxData"] = new GetIniGoodsStockNdxDataSource(AppUtils.ConnectionString, (HashObject)ndxPageParams);
            Context["DetailData"] = new GetIniGoodsStockDetailDataSource(AppUtils.ConnectionString, (HashObject)detailPageParams);
        }

        protected override void SetFormTitleName()
        {
            Context["Title"] = string.Format("单据选择：{0}", GlobalStaticParams.GetBillName(201));
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetDetail(IHashObject queryParams)
        {
            return LoadDetailData(queryParams);
        }

        protected override DataTable LoadDetailData(IHashObject param)
        {
            GetIniGoodsStockDetailDataSource source = new GetIniGoodsStockDetailDataSource( AppUtils.ConnectionString, (HashObject) param); 
            DataTable dt = source.QueryData;
            // A table with rows is returned as loaded; otherwise a new DataTable is returned,
            // which has no columns.
            if (dt.Rows.Count > 0)
                return dt;
            return new DataTable();
        }
    }
}
