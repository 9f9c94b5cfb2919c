/*
 * Static wrappers over stored procedures that read, save and check opening-balance data: ledger
 * subject balances, inventory stock and custom quantities, counterparty balances, and related
 * business documents. Most methods create their own DbHelper in a using block, add named
 * parameters, run one procedure and return its table, tables, return code or output parameters.
 * Methods that take a DbHelper argument leave opening and disposing it to the caller. Several
 * writers test negative return codes with CommonFunc.CheckError, each with its own message. The
 * counterparty modify runs inside a transaction, and the two business-data methods first look up a
 * plugin procedure name in a table and fall back to a default.
 */
using System;
using System.Data;
using System.Linq;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using System.Web.Services;
using System.Runtime.Serialization.Json;
using ServerCommonLibrary;
using System.Data.SqlClient;

namespace ServerCommonLibrary.Proc
{
    /// <summary>
    /// 期初数据处理
    /// </summary>
    public class IniDataProc
    {
        /// <summary>
        /// 获取系统期初建账日期
        /// </summary>
        /// <returns></returns>
        public static DataTable P_CW_GetBeginBalance()
        {
            // The using block disposes the helper after the table has been obtained, so the
            // returned DataTable is still usable.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // No parameters are added, so the procedure is called with none.
                DataTable dt = dbHelper.ExecuteProcedure("P_CW_GetBeginBalance");
                return dt;
            }
        }

