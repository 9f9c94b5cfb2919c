/*
 * Serves a selector that lists purchase bills. Initialize builds a header source and a detail
 * source from separate clones of the page parameters, plus a cost-view flag and an
 * additional-selection flag. Both sources are delay-query pagers. The header source passes the
 * date range, type ids, bill number and current user to a procedure. The detail source returns an
 * empty table until a vchcode is given. GetDetail lets the client reload the details for a chosen
 * bill.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;
using CommonServer.Report;
using ServerCommonLibrary.Proc;


namespace CommonServer.Bills.BillByVchTypeSelecor
{ 
	public class SelectBillBuyService : BaseBillSelectorService
	{ 
        public override void Initialize()
        {
            base.Initialize();
            // Each source gets its own clone, so a change to one source's parameters reaches
            // neither the other source nor PageParams.
            IHashObject NdxParams = PageParams.Clone();
            IHashObject DetailParams = PageParams.Clone();
            Context["NdxData"] = new SelectBillBuyNdxDataSource(AppUtils.ConnectionString, (HashObject)NdxParams);
            Context["DetailData"] = new SelectBillBuyDlyDataSource(AppUtils.ConnectionString, (HashObject)DetailParams);
            // vchtype defaults to 0 when the page does not pass it.
            Context["CheckViewCost"] = CheckViewCost(PageParams.GetValue<int>("vchtype",0));
            Context["IsAdditional"] = BillProcFactory.GetSelectBillAdditional(PageParams.GetValue<int>("sourcevchtype", 0));
        }

        [NeedSyncProxy]
        [WebMethod]
        public DataTable GetDetail(IHashObject queryParams)
        {
            return LoadDetailData(queryParams);
        }

       /// <summary>
       /// 加载明细
       /// </summary>
       /// <returns></returns>
       protected override DataTable LoadDetailData(IHashObject param)
       {
           // A new source is built on each call, and reading QueryData runs its query with the
           // given parameters.
           SelectBillBuyDlyDataSource SelectBillBuyDlyDataSource = new SelectBillBuyDlyDataSource(AppUtils.ConnectionString, (HashObject)param);
           DataTable dt = SelectBillBuyDlyDataSource.QueryData;
           // An empty result is replaced by a new DataTable with no columns, so the client gets
           // neither rows nor schema.
           if( dt.Rows.Count  > 0)
               return dt;
           else
               return new DataTable();
       }

	} 
    [Serializable]
    [DelayQuery]
    public class SelectBillBuyNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public SelectBillBuyNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Every filter defaults to an empty string, so the procedure receives "" rather than
            // null for a missing filter. Note that STypeId2 is sent as @SettleBtypeId.
            dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate", ""));
            dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate", ""));
            dbHelper.AddParameter("@StypeId", queryParams.GetValue<string>("STypeId", ""));
            dbHelper.AddParameter("@SettleBtypeId", queryParams.GetValue<string>("STypeId2", ""));
            dbHelper.AddParameter("@PtypeID", queryParams.GetValue<string>("PTypeId", ""));
            dbHelper.AddParameter("@MtypeID", queryParams.GetValue<string>("MTypeId", ""));
            dbHelper.AddParameter("@BillNumber", queryParams.GetValue<string>("BillNumber", ""));
            // The operator id comes from the current user, not from the client's parameters.
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // A non-empty NdxProcName in the parameters replaces the default procedure name.
            if( !string.IsNullOrEmpty(queryParams.GetValue<string>("NdxProcName") ) )
                return dbHelper.ExecuteProcedure(queryParams.GetValue<string>("NdxProcName"));
            else
                return dbHelper.ExecuteProcedure("P_Jxc_SelectBill_BuyNdx");
        }
    }


    [Serializable]
    [DelayQuery]
    public class SelectBillBuyDlyDataSource : XWDbPagerDataSource<HashObject>
    {
        public SelectBillBuyDlyDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A missing or zero vchcode returns an empty table without running the detail
            // procedure.
            if (queryParams.GetValue<int>("vchcode", 0) == 0)
                return new DataTable();
            else
            {
                // The detail procedure is called through BillProcFactory with the parameters only;
                // the dbHelper passed in is not used here.
                return BillProcFactory.P_Jxc_SelectBill_BuyDly(queryParams);
            }
        }

    }
}
