/*
 * Static helpers for bills that run SQL and stored procedures through a DbHelper: classifying a
 * voucher type, deleting drafts inside one transaction, deciding whether the current operator may
 * open a bill, looking up prices, costs, periods and due dates, and building bill numbers. Most
 * public methods take the caller's DbHelper and add named parameters just before each statement;
 * several others create and dispose their own through AppUtils.CreateDBHelper. The rights check
 * runs a fixed chain (existence, B, draft lookup, K, D, P, A), sharing sql, sqlDetail, draft and
 * hasAllRights by ref, and each later stage stops once one has denied access. Numbering runs
 * GetBillNumber, then GetVchSN, then GetFMT, with SetBillNumber as a separate step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 单据的一些功能方法。
    /// </summary>
    public static class BillFunc
    {
        /// <summary>
        /// Bit mask tested against a positive return code from the pricing procedure in
        /// GetBillPtypePrice; when this bit is set, IsFromQtyOrBtype is reported as true.
        /// </summary>
        private const int FROM_QTY_OR_BTYPE = 1;
        /// <summary>
        /// Bit mask with value 4, tested against the same return code; when set, GetBillPtypePrice
        /// reports IsTaxPrice. Example: return code 5 sets both flags, while 4 sets only this one.
        /// </summary>
        private const int IS_TAX_PRICE = 4;

        /// <summary>
        /// 根据单据类型获取单据的分类
        /// </summary>
        /// <param name="vchtype">单据的类型</param>
        /// <returns>返回ServerCommonLibrary.TBillType枚举值</returns>
        public static TBillType GetBillType(int vchtype)
        {
            // 发票
            if (CommonFunc.CheckExists(vchtype.ToString(), "81,82"))
            {
                // CheckExists receives the type as text plus a comma-separated list. Each block
                // returns at once, so if a code were ever listed in two groups, the earlier group
                // would win.
                return TBillType.Invoice;
            }
            // 询价
            if (CommonFunc.CheckExists(vchtype.ToString(), "142,143"))
            {
                return TBillType.XunJia;
            }
            // 订单
            if (CommonFunc.CheckExists(vchtype.ToString(), "150,151"))
            {
                return TBillType.Order;
            }
            // 工序
            if (CommonFunc.CheckExists(vchtype.ToString(), "170,171,180,181"))
            {
                return TBillType.Produce;
            }
            // 往来核销单
            if (vchtype == 83)
            {
                // A single type code, compared directly after the four lists have been tested.
                return TBillType.Wlhx;
            }
            // Reached only when no list matched and vchtype is not 83.
            return TBillType.Standard;
        }

        /// <summary>
        /// 检查单据是否需要审核
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="vchtype">枚举TEnumVchType</param>
        /// <returns>是否需要审核</returns>
        public static bool IsAudit(DbHelper dbHelper, int vchtype)
        {
            // The if exists ... Select 1 Else Select 0 form always yields exactly one integer. Any
            // AuditNdx row for this type with IsAudit above zero gives 1. No row, or only flags of
            // zero or below, gives 0.
            string sql = @"if exists(Select IsAudit From  AuditNdx  WHERE IsAudit > 0 and vchtype = @vchtype)
                                    Select 1
                                Else
                                    Select 0";
            dbHelper.AddParameter("@vchtype", vchtype);
            return dbHelper.ExecuteIntSQL(sql) == 1;
        }

        /// <summary>
        /// 删除草稿单据
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="vchtype">单据类型</param>
        /// <param name="vchcode">单据号</param>
        /// <returns>执行结果，retCode小于0表示失败</returns>
        public static DefaultRetData DeleteDraftBill(DbHelper dbHelper, int vchtype, int vchcode)
        {
            // The transaction covers both deletes, the serial-number cleanup procedure and every
            // plug-in procedure. A plug-in that reports a negative code therefore undoes all of
            // them together.
            dbHelper.BeginTransaction();
            // {0} is filled with the index table name that GlobalStaticParams maps to this voucher
            // type. The second statement removes the draft detail rows in BakDly for the same code
            // and type.
            string sql = @"Delete From {0} Where VchCode = @VchCode
                           Delete From BakDly Where VchCode = @VchCode and VchType = @VchType";
            sql = string.Format(sql, GlobalStaticParams.GetBillNdxName(vchtype));
            dbHelper.AddParameter("@VchCode", vchcode);
            dbHelper.AddParameter("@VchType", vchtype);
            dbHelper.ExecuteNonQuerySQL(sql);
            // The two parameters are added again for the procedure call, following this class's
            // pattern of supplying each statement's parameters right before it runs.
            dbHelper.AddParameter("@VchCode", vchcode);
            dbHelper.AddParameter("@VchType", vchtype);
            dbHelper.ExecuteNonQueryProcedure("P_Bill_DeleteDraftDlySN");
            DefaultRetData retData = ExecutePlugInProcAfterDeleteDraft(dbHelper, vchtype, vchcode);
            // Commit or rollback depends only on the plug-in result. The caller receives the same
            // DefaultRetData, so a retCode below zero also tells it that the draft was not
            // deleted.
            if (retData.retCode < 0)
            {
                dbHelper.RollbackTransaction();
            }
            else
            {
                dbHelper.CommitTransaction();
            }
            return retData;
        }

        /// <summary>
        /// 执行单据删除草稿后存储过程过程
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="AVchType">单据类型</param>
        /// <param name="AVchCode">单据号</param>
        /// <returns>返回值小于0则执行的结果要回滚</returns>
        public static DefaultRetData ExecutePlugInProcAfterDeleteDraft(DbHelper dbHelper, int AVchType, int AVchCode)
        {
            // A fresh DefaultRetData is created here; if no plug-in is registered for the type, it
            // is returned untouched.
            DefaultRetData retData = new DefaultRetData();
            IHashObject retValue = new HashObject();
            string procName = string.Empty;
            // Each row registered for the voucher type names one procedure to run. The query has
            // no ORDER BY, so the procedures run in whatever order the rows come back.
            string sql = @"Select ProcName From T_Inf_PlugIn_BillDeleteDraftProc Where VchType = @VchType";
            dbHelper.AddParameter("@VchType", AVchType);
            DataTable dtProc = dbHelper.ExecuteSQL(sql);
            for (int i = 0; i < dtProc.Rows.Count; i++)
            {
                procName = dtProc.Rows[i]["procname"].ToString();
                // Each procedure receives the type, the code and an in/out @ErrMsg seeded with an
                // empty string. Its return value becomes retCode, and the message it writes back
                // becomes errMessage.
                dbHelper.AddParameter("@nVchType", AVchType);
                dbHelper.AddParameter("@nVchCode", AVchCode);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(procName, out retValue);
                retData.errMessage = retValue.GetValue<string>("@ErrMsg", "");
                // The first negative return stops the loop, so later procedures never run and
                // DeleteDraftBill rolls back. If every procedure succeeds, the caller sees the
                // code and message of the last one.
                if (retData.retCode < 0)
                {
                    return retData;
                }
            }
            return retData;
        }

        /// <summary>
        /// 获取期号
        /// </summary>
        /// <param name="billDate">单据日期</param>
        /// <returns>返回期号，找不到返回0</returns>
        public static int GetBillPeriod(string billDate)
        {
            // Opens its own DbHelper, so this lookup runs outside any transaction the caller may
            // hold.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Finds the period whose StartDate to EndDate range contains the bill date,
                // limited to periods at or after the OpenPeriod setting; a NULL SubValue counts as
                // 0. Example: with OpenPeriod 3, a date that falls in period 2 matches no row, and
                // the method returns 0.
                string sql = @"Select t.Period From T_Gbl_MonthProc t Inner Join T_Gbl_SysDataCw g 
                                On t.Period >= Cast(IsNull(g.SubValue, 0) as int)
                                Where g.SubName = 'OpenPeriod' and @BillDate Between t.StartDate and t.EndDate";
                dbHelper.AddParameter("@BillDate", billDate);
                DataTable dttPeriod = dbHelper.ExecuteSQL(sql);
                // There is no ORDER BY, so if several periods matched, the first row returned is
                // used.
                if (dttPeriod != null && dttPeriod.Rows.Count > 0)
                {
                    return AppUtils.ToInt32(dttPeriod.Rows[0]["period"]);
                }
                return 0;
            }
        }

        /// <summary>
        /// 根据单据的vchcode得到单据号
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="vchCode">单据的vchcode</param>
        /// <returns>单据号</returns>
        public static string GetBillNumberByVchCode(DbHelper dbHelper, int vchCode)
        {
            // Reads Number from DlyNdx only, whatever the voucher type.
            string sql = "select Number from DlyNdx where Vchcode = @VchCode";
            dbHelper.AddParameter("@VchCode", vchCode);
            return dbHelper.ExecuteScalerSQL(sql).ToString();
        }

        /// <summary>
        /// 检查能打开单据
        /// </summary>
        /// <param name="realvchtype">单据类型</param>
        /// <param name="vchcode">单据vchcode</param>
        /// <returns>如果管理员或有权限返回true，否则检查该单据是否为当前操作员制单</returns>
        public static bool CheckBillCanOpen(int realvchtype, int vchcode)
        {
            //如果是超级管理员，并且有修改所有人单据的权限。
            if (CurrentUser.GetCurrentIsAdmin() == 1)
            {
                return true;
            }
            string sql = string.Empty;
            string sql2 = string.Empty;
            // Holders of the right checked by GetLimit(1984) may open any bill, just like
            // administrators.
            bool limit = CommonFunc.GetLimit(1984);
            if (limit)
            {
                return true;
            }

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Type codes above 10000 carry the base type in their leading digits, which
                // integer division recovers: 1500012 / 10000 = 150. Codes of 10000 or less are
                // used unchanged.
                int vchtype = realvchtype > 10000 ? realvchtype / 10000 : realvchtype;
                string vchName = GlobalStaticParams.GetBillNdxName(vchtype);
                // A code with no row in the index table may be opened (the method returns true).
                // Only an existing bill is matched against its creator.
                sql = @"if exists(Select 1 From {0} Where VchCode = @VchCode)
                                Select 1
                            Else
                                Select 0";
                sql2 = @"Select InputNo From {0} Where VchCode = @VchCode";
                dbHelper.AddParameter("@VchCode", vchcode);
                if (dbHelper.ExecuteIntSQL(string.Format(sql, vchName)) == 0)
                {
                    return true;
                }
                else
                {
                    dbHelper.AddParameter("@VchCode", vchcode);
                    // An existing bill opens only when its InputNo equals the current operator's
                    // user name. The string comparison is exact and case-sensitive.
                    if (!dbHelper.ExecuteScalerSQL(string.Format(sql2, vchName)).ToString().Equals(CurrentUser.GetCurrentUserName()))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Decides whether the current operator holds the basic data rights for one bill.
        /// Administrators always pass. When a check procedure is configured for realvchtype, its
        /// return value alone decides; otherwise the built-in chain below runs and its hasAllRights
        /// is returned.
        /// </summary>
        public static bool CheckBillHasBasicRights(DbHelper dbHelper, int realvchtype, int vchcode, bool isDraft)
        {
            if (CurrentUser.GetCurrentIsAdmin() == 1)
            {
                return true;
            }
            string procName = GlobalStaticParams.GetBillBasicRightCheckProcName(realvchtype);
            if (!string.IsNullOrEmpty(procName))
            {
                dbHelper.AddParameter("@Vchtype", realvchtype);
                dbHelper.AddParameter("@Vchcode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@Draft", isDraft);
                // The configured procedure receives the full realvchtype, not the reduced base
                // type. Any return value other than 1 denies access.
                return dbHelper.ExecuteReturnValueProcedure(procName) == 1;
            }
            else
            {
                string sql = string.Empty;
                string sqlDetail = string.Empty;
                // draft starts at 2 and keeps that value for types whose Draft column is never
                // read. The K-stage helpers may replace it before the D, P and A stages read it.
                int draft = 2;
                bool hasAllRights = true;
                // This is the same reduction as in CheckBillCanOpen. The base type selects the
                // config sets and the index table, while realvchtype is still passed to the
                // procedure and detail checks.
                int vchtype = realvchtype > 10000 ? realvchtype / 10000 : realvchtype;
                string vchName = GlobalStaticParams.GetBillNdxName(vchtype);

                #region 检查是否有相关数据
                // A type in none of the five rights sets needs no check and passes at once. A bill
                // whose row is missing from its index table also passes.
                if (BillBasicConfig.AllBillCheckBrightsVchTypes.Contains(vchtype) ||
                    BillBasicConfig.AllBillCheckKrightsVchTypes.Contains(vchtype) ||
                    BillBasicConfig.AllBillCheckDrightsVchTypes.Contains(vchtype) ||
                    BillBasicConfig.AllBillCheckPrightsVchTypes.Contains(vchtype) ||
                    BillBasicConfig.AllBillCheckArightsVchTypes.Contains(vchtype))
                {
                    sql = @"if exists(Select 1 From {0} Where VchCode = @VchCode)
                            Select 1
                        Else
                            Select 0";
                    dbHelper.AddParameter("@VchCode", vchcode);
                    if (dbHelper.ExecuteIntSQL(String.Format(sql, vchName)) == 0)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
                #endregion

                #region 明细商品权限判断是放在这里，因为明细商品权限单据，表头日志会取明细数据进行判断，所以需先进行明细判断
                // B rights are checked first, so every later stage starts from a hasAllRights that
                // already includes them. A single row shared by GetUserNotBrights for the operator
                // and the bill's BtypeId denies access.
                if (BillBasicConfig.AllBillCheckBrightsVchTypes.Contains(vchtype))
                {
                    // Type 83 has a second partner column, BtypeId2. Both columns are unioned, so
                    // a match on either partner denies access.
                    if (vchtype == 83)
                    {
                        sql = @"if exists(Select 1 From GetUserNotBrights(@EtypeId) b inner Join
                                    (
	                                    Select BtypeId From {0} Where VchCode = @VchCode
	                                    Union All
	                                    Select BtypeId2 as BtypeId From {0} Where VchCode = @VchCode
                                    ) d On b.BtypeId = d.BtypeId)
                                Select 1
                            Else
                                Select 0";
                    }
                    else
                    {
                        sql = @"if exists(Select 1 From GetUserNotBrights(@EtypeId) b inner Join {0} d On b.BtypeId = d.BtypeId Where d.VchCode = @VchCode)
                                Select 1
                            Else
                                Select 0";
                    }
                    dbHelper.AddParameter("@VchCode", vchcode);
                    dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                    hasAllRights = dbHelper.ExecuteIntSQL(string.Format(sql, vchName)) == 0;
                }
                #endregion

                // Draft is read from the index table, except for types in AllNoDraftVchTypes and
                // for 901 and 903, which keep the default of 2.
                if (!BillBasicConfig.AllNoDraftVchTypes.Contains(vchtype) && vchtype != 901 && vchtype != 903)
                {
                    sql = "Select Draft From {0} Where VchCode = @VchCode";
                    sql = String.Format(sql, vchName);
                    dbHelper.AddParameter("@VchCode", vchcode);
                    draft = dbHelper.ExecuteIntSQL(sql);
                }

                #region K权限、D权限、P权限、A权限放在明细商品权限判断之后，因为K权限、P权限、A权限单据，表头日志会取明细数据进行判断，所以需先进行明细判断
                // Order matters here. Each stage returns early once hasAllRights is false, and the
                // stages share draft through ref. Moving K after D, P or A would change which
                // draft value those stages read.
                CheckKrights(dbHelper, vchtype, realvchtype, vchcode, isDraft, ref sql, ref sqlDetail, ref draft, ref hasAllRights);

                CheckDrights(dbHelper, vchtype, realvchtype, vchcode, isDraft, ref sql, ref sqlDetail, ref draft, ref hasAllRights);

                CheckPrights(dbHelper, vchtype, realvchtype, vchcode, isDraft, ref sql, ref sqlDetail, ref draft, ref hasAllRights);

                CheckArights(dbHelper, vchtype, realvchtype, vchcode, isDraft, ref sql, ref sqlDetail, ref draft, ref hasAllRights);
                #endregion

                return hasAllRights;
            }
        }

        /// <summary>
        /// D-rights stage. It runs only while access is still granted and only for types in
        /// AllBillCheckDrightsVchTypes. It matches project ids on the bill against
        /// GetUserNotDrights for the current operator.
        /// </summary>
        private static void CheckDrights(DbHelper dbHelper, int vchtype, int realvchtype, int vchcode,
            bool isDraft, ref string sql, ref string sqlDetail, ref int draft, ref bool hasAllRights)
        {
            if (!hasAllRights)
            {
                return;
            }
            if (BillBasicConfig.AllBillCheckDrightsVchTypes.Contains(vchtype))
            {
                // Type 142 reads its two project columns from T_XunJia_DlyNdx directly rather than
                // through GetBillNdxName. A match on either column denies access.
                if (vchtype == 142)
                {
                    sql = @"if exists(Select 1 From GetUserNotDrights(@EtypeId) b inner Join
                                    (
	                                    Select ProjectId From T_XunJia_DlyNdx Where VchCode = @VchCode
	                                    Union All
	                                    Select ProjectId2 as ProjectId From T_XunJia_DlyNdx Where VchCode = @VchCode
                                    ) d On b.DtypeId = d.ProjectId)
                                Select 1
                            Else
                                Select 0";
                    dbHelper.AddParameter("@VchCode", vchcode);
                    dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                    hasAllRights = dbHelper.ExecuteIntSQL(sql) == 0;
                }
                else if (vchtype == 145)
                {
                    // Type 145 checks the header project in DlyNdx first, then the detail rows.
                    // The detail table depends on the shared draft: BakDly when draft is 1, DlyA
                    // otherwise. The detail query filters on realvchtype, the unreduced code.
                    sql = @"if exists(Select 1 From GetUserNotDrights(@EtypeId) b inner Join DlyNdx d On b.DtypeId = d.ProjectId Where d.VchCode = @VchCode)
                                Select 1
                            Else
                                Select 0";
                    if (draft == 1)
                    {
                        sqlDetail = @"if exists(Select 1 From GetUserNotDrights(@EtypeId) b inner Join BakDly d On b.DtypeId = d.ProjectId 
                                            Where d.VchCode = @VchCode and VchType = @VchType)
                                            Select 1
                                        Else
                                            Select 0";
                    }
                    else
                    {
                        sqlDetail = @"if exists(Select 1 From GetUserNotDrights(@EtypeId) b inner Join DlyA d On b.DtypeId = d.ProjectId 
                                            Where d.VchCode = @VchCode and VchType = @VchType)
                                            Select 1
                                        Else
                                            Select 0";
                    }
                    dbHelper.AddParameter("@VchCode", vchcode);
                    dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                    hasAllRights = dbHelper.ExecuteIntSQL(sql) == 0;
                    // The detail query runs only when the header check passed.
                    if (hasAllRights)
                    {
                        dbHelper.AddParameter("@VchCode", vchcode);
                        dbHelper.AddParameter("@VchType", realvchtype);
                        dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                        hasAllRights = dbHelper.ExecuteIntSQL(sqlDetail) == 0;
                    }
                }
                else
                {
                    // Other types check only the header row in their own index table.
                    string vchName = GlobalStaticParams.GetBillNdxName(vchtype);
                    sql = @"if exists(Select 1 From GetUserNotDrights(@EtypeId) b inner Join {0} d On b.DtypeId = d.ProjectId Where d.VchCode = @VchCode)
                                Select 1
                            Else
                                Select 0";
                    dbHelper.AddParameter("@VchCode", vchcode);
                    dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                    hasAllRights = dbHelper.ExecuteIntSQL(string.Format(sql, vchName)) == 0;
                }
            }
        }

        /// <summary>
        /// P-rights stage. It delegates to P_Bill_CheckPRights, passing the operator, the unreduced
        /// type, the code and the draft value left by the earlier stages.
        /// </summary>
        private static void CheckPrights(DbHelper dbHelper, int vchtype, int realvchtype, int vchcode,
            bool isDraft, ref string sql, ref string sqlDetail, ref int draft, ref bool hasAllRights)
        {
            if (!hasAllRights)
            {
                return;
            }
            if (BillBasicConfig.AllBillCheckPrightsVchTypes.Contains(vchtype))
            {
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@Vchtype", realvchtype);
                dbHelper.AddParameter("@Vchcode", vchcode);
                dbHelper.AddParameter("@Draft", draft);
                dbHelper.AddOutputParameter("@HasNoRight", 0);
                // The procedure reports through its last output parameter, @HasNoRight, seeded
                // with 0. A value that converts to true means access is denied, so the result is
                // negated into hasAllRights.
                hasAllRights = !Convert.ToBoolean(dbHelper.ExecuteOutputLastParameterProcedure("P_Bill_CheckPRights"));
            }
        }

        /// <summary>
        /// A-rights stage. It checks detail rows only, matching their atypeId against
        /// GetUserNotArights. The table is BakDly when the shared draft is 1, and DlyA otherwise.
        /// </summary>
        private static void CheckArights(DbHelper dbHelper, int vchtype, int realvchtype, int vchcode,
            bool isDraft, ref string sql, ref string sqlDetail, ref int draft, ref bool hasAllRights)
        {
            if (!hasAllRights)
            {
                return;
            }
            if (BillBasicConfig.AllBillCheckArightsVchTypes.Contains(vchtype))
            {
                if (draft == 1)
                {
                    // In BakDly, only type 145 is filtered, to rows with usedtype 2; every other
                    // type checks all detail rows of the bill.
                    if (vchtype == 145)
                    {
                        sqlDetail = @"if exists(Select 1 From GetUserNotArights(@EtypeId) a inner Join BakDly d On a.atypeId = d.atypeId Where d.VchCode = @VchCode and d.usedtype = 2)
                                    Select 1
                                Else
                                    Select 0";
                    }
                    else
                    {
                        sqlDetail = @"if exists(Select 1 From GetUserNotArights(@EtypeId) a inner Join BakDly d On a.atypeId = d.atypeId Where d.VchCode = @VchCode)
                                        Select 1
                                    Else
                                        Select 0";
                    }
                    dbHelper.AddParameter("@VchCode", vchcode);
                    dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                    hasAllRights = dbHelper.ExecuteIntSQL(sqlDetail) == 0;
                }
                else
                {
                    // In DlyA, type 145 checks rows with usedtype 2 and type 144 checks rows with
                    // usedtype 1. Other types check every DlyA row of the bill.
                    if (vchtype == 145)
                    {
                        sqlDetail = @"if exists(Select 1 From GetUserNotArights(@EtypeId) a inner Join DlyA d On a.atypeId = d.atypeId Where d.VchCode = @VchCode and d.usedtype = 2)
                                Select 1
                            Else
                                Select 0";
                    }
                    else if (vchtype == 144)
                    {
                        sqlDetail = @"if exists(Select 1 From GetUserNotArights(@EtypeId) a inner Join DlyA d On a.atypeId = d.atypeId Where d.VchCode = @VchCode and d.usedtype = 1)
                                Select 1
                            Else
                                Select 0";
                    }
                    else
                    {
                        sqlDetail = @"if exists(Select 1 From GetUserNotArights(@EtypeId) a inner Join DlyA d On a.atypeId = d.atypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
                    }
                    dbHelper.AddParameter("@VchCode", vchcode);
                    dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                    hasAllRights = dbHelper.ExecuteIntSQL(sqlDetail) == 0;
                }
            }
        }

        /// <summary>
        /// K-rights stage. For types in AllBillCheckKrightsVchTypes, a switch on the base type
        /// chooses which header and detail tables hold KtypeId. Several helpers re-read Draft or
        /// force it to 2, and that value then flows on to the D, P and A stages.
        /// </summary>
        private static void CheckKrights(DbHelper dbHelper, int vchtype, int realvchtype, int vchcode,
            bool isDraft, ref string sql, ref string sqlDetail, ref int draft, ref bool hasAllRights)
        {
            if (!hasAllRights)
            {
                return;
            }
            if (BillBasicConfig.AllBillCheckKrightsVchTypes.Contains(vchtype))
            {
                switch (vchtype)
                {
                    // Types 6, 34 and 161 check the DlyNdx header, then detail in BakDly (draft)
                    // or DlyBuy.
                    case 6:
                    case 34:
                    case 161:
                        CheckBuyBillKrights(dbHelper, vchtype, vchcode, ref sql, ref sqlDetail, ref draft, ref hasAllRights);
                        break;
                    // Types 11 and 45 check the DlyNdx header, then detail in BakDly or DlySale.
                    case 11:
                    case 45:
                        CheckSaleBillKrights(dbHelper, vchtype, vchcode, ref sql, ref sqlDetail, ref draft, ref hasAllRights);
                        break;
                    // Type 16 checks both KtypeId and KTypeID2 on the header, then detail in
                    // BakDly or DlyOther.
                    case 16:
                        CheckBuildSplitBillKrights(dbHelper, vchtype, vchcode, ref sql, ref sqlDetail, ref draft, ref hasAllRights);
                        break;
                    // Types 25, 30, 140 and 141 check the DlyNdx header, then detail in BakDly or
                    // DlyOther.
                    case 25:
                    case 30:
                    case 140:
                    case 141:
                        CheckStockBillKrights(dbHelper, vchtype, vchcode, ref sql, ref sqlDetail, ref draft, ref hasAllRights);
                        break;
                    // Types 21 and 48 check only the header row. They neither read Draft nor run a
                    // detail query, so draft keeps the caller's value.
                    case 21:
                    case 48:
                        sql = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner Join 
								                (Select KtypeId From DlyNdx Where VchCode = @VchCode union all Select KTypeID2 as KtypeId From DlyNdx Where VchCode = @VchCode) d On k.KtypeId = d.KtypeId)
                                        Select 1
                                    Else
                                        Select 0";
                        dbHelper.AddParameter("@VchCode", vchcode);
                        dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                        // This query checks both warehouses on the voucher, so 0 here means the
                        // operator may use both of them.
                        hasAllRights = dbHelper.ExecuteIntSQL(sql) == 0;
                        break;
                    // Types 46 and 47 check the DlyNdx header, then detail in BakDly or DlyStock.
                    case 46:
                    case 47:
                        CheckFactStockKrights(dbHelper, vchtype, vchcode, ref sql, ref sqlDetail, ref draft, ref hasAllRights);
                        break;
                    // Type 57 checks only detail rows in DlyOther and never reads Draft, so draft
                    // keeps the value from CheckBillHasBasicRights.
                    case 57:
                        sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyOther d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                                Select 1
                                            Else
                                                Select 0";
                        dbHelper.AddParameter("@VchCode", vchcode);
                        dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                        hasAllRights = dbHelper.ExecuteIntSQL(sqlDetail) == 0;
                        break;
                    // Types 150 and 151 use the order tables: DlyNdxOrder supplies the header and
                    // Draft, and detail comes from BakDly or BakDlyOrder.
                    case 150:
                    case 151:
                        CheckOrderBillKrights(dbHelper, vchtype, vchcode, ref sql, ref sqlDetail, ref draft, ref hasAllRights);
                        break;
                    // Types 172, 173, 182 and 183 use the same tables as the stock helper: the
                    // DlyNdx header, then BakDly or DlyOther.
                    case 172:
                    case 173:
                    case 182:
                    case 183:
                        CheckProduceConsignBillKrights(dbHelper, vchtype, vchcode, ref sql, ref sqlDetail, ref draft, ref hasAllRights);
                        break;
                    // Types 201, 202 and 204 each use their own pair of initialisation tables, and
                    // each forces draft to 2.
                    case 201://进销存初始化
                        CheckIniGoodsStockBillKrights(dbHelper, vchtype, vchcode, ref sql, ref sqlDetail, ref draft, ref hasAllRights);
                        break;
                    case 202://归集进销存初始化
                        CheckIniFactStockBillKrights(dbHelper, vchtype, vchcode, ref sql, ref sqlDetail, ref draft, ref hasAllRights);
                        break;
                    case 204://应收应付初始化
                        CheckIniSettleBillKrights(dbHelper, vchtype, vchcode, ref sql, ref sqlDetail, ref draft, ref hasAllRights);
                        break;
                    // Any other type in the K set checks only the DlyNdx header warehouse and
                    // leaves draft unchanged.
                    default:
                        sql = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyNdx d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                        Select 1
                                    Else
                                        Select 0";
                        dbHelper.AddParameter("@VchCode", vchcode);
                        dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                        hasAllRights = dbHelper.ExecuteIntSQL(sql) == 0;
                        break;
                }
            }
        }
        #region 不同类型单据对于仓库权限的的判断
        /// <summary>
        /// Checks the header table DlyNdxIni, then the detail table DlyIni. Neither may contain a
        /// warehouse returned by GetUserNotKrights for the operator. draft is set to 2 whatever the
        /// bill, so the D and A stages that follow take their non-draft branches.
        /// </summary>
        private static void CheckIniGoodsStockBillKrights(DbHelper dbHelper, int vchtype, int vchcode,
            ref string sql, ref string sqlDetail, ref int draft, ref bool hasAllRights)
        {
            if (!hasAllRights)
            {
                return;
            }
            draft = 2;
            sql = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyNdxIni d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                        Select 1
                    Else
                        Select 0";
            sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyIni d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                        Select 1
                    Else
                        Select 0";
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sql) == 0;
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sqlDetail) == 0;
            }
        }
        /// <summary>
        /// Same two-step check as CheckIniGoodsStockBillKrights, run on DlyNdxIniFact and
        /// DlyIniFact.
        /// </summary>
        private static void CheckIniFactStockBillKrights(DbHelper dbHelper, int vchtype, int vchcode,
            ref string sql, ref string sqlDetail, ref int draft, ref bool hasAllRights)
        {
            if (!hasAllRights)
            {
                return;
            }
            draft = 2;
            sql = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyNdxIniFact d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                        Select 1
                    Else
                        Select 0";
            sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyIniFact d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                        Select 1
                    Else
                        Select 0";
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sql) == 0;
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sqlDetail) == 0;
            }
        }

        /// <summary>
        /// Same two-step check, run on DlyNdxArApIni and DlyArApIni.
        /// </summary>
        private static void CheckIniSettleBillKrights(DbHelper dbHelper, int vchtype, int vchcode,
            ref string sql, ref string sqlDetail, ref int draft, ref bool hasAllRights)
        {
            if (!hasAllRights)
            {
                return;
            }
            draft = 2;
            sql = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyNdxArApIni d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                        Select 1
                    Else
                        Select 0";
            sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyArApIni d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                        Select 1
                    Else
                        Select 0";
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sql) == 0;
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sqlDetail) == 0;
            }
        }

        /// <summary>
        /// Re-reads Draft from DlyNdx, overwriting the value the caller read. It then checks the
        /// header warehouse and the detail warehouses. Draft 1 sends the detail check to BakDly;
        /// any other value reads DlyOther.
        /// </summary>
        private static void CheckProduceConsignBillKrights(DbHelper dbHelper, int vchtype, int vchcode,
            ref string sql, ref string sqlDetail, ref int draft, ref bool hasAllRights)
        {
            if (!hasAllRights)
            {
                return;
            }
            sql = "Select Draft From DlyNdx Where VchCode = @VchCode";
            dbHelper.AddParameter("@VchCode", vchcode);
            draft = dbHelper.ExecuteIntSQL(sql);
            sql = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyNdx d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                        Select 1
                    Else
                        Select 0";
            if (draft == 1)
            {
                sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join BakDly d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
            }
            else
            {
                sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyOther d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
            }
            // The header query runs first, and the detail query runs only when the header passed,
            // so at most two queries reach the database.
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sql) == 0;
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sqlDetail) == 0;
            }
        }

        /// <summary>
        /// Like CheckProduceConsignBillKrights, but the non-draft detail is read from DlyStock.
        /// </summary>
        private static void CheckFactStockKrights(DbHelper dbHelper, int vchtype, int vchcode,
            ref string sql, ref string sqlDetail, ref int draft, ref bool hasAllRights)
        {
            if (!hasAllRights)
            {
                return;
            }
            sql = "Select Draft From DlyNdx Where VchCode = @VchCode";
            dbHelper.AddParameter("@VchCode", vchcode);
            draft = dbHelper.ExecuteIntSQL(sql);
            sql = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyNdx d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                        Select 1
                    Else
                        Select 0";
            if (draft == 1)
            {
                sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join BakDly d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
            }
            else
            {
                sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyStock d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sql) == 0;
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sqlDetail) == 0;
            }
        }

        /// <summary>
        /// Same pattern as the helpers above, with DlyOther as the non-draft detail table.
        /// </summary>
        private static void CheckStockBillKrights(DbHelper dbHelper, int vchtype, int vchcode,
            ref string sql, ref string sqlDetail, ref int draft, ref bool hasAllRights)
        {
            if (!hasAllRights)
            {
                return;
            }
            sql = "Select Draft From DlyNdx Where VchCode = @VchCode";
            dbHelper.AddParameter("@VchCode", vchcode);
            draft = dbHelper.ExecuteIntSQL(sql);
            sql = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyNdx d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                        Select 1
                    Else
                        Select 0";
            if (draft == 1)
            {
                sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join BakDly d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
            }
            else
            {
                sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyOther d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sql) == 0;
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sqlDetail) == 0;
            }
        }

        /// <summary>
        /// The header check unions KTypeId and KTypeID2, so a restricted warehouse in either column
        /// denies access. Union drops a duplicate when both columns hold the same warehouse, which
        /// does not change the exists test.
        /// </summary>
        private static void CheckBuildSplitBillKrights(DbHelper dbHelper, int vchtype, int vchcode,
            ref string sql, ref string sqlDetail, ref int draft, ref bool hasAllRights)
        {
            if (!hasAllRights)
            {
                return;
            }
            sql = "Select Draft From DlyNdx Where VchCode = @VchCode";
            dbHelper.AddParameter("@VchCode", vchcode);
            draft = dbHelper.ExecuteIntSQL(sql);
            //拆卸单
            sql = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner Join 
								(Select KTypeId as KtypeId From DlyNdx Where VchCode = @VchCode
                                 Union
                                 Select KTypeID2 as KtypeId From DlyNdx Where VchCode = @VchCode) d On k.KtypeId = d.KtypeId)
                        Select 1
                    Else
                        Select 0";
            if (draft == 1)
            {
                sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join BakDly d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
            }
            else
            {
                sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyOther d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sql) == 0;
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sqlDetail) == 0;
            }
        }

        /// <summary>
        /// Same pattern, with DlySale as the non-draft detail table.
        /// </summary>
        private static void CheckSaleBillKrights(DbHelper dbHelper, int vchtype, int vchcode,
            ref string sql, ref string sqlDetail, ref int draft, ref bool hasAllRights)
        {
            if (!hasAllRights)
            {
                return;
            }
            sql = "Select Draft From DlyNdx Where VchCode = @VchCode";
            dbHelper.AddParameter("@VchCode", vchcode);
            draft = dbHelper.ExecuteIntSQL(sql);
            sql = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyNdx d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                        Select 1
                    Else
                        Select 0";
            if (draft == 1)
            {
                sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join BakDly d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
            }
            else
            {
                sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlySale d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sql) == 0;
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sqlDetail) == 0;
            }
        }

        /// <summary>
        /// Both Draft and the header come from DlyNdxOrder, and the non-draft detail table is
        /// BakDlyOrder.
        /// </summary>
        private static void CheckOrderBillKrights(DbHelper dbHelper, int vchtype, int vchcode,
            ref string sql, ref string sqlDetail, ref int draft, ref bool hasAllRights)
        {
            if (!hasAllRights)
            {
                return;
            }
            sql = "Select Draft From DlyNdxOrder Where VchCode = @VchCode";
            dbHelper.AddParameter("@VchCode", vchcode);
            draft = dbHelper.ExecuteIntSQL(sql);
            sql = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyNdxOrder d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                        Select 1
                    Else
                        Select 0";
            if (draft == 1)
            {
                sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join BakDly d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
            }
            else
            {
                sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join BakDlyOrder d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sql) == 0;
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sqlDetail) == 0;
            }
        }

        /// <summary>
        /// Same pattern, with DlyBuy as the non-draft detail table.
        /// </summary>
        private static void CheckBuyBillKrights(DbHelper dbHelper, int vchtype, int vchcode,
            ref string sql, ref string sqlDetail, ref int draft, ref bool hasAllRights)
        {
            if (!hasAllRights)
            {
                return;
            }
            sql = "Select Draft From DlyNdx Where VchCode = @VchCode";
            dbHelper.AddParameter("@VchCode", vchcode);
            draft = dbHelper.ExecuteIntSQL(sql);
            sql = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyNdx d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                        Select 1
                    Else
                        Select 0";
            if (draft == 1)
            {
                sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join BakDly d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
            }
            else
            {
                sqlDetail = @"if exists(Select 1 From GetUserNotKrights(@EtypeId) k inner join DlyBuy d On k.KtypeId = d.KtypeId Where d.VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sql) == 0;
            }
            if (hasAllRights)
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                hasAllRights = dbHelper.ExecuteIntSQL(sqlDetail) == 0;
            }
        }
        #endregion

        /// <summary>
        /// 获取商品的跟踪价格和预设价格
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="ptypeId">商品的typeId</param>
        /// <param name="btypeId">客户的typeId</param>
        /// <returns>ProductPrice的实例</returns>
        public static ProductPrice GetPtypeTrackPriceAndPrePrice(DbHelper dbHelper, string ptypeId, string btypeId)
        {
            // Only typeId is set up front. If the product row is missing, every other member keeps
            // its default.
            ProductPrice price = new ProductPrice();
            price.typeId = ptypeId;
            // Columns are read by position below, so this select list and the ItemArray indexes
            // must change together: 0 usercode, 1 fullname, 2 to 7 PrePrice1 to PrePrice6, 8
            // RecPrice, 9 DisRecPrice, 10 to 12 Price7 to Price9, 13 Price10, 14 Price90, 15
            // OtherPrice, 16 minsaleprice.
            string sql = @"select usercode, fullname, PrePrice1, PrePrice2, PrePrice3, Preprice4, PrePrice5, PrePrice6, RecPrice, DisRecPrice,
                                  Price7, Price8, Price9, Price10, Price90, OtherPrice, minsaleprice 
                            from ptype
                            where typeId = @TypeId";
            dbHelper.AddParameter("@TypeId", ptypeId);
            DataRow row = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            if (row != null)
            {
                price.userCode = row.ItemArray[0].ToString();
                price.fullName = row.ItemArray[1].ToString();
                price.prePrice1 = AppUtils.ToDouble(row.ItemArray[2]);
                price.prePrice2 = AppUtils.ToDouble(row.ItemArray[3]);
                price.prePrice3 = AppUtils.ToDouble(row.ItemArray[4]);
                price.prePrice4 = AppUtils.ToDouble(row.ItemArray[5]);
                price.prePrice5 = AppUtils.ToDouble(row.ItemArray[6]);
                price.prePrice6 = AppUtils.ToDouble(row.ItemArray[7]);
                // prePrice7 to prePrice9 come from Price7 to Price9 at positions 10 to 12,
                // skipping RecPrice and DisRecPrice at 8 and 9.
                price.prePrice7 = AppUtils.ToDouble(row.ItemArray[10]);
                price.prePrice8 = AppUtils.ToDouble(row.ItemArray[11]);
                price.prePrice9 = AppUtils.ToDouble(row.ItemArray[12]);
                price.recPrice = AppUtils.ToDouble(row.ItemArray[8]);
                price.disRecPrice = AppUtils.ToDouble(row.ItemArray[9]);
                // newSalePrice comes from Price90 at position 14, and costPrice from minsaleprice
                // at position 16. Position 13 is not read.
                price.newSalePrice = AppUtils.ToDouble(row.ItemArray[14]);
                price.otherNewPrice = AppUtils.ToDouble(row.ItemArray[15]);
                price.costPrice = AppUtils.ToDouble(row.ItemArray[16]);
                // The buy price defaults to the product's RecPrice and the sale price to its
                // Price90 value, and both discounts are set to 0.
                price.buyPrice = price.recPrice;
                price.salePrice = price.newSalePrice;
                price.buyDisCount = 0D;
                price.saleDisCount = 0D;
            }
            return price;
        }

        /// <summary>
        /// 获取某个单据的价格信息
        /// </summary>
        /// <param name="dbHelper">DbHelper</param>
        /// <param name="FBillPtypePriceParam">单据的价格参数信息</param>
        /// <returns>TBillPtypePriceInfo实例 价格信息</returns>
        public static TBillPtypePriceInfo GetBillPtypePrice(DbHelper dbHelper, TBillPtypePriceParam FBillPtypePriceParam)
        {
            TBillPtypePriceInfo FBillPtypePriceInfo = new TBillPtypePriceInfo();
            // A procedure name that is null, empty or only spaces takes the fallback branch;
            // otherwise the trimmed name is run.
            if (!String.IsNullOrEmpty(FBillPtypePriceParam.ProcName) && !String.IsNullOrEmpty(FBillPtypePriceParam.ProcName.Trim()))
            {
                // Parameters are cleared first, so any already on the shared command are not sent
                // with the pricing call.
                dbHelper.Command.Parameters.Clear();
                dbHelper.AddParameter("@VchType", FBillPtypePriceParam.VchType);
                dbHelper.AddParameter("@BillDate", FBillPtypePriceParam.BillDate);
                dbHelper.AddParameter("@BtypeId", FBillPtypePriceParam.BtypeId);
                dbHelper.AddParameter("@KtypeId", FBillPtypePriceParam.KtypeId);
                dbHelper.AddParameter("@PtypeId", FBillPtypePriceParam.PtypeId);
                dbHelper.AddParameter("@Custom1", FBillPtypePriceParam.Custom1);
                dbHelper.AddParameter("@Custom2", FBillPtypePriceParam.Custom2);
                dbHelper.AddParameter("@BlockNo", FBillPtypePriceParam.BlockNo);
                dbHelper.AddParameter("@ProDate", FBillPtypePriceParam.ProDate);
                dbHelper.AddParameter("@BillUnit", FBillPtypePriceParam.BillUnit);
                dbHelper.AddParameter("@Qty", FBillPtypePriceParam.Qty);
                // Discount and TaxRate go in as the caller's values and may come back changed;
                // @Price starts at 0.
                dbHelper.AddInputOutputParameter("@DisCount", FBillPtypePriceParam.Discount);
                dbHelper.AddInputOutputParameter("@TaxRate", FBillPtypePriceParam.TaxRate);
                dbHelper.AddInputOutputParameter("@Price", 0D);
                IHashObject hashObject = new HashObject();
                int retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(FBillPtypePriceParam.ProcName.Trim(), out hashObject);
                // Outputs missing from the result fall back to 0 for price and tax rate, and to 1
                // for discount.
                FBillPtypePriceInfo.Price = hashObject.GetValue<double>("@Price", 0);
                FBillPtypePriceInfo.TaxRate = hashObject.GetValue<double>("@TaxRate", 0);
                FBillPtypePriceInfo.Discount = hashObject.GetValue<double>("@DisCount", 1);
                // The return code is read as bit flags only when it is positive. 1 (binary 001)
                // sets IsFromQtyOrBtype only, 5 (binary 101) sets both flags, and 4 sets
                // IsTaxPrice only. Zero or a negative code clears both.
                FBillPtypePriceInfo.IsFromQtyOrBtype = (retCode > 0 && (retCode & FROM_QTY_OR_BTYPE) == 1) ? true : false;
                FBillPtypePriceInfo.IsTaxPrice = (retCode > 0 && (retCode & IS_TAX_PRICE) == 4) ? true : false;
            }
            else
            {
                // Without a procedure, the caller's tax rate is returned and a zero discount
                // becomes 1 (0 becomes 1, 0.9 stays 0.9). Price is not assigned in this branch.
                FBillPtypePriceInfo.TaxRate = FBillPtypePriceParam.TaxRate;
                FBillPtypePriceInfo.Discount = (FBillPtypePriceParam.Discount == 0) ? 1 : FBillPtypePriceParam.Discount;
                FBillPtypePriceInfo.IsFromQtyOrBtype = false;
                FBillPtypePriceInfo.IsTaxPrice = false;
            }
            return FBillPtypePriceInfo;
        }

        /// <summary>
        /// 获取某个单据的自由项信息
        /// </summary>
        /// <param name="dbHelper">DbHelper</param>
        /// <param name="FBillFreeDomParam">单据的自由项参数信息</param>
        /// <returns>TBillFreeDomInfo实例 自由项信息</returns>
        public static TBillFreeDomInfo GetBillFreeDom(DbHelper dbHelper, TBillFreeDomParam FBillFreeDomParam)
        {
            TBillFreeDomInfo FBillFreeDomInfo = new TBillFreeDomInfo();
            // Inputs are copied first, so when no procedure runs, the result equals the input.
            FBillFreeDomInfo.FreeDom01 = FBillFreeDomParam.FreeDom01;
            FBillFreeDomInfo.FreeDom02 = FBillFreeDomParam.FreeDom02;
            FBillFreeDomInfo.FreeDom03 = FBillFreeDomParam.FreeDom03;
            FBillFreeDomInfo.FreeDom04 = FBillFreeDomParam.FreeDom04;
            FBillFreeDomInfo.FreeDom05 = FBillFreeDomParam.FreeDom05;
            FBillFreeDomInfo.FreeDom06 = FBillFreeDomParam.FreeDom06;
            FBillFreeDomInfo.FreeDom07 = FBillFreeDomParam.FreeDom07;
            FBillFreeDomInfo.FreeDom08 = FBillFreeDomParam.FreeDom08;
            FBillFreeDomInfo.FreeDom09 = FBillFreeDomParam.FreeDom09;
            FBillFreeDomInfo.FreeDom10 = FBillFreeDomParam.FreeDom10;
            FBillFreeDomInfo.FreeDom11 = FBillFreeDomParam.FreeDom11;
            FBillFreeDomInfo.FreeDom12 = FBillFreeDomParam.FreeDom12;
            FBillFreeDomInfo.FreeDom13 = FBillFreeDomParam.FreeDom13;
            FBillFreeDomInfo.FreeDom14 = FBillFreeDomParam.FreeDom14;
            FBillFreeDomInfo.FreeDom15 = FBillFreeDomParam.FreeDom15;
            FBillFreeDomInfo.FreeDom16 = FBillFreeDomParam.FreeDom16;
            // ProcNames is split on ';', and each non-blank name runs in order. Every call
            // receives the original parameter values, not the previous procedure's outputs, yet
            // the result fields are overwritten each time, so the last non-blank procedure
            // decides. Example: "P_A; ;P_B" runs P_A, then P_B, and returns P_B's values.
            string[] procNames = FBillFreeDomParam.ProcNames.Split(new char[] { ';' });
            if (procNames.Length > 0)
            {
                for (int i = 0; i < procNames.Length; i++)
                {
                    string procName = procNames[i];
                    if (!String.IsNullOrEmpty(procName) && !String.IsNullOrEmpty(procName.Trim()))
                    {
                        procName = procName.Trim();
                        // Cleared for each procedure, so every call starts with exactly the list
                        // below.
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.AddParameter("@VchType", FBillFreeDomParam.VchType);
                        dbHelper.AddParameter("@BillDate", FBillFreeDomParam.BillDate);
                        dbHelper.AddParameter("@BtypeId", FBillFreeDomParam.BtypeId);
                        dbHelper.AddParameter("@KtypeId", FBillFreeDomParam.KtypeId);
                        dbHelper.AddParameter("@PtypeId", FBillFreeDomParam.PtypeId);
                        dbHelper.AddParameter("@Custom1", FBillFreeDomParam.Custom1);
                        dbHelper.AddParameter("@Custom2", FBillFreeDomParam.Custom2);
                        dbHelper.AddParameter("@Custom3", FBillFreeDomParam.Custom3);
                        dbHelper.AddParameter("@Custom4", FBillFreeDomParam.Custom4);
                        dbHelper.AddParameter("@BlockNo", FBillFreeDomParam.BlockNo);
                        dbHelper.AddParameter("@ProDate", FBillFreeDomParam.ProDate);
                        dbHelper.AddParameter("@BillUnit", FBillFreeDomParam.BillUnit);
                        dbHelper.AddInputOutputParameter("@FreeDom01", FBillFreeDomParam.FreeDom01);
                        dbHelper.AddInputOutputParameter("@FreeDom02", FBillFreeDomParam.FreeDom02);
                        dbHelper.AddInputOutputParameter("@FreeDom03", FBillFreeDomParam.FreeDom03);
                        dbHelper.AddInputOutputParameter("@FreeDom04", FBillFreeDomParam.FreeDom04);
                        dbHelper.AddInputOutputParameter("@FreeDom05", FBillFreeDomParam.FreeDom05);
                        dbHelper.AddInputOutputParameter("@FreeDom06", FBillFreeDomParam.FreeDom06);
                        dbHelper.AddInputOutputParameter("@FreeDom07", FBillFreeDomParam.FreeDom07);
                        dbHelper.AddInputOutputParameter("@FreeDom08", FBillFreeDomParam.FreeDom08);
                        dbHelper.AddInputOutputParameter("@FreeDom09", FBillFreeDomParam.FreeDom09);
                        dbHelper.AddInputOutputParameter("@FreeDom10", FBillFreeDomParam.FreeDom10);
                        dbHelper.AddInputOutputParameter("@FreeDom11", FBillFreeDomParam.FreeDom11);
                        dbHelper.AddInputOutputParameter("@FreeDom12", FBillFreeDomParam.FreeDom12);
                        dbHelper.AddInputOutputParameter("@FreeDom13", FBillFreeDomParam.FreeDom13);
                        dbHelper.AddInputOutputParameter("@FreeDom14", FBillFreeDomParam.FreeDom14);
                        dbHelper.AddInputOutputParameter("@FreeDom15", FBillFreeDomParam.FreeDom15);
                        dbHelper.AddInputOutputParameter("@FreeDom16", FBillFreeDomParam.FreeDom16);
                        IHashObject hashObject = new HashObject();
                        int retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(procName, out hashObject);
                        // An output missing from the result becomes an empty string here (0 for
                        // the numeric FreeDom14 to FreeDom16), replacing the copied input.
                        FBillFreeDomInfo.FreeDom01 = hashObject.GetValue<string>("@FreeDom01", "");
                        FBillFreeDomInfo.FreeDom02 = hashObject.GetValue<string>("@FreeDom02", "");
                        FBillFreeDomInfo.FreeDom03 = hashObject.GetValue<string>("@FreeDom03", "");
                        FBillFreeDomInfo.FreeDom04 = hashObject.GetValue<string>("@FreeDom04", "");
                        FBillFreeDomInfo.FreeDom05 = hashObject.GetValue<string>("@FreeDom05", "");
                        FBillFreeDomInfo.FreeDom06 = hashObject.GetValue<string>("@FreeDom06", "");
                        FBillFreeDomInfo.FreeDom07 = hashObject.GetValue<string>("@FreeDom07", "");
                        FBillFreeDomInfo.FreeDom08 = hashObject.GetValue<string>("@FreeDom08", "");
                        FBillFreeDomInfo.FreeDom09 = hashObject.GetValue<string>("@FreeDom09", "");
                        FBillFreeDomInfo.FreeDom10 = hashObject.GetValue<string>("@FreeDom10", "");
                        FBillFreeDomInfo.FreeDom11 = hashObject.GetValue<string>("@FreeDom11", "");
                        FBillFreeDomInfo.FreeDom12 = hashObject.GetValue<string>("@FreeDom12", "");
                        FBillFreeDomInfo.FreeDom13 = hashObject.GetValue<string>("@FreeDom13", "");
                        FBillFreeDomInfo.FreeDom14 = hashObject.GetValue<double>("@FreeDom14", 0);
                        FBillFreeDomInfo.FreeDom15 = hashObject.GetValue<double>("@FreeDom15", 0);
                        FBillFreeDomInfo.FreeDom16 = hashObject.GetValue<double>("@FreeDom16", 0);
                    }

                }
            }
            return FBillFreeDomInfo;
        }

        /// <summary>
        /// 获取商品的最新进价
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="ptypeid">商品的typeid</param>
        /// <param name="nUnit">单位</param>
        /// <returns></returns>
        public static double GetPtypeNewestBuyPrice(DbHelper dbHelper, string ptypeid, int nUnit = 1)
        {
            // nUnit picks one of three fixed column names. 2 gives BuyPrice1, 3 gives BuyPrice2,
            // and any other value, including the default 1, gives BuyPrice. Only these literals
            // are concatenated into the SQL.
            string priceType = nUnit == 2 ? "BuyPrice1" : (nUnit == 3 ? "BuyPrice2" : "BuyPrice");
            dbHelper.AddParameter("@ptypeid", ptypeid);
            DataTable retTable = dbHelper.ExecuteSQL("select " + priceType + " from recprice where ptypeid = @ptypeid");
            // Uses the first RecPrice row for the product; no row gives 0.
            if (retTable.Rows.Count > 0)
            {
                return Func.ToPrice(retTable.Rows[0][0].ToString());
            }
            return 0;
        }

        /// <summary>
        /// 获取商品成本价
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="ptypeId">商品typeid</param>
        /// <param name="ktypeId">仓库typeid</param>
        /// <param name="blockNo">商品批号</param>
        /// <returns></returns>
        public static double GetPtypeCostPrice(DbHelper dbHelper, string ptypeId, string ktypeId, string blockNo)
        {
            dbHelper.AddParameter("@PtypeId", ptypeId);
            dbHelper.AddParameter("@KtypeId", ktypeId);
            dbHelper.AddParameter("@BlockNo", blockNo);
            // Any exception from the procedure or from the conversion returns 0, so a failed
            // lookup cannot be told apart from a zero cost.
            try
            {
                return AppUtils.ToDouble(dbHelper.ExecuteScalerProcedure("P_XIWA_GetCostPtypePrice"));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取当个商品的真实成本金额
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="ptypeId">商品typeId</param>
        /// <param name="ktypeId">仓库typeId</param>
        /// <param name="qty">数量</param>
        /// <param name="costMode">计算当前成本的方法</param>
        /// <returns>商品的成本金额</returns>
        public static double GetOnePCostTotal(DbHelper dbHelper, string ptypeId, string ktypeId,
            double qty, int costMode)
        {
            IHashObject hashObject;
            dbHelper.AddParameter("@szPtypeid", ptypeId);
            dbHelper.AddParameter("@szKtypeid", ktypeId);
            dbHelper.AddParameter("@dQty", qty);
            // Jobnumber and prodate are passed empty. The cost total comes back in the in/out
            // @dCostTotal, and the procedure's return value is ignored.
            dbHelper.AddParameter("@Jobnumber", "");
            dbHelper.AddParameter("@prodate", "");
            dbHelper.AddParameter("@costmode", costMode);
            dbHelper.AddInputOutputParameter("@dCostTotal", 0.0);//输出参数
            dbHelper.ExecuteOutputParameterProcedureAndReturnValue("p_jxc_GetOnePCostTotal", out hashObject);
            return hashObject.GetValue<double>("@dCostTotal");
        }

        /// <summary>
        /// 检查当前商品的真实成本金额
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="ptypeId">商品typeId</param>
        /// <param name="ktypeId">仓库typeId</param>
        /// <param name="qty">数量</param>
        /// <param name="costMode">计算当前成本的方法</param>
        /// <returns>存储过程的返回值</returns>
        public static int CheckOnePCostTotal(DbHelper dbHelper, string ptypeId, string ktypeId, double qty, int costMode)
        {
            // Runs the same procedure as GetOnePCostTotal, but with a different fixed @prodate
            // string. It returns the procedure's return value rather than @dCostTotal.
            IHashObject hashObject;
            dbHelper.AddParameter("@szPtypeid", ptypeId);
            dbHelper.AddParameter("@szKtypeid", ktypeId);
            dbHelper.AddParameter("@dQty", qty);
            dbHelper.AddParameter("@Jobnumber", "");
            dbHelper.AddParameter("@prodate", "9999999999");
            dbHelper.AddParameter("@costmode", costMode);
            dbHelper.AddInputOutputParameter("@dCostTotal", 0.0);//输出参数
            return dbHelper.ExecuteOutputParameterProcedureAndReturnValue("p_jxc_GetOnePCostTotal", out hashObject);
        }

        /// <summary>
        /// 判断是否有权限看成本
        /// </summary>
        /// <param name="dbHelper">DbHelper</param>
        /// <returns>有权限返回true,否则返回false</returns>
        public static bool CheckOtherViewCost(DbHelper dbHelper)
        {
            // The function numbers resolved for types 34 and 161 must both pass CheckViewCost; the
            // first one that fails returns false.
            if (!CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(34)))
            {
                return false;
            }
            if (!CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(161)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断科目是否为预收预付帐
        /// </summary>
        /// <param name="atypeId">科目typeId</param>
        /// <returns>是预收预付帐返回true,否则返回false</returns>
        public static bool CheckAtypeIsDueAdvance(string atypeId)
        {
            // An id shorter than 10 bytes, as measured by GetByteLength, never qualifies.
            // Otherwise its first 10 characters are compared with fixed prefixes.
            if (CommonFunc.GetByteLength(atypeId) >= 10)
            {
                // The TradeAtype system value switches between two pairs of prefixes. When it
                // equals 5, the second prefix in each condition applies; any other value uses the
                // first.
                int cflag = AppUtils.ToInt32(CommonFunc.GetSysValue("TradeAtype"));
                string cAtypeID = atypeId.Substring(0, 10);
                if ((cflag != 5 && cAtypeID == "0000100005") || (cflag == 5 && cAtypeID == "0000100122"))
                {
                    return true;
                }
                if ((cflag != 5 && cAtypeID == "0000200007") || (cflag == 5 && cAtypeID == "0000200203"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 往来对象应收、应付帐款的收款日
        /// </summary>
        /// <param name="dbHelper">DbHelper</param>
        /// <param name="vchtype">单据类型</param>
        /// <param name="btypeId">往来对象ID</param>
        /// <param name="billdate">单据的日期</param>
        /// <returns>往来对象应收、应付帐款的收款日</returns>
        public static string GetBtypeArApDate(DbHelper dbHelper, int vchtype, string btypeId, string billdate)
        {
            // A blank partner id returns an empty string without touching the database.
            if (btypeId.Trim().Equals(string.Empty))
            {
                return "";
            }
            // A plug-in procedure registered for the voucher type takes precedence, and only the
            // first row is used. If that procedure returns a negative code, the method falls
            // through to the partner's own settlement settings.
            string sql = "Select ProcName From T_Inf_PlugIn_BillGetGatheringDate Where Vchtype = @Vchtype";
            dbHelper.AddParameter("@Vchtype", vchtype);
            DataRow ret = dbHelper.ExecuteFirstRowSQL(sql);
            if (ret != null)
            {
                string procName = ret["procname"].ToString();
                dbHelper.AddParameter("@Vchtype", vchtype);
                dbHelper.AddParameter("@BtypeId", btypeId);
                dbHelper.AddParameter("@BillDate", billdate);
                dbHelper.AddInputOutputParameter("@GatheringDate", "");
                IHashObject hashObject = new HashObject();
                int execRet = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(procName, out hashObject);
                if (execRet >= 0)
                {
                    return hashObject.GetValue<string>("@GatheringDate");
                }
            }

            // Fallback path: reads SettleMode and RDate of the partner, and returns an empty
            // string when the partner row is missing.
            dbHelper.AddParameter("@BtypeId", btypeId);
            DataRow acctBakRt = dbHelper.ExecuteSingleRowSQL("Select SettleMode, RDate AS RValue From BType Where TypeId = @BtypeId");
            if (acctBakRt == null)
            {
                return "";
            }
            int value = Convert.ToInt32(acctBakRt[1]);
            int settleMode = Convert.ToInt16(acctBakRt[0]);
            // Mode 1 adds RDate days to the bill date, and any other mode entering this branch
            // adds RDate months. An RDate of 0 returns an empty string. A bill date that cannot be
            // converted returns the operator's logon date instead.
            if (settleMode.In(new int[] { 1, 3 }))
            {
                if (value == 0)
                {
                    return "";
                }
                try
                {
                    if (settleMode == 1)
                    {
                        DateTime date = AppUtils.ToDateTime(billdate).AddDays(value);
                        return date.ToString("yyyy-MM-dd");
                    }
                    DateTime date1 = AppUtils.ToDateTime(billdate).AddMonths(value);
                    return date1.ToString("yyyy-MM-dd");
                }
                catch
                {
                    return CurrentUser.GetCurrentLogOnDate();
                }
            }
            //按某日为结算日
            else if (settleMode == 2)
            {
                // Mode 2 treats RDate as a day of the month, clamped to 1 through 31: 0 becomes 1
                // and 40 becomes 31.
                if (value < 1)
                {
                    value = 1;
                }
                else if (value > 31)
                {
                    value = 31;
                }
                DateTime date = AppUtils.ToDateTime(billdate);
                int nYear = date.Year;
                int nMonth = date.Month;
                // If the bill's day is already past the settlement day, the next month is used,
                // and month 13 rolls over to month 1 of the following year. Example: with RDate
                // 15, a bill on day 20 is due on the 15th of the next month, while one on day 10
                // is due on the 15th of the same month.
                if (date.Day > value)
                {
                    nMonth++;
                    if (nMonth == 13)
                    {
                        nMonth = 1;
                        nYear++;
                    }
                }
                // When the day does not exist in that month, the month's last day is used instead,
                // computed as the first of the month plus one month minus one day. Example: RDate
                // 31 in a 30-day month gives the 30th, and 29 in a non-leap February gives the
                // 28th.
                if (IsValidateDate(nYear, nMonth, value))
                    date = new DateTime(nYear, nMonth, value);
                else
                {
                    DateTime secondDayOfThisMonth = new DateTime(nYear, nMonth, 1).AddMonths(1);
                    date = secondDayOfThisMonth.AddDays(-1);
                }
                return date.ToString("yyyy-MM-dd");
            }
            // Any other SettleMode has no due date.
            return "";
        }

        /// <summary>
        /// Validates a year, month and day using the Gregorian leap rule: divisible by 4 and not by
        /// 100, or divisible by 400. So 1900 has a 28-day February and 2000 a 29-day one. A month
        /// outside 1 to 12 fails the first test, so the table is never indexed out of range.
        /// </summary>
        private static bool IsValidateDate(int y, int m, int d)
        {
            int[] nMonthDay = new[] { 31, 0, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
            nMonthDay[1] = (y % 4 == 0 && y % 100 != 0) || (y % 400 == 0) ? 29 : 28;
            return (m >= 1 && m <= 12) && (d >= 1 && d <= nMonthDay[m - 1]);
        }

        /// <summary>
        /// 获取往来当前应收应付帐款余额
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="btypeId">往来对象id</param>
        ///<param name="sql">查询语句</param>
        /// <returns>往来当前应收应付帐款余额</returns>
        public static double GetBtypeCurrentARAP(DbHelper dbHelper, string btypeId, string sql)
        {
            // A blank partner id returns 0 without a query.
            if (btypeId.Trim().Equals(string.Empty))
            {
                return 0;
            }
            dbHelper.AddParameter("@BtypeId", btypeId);
            // Callers may supply their own query; it must use @BtypeId and return ArTotal, ApTotal
            // and IsClient columns. The default query nets ArTotal against PreArTotal and APTotal
            // against PreAPTotal.
            if (String.IsNullOrEmpty(sql))
            {
                sql = "select (ArTotal - PreArTotal) as ArTotal, (APTotal - PreAPTotal) as ApTotal, IsClient from btype where TypeID = @BtypeId";
            }
            DataRow retData = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            if (retData != null)
            {
                // IsClient 1 returns the receivable side, and any other value the payable side.
                // Example: for a client with ArTotal 500 and PreArTotal 200, the result is 300.
                if (AppUtils.ToInt32(retData["IsClient"]) == 1)
                {
                    return AppUtils.ToDouble(retData["ArTotal"]);
                }
                return AppUtils.ToDouble(retData["ApTotal"]);
            }
            return 0;
        }

        /// <summary>
        /// 检查单号是否已存在
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="vchtype">单据类型</param>
        /// <param name="vchcode">单据的vchcode</param>
        /// <param name="number">单号</param>
        /// <returns>是，则返回true,否则返回false</returns>
        public static bool CheckNumberIsExists(DbHelper dbHelper, int vchtype, int vchcode, string number)
        {
            // The vchcode is passed as text in the @szDate slot, and the candidate number in
            // @szNumberin. These parameters go on the shared dbHelper before the factory built on
            // that helper runs the numbering call.
            dbHelper.AddParameter("@nWork", GetVchNumberType.Check);
            dbHelper.AddParameter("@nVchtype", vchtype);
            dbHelper.AddParameter("@szDate", vchcode.ToString());
            dbHelper.AddParameter("@szNumberin", number);
            dbHelper.AddOutputParameter("@szNumber", "");
            BillProcFactory factory = new BillProcFactory(dbHelper);
            DefaultProcReturnValue retValue = factory.GetVchNumber(vchtype, GetVchNumberType.Check);
            // The @szNumber output is upper-cased and compared with "YES", so the test ignores
            // case; any other value means the number is not yet taken.
            if (retValue.retHashObject.GetValue<string>("@szNumber").ToUpper().Equals("YES"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取往来客户价格预设标记
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="btypeId">往来对象的typeId</param>
        /// <returns>是第几个预设价，没有预设价格则返回-1</returns>
        public static int GetBtypePrePriceConfig(DbHelper dbHelper, string btypeId)
        {
            // isnull turns a NULL PrePrice into -1, and a missing partner also returns -1, so -1
            // covers both cases.
            string sql = @"select isnull(preprice, -1) preprice from btype where typeid = @BtypeId";
            dbHelper.AddParameter("@BtypeId", btypeId);
            DataRow retValue = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            if (retValue != null)
            {
                return AppUtils.ToInt32(retValue["preprice"]);
            }
            return -1;
        }

        /// <summary>
        /// 获取商品价格信息
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="ptypeId">商品的typeId</param>
        /// <param name="btypeId">往来对象的typeId</param>
        /// <param name="ktypeId">仓库的typeId</param>
        /// <returns></returns>
        public static ProductPrice GetPriceTrack(DbHelper dbHelper, string ptypeId, string btypeId, string ktypeId)
        {
            ProductPrice price = new ProductPrice();
            price.typeId = ptypeId;
            // Both parameters only need to be added before the query executes; building the query
            // text afterwards has no effect on them.
            dbHelper.AddParameter("@PtypeId", ptypeId);
            dbHelper.AddParameter("@BtypeId", btypeId);
            // Left joins keep the product row when its RecPrice row or the partner's Price row is
            // missing. IsNull then supplies 0 for the prices and 1 for the discount.
            string sql = @"select usercode, fullname, PrePrice1, PrePrice2,
                    PrePrice3, Preprice4, PrePrice5, PrePrice6, 
                    Price7, Price8, Price9, Price10, 
                    IsNull(rp.BuyPrice, 0) as BuyPrice, 
                    IsNull(rp.SalePrice, 0) as SalePrice,
                    IsNull(rp.OtherPrice, 0) as OtherPrice,
                    IsNull(pr.CostPrice, 0) as CostPrice,
                    IsNull(pr.SalePrice, 0) as BtypeSalePrice,
                    IsNull(pr.DisCount, 1) as DisCount
                    From ptype p
                    Left Join RecPrice rp On p.TypeId = rp.PtypeId
                    Left Join (Select PtypeId, CostPrice, SalePrice, Discount From Price Where BtypeId = @BtypeId) pr On p.TypeId = pr.PtypeId
                    Where p.typeId = @PtypeId";
            DataRow row = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            if (row != null)
            {
                price.userCode = row["usercode"].ToString();
                price.fullName = row["fullname"].ToString();
                price.prePrice1 = AppUtils.ToDouble(row["preprice1"]);
                price.prePrice2 = AppUtils.ToDouble(row["preprice2"]);
                price.prePrice3 = AppUtils.ToDouble(row["preprice3"]);
                price.prePrice4 = AppUtils.ToDouble(row["preprice4"]);
                price.prePrice5 = AppUtils.ToDouble(row["preprice5"]);
                price.prePrice6 = AppUtils.ToDouble(row["preprice6"]);
                price.prePrice7 = AppUtils.ToDouble(row["price7"]);
                price.prePrice8 = AppUtils.ToDouble(row["price8"]);
                price.prePrice9 = AppUtils.ToDouble(row["price9"]);

                // recPrice and disRecPrice both take RecPrice.BuyPrice. buyPrice and salePrice
                // come from the partner-specific Price row, and both discounts share its DisCount.
                price.recPrice = AppUtils.ToDouble(row["buyprice"]);
                price.disRecPrice = price.recPrice;
                price.newSalePrice = AppUtils.ToDouble(row["saleprice"]);
                price.otherNewPrice = AppUtils.ToDouble(row["otherprice"]);
                price.buyPrice = AppUtils.ToDouble(row["costprice"]);
                price.salePrice = AppUtils.ToDouble(row["btypesaleprice"]);
                price.saleDisCount = AppUtils.ToDouble(row["discount"]);
                price.buyDisCount = price.saleDisCount;

            }
            // Set even when the product row is missing; this runs a second query on the same
            // dbHelper.
            price.btypePrePrice = GetBtypePrePriceConfig(dbHelper, btypeId);
            return price;
        }

        public static double GetRetailPrice(DbHelper dbHelper, string ptypeId)
        {
            dbHelper.AddParameter("@PtypeId", ptypeId);
            string sql = @"select PrePrice4 From Ptype Where TypeId = @PtypeId";
            return AppUtils.ToDouble(dbHelper.ExecuteScalerSQL(sql));
        }

        /// <summary>
        /// 设置单据的单号
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="dt"></param>
        public static void SetBillNumber(int vchtype, string dt)
        {
            // Creates and disposes a DbHelper of its own.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                SetBillNumber(dbHelper, vchtype, dt);
            }
        }

        /// <summary>
        /// 设置单据的单号
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="vchtype"></param>
        /// <param name="dt"></param>
        public static void SetBillNumber(DbHelper dbHelper, int vchtype, string dt)
        {
            // Set mode of the numbering call, with an empty @szNumberin; the output number is not
            // read.
            dbHelper.AddParameter("@nWork", GetVchNumberType.Set);
            dbHelper.AddParameter("@nVchtype", vchtype);
            dbHelper.AddParameter("@szDate", dt);
            dbHelper.AddParameter("@szNumberin", "");
            dbHelper.AddOutputParameter("@szNumber", "");
            BillProcFactory factory = new BillProcFactory(dbHelper);
            factory.GetVchNumber(vchtype, GetVchNumberType.Set);
        }

        /// <summary>
        /// 获取单据的单号
        /// </summary>
        /// <param name="vchtype">单据类型</param>
        /// <param name="dt">日期</param>
        /// <param name="sNumberIn">初始化之后的单号</param>
        /// <returns>返回相应格式的单号</returns>
        public static string GetBillNumber(int vchtype, string dt, string sNumberIn = "")
        {
            // Creates and disposes a DbHelper of its own, as SetBillNumber does.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return GetBillNumber(dbHelper, vchtype, dt, sNumberIn);
            }
        }

        /// <summary>
        /// 获取单据的单号
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="vchtype"></param>
        /// <param name="dt"></param>
        /// <param name="sNumberIn"></param>
        /// <returns></returns>
        public static string GetBillNumber(DbHelper dbHelper, int vchtype, string dt, string sNumberIn)
        {
            IHashObject retValue = new HashObject();
            // Get mode returns a sequence number in @szNumber, which GetVchSN increments by one
            // before inserting it. Storing that next number is left to the separate SetBillNumber
            // call.
            dbHelper.AddParameter("@nWork", GetVchNumberType.Get);
            dbHelper.AddParameter("@nVchtype", vchtype);
            dbHelper.AddParameter("@szDate", dt);
            dbHelper.AddParameter("@szNumberin", sNumberIn);
            dbHelper.AddOutputParameter("@szNumber", "");
            dbHelper.ExecuteOutputParameterProcedureAndReturnValue("p_jxc_GetVchNumber", out retValue);
            // NumberHead and SNFormat for the type come from dbo.GetVchtype(), with NULLs turned
            // into empty strings. An empty SNFormat makes GetVchSN return an empty number.
            string sql = @"Select IsNull(NumberHead, '') as NumberHead, IsNull(SNFormat, '') as SNFormat 
                                From dbo.GetVchtype() Where VchType = @VchType";
            dbHelper.AddParameter("@VchType", vchtype);
            DataRow ret = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            retValue["@SNFormat"] = ret["snformat"].ToString();
            retValue["@NumberHead"] = ret["numberhead"].ToString();

            // The bill date string is joined with the current time of day before parsing, so its
            // format must be one that DateTime.Parse accepts under the current culture.
            return GetVchSN(retValue.GetValue<string>("@SNFormat"), DateTime.Parse(dt + " " + DateTime.Now.ToLongTimeString()), retValue.GetValue<string>("@NumberHead"), retValue.GetValue<int>("@szNumber"));
        }

        /// <summary>
        /// Builds a bill number from a format string in three steps. Date parts are applied through
        /// DateTimeFormat. Then 机器名, 操作员 and 单据前缀 are replaced by the host name, the operator name
        /// and the number head. Finally the first [...] section is replaced by the next sequence
        /// number.
        /// </summary>
        public static string GetVchSN(string snFormat, DateTime billDate, string numberHead, int maxNo)
        {
            // Carriage returns are removed first, so a format holding only \r counts as empty.
            snFormat = snFormat.Replace("\r", "");
            if (string.IsNullOrEmpty(snFormat)) return "";
            DateTimeFormat dTimeFormat = new DateTimeFormat(snFormat, billDate);
            snFormat = dTimeFormat.DoFormat();
            snFormat = snFormat.Replace("机器名", GlobalStaticParams.HostName);
            snFormat = snFormat.Replace("操作员", CurrentUser.GetCurrentUserName());
            snFormat = snFormat.Replace("单据前缀", numberHead);
            string szTemp = snFormat;
            // Only the first '[' and the first ']' are used. If either is missing, or ']' comes
            // before '[', no sequence number is inserted and maxNo is not incremented.
            int posBegin = snFormat.IndexOf("[");
            int posEnd = snFormat.IndexOf("]");
            if (posBegin >= 0 && posEnd > posBegin)
            {
                // Example: after the token replacements, "XS-[0000]-A" with maxNo 41 becomes "XS-"
                // + GetFMT("0000", "42") + "-A" = "XS-0042-A".
                maxNo++;
                snFormat = string.Format("{0}{1}", snFormat.Substring(0, posBegin), GetFMT(snFormat.Substring(posBegin + 1, posEnd - posBegin - 1), maxNo.ToString()));
                // szTemp holds the text from before the bracket was replaced, so the suffix after
                // ']' is copied from it.
                if ((posEnd + 1) < szTemp.Length)
                    snFormat = string.Format("{0}{1}", snFormat, szTemp.Substring(posEnd + 1, szTemp.Length - posEnd - 1));
            }
            return snFormat;
        }

        /// <summary>
        /// 根据单号生成格式获取单号的变换部分
        /// </summary>
        /// <param name="szfmt">[]内的字符串</param>
        /// <param name="nsn">流水号</param>
        /// <returns>返回单号的变换部分合成之后的单号</returns>
        private static string GetFMT(string szfmt, string nsn)
        {
            // Working right to left, each '0' in the pattern takes one digit from the right end of
            // the number. Characters right of that '0' are kept after the digit, and whatever
            // remains left of the last filled '0', unused zeros included, stays in front as
            // padding. Example: GetFMT("00-00", "123") fills 3, then 2, then 1 with '-' kept,
            // giving "0" + "1-23" = "01-23". An empty pattern returns the number unchanged.
            if (szfmt.Length == 0) return nsn;
            string szrs = "";
            for (int i = 0; i < nsn.Length; i++)
            {
                int ipos = szfmt.LastIndexOf("0");
                if (ipos < 0)
                {
                    break;
                }
                szrs = nsn.Substring(nsn.Length - i - 1, 1) + szfmt.Substring(ipos + 1, szfmt.Length - ipos - 1) + szrs;
                szfmt = szfmt.Substring(0, ipos);
            }
            return szfmt + szrs;
        }

        /// <summary>
        /// Difatype表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="lastORec"></param>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        public static DataRow GetDifatype(DbHelper dbHelper, int lastORec, int vchtype)
        {
            string sql;
            // lastORec 0 selects the lowest Rec for the type. Any other value returns that Rec if
            // the type has it, and the lowest Rec otherwise. @Rec is always added, even when the
            // query does not use it.
            if (lastORec == 0)
                sql = "Select Top 1 Rec, Memo, Atype from difatype where Vchtype = @Vchtype Order by Rec";
            else
                sql = "If Exists(select 1 from difatype where Vchtype = @Vchtype and Rec = @Rec) Select Rec, Memo, Atype from difatype "
                     + " where Vchtype = @Vchtype and Rec = @Rec else Select Top 1 Rec, Memo, Atype from difatype where Vchtype = @Vchtype Order by Rec";
            dbHelper.AddParameter("@Vchtype", vchtype);
            dbHelper.AddParameter("@Rec", lastORec);
            return CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
        }

        /// <summary>
        /// 比较两种单据是是否能够相互转换（是否存在转换关系）
        /// </summary>
        /// <param name="nVchType1"></param>
        /// <param name="nVchType2"></param>
        /// <returns></returns>
        public static bool CompareVchFormat(int nVchType1, int nVchType2)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                bool bResult = true;
                // The two formats must agree on columns 25 and 28 of data area 0, and then on
                // column 46. The first mismatch returns false without checking the rest.
                if (CompareCol(dbHelper, nVchType1, nVchType2, 0, 25))
                    bResult = CompareCol(dbHelper, nVchType1, nVchType2, 0, 28);
                else
                    bResult = false;
                if (!bResult)
                {
                    return false;
                }
                bResult = CompareCol(dbHelper, nVchType1, nVchType2, 0, 46);
                return bResult;
            }
        }

        /// <summary>
        /// The comparison succeeds only when p_jxc_CompareVchFormat returns 0; any other return
        /// value means no match.
        /// </summary>
        public static bool CompareCol(DbHelper dbHelper, int nVchType1, int nVchType2, int nDataArea, int nCol)
        {
            dbHelper.AddParameter("@nVchType1", nVchType1);
            dbHelper.AddParameter("@nVchType2", nVchType2);
            dbHelper.AddParameter("@nColNo", nCol);
            dbHelper.AddParameter("@nDataArea", nDataArea);
            return dbHelper.ExecuteReturnValueProcedure("p_jxc_CompareVchFormat") == 0;
        }

        public static DefaultRetData BillCopyToDraft(int vchtype, int vchcode, string szNumber, string procName)
        {
            DefaultRetData retData = new DefaultRetData();
            // When system condition 13 is on, the passed number is discarded and a new one is
            // generated from the logon date.
            if (GlobalStaticParams.CheckSysCon(13))
            {
                szNumber = GetBillNumber(vchtype, CurrentUser.GetCurrentLogOnDate(), "");
            }
            // An explicit procName wins; otherwise the procedure configured for the type is used.
            // If there is none, the call fails with retCode -1 before any database work.
            if (String.IsNullOrEmpty(procName))
            {
                procName = GlobalStaticParams.GetBillCopyToDraftProcName(vchtype);
            }

            IHashObject hashObject = new HashObject();
            if (String.IsNullOrEmpty(procName))
            {
                retData.retCode = -1;
                retData.errMessage = "没有相应存储过程。";
                return retData;
            }
            // The copy runs on its own DbHelper, separate from the ones GetBillNumber and
            // SetBillNumber create.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nVchcode", vchcode);
                dbHelper.AddParameter("@nVchtype", vchtype);
                dbHelper.AddParameter("@szNumber", szNumber);
                dbHelper.AddOutputParameter("@ErrorMessage", "");
                retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(procName, out hashObject);
                retData.errMessage = hashObject.GetValue<string>("@ErrorMessage");
            }
            // The number is committed with SetBillNumber only after a positive return with
            // conditions 13 and 72 both on. A return of zero or below leaves numbering untouched.
            if (retData.retCode > 0 && GlobalStaticParams.CheckSysCon(13) && GlobalStaticParams.CheckSysCon(72))
            {
                SetBillNumber(vchtype, CurrentUser.GetCurrentLogOnDate());
            }
            return retData;
        }

        /// <summary>
        /// Copies an existing draft into a new draft of type dVchType through a stored procedure.
        /// </summary>
        public static DefaultRetData BillCopyDraftToDraft(int vchtype, int vchcode, int dVchType)
        {
            DefaultRetData retData = new DefaultRetData();
            // The procedure is chosen by the source type; dVchType is only passed to it as a
            // parameter.
            string procName = GlobalStaticParams.GetBillCopyDraftToDraftProcName(vchtype);
            if (String.IsNullOrEmpty(procName))
            {
                retData.retCode = -1;
                retData.errMessage = "没有相应存储过程";
                return retData;
            }
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nSVchcode", vchcode);
                dbHelper.AddParameter("@nSVchtype", vchtype);
                dbHelper.AddParameter("@nDVchtype", dVchType);
                // An empty @szNumber and the current operator id are sent. Any negative return
                // gets the same fixed error message.
                dbHelper.AddParameter("@szNumber", "");
                dbHelper.AddParameter("@szEtypeid", CurrentUser.GetCurrentUserId());
                retData.retCode = dbHelper.ExecuteReturnValueProcedure(procName);
                if (retData.retCode < 0)
                    retData.errMessage = "源单不存在或被删除";
            }
            return retData;
        }

        /// <summary>
        /// 获取往来商品的客户编码
        /// </summary>
        /// <param name="btypeid"></param>
        /// <param name="ptypeid"></param>
        /// <returns></returns>
        public static string GetBtypeOtherCode(string btypeid, string ptypeid)
        {
            // A null, empty or "00000" id returns an empty string without a query.
            if (string.IsNullOrEmpty(btypeid) || btypeid == "00000")
                return string.Empty;
            if (string.IsNullOrEmpty(ptypeid) || ptypeid == "00000")
                return string.Empty;
            using (DbHelper dbhelper = AppUtils.CreateDBHelper())
            {
                dbhelper.AddParameter("@BtypeID", btypeid);
                // ptypeid may hold several comma-separated ids, optionally wrapped in single
                // quotes, and each becomes its own parameter named by its position. Example: "'A',
                // ,'B'" yields @PtypeID0 = A and @PtypeID2 = B, with the empty middle piece
                // skipped.
                string[] ptypeIds = ptypeid.Split(',');
                List<string> paramNames = new List<string>();
                for (int i = 0; i < ptypeIds.Length; i++)
                {
                    string id = ptypeIds[i].Trim().Trim('\'');
                    if (id.Length == 0)
                        continue;
                    string paramName = "@PtypeID" + i.ToString();
                    dbhelper.AddParameter(paramName, id);
                    paramNames.Add(paramName);
                }
                // Only parameter names, never the ids themselves, are formatted into the IN list.
                // With no usable id, the query is skipped.
                if (paramNames.Count == 0)
                    return string.Empty;
                DataTable dt = dbhelper.ExecuteSQL(string.Format(@"Select a.PtypeID, a.UserCode From BtypeOtherCodeDetail a Left Join BtypeOtherCodeNdx b On a.Rec = b.Rec Where b.BtypeID = @BtypeID And 
                    a.PtypeId in ({0})", string.Join(",", paramNames.ToArray())));
                // Only the first row's UserCode is returned. With several products and no ORDER
                // BY, which product's code comes first is not fixed.
                if (dt.Rows.Count > 0)
                    return dt.Rows[0]["UserCode"].ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取往来单位的质检标记
        /// </summary>
        /// <returns>往来单位的bQuality值，不存在返回0</returns>
        public static int IsBtypeNeedQMCheck(string btypeId)
        {
            // Returns the partner's bQuality parsed with int.Parse, or 0 when no Btype row matches
            // the id.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BtypeID", btypeId);
                return int.Parse(dbHelper.ExecuteScalerSQL(@"IF EXISTS(SELECT 1 FROM dbo.Btype WHERE typeId = @BtypeID)
	                                                    SELECT bQuality FROM dbo.Btype WHERE typeId = @BtypeID
                                                    ELSE SELECT 0").ToString());
            }
        }
    }
}
