/*
 * Manages cash flow direction types. Initialize loads the grid through LoadGridData into
 * Context["dataSource"]. DeleteEMoneyStreamTypeInfo sends a fixed-shape parameter array to the
 * delete procedure. GetMoneyStreamAtypeName looks up the full name of the debit-side or lend-side
 * account for a cash flow item.
 */
using System;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;
using System.Data;
using CommonServer.Common;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.FAManage.Report
{
    /// <summary>
    /// 现金流量方向类型
    /// </summary>
    public class EMoneyStreamTypeService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
            
            Context["dataSource"] = LoadGridData();
        }

        /// <summary>
        /// 获取现金流量方向
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable LoadGridData()
        {
            return ReportDAL.GetEMoneyStreamType();
        }

        /// <summary>
        /// 删除
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void DeleteEMoneyStreamTypeInfo(HashObject hashObject)
        {
            // int.Parse throws when the id is not numeric. An id of 0 or below returns without
            // calling the DAL.
            int id = int.Parse(hashObject["id"].ToString());
            if (id <= 0)
                return;
            // The id goes into the first slot negated, so id 7 is sent as -7. The other slots hold
            // fixed empty strings and zeros.
            object[] param = {-1 * id, "", "", "", "", 0, 0, 0};
            ReportDAL.P_XIWA_DeleteMoneyStreamType(param);
        }

        [WebMethod, NeedSyncProxy]
        public string GetMoneyStreamAtypeName(int AMoneyId, string ADirection)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sSql = "";
                // Only the exact lowercase "d" selects the debit function. Any other value,
                // including "D", uses the lend function.
                if (ADirection.Equals("d"))
                    sSql = "Select AtypeFullName From dbo.GetMoneyStreamDebitAtype() Where MoneyId = @MoneyId"; 
                else
                    sSql = "Select AtypeFullName From dbo.GetMoneyStreamLendAtype() Where MoneyId = @MoneyId";
                                         

                db.AddParameter("@MoneyId", AMoneyId);
                // Yields the first row or null, and null becomes an empty string below.
                DataRow  dr= CommonFunc.ExecuteFirstRowSQL(db, sSql);
   
                // The lowercase column name still matches AtypeFullName, because DataTable column
                // lookup by name ignores case when the name is unambiguous.
                return dr == null ? "" :dr["atypefullname"].ToString();
            }
        }
    }
}
