/*
 * Common base for stock gather reports. Initialize turns the cMode query value into display flags
 * and a detail right. SetQueryParams fixes PTypeId and Filter when IsGroup is off and picks the
 * function number from cMode. Both grid methods return the StockGather data sources, and
 * subclasses inherit all of this unchanged.
 */
using Galbenia.Web.Script;
using CommonServer.Report;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Report
{
    public abstract class StockGatherBaseService : GatherReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // cMode is read from a clone, so nothing here changes queryParams itself.
            IHashObject d = queryParams.Clone();

            string cMode = d.GetValue<string>("cMode");

            // Example: cMode "1" gives IsNotQty true, IsQuanYue true and IsShowDetail from
            // GetLimit(1709). cMode "0" gives IsNotQty false, IsShowSizeUpTotal false and
            // IsShowDetail from GetLimit(1821).
            Context["IsNotQty"] = cMode != "0";
            Context["IsQuanYue"] = cMode == "1";
            Context["ISGB"] = CheckNotCmsqHand();
            Context["IsShowSizeUpTotal"] = CheckNotCmsqHand() && cMode != "0"; 

            // isNotCM is fixed at false, so IsNotCM, GBNotCM and GatherNotCM all come out false
            // whatever cMode holds.
            bool isNotCM = false;
            Context["IsNotCM"] = isNotCM;
            Context["GBNotCM"] = CheckNotCmsqHand() ? isNotCM : false;
            Context["GatherNotCM"] = CheckNotCmsqHand() && isNotCM != false && cMode != "0";

            if (cMode == "1")
                Context["IsShowDetail"] = CommonFunc.GetLimit(1709);
            else
                Context["IsShowDetail"] = CommonFunc.GetLimit(1821);
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // With IsGroup false, both PTypeId "00000" and Filter 1 are set; with IsGroup true,
            // the values from the base call stay.
            if (!queryParams.GetValue<bool>("IsGroup"))
                queryParams["PTypeId"] = "00000";
            if (!queryParams.GetValue<bool>("IsGroup"))
                queryParams["Filter"] = 1;
            if (queryParams.GetValue<string>("cMode") == "1")
                functionno = 1633;
            else
                functionno = 1822;
        }

        #region 报表SQL实时运行。

        #endregion

        #region 报表SQL预存运行。

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockGatherDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary> 服务器分页 获取报表数据 </summary>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        #endregion


    }
}
