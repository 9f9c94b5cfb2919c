/*
 * Serves the account-set cleanup page, which lists voided vouchers and runs cleanup steps through
 * BusinessManageDAL. Initialize reads the current system period, puts it in Context and into
 * PageParams under IsAllPeriod, and then loads the grid with those PageParams before calling
 * base.Initialize. The remaining web methods pass their arguments straight to the matching DAL
 * calls and return the results unchanged.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using System.Data;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    /// 账套清理管理功能Service
    /// </summary>
    public class AccountCleanUpService : FAManageService
    {
        /// <summary>
        /// 初始化页面
        /// </summary>
        public override void Initialize()
        {
            //将当前系统期间记录
            string curPeriod = CommonFunc.GetSysValue("period");
            this.Context["curPeriod"] = curPeriod;
            // LoadGridData below is called with PageParams, so the period stored under IsAllPeriod
            // is part of the query it runs.
            this.PageParams["IsAllPeriod"] = curPeriod;//添加IsAllPeriod为期间赋值
            // The first grid rows are loaded during initialisation and stored in Context under
            // dataSource.
            this.Context["dataSource"] = LoadGridData(PageParams);
            base.Initialize();


        }

        /// <summary>
        /// 读取表格数据
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable LoadGridData(HashObject queryParams)
        {
            // Opens its own DbHelper from the connection string and disposes it once the first
            // result table is returned.
            using (DbHelper dbHelper = new DbHelper(AppUtils.ConnectionString))//数据库连接
            {
                //利用元规则
                DataTable[] dt = BusinessManageDAL.P_CW_GetZFDlyNdxList(dbHelper, queryParams);
                return dt[0];
            }
        }

        /// <summary>
        /// 作废回冲功能
        /// </summary>
        /// <param name="OldVchcode"></param>
        /// <param name="NewVchcode"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public HashObject P_CW_CreateDlyAgain(int OldVchcode, int NewVchcode, string ErrorMessage)
        {
            // All three arguments, including ErrorMessage, go straight to the DAL, and the
            // HashObject it returns is passed back unchanged.
            return BusinessManageDAL.P_CW_CreateDlyAgain(OldVchcode, NewVchcode, ErrorMessage);
        }

        /// <summary>
        /// 清理当前期间作废的和导入没有审核自动转入正式库的凭证 [有0个期间不需要建议创建新的存储过程 P_CW_CleanUpAdviceAccount]
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public HashObject P_CW_CleanUpVoucher(int vchcode, string ErrorMessage)
        {
            //账套清理对于导入没有审核考虑自动转入正式库的凭证回冲删除
            return BusinessManageDAL.P_CW_CleanUpVoucher(vchcode, ErrorMessage);
        }

        /// <summary>
        /// 账套清理
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public int P_CW_CleanUpAccount(int Period)
        {
            // Returns the DAL's integer result for the given period unchanged.
            return BusinessManageDAL.P_CW_CleanUpAccount(Period);
        }
    }
}
