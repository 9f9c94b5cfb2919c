/*
 * Query-condition page service. Setup puts the current period's start and end dates and a currency
 * list into the page context. A web method returns the voucher types from VoucherDAL.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;

namespace IndustryTradeServer.FAManage.Report
{
    /// <summary>
    /// 凭证类别常量， 用于查询条件的下拉框。
    /// </summary>
    public class VoucherCondService : FinancialParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Start and end dates both come from CommonFunc for the current period, so the page
            // opens with that period as its default range.
            base.Context["PeriodToStartDate"] = CommonFunc.CurrPeriodToStartDate(); 
            base.Context["PeriodToEndDate"] = CommonFunc.CurrPeriodToEndDate();
            base.Context["ForeignData"] = GetForeignData();
        }
        
       /// <summary>
       /// 获取外币
       /// </summary>
       /// <returns></returns>
        private DataTable GetForeignData()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            { 
                // A synthetic "all" row with foreignid 0 and Standard 1 is unioned in front of the
                // non-deleted currencies. Ordering by Standard descending, then foreignid, puts it
                // ahead of any other Standard 1 row with a larger id, so it heads the dropdown.
                return db.ExecuteSQL(@"select 0 as foreignid, '全部' as name, 1 as Standard 
                                             union all
                                             Select foreignid, name, Standard 
                                             From T_CW_Waibi where deleted <> 1 
                                             order by Standard desc,foreignid");
            }
        }

        /// <summary>
        /// 读取凭证字。
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataTable LoadVoucherType()
        {
            return VoucherDAL.LoadVoucherType();
        }
    }
}
