/*
 * Wraps stored procedures and a few inline SQL queries for voucher templates, MRP planning,
 * inquiry bills, settlement totals and initial-balance reports, returning a DataTable, a DataTable
 * array, an int or a bool. Most methods follow one of two patterns. One pattern opens its own
 * DbHelper in a using block, binds parameters and runs a single call. The other receives a
 * DbHelper from the caller, binds parameters onto it and returns the DataTable array from
 * ExecuteProcedureEx without creating or disposing the helper. Inputs come from hash keys or plain
 * arguments, and many methods add the current user's id themselves, so parameters must be bound
 * before the execute call that ends each method.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace ServerCommonLibrary.Proc
{
    /// <summary>
    /// 运营报表存储过程处理类
    /// </summary>
    public partial class OperationReportProc
    {
        /// <summary>
        /// P_Jxc_VchTemplateAssemble
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_VchTemplateAssemble(IHashObject param)
        {
            // The helper is created inside a using block, so it is disposed when the method
            // returns or when the procedure throws; the result is produced inside the block,
            // before disposal.
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // Hash keys and parameter names differ: Code feeds @NdxId, FullName feeds
                // @szFullName and PTypeId feeds @szPtypeID. Renaming a key here means changing
                // every caller that fills param.
                DbHelper.AddParameter("@lMode", param.GetValue<string>("lMode"));
                DbHelper.AddParameter("@DBName", param.GetValue<string>("DBName"));
                DbHelper.AddParameter("@Vchtype", param.GetValue<int>("VchType"));
                // @NdxId and @DlyId are bound as input-output, so values written back by the
                // procedure arrive in outputValues, while only the DataTable is returned from this
                // method.
                DbHelper.AddInputOutputParameter("@NdxId", param.GetValue<int>("Code"));
                DbHelper.AddParameter("@szFullName", param.GetValue<string>("FullName"));
                DbHelper.AddParameter("@szUserCode", param.GetValue<string>("UserCode"));
                DbHelper.AddParameter("@szComment", param.GetValue<string>("Comment"));
                DbHelper.AddInputOutputParameter("@DlyId", param.GetValue<int>("DlyId"));
                DbHelper.AddParameter("@szPtypeID", param.GetValue<string>("PTypeId"));
                DbHelper.AddParameter("@dQty", param.GetValue<double>("Qty"));

                IHashObject outputValues;
                // ExecuteProcedureAndOutputParameter requires the out argument, so outputValues is
                // declared even though the method returns only the table.
                return DbHelper.ExecuteProcedureAndOutputParameter("P_Jxc_VchTemplateAssemble", out outputValues);
            }
        }
        /// <summary>
        /// P_Bs_Jxc_VchTemplateAssemble
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_BS_Jxc_VchTemplateAssemble(IHashObject param)
        {
            // Binds the same ten parameters from the same keys as P_Jxc_VchTemplateAssemble.
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                DbHelper.AddParameter("@lMode", param.GetValue<string>("lMode"));
                DbHelper.AddParameter("@DBName", param.GetValue<string>("DBName"));
                DbHelper.AddParameter("@Vchtype", param.GetValue<int>("VchType"));
                DbHelper.AddInputOutputParameter("@NdxId", param.GetValue<int>("Code"));
                DbHelper.AddParameter("@szFullName", param.GetValue<string>("FullName"));
                DbHelper.AddParameter("@szUserCode", param.GetValue<string>("UserCode"));
                DbHelper.AddParameter("@szComment", param.GetValue<string>("Comment"));
                DbHelper.AddInputOutputParameter("@DlyId", param.GetValue<int>("DlyId"));
                DbHelper.AddParameter("@szPtypeID", param.GetValue<string>("PTypeId"));
                DbHelper.AddParameter("@dQty", param.GetValue<double>("Qty"));

                IHashObject outputValues;
                // The procedure name passed here is P_Jxc_VchTemplateAssemble, the same one used
                // by the method above.
                return DbHelper.ExecuteProcedureAndOutputParameter("P_Jxc_VchTemplateAssemble", out outputValues);
            }
        }
        /// <summary>
        /// P_Jxc_VchTemplateAssemble
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_Jxc_VchTemplateAssembleInt(IHashObject param)
        {
            // Runs the same procedure with the same parameter names, but the int comes from
            // ExecuteOutputParameterProcedureAndReturnValue rather than from a table, and several
            // source keys differ.
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                DbHelper.AddParameter("@lMode", param.GetValue<string>("lMode"));
                DbHelper.AddParameter("@DBName", param.GetValue<string>("DBName"));
                DbHelper.AddParameter("@Vchtype", param.GetValue<int>("VchType"));
                // This variant reads NdxId, not Code, for @NdxId.
                DbHelper.AddInputOutputParameter("@NdxId", param.GetValue<int>("NdxId"));
                // @szFullName and @szUserCode are filled from ModeNum and ModeNam, so callers of
                // this variant must set those keys; FullName and UserCode are not read here.
                DbHelper.AddParameter("@szFullName", param.GetValue<string>("ModeNum"));
                DbHelper.AddParameter("@szUserCode", param.GetValue<string>("ModeNam"));
                DbHelper.AddParameter("@szComment", param.GetValue<string>("Comment"));
                DbHelper.AddInputOutputParameter("@DlyId", param.GetValue<int>("DlyId"));
                DbHelper.AddParameter("@szPtypeID", param.GetValue<string>("PTypeId"));
                DbHelper.AddParameter("@dQty", param.GetValue<double>("Qty"));

                IHashObject outputValues;
                return DbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Jxc_VchTemplateAssemble", out outputValues);
            }
        }
        /// <summary>
        /// P_Jxc_GetOrderBillListByRole
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Jxc_GetOrderBillListByRole(IHashObject param)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // @vchtype is always the SaleOrder member of TVchType, whatever param holds; only
                // customer (CTypeId), product, date range and operator vary between calls.
                DbHelper.AddParameter("@vchtype", (int)TVchType.SaleOrder);
                DbHelper.AddParameter("@szbtypeid", param.GetValue<string>("CTypeId"));
                DbHelper.AddParameter("@szptypeid", param.GetValue<string>("PTypeId"));
                DbHelper.AddParameter("@szbegindate", param.GetValue<string>("BeginDate"));
                DbHelper.AddParameter("@szenddate", param.GetValue<string>("EndDate"));
                // OperatorID always comes from CurrentUser, not from param, so a caller cannot
                // pass another operator's id through this method.
                DbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return DbHelper.ExecuteProcedure("p_jxc_GetOrderBillListByRole");
            }
        }
        /// <summary>
        /// P_XIWA_GoodsStocksFactState
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_GoodsStocksFactState(DbHelper dbHelper, IHashObject queryParams)
        {
            // The dbHelper is supplied by the caller and is neither created nor disposed here, so
            // its lifetime stays with the caller.
            dbHelper.AddParameter("@szKtypeId", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // iscs is read as a bool, so @ISCS receives a boolean value rather than a string.
            dbHelper.AddParameter("@ISCS", queryParams.GetValue<bool>("iscs"));
            // The DataTable array from ExecuteProcedureEx is returned unchanged.
            return dbHelper.ExecuteProcedureEx("P_XIWA_GoodsStocksFactState");
        }
        /// <summary>
        /// 查询仓库列表
        /// </summary>
        /// <param name="ktypeid"></param>
        /// <returns></returns>
        public static DataTable GetOperatorStock(string ktypeid)
        {
            // "00000" is treated as no filter. It is replaced with "", so the pattern @KtypeId +
            // '%' becomes '%' and matches every type id. "001" stays as is and becomes '001%'.
            if (ktypeid == "00000")
            {
                ktypeid = "";
            }

            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // Rows are kept only when typeId is not '00000', sonnum is 0, typeid starts with
                // the given prefix, and dbo.GetUserKrights(@EtypeId) returns a row whose KtypeId
                // equals that typeid.
                string sqlString = " SELECT s.typeid, s.FullName FROM dbo.Stock s \r\n" +
                                   "                                WHERE s.typeId <> '00000' AND s.sonnum = 0 \r\n" +
                                   "                                AND s.typeid LIKE @KtypeId + '%' \r\n" +
                                   "                                and exists(Select 1 From dbo.GetUserKrights(@EtypeId)t Where  t.KtypeId = s.TypeId) ";

                // A null ktypeid is also sent as "", so null and "00000" both match all type ids.
                // If NULL reached SQL, NULL + '%' would be NULL and LIKE would match no row.
                DbHelper.AddParameter("@KtypeId", ktypeid ?? "");
                // @EtypeId is the current user's id, which the query passes to dbo.GetUserKrights.
                DbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                return DbHelper.ExecuteSQL(sqlString);
            }
        }

        /// <summary>
        /// 挂起恢复交易
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="custom"></param>
        /// <returns></returns>
        public static int PauseResumeBill(int vchcode, int custom)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // vchcode and custom are passed straight through as @VchCode and @Custom1. Unlike
                // P_XunJia_UserFinishBill, no operation log is written here, whatever the result.
                DbHelper.AddParameter("@VchCode", vchcode);
                DbHelper.AddParameter("@Custom1", custom);
                DbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

                // The int returned is whatever ExecuteReturnValueProcedure yields for
                // p_sc_UserFinishBill.
                return DbHelper.ExecuteReturnValueProcedure("p_sc_UserFinishBill");
            }
        }

        /// <summary>
        /// 缺料亏空报表(MRPJhNdx - JhNdx)
        /// </summary>
        /// <param name="ptypeidlist"></param>
        /// <returns></returns>
        public static DataTable P_Sc_MRPreport(string ptypeidlist)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // ptypeidlist is sent unchanged as a single @Custom1 value; this side does no
                // parsing or splitting of the list.
                DbHelper.AddParameter("@Custom1", ptypeidlist);
                return DbHelper.ExecuteProcedure("P_sc_MRPreport");
            }
        }

        /// <summary>
        /// P_Sc_MrpScAdvise
        /// </summary>
        /// <param name="ptypeidlist"></param>
        /// <returns></returns>
        public static DataTable P_Sc_MrpScAdvise(string ptypeidlist)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // Same single-string @Custom1 binding as P_Sc_MRPreport, against a different
                // procedure.
                DbHelper.AddParameter("@Custom1", ptypeidlist);
                return DbHelper.ExecuteProcedure("P_Sc_MrpScAdvise");
            }
        }

        /// <summary>
        /// 采购建议(MRPJhAdvise) cMode：0、采购单草稿，1、报价单草稿，2、请购单草稿
        /// </summary>
        /// <param name="cmode"></param>
        /// <param name="ptypeidlist"></param>
        /// <returns></returns>        
        public static DataTable P_Sc_MrpJhAdvise(int cmode, string ptypeidlist)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // cmode is passed through unchecked, so a value outside those listed in the
                // summary reaches the procedure as it is.
                DbHelper.AddParameter("@cMode", cmode);
                DbHelper.AddParameter("@Custom1", ptypeidlist);
                return DbHelper.ExecuteProcedure("P_Sc_MrpJhAdvise");
            }
        }

        /// <summary>
        /// P_XiWa_GetGoodsNoList
        /// </summary>
        /// <param name="ptypeid"></param>
        /// <returns></returns>        
        public static DataTable P_XiWa_GetGoodsNoList(string ptypeid)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // ptypeid is sent as @szPtypeId with no check for null or empty.
                DbHelper.AddParameter("@szPtypeId", ptypeid);

                return DbHelper.ExecuteProcedure("P_XiWa_GetGoodsNoList");
            }
        }

        /// <summary>
        /// 新增计划Ndx表
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="disqty"></param>
        /// <param name="union"></param>
        /// <returns></returns>
        public static int P_Sc_InsertMrpNdx(int vchtype, string disqty, string union)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // The date is taken from the server's local clock at call time and sent as
                // yyyy-MM-dd text, so the time part is dropped.
                DbHelper.AddParameter("@Date", DateTime.Now.ToString("yyyy-MM-dd"));
                DbHelper.AddParameter("@Vchtype", vchtype);
                // Summary is always an empty string, and the operator comes from CurrentUser.
                DbHelper.AddParameter("@Summary", "");
                DbHelper.AddParameter("@Etypeid", CurrentUser.GetCurrentUserId());
                // disqty and union are strings sent unchanged; no conversion or validation happens
                // here.
                DbHelper.AddParameter("@DisQty", disqty);
                DbHelper.AddParameter("@Union", union);
                // The method's int result is the procedure's return value.
                return DbHelper.ExecuteReturnValueProcedure("P_Sc_InsertMrpNdx");
            }
        }

        /// <summary>
        /// P_Sc_GetComputeStore存储过程
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>       
        public static DataTable P_Sc_GetComputeStore(HashObject obj)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // WTypeId feeds @workshop and PTypeId feeds @productName; BeginDate and EndDate
                // are sent as strings, not dates.
                DbHelper.AddParameter("@workshop", obj.GetValue<string>("WTypeId"));
                DbHelper.AddParameter("@productName", obj.GetValue<string>("PTypeId"));
                DbHelper.AddParameter("@startDate", obj.GetValue<string>("BeginDate"));
                DbHelper.AddParameter("@endDate", obj.GetValue<string>("EndDate"));
                return DbHelper.ExecuteProcedure("P_Sc_GetComputeStore");
            }
        }

        /// <summary>
        /// Reads one voucher header from dlyndx joined to btype. The join column is chosen at run
        /// time by btypeStr, and billtotal is negated, so a stored total of 150 comes back as -150.
        /// </summary>
        public static DataTable GetBackVchtypeInfo(int vchcode, string btypeStr)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // A column name cannot be a SQL parameter, so it is spliced into the text inside [
                // ]. Doubling each ] keeps the value inside one bracketed identifier, so "a]b"
                // becomes [a]]b]. A null btypeStr yields the empty name [].
                string sqlString = "select b.fullname, a.date, a.number, a.summary, -1 * a.billtotal as billtotal \r\n" +
               "                                from dlyndx a, btype b where a.[" + (btypeStr ?? "").Replace("]", "]]") + "] = b.typeid and vchcode = @Vchcode";
                // Only the voucher code is parameterized; vchcode is not restricted by vchtype in
                // this query.
                DbHelper.AddParameter("@Vchcode", vchcode);
                return DbHelper.ExecuteSQL(sqlString);
            }
        }

        /// <summary>
        /// Same query and column splicing as GetBackVchtypeInfo, but billtotal is returned as
        /// stored, without the sign change.
        /// </summary>
        public static DataTable GetVchtypeInfo(int vchcode, string btypeStr)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                string sqlString = "select b.fullname, a.date, a.number, a.summary, a.billtotal \r\n" +
               "                                from dlyndx a, btype b where a.[" + (btypeStr ?? "").Replace("]", "]]") + "] = b.typeid and vchcode = @Vchcode";
                DbHelper.AddParameter("@Vchcode", vchcode);
                return DbHelper.ExecuteSQL(sqlString);
            }
        }

        /// <summary>
        /// Returns a one-row table with a single total column holding the payable settlement amount
        /// for the voucher code and type.
        /// </summary>
        public static DataTable GetBuyVchtypeInfo(int vchcode, int vchtype)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // IF EXISTS ensures exactly one row: the sum when matching rows exist, otherwise
                // 0.00. SUM(CashTotal) + SUM(SettleTotal) is NULL if either sum is NULL, and
                // isnull turns that into 0. For example, CashTotal 100 and 50 with SettleTotal 20
                // gives 170.00.
                string sqlString = "IF EXISTS (SELECT 1 FROM APSettle where vchcode = @Vchcode and VchType = @Vchtype) \r\n" +
               "                                    Select cast(isnull(SUM(CashTotal) + SUM(SettleTotal), 0) as numeric(18, 2)) as total from APSettle where vchcode = @Vchcode and VchType = @Vchtype \r\n" +
               "                                ELSE \r\n" +
               "                                    Select 0.00 as total";
                // Both code and type must match, so the same vchcode under another vchtype
                // contributes nothing.
                DbHelper.AddParameter("@Vchcode", vchcode);
                DbHelper.AddParameter("@Vchtype", vchtype);
                return DbHelper.ExecuteSQL(sqlString);
            }
        }

        /// <summary>
        /// Same one-row total logic as GetBuyVchtypeInfo, read from ARSettle instead of APSettle.
        /// </summary>
        public static DataTable GetSaleVchtypeInfo(int vchcode, int vchtype)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // The cast to numeric(18,2) rounds to two decimals; the ELSE branch keeps the
                // result shape identical when no rows match.
                string sqlString = "IF EXISTS (SELECT 1 FROM ARSettle where vchcode = @Vchcode and VchType = @Vchtype) \r\n" +
               "                                    SELECT  cast(isnull(SUM(CashTotal)+SUM(SettleTotal),0) as numeric(18,2))  as total from ARSettle where vchcode = @Vchcode and VchType = @Vchtype \r\n" +
               "                                ELSE \r\n" +
               "\t                                SELECT 0.00 as total";
                DbHelper.AddParameter("@Vchcode", vchcode);
                DbHelper.AddParameter("@Vchtype", vchtype);
                return DbHelper.ExecuteSQL(sqlString);
            }
        }

        /// <summary>
        /// Sums dlya.total over the voucher's lines whose usedtype is 6, returning one row with a
        /// total column, or 0.00 when no such line exists.
        /// </summary>
        public static DataTable GetSaleBillMaringInfo(int vchcode, int vchtype)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // For example, totals of 12.345 and 7.5 sum to 19.845, which the cast to
                // numeric(18,2) turns into 19.85.
                string sqlString = "IF EXISTS (SELECT 1 FROM dlya where vchcode = @Vchcode and VchType = @Vchtype and usedtype = 6) \r\n" +
               "                                    SELECT  cast(isnull(SUM(total),0) as numeric(18,2))  as total from dlya where vchcode = @Vchcode and VchType = @Vchtype and usedtype = 6\r\n" +
               "                                ELSE \r\n" +
               "\t                                SELECT 0.00 as total";
                DbHelper.AddParameter("@Vchcode", vchcode);
                DbHelper.AddParameter("@Vchtype", vchtype);
                return DbHelper.ExecuteSQL(sqlString);
            }
        }

        /// <summary>
        /// 获取MRP计算生产工序信息
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        public static DataTable P_Bs_Mrp_LoadScDlyNdx(int vchcode, int vchtype)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // vchcode and vchtype are passed through unchanged to P_BS_Mrp_LoadScDlyNdx.
                DbHelper.AddParameter("@Vchcode", vchcode);
                DbHelper.AddParameter("@Vchtype", vchtype);
                return DbHelper.ExecuteProcedure("P_BS_Mrp_LoadScDlyNdx");
            }
        }

        /// <summary>
        /// P_BS_Xiwa_HistoryQuote
        /// </summary>
        /// <param name="ptypeid"></param>
        /// <param name="btypeid"></param>
        /// <returns></returns>        
        public static DataTable P_BS_Xiwa_HistoryQuote(string ptypeid, string btypeid)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // The method's first argument, ptypeid, is bound second. The current user's id is
                // added as @operatorid.
                DbHelper.AddParameter("@btypeid", btypeid);
                DbHelper.AddParameter("@ptypeid", ptypeid);
                DbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                return DbHelper.ExecuteProcedure("P_BS_XIWA_HistoryQuote");
            }
        }

        /// <summary>
        /// P_BS_BillSaleOfferQuery
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="para"></param>
        /// <returns></returns>
        public static DataTable[] P_BS_BillSaleOfferQuery(DbHelper dbHelper, HashObject para)
        {
            // CTypeId feeds @BtypeID, and SelectIndex is read as an int for @UserOver; dates stay
            // strings.
            dbHelper.AddParameter("@VchType", para.GetValue<int>("VchType"));
            dbHelper.AddParameter("@Summary", para.GetValue<string>("Summary"));
            dbHelper.AddParameter("@BtypeID", para.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@EtypeID", para.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@UserDefined01", para.GetValue<string>("UserDefined01"));
            dbHelper.AddParameter("@UserDefined02", para.GetValue<string>("UserDefined02"));
            dbHelper.AddParameter("@UserDefined03", para.GetValue<string>("UserDefined03"));
            dbHelper.AddParameter("@UserOver", para.GetValue<int>("SelectIndex"));
            dbHelper.AddParameter("@BeginDate", para.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@EndDate", para.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // The caller's dbHelper executes the procedure, and its DataTable array is returned
            // unchanged.
            return dbHelper.ExecuteProcedureEx("P_BS_BillSaleOfferQuery");
        }

        /// <summary>
        /// 销售订报价转销售订单明细表 － 销售报价转销售订单明细表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="para"></param>
        /// <returns></returns>
        public static DataTable[] P_BS_BillSaleDetail(DbHelper dbHelper, HashObject para)
        {
            // Maps the SelectIndex choice to a @Draft code: 1 gives 2, 2 gives 4, and any other
            // value leaves 0. For example, SelectIndex 2 sends @Draft = 4.
            int draft = 0;
            if (para.GetValue<int>("SelectIndex") == 1)
            {
                draft = 2;
            }
            else if (para.GetValue<int>("SelectIndex") == 2)
            {
                draft = 4;
            }

            dbHelper.AddParameter("@VchType", para.GetValue<int>("VchType"));
            dbHelper.AddParameter("@Summary", para.GetValue<string>("Summary"));
            dbHelper.AddParameter("@BtypeID", para.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@EtypeID", para.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@PtypeID", para.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@UserDefined01", para.GetValue<string>("UserDefined01"));
            dbHelper.AddParameter("@UserDefined02", para.GetValue<string>("UserDefined02"));
            dbHelper.AddParameter("@UserDefined03", para.GetValue<string>("UserDefined03"));
            // SelectIndex1, not SelectIndex, drives @UserOver here, so the two selections are
            // independent of each other.
            dbHelper.AddParameter("@UserOver", para.GetValue<int>("SelectIndex1"));
            dbHelper.AddParameter("@Draft", draft);
            // @ZDState is always -1 from this method; callers cannot change it through para.
            dbHelper.AddParameter("@ZDState", -1);
            dbHelper.AddParameter("@BeginDate", para.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@EndDate", para.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_BS_BillSaleDetail");
        }

        /// <summary>
        /// 询价单挂起恢复交易
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        public static int P_XunJia_UserFinishBill(HashObject para)
        {
            using (DbHelper DbHelper = AppUtils.CreateDBHelper())
            {
                // VchCode and Custom1 are read as ints and sent with the current user's id.
                DbHelper.AddParameter("@VchCode", para.GetValue<int>("VchCode"));
                DbHelper.AddParameter("@Custom1", para.GetValue<int>("Custom1"));
                DbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

                // The log is written only when the return value is zero or greater, so a negative
                // result returns without any log entry.
                int result = DbHelper.ExecuteReturnValueProcedure("P_XunJia_UserFinishBill");
                if (result >= 0)
                {
                    // Custom1 equal to 1 logs "Over"; any other value logs "UnOver". Both are
                    // logged under TVchType.XunJiaWant with the same VchCode. The log call reuses
                    // this DbHelper, so it must stay inside the using block.
                    if (para.GetValue<int>("Custom1") == 1)
                        CommonFunc.OperationLog(DbHelper, "Over", (int)TVchType.XunJiaWant, para.GetValue<int>("VchCode"));
                    else
                        CommonFunc.OperationLog(DbHelper, "UnOver", (int)TVchType.XunJiaWant, para.GetValue<int>("VchCode"));
                }

                // The procedure's return value is returned whether or not a log was written.
                return result;
            }
        }
        /// <summary>
        /// 请购订单列表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable[] P_XunJia_GetPleaseBuyBill(DbHelper dbHelper, HashObject param)
        {
            // ETypeId feeds @1QGEtypeId, ETypeId2 feeds @1JBEtypeId, and Summary feeds @1Comment.
            dbHelper.AddParameter("@szMtypeID", param.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@1QGEtypeId", param.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@1JBEtypeId", param.GetValue<string>("ETypeId2"));
            dbHelper.AddParameter("@1Comment", param.GetValue<string>("Summary"));
            // SelectIndex1 is read as a string here, not an int.
            dbHelper.AddParameter("@1State", param.GetValue<string>("SelectIndex1"));
            dbHelper.AddParameter("@1UserDefined1", param.GetValue<string>("UserDefined01"));
            dbHelper.AddParameter("@1UserDefined2", param.GetValue<string>("UserDefined02"));
            dbHelper.AddParameter("@1UserDefined3", param.GetValue<string>("UserDefined03"));
            dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate"));
            // No operator id is sent by this method, unlike P_XunJia_PleaseBuyReport.
            dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate"));

            return dbHelper.ExecuteProcedureEx("P_XunJia_GetPleaseBuyBill");
        }

        /// <summary>
        /// 请购订单汇总表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable[] P_XunJia_PleaseBuyReport(DbHelper dbHelper, HashObject param)
        {
            // Same ETypeId, ETypeId2 and Summary mapping as P_XunJia_GetPleaseBuyBill, but with
            // @c-prefixed parameter names.
            dbHelper.AddParameter("@cQGEtypeId", param.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@cJBEtypeId", param.GetValue<string>("ETypeId2"));
            dbHelper.AddParameter("@cComment", param.GetValue<string>("Summary"));
            // SelectIndex is read as an int for @cDraft here, where the list method reads
            // SelectIndex1 as a string.
            dbHelper.AddParameter("@cDraft", param.GetValue<int>("SelectIndex"));
            dbHelper.AddParameter("@cPtypeId", param.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szMtypeID", param.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@cUserDefined1", param.GetValue<string>("UserDefined01"));
            dbHelper.AddParameter("@cUserDefined2", param.GetValue<string>("UserDefined02"));
            dbHelper.AddParameter("@cUserDefined3", param.GetValue<string>("UserDefined03"));
            dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate"));
            // The current user's id is sent as @Operator.
            dbHelper.AddParameter("@Operator", CurrentUser.GetCurrentUserId());

            return dbHelper.ExecuteProcedureEx("P_XunJia_PleaseBuyReport");
        }

        /// <summary>
        /// P_SC_QueryBatchRoleDetail
        /// </summary>
        /// <param name="vchCode"></param>
        /// <returns></returns>
        public static DataTable P_SC_QueryBatchRoleDetail(int vchCode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // vchCode is passed through as @Vchcode to P_SC_QueryBatchRoleDetail.
                dbHelper.AddParameter("@Vchcode", vchCode);
                return dbHelper.ExecuteProcedure("P_SC_QueryBatchRoleDetail");
            }
        }
        /// <summary>
        /// 计算原料消耗与废品
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="para"></param>
        /// <returns></returns>
        public static DataTable[] P_SC_ConsignMaterialWastePost(DbHelper dbHelper, HashObject para)
        {
            // PTypeId and the date strings are passed through unchanged.
            dbHelper.AddParameter("@szPtypeID", para.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szbeginDate", para.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szendDate", para.GetValue<string>("EndDate"));
            // The LMode flag becomes 1 when true and 0 otherwise, so @OnlyComplete receives an int
            // rather than a bool.
            dbHelper.AddParameter("@OnlyComplete", para.GetValue<bool>("LMode")? 1:0);
            return dbHelper.ExecuteProcedureEx("P_SC_ConsignMaterialWastePost");
        }

        /// <summary>
        /// P_SC_BatchRole
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_SC_BatchRole(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Keys are lower-case here, unlike most methods in this class. Each GetValue call
                // gets a fallback: "0" for vchcode and "" for the rest. @Vchcode is bound as a
                // string.
                dbHelper.AddParameter("@Vchcode", param.GetValue<string>("vchcode","0"));
                dbHelper.AddParameter("@Number", param.GetValue<string>("number", ""));
                dbHelper.AddParameter("@FullName", param.GetValue<string>("fullname", ""));
                dbHelper.AddParameter("@Summary", param.GetValue<string>("summary", ""));
                dbHelper.AddParameter("@Date", param.GetValue<string>("date", ""));

                // The method's int result is the return value of P_SC_BatchRole.
                return dbHelper.ExecuteReturnValueProcedure("P_SC_BatchRole");
            }
        }
        /// <summary>
        /// P_SC_BatchRoleDetail
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_SC_BatchRoleDetail(HashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // vchcode falls back to "0" and workprocess to false. qty, groupid and the
                // rolevchcode, source and dlyorder values are read without any fallback.
                dbHelper.AddParameter("@Vchcode", param.GetValue<string>("vchcode", "0"));
                dbHelper.AddParameter("@WorkProcess", param.GetValue<bool>("workprocess", false));
                dbHelper.AddParameter("@Ptypeid", param.GetValue<string>("ptypeid", ""));
                dbHelper.AddParameter("@Wtypeid", param.GetValue<string>("wtypeid", ""));
                dbHelper.AddParameter("@StartDate", param.GetValue<string>("startdate", ""));
                dbHelper.AddParameter("@OverDate", param.GetValue<string>("overdate", ""));
                dbHelper.AddParameter("@Qty", param.GetValue<double>("qty"));
                dbHelper.AddParameter("@GroupId", param.GetValue<int>("groupid"));
                dbHelper.AddParameter("@RoleVchCode", param.GetValue<int>("rolevchcode"));
                dbHelper.AddParameter("@SourceVchCode", param.GetValue<int>("sourcevchcode"));
                dbHelper.AddParameter("@SourceVchtype", param.GetValue<int>("sourcevchtype"));
                dbHelper.AddParameter("@SourceDlyOrder", param.GetValue<int>("sourcedlyorder"));
                dbHelper.AddParameter("@dlyorder", param.GetValue<int>("dlyorder"));
                // The method's int result is the return value of P_SC_BatchRoleDetail.
                return dbHelper.ExecuteReturnValueProcedure("P_SC_BatchRoleDetail");
            }
        }

        /// <summary>
        /// 检查Dlyndx记录是否存在
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        public static bool CheckDlyExists(int vchcode, int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // GetBillNdxName supplies the table to search for this vchtype. If it is null or
                // empty, the method returns true at once without running any query.
                string ndxName = GlobalStaticParams.GetBillNdxName(vchtype);
                if (string.IsNullOrEmpty(ndxName)) return true;
                // The table name goes in through string.Format at {0}, because a table name cannot
                // be a SQL parameter; Vchcode and Vchtype are parameterized. The batch yields 1
                // when a matching row exists and 0 otherwise.
                string sqlStr = "if exists(Select 1 From {0} Where Vchcode = @Vchcode and Vchtype = @Vchtype)\r\n" +
                                    "                                    Select 1\r\n" +
                                    "                                Else\r\n" +
                                    "                                    Select 0";
                sqlStr = string.Format(sqlStr, ndxName);
                dbHelper.AddParameter("@Vchcode", vchcode);
                dbHelper.AddParameter("@Vchtype", vchtype);
                // The result is true only when the query yields 0, meaning no row with this
                // Vchcode and Vchtype exists in that table. A match yields 1 and so false.
                return dbHelper.ExecuteIntSQL(sqlStr) == 0;
            }
        }

        /// <summary>
        /// P_JXC_StockYearOld
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_JXC_StockYearOld(DbHelper dbHelper, IHashObject queryParams)
        {
            // SelectIndex feeds @szDateType, OverDate feeds @szDate and Summary feeds @nDays. All
            // are read as strings, and no conversion happens on this side.
            dbHelper.AddParameter("@szDateType", queryParams.GetValue<string>("SelectIndex"));
            dbHelper.AddParameter("@szPtypeid",queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szKtypeid", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szDate", queryParams.GetValue<string>("OverDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@nDays", queryParams.GetValue<string>("Summary"));

            return dbHelper.ExecuteProcedureEx("p_jxc_StockYearOld");
        }

        /// <summary>
        /// 单据收付款进度查询
        /// </summary>
        public static DataTable[] p_jxc_BillPayProcess(DbHelper dbHelper, HashObject queryParams)
        {
            // Lower-case keys vchtype and vchcode are read as ints.
            dbHelper.AddParameter("@Vchtype", queryParams.GetValue<int>("vchtype"));
            dbHelper.AddParameter("@Vchcode", queryParams.GetValue<int>("vchcode"));
            return dbHelper.ExecuteProcedureEx("p_jxc_BillPayProcess");
        }

        /// <summary>
        /// P_XIWA_IniGoodsStockGroup
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_IniGoodsStockGroup(DbHelper dbHelper, IHashObject queryParams)
        {
            // A ktypeid that is "00000", empty or null becomes "%", matching everything. Any other
            // value gets "%" appended, so "001" becomes "001%".
            string str = queryParams.GetValue<string>("ktypeid");
            if (str == "00000" || string.IsNullOrEmpty(str))
            {
                queryParams["ktypeid"] = "%";
            }
            else
            {
                // The pattern is written back into the caller's queryParams, so the caller's
                // ktypeid entry holds the pattern after this call.
                queryParams["ktypeid"] = queryParams["ktypeid"] + "%";
            }

            dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
            // The "%" fallback applies only if the key still has no value after the rewrite above.
            dbHelper.AddParameter("@szKtypeid", queryParams.GetValue<string>("ktypeid","%"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_IniGoodsStockGroup");
        }

        /// <summary>
        /// P_XIWA_IniWorkShopMaterialBalance
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_IniWorkShopMaterialBalance(DbHelper dbHelper, IHashObject queryParams)
        {
            // wtypeid gets no prefix rewrite: a value such as "00000" is sent as it is, and only a
            // missing value falls back to "%".
            dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@szWtypeid", queryParams.GetValue<string>("wtypeid","%"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_IniWorkShopMaterialBalance");
        }

        /// <summary>
        /// P_XIWA_IniSubcontractMaterialBalance
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_IniSubcontractMaterialBalance(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
            // The key read is wbtypeid, not btypeid, and it also gets no prefix rewrite.
            dbHelper.AddParameter("@szBtypeid", queryParams.GetValue<string>("wbtypeid", "%"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_IniSubcontractMaterialBalance");
        }

        /// <summary>
        /// P_XIWA_IniGoodsCom
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_IniGoodsCom(DbHelper dbHelper, IHashObject queryParams)
        {
            // Same rewrite rule as P_XIWA_IniGoodsStockGroup, applied to btypeid: "00000", empty
            // or null becomes "%", and otherwise "%" is appended. The change stays in the caller's
            // queryParams.
            string str = queryParams.GetValue<string>("btypeid");
            if (str == "00000" || string.IsNullOrEmpty(str))
            {
                queryParams["btypeid"] = "%";
            }
            else
            {
                queryParams["btypeid"] = queryParams["btypeid"] + "%";
            }

            dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@szBtypeid", queryParams.GetValue<string>("btypeid","%"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_IniGoodsCom");
        }

        /// <summary>
        /// P_XIWA_IniGoodsFact
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_IniGoodsFact(DbHelper dbHelper, IHashObject queryParams)
        {
            // Same ktypeid rewrite as P_XIWA_IniGoodsStockGroup: "00000", empty or null becomes
            // "%", and "001" becomes "001%". The value is written back into queryParams.
            string str = queryParams.GetValue<string>("ktypeid");
            if (str == "00000" || string.IsNullOrEmpty(str))
            {
                queryParams["ktypeid"] = "%";
            }
            else
            {
                queryParams["ktypeid"] = queryParams["ktypeid"] + "%";
            }

            dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@szKtypeid", queryParams.GetValue<string>("ktypeid", "%"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_IniGoodsFact");
        }

        /// <summary>
        /// 转账计算查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] p_jxc_BillReAccountQuery(DbHelper dbHelper, HashObject queryParams)
        {
            // CTypeId feeds @szBTypeID and ShowBill is read as an int for @szshowbill.
            dbHelper.AddParameter("@szBTypeID", queryParams.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@szshowbill", queryParams.GetValue<int>("ShowBill"));
            // The procedure executed is p_XIWA_ReaccountQuery, a name different from this
            // method's.
            return dbHelper.ExecuteProcedureEx("p_XIWA_ReaccountQuery");            
        }

    }
}
