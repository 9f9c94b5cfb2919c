/*
 * Base for the reconciliation reports. Initialize sets IsGM to the inverse of the CMSQ check.
 * DuiZhang writes a WLDZ value into the rows of one voucher in a table named by the caller,
 * optionally limited to a single Dlyorder.
 */
using System.Text.RegularExpressions;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.CAManage.Report
{
    /// <summary>
    /// 来往对账
    /// </summary>
    public abstract class CSComeAndGoDetailBaseService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["IsGM"] = !CommonFunc.IsCMSQ();
        }

        [WebMethod]
        public bool DuiZhang(string dbname, int wldz, int vchtype, int vchcode,int usedtype,int dlyorder)
        {
            // Rejects a null table name or one with characters outside letters, digits,
            // underscore, dot and square brackets, because the name goes straight into the SQL
            // text.
            CommonFunc.CheckError(dbname == null || !Regex.IsMatch(dbname, @"^[A-Za-z0-9_\.\[\]]+$"), "对账失败！");
            // A dlyorder of 0 makes the last condition true, so every row of the voucher is
            // updated; any other value limits the update, e.g. dlyorder 3 touches only rows with
            // Dlyorder = 3.
            string sql = string.Format("update {0} set WLDZ = {1} where vchtype = {2} and vchcode = {3}  and ({4} = 0 or Dlyorder = {4})", dbname, wldz, vchtype, vchcode,dlyorder);
            bool result;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Updating zero rows still counts as success; only a negative count raises the
                // error.
                result = dbHelper.ExecuteIntSQL(sql) >= 0;
                CommonFunc.CheckError(!result, "对账失败！");
            }
            return result;
        }
    }
}
