/*
 * Serves a bill picker for sale offers. Initialize gives the header source and the detail source
 * each a separate clone of the page parameters. The clones are needed because these sources keep
 * the hash they receive rather than copying it. Header rows come from
 * P_Jxc_SelectBill_SaleOfferNdx. Detail rows come from P_Jxc_SelectBill_SaleOfferDly, but only
 * when a non-zero vchcode is given. GetDetail lets the client fetch detail rows on demand through
 * LoadDetailData.
 */
using System;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using Galbenia.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    public class SelectBillSaleOfferService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
            IHashObject hs1 = PageParams.Clone();
            IHashObject hs2 = PageParams.Clone();
            Context["NdxData"] = new SelectBillSaleOfferNdxDataSource(AppUtils.ConnectionString, (HashObject)hs1);
            Context["DetailData"] = new SelectBillSaleOfferDlyDataSource(AppUtils.ConnectionString, (HashObject)hs2);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetDetail(IHashObject queryParams)
        {
            return LoadDetailData(queryParams);
        }
        protected override DataTable LoadDetailData(IHashObject param)
        {
            // LoadDetailData builds a new detail source over the caller's hash and reads its
            // QueryData. A result with no rows, such as one for vchcode 0, is returned as a fresh
            // empty DataTable.
            SelectBillSaleOfferDlyDataSource reqDlyDataSource = new SelectBillSaleOfferDlyDataSource(AppUtils.ConnectionString, (HashObject)param);
            DataTable dt = reqDlyDataSource.QueryData;
            if (dt.Rows.Count <= 0)
                return new DataTable();
            return dt;
        }
    }

    [Serializable]
    public class SelectBillSaleOfferNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public SelectBillSaleOfferNdxDataSource(string value, HashObject queryParams): base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            return BillProcFactory.P_Jxc_SelectBill_SaleOfferNdx(queryParams);
        }
    }

    [Serializable]
    [DelayQuery]
    public class SelectBillSaleOfferDlyDataSource : XWDbPagerDataSource<HashObject>
    {
        public SelectBillSaleOfferDlyDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A missing or zero vchcode returns an empty table without calling the procedure.
            if (queryParams.GetValue<int>("vchcode", 0) == 0)
                return new DataTable();

            return BillProcFactory.P_Jxc_SelectBill_SaleOfferDly(queryParams);
        }
    }

}
