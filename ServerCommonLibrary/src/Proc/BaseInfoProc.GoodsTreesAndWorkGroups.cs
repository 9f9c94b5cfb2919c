/*
 * Wraps database calls for base data: goods, units, work groups, work processes, stock positions,
 * work calendars, prices and images. Each method turns request values from an IHashObject or from
 * plain arguments into named or positional parameters. It then runs one stored procedure or SQL
 * statement and returns its tables, a flag or a status code. Methods that take a DbHelper use the
 * caller's connection and leave disposal to the caller. The others create their own helper and
 * dispose it in a using block. The goods tree and list readers pick a "_Prights" procedure when
 * IsManageRights is true, and the save and modify methods turn negative return codes into messages
 * through CommonFunc.CheckError.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data.SqlClient;
namespace ServerCommonLibrary.Proc
{
    /// <summary>
    /// 基础资料处理-公共类
    /// </summary>
    public partial class BaseInfoProc
    {
        /// <summary>
        /// Loads one level of a goods tree under parID. The parameters go onto the caller's
        /// DbHelper, so they must be added before ExecuteProcedureEx runs on that helper.
        /// </summary>
        public static DataTable[] P_XIWA_GetWeiWaiGoodsTree(DbHelper dbHelper, IHashObject param)
        {
            dbHelper.AddParameter("@szparid", param.GetValue<string>("parID"));
            dbHelper.AddParameter("@szCodeBtypeID", param.GetValue<string>("CodeBtypeID"));
            dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("ktypeID"));
            // The operator id comes from the session through CurrentUser, not from the request, so
            // each row set is tied to the logged-in user.
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@bHaveQty", param.GetValue<bool>("showQty"));
            dbHelper.AddParameter("@FilterByQty", param.GetValue<int>("FilterByQty"));

            // IsManageRights is read with a default of false, so a request without the key runs
            // the plain procedure. Only an explicit true selects the "_Prights" variant.
            bool isManageRights = param.GetValue<bool>("IsManageRights", false);
            if (isManageRights)
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetWeiWaiGoodsTree_Prights");
            else
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetWeiWaiGoodsTree");
        }

        public static DataTable[] P_XIWA_GetCommGoodsTree(DbHelper dbHelper, IHashObject param)
        {
            dbHelper.AddParameter("@szparid", param.GetValue<string>("parID"));
            dbHelper.AddParameter("@szCodeBtypeID", param.GetValue<string>("CodeBtypeID"));
            dbHelper.AddParameter("@szbtypeid", param.GetValue<string>("btypeid"));
            // FAssistant1 is read as an int here but as a string in the tree and list readers
            // below, so the same key carries different types depending on the method.
            dbHelper.AddParameter("@commtype", param.GetValue<int>("FAssistant1"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@bHaveQty", param.GetValue<bool>("showQty"));
            dbHelper.AddParameter("@FilterByQty", param.GetValue<int>("FilterByQty"));

            bool isManageRights = param.GetValue<bool>("IsManageRights", false);
            if (isManageRights)
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetCommGoodsTree_Prights");
            else
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetCommGoodsTree");
        }

        public static DataTable[] P_XIWA_GetGoodsTree(DbHelper dbHelper, IHashObject param)
        {
            dbHelper.AddParameter("@szparid", param.GetValue<string>("parID"));
            dbHelper.AddParameter("@szCodeBtypeID", param.GetValue<string>("CodeBtypeID"));
            dbHelper.AddParameter("@szktypeid", param.GetValue<string>("ktypeID"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@bHaveQty", param.GetValue<bool>("showQty"));
            dbHelper.AddParameter("@FilterByQty", param.GetValue<int>("FilterByQty"));
            dbHelper.AddParameter("@szGoodsProp", param.GetValue<string>("FAssistant1"));

            bool isManageRights = param.GetValue<bool>("IsManageRights", false);
            if (isManageRights)
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetGoodsTree_Prights");
            else
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetGoodsTree");
        }

        /// <summary>
        /// List readers take filter text in custom1 and custom2. vchtype and IsMatch default to 0
        /// when the request leaves them out.
        /// </summary>
        public static DataTable[] P_XIWA_GetScGoodsList(DbHelper dbHelper, IHashObject param)
        {
            dbHelper.AddParameter("@custom1", param.GetValue<string>("custom1"));
            dbHelper.AddParameter("@custom2", param.GetValue<string>("custom2"));
            dbHelper.AddParameter("@FilterByQty", param.GetValue<int>("FilterByQty"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            // The request's ktypeid is bound to @szWtypeid and CodeBtypeID to @szBtypeid, so the
            // two keys end up under different procedure parameter names.
            dbHelper.AddParameter("@szWtypeid", param.GetValue<string>("ktypeid"));
            dbHelper.AddParameter("@szBtypeid", param.GetValue<string>("CodeBtypeID"));
            dbHelper.AddParameter("@nVchType", param.GetValue<int>("vchtype", 0));
            dbHelper.AddParameter("@IsMatch", param.GetValue<int>("IsMatch", 0));

            bool isManageRights = param.GetValue<bool>("IsManageRights", false);
            if (isManageRights)
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetScGoodsList_Prights");
            else
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetScGoodsList");
        }

        public static DataTable[] P_XIWA_GetWeiWaiGoodsList(DbHelper dbHelper, IHashObject param)
        {
            dbHelper.AddParameter("@custom1", param.GetValue<string>("custom1"));
            dbHelper.AddParameter("@custom2", param.GetValue<string>("custom2"));
            dbHelper.AddParameter("@FilterByQty", param.GetValue<int>("FilterByQty"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@szBtypeid", param.GetValue<string>("ktypeid"));
            dbHelper.AddParameter("@nVchType", param.GetValue<int>("vchtype", 0));
            dbHelper.AddParameter("@IsMatch", param.GetValue<int>("IsMatch", 0));

            bool isManageRights = param.GetValue<bool>("IsManageRights", false);
            if (isManageRights)
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetWeiWaiGoodsList_Prights");
            else
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetWeiWaiGoodsList");
        }

        public static DataTable[] P_XIWA_GetFactGoodsList(DbHelper dbHelper, IHashObject param)
        {
            dbHelper.AddParameter("@custom1", param.GetValue<string>("custom1"));
            dbHelper.AddParameter("@custom2", param.GetValue<string>("custom2"));
            dbHelper.AddParameter("@FilterByQty", param.GetValue<int>("FilterByQty"));
            dbHelper.AddParameter("@custom3", param.GetValue<string>("FAssistant1"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@szKtypeid",param.GetValue<string>("ktypeid", ""));
            dbHelper.AddParameter("@szBtypeid", param.GetValue<string>("CodeBtypeID"));
            dbHelper.AddParameter("@nVchType", param.GetValue<int>("vchtype", 0));
            dbHelper.AddParameter("@IsMatch", param.GetValue<int>("IsMatch", 0));

            bool isManageRights = param.GetValue<bool>("IsManageRights", false);
            if (isManageRights)
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetFactGoodsList_Prights");
            else
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetFactGoodsList");
        }


        /// <summary>
        /// Same parameter set as P_XIWA_GetFactGoodsList; only the procedure pair differs.
        /// </summary>
        public static DataTable[] P_XIWA_GetCommGoodsList(DbHelper dbHelper, IHashObject param)
        {
            dbHelper.AddParameter("@custom1", param.GetValue<string>("custom1"));
            dbHelper.AddParameter("@custom2", param.GetValue<string>("custom2"));
            dbHelper.AddParameter("@FilterByQty", param.GetValue<int>("FilterByQty"));
            dbHelper.AddParameter("@custom3", param.GetValue<string>("FAssistant1"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@szKtypeid", param.GetValue<string>("ktypeid", ""));
            dbHelper.AddParameter("@szBtypeid", param.GetValue<string>("CodeBtypeID"));
            dbHelper.AddParameter("@nVchType", param.GetValue<int>("vchtype", 0));
            dbHelper.AddParameter("@IsMatch", param.GetValue<int>("IsMatch", 0));

            bool isManageRights = param.GetValue<bool>("IsManageRights", false);
            if (isManageRights)
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetCommGoodsList_Prights");
            else
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetCommGoodsList");
        }

        /// <summary>
        /// General goods list with the same nine parameters as the two readers above, again with a
        /// "_Prights" choice.
        /// </summary>
        public static DataTable[] P_XIWA_GetGoodsList(DbHelper dbHelper, IHashObject param)
        {
            dbHelper.AddParameter("@custom1", param.GetValue<string>("custom1"));
            dbHelper.AddParameter("@custom2", param.GetValue<string>("custom2"));
            dbHelper.AddParameter("@FilterByQty", param.GetValue<int>("FilterByQty"));
            dbHelper.AddParameter("@custom3", param.GetValue<string>("FAssistant1"));
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@szKtypeid", param.GetValue<string>("ktypeid", ""));
            dbHelper.AddParameter("@szBtypeid", param.GetValue<string>("CodeBtypeID"));
            dbHelper.AddParameter("@nVchType", param.GetValue<int>("vchtype", 0));
            dbHelper.AddParameter("@IsMatch", param.GetValue<int>("IsMatch", 0));

            bool isManageRights = param.GetValue<bool>("IsManageRights", false);
            if (isManageRights)
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetGoodsList_Prights");
            else
                return dbHelper.ExecuteProcedureEx("P_XIWA_GetGoodsList");
        }

        /// <summary>
        /// Owns its DbHelper, so the connection is released when the using block ends, even if the
        /// procedure fails. Returns a single table rather than an array.
        /// </summary>
        public static DataTable P_XIWA_GetGoodsSubClass(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // All four request keys are read as strings, including vchtype, which the list
                // readers read as an int.
                dbHelper.AddParameter("@PTypeID", param.GetValue<string>("ptypeid"));
                // ktypeid is read as a string, like the other keys.
                dbHelper.AddParameter("@Ktypeid", param.GetValue<string>("ktypeid"));
                dbHelper.AddParameter("@Btypeid", param.GetValue<string>("CodeBtypeID"));
                dbHelper.AddParameter("@VchType", param.GetValue<string>("vchtype"));
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_XIWA_GetGoodsSubClass");
            };
        }

        /// <summary>
        /// Takes no request values; it only runs the procedure on the caller's helper.
        /// </summary>
        public static DataTable P_XiWa_GetOTypeTree(DbHelper dbHelper)
        {
            return dbHelper.ExecuteProcedure("P_XiWa_GetOTypeTree");
        }

        /// <summary>
        /// Parameterless companion to P_XiWa_GetOTypeTree that returns the flat list instead of the
        /// tree.
        /// </summary>
        public static DataTable P_XIWA_GetOTypeList(DbHelper dbHelper)
        {
            return dbHelper.ExecuteProcedure("P_XIWA_GetOTypeList");
        }

        /// <summary>
        /// Saves or deletes a setting row and maps the procedure's return value to messages. The
        /// result is true when the return value is 0 or more. cMode 2 takes the delete branch, and
        /// any other mode takes the save branch.
        /// </summary>
        public static bool P_Jxc_ModifyDiff(IHashObject param)
        {
            // Starts at 0, so the final retValue >= 0 test reflects only what the procedure
            // returns.
            int retValue = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int cMode = param.GetValue<int>("cMode");
                int vchType = param.GetValue<int>("vchtype");
                string memoName = param.GetValue<string>("memoname");

                dbHelper.AddParameter("@OperatorID ", CurrentUser.GetCurrentUserId());
                // vchtype is read as an int for the checks below but sent to the procedure as its
                // string form.
                dbHelper.AddParameter("@VchType", vchType.ToString());
                dbHelper.AddParameter("@Memo", param.GetValue<string>("fullname"));
                dbHelper.AddParameter("@szATypeID", param.GetValue<string>("atypeid"));
                // @Custom2 is always the fixed "0". The request only supplies @Custom1, through
                // the "grec" key.
                dbHelper.AddParameter("@Custom2", "0");
                dbHelper.AddParameter("@Custom1", param.GetValue<string>("grec"));
                dbHelper.AddParameter("@cMode", param.GetValue<int>("cMode"));
                retValue = dbHelper.ExecuteReturnValueProcedure("P_Jxc_ModifyDiff");
                if (cMode == 2)
                {
                    // For delete, -8069 is the only code with its own messages. The vchtype picks
                    // which text is used: 37, 175, 185 or -145 give the expense-item text, 11
                    // gives the rounding-type text, and the final check with true covers every
                    // other vchtype.
                    if (retValue == -8069)
                    {
                        CommonFunc.CheckError(vchType == 37 ||
                            vchType == 175 ||
                            vchType == 185 ||
                            vchType == -145,
                            "该费用项目已经被单据使用，不能被删除。");

                        CommonFunc.CheckError(vchType == 11, "该抹零类型已经被单据使用，不能被删除。");

                        // The condition is always true, so any -8069 that the two checks above do
                        // not match still gets a message here.
                        CommonFunc.CheckError(true, "该业务类型已经被单据使用，不能被删除。");
                    }
                    else
                    {
                        // Any other negative delete code gets the general message. A zero or
                        // positive code lets the method return true.
                        CommonFunc.CheckError(retValue < 0, "数据操作失败,请退出系统,重新进入。");
                    }
                }
                else
                {
                    // The save branch checks codes in order. -5003, -5004 and -6002 share one
                    // message, and the positive codes 6080, 6081 and 6082 each have their own
                    // text.
                    CommonFunc.CheckError(retValue == -5003 || retValue == -5004, "会计科目已经被删除或分类，不能保存。");
                    CommonFunc.CheckError(retValue == -6002, "会计科目已经被删除或分类，不能保存。");

                    // memoName fills the placeholder. For example, memoname "摘要" with return 6080
                    // produces a message naming that word.
                    CommonFunc.CheckError(retValue == 6080, string.Format("该类单据已经有了相同的{0}描述，请确认。", memoName));
                    CommonFunc.CheckError(retValue == 6082, "不能在同一个费用项目下，选择相同的会计科目。");
                    CommonFunc.CheckError(retValue == 6081, "对于费用分配单的费用项目，业务类型只能是直接人工、辅助生产、制造费用、其他直接费用中的一种。");

                    // -8083 and -8193 are split by vchtype: 175, 174 and 184 use the business-type
                    // text, and 185, 37 and -145 use the expense-item text.
                    if (retValue == -8083 || retValue == -8193)
                    {
                        CommonFunc.CheckError(vchType == 175 ||
                            vchType == 174 ||
                            vchType == 184,
                            "该业务类型已经被单据使用，不能保存。");

                        CommonFunc.CheckError(vchType == 185 ||
                            vchType == 37 ||
                            vchType == -145,
                            "该费用项目已经被单据使用，不能保存。");
                    }

                    // Catch-all for the save branch. Any negative code not matched above, such as
                    // -8083 with vchtype 11, falls through to this check and names memoName.
                    if (retValue < 0)
                        CommonFunc.CheckError(true, string.Format("该{0}已经被使用，不能保存。", memoName));
                }

                // A positive code such as 6080 passes this test. A true result therefore means
                // only that the code was not negative.
                return retValue >= 0;
            }
        }

        public static DataTable P_Sc_WorkCalendar(string cmode, string date)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cmode", cmode);
                dbHelper.AddParameter("@lmode", 1);
                dbHelper.AddParameter("@mdate", date);
                // cmode and date are passed through as strings, so their format must match what
                // the procedure parses.
                return dbHelper.ExecuteProcedure("P_Sc_WorkCalendar");
            }
        }

        /// <summary>
        /// Calls the same procedure through ExecuteNonQueryProcedure and reports success as a count
        /// of 0 or more, not as a returned table.
        /// </summary>
        public static bool P_Sc_WorkCalendarAdd(string cmode, string date, int lmode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cmode", cmode);
                dbHelper.AddParameter("@lmode", lmode);
                dbHelper.AddParameter("@mdate", date);
                return dbHelper.ExecuteNonQueryProcedure("P_Sc_WorkCalendar") >= 0;
            }
        }

        /// <summary>
        /// Stores one image for a goods record. The bytes come from
        /// ImageOperate.GetUploadImageBytes using imageName, which defaults to an empty string.
        /// </summary>
        public static void P_BS_SaveImage(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ptypeid", param.GetValue<string>("ptypeid", ""));
                // graphorder and order both default to 0 when absent and are sent as separate
                // parameters.
                dbHelper.AddParameter("@graphorder", param.GetValue<int>("graphorder", 0));
                dbHelper.AddParameter("@image", ImageOperate.GetUploadImageBytes(param.GetValue<string>("imageName", "")));
                dbHelper.AddParameter("@order", param.GetValue<int>("order", 0));
                // The procedure's return value is discarded, so the caller gets no status from
                // this method.
                dbHelper.ExecuteReturnValueProcedure("P_BS_SaveImage");
            };
        }

        /// <summary>
        /// Returns whatever table P_BS_AtypeIsUsed produces for one atypeid. No interpretation is
        /// done here.
        /// </summary>
        public static DataTable P_BS_AtypeIsUsed(string atypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@atypeid", atypeid);
                return dbHelper.ExecuteProcedure("P_BS_AtypeIsUsed");
            }
        }

        public static int P_Cw_GetAtypeProperty(string atypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Passes atypeid positionally instead of through AddParameter and returns the
                // procedure's return value unchanged.
                return dbHelper.ExecuteReturnValueProcedure("P_CW_GetAtypeProperty", atypeid);
            }
        }


        /// <summary>
        /// Work group tree level under parID, filtered by the session operator. It runs on the
        /// caller's helper.
        /// </summary>
        public static DataTable P_Base_GetWorkGroupTree(DbHelper dbHelper, IHashObject queryParams)
        {
            // The raw indexer value is bound as is, with no typed read or default, so whatever
            // object the request holds under parID goes to @szparid.
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_XIWA_GetWorkGroupTree");
        }

        /// <summary>
        /// Flat work group list. The filter text is taken through ToString on the filterStr entry,
        /// and IsMatch defaults to 0.
        /// </summary>
        public static DataTable P_Base_GetWorkGroupList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("P_XIWA_GetGZTypeList");
        }

        /// <summary>
        /// The caller supplies the whole positional argument array, so its order and length must
        /// match P_XIWA_GetFTypeList's parameters.
        /// </summary>
        public static DataTable P_Base_GetFtypeList(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_XIWA_GetFTypeList",param);
            }
        }
        /// <summary>
        /// Work process tree, built the same way as the work group tree but with a different
        /// procedure.
        /// </summary>
        public static DataTable P_Base_GetWorkProcessTree(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szparid", queryParams["parID"]);
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_XIWA_GetWorkProcessTree");
        }

        /// <summary>
        /// Work process list with the same three parameters as P_Base_GetWorkGroupList.
        /// </summary>
        public static DataTable P_Base_GetWorkProcessList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@custom1", queryParams["filterStr"].ToString());
            dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsMatch", queryParams.GetValue<int>("IsMatch", 0));
            return dbHelper.ExecuteProcedure("p_XIWA_GetGXtypeList");
        }


        /// <summary>
        /// Checks whether a work process row with typeId still exists before a child is added under
        /// it. baseType is not read.
        /// </summary>
        public static bool GXtypeIsDeleted(string baseType, string typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The id is placed into the SQL text rather than bound. Null becomes an empty
                // string and each single quote is doubled, so O'Neil becomes O''Neil inside the
                // literal.
                string sql = string.Format(@"IF EXISTS(select * from WorkProcess where typeid = '{0}') SELECT 1 ELSE  SELECT 0", (typeId ?? "").Replace("'", "''"));
                // A result of 0 means no matching row, which triggers the "already deleted"
                // message through CheckError.
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(sql) == 0, "基础资料已被删除，不能再做增加下级操作。");
                // Runs the same query again and returns true only when that second run finds no
                // row.
                return dbHelper.ExecuteIntSQL(sql) == 0;
            }
        }

        /// <summary>
        /// Saves a work process through P_BAS_WorkProcess. Output parameters come back in a new
        /// hash object, and the return code is added to it under "result".
        /// </summary>
        public static IHashObject SaveGXtypeInfo(HashObject hashObject, string parid, string cMode)
        {
            IHashObject hashObjectReturn = new HashObject();
            int result = 0;

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Arguments are positional and must follow the procedure's order. An empty or
                // missing fixtypeid becomes 0. For example, "" gives 0, and "12" is read as the
                // int 12.
                result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_WorkProcess", out hashObjectReturn, 
                    new Object[] { parid, hashObject["fullname"],  hashObject["usercode"], hashObject.GetValue<string>("wtypeid", ""),
                        hashObject.GetValue<string>("fixtypeid", "") == "" ? 0 : hashObject.GetValue<int>("fixtypeid"),
                        hashObject["gztypeid"], hashObject.GetValue<string>("unitsalary"), hashObject.GetValue<string>("standardhour"),
                        hashObject.GetValue<string>("preparehour"),hashObject["comment"], cMode, "",});
            }

            // Each negative code has its own message, and -8 and -2 share one. Other negative
            // codes get no message here but still reach the caller through "result".
            CommonFunc.CheckError(result == -1, "该记录已被删除，不能再分类。");
            CommonFunc.CheckError(result == -3, "父亲ID号不存在。");
            CommonFunc.CheckError(result == -4, "数据库中已经有相同的记录。");
            CommonFunc.CheckError(result == -5, "该记录已被删除，请检查。");
            CommonFunc.CheckError(result == -8 || result == -2, "该记录父项已被使用，不能再分类。");
            CommonFunc.CheckError(result == -9, "此记录的编号和全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");

            // Written after the checks, so callers that get the object back can still branch on
            // the raw code.
            hashObjectReturn["result"] = result;
            return hashObjectReturn;
        }

        /// <summary>
        /// Saves a work group header through P_BAS_AddGZNdx. It then adds one member row through
        /// P_BAS_AddGZDly for each entry in list, all inside one helper's lifetime.
        /// </summary>
        public static IHashObject SaveGZtypeInfo(HashObject hashObject, IList list, string parid, string cMode)
        {
            int result = 0;

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject hashObjectReturn = new HashObject();

                // The header's output parameters fill hashObjectReturn. That same object is
                // returned later, with "result" overwritten by the last detail code.
                result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_AddGZNdx", out hashObjectReturn,
                    new Object[] { parid, hashObject.GetValue<string>("fullname"), hashObject.GetValue<string>("usercode"), 
                    0, cMode, ""});

                // Only -4 and -9 raise an error; any other negative code from the header save is
                // returned to the caller without saving the detail rows.
                if (result < 0)
                {
                    CommonFunc.CheckError(result == -4, "数据库中已经有相同的记录。");
                    CommonFunc.CheckError(result == -9, "此记录的编号和全名与其它记录相同，与你的配置不符。\n请更改记录或在基础资料设置模块更改配置。");
                    hashObjectReturn["result"] = result;
                    return hashObjectReturn;
                }

                // With an empty list, or one holding only nulls, result keeps the header's
                // non-negative code.
                for (int i = 0; i < list.Count; i++)
                {
                    // Null entries are skipped, so gaps in the list do not end the loop.
                    if (list[i] == null)
                        continue;

                    // The as-cast yields null for entries that are not HashObject instances. The
                    // GetValue call on the next statement needs a HashObject.
                    HashObject obj = list[i] as HashObject;
                    // One detail row per employee. A failing row stops the loop and its code is
                    // returned in "result".
                    result = dbHelper.ExecuteReturnValueProcedure("P_BAS_AddGZDly",
                        new Object[] { parid, hashObject.GetValue<string>("fullname"), hashObject.GetValue<string>("usercode"), 
                            obj.GetValue<string>("etypeid"), 0, cMode, });
                    if (result < 0)
                        break;
                }
                // result holds the code of the last detail call, or of the header if no detail
                // ran. A detail failure therefore shows as a negative value here.
                hashObjectReturn["result"] = result;
                return hashObjectReturn;
            }
        }

        /// <summary>
        /// Returns the members of one work group, joined to employee and department names. Left
        /// joins keep member rows whose employee or department record is missing.
        /// </summary>
        public static DataTable GetGZGridData(string gztypeid, string cMode)
        {
            string sql = @"select w.etypeid, m.usercode as eusercode, m.fullname as efullname,d.fullname as dfullname ,m.tel
	                            from WorkGroupDetail w left join employee m on w.etypeid = m.typeid
	                                left join Department d on d.typeid = m.department
	                            where w.GroupTypeId = @GroupTypeId";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@GroupTypeId", gztypeid);
                // Only cMode "1" queries the database. Any other value returns an empty table with
                // no columns, and cMode must not be null because Equals is called on it.
                if (cMode.Equals("1"))
                    return dbHelper.ExecuteSQL(sql);
                else
                    return new DataTable(); 
            }
        }

        public static int DeleteWorkGroup(string gztypeid)
        {
            int ret = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@typeid", gztypeid);
                dbHelper.AddParameter("@dbname", "workgroup");
                // This output parameter supplies the text for the -5 message, which is why it is
                // registered before the call.
                dbHelper.AddOutputParameter("@prm_ErrorMsg", "");
                IHashObject outParam;
                ret = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_DeleteBaseInfo", out outParam);
                // The procedure's error text is put in front of a fixed suffix. For example, an
                // output of "X" with return -5 gives "X，不能被删除。".
                CommonFunc.CheckError(ret == -5, string.Format("{0}，不能被删除。", outParam["@prm_ErrorMsg"].ToString()));
                CommonFunc.CheckError(ret == -1, "删除失败，该记录已被删除或数据库忙。");
            }
            // ret is returned even when it is neither -5 nor -1, so the caller must judge other
            // codes itself.
            return ret;
        }

        /// <summary>
        /// Returns true when no workgroup row has this typeid, meaning the group is gone.
        /// </summary>
        public static bool IsDeleted(string gztypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists (select 1 from workgroup where typeid = @TypeId) 
                                    select 1
                                else
                                    select 0";
                dbHelper.AddParameter("@TypeId", gztypeid);
                return dbHelper.ExecuteIntSQL(sql) == 0;
            }
        }

        /// <summary>
        /// Deletes all price rows for a goods id when cMode is "P". Any other cMode, including
        /// null, deletes by unit id instead.
        /// </summary>
        public static void P_Bas_DeltePrice(string typeId, string cMode)
        {
            string sql = "";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                if (cMode == "P")
                {
                    // The EXISTS guard makes the statement do nothing when there are no matching
                    // rows.
                    sql = @"IF EXISTS(SELECT * FROM Price WHERE ptypeid = @PtypeId) 
                                DELETE FROM Price WHERE ptypeid = @PtypeId";
                    dbHelper.AddParameter("@PtypeId", typeId);
                }
                else
                {
                    sql = @"IF EXISTS(SELECT * FROM Price WHERE btypeid = @BtypeId) 
                                DELETE FROM Price WHERE btypeid = @BtypeId";
                    dbHelper.AddParameter("@BtypeId", typeId);
                }
                // The integer result is discarded. The call is made only to run the delete.
                dbHelper.ExecuteIntSQL(sql);
            }
        }

        /// <summary>
        /// Reads stock positions on the caller's helper and returns all result tables. Null string
        /// values are turned into empty strings before binding.
        /// </summary>
        public static DataTable[] P_XIWA_GetPosition(DbHelper dbHelper, IHashObject param)
        {
            string searchFilter = "";
            // @cClass is a boolean that is true when ptypeid is null or empty. For example, a
            // missing ptypeid sends true along with an empty @ptypeid.
            dbHelper.AddParameter("@cClass", param.GetValue<string>("ptypeid") == null||param.GetValue<string>("ptypeid") == "");
            dbHelper.AddParameter("@parid", param.GetValue<string>("parid", ""));
            dbHelper.AddParameter("@ktypeid", param.GetValue<string>("ktypeid") == null ? "" : param.GetValue<string>("ktypeid"));
            dbHelper.AddParameter("@ptypeid", param.GetValue<string>("ptypeid") == null ? "" : param.GetValue<string>("ptypeid"));
            dbHelper.AddParameter("@blockno", param.GetValue<string>("blockno") == null ? "" : param.GetValue<string>("blockno"));
            dbHelper.AddParameter("@prodate", param.GetValue<string>("prodate") == null ? "" : param.GetValue<string>("prodate"));
            dbHelper.AddParameter("@custom1", param.GetValue<string>("custom1") == null ? "" : param.GetValue<string>("custom1"));
            dbHelper.AddParameter("@custom2", param.GetValue<string>("custom2") == null ? "" : param.GetValue<string>("custom2"));
            dbHelper.AddParameter("@custom3", param.GetValue<string>("custom3") == null ? "" : param.GetValue<string>("custom3"));
            dbHelper.AddParameter("@custom4", param.GetValue<string>("custom4") == null ? "" : param.GetValue<string>("custom4"));
            // The search text is used only when isFilter is true. The searchstring key takes
            // precedence over filterStr, and either value is trimmed.
            if (param.GetValue<bool>("isFilter") == true)
                searchFilter = param.ContainsKey("searchstring") ? param.GetValue<string>("searchstring").Trim() : param.GetValue<string>("filterStr", "").Trim();
            // Always bound, as an empty string when isFilter is false.
            dbHelper.AddParameter("@SearchFilter", searchFilter);
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetPosition");
        }

        /// <summary>
        /// Returns true only when some position row references this typeid as its kTypeId.
        /// </summary>
        public static bool IsUsedInPosition(string typeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From position WHERE kTypeId = @typeId)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@typeId", typeid);
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// Loads the child stock units of one ktypeid, filtered by the session operator, on a
        /// helper this method owns.
        /// </summary>
        public static DataTable P_XIWA_GetStockClassSon(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Ktypeid", param.GetValue<string>("ktypeid"));
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_XIWA_GetStockClassSon");
            }
        }

        /// <summary>
        /// Same as P_XIWA_GetStockClassSon, but for units keyed by btypeid.
        /// </summary>
        public static DataTable P_XIWA_GetBtypeClassSon(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BTypeID", param.GetValue<string>("btypeid"));
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_XIWA_GetBtypeClassSon");
            }
        }

        public static string P_Bas_GetBaseFullPath(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                DataTable dt = new DataTable();
                dbHelper.AddParameter("@table", param.GetValue<string>("table"));
                dbHelper.AddParameter("@typeId", param.GetValue<string>("typeid"));
                dbHelper.AddParameter("@Separator", "＼");
                dt = dbHelper.ExecuteProcedure("P_Bas_GetBaseFullPath");
                // Returns an empty string when the procedure yields no rows. Otherwise it reads
                // the "result" column of the first row.
                return dt.Rows.Count > 0 ? DbHelper.DataTableFirstRowToObject(dt).GetValue<string>("result") : "";
            }
        }
    }
}
