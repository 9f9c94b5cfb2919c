/*
 * Two services for the unit statement report: one adds custom and free columns keyed by voucher
 * type and builds the shared statement data sources. The other sets the query form's labels for
 * the receivable or payable side.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;


namespace IndustryTradeServer.CAManage.Report
{
    public class CTypeComeAndGoDetailService : CSComeAndGoDetailBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The numeric arguments are passed as-is to the base class helpers.
            this.AddUserDefineColumnByVchtype(11, 1, 16);
            this.AddFreedomColumnByVchtype(11, 0);
        }

        public override CommonServer.Report.BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new CSComeAndGoDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new CSComeAndGoDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }

    /// <summary>
    /// 客户往来对账单－查询条件服务端
    /// </summary>
    public class CSComeAndGoDetailQueryCondService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // "C" selects the receipt and receivable wording; any other cMode gets the payment and
            // payable wording. Equals is called on the value itself, so cMode must be present.
            if (PageParams.GetValue<string>("cMode").Equals("C"))
            {
                this.Context["CashText"] = "包含现收";
                this.Context["PreText"] = "预收账款";
                this.Context["ARAPText"] = "应收账款";
            }
            else
            {
                this.Context["CashText"] = "包含现付";
                this.Context["PreText"] = "预付账款";
                this.Context["ARAPText"] = "应付账款";
            }
        }
    }

}
