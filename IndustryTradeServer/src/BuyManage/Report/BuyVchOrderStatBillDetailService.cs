/*
 * Backs an order detail report whose wording depends on the page's cMode. "I" gives purchase
 * wording and function 1675; any other value gives sales wording and function 1683. Initialize
 * builds the caption and grouping labels and adds user-defined and free columns. Both grid sources
 * call OperationReportProc.QueryVchOrderStatBillDetail with the page parameters.
 */
using System;
using System.Data;
using System.Web;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;


using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Proc;


using IndustryTradeServer.SaleManage.Report;

using CommonServer.Report;


namespace IndustryTradeServer.BuyManage.Report
{
    public class BuyVchOrderStatBillDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            queryParams = PageParams.Clone();
            int iChoiceType = PageParams.GetValue<int>("ChoiceType");
            string cMode = PageParams.GetValue<string>("cMode");

            // The caption's first word comes from ChoiceType: 0 gives stock item, 1 gives supplier
            // or customer depending on mode, and anything else gives staff. For example,
            // ChoiceType 1 with cMode "I" yields "供应商采购订单明细表".
            string caption1 = iChoiceType == 0 ? "存货" : (iChoiceType == 1 ? (cMode == "I" ? "供应商" : "客户") : "职员");
            string caption2 = cMode == "I" ? "采购" : "销售";
            // functionno must be set before base.Initialize reads it.
            this.functionno = cMode == "I" ? 1675 : 1683;
            base.Initialize();
            Context["FormCaption"] = string.Format("{0}{1}订单明细表", caption1, caption2);

            Context["GroupByModeOne"] = cMode == "I" ? "收货" : "发货";
            Context["GroupByModeTwo"] = cMode == "I" ? "未收货" : "未发货";
            Context["queryParams"] = queryParams;
            // Only cMode "S" shows stock quantity; every other mode, not just "I", leaves it
            // hidden.
            Context["IsShowStockQty"] = cMode == "S";
            AddUserDefineColumnByVchtype(150, 1, 3);
            AddFreedomColumnByVchtype(150, 0);
        }

        public override BaseReportPagerSource GetGridData(Galbenia.Web.Script.HashObject queryParams)
        {
            // The source is built from PageParams, the same parameters that Initialize cloned into
            // queryParams.
            return new VchOrderStatBillDetailSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new VchOrderStatBillDetailSourceOther(AppUtils.ConnectionString, (HashObject)PageParams);
        }
    }

    [Serializable]
    public class VchOrderStatBillDetailSource : BaseReportPagerSource
    {
        public VchOrderStatBillDetailSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            DataTable[] data = OperationReportProc.QueryVchOrderStatBillDetail(dbHelper, queryParams);

            // A second result table, when one is returned, becomes the totals table for the pager;
            // the first table holds the rows.
            if (data.Length > 1) doSumTable = data[1];
            return data[0];
        }
    }


    [Serializable]
    public class VchOrderStatBillDetailSourceOther : BaseReportPagerSourceOther
    {
        public VchOrderStatBillDetailSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override System.Data.DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            DataTable[] data = OperationReportProc.QueryVchOrderStatBillDetail(dbHelper, queryParams);
            // Only the row table is used here; any totals table is dropped.
            return data[0];
        }
    }
}
