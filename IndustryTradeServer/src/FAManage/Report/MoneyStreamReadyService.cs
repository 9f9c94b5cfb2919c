/*
 * Backs the cash flow maintenance page. Initialize sets FunNo, runs base setup and puts the first
 * grid table into Context["dataSource"]. The web methods reload that grid, fetch one voucher's
 * detail, and lock, unlock or read a voucher's cash flow lock through ReportDAL. CashFlowIsLocked
 * reads the CashFlowLock column directly.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.Report;
namespace IndustryTradeServer.FAManage.Report
{
    /// <summary>
    /// 现金流量维护查询。
    /// 现金流量维护查询
    /// </summary>
    public class MoneyStreamReadyService : FAManageService
    {
        public override void Initialize()
        {//会计,出纳现金流量维护
            // FunNo is set before base.Initialize() runs, so it is already in PageParams during
            // that call.
            PageParams["FunNo"] = 1306;
            base.Initialize();
            // PageParams is cast through object to HashObject, which throws InvalidCastException
            // at run time if it is not one. Loading here gives the first render its grid data.
            DataTable dtShow = LoadGridData((HashObject)(object)this.PageParams);
            this.Context["dataSource"] = dtShow;
        }

        /// <summary>
        /// 加载Grid数据。
        /// 加载Grid数据
        /// </summary>
        /// <returns></returns>
        [WebMethod(true)]
        [NeedSyncProxy]
        public DataTable LoadGridData(HashObject hashObject)
        {
            DataTable[] dataTables = ReportDAL.P_XIWA_GetNdxForMoneyStream01(hashObject);
            // Only the first table returned by the procedure call is used, and any further tables
            // are discarded.
            return dataTables[0];
        }

        /// <summary>
        /// 查询具体的明细数据
        /// </summary>
        /// <returns></returns>
        [WebMethod(true)]
        [NeedSyncProxy]
        public DataTable GetAuditDetail(int nVchcode)
        {
            DataTable[] dataTables = ReportDAL.P_CW_GetMoneyStreamDly(nVchcode);
            return dataTables[0];
        }

        /// <summary>
        /// 对记账凭证进行现金流项目锁定和解锁
        /// </summary>
        /// <param name="nVchcode">凭证编号</param>
        /// <param name="nTag">锁定标识 0：解锁,1：锁定, 2:强制解锁 , -1：取数</param>
        /// <returns></returns>
        [WebMethod(true)]
        [NeedSyncProxy]
        public int P_CW_CashFluxLock(int nVchcode, int nTag)
        {
            // The tag passes through unchanged, and the DAL's integer result is returned as is.
            return ReportDAL.P_CW_CashFluxLock(nVchcode, nTag);
        }

        /// <summary>
        /// 判断现金流项目锁定是否锁定
        /// </summary>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        [WebMethod(true)]
        [NeedSyncProxy]
        public bool CashFlowIsLocked(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"SELECT CashFlowLock FROM dbo.T_CW_Dlyndx Where VchCode = @Vchcode";
                dbHelper.AddParameter("@Vchcode", vchcode);
                int bcashFlowLock = dbHelper.ExecuteIntSQL(sql);
                // Only a value of 1 counts as locked, and 0 or any other value reads as unlocked.
                return bcashFlowLock == 1;
            }
        }
    }
}
