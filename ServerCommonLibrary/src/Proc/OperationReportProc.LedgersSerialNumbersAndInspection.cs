/*
 * Looks up report data by turning filter values from a key-value query object into named
 * parameters on a database helper and running one stored procedure per report. Every method except
 * the last takes a DbHelper from its caller and adds parameters to it before one execute call, so
 * the helper holds state between those two steps and the caller owns its lifetime. The last method
 * opens its own helper with AppUtils.CreateDBHelper and releases it with a using block. Most
 * methods also bind the id from CurrentUser.GetCurrentUserId. A few fix a parameter, derive one
 * from a condition, or choose the procedure at run time instead of passing input straight through.
 */
using System;

using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using Galbenia.XiWa;

using System.Data;

namespace ServerCommonLibrary.Proc
{
    public partial class OperationReportProc
    {
        #region 客户往来帐汇总
        /// <summary>
        /// 客户往来帐汇总
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] p_jxc_BillReAccountQueryPtye(DbHelper dbHelper, HashObject queryParams)
        {
            // All six values are added to the caller's helper first, and the procedure runs only
            // at the return, so every AddParameter has to come before ExecuteProcedureEx. The
            // customer filter is read from key "CTypeId" but bound as @szBTypeID. That is the same
            // parameter name the supplier methods below fill from "STypeId", so keep each key
            // paired with its parameter when copying a method.
            dbHelper.AddParameter("@szPTypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBTypeID", queryParams.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            // The operator value comes from CurrentUser.GetCurrentUserId, not from queryParams, so
            // nothing in the query object can change what is bound to @OperatorID.
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // ShowOver is read as an int, while the id and date filters are read as strings. The
            // supplier summary below binds the same key the same way.
            dbHelper.AddParameter("@showOver", queryParams.GetValue<int>("ShowOver"));
            // The DataTable array from ExecuteProcedureEx is returned as is, with no checks or
            // reshaping in this method.
            return dbHelper.ExecuteProcedureEx("p_XIWA_ReaccountQueryPtype");
        }

        #endregion

        #region 供应商往来帐
        /// <summary>
        /// 供应商往来帐
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] p_jxc_BillApAccountQuery(DbHelper dbHelper, HashObject queryParams)
        {
            // Unlike the two summary variants, this method binds no @szPTypeID. It also carries an
            // int flag from "ShowBill" as @szshowbill in place of @showOver.
            dbHelper.AddParameter("@szBTypeID", queryParams.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@szshowbill", queryParams.GetValue<int>("ShowBill"));
            return dbHelper.ExecuteProcedureEx("p_XIWA_APaccountQuery");
        }
        #endregion

        #region 供应商往来帐汇总查询
        /// <summary>
        /// 供应商往来帐汇总
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] p_jxc_BillApAccountQueryPtye(DbHelper dbHelper, HashObject queryParams)
        {
            // Uses the same parameter set as the customer summary at the top. The differences are
            // "STypeId" in place of "CTypeId" for @szBTypeID, and p_XIWA_APaccountQueryPtype as
            // the procedure.
            dbHelper.AddParameter("@szPTypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBTypeID", queryParams.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@showOver", queryParams.GetValue<int>("ShowOver"));
            return dbHelper.ExecuteProcedureEx("p_XIWA_APaccountQueryPtype");
        }
        #endregion

        #region 存货期初明细
        /// <summary>
        /// 存货期初明细
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_IniGoodsStocksDetail(DbHelper dbHelper, HashObject queryParams)
        {
            // No date range is bound here, only the "PTypeId" and "KTypeId" filters and the
            // operator.
            dbHelper.AddParameter("@szPTypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szKTypeID", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_IniGoodsStocksDetail");
        }
        #endregion

        #region 按往来单位 存货期初明细
        /// <summary>
        /// 存货期初明细
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_IniGoodsStocksComDetail(DbHelper dbHelper, HashObject queryParams)
        {
            // Has the same shape as the previous method, except that the second filter comes from
            // "CTypeId" and is bound as @szBtypeid. The procedure name also ends in Com and does
            // not match the method name.
            dbHelper.AddParameter("@szPTypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBtypeid", queryParams.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_IniGoodsStocksDetailCom");
        }
        #endregion

        #region 存货实时明细
        /// <summary>
        /// 存货实时明细
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_IniGoodsStocksFactDetail(DbHelper dbHelper, HashObject queryParams)
        {
            // The parameters are identical to P_XIWA_IniGoodsStocksDetail and only the procedure
            // differs (P_XIWA_IniGoodsStocksDetailFact). The only thing that separates the two
            // queries is which method the caller picks.
            dbHelper.AddParameter("@szPTypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szKTypeID", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_IniGoodsStocksDetailFact");
        }
        #endregion

        #region 车间材料期初统计明细
        /// <summary>
        /// 车间材料期初统计明细
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_IniWorkShopMaterialDetail(DbHelper dbHelper, HashObject queryParams)
        {
            // Here and in the next method, the user id is bound as @szOperator instead of
            // @OperatorID.
            dbHelper.AddParameter("@szPtypeid", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szWtypeid", queryParams.GetValue<string>("WTypeId"));
            dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_IniWorkShopMaterialDetail");
        }
        #endregion

        #region 外协车间材料期初统计明细
        /// <summary>
        /// 外协车间材料期初统计明细
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_IniSubcontractMaterialDetail(DbHelper dbHelper, HashObject queryParams)
        {
            dbHelper.AddParameter("@szPtypeid", queryParams.GetValue<string>("PTypeId"));
            // The second filter is read from key "WBTypeId" and bound as @szBtypeid, not taken
            // from "BTypeId" or "CTypeId".
            dbHelper.AddParameter("@szBtypeid", queryParams.GetValue<string>("WBTypeId"));
            dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_IniSubcontractMaterialDetail");
        }
        #endregion

        #region 库存查询统计
        /// <summary>
        /// 库存查询统计
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] p_Jxc_GetGoodsStocksInfo(DbHelper dbHelper, HashObject queryParams)
        {
            // cMode is read as a string and passed through unchanged, with no check on its value
            // in this method.
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szPTypeId", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szKTypeId", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szBlockNo", queryParams.GetValue<string>("BlockNo"));
            dbHelper.AddParameter("@szProDate", queryParams.GetValue<string>("ProDate"));
            // The cut-off date is read from key "ToDate", not "EndDate", even though it is bound
            // as @szEndDate. A caller building the query object must use the "ToDate" key for this
            // report.
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("ToDate"));
            // The four custom filters map in order: "Custom1TypeId" to @ZFTypeID, "Custom2TypeId"
            // to @ZSTypeID, "Custom3TypeId" to @C3TypeID and "Custom4TypeId" to @C4TypeID.
            dbHelper.AddParameter("@ZFTypeID", queryParams.GetValue<string>("Custom1TypeId"));
            dbHelper.AddParameter("@ZSTypeID", queryParams.GetValue<string>("Custom2TypeId"));
            dbHelper.AddParameter("@C3TypeID", queryParams.GetValue<string>("Custom3TypeId"));
            dbHelper.AddParameter("@C4TypeID", queryParams.GetValue<string>("Custom4TypeId"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_Jxc_GetGoodsStocksInfo");
        }
        
        #endregion

        #region 销售订单执行信息 按树状
        /// <summary>
        /// 销售订单执行信息 按树状
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] p_Jxc_SaleOrderTreeData(DbHelper dbHelper, HashObject queryParams)
        {
            // Binds filters from "CTypeId", "DTypeId", "ETypeId" and "PTypeId", plus a date range
            // and a bill number taken from "BillNumber1" as @szNumber.
            dbHelper.AddParameter("@szBtypeID", queryParams.GetValue<string>("CTypeId"));


            dbHelper.AddParameter("@szDTypeId", queryParams.GetValue<string>("DTypeId"));

            dbHelper.AddParameter("@szETypeId", queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szPTypeId", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@szNumber", queryParams.GetValue<string>("BillNumber1"));

            // The int read from "LMode" goes into @szIsOver. The by-item method below binds the
            // same key to the same parameter name, so both procedures receive the same value from
            // one query object.
            dbHelper.AddParameter("@szIsOver", queryParams.GetValue<int>("LMode"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            return dbHelper.ExecuteProcedureEx("p_Jxc_SaleOrderTreeData");
        }
        #endregion

        #region 销售订单执行信息 按商品
        /// <summary>
        /// 销售订单执行信息 按商品
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] p_Jxc_SaleOrderByPtype(DbHelper dbHelper, HashObject queryParams)
        {
            // VchcodeStr is read with "0" as GetValue's second argument and then trimmed before
            // binding. For example, " 12 " reaches the procedure as "12".
            dbHelper.AddParameter("@VchcodeStr", queryParams.GetValue<string>("VchcodeStr","0").Trim());
            // PTypeId and LMode also pass a second argument here, "00000" and 0, while the tree
            // method above reads LMode with none.
            dbHelper.AddParameter("@szPTypeId", queryParams.GetValue<string>("PTypeId", "00000"));
            dbHelper.AddParameter("@szIsOver", queryParams.GetValue<int>("LMode", 0));

            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            return dbHelper.ExecuteProcedureEx("p_Jxc_SaleOrderByPtype");
        }
        #endregion

        #region 销售订单执行信息 按单据
        /// <summary>
        /// 销售订单执行信息 按单据
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] p_Jxc_SaleOrderByBills(DbHelper dbHelper, HashObject queryParams)
        {
            // Handles VchcodeStr and PTypeId the same way as the by-item method, but binds no
            // @szIsOver, so this procedure gets no value from "LMode".
            dbHelper.AddParameter("@VchcodeStr", queryParams.GetValue<string>("VchcodeStr", "0").Trim());
            dbHelper.AddParameter("@szPTypeId", queryParams.GetValue<string>("PTypeId", "00000"));

            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            return dbHelper.ExecuteProcedureEx("p_Jxc_SaleOrderByBills");
        }
        #endregion

        #region 销售订单执行信息 按销售发票
        /// <summary>
        /// 销售订单执行信息 按销售发票
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] p_Jxc_SaleOrderByInvoice(DbHelper dbHelper, HashObject queryParams)
        {
            // All three values are read as ints with 0 as GetValue's second argument. Their keys
            // are lower-case ("vchcode", "vchtype", "dlyorder"), unlike the capitalised keys used
            // elsewhere in this class.
            dbHelper.AddParameter("@Vchcode", queryParams.GetValue<int>("vchcode", 0));
            dbHelper.AddParameter("@Vchtype", queryParams.GetValue<int>("vchtype", 0));
            dbHelper.AddParameter("@dlyorder", queryParams.GetValue<int>("dlyorder", 0));

            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            // The procedure is chosen from the system value when the method is called. "1" runs
            // p_Jxc_SaleOrderByInvoices, and any other value runs p_Jxc_SaleOrderByInvoice,
            // including null, because string == returns false against null instead of throwing.
            // The four parameters are already on the helper at this point, so both procedures get
            // the same set.
            if (CommonFunc.GetSysValue("ARSettleType")=="1")
            return dbHelper.ExecuteProcedureEx("p_Jxc_SaleOrderByInvoices");
            else
            return dbHelper.ExecuteProcedureEx("p_Jxc_SaleOrderByInvoice");
        }
        #endregion

        #region 采购订单汇总表
        /// <summary>
        /// 采购订单汇总表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] p_XiWa_JHUnpaidCount(DbHelper dbHelper, HashObject queryParams)
        {
            // The supplier comes from "STypeId". Besides the BeginDate/EndDate range, "ToDate" is
            // bound separately as @szDeadline, and the bill number comes from "BillNumber1".
            dbHelper.AddParameter("@szBtypeID", queryParams.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@szEtypeID", queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szMtypeID", queryParams.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@szNumber", queryParams.GetValue<string>("BillNumber1"));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@szDeadline", queryParams.GetValue<string>("ToDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            return dbHelper.ExecuteProcedureEx("p_XiWa_JHUnpaidCount");
        }
        #endregion

        #region 销售订单预计完成汇总表
        /// <summary>
        /// 销售订单预计完成汇总表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] p_XiWa_SaleUnpaidCount(DbHelper dbHelper, HashObject queryParams)
        {
            // Matches p_XiWa_JHUnpaidCount line for line, except that the first filter comes from
            // "CTypeId" instead of "STypeId" and p_XiWa_SaleUnpaidCount runs.
            dbHelper.AddParameter("@szBtypeID", queryParams.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szEtypeID", queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szMtypeID", queryParams.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@szNumber", queryParams.GetValue<string>("BillNumber1"));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@szDeadline", queryParams.GetValue<string>("ToDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            return dbHelper.ExecuteProcedureEx("p_XiWa_SaleUnpaidCount");
        }
        #endregion

        #region 存货库存差异统计
        /// <summary>
        /// 存货库存差异统计
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_GoodsStockFactDiffDetail(DbHelper dbHelper, HashObject queryParams)
        {
            // Key "Comment" is read as an int for @ntype here, while the serial-number methods
            // below read the same key as a string for @szSN. What "Comment" holds therefore
            // depends on which report fills the query object.
            dbHelper.AddParameter("@ntype", queryParams.GetValue<int>("Comment"));
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szKtypeID", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            // @cMode is the int read from key "Checked", not from a "cMode" key as in other
            // methods.
            dbHelper.AddParameter("@cMode", queryParams.GetValue<int>("Checked"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_GoodsStockFactDiffDetail");
        }
        #endregion

        #region 序列号明细查询
        /// <summary>
        /// 序列号明细查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_SerialNumDetail(DbHelper dbHelper, HashObject queryParams)
        {
            // @cmode is fixed at 0 instead of being read from queryParams, so a caller cannot ask
            // this method for any other mode. P_XIWA_StockSerialNumDetail fixes it the same way.
            dbHelper.AddParameter("@cmode", 0);
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szKtypeID", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szBlockNo", queryParams.GetValue<string>("BlockNo"));
            // The serial-number filter has no key of its own and is taken from "Comment". The
            // other three serial-number methods in this class do the same.
            dbHelper.AddParameter("@szSN", queryParams.GetValue<string>("Comment"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            return dbHelper.ExecuteProcedureEx("P_XIWA_SerialNumDetail");
        }
        #endregion

        #region 序列号流动查询

        public static DataTable[] P_XIWA_SerialNumRoam(DbHelper dbHelper, HashObject queryParams)
        {
            // Compared with the serial-number detail query, this method adds a "BTypeId" filter
            // and a date range bound as @DateBegin and @DateEnd, and binds no @cmode.
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBtypeID", queryParams.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@szKtypeID", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szBlockNo", queryParams.GetValue<string>("BlockNo"));
            dbHelper.AddParameter("@szSN", queryParams.GetValue<string>("Comment"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@DateBegin", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@DateEnd", queryParams.GetValue<string>("EndDate"));
            // @Isdlyvch is filled from the generic "String01" key and passed as a string, not
            // converted to a number or flag.
            dbHelper.AddParameter("@Isdlyvch", queryParams.GetValue<string>("String01"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_SerialNumRoam");
        }
        #endregion

       

        #region 序列号库位流动查询
        /// <summary>
        /// 序列号库位流动查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_StockSerialNumRoam(DbHelper dbHelper, HashObject queryParams)
        {
            // Adds a "PositionId" filter, bound as @szPstypeid, to the roaming query's filters,
            // and drops the "String01" value.
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBtypeID", queryParams.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@szKtypeID", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szPstypeid", queryParams.GetValue<string>("PositionId"));
            dbHelper.AddParameter("@szBlockNo", queryParams.GetValue<string>("BlockNo"));
            dbHelper.AddParameter("@szSN", queryParams.GetValue<string>("Comment"));
            dbHelper.AddParameter("@DateBegin", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@DateEnd", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_StockSerialNumRoam");
        }
        #endregion

        #region 库存序列号明细查询
        /// <summary>
        /// 库存序列号明细查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_StockSerialNumDetail(DbHelper dbHelper, HashObject queryParams)
        {
            // Fixes @cmode at 0 like P_XIWA_SerialNumDetail and adds the "PositionId" filter as
            // @szPstypeid.
            dbHelper.AddParameter("@cmode", 0);
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szKtypeID", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szPstypeid", queryParams.GetValue<string>("PositionId"));
            dbHelper.AddParameter("@szBlockNo", queryParams.GetValue<string>("BlockNo"));
            dbHelper.AddParameter("@szSN", queryParams.GetValue<string>("Comment"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());

            return dbHelper.ExecuteProcedureEx("P_XIWA_StockSerialNumDetail");
        }
        #endregion

        #region 往来帐期初查询
        /// <summary>
        /// 往来帐期初查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_GetIniArApDetail(DbHelper dbHelper, IHashObject queryParams)
        {
            // This method and several below take IHashObject instead of HashObject. Both expose
            // GetValue<T> in the same form here, so the binding code reads the same.
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szBtypeID", queryParams.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetIniArApDetail");
        }
        #endregion

        #region 计件工资增减汇总
        /// <summary>
        /// 计件工资增减汇总
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_SC_SCIncDecPost(DbHelper dbHelper, HashObject hashObject)
        {
            // The bool "IsGroup" selects the mode letter: true sends "L" and false sends "G".
            // Neither this method nor the next two binds an operator id.
            dbHelper.AddParameter("@cMode", hashObject.GetValue<bool>("IsGroup") ? "L" : "G");
            dbHelper.AddParameter("@szPtypeid", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szWTypeid", hashObject.GetValue<string>("WTypeId"));
            dbHelper.AddParameter("@szbegindate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szenddate", hashObject.GetValue<string>("EndDate"));
            return dbHelper.ExecuteProcedureEx("P_SC_SCIncDecPost");
        }
        #endregion

        #region 计件工资增减明细
        /// <summary>
        /// 计件工资增减明细
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_SC_SCIncDecDetail(DbHelper dbHelper, HashObject hashObject)
        {
            // The mode is read from key "CMode" with a capital C, a different spelling from the
            // "cMode" used elsewhere. The item and workshop parameters here are @PTypeID and
            // @WTypeID, without the sz prefix.
            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("CMode"));
            dbHelper.AddParameter("@PTypeID", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@WTypeID", hashObject.GetValue<string>("WTypeId"));
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            return dbHelper.ExecuteProcedureEx("P_SC_SCIncDecDetail");
        }
        #endregion

        #region 计件工资车间完工入库明细表
        public static DataTable P_SC_GetComputeStore(DbHelper dbHelper, IHashObject param)
        {
            dbHelper.AddParameter("@workshop", param.GetValue<string>("WTypeId"));
            dbHelper.AddParameter("@productName", param.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@startDate", param.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@endDate", param.GetValue<string>("EndDate"));
            return dbHelper.ExecuteProcedure("P_SC_GetComputeStore");
        }
        #endregion

        #region 存货其他明细账
        public static DataTable[] P_JXC_StockQtyOtherDetail(DbHelper dbHelper, IHashObject param)
        {
            // Reads the same "PositionId" key as the stock serial-number queries and binds it as
            // @szPStypeID, together with the item, "KTypeId" and date filters.
            dbHelper.AddParameter("@szPtypeID", param.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szKtypeID", param.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szPStypeID", param.GetValue<string>("PositionId"));
            dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_JXC_StockQtyOtherDetail");
        }
        #endregion

        #region 进料检验统计汇总
        public static DataTable[] P_JXC_BuyQualityInspectionGather(DbHelper dbHelper, IHashObject param)
        {
            // Key "Comment" is bound as @sztype and "cMode" is passed as a string. The supplier is
            // read from "STypeId" and bound as @szBStypeID.
            dbHelper.AddParameter("@sztype", param.GetValue<string>("Comment"));
            dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szPtypeID", param.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBStypeID", param.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@szEtypeID", param.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_JXC_BuyQualityInspectionGather");
        }
        #endregion

        #region 进料检验统计明细
        public static DataTable[] P_JXC_BuyQualityInspectionDetail(DbHelper dbHelper, IHashObject param)
        {
            // The three bill-number keys map as follows: "BillNumber2" to @LetTestBillNumber,
            // "BillNumber1" to @TestBillNumber and "BillNumber3" to @OrderBillNumber.
            dbHelper.AddParameter("@szType", param.GetValue<string>("Comment"));
            dbHelper.AddParameter("@szPtypeID", param.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBStypeID", param.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@szEtypeID", param.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@LetTestBillNumber", param.GetValue<string>("BillNumber2"));
            dbHelper.AddParameter("@TestBillNumber", param.GetValue<string>("BillNumber1"));
            dbHelper.AddParameter("@OrderBillNumber", param.GetValue<string>("BillNumber3"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_JXC_BuyQualityInspectionDetail");
        }
        #endregion

        #region 进料检验统计明细Bottom
        public static DataTable[] P_JXC_BuyQualityInspectionDetailBottom(DbHelper dbHelper, IHashObject param)
        {
            // Both keys are read as strings with "" as GetValue's second argument, and no operator
            // id is bound. These are the only two parameters this procedure gets.
            dbHelper.AddParameter("@vchcode", param.GetValue<string>("vchcode", ""));//检验明细vchcode
            dbHelper.AddParameter("@sourcedlyorder", param.GetValue<string>("sourcedlyorder", ""));//入库明细dlyorder
            return dbHelper.ExecuteProcedureEx("P_JXC_BuyQualityInspectionDetailBottom");
        }
        #endregion

        #region 送检统计明细
        public static DataTable[] P_JXC_LetInspectionDetail(DbHelper dbHelper, IHashObject param)
        {
            // Here "BillNumber1" feeds @OrderBillNumber, whereas in the inspection detail above it
            // feeds @TestBillNumber. "BillNumber2" goes to @LetTestBillNumber in both.
            dbHelper.AddParameter("@szPtypeID", param.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBStypeID", param.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@szEtypeID", param.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@LetTestBillNumber", param.GetValue<string>("BillNumber2"));
            dbHelper.AddParameter("@OrderBillNumber", param.GetValue<string>("BillNumber1"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_JXC_LetInspectionDetail");
        }
        #endregion

        #region 进料检验统计项目明细
        public static DataTable[] P_JXC_BuyQualityInspectionProject(DbHelper dbHelper, IHashObject param)
        {
            // Adds a "TITypeId" filter as @szTITypeID and binds only one bill number,
            // "BillNumber1" as @TestBillNumber.
            dbHelper.AddParameter("@szPtypeID", param.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBStypeID", param.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@szTITypeID", param.GetValue<string>("TITypeId"));
            dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@TestBillNumber", param.GetValue<string>("BillNumber1"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_JXC_BuyQualityInspectionProject");
        }
        #endregion
        #region 按存货统计赠品明细汇总
        public static DataTable[] P_JXC_PtypeSaleGiveGather(DbHelper dbHelper, IHashObject param)
        {
            // The mode key is "Mode", not "cMode". The item filter comes from "fszPtype" instead
            // of "PTypeId", so a "PTypeId" entry in queryParams is not read by this method.
            dbHelper.AddParameter("@cMode", param.GetValue<string>("Mode"));
            dbHelper.AddParameter("@szPTypeID", param.GetValue<string>("fszPtype"));//左侧选择存货
            dbHelper.AddParameter("@szEtypeID", param.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szBtypeID", param.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szDtypeID", param.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@szKtypeID", param.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szStartDate", param.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_JXC_PtypeSaleGiveGather");
        }
        #endregion
        #region 按往来单位统计赠品明细汇总
        public static DataTable[] P_JXC_BtypeSaleGiveGather(DbHelper dbHelper, IHashObject param)
        {
            // Mirrors the previous method with the roles swapped: the customer filter comes from
            // "fszCtype" and the item filter from the ordinary "PTypeId" key.
            dbHelper.AddParameter("@cMode", param.GetValue<string>("Mode"));
            dbHelper.AddParameter("@szBtypeID", param.GetValue<string>("fszCtype"));//左侧往来单位
            dbHelper.AddParameter("@szEtypeID", param.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szPTypeID", param.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szDtypeID", param.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@szKtypeID", param.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szStartDate", param.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_JXC_BtypeSaleGiveGather");
        }

        #endregion





        #region 加载单据其他信息

        /// <summary>
        /// Unlike every other method here, this one takes two plain ints instead of a query object
        /// and no helper from the caller.
        /// </summary>
        public static DataTable P_XIWA_JXCLoadOther(int vchcode, int vchtype)
        {
            // The helper is created here, and the using block disposes it when the return leaves
            // the block. ExecuteProcedure has already produced the table by then, so the caller
            // gets only the DataTable and never the helper.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Vchcode", vchcode);
                dbHelper.AddParameter("@Vchtype", vchtype);
                return dbHelper.ExecuteProcedure("P_XIWA_JXCLoadOther");
            }
        }

        #endregion
    }
}
