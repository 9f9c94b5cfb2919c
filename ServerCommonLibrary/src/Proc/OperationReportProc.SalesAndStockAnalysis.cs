/*
 * These methods turn a query's key/value map into stored procedure parameters for reports on sales
 * rankings, purchase and sale prices, period sales, memos, stock, write-offs, cost and gross
 * margin. Most methods take a caller's DbHelper, call AddParameter for each input and then run one
 * procedure, so every parameter must be added before the Execute call on that helper. Nearly all
 * of them also bind the current user's id as the operator. The group methods and the two
 * voucher-type lists instead open their own DbHelper through AppUtils.CreateDBHelper inside a
 * using block, so that helper is disposed before the result reaches the caller.
 */
using System;
using System.Linq;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Proc
{
    public partial class OperationReportProc
    {
        /// <summary>
        ///  业务分析-商品销量排行
        /// </summary>
        public static DataTable[] QuerySaleGatherList(DbHelper dbHelper, HashObject hashObject)
        {
            // cMode is required here: Equals is called on it below, so a missing value throws a
            // NullReferenceException before any procedure runs.
            string cMode = hashObject.GetValue<string>("cMode");
            // Unlike the other methods in this class, the ranking query passes each id filter
            // through CommonFunc.FormatSqlIdParam before binding it. BrandTypeId feeds @szPinPai
            // and CTypeId feeds @szBtypeId.
            string TypeIds = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("BrandTypeId"));
            string PTypeIds = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("PTypeId"));
            string BTypeIds = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("CTypeId"));
            string ETypeIds = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("ETypeId"));
            string KTypeIds = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("KTypeId"));
            string DTypeIds = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@cMode", cMode);
            dbHelper.AddParameter("@szPinPai", TypeIds);
            dbHelper.AddParameter("@szPtypeId", PTypeIds);
            dbHelper.AddParameter("@szBtypeId", BTypeIds);
            dbHelper.AddParameter("@szEtypeId", ETypeIds);
            dbHelper.AddParameter("@szKtypeId", KTypeIds);
            dbHelper.AddParameter("@szDtypeId", DTypeIds);
            // The dates are bound as the raw objects in the map, with no conversion or default, so
            // their format is whatever the caller stored.
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            // The operator id comes from the current user rather than from the query map.
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // cMode selects the procedure with case-sensitive comparisons. "B" and "L" both run
            // the Btype procedure, and any other value falls to p_XIWA_PSellPHBList, including
            // lowercase "p". All seven procedures receive the same parameter set.
            if (cMode.Equals("P"))
                return dbHelper.ExecuteProcedureEx("P_XIWA_PSellPHBList_Ptype");
            else if (cMode.Equals("B") || cMode.Equals("L"))
                return dbHelper.ExecuteProcedureEx("P_XIWA_PSellPHBList_Btype");
            else if (cMode.Equals("E"))
                return dbHelper.ExecuteProcedureEx("P_XIWA_PSellPHBList_Etype");
            else if (cMode.Equals("K"))
                return dbHelper.ExecuteProcedureEx("P_XIWA_PSellPHBList_Ktype");
            else if (cMode.Equals("D"))
                return dbHelper.ExecuteProcedureEx("P_XIWA_PSellPHBList_Dtype");
            else if (cMode.Equals("H"))
                return dbHelper.ExecuteProcedureEx("P_XIWA_PSellPHBList_BrandType");
            else
                return dbHelper.ExecuteProcedureEx("p_XIWA_PSellPHBList");
        }

        /// <summary>
        /// 业务分析-商品进销价格
        /// </summary>
        public static DataTable[] QueryVchPrice(DbHelper dbHelper, HashObject hashObject)
        {
            // This reads the keys "CMode" and "CTypeId", while P_Xiwa_GetMinPrice below reads
            // "cMode" and "STypeId" for the same procedure. Callers must use the key spelling of
            // the method they call.
            dbHelper.AddParameter("@cMode", hashObject["CMode"]);
            dbHelper.AddParameter("@szPtypeId", hashObject["PTypeId"]);
            dbHelper.AddParameter("@szBtypeId", hashObject["CTypeId"]);
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetMinPrice");
        }

        // 业务分析>进销价格
        public static DataTable[] P_Xiwa_GetMinPrice(DbHelper dbHelper, HashObject hashObject)
        {
            // This runs the same procedure as QueryVchPrice, but the counterparty id comes from
            // STypeId instead of CTypeId.
            dbHelper.AddParameter("@cMode", hashObject["cMode"]);
            dbHelper.AddParameter("@szPtypeId", hashObject["PTypeId"]);
            dbHelper.AddParameter("@szBtypeId", hashObject["STypeId"]);
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetMinPrice");
        }
        public static DataTable[] P_Xiwa_BuyYearMonthDay(DbHelper dbHelper, HashObject hashObject)
        {
            // No operator id is bound here. The counterparty filter comes from STypeId, whereas
            // P_Xiwa_SellYearMonthDay reads CTypeId for the same kind of parameter.
            dbHelper.AddParameter("@cMode", hashObject["cMode"]);
            // Period and the id filters go through GetValue<string>, but Date is bound as the raw
            // map value.
            dbHelper.AddParameter("@period", hashObject.GetValue<string>("Period"));
            dbHelper.AddParameter("@Date", hashObject["Date"]);
            dbHelper.AddParameter("@szPTypeId", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBTypeId", hashObject.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@szETypeId", hashObject.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szKTypeId", hashObject.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szDTypeId", hashObject.GetValue<string>("DTypeId"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_BuyYearMonthDay");
        }

        /// <summary>
        /// 业务分析-销售分析-层级表统计
        /// </summary>
        public static DataTable[] P_Bs_Xiwa_GetSaleLay(DbHelper dbHelper, IHashObject queryParams)
        {
            // Missing or empty dates fall back to the current period. For example, a map with no
            // BeginDate sends CommonFunc.CurrJxcPeriodToStartDate(), while a supplied EndDate is
            // passed through unchanged.
            string beginDate = "";
            string endDate = "";
            // GetValue is given an empty-string default, so an absent key and an empty value take
            // the same fallback branch.
            if (queryParams.GetValue<string>("BeginDate", "") == "")
                beginDate = CommonFunc.CurrJxcPeriodToStartDate();
            else
                beginDate = queryParams.GetValue<string>("BeginDate", "");

            if (queryParams.GetValue<string>("EndDate", "") == "")
                endDate = CommonFunc.CurrJxcPeriodToEndDate();
            else
                endDate = queryParams.GetValue<string>("EndDate", "");
            // ShowAll chooses between two @Filter texts.
            bool showAll = queryParams.GetValue<bool>("ShowAll");
            string filter = "";
            // When ShowAll is false, a SQL condition on b.zqnum and b.zqtotal is sent as the text
            // of @Filter. When ShowAll is true, @Filter stays empty.
            if (!showAll)
                filter = " and (b.zqnum<>0 or b.zqtotal<>0)";
            dbHelper.AddParameter("@Filter", filter);
            dbHelper.AddParameter("@szParID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBeginDate", beginDate);
            dbHelper.AddParameter("@szEndDate", endDate);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // Custom1 and QtyList are passed through as strings with no default.
            dbHelper.AddParameter("@Custom1", queryParams.GetValue<string>("Custom1"));
            dbHelper.AddParameter("@QtyList", queryParams.GetValue<string>("QtyList"));
            return dbHelper.ExecuteProcedureEx("P_Xiwa_GetSaleLay");
        }


        public static DataTable[] P_Xiwa_SaleMaoLIDetail(DbHelper dbHelper, HashObject queryParams)
        {
            // CTypeId feeds @szBtypeID and MTypeId feeds @szMtypeID. Null ids are bound as they
            // are, with no placeholder.
            dbHelper.AddParameter("@szBtypeID", queryParams.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szEtypeID", queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szKtypeID", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szMtypeID", queryParams.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@szBeginDate", queryParams["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", queryParams["EndDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_XIWA_SaleMaoLiDetail");
        }

        /// <summary>
        /// 毛利分析 -> 销售对比
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_SaleAnalyse(DbHelper dbHelper, HashObject queryParams)
        {
            // cMode blanks one side of the comparison. "P" replaces the counterparty id and "B"
            // replaces the product id; any other mode sends both ids from the map.
            string cMode = queryParams.GetValue<string>("cMode");
            // The replacement value is the text of DBNull.Value, so the procedure receives a
            // string in that slot, not a database NULL.
            dbHelper.AddParameter("@BTypeID", cMode == "P" ? DBNull.Value.ToString() : queryParams.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@PTypeID", cMode == "B" ? DBNull.Value.ToString() : queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szStartDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szStopDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@cMode", cMode);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_SaleAnalyse");
        }


        #region 分组调用

        /// <summary>
        /// Each call opens its own DbHelper and disposes it on return. The params array is handed
        /// to ExecuteProcedure as the procedure's arguments.
        /// </summary>
        public static DataTable P_Jxc_Group(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_Jxc_Group", param);
            }
        }

        /// <summary>
        /// This runs the same P_Jxc_Group procedure as the method above, but returns the integer
        /// from ExecuteReturnValueProcedure instead of a table.
        /// </summary>
        public static int P_Jxc_Group_Save(params object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteReturnValueProcedure("P_Jxc_Group", param);
            }
        }

        /// <summary>
        /// The parameter is a plain array rather than params, so callers must build the object[]
        /// themselves.
        /// </summary>
        public static DataTable P_Jxc_GroupStokName(object[] param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_jxc_GroupStokName", param);
            }
        }
        #endregion

        #region 备忘录查询
        /// <summary>
        /// 备忘录
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_Memo(DbHelper dbHelper, IHashObject queryParams)
        {
            // The memo query forwards cMode, lMode and VchType as given. The id filters include
            // ATypeId and ZTypeID, and the brand comes from PinPai.
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
            dbHelper.AddParameter("@lMode", queryParams.GetValue<string>("lMode"));
            dbHelper.AddParameter("@Vchtype", queryParams.GetValue<string>("VchType"));
            dbHelper.AddParameter("@szAtypeId", queryParams.GetValue<string>("ATypeId"));
            dbHelper.AddParameter("@szPtypeId", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBtypeId", queryParams.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@szEtypeId", queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szKtypeId", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szDtypeId", queryParams.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@cZTypeID", queryParams.GetValue<string>("ZTypeID"));
            // The period is taken from CommonFunc.GetPeriod() rather than from the query map.
            dbHelper.AddParameter("@szPeriod", CommonFunc.GetPeriod());
            dbHelper.AddParameter("@szbeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szendDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@szPinPai", queryParams.GetValue<string>("PinPai"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_Memo");
        }
        /// <summary>
        /// 品牌销售详情
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_MemoBrandSaleDetail(DbHelper dbHelper, HashObject queryParams)
        {
            // This runs the same P_XIWA_Memo procedure with fixed mode values: cMode "S", Vchtype
            // "0", and an empty lMode, account id and period. Only the id filters and dates come
            // from the map.
            dbHelper.AddParameter("@cMode", "S");
            dbHelper.AddParameter("@lMode", "");
            dbHelper.AddParameter("@Vchtype", "0");
            dbHelper.AddParameter("@szAtypeId", "");
            dbHelper.AddParameter("@szPtypeId", queryParams.GetValue<string>("PTypeId"));
            // Here the counterparty id comes from CTypeId and the Z filter from ZTypeId, not
            // BTypeId and ZTypeID as in P_Xiwa_Memo.
            dbHelper.AddParameter("@szBtypeId", queryParams.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szEtypeId", queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szKtypeId", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szDtypeId", queryParams.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@cZTypeID", queryParams.GetValue<string>("ZTypeId"));
            dbHelper.AddParameter("@szPeriod", "");
            dbHelper.AddParameter("@szbeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szendDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // The brand comes from BrandTypeId, where P_Xiwa_Memo reads PinPai.
            dbHelper.AddParameter("@szPinPai", queryParams.GetValue<string>("BrandTypeId"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_Memo");
        }
        /// <summary>
        /// 按月-日销售
        /// </summary>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_SellYearMonthDay(DbHelper dbHelper, HashObject queryParams)
        {
            // Every value is bound through the map's indexer as a raw object, and no operator id
            // is added.
            dbHelper.AddParameter("@cMode", queryParams["cMode"]);
            dbHelper.AddParameter("@period", queryParams["Period"]);
            dbHelper.AddParameter("@date", queryParams["Date"]);
            dbHelper.AddParameter("@szPTypeID", queryParams["PTypeId"]);
            dbHelper.AddParameter("@szBTypeID", queryParams["CTypeId"]);
            dbHelper.AddParameter("@szETypeID", queryParams["ETypeId"]);
            dbHelper.AddParameter("@szKTypeID", queryParams["KTypeId"]);
            dbHelper.AddParameter("@szDTypeID", queryParams["DTypeId"]);
            return dbHelper.ExecuteProcedureEx("p_XIWA_SaleYearMonthDay");
        }

        /// <summary>
        /// 单品分析
        /// </summary>
        public static DataTable[] P_Xiwa_OneGoodsAssay(DbHelper dbHelper, IHashObject queryParams)
        {
            // SelectIndex is bound as @szYear, so the caller stores the chosen year under that
            // key.
            dbHelper.AddParameter("@szPTypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szYear", queryParams.GetValue<string>("SelectIndex"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_XIWA_OneGoodsAssay");
        }
        /// <summary>
        /// 下属部门库存
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_BS_Jxc_GetGoodsStocksFact(DbHelper dbHelper, HashObject queryParams)
        {
            // cMode is bound as given, with no check.
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
            // A null id is replaced by the literal "00000". An empty string is not null, so it is
            // passed through unchanged.
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId") == null ? "00000" : queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szKTypeID", queryParams.GetValue<string>("KTypeId") == null ? "00000" : queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szPstypeID", queryParams.GetValue<string>("PositionId") == null ? "00000" : queryParams.GetValue<string>("PositionId"));
            // The end date comes from the OverDate key and is bound as @szEndData.
            dbHelper.AddParameter("@szEndData", queryParams.GetValue<string>("OverDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_Jxc_GetGoodsStocksFact");
        }
        /// <summary>
        /// 单体库存
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_GetGoodsStocksFactList(DbHelper dbHelper, HashObject queryParams)
        {
            // As above, each null id becomes "00000". PositionId fills @szPstypeID.
            dbHelper.AddParameter("@szPTypeId", queryParams.GetValue<string>("PTypeId") == null ? "00000" : queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szKTypeId", queryParams.GetValue<string>("KTypeId") == null ? "00000" : queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szBTypeId", queryParams.GetValue<string>("BTypeId") == null ? "00000" : queryParams.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@szPstypeID", queryParams.GetValue<string>("PositionId") == null ? "00000" : queryParams.GetValue<string>("PositionId"));
            // The Comment key is bound as @szBlockNo.
            dbHelper.AddParameter("@szBlockNo", queryParams.GetValue<string>("Comment"));
            dbHelper.AddParameter("@szBEGINDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetGoodsStocksFactList");
        }
        /// <summary>
        /// 本期库存
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_GoodsStocksFactPositionFree(DbHelper dbHelper, HashObject queryParams)
        {
            // This report binds only the operator id.
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_GoodsStocksFactPositionFree");
        }
        /// <summary>
        /// 往来账
        /// </summary>
        public static DataTable P_Xiwa_WaterAccount(DbHelper dbHelper, IHashObject queryParams)
        {
            // This method returns a single DataTable through ExecuteProcedure rather than an
            // array.
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
            // Without an lMode the procedure receives "%", and without a VchType it receives "0".
            dbHelper.AddParameter("@lMode", queryParams.GetValue<string>("lMode") == null ? "%" : queryParams.GetValue<string>("lMode"));
            dbHelper.AddParameter("@nVchtype", queryParams.GetValue<string>("VchType") == null ? "0" : queryParams.GetValue<string>("VchType"));
            // Because Contains does a substring test on "CS", cMode values "C", "S" and "CS" take
            // the first branch. A null cMode makes Contains throw an ArgumentNullException.
            if ("CS".Contains(queryParams.GetValue<string>("cMode")))
                dbHelper.AddParameter("@szBtypeID", queryParams.GetValue<string>("CTypeId") != null ? queryParams.GetValue<string>("CTypeId") : queryParams.GetValue<string>("STypeId"));
            else
                dbHelper.AddParameter("@szBtypeID", "00000");
            // The department, employee and warehouse ids each default to "00000" when null.
            dbHelper.AddParameter("@szDtypeID", queryParams.GetValue<string>("DTypeId") == null ? "00000" : queryParams.GetValue<string>("DTypeId"));
            dbHelper.AddParameter("@szEtypeID", queryParams.GetValue<string>("ETypeId") == null ? "00000" : queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szKtypeID", queryParams.GetValue<string>("KTypeId") == null ? "00000" : queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_XIWA_WaterAccount");
        }
        /// <summary>
        /// 盘库库存预警计
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        public static DataTable P_Xiwa_PkuCunWarn(DbHelper dbHelper)
        {
            // Only the operator id is bound, and the result is a single table.
            dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_XIWA_PKuCunWarn");
        }
        /// <summary>
        /// 库盘库存预警计算
        /// </summary>
        public static DataTable P_XIWA_KPKuCunWarn(DbHelper dbHelper)
        {
            // This has the same shape as P_Xiwa_PkuCunWarn, but runs the P_XIWA_KPKuCunWarn
            // procedure.
            dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_XIWA_KPKuCunWarn");
        }
        #endregion

        #region 库存查询

        public static DataTable[] P_BS_Xiwa_GetGoodsStocksDiff(DbHelper dbHelper, HashObject queryParams)
        {
            // QueryAll defaults to true, so an absent key sends 1 and an explicit false sends 0.
            dbHelper.AddParameter("@nMode", queryParams.GetValue<bool>("QueryAll", true) ? 1 : 0);
            // This uses IsNullOrEmpty, so both null and empty ids become "00000", unlike the
            // null-only checks elsewhere in this class.
            dbHelper.AddParameter("@KtypeId", string.IsNullOrEmpty(queryParams.GetValue<string>("KTypeId")) ? "00000" : queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@PtypeId", string.IsNullOrEmpty(queryParams.GetValue<string>("PTypeId")) ? "00000" : queryParams.GetValue<string>("PTypeId"));
            // The cutoff date is read from ToDate.
            dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("ToDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetGoodsStocksDiff");
        }

        public static DataTable[] P_Jxc_QryGoodsStocksFactList(DbHelper dbHelper, HashObject param)
        {
            // Null product and warehouse ids become "00000", and the end date comes from OverDate.
            dbHelper.AddParameter("szPtypeID", param.GetValue<string>("PTypeId") == null ? "00000" : param.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("szKTypeId", param.GetValue<string>("KTypeId") == null ? "00000" : param.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szPstypeID", param.GetValue<string>("PositionId") == null ? "00000" : param.GetValue<string>("PositionId"));
            dbHelper.AddParameter("@szEndData", param.GetValue<string>("OverDate"));
            // nPeriod comes from the system value "Period", not from the query map.
            dbHelper.AddParameter("nPeriod", CommonFunc.GetSysValue("Period"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_Jxc_QryGoodsStocksFactList");
        }
        #endregion

        #region 核销统计


        public static DataTable[] P_Xiwa_GoodsAgioTotal(DbHelper dbHelper, HashObject queryParams)
        {
            // CTypeId feeds @szBTypeID. The dates are bound as raw map objects.
            dbHelper.AddParameter("@szBTypeID", queryParams.GetValue<string>("CTypeId"));
            dbHelper.AddParameter("@szPTypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBeginDate", queryParams["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", queryParams["EndDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_XIWA_GoodsAgioTotal");
        }
        #endregion

        #region 成本查询

        public static DataTable[] P_Xiwa_QryCostList(DbHelper dbHelper, HashObject queryParams)
        {
            dbHelper.AddParameter("@VchType", queryParams["VchType"]);
            // @Draft is fixed at 2 whatever the input.
            dbHelper.AddParameter("@Draft", 2);
            dbHelper.AddParameter("@szBeginDate", queryParams["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", queryParams["EndDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@szETypeID", queryParams["ETypeId"]);
            dbHelper.AddParameter("@szBTypeID", queryParams["CTypeId"]);
            dbHelper.AddParameter("@szDTypeID", queryParams["DTypeId"]);
            dbHelper.AddParameter("@szMtypeID", queryParams.GetValue<string>("MTypeId"));
            // The bill number is read from the key BillNumber1.
            dbHelper.AddParameter("@szBillNumber", queryParams["BillNumber1"]);
            dbHelper.AddParameter("@szPTypeID", queryParams["PTypeId"]);
            return dbHelper.ExecuteProcedureEx("p_XIWA_QryCostList");
        }

        public static DataTable[] P_Xiwa_QryCostListDetail(DbHelper dbHelper, HashObject queryParams)
        {
            // Here the "00000" default is supplied through GetValue's default argument, not a null
            // check.
            dbHelper.AddParameter("@szPTypeID", queryParams.GetValue<string>("PTypeId", "00000"));
            // VchType and VchCode pick the voucher whose detail is listed.
            dbHelper.AddParameter("@VchType", queryParams["VchType"]);
            dbHelper.AddParameter("@VchCode", queryParams["VchCode"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_XIWA_QryCostListDetail");
        }
        #endregion

        #region 毛利分析

        public static DataTable[] P_BS_Xiwa_SaleMaoLihz(DbHelper dbHelper, HashObject queryParams)
        {
            dbHelper.AddParameter("@cMode", queryParams["cMode"]);
            // Each id filter becomes "00000" when null. cMode and the dates are bound as raw
            // objects.
            dbHelper.AddParameter("@szBtypeID", queryParams.GetValue<string>("BTypeId") == null ? "00000" : queryParams.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId") == null ? "00000" : queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szEtypeID", queryParams.GetValue<string>("ETypeId") == null ? "00000" : queryParams.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szKtypeID", queryParams.GetValue<string>("KTypeId") == null ? "00000" : queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szBeginDate", queryParams["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", queryParams["EndDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_XIWA_SaleMaoLiHZ");
        }
        #endregion

        #region ABC


        public static DataTable[] P_Xiwa_Goodsestimate(DbHelper dbHelper, HashObject hashObject)
        {

            // STypeId feeds @BTypeID.
            dbHelper.AddParameter("@BTypeID", hashObject.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@PTypeId", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szStartDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szStopDate", hashObject["EndDate"]);
            dbHelper.AddParameter("@cMode", hashObject["cMode"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_Goodsestimate");
        }
        /// <summary>
        /// This binds exactly the same parameters from the same keys as P_Xiwa_Goodsestimate; only
        /// the procedure name differs.
        /// </summary>
        public static DataTable[] P_BS_Xiwa_EstimateDetail(DbHelper dbHelper, HashObject hashObject)
        {

            dbHelper.AddParameter("@BTypeID", hashObject.GetValue<string>("STypeId"));
            dbHelper.AddParameter("@PTypeId", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szStartDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szStopDate", hashObject["EndDate"]);
            dbHelper.AddParameter("@cMode", hashObject["cMode"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_estimateDetail");
        }
        #endregion

        //Excel或其它输出: 只用于导出和打印功能
        public static DataTable GetVchtypes()
        {
            // This opens its own helper, which is disposed once the query returns.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;
                // CommonFunc.IsCMSQ() chooses between two queries. Both list leaf, non-deleted
                // voucher types whose parent has a positive VchType in T_GBL_Vchtype, limited to
                // the listed Version values. The first branch excludes more VchType values than
                // the second.
                if (CommonFunc.IsCMSQ())
                {
                    sql = @"SELECT a.TypeID, a.VchType,a.name FROM dbo.GetVchtype() a
                                    inner join T_GBL_Vchtype b on a.ParVchType = b.VchType and b.VchType > 0
                                  WHERE a.Deleted = 0 AND a.sonnum = 0 
                                  AND a.VchType Not in(35,23,24,29,52,49,81,82,201,202,203,204,
                                                     206,207,208,211,212,213,214,178,188,196,197)
                                  AND a.Version in('em','e','xj')
                                  ORDER BY TypeID";
                }
                else
                {
                    sql = @"SELECT a.TypeID, a.VchType, a.name FROM dbo.GetVchtype() a
                                        inner join T_GBL_Vchtype b on a.ParVchType = b.VchType and b.VchType > 0
                                  WHERE a.Deleted = 0 AND a.sonnum = 0 
                                  AND a.VchType Not in(35,23,24,29,52,49,81,82,201,202,203,204,
                                                     206,207,208)
                                  AND a.Version in('em','e','xj')
                                  ORDER BY a.TypeID";
                }
                return dbHelper.ExecuteSQL(sql);
            }
        }


        //Excel或其它输出: 只用于导出和打印功能
        public static DataTable GetIniVchtypes()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The inline query returns vchtype and name for non-deleted leaf types under parid
                // '00001' whose Version is 'em' or 'e'.
                string sql = "SELECT vchtype, name FROM dbo.GetVchtype() WHERE parid = '00001' AND Deleted = 0 AND sonnum = 0 and Version in('em', 'e')  ";
                return dbHelper.ExecuteSQL(sql);
            }
        }
    }
}
