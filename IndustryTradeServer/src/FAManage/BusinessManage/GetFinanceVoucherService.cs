/*
 * Backs the voucher lookup for the profit-and-loss transfer. One web method passes its filters to
 * BusinessManageDAL.P_CW_GetVoucherList. The other asks the fn_cw_VoucherIsSelected database
 * function about a mode and voucher code.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 结转损益凭证查询
    /// </summary>
    public class GetFinanceVoucherService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        [NeedSyncProxy, WebMethod]
        public DataTable P_CW_GetVoucherList(int modeNo, string beginDate, string endDate, int haveSelected, int vchcode)
        {
            return IndustryTradeServer.FAManage.DAL.BusinessManage.BusinessManageDAL.P_CW_GetVoucherList(modeNo, beginDate, endDate, haveSelected, vchcode);
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckVoucherIsSelected(int selectModeNo, int currentVchCode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Gives true only when ExecuteIntSQL returns exactly 1; any other result,
                // including 0, gives false.
                return dbHelper.ExecuteIntSQL(
                    string.Format(@"select dbo.fn_cw_VoucherIsSelected({0},{1}) as IsSelected", 
                    selectModeNo,currentVchCode)) == 1;
            }
        }
    }
}
