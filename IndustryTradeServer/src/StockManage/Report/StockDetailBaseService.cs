/*
 * Abstract base for stock detail reports whose function number depends on the cMode page
 * parameter. Initialize maps cMode to a function number before the base setup and sets IsGM in
 * Context to the negation of CommonFunc.IsCMSQ. SetQueryParams adjusts functionno before
 * base.SetQueryParams and overwrites several query flags after it. Both grid factories build
 * StockListDetailByStock sources. StockAUnitQtyDetailService inherits all of this unchanged.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    public abstract class StockDetailBaseService : DetailReportParentService
    {
        public override void Initialize()
        {
            // Resolved before base.Initialize so the base setup sees the function number for this
            // mode.
            functionno = GetFunctionNo(PageParams.GetValue<string>("cMode"));
            base.Initialize();
            IHashObject temp = queryParams;
            string rPtypeID = temp.GetValue<string>("cMode");

            Context["IsGM"] = !CommonFunc.IsCMSQ();
        }

        private int GetFunctionNo(string cmode)
        {
            HashObject maps = new HashObject();
            maps["3"] = 1709;
            maps["4"] = 1821;
            maps["6"] = 1057;
            // Unlisted or missing modes give 0. Example: cMode "4" gives 1821, while "5" gives 0.
            return maps.GetValue<int>(cmode, 0);
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockListDetailByStockDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockListDetailByStockDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        protected override void SetQueryParams()
        {
            // Mode 3 forces 1709 before the base step, whatever Initialize chose.
            if (queryParams.GetValue<string>("cMode") == "3")
                functionno = 1709;

            base.SetQueryParams();
            // LMode is forced to 0 in every mode except "4", where the base step's value is kept.
            // GoodsNo and CostMode are always reset to 0.
            if (queryParams.GetValue<string>("cMode") != "4")
                queryParams["LMode"] = 0;
            queryParams["GoodsNo"] = 0;
            queryParams["IsCM"] = CommonFunc.IsCMSQ();
            queryParams["CostMode"] = 0;
        }

        [WebMethod, NeedSyncProxy]
        public virtual bool CheckFun()
        {
            // Checks the fixed function name against the current user's id.
            return CommonFunc.CheckFunction("库存数量明细表", CurrentUser.GetCurrentUserId());
        }

    }

    public class StockAUnitQtyDetailService : StockDetailBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