        /// <summary>
        /// 获取导入数据界面数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_CW_GetBeginData(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The caller's array is passed straight through with no checks in this method.
                DataTable dt = dbHelper.ExecuteProcedure("P_CW_GetBeginData", param);
                return dt;
            }
        }

        /// <summary>
        /// 保存财务期初数据
        /// </summary>
        /// <param name="param"></param>
        public static void P_CW_SaveBeginData(object[] param)
        {
            // The checks below run after the using block ends, so the helper is already disposed
            // before any error message is raised.
            Int32 iSaveFlag = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                iSaveFlag = dbHelper.ExecuteReturnValueProcedure("P_CW_SaveBeginData", param);
            }
            // Only codes -1, -2 and -3 have messages; any other value, including other negatives,
            // returns with no check here.
            CommonFunc.CheckError(iSaveFlag == -1, "保存数据失败，会计科目可能已被删除或分类。");
            CommonFunc.CheckError(iSaveFlag == -2, "科目的辅助核算已被修改，不能保存。");
            CommonFunc.CheckError(iSaveFlag == -3, "已经有另外一条数据具有同样的辅助核算信息，请您核实后重新输入数据。");
        }

        /// <summary>
        /// 根据存货核算期初核准库存信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_Get_StockQty_ByTypeId(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The caller's array is passed through unchanged and the result table is returned
                // as is.
                return dbHelper.ExecuteProcedure("P_JXC_GET_STOCKQTY_BYTYPEID", param);
            }
        }

        /// <summary>
        /// 保存核算方式仓库期初
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_Jxc_AddOrUpdate_IniGoodsStocksCost(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The procedure's return value goes back to the caller unchecked; interpreting it
                // is left to the caller.
                return dbHelper.ExecuteReturnValueProcedure("P_JXC_ADDORUPDATE_iniGoodsStocksCost", param);
            }
        }

        /// <summary>
        /// 保存核准方式置为标准
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_Jxc_AddOrUpdate_GoodsStore(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Like the previous method, the return code is handed to the caller without any
                // CheckError tests.
                return dbHelper.ExecuteReturnValueProcedure("P_JXC_ADDORUPDATE_GOODSSTORE", param);
            }
        }

        /// <summary>
        /// 核准置为标准
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_Get_InitGoods_Store(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // A pure pass-through: the caller's array goes to the procedure and its table
                // comes back.
                return dbHelper.ExecuteProcedure("P_JXC_GET_INITGOODS_STORE", param);
            }
        }

        #region 存货期初
        /// <summary>
        /// 所有存货期初
        /// </summary>
        /// <returns></returns>
        public static DataTable[] P_Jxc_GetIniGoodsStocksFact(DbHelper dbHelper,IHashObject queryParams)
        {
            // The helper belongs to the caller, who must dispose it; this method only adds three
            // parameters to it and runs the procedure.
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szKtypeID", queryParams.GetValue<string>("KTypeId"));
            // ExecuteProcedureEx yields an array of tables from the single call rather than one
            // table.
            return dbHelper.ExecuteProcedureEx("p_Jxc_GetIniGoodsStocksFact");
        }
        #endregion

        #region 修改期初
        /// <summary>
        /// 往来单位欠款期初导入
        /// </summary>
        /// <returns></returns>
        public static DataTable[] P_XiWa_GetBTypeIni(DbHelper dbHelper,IHashObject queryParams)
        {
            dbHelper.AddParameter("@lMode", queryParams.GetValue<string>("lMode"));
            dbHelper.AddParameter("@szParID", queryParams.GetValue<string>("TypeId"));
            // The operator comes from the current user session, not from queryParams.
            dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XiWa_GetBTypeIni");
        }

        /// <summary>
        /// 往来单位期初修改
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static bool p_XiWa_ModifyAbsIniDbf(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The difference procedure and the modify procedure both run on this transaction,
                // so a rollback undoes both; the balance read in the condition below uses its own
                // helper from GetBtypeARAPTotal00 and is outside this transaction.
                dbHelper.BeginTransaction();
                //代格式差异表ABS_INIDBF与往来单位余额不一致时候，则引用往来结算收付款界面时候会产生数据不一致情况
                //所以当往来单位期初金额修改时候，生成往来差异表
                if ((Func.StringToDouble(GetBtypeARAPTotal00(queryParams.GetValue<string>("typeid")), 2)) != queryParams.GetValue<double>("total"))
                {
                    // Reached only when the stored balance, converted by Func.StringToDouble,
                    // differs from the submitted total as an exact double comparison; e.g. stored
                    // 100 and submitted 150 writes a difference record before the modify.
                    dbHelper.AddParameter("@BtypeID", queryParams.GetValue<string>("typeid"));
                    // The date is the start date of the current open period, derived through
                    // MonthCommon from its six-character period form.
                    dbHelper.AddParameter("@szDate", MonthCommon.SixPeriodToStartDate(Func.StringToInt(MonthCommon.GetCurrentOpenPeriodSix())));
                    dbHelper.AddParameter("@Total", queryParams.GetValue<double>("total"));
                    dbHelper.AddParameter("@szInputNo", CurrentUser.GetCurrentUserName());
                    dbHelper.ExecuteNonQueryProcedure("P_Bill_BuildIniSettleWithDifference");
                }
                // A new parameter set for the modify procedure; total and pretotal are read here
                // as strings into Custom1 and Custom2, while the condition above read total as a
                // double.
                dbHelper.AddParameter("@CMode",queryParams.GetValue<string>("cmode"));
                dbHelper.AddParameter("@szBTypeID", queryParams.GetValue<string>("typeid"));
                dbHelper.AddParameter("@Custom1", queryParams.GetValue<string>("total"));
                dbHelper.AddParameter("@Custom2", queryParams.GetValue<string>("pretotal"));
                int rv = 0;
                // Custom3 and Custom4 are always sent as the string "0".
                dbHelper.AddParameter("@Custom3", "0");
                dbHelper.AddParameter("@Custom4", "0");
                rv = dbHelper.ExecuteReturnValueProcedure("p_XiWa_ModifyAbsIniDbf");
                // A negative code rolls back first, which also discards any difference record
                // written above, and only then passes the code to CheckError.
                if (rv < 0)
                {
                    dbHelper.RollbackTransaction();
                    CommonFunc.CheckError(rv < 0, "修改失败，您所选的往来单位可能已经被删除或分类。");
                }

                // The commit follows the non-negative path, and the result is true exactly when
                // the code is zero or more.
                dbHelper.CommitTransaction();             
                return rv >= 0;
            }

        }

        /// <summary>
        /// 判断单位是否存在
        /// </summary>
        /// <param name="btypeid"></param>
        /// <returns></returns>
        public static bool CheckBtypeExist(string btypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            { 
                dbHelper.AddParameter("@btypeid",btypeid);
                // The EXISTS query yields 1 or 0, so the method returns true only when a btype row
                // with that TypeID exists.
                Int32 temp = dbHelper.ExecuteIntSQL(@"if EXISTS(select 1 from btype where TypeID = @btypeid) select 1 else select 0");
                return temp == 1;
            }
        }

        /// <summary>
        /// 获取往来单位应收应付欠款的值
        /// </summary>
        /// <param name="btypeid"></param>
        /// <returns></returns>
        public static string GetBtypeARAPTotal00(string btypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@btypeid", btypeid);
                // Chooses the payable total when isClient is 0 and the receivable total otherwise;
                // e.g. isClient 1 returns ARTotal00.
                DataRow dr = dbHelper.ExecuteFirstRowSQL(@"SELECT (CASE WHEN isClient = 0 THEN APTotal00 ELSE ARTotal00 END)  
                                            FROM Btype WHERE TypeID = @btypeid");
                // The first column is returned as text; a NULL balance becomes an empty string
                // through DBNull.ToString.
                return dr[0].ToString();
            }
        }

        /// <summary>
        /// 存货期初修改
        /// </summary>
        /// <returns></returns>
        public static int P_Jxc_ModifyIniGoodsStocksFact(IHashObject queryParams)
        {
            int rv = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
                dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("ptypeid"));
                dbHelper.AddParameter("@szKtypeID", queryParams.GetValue<string>("ktypeid"));
                dbHelper.AddParameter("@szBlockNo", queryParams.GetValue<string>("blockno"));
                // A missing production date is sent as an empty string instead of null.
                dbHelper.AddParameter("@szProDate", queryParams.GetValue<string>("prodate") == null ? "" : queryParams.GetValue<string>("prodate"));
                dbHelper.AddParameter("@nQty", queryParams.GetValue<double>("qty"));
                // The id, read as an int, identifies the stock row being changed.
                dbHelper.AddParameter("@nFactID", queryParams.GetValue<int>("id"));
                rv = dbHelper.ExecuteReturnValueProcedure("P_Jxc_ModifyIniGoodsStocksFact");
                // Codes -1 to -4 each get a message; the full names in the messages come from
                // queryParams and are used only for display.
                CommonFunc.CheckError(rv == -1, string.Format("批号和到期日期重复，请检查。"));
                CommonFunc.CheckError(rv == -2, string.Format("存货【{0}】已被删除或者分类。", queryParams.GetValue<string>("ptypeid_pfullname")));
                CommonFunc.CheckError(rv == -3, string.Format("仓库【{0}】已被删除或者分类。", queryParams.GetValue<string>("kfullname")));
                CommonFunc.CheckError(rv == -4, string.Format("存货【{0}】已被删除仓库库存期初数据。", queryParams.GetValue<string>("ptypeid_pfullname")));
            }
            // The return code is handed back after the checks, so callers can still see zero or
            // positive values.
            return rv;
        }
        #endregion

    #region 自定义期初
        /// <summary>
        /// 获取存货自定义项期初数据
        /// </summary>
        public static DataTable[] P_Jxc_IniGoodsStocksCustom(DbHelper dbHelper, HashObject param)
        { 
            // Uses the caller's helper and leaves its disposal to the caller, as the other
            // DbHelper-taking readers do.
            dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szPtypeID", param.GetValue<string>("ptypeid"));
            dbHelper.AddParameter("@szKtypeID", param.GetValue<string>("ktypeid"));
            return dbHelper.ExecuteProcedureEx("P_JXC_IniGoodsStocksCustom");
        }

        /// <summary>
        /// 添加/修改存货自定义项期初
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static void p_Jxc_ModifyIniGoodsStocksCustom(HashObject param)
        {
            int rv = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Quantities and the id are passed as strings here, unlike the stock-fact modify,
                // which reads them as double and int.
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode"));
                dbHelper.AddParameter("@szPtypeID", param.GetValue<string>("ptypeid"));
                dbHelper.AddParameter("@szKtypeID", param.GetValue<string>("ktypeid"));
                dbHelper.AddParameter("@szCustom1", param.GetValue<string>("ftypeid"));
                dbHelper.AddParameter("@szCustom2", param.GetValue<string>("stypeid"));
                dbHelper.AddParameter("@nQty", param.GetValue<string>("qty"));
                dbHelper.AddParameter("@nQtyOther", param.GetValue<string>("qtyother"));
                dbHelper.AddParameter("@nID", param.GetValue<string>("id"));
                rv = dbHelper.ExecuteReturnValueProcedure("p_Jxc_ModifyIniGoodsStocksCustom");
         
            }
            // Checked after the helper is disposed; six codes map to messages whose names are read
            // with the indexer from param.
            CommonFunc.CheckError(rv == -1, "自定义项全名重复，请检查。");
            CommonFunc.CheckError(rv == -2, string.Format("存货【{0}】已被删除或者分类。", param["ptypeid_pfullname"]));
            CommonFunc.CheckError(rv == -3, string.Format("仓库【{0}】已被删除或者分类。", param["kfullname"]));
            CommonFunc.CheckError(rv == -4, string.Format("自定义项1【{0}】已被删除。", param["ffullname"]));
            CommonFunc.CheckError(rv == -5, string.Format("自定义项2【{0}】已被删除。", param["sfullname"]));
            CommonFunc.CheckError(rv == -6, string.Format("存货【{0}】已被删除自定义数量期初数据。", param["ptypeid_pfullname"]));
        }
        #endregion

    #region 科目期初

        /// <summary>
        /// 获取所有科目期初数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Xiwa_GetBeginData(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Paging is fixed off with page size 50 and page index 0; the PageTotal output
                // parameter is added, but its value is never read, since only the table is
                // returned.
                dbHelper.AddParameter("@IsPaging", 0);
                dbHelper.AddParameter("@PageSize",50);
                dbHelper.AddParameter("@PageIndex",0);
                 dbHelper.AddOutputParameter("@PageTotal",0);
                
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode"));
                dbHelper.AddParameter("@szAtypeID", param.GetValue<string>("ATypeId"));
                // TypeId is read as an int for HsTypeID, while the other keys are read as strings.
                dbHelper.AddParameter("@HsTypeID", param.GetValue<int>("TypeId"));
                dbHelper.AddParameter("@szOperator", param.GetValue<string>("Operator"));
                return dbHelper.ExecuteProcedure("P_XIWA_GetBeginData");
            }
        }


        /// <summary>
        /// 获取所有科目期初数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_GetBeginData(DbHelper dbHelper,IHashObject param)
        {
                // Unlike the overload above, no paging parameters are added, and every result
                // table is returned through the caller's helper.
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode"));
                dbHelper.AddParameter("@szAtypeID", param.GetValue<string>("ATypeId"));
                dbHelper.AddParameter("@HsTypeID", param.GetValue<int>("TypeId"));
                dbHelper.AddParameter("@szOperator", param.GetValue<string>("Operator"));
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetBeginData");
        }

        /// <summary>
        /// 修改科目期初
        /// </summary>
        public static int P_CW_GetBeginData(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Despite the name, this sends debit, credit, opening and debit-lend totals along
                // with the current user's id to P_CW_GetbeginData and returns its code unchecked.
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode"));
                dbHelper.AddParameter("@szOperateID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@Atypeid", param.GetValue<string>("typeid"));
                dbHelper.AddParameter("@Dtypeid", param.GetValue<string>("DTypeId"));
                dbHelper.AddParameter("@debittotal", param.GetValue<double>("debit"));
                dbHelper.AddParameter("@Lendtotal", param.GetValue<double>("lend"));
                dbHelper.AddParameter("@ttl00", param.GetValue<double>("qctotal"));
                dbHelper.AddParameter("@debitLend", param.GetValue<double>("debitlend"));

                // The w-prefixed amounts are read with a default of 0, so callers may leave them
                // out.
                dbHelper.AddParameter("@wdebittotal", param.GetValue<double>("wdebit", 0));
                dbHelper.AddParameter("@wLendtotal", param.GetValue<double>("wlend", 0));
                dbHelper.AddParameter("@wttl00", param.GetValue<double>("wqctotal", 0));
                dbHelper.AddParameter("@wdebitLend", param.GetValue<double>("wdebitlend", 0));
                return dbHelper.ExecuteReturnValueProcedure("P_CW_GetbeginData");
            }
        }

    #endregion

        /// <summary>
        /// 统一调用写入期初余额表的接口
        /// </summary>
        /// <returns></returns>
        public static IHashObject P_CW_OperatAtodini(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Every optional type id defaults to an empty string and every amount to 0;
                // hstypeid is read as a double.
                dbHelper.AddParameter("@prm_Mode", param.GetValue<string>("cMode"));
                dbHelper.AddParameter("@prm_hstypeid", param.GetValue<double>("hstypeid"));
                dbHelper.AddParameter("@prm_atypeid", param.GetValue<string>("atypeid"));
                dbHelper.AddParameter("@prm_dtypeid", param.GetValue<string>("dtypeid", ""));
                dbHelper.AddParameter("@prm_btypeid", param.GetValue<string>("btypeid", ""));
                dbHelper.AddParameter("@prm_etypeid", param.GetValue<string>("etypeid", ""));
                dbHelper.AddParameter("@prm_clientid", param.GetValue<string>("clientid", ""));
                dbHelper.AddParameter("@prm_mtypeid", param.GetValue<string>("mtypeid", ""));
                dbHelper.AddParameter("@prm_ForeignId", param.GetValue<int>("foreignid", 0));
                dbHelper.AddParameter("@prm_qty", param.GetValue<double>("qty", 0));
                dbHelper.AddParameter("@prm_debit00", param.GetValue<double>("debit00", 0));
                dbHelper.AddParameter("@prm_lend00", param.GetValue<double>("lend00", 0));
                dbHelper.AddParameter("@prm_debitttl00", param.GetValue<double>("debitttl00", 0));
                dbHelper.AddParameter("@prm_lendttl00", param.GetValue<double>("lendttl00", 0));
                dbHelper.AddParameter("@prm_debitlend", param.GetValue<double>("debitlend", 0));
                dbHelper.AddParameter("@prm_wdebit00", param.GetValue<double>("wdebit00", 0));
                dbHelper.AddParameter("@prm_wlend00", param.GetValue<double>("wlend00", 0));
                dbHelper.AddParameter("@prm_wdebitttl00", param.GetValue<double>("wdebitttl00", 0));
                dbHelper.AddParameter("@prm_wlendttl00", param.GetValue<double>("wlendttl00", 0));
                dbHelper.AddParameter("@prm_wdebitlend", param.GetValue<double>("wdebitlend", 0));
                // AppCode and ErrorMsg start empty and are filled by the procedure as input-output
                // values.
                dbHelper.AddInputOutputParameter("@prm_AppCode", "");
                dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");

                // The out argument makes the callee assign result, so this initial HashObject is
                // replaced; the caller must inspect the returned codes, since none are checked
                // here.
                IHashObject result = new HashObject();
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_OperatAtodini",out result);
                return result;
            }
        }

        /// <summary>
        /// 查询发货单、销售单期初数据的调拨价计算方式
        /// </summary>
        /// <returns></returns>
        public static DataTable P_XIWA_GetIniSCRWData(HashObject hashObject)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Mode and document code are the only inputs; the procedure's table is returned
                // directly.
                dbHelper.AddParameter("@cmode", hashObject.GetValue<string>("cMode"));
                dbHelper.AddParameter("@vchcode", hashObject.GetValue<string>("vchcode"));
                return dbHelper.ExecuteProcedure("P_XIWA_GetIniSCRWData");
            }
        }

        /// <summary>
        /// 删除发票时删除关联的销售单
        /// </summary>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static int P_SC_DeleteDly(HashObject hashObject)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The document type is passed alongside the mode and document code, and the
                // procedure's return code comes back unchecked.
                dbHelper.AddParameter("@cmode", hashObject.GetValue<string>("cMode"));
                dbHelper.AddParameter("@vchcode", hashObject.GetValue<string>("vchcode"));
                dbHelper.AddParameter("@VchType", hashObject.GetValue<string>("vchtype"));
                return dbHelper.ExecuteReturnValueProcedure("p_sc_DeleteDly");
            }
        }

        /// <summary>
        /// 关联订单时保存业务新增标注
        /// </summary>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static int P_SC_UserFinishBill(HashObject hashObject)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The operator id is taken from the current user session, not from hashObject.
                dbHelper.AddParameter("@vchcode", hashObject.GetValue<string>("vchcode"));
                dbHelper.AddParameter("@Custom1", hashObject.GetValue<string>("custom1"));
                dbHelper.AddParameter("@OperatorId ", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteReturnValueProcedure("p_sc_UserFinishBill");
            }
        }

        /// <summary>
        /// 获取Svr_IniRwDbf表数据
        /// </summary>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable P_XIWA_GetIniRWData(HashObject hashObject)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same two inputs as the scheduling-rule query above, for a different procedure.
                dbHelper.AddParameter("@cmode", hashObject.GetValue<string>("cMode"));
                dbHelper.AddParameter("@vchcode", hashObject.GetValue<string>("vchcode"));
                return dbHelper.ExecuteProcedure("P_XIWA_GetIniRWData");
            }
        }

        /// <summary>
        /// 取业务期初数据
        /// </summary>
        /// <param name="mode">0为系统期初建账日库存负结存；1为系统期初建账日后的库存负结存；2为往来单位的对账单；3为正账和挂账往来余额不一致；</param>
        public static IHashObjectList P_CW_GetBizBeginData(int mode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //查询插件表[T_Inf_PlugIn_LoadBeginDataFromBusinessToFinance]中的插件
                String procName = "";
                // Takes the first active plugin row registered for 'Get' mode.
                String procNameSql = "Select Top 1 ProcName From T_Inf_PlugIn_LoadBeginDataFromBusinessToFinance Where ModeStr = 'Get' and IsUse = 1";
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(dbHelper, procNameSql);
                // With no row, or an empty name, the default procedure is used instead.
                if (dr != null)
                    procName = dr["procname"].ToString();
                //如果插件为空则使用默认的方式
                if(string.IsNullOrEmpty(procName))
                    procName = "P_CW_GetBizBeginData";
                // Parameters are added after the lookup query on the same helper, so they belong
                // to the procedure call.
                dbHelper.AddParameter("@prm_Kind", mode);
                dbHelper.AddInputOutputParameter("@prm_AppCode",0);
                dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");

                IHashObject rtnParams = new HashObject();
                DataTable dt = new DataTable();
                IHashObjectList hol = new HashObjectList();

                // The out argument replaces both rtnParams and the empty table created above.
                dt = dbHelper.ExecuteProcedureAndOutputParameter(procName,out rtnParams);
                
                try
                {
                    // On success the list holds one entry per row followed by the output
                    // parameters as its last item; e.g. three rows give four items.
                    hol = DbHelper.DataTableToObjectList(dt);
                    hol.Add(rtnParams);
                    return hol;
                }
                catch
                {
                    // If conversion throws, hol is still the empty list made earlier, so the
                    // caller receives only the output parameters as a single item.
                    hol.Add(rtnParams);
                    return hol;
                }
            }
        }

        /// <summary>
        /// 核对期初数据
        /// </summary>
        /// <param name="cMode">执行模式: STYLE_SUBJECT 科目余额；STYLE_BILLS 往来余额</param>
        /// <param name="mode">0为系统期初建账日库存负结存；1为系统期初建账日后的库存负结存；2为往来单位的对账单；3为正账和挂账往来余额不一致</param>
        public static IHashObject P_CW_CheckBeginData(string cMode, int mode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //查询插件表[T_Inf_PlugIn_LoadBeginDataFromBusinessToFinance]中的插件
                String procName = "";
                // Same plugin lookup as the method above, but for 'Load' mode.
                String procNameSql = "Select Top 1 ProcName From T_Inf_PlugIn_LoadBeginDataFromBusinessToFinance Where ModeStr = 'Load' and IsUse = 1";
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(dbHelper, procNameSql);
                if (dr != null)
                    procName = dr["procname"].ToString();
                //如果插件为空则使用默认的方式
                if(string.IsNullOrEmpty(procName))
                    procName = "P_CW_CheckBeginData";
                // Both the execution mode string and the numeric kind are sent, followed by the
                // two input-output result fields.
                dbHelper.AddParameter("@prm_Mode", cMode);
                dbHelper.AddParameter("@prm_Kind", mode);
                dbHelper.AddInputOutputParameter("@prm_AppCode", 0);
                dbHelper.AddInputOutputParameter("@prm_ErrorMsg", "");

                IHashObject rtnParams = new HashObject();
                // The procedure's return value is ignored; only the filled output parameters are
                // returned.
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue(procName,out rtnParams);
                return rtnParams;
            }
        }

        /// <summary>
        /// Runs the import procedure with the given mode and returns whatever
        /// ExecuteNonQueryProcedure reports, without checks.
        /// </summary>
        public static int P_XIWA_ImportTotal00(string cMode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@CMode", cMode);
                return dbHelper.ExecuteNonQueryProcedure("P_XIWA_ImportTotal00");
            }
        }
    }
}
