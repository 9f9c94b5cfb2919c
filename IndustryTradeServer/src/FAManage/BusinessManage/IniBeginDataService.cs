/*
 * Manages beginning balances. It loads the entered beginning data, checks whether figures supplied
 * by a loader procedure would leave the class balances even, and saves them. CheckBalance fetches
 * the account classes, loads the extra figures through a plug-in procedure or the default one, and
 * folds them into per-class balances with preBalanceData. It then tests the sums for both
 * cbBalance and cbYearBalance. Initialize publishes the iniOver value, the IsGM flag, system
 * setting 88 and the account classes into Context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class IniBeginDataService : FAManageService
    {
        protected List<TAtypeClass> AtypeClass = new List<TAtypeClass>();
        protected IHashObjectList hsList = new HashObjectList();

        public override void Initialize()
        {
            base.Initialize();
            // IsAccount returns the iniOver value from T_GBL_SysDataCW as an integer, not a bool.
            Context["isAccount"] = IsAccount();
            Context["IsGM"] = CommonFunc.IsGM();
            Context["HasForegin"] = GlobalStaticParams.CheckSysCon(88);
            Context["AtypeClass"] = IniDAL.GetATypeClass();
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetGridData(string mode, string atypeId, int typeId, string operatorer)
        {
            return IniDAL.GetBeginData(mode, atypeId, typeId, operatorer);
        }

        [WebMethod, NeedSyncProxy]
        public DataRow GetAssistantInfo(string typeId)
        {
            return IniDAL.GetAssistantInfo(typeId);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetAtypeClass()
        {
            return IniDAL.GetATypeClass();
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckBalance(int importMode)
        {
            DataTable atypeClass = IniDAL.GetATypeClass();
            DataTable otherIniData = LoadOtherData(importMode);

            preBalanceData(importMode, otherIniData, ref atypeClass);

            // Pass 0 checks cbBalance and pass 1 checks cbYearBalance. A failing pass returns
            // false at once.
            for (int i = 0; i < 2; i++)
            {
                double debitCount = 0, lendCount = 0;
                for (int j = 0; j < atypeClass.Rows.Count; j++)
                {
                    var row = atypeClass.Rows[j];
                    // Classes with BalanceC 0 are left out. A value of 1 adds to the debit sum,
                    // and any other value adds to the lend sum.
                    if (AppUtils.ToInt32(row["BalanceC"]) == 0)
                        continue;
                    //借方
                    if (AppUtils.ToInt32(row["BalanceC"]) == 1)
                    {
                        if (i == 0)
                            debitCount += Convert.ToDouble(row["cbBalance"]);
                        else
                            debitCount += Convert.ToDouble(row["cbYearBalance"]);
                    }
                    else
                    {
                        if (i == 0)
                            lendCount += Convert.ToDouble(row["cbBalance"]);
                        else
                            lendCount += Convert.ToDouble(row["cbYearBalance"]);
                    }
                }
                // The test adds the two sums, so it passes when they cancel within 0.001. For
                // example, a debit sum of 500.0 with a lend sum of -500.0 gives 0 and passes.
                if (Math.Abs(lendCount + debitCount) > 0.001)
                    return false;
            }
            return true;
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject SaveOtherIniData(int importMode)
        {
            // Saving is delegated to the procedure with mode W, and its result hash is returned as
            // is.
            return IniDataProc.P_CW_CheckBeginData("W", importMode);
        }

        private DataTable LoadOtherData(int importMode)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string procName = "";
                // An active plug-in row can replace the procedure that supplies the data. With no
                // row or an empty name, the default P_CW_GetBizBeginData is used.
                string sql = "Select Top 1 ProcName From T_Inf_PlugIn_LoadBeginDataFromBusinessToFinance Where ModeStr = 'Get' and IsUse = 1";
                DataRow row = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
                if(row != null)
                    procName = row["procname"].ToString();
                if (string.IsNullOrEmpty(procName))
                    procName = "P_CW_GetBizBeginData";
                string returnMes;
                DataTable result = IniDAL.GetOtherIniData(dbHelper, importMode, procName, out returnMes);
                // A non-empty message from the procedure is passed to CheckError as a failure
                // before the table is returned.
                CommonFunc.CheckError(!string.IsNullOrEmpty(returnMes), returnMes);
                return result;
            }
        }

        /// <summary>
        /// 导入前验证平衡
        /// </summary>
        private void preBalanceData(int importMode, DataTable otherIniData, ref DataTable atypeClass)
        {
            // Fetches the beginning data with mode R and no filters. Rows with a non-zero SONNUM
            // are skipped below.
            DataTable atypeclass = IniDAL.GetBeginData("R", "", 0, "");//获取会计科目初始数量
            for (int i = 0; i < atypeclass.Rows.Count; i++)
            {
                var row = atypeclass.Rows[i];
                if (AppUtils.ToInt32(row["SONNUM"]) != 0)
                    continue;
                string atypeid = row["TYPEID"].ToString();
                double iniTotoalDebit, iniTotalLend, debit00, lend00; //本位币信息
                // Totals come from the loaded row with this atypeid when there is one, otherwise
                // from the row's own DEBITTTL00 and LENDTTL00. Only the first match is used.
                DataRow[] otherRows = otherIniData.Select("atypeid = '" + atypeid + "'");
                if (otherRows.Length == 0)
                {
                    iniTotoalDebit = Convert.ToDouble(row["DEBITTTL00"]);
                    iniTotalLend = Convert.ToDouble(row["LENDTTL00"]);
                }
                else
                {
                    var otherRow = otherRows[0];
                    iniTotoalDebit = Convert.ToDouble(otherRow["DEBITTTL00"]);
                    iniTotalLend = Convert.ToDouble(otherRow["LENDTTL00"]);
                }
                debit00 = Convert.ToDouble(row["DEBIT00"]);
                lend00 = Convert.ToDouble(row["LEND00"]);
                int index = GetAtypeClassIndex(atypeid, atypeClass);
                if (index == -1) continue;
                var rowClass = atypeClass.Rows[index];
                if (AppUtils.ToInt32(rowClass["BalanceC"]) != 0)
                {
                    // Example: totals of debit 300 and lend 100, with DEBIT00 50 and LEND00 20,
                    // add 200 to cbBalance and 300-100-50+20 = 170 to cbYearBalance. Classes with
                    // BalanceC 0 get nothing.
                    atypeClass.Rows[index]["cbBalance"] = Convert.ToDouble(rowClass["cbBalance"]) + iniTotoalDebit - iniTotalLend;
                    atypeClass.Rows[index]["cbYearBalance"] = Convert.ToDouble(rowClass["cbYearBalance"]) + iniTotoalDebit - iniTotalLend - debit00 + lend00;

                }
            }
        }

        private int GetAtypeClassIndex(string aTypeid, DataTable atypeClass)
        {
            // The class is found by the first five characters of the id, so every id sharing that
            // prefix adds to one class row. An id shorter than five characters makes Substring
            // throw.
            string typeid = aTypeid.Substring(0,5);
            for (int i = 0; i < atypeClass.Rows.Count; i++)
            {
                if (atypeClass.Rows[i]["TypeID"].ToString() == typeid)
                    return i;
            }
            return -1;
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckIniOver()
        {
            return CommonFunc.CheckIniOver();
        }

        private int IsAccount()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"SELECT SubValue FROM dbo.T_GBL_SysDataCW WHERE SubName = 'iniOver'";
                // ExecuteIntSQL returns the SubValue stored for iniOver as an int.
                return dbHelper.ExecuteIntSQL(sql);
            }
        }
    }
}
