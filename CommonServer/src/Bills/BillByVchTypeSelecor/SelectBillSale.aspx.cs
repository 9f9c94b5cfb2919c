/*
 * Supplies the page that lists sale bills and their detail lines so a source bill can be picked.
 * Initialize builds two paged data sources from the page parameters, one for the bill list and one
 * for details. It also sets cost-view and additional flags from vchtype and sourcevchtype. Later
 * detail requests come through GetDetail, which routes to LoadDetailData and builds a new detail
 * source for each call.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    public partial class SelectBillSaleService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();

            // The master and detail sources each receive their own Clone() of PageParams rather
            // than PageParams itself.
            IHashObject master = PageParams.Clone();
            IHashObject detail = PageParams.Clone();
            Context["NdxData"] = new SelectBillSaleNdxDataSource(AppUtils.ConnectionString, (HashObject)master);
            Context["DetailData"] = new SelectBillSaleDlyDataSource(AppUtils.ConnectionString, (HashObject)detail);
            // A missing vchtype or sourcevchtype becomes 0 before being passed on.
            Context["CheckViewCost"] = CheckViewCost(PageParams.GetValue<int>("vchtype", 0));
            Context["IsAdditional"] = BillProcFactory.GetSelectBillAdditional(PageParams.GetValue<int>("sourcevchtype", 0));

        }
        
        [WebMethod, NeedSyncProxy]
        public DataTable GetDetail(IHashObject queryParams)
        {
            return LoadDetailData(queryParams);
        }

        protected override DataTable LoadDetailData(IHashObject param)
        {
            // A new detail source is built per call from the supplied parameters. An empty result
            // is replaced with a fresh DataTable that has no columns.
            SelectBillSaleDlyDataSource db = new SelectBillSaleDlyDataSource(AppUtils.ConnectionString, (HashObject)param);
            DataTable dd = db.QueryData;
            if (dd.Rows.Count > 0)
                return dd;
            else
                return new DataTable();
        }
    }

    [Serializable]
    [DelayQueryAttribute]
    public class SelectBillSaleNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public SelectBillSaleNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }
        
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Absent filter keys are sent as empty strings. CTypeId2 is bound to @SettleBtypeId,
            // and the operator id always comes from the current user, not from the parameters.
            dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate", ""));
            dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate", ""));
            dbHelper.AddParameter("@CtypeId", queryParams.GetValue<string>("CTypeId", ""));
            dbHelper.AddParameter("@SettleBtypeId", queryParams.GetValue<string>("CTypeId2", ""));
            dbHelper.AddParameter("@PtypeID", queryParams.GetValue<string>("PTypeId", ""));
            dbHelper.AddParameter("@MtypeID", queryParams.GetValue<string>("MTypeId", ""));
            dbHelper.AddParameter("@BillNumber", queryParams.GetValue<string>("BillNumber", ""));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            // A non-empty NdxProcName in the parameters replaces the default procedure, and the
            // same parameter set is bound either way.
            if (!string.IsNullOrEmpty(queryParams.GetValue<string>("NdxProcName")))
                return dbHelper.ExecuteProcedure(queryParams.GetValue<string>("NdxProcName"));
            return dbHelper.ExecuteProcedure("P_Jxc_SelectBill_SaleNdx");
            
        }
        
    }
    [Serializable]
    [DelayQueryAttribute]
    public class SelectBillSaleDlyDataSource : XWDbPagerDataSource<HashObject>
    {
        public SelectBillSaleDlyDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Without a vchcode (missing or 0), no query runs and an empty table comes back.
            if (queryParams.GetValue<int>("vchcode", 0) == 0)
                return new DataTable();

            return BillProcFactory.P_Jxc_SelectBill_SaleDly(queryParams);
        }
    }
}
