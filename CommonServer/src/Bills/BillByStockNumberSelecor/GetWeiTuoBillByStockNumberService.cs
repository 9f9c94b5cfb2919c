/*
 * Supplies a selector page whose grid rows come from a pager data source. Initialize clones the
 * page parameters and hands them, with the connection string, to
 * GetWeiTuoBillByStockNumberDataSource. DoQuery on that source passes the stored parameters to
 * BillProcFactory. The abstract base class only calls PageService.Initialize.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillByStockNumberSelecor
{
    public abstract class BaseBillByStockNumberService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }

    /// <summary>
    /// 入库单选择
    /// </summary>
    public class GetWeiTuoBillByStockNumberService : BaseBillByStockNumberService
    {
        public override void Initialize()
        {
            base.Initialize();
            base.Context["Title"] = "入库单选择";
            // The data source is given a clone of the page parameters, not the original object.
            var param = base.PageParams.Clone();
            
            // The clone is cast to HashObject, so a clone of any other type would throw
            // InvalidCastException here.
            base.Context["NdxData"] = new GetWeiTuoBillByStockNumberDataSource(AppUtils.ConnectionString, (HashObject)param);
        }
    }

    /// <summary>
    /// 入库单查询
    /// </summary>
    [Serializable]
    public class GetWeiTuoBillByStockNumberDataSource : XWDbPagerDataSource<HashObject>
    {
        /// <summary>
        /// The parameters are kept in the inherited queryParams field. The class is Serializable,
        /// so everything stored there must serialize too.
        /// </summary>
        public GetWeiTuoBillByStockNumberDataSource(string value, HashObject queryParams) : base(value) 
        {
            this.queryParams = queryParams;
        }
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The supplied dbHelper is not used; the query runs through the factory with
            // queryParams only.
            return BillProcFactory.P_XIWA_GetWeiTuoBillByStockNumber(queryParams);
        }
    }
}
