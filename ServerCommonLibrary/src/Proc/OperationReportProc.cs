/*
 * Static query and command wrappers for stored procedures, each returning the procedure's result
 * as one DataTable, an array of DataTables, or an integer return value. Two calling styles are
 * mixed. Methods taking an object array open and dispose their own DbHelper and hand the values
 * over in order. Methods taking a caller's DbHelper and a hash of query values add named
 * parameters to that helper and then execute on it, leaving disposal to the caller. Most parameter
 * sets also carry the current user's id, and two methods first read an override procedure name
 * from a plug-in table before running.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Proc
{
    public partial class OperationReportProc
    {
        /// <summary>
        /// 上、下限报警查询
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_CheckGoodsQtyNdxAvg(object[] param)
        {
            // The helper is created and disposed here, so the caller needs no connection. The
            // array carries values only, so their order has to follow the procedure's parameter
            // list.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The procedure's result is handed back from inside the using block, and the
                // helper is disposed on the way out.
                return dbHelper.ExecuteProcedure("P_JXC_CheckGoodsQtyNdxAvg", param);
            }
        }

        /// <summary>
        /// 查询结果列
        /// 
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_Bs_XIWA_EmployeeYJ(DbHelper dbHelper, HashObject queryParams)
        {
            // The procedure to run is not fixed: it is looked up first, and only then are
            // parameters added to the caller's helper.
            string procName = "";
            // The lookup runs on its own short-lived helper rather than on dbHelper, so it does
            // not run on the helper whose parameter list is built below.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Top 1 keeps at most one active 'main' entry even if several rows match.
                string strSql = "Select Top 1 ProcName From T_Inf_PlugIn_EmployeeHarvest Where ModeStr = 'main' and IsUse = 1";
                // A null row means no active plug-in entry. Here the result is cast with "as", so
                // anything that is not a DataRow is also treated as null.
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(db, strSql) as DataRow;
                if (dr != null)
                    procName = dr["procname"].ToString();
                // Falls back to the built-in procedure both when no row was found and when the
                // stored name is empty. For example, a row whose ProcName is "" still runs
                // P_XIWA_EmployeeYJ.
                if (string.IsNullOrEmpty(procName))
                    procName = "P_XIWA_EmployeeYJ";
            }

            // SearchMode defaults to 0 when the hash has no value for it.
            dbHelper.AddParameter("@LMode", queryParams.GetValue<int>("SearchMode", 0));
            dbHelper.AddParameter("@szBeginDate", queryParams["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", queryParams["EndDate"]);
            // The employee slot is always sent as "00000". The employee actually chosen travels in
            // @szParId below.
            dbHelper.AddParameter("@szEtypeId", "00000");
            // The hash keys and the procedure's parameter names do not line up one to one. DTypeId
            // fills @szDtypeId, CTypeId fills @szBtypeId, and BTypeId fills @szJSBtypeId.
            dbHelper.AddParameter("@szDtypeId", queryParams["DTypeId"]);
            dbHelper.AddParameter("@szBtypeId", queryParams["CTypeId"]);
            dbHelper.AddParameter("@szJSBtypeId", queryParams["BTypeId"]);

            string ETypeId = queryParams.GetValue<string>("ETypeId");
            // In group mode the root id "00000" is replaced by an empty string, and any other id
            // passes through. Examples: IsGroup true with "00000" sends ""; IsGroup true with
            // "00012" sends "00012"; IsGroup false sends ETypeId unchanged, even "00000".
            dbHelper.AddParameter("@szParId", queryParams.GetValue<bool>("IsGroup") ?(ETypeId=="00000"? "":ETypeId) : ETypeId);

            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // The same IsGroup flag picks the mode letter, "L" when grouped and "T" otherwise. It
            // has to agree with the @szParId choice above.
            dbHelper.AddParameter("@cMode", queryParams.GetValue<bool>("IsGroup") ? "L" : "T");
            return dbHelper.ExecuteProcedureEx(procName);
        }


        /// <summary>
        /// 提成统计查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_Jxc_GetIniCommission(DbHelper dbHelper, IHashObject queryParams)
        {
            // Every value here, lMode included, is read as a string. PTypeId is sent as the parent
            // id @szParID.
            dbHelper.AddParameter("@szBTypeID", queryParams.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@lMode", queryParams.GetValue<string>("lMode"));
            dbHelper.AddParameter("@szParID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
            // ExecuteProcedureEx returns every result set as an array, unlike the single-table
            // ExecuteProcedure calls elsewhere in this class.
            return dbHelper.ExecuteProcedureEx("P_Jxc_GetIniCommission");
        }

        /// <summary>
        /// 查询串号提成统计
        /// </summary>
        /// <param name="params"></param>
        /// <returns></returns>
        public static DataTable P_Xiwa_PtypeCenter(object[] param)
        {
            // Opens and disposes its own helper, and passes the array straight through in order.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_XIWA_PtypeCenter", param);
            }
        }

        /// <summary>
        /// 查询串号提成统计
        /// </summary>
        /// <param name="params"></param>
        /// <returns></returns>
        public static DataTable P_Xiwa_PtypeCenterDetail(object[] param)
        {
            // Follows the same own-helper, positional-array pattern as the method above, calling
            // the detail procedure instead.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_XIWA_PtypeCenterDetail", param);
            }
        }

        /// <summary>
        /// 商品进销存查询
        /// </summary>
        /// <param name="params"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_StockList(object[] param)
        {
            // Opens and disposes its own helper, and forwards the positional array unchanged.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_Jxc_StockList", param);
            }
        }

        /// <summary>
        /// 查询商品进销存(合计行)
        /// </summary>
        /// <param name="params"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_Get_Stock_Total(string parid)
        {
            // Only one named parameter is needed, so the helper is created here rather than taken
            // from the caller.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The parameter is added before ExecuteProcedure, which is called without an array
                // and so runs with the parameters already on the helper.
                dbHelper.AddParameter("@parid", parid);
                return dbHelper.ExecuteProcedure("p_jxc_get_stock_total");
            }
        }

        /// <summary>
        /// 应收款单据
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_YsyfQuery(DbHelper dbHelper, HashObject queryParams)
        {
            // Values are positional. Customer id, begin date, end date, the Checked flag and the
            // current log-on date must stay in that order. This call sends the log-on date, not
            // the user id.
            return dbHelper.ExecuteProcedure("P_jxc_YSYFQuery", new object[]{queryParams["CTypeId"],
            queryParams["BeginDate"],queryParams["EndDate"],queryParams["Checked"],CurrentUser.GetCurrentLogOnDate()});
        }

        /// <summary>
        /// 复制订单到草稿表
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        public static int CopyOrderToBakDly(int vchcode, DbHelper dbHelper)
        {
            // Returns the procedure's return value rather than a table. The voucher code is the
            // only positional argument.
            return dbHelper.ExecuteReturnValueProcedure("P_jxc_CopyOrderTodraft", new object[]{vchcode});
        }

        /// <summary>
        /// 复制到草稿表
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        public static int CopyToBakDly(int vchcode,DbHelper dbHelper)
        {
            // Uses the same return-value pattern as CopyOrderToBakDly, against a different copy
            // procedure.
            return dbHelper.ExecuteReturnValueProcedure("P_XIWA_CopyToDraft", new object[] { vchcode });
        }

        /// <summary>
        /// 采购询价复制到草稿表
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        public static int BSXJCopyToBakDly(int vchcode, DbHelper dbHelper)
        {
            // The purchase-inquiry copy uses the same single-argument return-value call.
            return dbHelper.ExecuteReturnValueProcedure("P_XIWA_XJCopyToDraft", new object[] { vchcode });
        }

        /// <summary>
        /// 复制生产单据
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="vchcode"></param>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        public static int CopySCToBakDly(string vchtype,int vchcode,DbHelper dbHelper)
        {
            // Two positional values are sent: the voucher type as a string first, then the voucher
            // code.
            return dbHelper.ExecuteReturnValueProcedure("P_sc_Copytodraft", new object[] { vchtype , vchcode});
        }

        /// <summary>
        /// 红冲单据
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        public static int Red(int vchcode, int vchtype)
        {
            return 0;
        }

        /// <summary>
        /// 关联单据
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable QueryMulAuditData(DbHelper dbHelper, HashObject hashObject)
        {
            // A missing or empty VchType is written back into the caller's hash as "00000". The
            // caller therefore sees the changed value after this returns.
            if (string.IsNullOrEmpty(hashObject.GetValue<string>("VchType", "")))
                hashObject["VchType"] = "00000";
            // SelectIndex falls back to "2" when absent, and it is sent as a string.
            dbHelper.AddParameter("@lMode", (hashObject["SelectIndex"] ?? "2").ToString());
            // VchType is read as an int, with 0 as the default, after the "00000" substitution
            // above.
            dbHelper.AddParameter("@nVchtype", hashObject.GetValue<int>("VchType", 0));
            dbHelper.AddParameter("@szBtypeID", hashObject["BTypeId"]);
            dbHelper.AddParameter("@szMtypeID", hashObject.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // Runs on the caller's helper and returns only the first table, through
            // ExecuteProcedure.
            return dbHelper.ExecuteProcedure("p_jxc_AuditQuery");
           
        }

        #region 出库统计
        /// <summary>
        /// 出库统计
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] QueryDlyNdxProc(DbHelper dbHelper, HashObject hashObject)
        {
            // IsShowRed is passed as the mode letter.
            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("IsShowRed"));
            // The procedure's lMode is always 3 on this path and does not depend on the hash.
            dbHelper.AddParameter("@lMode", 3);
            dbHelper.AddParameter("@szBTypeID", hashObject.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@szETypeID", hashObject.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szPTypeID", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szDTypeID", hashObject.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@szKTypeID", hashObject.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szMtypeID", hashObject.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@VchType", hashObject.GetValue<string>("VchType"));
            // The bill number comes from the key BillNumber1, not BillNumber.
            dbHelper.AddParameter("@szBillNumber", hashObject.GetValue<string>("BillNumber1"));
            dbHelper.AddParameter("@szSummary", hashObject.GetValue<string>("Summary"));
            dbHelper.AddParameter("@szComment", hashObject.GetValue<string>("Comment"));
            // The entry person is read from the key OperiteId and sent as @InputNo.
            dbHelper.AddParameter("@InputNo", hashObject.GetValue<string>("OperiteId"));
            // UserDefined01 to UserDefined03 map in order onto @Custom01 to @Custom03.
            dbHelper.AddParameter("@Custom01", hashObject.GetValue<string>("UserDefined01"));
            dbHelper.AddParameter("@Custom02", hashObject.GetValue<string>("UserDefined02"));
            dbHelper.AddParameter("@Custom03", hashObject.GetValue<string>("UserDefined03"));
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // @custom1 is always 0 here, separate from the @Custom01 to @Custom03 fields above.
            dbHelper.AddParameter("@custom1", 0);
            dbHelper.AddParameter("@OpenOtherBill", hashObject.GetValue<int>("OpenOtherBill", 0));
            // Whether unaudited bills are included comes from SelectIndex, read as an int.
            dbHelper.AddParameter("@IncludeNotAudit", hashObject.GetValue<int>("SelectIndex"));
            return dbHelper.ExecuteProcedureEx("P_Jxc_DlyNdxQuery");
        }
        #endregion

        /// <summary>
        /// 查询单据汇总
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_jxc_IniBillsSearch(DbHelper dbHelper, HashObject hashObject)
        {
            // This parameter set matches QueryDlyNdxProc except that it has no @cMode, @lMode,
            // @InputNo, @custom1 or @IncludeNotAudit.
            dbHelper.AddParameter("@szBTypeID", hashObject.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@szETypeID", hashObject.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szPTypeID", hashObject.GetValue<string>("PTypeId"));
            // This is the only filter here coerced from null to "". A missing DTypeId therefore
            // arrives as an empty string, not a null.
            dbHelper.AddParameter("@szDTypeID", hashObject.GetValue<string>("DTypeId") ?? "");
            dbHelper.AddParameter("@szKTypeID", hashObject.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szMtypeID", hashObject.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@VchType", hashObject.GetValue<string>("VchType"));
            dbHelper.AddParameter("@szBillNumber", hashObject.GetValue<string>("BillNumber1"));
            dbHelper.AddParameter("@szSummary", hashObject.GetValue<string>("Summary"));
            dbHelper.AddParameter("@szComment", hashObject.GetValue<string>("Comment"));
            dbHelper.AddParameter("@Custom01", hashObject.GetValue<string>("UserDefined01"));
            dbHelper.AddParameter("@Custom02", hashObject.GetValue<string>("UserDefined02"));
            dbHelper.AddParameter("@Custom03", hashObject.GetValue<string>("UserDefined03"));
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // OpenOtherBill defaults to 0 when absent, as in QueryDlyNdxProc.
            dbHelper.AddParameter("@OpenOtherBill", hashObject.GetValue<int>("OpenOtherBill", 0));
            return dbHelper.ExecuteProcedureEx("P_jxc_IniBillsSearch");
        }

        /// <summary>
        /// 库存个性查询
        /// </summary>
        /// <returns></returns>
        public static DataTable[] P_XIWA_PTypeCustomQtyList(DbHelper dbHelper, HashObject param)
        {
            // Reads an optional override procedure from a plug-in table, with no filter. Whatever
            // row comes first decides the procedure.
            string strSql = "Select ProcName From T_Inf_PlugIn_LoadBlockNoProc";

            // This lookup uses the overload without a helper, so it does not go through the
            // caller's dbHelper.
            DataRow dr = CommonFunc.ExecuteFirstRowSQL(strSql) as DataRow;
            string procName = "";
            if (dr != null)
                procName = dr["procname"].ToString();
            // A blank name counts as absent. For example, "   " trims to "" and takes the default
            // branch below.
            if (!string.IsNullOrEmpty(procName) && !string.IsNullOrEmpty(procName.Trim()))
            {
                // The override branch sends @Vchtype and @BillDate but not @sProDate, so any
                // plug-in procedure named in the table must accept exactly this set.
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode"));
                dbHelper.AddParameter("@sPtypeID", param.GetValue<string>("ptypeid"));
                // Optional filters default to "", while cMode and ptypeid carry no default.
                dbHelper.AddParameter("@sKtypeID", param.GetValue<string>("ktypeid", ""));
                dbHelper.AddParameter("@sBWTypeID", param.GetValue<string>("btypeid", ""));
                dbHelper.AddParameter("@sCustom1", param.GetValue<string>("custom1", ""));
                dbHelper.AddParameter("@sCustom2", param.GetValue<string>("custom2", ""));
                dbHelper.AddParameter("@sCustom3", param.GetValue<string>("custom3", ""));
                dbHelper.AddParameter("@sCustom4", param.GetValue<string>("custom4", ""));
                dbHelper.AddParameter("@sPSTypeID", param.GetValue<string>("pstypeid", ""));
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                // Voucher type defaults to 0 and bill date to "" when the caller leaves them out.
                dbHelper.AddParameter("@Vchtype", param.GetValue<int>("vchtype", 0));
                dbHelper.AddParameter("@BillDate", param.GetValue<string>("billdate", ""));
                return dbHelper.ExecuteProcedureEx(procName);
            }
            else
            {
                // The built-in branch repeats the shared filters but adds @sProDate from
                // maxprodate, and it omits @Vchtype and @BillDate.
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode"));
                dbHelper.AddParameter("@sPtypeID", param.GetValue<string>("ptypeid"));
                dbHelper.AddParameter("@sKtypeID", param.GetValue<string>("ktypeid", ""));
                dbHelper.AddParameter("@sBWTypeID", param.GetValue<string>("btypeid", ""));
                dbHelper.AddParameter("@sCustom1", param.GetValue<string>("custom1", ""));
                dbHelper.AddParameter("@sCustom2", param.GetValue<string>("custom2", ""));
                dbHelper.AddParameter("@sCustom3", param.GetValue<string>("custom3", ""));
                dbHelper.AddParameter("@sCustom4", param.GetValue<string>("custom4", ""));
                dbHelper.AddParameter("@sProDate", param.GetValue<string>("maxprodate", ""));
                dbHelper.AddParameter("@sPSTypeID", param.GetValue<string>("pstypeid", ""));
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                // P_XIWA_PTypeCustomQtyList is used whenever the plug-in table gives no usable
                // name.
                return dbHelper.ExecuteProcedureEx("P_XIWA_PTypeCustomQtyList");
            }
        }

        #region 销售统计
        /// <summary>
        /// 销售统计查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] QueryVchOrderStatBill(DbHelper dbHelper, HashObject hashObject)
        {
            // @cMode receives ChoiceType as an int. The hash key "cMode" is a different value that
            // selects buy or sale. ChoiceType must be present, because ToString is called on it.
            dbHelper.AddParameter("@cMode", AppUtils.ToInt32(hashObject["ChoiceType"].ToString()));
            // cMode "I" takes the supplier id from STypeId, and any other value takes the customer
            // id from CTypeId. cMode must therefore be present here too.
            dbHelper.AddParameter("@szBtypeID", hashObject[hashObject["cMode"].ToString() == "I" ? "STypeId" : "CTypeId"]);
            dbHelper.AddParameter("@szPtypeID", hashObject["PTypeId"]);
            dbHelper.AddParameter("@szEtypeID", hashObject["ETypeId"]);
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // ExcludeUserOver is passed through unchanged from the hash.
            dbHelper.AddParameter("@cExcludeUserOver", hashObject["ExcludeUserOver"]);
            int choiceType = AppUtils.ToInt32(hashObject["ChoiceType"].ToString());
            // The same cMode test picks the procedure, so "I" runs the _Buy variant and everything
            // else runs _Sale. This must stay consistent with the key chosen on the @szBtypeID
            // line.
            if (hashObject.GetValue<string>("cMode").Equals("I"))
                return dbHelper.ExecuteProcedureEx("p_XIWA_VchOrderStat_Buy");
            else
                return dbHelper.ExecuteProcedureEx("p_XIWA_VchOrderStat_Sale");
        }

        /// <summary>
        /// 销售统计查询明细
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] QueryVchOrderStatBillDetail(DbHelper dbHelper, HashObject hashObject)
        {
            // ChoiceType goes into @cMode as an int, as in the summary query. Both ChoiceType and
            // cMode must be present.
            dbHelper.AddParameter("@cMode", AppUtils.ToInt32(hashObject["ChoiceType"].ToString()));
            // cMode "I" selects STypeId as the business unit, and any other value selects CTypeId.
            dbHelper.AddParameter("@szBtypeID", hashObject[hashObject["cMode"].ToString() == "I" ? "STypeId" : "CTypeId"]);
            dbHelper.AddParameter("@szPtypeID", hashObject["PTypeId"]);
            dbHelper.AddParameter("@szDtypeID", hashObject["DTypeId"]);
            dbHelper.AddParameter("@szEtypeID", hashObject["ETypeId"]);
            dbHelper.AddParameter("@szKtypeID", hashObject["KTypeId"]);
            dbHelper.AddParameter("@szMtypeID", hashObject.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            // The ToDate key fills the @szJHDate parameter.
            dbHelper.AddParameter("@szJHDate", hashObject["ToDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@cExcludeUserOver", hashObject["ExcludeUserOver"]);
            // BillNumber1 is sent as @Number.
            dbHelper.AddParameter("@Number", hashObject["BillNumber1"]);
            int choiceType = AppUtils.ToInt32(hashObject["ChoiceType"].ToString());
            // "I" runs the _Buy detail procedure, and any other cMode runs the _Sale one.
            if (hashObject.GetValue<string>("cMode").Equals("I"))
                return dbHelper.ExecuteProcedureEx("p_XIWA_VchOrderStatBillDetail_Buy");
            else
                return dbHelper.ExecuteProcedureEx("p_XIWA_VchOrderStatBillDetail_Sale");
        }
        #endregion


        #region 物料消耗计划

        /// <summary>
        /// 物料消耗计划
        /// </summary>
        /// <param name="params"></param>
        /// <returns></returns>
        public static DataTable P_BS_Xiwa_GetMrpStockAdvice(object[] param)
        {
            // The procedure name P_BS_XW_GetMRPStockAdvice differs from this method's name. It
            // opens its own helper and passes the array in order.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_BS_XW_GetMRPStockAdvice", param);
            }
        }

        #endregion


        #region 物料消耗统计
        /// <summary>
        /// 物料消耗统计
        /// </summary>
        /// <param name="params"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_AuditCenter_Audited(object[] param)
        {
            // This method and P_jxc_AuditCenter_Audited further down differ only in the case of
            // their names. C# treats them as two methods, and each names its own procedure string.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_JXC_AuditCenter_Audited", param);
            }
        }
        #endregion

        #region  销售统计简洁版
        /// <summary>
        /// 销售统计
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] QueryVchOrderStatListBill(DbHelper dbHelper, HashObject hashObject)
        {
            // Takes the same parameter set and cMode rule as QueryVchOrderStatBill, with
            // ChoiceType sent as the int @cMode.
            dbHelper.AddParameter("@cMode", AppUtils.ToInt32(hashObject["ChoiceType"].ToString()));
            // "I" reads STypeId and other values read CTypeId.
            dbHelper.AddParameter("@szBtypeID", hashObject[hashObject["cMode"].ToString() == "I" ? "STypeId" : "CTypeId"]);
            dbHelper.AddParameter("@szPtypeID", hashObject["PTypeId"]);
            dbHelper.AddParameter("@szEtypeID", hashObject["ETypeId"]);
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@cExcludeUserOver", hashObject["ExcludeUserOver"]);
            int choiceType = AppUtils.ToInt32(hashObject["ChoiceType"].ToString());
            // The branch runs the _List variants of the buy and sale procedures.
            if (hashObject.GetValue<string>("cMode").Equals("I"))
                return dbHelper.ExecuteProcedureEx("p_XIWA_VchOrderStat_Buy_List");
            else
                return dbHelper.ExecuteProcedureEx("p_XIWA_VchOrderStat_Sale_List");
        }
        #endregion


        #region 淘汰品预警
        /// <summary>
        /// queryParams is not read. The warehouse is fixed at "00000", the mode at 1, and only the
        /// user id varies.
        /// </summary>
        public static DataTable[] P_Xiwa_DisplayGoodsWar(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szktypeid", "00000");
            dbHelper.AddParameter("@lmode", 1);
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_xiwa_Displaygoodswar");
        }
        #endregion

        #region 淘汰品批次预警
        /// <summary>
        /// The only parameter is the current user's id, and queryParams is not used.
        /// </summary>
        public static DataTable[] P_XIWA_DisplayPartStockWarn(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_DisplayPartStockWarn");
        }
        #endregion

        #region 须补货品预警
        /// <summary>
        /// 须补货品预警
        /// </summary>
        public static DataTable P_Xiwa_OrderWar(DbHelper dbHelper, HashObject hashObject)
        {
            // Unlike most hash-based methods here, this one returns a single table through
            // ExecuteProcedure.
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("p_XIWA_OrderWar");
        }
        #endregion


        #region  批次汇总表
        /// <summary>
        /// Filter defaults to 1 when absent. This parameter set is identical to
        /// P_Xiwa_BatchGoodsQty, and only the procedure differs.
        /// </summary>
        public static DataTable[] P_Xiwa_BatchGoods(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szktypeid", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szptypeid", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szblockno", queryParams.GetValue<string>("BlockNo"));
            dbHelper.AddParameter("@szbegindate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szenddate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@Filter", queryParams.GetValue<int>("Filter", 1));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_XIWA_BatchGoods");
        }
        #endregion

        #region 批次状态表
        /// <summary>
        /// Uses the same parameters and Filter default of 1 as P_Xiwa_BatchGoods.
        /// </summary>
        public static DataTable[] P_Xiwa_BatchGoodsQty(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szktypeid", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szptypeid", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szblockno", queryParams.GetValue<string>("BlockNo"));
            dbHelper.AddParameter("@szbegindate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szenddate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@Filter", queryParams.GetValue<int>("Filter", 1));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_XIWA_BatchGoodsQty");
        }
        #endregion
        #region 有效期预警
        /// <summary>
        /// 有效期预警
        /// </summary> 

        public static DataTable[] P_XIWA_ProtectSearch(DbHelper dbHelper, IHashObject queryParams)
        {
            // Only the warehouse has a "" default here. The other string values are passed as
            // GetValue returns them.
            dbHelper.AddParameter("@szptypeid", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szktypeid", queryParams.GetValue<string>("KTypeId",""));
            dbHelper.AddParameter("@szblockno", queryParams.GetValue<string>("BlockNo"));
            // The ProDate key fills the @szenddate parameter.
            dbHelper.AddParameter("@szenddate", queryParams.GetValue<string>("ProDate"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_ProtectSearch");
        }
        #endregion

        #region (废弃)进出存统计表
        /// <summary>
        /// 进出存统计
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <param name="lmode"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_Advise(DbHelper dbHelper, IHashObject queryParams, out string lmode)
        {
            // lmode has to be assigned before the method returns, and the same value is used as
            // the initial value of the output parameter added below.
            lmode = "";
            // The warehouse filter is always "00000" on this path.
            string szKtypeid = "00000";
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
            // The supplier key STypeId fills @szBtypeID.
            dbHelper.AddParameter("@szBtypeID", queryParams.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@szKtypeID", szKtypeid);
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // The output parameter is added last, after every input parameter.
            dbHelper.AddOutputParameter("@lmode", lmode);
            return dbHelper.ExecuteProcedureEx("P_XIWA_Advise");
        }
        #endregion 

        #region 开票对账
        public static DataTable[] P_Xiwa_InvoiceStat(DbHelper dbHelper, HashObject param)
        {
            // Values are read with the indexer, except Filter, which defaults to 1 and is sent as
            // @IsOver.
            dbHelper.AddParameter("@CMODE", param["cMode"]);
            dbHelper.AddParameter("@SZBTYPEID", param["STypeId"]);
            dbHelper.AddParameter("@SZBEGINDATE", param["BeginDate"]);
            dbHelper.AddParameter("@SZENDDATE", param["EndDate"]);
            dbHelper.AddParameter("@OPERATORID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsOver", param.GetValue<int>("Filter", 1));
            // @ISBS is always 1 from this method.
            dbHelper.AddParameter("@ISBS", 1);
            return dbHelper.ExecuteProcedureEx("P_XIWA_InvoiceStat");
        }
        #endregion
        #region 出入库审核
        /// <summary>
        /// 出入库审核
        /// </summary>
        public static DataTable[] P_Xiwa_AuditCenter(DbHelper dbHelper, HashObject param)
        {
            // An empty VchType becomes 0, and any other value is converted by GetValue<int>. For
            // example, "" sends 0 and "11" sends 11.
            dbHelper.AddParameter("@nVchtype", param.GetValue<string>("VchType") == "" ? 0 : param.GetValue<int>("VchType"));
            dbHelper.AddParameter("@szBtypeID", param["BTypeId"]);
            // The OperiteId key fills the employee slot @szEtypeID.
            dbHelper.AddParameter("@szEtypeID", param.GetValue<string>("OperiteId"));
            dbHelper.AddParameter("@szMtypeID", param.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@szBeginDate", param["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", param["EndDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // IsAudited and ShowAll are passed through from the hash unchanged.
            dbHelper.AddParameter("@IsAudited", param["IsAudited"]);
            dbHelper.AddParameter("@ShowAll", param["ShowAll"]);
            return dbHelper.ExecuteProcedureEx("P_XIWA_AuditCenter");
        }
        /// <summary>
        /// 审核中心--我制单据
        /// </summary>
        public static DataTable[] P_XIWA_AuditCenter_MyMakedBill(DbHelper dbHelper, HashObject param)
        {
            // Uses the same VchType rule as P_Xiwa_AuditCenter, with "" sent as 0. This variant
            // has no employee filter.
            dbHelper.AddParameter("@nVchtype", param.GetValue<string>("VchType") == "" ? 0 : param.GetValue<int>("VchType"));
            dbHelper.AddParameter("@szBtypeID", param["BTypeId"]);
            dbHelper.AddParameter("@szMtypeID", param.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@szBeginDate", param["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", param["EndDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsAudited", param["IsAudited"]);
            dbHelper.AddParameter("@ShowAll", param["ShowAll"]);
            return dbHelper.ExecuteProcedureEx("P_XIWA_AuditCenter_MyMakedBill");
        }
        /// <summary>
        /// The params keyword lets callers list values directly, and they are forwarded in order on
        /// a helper created here.
        /// </summary>
        public static DataTable P_Jxc_AuditCenter_AuditDetail(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The values are sent positionally, so the order of arguments at the call site
                // must match the procedure.
                return dbHelper.ExecuteProcedure("P_JXC_AuditCenter_AuditDetail", param);
            }
        }
        /// <summary>
        /// 添加批量审核人
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_jxc_AuditCenter_Audited(object[] param)
        {
            // Opens its own helper and runs the lower-case-named procedure with the positional
            // values.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("p_jxc_AuditCenter_Audited", param);
            }
        }
        #endregion

        #region  单据查询
        /// <summary>
        /// 单据查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] QueryVchOrderQueryBill(DbHelper dbHelper, HashObject hashObject)
        {
            // Here cMode is sent as a string, unlike the statistics queries above, which send
            // ChoiceType.
            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@lMode", hashObject.GetValue<string>("SelectIndex"));
            // A null SelectIndex1 is sent as "0".
            dbHelper.AddParameter("@szNeedCheck", hashObject.GetValue<string>("SelectIndex1") == null ? "0" : hashObject.GetValue<string>("SelectIndex1"));
            // cMode "I" reads the supplier from STypeId, and any other value reads the customer
            // from CTypeId.
            dbHelper.AddParameter("@szBtypeID", hashObject.GetValue<string>(hashObject.GetValue<string>("cMode") == "I" ? "STypeId" : "CTypeId"));
            dbHelper.AddParameter("@szEtypeID", hashObject.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szMtypeID", hashObject.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@Custom01", hashObject.GetValue<string>("UserDefined01"));
            dbHelper.AddParameter("@Custom02", hashObject.GetValue<string>("UserDefined02"));
            dbHelper.AddParameter("@Custom03", hashObject.GetValue<string>("UserDefined03"));
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            // The ToDate key is sent as @Custom1.
            dbHelper.AddParameter("@Custom1", hashObject.GetValue<string>("ToDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_Xiwa_VchOrderQuery");
        }
        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="cmode"></param>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        public static int DeleteVchOrder(string cmode, string vchcode)
        {
            // Creates and disposes its own helper, then adds named parameters before running.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@cMode", cmode);
                // The voucher code is passed as a string, exactly as received.
                db.AddParameter("@Vchcode", vchcode);
                // Returns the procedure's return value, not a table.
                return db.ExecuteReturnValueProcedure("p_Jxc_DeleteDlyOrder");
            }
        }
        #endregion
    }
}
