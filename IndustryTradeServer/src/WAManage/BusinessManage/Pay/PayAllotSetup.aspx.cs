/*
 * Serves a page that assigns payroll amounts to accounting subjects. Initialize places the stored
 * PayAllotSetup setting into the page context, and SetSysValue writes back that one setting.
 * GetPayAllotSetup reads the rows, and IsCheckSubject reports whether a subject has any check flag
 * set. SaveData runs one procedure inside a single transaction, first with @Type D and then once
 * per item with @Type A.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Collections;

namespace IndustryTradeServer.WAManage.BusinessManage.Pay
{
    public class GZPayAllotSetupService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["AllotType"] = CommonFunc.GetSysValue("PayAllotSetup");
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetPayAllotSetup(char cShowType)
        {
            return GZDbHelp.GetPayAllotSetup(cShowType);
        }

        /// <summary>
        /// 根据科目类型判断该科目是否允许修改
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool IsCheckSubject(string atypeid)
        {
            // Apostrophes are doubled so the id stays inside the quoted literal, for example O'X
            // becomes 'O''X'. A null id is searched as an empty string.
            string strCon = string.Format(@"SELECT count(typeid) From ATypeCW WHERE TypeID = '{0}' AND (CheckDep = 1 OR CheckBType = 1 OR CheckEType = 1 OR CheckQty = 1 OR CheckClient = 1 OR CheckMType = 1 OR CheckJType = 1)", (atypeid ?? "").Replace("'", "''"));
            // Returns true when any ATypeCW row with that TypeID has at least one of the seven
            // check flags equal to 1.
            return CommonFunc.GetIntValueFromSQL(strCon) > 0;
        }

        [WebMethod, NeedSyncProxy]
        public void SetSysValue(string name, string value)
        {
            // The ordinal comparison is case-sensitive, so a name such as "payallotsetup" throws
            // before anything is written.
            if (!string.Equals(name, "PayAllotSetup", StringComparison.Ordinal))
                throw new ArgumentException("name");
            CommonFunc.SetSysValue(name, value);
        }

        [WebMethod, NeedSyncProxy]
        public bool SaveData(IList data)
        {
            // An empty list returns true without creating a helper or running the D call, so
            // nothing in the database changes.
            if (data.Count == 0) return true;
            var dbHelper = AppUtils.CreateDBHelper();
            try
            {
                // The D call and every A call share this transaction, so they either all commit or
                // all roll back.
                dbHelper.BeginTransaction();
                try
                {
                    dbHelper.AddParameter("@Type", "D");
                    dbHelper.ExecuteNonQueryProcedure("P_XIWA_SetGZSalaryToCW");
                    HashObject obj;
                    foreach (var item in data)
                    {
                        // An item that is not a HashObject throws here, and the catch below turns
                        // that into a rollback.
                        obj = (HashObject)item;
                        // Each item sets all eleven parameters before its own call. A missing key
                        // falls back to "" for text fields or 0 for the three amounts.
                        dbHelper.AddParameter("@Type", "A");
                        dbHelper.AddParameter("@ETypeId", obj.GetValue<string>("etypeid", ""));
                        dbHelper.AddParameter("@ATypeId", obj.GetValue<string>("atypeid", ""));
                        dbHelper.AddParameter("@ATypeName", obj.GetValue<string>("atypename", ""));
                        dbHelper.AddParameter("@BTypeID", obj.GetValue<string>("btypeid", ""));
                        dbHelper.AddParameter("@EType", obj.GetValue<string>("etype", ""));
                        dbHelper.AddParameter("@ProjectID", obj.GetValue<string>("projectid", ""));
                        dbHelper.AddParameter("@MTypeID", obj.GetValue<string>("mtypeid", ""));
                        dbHelper.AddParameter("@DebitQty", obj.GetValue<double>("debitqty", 0));
                        dbHelper.AddParameter("@LendQty", obj.GetValue<double>("lendqty", 0));
                        dbHelper.AddParameter("@Total", obj.GetValue<double>("total", 0));
                        dbHelper.ExecuteNonQueryProcedure("P_XIWA_SetGZSalaryToCW");
                    }

                    dbHelper.CommitTransaction();
                    return true;
                }
                catch
                {
                    // Any exception, whether a failed cast or a procedure error, undoes the D call
                    // and all earlier A calls. The error is reported as false rather than
                    // rethrown.
                    dbHelper.RollbackTransaction();
                    return false;
                }
            }
            finally
            {
                // This runs after a commit, a rollback or an exception from BeginTransaction, so
                // the helper is disposed on every path.
                if (dbHelper != null)
                    dbHelper.Dispose();
            }
        }

        private System.Data.Common.DbParameter CreateParam(System.Data.Common.DbCommand command, string name, Object value)
        {
            System.Data.Common.DbParameter sqlParam = command.CreateParameter();
            sqlParam.ParameterName = name;
            sqlParam.Value = value;
            return sqlParam;
        }
    }
}
