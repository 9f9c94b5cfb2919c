/*
 * Data access for voucher review: fetching vouchers for checking with account names filled in,
 * testing a voucher's lines against unit-checked accounts, and auditing one voucher or many
 * through stored procedures. Single auditing in mode "C" runs inside one transaction: plug-in
 * procedures listed in T_Inf_PlugIn_VoucherAuditProc run before and after P_CW_AuditVoucher. Any
 * negative plug-in result or negative audit result rolls the transaction back. Other modes call
 * P_CW_AuditVoucher alone. Results come back as an IHashObject with returnValue and szMessage
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL;

namespace IndustryTradeServer.FAManage.DAL.BusinessManage
{
    public static class VchCheckDAL
    {
        public static DataTable GetCheck(string mode, int vchCode, string startDate, string endDate, string OperateID, bool isCheck, bool isSort)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", mode);
                dbHelper.AddParameter("@lVchcode", vchCode);
                dbHelper.AddParameter("@StartDate", startDate);
                dbHelper.AddParameter("@endDate", endDate);
                dbHelper.AddParameter("@OperateID", OperateID);
                dbHelper.AddParameter("@ifCheck", isCheck);
                dbHelper.AddParameter("@ifSort", isSort);

                // The procedure's result must carry atypeid and fullname columns for the loop
                // below.
                DataTable dt = dbHelper.ExecuteProcedure("P_CW_GetSortCheck");

                //取一下所有科目类别（进行显示处理）
                DataTable dtATypeList = FinanceReportProc.GetATypeList();
                DataRow[] drs = null;
                foreach (DataRow dr in dt.Rows)
                {
                    drs = dtATypeList.Select(string.Format("typeid = '{0}'", dr["atypeid"].ToString()));

                    dr["fullname"] = drs.Length > 0 ? drs[0]["afullname"].ToString() : string.Empty;
                }


                return dt;
            }
        }

        /// <summary>
        /// 是否是往来对账单中的结算凭证
        /// </summary>
        /// <param name="vchCode"></param>
        /// <returns></returns>
        public static bool CheckWLAss(int vchCode)
        {
            bool dt = false;
            using (DbHelper dbhelper = AppUtils.CreateDBHelper())
            {
                // A line matches when its account checks units and the unit is a client, or when
                // its account checks clients and the unit is not a client.
                string strsql = @"Select 1 as f1 From t_cw_dly d, Btype b, atypecw a Where  
                                                    a.typeID = d.AtypeID and d.VchCode = @Vchcode
                                                     And d.Btypeid = b.TypeID And 
                                                      ((a.CheckBtype = 1 and b.isClient = 1) or (a.CheckClient = 1 and b.isClient = 0))";
                dbhelper.AddParameter("@Vchcode", vchCode);
                DataTable odt = dbhelper.ExecuteSQL(strsql);
                // Returns true only when no detail line of the voucher matches, and false as soon
                // as any line does.
                if (!(odt.Rows.Count > 0)) dt = true;
            }
            return dt;
        }

        public static IHashObject AuditVoucher(string mode, int vchCode, string szChecker, string szMessage)
        {
			using (DbHelper dbHelper = AppUtils.CreateDBHelper())
			{
                if (mode.Equals("C"))
                {
                    #region 调用前置校验
                    int ret;
                    IHashObject outputList;
                    IHashObject tempHod = new HashObject();
                    IList<string> listBefore = new List<string>();
                    IList<string> listAfter = new List<string>();
                    // All registered procedures are read before the transaction starts. IsBefore 1
                    // puts a name in the before list and any other value puts it in the after
                    // list, each in table order.
                    string strSql = @"Select ProcName, IsBefore From T_Inf_PlugIn_VoucherAuditProc";
                    DataTable dtProcName = dbHelper.ExecuteSQL(strSql);
                    for (int i = 0; i < dtProcName.Rows.Count; i++)
                    {
                        if (dtProcName.Rows[i]["isbefore"].ToInt32() == 1)
                            listBefore.Add(dtProcName.Rows[i]["procname"].ToString());
                        else
                            listAfter.Add(dtProcName.Rows[i]["procname"].ToString());
                    }

                    // The transaction spans the before procedures, the main audit and the after
                    // procedures, so a failure at any stage undoes the stages already run.
                    // Example: with A (IsBefore 1) and B (IsBefore 0), if B returns -2 after the
                    // audit succeeded, the audit is rolled back and the caller gets returnValue -1
                    // with B's ErrMsg.
                    dbHelper.BeginTransaction();
                    foreach (string proc in listBefore)
                    {
                        outputList = new HashObject();
                        // Parameters are cleared for each procedure, so each call gets only
                        // @nVchCode and @ErrMsg.
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.AddParameter("@nVchCode", vchCode);
                        dbHelper.AddInputOutputParameter("@ErrMsg", "");
                        ret = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proc, out outputList);

                        if (ret < 0)
                        {
                            tempHod.Add("returnValue", -1);
                            tempHod.Add("szMessage", outputList.GetValue<string>("@ErrMsg", ""));
                            CommonFunc.RollbackTransaction(dbHelper);
                            return tempHod;
                        }
                    }
                    #endregion

                    dbHelper.AddParameter("@cMode", mode);
                    dbHelper.AddParameter("@nVchcode", vchCode);
                    dbHelper.AddParameter("@szChecker", szChecker);
                    // The szMessage argument is the output parameter's initial value; the
                    // procedure's message is read back from outputList.
                    dbHelper.AddOutputParameter("@szMessage", szMessage);

                    outputList = new HashObject();
                    int result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_AuditVoucher", out outputList);

                    #region 调用后置校验
                    
                    // A non-negative audit result lets the after procedures run. A negative one is
                    // rolled back and returned as-is, with the procedure's message.
                    if (result >= 0)
                    {
                        foreach (string proc in listAfter)
                        {
                            outputList = new HashObject();
                            dbHelper.Command.Parameters.Clear();
                            dbHelper.AddParameter("@nVchCode", vchCode);
                            dbHelper.AddInputOutputParameter("@ErrMsg", "");
                            ret = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(proc, out outputList);

                            if (ret < 0)
                            {
                                tempHod.Add("returnValue", -1);
                                tempHod.Add("szMessage", outputList.GetValue<string>("@ErrMsg", ""));
                                CommonFunc.RollbackTransaction(dbHelper);
                                return tempHod;
                            }
                        }

                        // On success, returnValue is 1 rather than the audit procedure's own
                        // result.
                        tempHod.Add("returnValue", 1);
                        tempHod.Add("szMessage", "");
                        CommonFunc.CommitTransaction(dbHelper);
                        return tempHod;
                    }
                    else
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        tempHod.Add("returnValue", result);
                        tempHod.Add("szMessage", outputList.GetValue<string>("@szMessage", ""));
                        return tempHod;
                    }

                    #endregion

                }
                else
                {
                    #region 反审核
                    // The reverse audit path runs no plug-in procedures and opens no explicit
                    // transaction; the procedure's return value and message are passed straight
                    // through.
                    IHashObject tempHod = new HashObject();

                    dbHelper.AddParameter("@cMode", mode);
                    dbHelper.AddParameter("@nVchcode", vchCode);
                    dbHelper.AddParameter("@szChecker", szChecker);
                    dbHelper.AddOutputParameter("@szMessage", szMessage);
                    IHashObject outputList = new HashObject();

                    int result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_AuditVoucher", out outputList);

                    tempHod.Add("returnValue", result);
                    tempHod.Add("szMessage", outputList.GetValue<string>("@szMessage", ""));

                    return tempHod;
                    #endregion
                }
			}
        }

        public static IHashObject AuditAllVoucher(string xml, string szChecker)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject tempHod = new HashObject();

                // The whole XML string and the checker go to P_CW_BatchAuditVoucher in a single
                // call.
                dbHelper.AddParameter("@DetailXml", xml.ToString());
                dbHelper.AddParameter("@szChecker", szChecker);
                IHashObject hobOutput;
                int iCount;

                // The procedure's table is returned under ErrTable, and the count from its out
                // argument under SuccessCount.
                tempHod["ErrTable"] = dbHelper.ExecuteProcedure("P_CW_BatchAuditVoucher", out hobOutput,out iCount);
                tempHod["SuccessCount"] = iCount;

                return tempHod;
            }
        }

    }
}
