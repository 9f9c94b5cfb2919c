/*
 * Backs the fixed asset bill list. SetQueryParams presets szcuroperateid and m2 to 0, and
 * Initialize then stores a FixedAssetBillDataSource in Context["dataSource"]. CheckIsdel reports
 * whether a bill has no detail rows or has its detail flagged as deleted. CheckFixAddRight checks
 * the current user's right to the add-fixed-asset function.
 */
using ServerCommonLibrary;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using System.Data;
using CommonServer.Report;

namespace IndustryTradeServer.PAManage.Report
{
    public class FixedAssetBillService : BusinessManage.FixedAssetBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["dataSource"] = GetGridData(queryParams);
        }

        protected override void SetQueryParams() 
        {
            base.SetQueryParams();
            queryParams["szcuroperateid"] = 0;
            queryParams["m2"] = 0;
        }

        public FixedAssetBillDataSource GetGridData(IHashObject param)
        {
            // Builds the source from the service's own queryParams field.
            return new FixedAssetBillDataSource(AppUtils.ConnectionString, queryParams as HashObject);
        }

        /// <summary>
        /// 删除固定资产单据前,判断该单据是否已审核
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public bool CheckIsdel(int code)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The SELECT is passed through CheckExists, and the result is read as an integer.
                string strSql = CheckExists("Select 1 from T_GD_fixdetail where vchcode  = @code");
                dbHelper.AddParameter("@code", code);

                // A result of 0 means there are no detail rows, so the bill counts as deletable.
                if (dbHelper.ExecuteIntSQL(strSql) == 0)
                    return true; // 明细不存在，判断正确
                                     
                strSql = "Select deleted from T_GD_fixdetail where vchcode  = @code";
                dbHelper.AddParameter("@code", code);
                // Reads the deleted flag from the first detail row for this bill.
                DataRow dr = dbHelper.ExecuteSingleRowSQL(strSql);

                // A flag of 0 returns false, and any other value returns true.
                if (AppUtils.ToInt32(dr["deleted"]) == 0)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// 检查固定资产增加权限
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void CheckFixAddRight()
        {
            // The condition passed is true when the user lacks the function, and it is paired with
            // the error message.
            CommonFunc.CheckError(!CommonFunc.CheckFunction("固定资产增加", CurrentUser.GetCurrentUserId())
               , "你没有增加固定资产的权限。");
        }

       
    } // end of class FixedAssetBillService
}
