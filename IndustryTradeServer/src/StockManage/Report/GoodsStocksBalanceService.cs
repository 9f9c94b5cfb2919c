/*
 * Runs the page for the stock balance report, which becomes the stock list when IsGroup is true.
 * Initialize sets functionno before calling base.Initialize. It then uses IsGroup to pick the
 * title and visibility switches, stores permission results and accounting-period dates in the
 * context, and writes the login date into queryParams. SetQueryParams normalises the product
 * filter and picks the price caption. The grid methods build the GatherReport data sources from
 * the parameters they receive. The WebMethods map a price mode to a total column, a price column
 * or a caption.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using CommonServer.Report;


namespace IndustryTradeServer.StockManage.Report
{
    /// <summary> 库存明细表、库存列表 的页面方法</summary>
    public class GoodsStocksBalanceService : GatherReportParentService
    {
        public override void Initialize()
        {
            // Assigned before base.Initialize and then used for the cost-view and batch-detail
            // permission checks below.
            functionno = 1057;
            base.Initialize();

            bool isGroup = queryParams.GetValue<bool>("IsGroup");

            // Group mode shows the stock list; grouping controls and the assistant-unit button are
            // shown only outside it.
            Context["Title"] = isGroup ? "库存列表" : "库存余额表";
            Context["GroupNotShow"] = !isGroup;
            Context["IsShowAsstButton"] = !isGroup;
            Context["CheckViewCostNo"] = CommonFunc.CheckViewCost(functionno);                      //判断是否有权限显示成本单价
            Context["IsQuanYue"] = true;
            Context["GBDLL"] = isGroup;
            // Production batch display needs both the detail permission check and non-group mode.
            Context["IsShowProduct"] = (CommonFunc.GetDetailLimit(functionno, 36) && !isGroup);     //判断是否显示生产批号

            // The login date goes into queryParams rather than Context, so it travels with the
            // query parameters.
            queryParams["LoginDate"] = CurrentUser.GetCurrentLogOnDate();
            Context["sBeginDate"] = CommonFunc.CurrJxcPeriodToStartDate();
            string accountBegindate = "";
            string accountEnddate = "";
            // AccountDateEnds fills both strings by reference; they start empty and are copied to
            // the context afterwards.
            MonthCommon.AccountDateEnds(ref accountBegindate, ref accountEnddate);
            Context["AccountBeginDate"] = accountBegindate;
            Context["AccountEndDate"] = accountEnddate;
        }

        /// <summary> 获得进销存开始日期 </summary>
        [WebMethod]
        [NeedSyncProxy]
        public string CurrJxcPeriodToStartDate() {
            return CommonFunc.CurrJxcPeriodToStartDate();
        }

        /// <summary> 判断权限 </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckFun() {
            return CommonFunc.CheckFunction("库存明细表", CurrentUser.GetCurrentUserId());
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GoodsStocksBalanceDataSource(AppUtils.ConnectionString, queryParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams) {
            return new GoodsStocksBalanceDataSourceOther(AppUtils.ConnectionString, queryParams); 
        }

        protected override void SetQueryParams() {
            base.SetQueryParams();
            // An empty or missing PTypeId becomes "00000", and QueryAll is true exactly when the
            // id equals that value, so the root id and no id both query all products.
            if (string.IsNullOrEmpty(queryParams.GetValue<string>("PTypeId")))
                queryParams["PTypeId"] = "00000";
            queryParams["QueryAll"] = queryParams.GetValue<string>("PTypeId").Equals("00000");
            
            int PriceMode = queryParams.GetValue<int>("PriceMode");
            // A mode outside 1 to 8, including a missing one read as 0, gets the unit cost caption
            // from GetPriceName's default.
            Context["PriceName"] = GetPriceName(PriceMode);
            queryParams["IsShowDetail"] = CommonFunc.GetLimit(1709);
        }

        [WebMethod]
        public string GetTotalFiled(int pricemode) {
            string szTotal = "total";
            // The mode is appended as text without a range check, so mode 3 gives "total3" and
            // mode 0 gives "total0".
            szTotal = szTotal + pricemode;
            return szTotal;
        }

        [WebMethod]
        public string GetPriceFiled(int pricemode)
        {
            string szPrice = "";
            // Modes 1 to 8 map to a price column; any other mode returns an empty string, while
            // GetPriceName falls back to the cost caption.
            switch (pricemode)
            {
                case 1:
                    szPrice = "CostPrice";
                    break;
                case 2:
                    szPrice = "PrePrice1";
                    break;
                case 3:
                    szPrice = "PrePrice2";
                    break;
                case 4:
                    szPrice = "PrePrice3";
                    break;
                case 5:
                    szPrice = "PrePrice4";
                    break;
                case 6:
                    szPrice = "PrePrice5";
                    break;
                case 7:
                    szPrice = "PrePrice6";
                    break;
                case 8:
                    szPrice = "RecPrice";
                    break;
            }
            return szPrice;
        }

        [WebMethod]
        public string GetPriceName(int pricemode)
        {
            string PriceName = "";
            // Captions follow the same 1 to 8 numbering as GetPriceFiled, and an unknown mode gets
            // the mode 1 caption.
            switch (pricemode)
            {
                case 1:
                    PriceName = "单位成本";
                    break;
                case 2:
                    PriceName = "一级批发价";
                    break;
                case 3:
                    PriceName = "二级批发价";
                    break;
                case 4:
                    PriceName = "三级批发价";
                    break;
                case 5:
                    PriceName = "四级批发价";
                    break;
                case 6:
                    PriceName = "五级批发价";
                    break;
                case 7:
                    PriceName = "参考零售价";
                    break;
                case 8:
                    PriceName = "最近采购价";
                    break;
                default:
                    PriceName = "单位成本";
                    break;
            }
            return PriceName;
        }
    }
}
