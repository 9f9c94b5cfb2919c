/*
 * Supplies the purchase quality-inspection analysis report. The abstract base hands out the two
 * report data sources, passing the incoming queryParams straight through, and gives the page a
 * permission check it can call before opening detail. The concrete service fixes its function
 * number, then pins two query parameters after the base has filled them in.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using System.Data.Common;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 采购质检分析基类---------采购分析表(采购质检)的Database操作类
    /// </summary>
    public abstract class BuyQualityInspectionGatherBaseService : BaseReportService
    {
        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
        }
        #endregion

        #region 数据提供

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new BuyQualityInspectionGatherBaseDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new BuyQualityInspectionGatherBaseDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        #endregion

        #region Web方法
        [NeedSyncProxy, WebMethod]
        public bool GetLimitIntoDetail()
        {
            // Passes a fixed function code to CommonFunc.GetLimit and returns its result
            // unchanged.
            return ServerCommonLibrary.Common.CommonFunc.GetLimit(2193);
        }
        #endregion
    }

    /// <summary>
    /// 采购质检分析---------采购分析表(采购质检)的Database操作类
    /// </summary>
    public class BuyQualityInspectionGatherBService : BuyQualityInspectionGatherBaseService
    {
        #region 初始化
        public override void Initialize()
        {
            // Set before base.Initialize() so it is in place when the base initialization runs.
            this.functionno = 2191;
            base.Initialize();
        }
        #endregion

        #region 数据提供
        protected override void SetQueryParams()
        {
            // The base values are filled first, so the two assignments below override whatever the
            // base put under ShowAll and cMode.
            base.SetQueryParams();
            queryParams["ShowAll"] = 0;
            queryParams["cMode"] = "S";
        }
        #endregion
    }
}
