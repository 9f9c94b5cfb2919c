/*
 * Serves the stock-number picker page for inbound bills. Initialize sets the page title and places
 * a paged data source in Context under NdxData. That source is built from a clone of the page
 * parameters, keeps it, and passes it to a BillProcFactory stored-procedure call whenever it is
 * queried.
 */
using System;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillByStockNumberSelecor
{
    /// <summary>
    /// 入库单根据库存序列号 | 仓库（电子车牌）选择的挂账单列表页面类
    /// </summary>
    public class GetBookBillByStockNumberService : BaseBillByStockNumberService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["Title"] = "入库单选择";

            //单据数据源初始化
            IHashObject param = PageParams.Clone();

            Context["NdxData"] = new BookBillStockNumberDataSource(AppUtils.ConnectionString, (HashObject)param);
        }
    }

    [Serializable]
    public class BookBillStockNumberDataSource : XWDbPagerDataSource<HashObject>
    {
        public BookBillStockNumberDataSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The supplied dbHelper is not passed on; the whole query runs through the
            // BillProcFactory call with the stored parameters.
            return BillProcFactory.P_XIWA_GetBookBillByStockNumber(queryParams);
        }

    }
}
