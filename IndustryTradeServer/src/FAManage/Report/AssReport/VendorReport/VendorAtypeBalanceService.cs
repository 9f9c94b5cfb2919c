/*
 * Report service for the vendor auxiliary balance. It copies one page parameter into another after
 * the base query setup, and fetches its grid table from AssReportDAL.ReportSupplierAtypeAccount.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;
using System.Data;

namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport
{
    public class VendorAtypeBalanceService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        protected override void SetQueryParams()
        {
            base.SetQueryParams();

            // Runs after base.SetQueryParams, so is_BtypeId ends up holding whatever is_Xtypeid
            // holds, overriding any value the base may have set.
            PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];            // InitPageParams 之前 PageParams注入的参数 是否按供应商明细汇总
        }

        /// <summary>
        /// 根绝按往来单位核算，查询余额表明细账数据源
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethodAttribute]
        public override DataTable GetDataSource(IHashObject param)
        {
            return AssReportDAL.ReportSupplierAtypeAccount(param);    // 供应商辅助核算余额表 
        }
    }
}
