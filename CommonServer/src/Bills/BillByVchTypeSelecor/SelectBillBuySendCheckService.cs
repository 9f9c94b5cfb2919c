/*
 * Serves the same selector layout as the QM check page, but its detail grid comes from a stored
 * procedure keyed by one vchcode. Initialize places a header source and a detail source in
 * Context, each built on its own clone of the page parameters. GetDetail builds a new detail
 * source from the client's parameters on each call.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 获取入库单数据
    /// </summary>
    public class SelectBillBuySendCheckService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
            var ndxPageParams = PageParams.Clone();
            var dlyPageParams = PageParams.Clone();
            Context["NdxData"] = new SelectBillBuySendCheckNdxDataSource(AppUtils.ConnectionString, (HashObject)ndxPageParams);
            Context["DetailData"] = new SelectBillBuySendCheckDlyDataSource(AppUtils.ConnectionString, (HashObject)dlyPageParams);
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetDetail(IHashObject queryParams)
        {
            return LoadDetailData(queryParams);
        }
        protected override DataTable LoadDetailData(IHashObject param)
        {
            // A result with rows is returned as is; an empty one is replaced by a column-less
            // DataTable.
            var dataSource = new SelectBillBuySendCheckDlyDataSource(AppUtils.ConnectionString, (HashObject)param);
            DataTable dt = dataSource.QueryData;
            if (dt.Rows.Count > 0)
            {
                return dt;
            }

            return new DataTable();
        }
    }

    [Serializable]
    public class SelectBillBuySendCheckNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public SelectBillBuySendCheckNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // Runs the BuySendCheckNdx procedure wrapper with the stored parameters; the supplied
            // dbHelper is not used.
            return BillProcFactory.P_Jxc_SelectBill_BuySendCheckNdx(queryParams);
        }
    }

    [Serializable]
    [DelayQuery]
    public class SelectBillBuySendCheckDlyDataSource : XWDbPagerDataSource<HashObject>
    {
        public SelectBillBuySendCheckDlyDataSource(string value, HashObject queryParams2)
            : base(value)
        {
            this.queryParams = queryParams2;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A missing or zero vchcode returns an empty table without calling the procedure.
            if (queryParams.GetValue("vchcode", 0) == 0)
            {
                return new DataTable();
            }
            return BillProcFactory.P_Jxc_SelectBill_BuySendCheckDly(queryParams);
        }


    }

}
