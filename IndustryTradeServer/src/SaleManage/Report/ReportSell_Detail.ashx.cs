/*
 * Base service for the sales detail report. It checks the bill configuration, sets the caption and
 * extra columns for its voucher type, fixes FunNo to 2211, and picks one of two goods-detail data
 * sources. BTypeSaleDetailService is a concrete form of it with no changes.
 */
using CommonServer;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SaleManage.Report
{
    /// <summary>
    /// 销售明细表
    /// </summary>
    public abstract class SaleDetailBaseService : DetailReportParentService
    {
        private string mode;
        private string modeName;

        public override void Initialize()
        {
            CommonFunc.CheckBillConfigForQuery(4);
            base.Initialize();
            this.Context["GoodsDetailCaption"] = "销售明细表";
            this.Context["queryParams"] = queryParams;
            this.Context["JustGM"] = false;
            AddUserDefineColumnByVchtype(11, 1, 16);
            AddFreedomColumnByVchtype(11, 0);
        }

        /// <summary>
        /// IsDBToPager chooses the source: true stores the GetGridData source under
        /// "dataSourceGather", false stores the server-pager source there, and both receive the
        /// same obj.
        /// </summary>
        public virtual void GetDetailByStock(HashObject obj)
        {
            if (this.IsDBToPager())
            {
                this.Context["dataSourceGather"] = GetGridData(obj);
            }
            else
            {
                this.Context["dataSourceGather"] = GetGridDataByServerPager(obj);
            }
        }

        /// <summary>
        /// 查询订单之类的常规操作
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // This is set after the base call, so 2211 replaces any FunNo that came with the
            // request.
            queryParams["FunNo"] = 2211;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GoodsDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// 通过数据库分页呈现数据;
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new GoodsDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    /// <summary>
    /// Adds nothing to the base and serves as the concrete, non-abstract form of the sales detail
    /// service.
    /// </summary>
    public class BTypeSaleDetailService : SaleDetailBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
