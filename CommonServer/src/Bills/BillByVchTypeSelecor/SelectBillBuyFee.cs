/*
 * Backs the fee-bill picker page, which shows a grid of bill headers and the detail lines of a
 * chosen bill. Initialize registers two paged sources in Context, NdxData for headers and
 * DetailData for lines, each on its own clone of PageParams. When a bill is picked, the client
 * calls GetDetail, which goes through LoadDetailData to build a fresh detail source and read its
 * QueryData.
 */
using System;
using System.Linq;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// 费用单选单页面类
    /// </summary>
    public class SelectBillBuyFeeService : BaseBillSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();

            //单据数据源初始化
            IHashObject ndxParam = PageParams.Clone();
            IHashObject detailParam = PageParams.Clone();

            Context["NdxData"] = new SelectBillBuyFeeNdxDataSource(AppUtils.ConnectionString, (HashObject)ndxParam);
            Context["DetailData"] = new SelectBillBuyFeeDlyDataSource(AppUtils.ConnectionString, (HashObject)detailParam);
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetDetail(IHashObject queryParams)
        {
            return LoadDetailData(queryParams);
        }

        protected override DataTable LoadDetailData(IHashObject param)
        {
            //单据数据源初始化
            SelectBillBuyFeeDlyDataSource dataSource = new SelectBillBuyFeeDlyDataSource(AppUtils.ConnectionString, (HashObject)param);

            DataTable dt = dataSource.QueryData;
            // An empty result is swapped for a new table without columns, so callers get no schema
            // either when the bill has no lines.
            if (dt.Rows.Count <= 0)
                return new DataTable();
            return dt;
        }
    }

    [Serializable]
    public class SelectBillBuyFeeNdxDataSource : XWDbPagerDataSource<HashObject>
    {
        public SelectBillBuyFeeNdxDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            //单据表头查询：
            return BillProcFactory.P_Jxc_SelectBill_BuyFeeNdx(queryParams);
        }
    }

    [Serializable]
    [DelayQuery]
    public class SelectBillBuyFeeDlyDataSource : XWDbPagerDataSource<HashObject>
    {
        public SelectBillBuyFeeDlyDataSource(string value, HashObject queryParams2)
            : base(value)
        {
            this.queryParams = queryParams2;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {        
            // vchcode defaults to 0 when absent, so before a bill is picked this returns an empty
            // table and the procedure is never called.
            if (queryParams.GetValue<int>("vchcode", 0) == 0)
                return new DataTable();

            //单据表体查询：
            return BillProcFactory.P_Jxc_SelectBill_BuyFeeDly(queryParams);
        }
    }
}
