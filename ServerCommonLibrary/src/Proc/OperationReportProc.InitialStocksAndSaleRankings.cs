/*
 * Wraps stored procedures and short T-SQL queries for report filters, opening-stock cost edits,
 * bill-status checks and company data, mostly passing caller values through with little logic of
 * their own. There are two calling styles. Some methods create their own helper with
 * AppUtils.CreateDBHelper and dispose it when they return. Others take a DbHelper from the caller,
 * add named parameters to it and run ExecuteProcedureEx, which returns several result tables; the
 * caller owns and disposes that helper. Many calls add the current user id so the procedure can
 * apply that operator's rights. QuerySaleGather is the only method that rewrites its filters,
 * choosing one of six ranking procedures by cMode.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;


namespace ServerCommonLibrary.Proc
{
    public partial class OperationReportProc
    {
        #region P+Z统计

        /// <summary>
        /// 订单挂起或解挂
        /// </summary>
        /// <param name="vchcode"></param>
        /// <param name="custom"></param>
        /// <returns></returns>
        public static int PauseVchOrder(int vchcode, int custom)
        {
            // The same helper runs the procedure and then writes the operation log, so both happen
            // before the using block disposes it.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // The values are positional, so their order must match the parameter order of
                // p_Jxc_UserFinishOrder: bill code, the on/off flag, then the operator id.
                var param = new object[]
                {
                    vchcode,
                    custom,
                    CurrentUser.GetCurrentUserId()
                };
                // The procedure's return value is both the success test below and this method's
                // result.
                var rows= dbHelper.ExecuteReturnValueProcedure("p_Jxc_UserFinishOrder", param);
                // A negative return means failure: nothing is logged and the negative value is
                // passed back to the caller.
                if (rows>=0)
                {
                    // Only custom == 1 logs "Over". Any other value, including 0 or 2, logs
                    // "UnOver" against the same bill code.
                    if (custom == 1)
                        CommonFunc.OperationLog(dbHelper, "Over", Carpa.ExportHelper.ExportItem.扎单,
                            vchcode);
                    else
                        CommonFunc.OperationLog(dbHelper, "UnOver", Carpa.ExportHelper.ExportItem.扎单,
                            vchcode);
                }
                // The raw return value goes back to the caller, who can tell a logged success (>=
                // 0) from a failure (< 0).
                return rows;
            }
        }

        #endregion

        /// <summary>
        /// 解挂价格差异单
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_Jxc_InsertWarn(object[] param)
        {
            // The caller builds the positional argument array. It must follow P_Jxc_InsertWarn's
            // parameter order, because nothing here names or checks the values.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // The procedure's return value is returned unchanged, so the caller decides what
                // counts as success.
                int isOk = dbHelper.ExecuteReturnValueProcedure("P_Jxc_InsertWarn", param);
                return isOk;
            }
        }

        /// <summary>
        /// Same positional call as P_Xiwa_ModifyIniGoodsStocksAvg below, but this returns the
        /// procedure's return value instead of its result table.
        /// </summary>
        public static int P_Xiwa_ModifyIniGoodsStocksAvg_Save(object[] param)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // The helper is disposed after the return value is read, because the return sits
                // inside the using block.
                return dbHelper.ExecuteReturnValueProcedure("P_Xiwa_ModifyIniGoodsStocksAvg", param);
            }
        }

        /// <summary>
        /// 批次成本差额调帐
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_Xiwa_ModifyIniGoodsStocksSpec_Save(HashObject param)
        {
            // Each value is read as a string and defaults to "" when the key is missing, so the
            // procedure gets an empty string rather than no parameter. Converting quantity, price
            // and dates is left to the database.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // The keys are lower-case or mixed ("qty", "InStockDate"), and each one must match
                // exactly what the caller puts in the HashObject.
                dbHelper.AddParameter("@cMode", param.GetValue<string>("cMode",""));
                dbHelper.AddParameter("@szPTYPEID", param.GetValue<string>("ptypeid", ""));
                dbHelper.AddParameter("@szKtypeID", param.GetValue<string>("ktypeid", ""));
                dbHelper.AddParameter("@dQty",param.GetValue<string>("qty", ""));
                dbHelper.AddParameter("@dPrice", param.GetValue<string>("price", ""));
                dbHelper.AddParameter("@dTotal", param.GetValue<string>("total", ""));
                dbHelper.AddParameter("@szJobNumber", param.GetValue<string>("jobNumber", ""));
                dbHelper.AddParameter("@szOutDate", param.GetValue<string>("outDate", ""));
                dbHelper.AddParameter("@nGoodsOrder", param.GetValue<string>("order", ""));
                dbHelper.AddParameter("@dInStockDate", param.GetValue<string>("InStockDate", ""));
                dbHelper.AddParameter("@dOutStockDate", param.GetValue<string>("OutStockDate", ""));
                // No argument array is passed here; the procedure runs with the named parameters
                // added above.
                return dbHelper.ExecuteReturnValueProcedure("p_Xiwa_ModifyIniGoodsStocksSpec");
            }
        }

        /// <summary>
        /// Positional wrapper that returns P_Jxc_GetIniGoodsStocksAvg's return value. The caller's
        /// array must follow that procedure's parameter order.
        /// </summary>
        public static int P_Jxc_GetIniGoodsStocksAvg_Save(object[] param)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteReturnValueProcedure("P_Jxc_GetIniGoodsStocksAvg", param);
            }
        }

        /// <summary>
        /// Uses the caller's helper and does not dispose it, so the caller can run this on a
        /// connection it already holds. Unlike the Spec_Save method above, quantity, total and
        /// price are read as doubles, and no default is given for missing keys.
        /// </summary>
        public static int P_Xiwa_SetIniGoodsStocksCostSpec_Save(DbHelper dbHelper, IHashObject hashObject, out IHashObject goodsOrder)
        {
            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szptypeid", hashObject.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@dqty", hashObject.GetValue<double>("Qty"));
            dbHelper.AddParameter("@dtotal", hashObject.GetValue<double>("Total"));
            dbHelper.AddParameter("@dprice", hashObject.GetValue<double>("Price"));
            dbHelper.AddParameter("@szjobnumber", hashObject.GetValue<string>("JobNumber"));
            dbHelper.AddParameter("@szoutdate", hashObject.GetValue<string>("OutDate"));
            // Goods order is the only input-output parameter: the caller's value goes in, and the
            // value the procedure writes back comes out through goodsOrder.
            dbHelper.AddInputOutputParameter("@ngoodsorder", hashObject.GetValue<string>("GoodsOrder"));
            // Runs the procedure and returns its return value, while the output parameters are
            // gathered into the goodsOrder hash object.
            return dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Xiwa_SetIniGoodsStocksCostSpec", out goodsOrder);
        }

        /// <summary>
        /// 保存商品批次
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Xiwa_ModifyIniGoodsStocksAvg(object[] param)
        {
            // Runs the same procedure as P_Xiwa_ModifyIniGoodsStocksAvg_Save, but returns the
            // result set as a DataTable.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_Xiwa_ModifyIniGoodsStocksAvg", param);
            }
        }

        /// <summary>
        /// 批次调价
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Xiwa_ModifyIniGoodsStocksSpec(object[] param)
        {
            // Positional call that returns the procedure's result table. The helper is disposed
            // when the method returns.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_Xiwa_ModifyIniGoodsStocksSpec", param);
            }
        }

        /// <summary>
        /// 调价单-》进度查询
        /// </summary>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable QueryExecuteCourse(HashObject hashObject)
        {
            // The bill code is taken from the hash object as it is, with no conversion, and sent
            // with the operator id in that order.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                var param = new object[]
                 {
                    hashObject["vchcode"],
                    CurrentUser.GetCurrentUserId()
                 };
                // Runs the same procedure as QueryExecuteCourseSale, but with positional
                // arguments, and returns one table instead of all of them.
                return dbHelper.ExecuteProcedure("p_XIWA_OrderProcess", param);
            }
        }

        /// <summary>
        /// 销货单-》进度查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] QueryExecuteCourseSale(DbHelper dbHelper, HashObject hashObject)
        {
            // Sends the same two values as QueryExecuteCourse, but by name, on the caller's
            // helper. ExecuteProcedureEx then returns every result table.
            dbHelper.AddParameter("@nVchcode", hashObject["vchcode"]);
            dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_XIWA_OrderProcess");
        }

        /// <summary>
        /// P商品冲减赠送查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_BS_Xiwa_PBuyPhb(DbHelper dbHelper, HashObject hashObject)
        {

            // The caller must supply cMode, because ToString is called on it directly; the other
            // filters are passed as raw objects.
            dbHelper.AddParameter("@cMode", hashObject["cMode"].ToString());
            dbHelper.AddParameter("@szPinPai", hashObject["BrandTypeId"]);
            dbHelper.AddParameter("@szPtypeId", hashObject["PTypeId"]);
            // The STypeId key is sent as @szBtypeId, so the form's supplier field feeds the
            // procedure's B-type filter.
            dbHelper.AddParameter("@szBtypeId", hashObject["STypeId"]);
            dbHelper.AddParameter("@szEtypeId", hashObject["ETypeId"]);
            dbHelper.AddParameter("@szDtypeid", hashObject["DTypeId"]);
            dbHelper.AddParameter("@szKtypeId", hashObject["KTypeId"]);
            // The Z-type filter is always this fixed literal and never comes from the caller.
            dbHelper.AddParameter("@cZTypeID", "00000");
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // ShowAll is turned into 1 or 0 for the procedure. When GetValue<bool> yields false,
            // the value sent is 0.
            dbHelper.AddParameter("@IsShowAll", hashObject.GetValue<bool>("ShowAll") ? 1 : 0);
            return dbHelper.ExecuteProcedureEx("P_XIWA_PBuyPHB");
        }

        /// <summary>
        /// P商品冲减赠送查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_BS_Xiwa_PBuyPhbList(DbHelper dbHelper, HashObject hashObject)
        {

            // Same filter mapping as P_BS_Xiwa_PBuyPhb, but without the Z-type and ShowAll
            // parameters, and it calls the list procedure.
            dbHelper.AddParameter("@cMode", hashObject["cMode"].ToString());
            dbHelper.AddParameter("@szPinPai", hashObject["BrandTypeId"]);
            dbHelper.AddParameter("@szPtypeId", hashObject["PTypeId"]);
            dbHelper.AddParameter("@szBtypeId", hashObject["STypeId"]);
            dbHelper.AddParameter("@szEtypeId", hashObject["ETypeId"]);
            dbHelper.AddParameter("@szDtypeid", hashObject["DTypeId"]);
            dbHelper.AddParameter("@szKtypeId", hashObject["KTypeId"]);
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_PBuyPHBList");
        }

        /// <summary>
        /// 商品流水
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_GoodsDetail(DbHelper dbHelper, HashObject hashObject)
        {
            // cMode is read here but is not added as a parameter in this method.
            string cMode = hashObject.GetValue<string>("cMode");
            // Every ID filter defaults to "" and goes through FormatSqlIdParam, so the procedure
            // gets the helper's ID-pattern form instead of the raw ID. STypeId becomes the B-type
            // filter.
            string szBTypeId = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("STypeId", ""));
            string szPTypeId = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("PTypeId", ""));
            string szKTypeId = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("KTypeId", ""));
            string szDTypeId = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("DTypeId", ""));
            string szETypeId = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("ETypeId", ""));
            string szZFTypeID = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("Custom1TypeId", ""));
            string szZSTypeID = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("Custom2TypeId", ""));
            // Free-text fields and the bill number go through FormatSqlStrParam, whereas the ID
            // fields use FormatSqlIdParam.
            string dCustom1 = CommonFunc.FormatSqlStrParam(hashObject.GetValue<string>("UserDefined01", ""));
            string dCustom2 = CommonFunc.FormatSqlStrParam(hashObject.GetValue<string>("UserDefined02", ""));
            string dCustom3 = CommonFunc.FormatSqlStrParam(hashObject.GetValue<string>("UserDefined03", ""));
            string dNumber = CommonFunc.FormatSqlStrParam(hashObject.GetValue<string>("Number", ""));
            string szBrandTypeId = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("BrandTypeId",""));

            // @PinPai takes the formatted brand ID. The sale variant sends the same value as
            // @brandid.
            dbHelper.AddParameter("@PinPai", szBrandTypeId);//品牌
            dbHelper.AddParameter("@BTypeID", szBTypeId);
            dbHelper.AddParameter("@PTypeID", szPTypeId);
            dbHelper.AddParameter("@KTypeID", szKTypeId);
            dbHelper.AddParameter("@DTypeID", szDTypeId);
            dbHelper.AddParameter("@ETypeID", szETypeId);
            // The M-type, Custom3/Custom4 types and the settlement supplier (STypeId2) are passed
            // raw, without formatting. STypeId2 and MTypeId have no default, unlike most of the
            // other keys.
            dbHelper.AddParameter("@szMtypeID", hashObject.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@ZFTypeID", szZFTypeID);
            dbHelper.AddParameter("@ZSTypeID", szZSTypeID);
            dbHelper.AddParameter("@C3TypeID", hashObject.GetValue<string>("Custom3TypeId", ""));
            dbHelper.AddParameter("@C4TypeID", hashObject.GetValue<string>("Custom4TypeId", ""));
            dbHelper.AddParameter("@Custom1", dCustom1);
            dbHelper.AddParameter("@Custom2", dCustom2);
            dbHelper.AddParameter("@Custom3", dCustom3);
            dbHelper.AddParameter("@szJSBtypeId", hashObject.GetValue<string>("STypeId2"));
            dbHelper.AddParameter("@szStartDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szStopDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // Fixed FType 6 for the buy-side detail. P_Xiwa_GoodsDetailSale sends 4 to its own
            // procedure.
            dbHelper.AddParameter("@FType", 6);
            dbHelper.AddParameter("@Number", dNumber);
            // Returns every result table the procedure produces, in the order the procedure emits
            // them.
            return dbHelper.ExecuteProcedureEx("P_XIWA_GoodsDetail_buy");
        }

        /// <summary>
        /// 商品流水
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_GoodsDetailSale(DbHelper dbHelper, HashObject queryParams)
        {
            // Unlike the buy-side method, cMode is passed on here as @cMode, together with lMode.
            var cMode = queryParams.GetValue<string>("cMode");
            // The customer ID (CTypeId) is formatted and sent as @BTypeID, so one procedure
            // parameter name serves customers here and suppliers in the buy-side query.
            string szBTypeId = CommonFunc.FormatSqlIdParam(queryParams.GetValue<string>("CTypeId", ""));
            string szPTypeId = CommonFunc.FormatSqlIdParam(queryParams.GetValue<string>("PTypeId", ""));
            string szKTypeId = CommonFunc.FormatSqlIdParam(queryParams.GetValue<string>("KTypeId", ""));
            string szDTypeId = CommonFunc.FormatSqlIdParam(queryParams.GetValue<string>("DTypeId", ""));
            string szETypeId = CommonFunc.FormatSqlIdParam(queryParams.GetValue<string>("ETypeId", ""));
            string szZFTypeID = CommonFunc.FormatSqlIdParam(queryParams.GetValue<string>("Custom1TypeId", ""));
            string szZSTypeID = CommonFunc.FormatSqlIdParam(queryParams.GetValue<string>("Custom2TypeId", ""));
            string dCustom1 = CommonFunc.FormatSqlStrParam(queryParams.GetValue<string>("UserDefined01", ""));
            string dCustom2 = CommonFunc.FormatSqlStrParam(queryParams.GetValue<string>("UserDefined02", ""));
            string dCustom3 = CommonFunc.FormatSqlStrParam(queryParams.GetValue<string>("UserDefined03", ""));
            // On this side the bill-number filter comes from BillNumber1 instead of Number.
            string dNumber = CommonFunc.FormatSqlStrParam(queryParams.GetValue<string>("BillNumber1", ""));
            string szBrandTypeId = CommonFunc.FormatSqlIdParam(queryParams.GetValue<string>("BrandTypeId", ""));
            dbHelper.AddParameter("@lMode", queryParams.GetValue<string>("lMode"));
            dbHelper.AddParameter("@cMode", cMode);
            dbHelper.AddParameter("@BTypeID", szBTypeId);
            dbHelper.AddParameter("@PTypeID", szPTypeId);
            dbHelper.AddParameter("@KTypeID", szKTypeId);
            dbHelper.AddParameter("@DTypeID", szDTypeId);
            dbHelper.AddParameter("@ETypeID", szETypeId);
            dbHelper.AddParameter("@brandid", szBrandTypeId);//品牌
            // MTypeId and the second customer key are formatted here, whereas the buy-side method
            // sends MTypeId raw. Neither has a default.
            dbHelper.AddParameter("@szMtypeID", CommonFunc.FormatSqlIdParam(queryParams.GetValue<string>("MTypeId")));
            dbHelper.AddParameter("@btCtype2", CommonFunc.FormatSqlIdParam(queryParams.GetValue<string>("CTypeId2")));
            dbHelper.AddParameter("@ZFTypeID", szZFTypeID);
            dbHelper.AddParameter("@ZSTypeID", szZSTypeID);
            dbHelper.AddParameter("@C3TypeID", queryParams.GetValue<string>("Custom3TypeId", ""));
            dbHelper.AddParameter("@C4TypeID", queryParams.GetValue<string>("Custom4TypeId", ""));
            dbHelper.AddParameter("@Custom1", dCustom1);
            dbHelper.AddParameter("@Custom2", dCustom2);
            dbHelper.AddParameter("@Custom3", dCustom3);
            dbHelper.AddParameter("@szStartDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szStopDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // Fixed FType 4 for the sale-side detail, compared with 6 on the buy side.
            dbHelper.AddParameter("@FType", 4);
            dbHelper.AddParameter("@Number", dNumber);
            return dbHelper.ExecuteProcedureEx("P_XIWA_GoodsDetail_Sale");
        }

        /// <summary>
        /// 获取初始化信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Bs_Consign_GetIniWorkData(object[] param)
        {

            // Positional call. The caller's array must follow P_Consign_GetIniWorkData's parameter
            // order, and the first result table is returned.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_Consign_GetIniWorkData", param);
            }

        }

        /// <summary>
        /// 获取初始化信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable P_Bs_Sc_GetIniWorkData(object[] param)
        {
            // Positional call to P_Sc_GetIniWorkData that returns its first result table. The
            // helper is disposed on return.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_Sc_GetIniWorkData", param);
            }
        }
        /// <summary>
        /// 工序取数
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_Xiwa_GetIniGoodsStocksAvg(DbHelper dbHelper,IHashObject queryParams)
        {
            // All five inputs are sent as strings without defaults, so converting quantity, total
            // and price to numbers is left to the procedure.
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@dTotal", queryParams.GetValue<string>("Total"));
            dbHelper.AddParameter("@dQty", queryParams.GetValue<string>("Qty"));
            dbHelper.AddParameter("@dPrice", queryParams.GetValue<string>("Price"));
           // Runs on the caller's helper and returns all result tables; the caller disposes the
           // helper.
           return dbHelper.ExecuteProcedureEx("P_Xiwa_GetIniGoodsStocksAvg");
        }

        /// <summary>
        /// Runs the same procedure as P_Bs_Consign_GetIniWorkData, but returns its return value
        /// instead of a table.
        /// </summary>
        public static int SaveConsignDraw(object[] param)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteReturnValueProcedure("P_Consign_GetIniWorkData", param);
            }
        }

        /// <summary>
        /// Runs the same procedure as P_Bs_Sc_GetIniWorkData, but returns its return value instead
        /// of a table.
        /// </summary>
        public static int SaveWorkShopAvg(object[] param)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteReturnValueProcedure("P_Sc_GetIniWorkData", param);
            }
        }

        /// <summary>
        /// Thin positional wrapper that returns the procedure's return value unchanged.
        /// </summary>
        public static int P_Xiwa_ModIFyDbfcomIni(object[] param)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteReturnValueProcedure("P_Xiwa_ModIFyDbfcomIni", param);
            }
        }

        

        /// <summary>
        /// 查询系统是否季节单据
        /// </summary>
        /// <returns></returns>
        public static DataTable P_Xiwa_GetBillConfig(object[] param)
        {
            // This overload and the two below all call P_XIWA_GetBillConfig. This one passes an
            // array and returns the result table.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("P_XIWA_GetBillConfig", param);
            }
        }

        /// <summary>
        /// 设置为季节单据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static bool P_Xiwa_GetBillConfig(IHashObject param)
        {
            // Passes the hash object's entries to the procedure and reports success as a return
            // value >= 0, so any negative return becomes false.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteReturnValueProcedure("P_XIWA_GetBillConfig", param) >= 0;
            }
        }

        /// <summary>
        /// 执行消未二合一程序
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static bool XW_RWGridfieldConfig(IHashObject param)
        {
            // This overload runs xw_rwGridfieldconfig as a non-query and treats any non-negative
            // result as success. The object[] overload below reads its table instead.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteNonQueryProcedure("xw_rwGridfieldconfig", param) >= 0;
            }
        }

        /// <summary>
        /// 获取消未二合一视图配置
        /// </summary>
        /// <returns></returns>
        public static DataTable XW_RWGridfieldConfig(object[] param)
        {
            // Same procedure as the bool overload, called with a positional array, returning the
            // first result set.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteProcedure("xw_rwGridfieldconfig", param);
            }
        }

        /// <summary>
        /// Same call as the bool P_Xiwa_GetBillConfig, but returns the raw integer so the caller
        /// can tell apart the different non-negative results.
        /// </summary>
        public static int P_Xiwa_GetBillConfig_Sell(IHashObject param)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteReturnValueProcedure("P_XIWA_GetBillConfig", param);
            }
        }

        public static int IsBatchOrder(string iVchCode,string nVchtype)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Counts the matching rows in T_SC_RWDDYDD, so a result of 0 means the bill has no
                // entry there; higher counts are returned as they are.
                string sqlStr = "Select Count(*) From T_SC_RWDDYDD Where VchCode = @Vchcode and VchType = @Vchtype";
                dbHelper.AddParameter("@Vchcode", iVchCode);
                dbHelper.AddParameter("@Vchtype", nVchtype);
                // The first column of the first row is parsed as an int. COUNT(*) always returns
                // one row, so the parse gets a number even when nothing matches.
                return int.Parse(CommonFunc.ExecuteFirstRowSQL(dbHelper, sqlStr)[0].ToString());
            }
        }

        public static int IsBuySelectedOrder(string iVchCode )
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Only non-reversed (RedWord <> 'T') purchase rows of VchType 6 with a positive
                // source order count. When one matches, the selected VchCode is what ExecuteIntSQL
                // returns.
                string sqlStr = "Select Vchcode From DlyBuy Where SourceDlyOrder > 0 and Vchtype = 6 and RedWord <> 'T' and VchCode = @VchCode";
                dbHelper.AddParameter("@VchCode", iVchCode);
                return dbHelper.ExecuteIntSQL(sqlStr);
            }
        }

        public static int IsSellSelectedOrder(string iVchCode)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Same check on the sales table, limited to VchType 45. Matching rows must have a
                // positive SourceDlyOrder and must not be reversed.
                string sqlStr = "Select Vchcode From DlySale Where SourceDlyOrder > 0 and Vchtype = 45 and RedWord <> 'T' and VchCode = @VchCode";
                dbHelper.AddParameter("@VchCode", iVchCode);
                return dbHelper.ExecuteIntSQL(sqlStr);
            }
        }

        public static bool IsBillUpGridNull(string iVchCode,string iVchType )
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
           {
                // The T-SQL always yields exactly one row: 1 when a non-reversed DlyA row with
                // UsedType 1 exists for the bill, otherwise 0.
                string sqlStr = @"if exists(Select 1 From DlyA Where RedWord <> 'T' and UsedType = 1 and Vchcode = @Vchcode and Vchtype = @Vchtype)
                                    Select 1 
                                Else 
                                    Select 0";
                dbHelper.AddParameter("@Vchcode", iVchCode);
                dbHelper.AddParameter("@Vchtype", iVchType);
                // The result is inverted: true means no such DlyA row exists. For example, a bill
                // with no UsedType 1 lines gives 0, so the method returns true.
                return dbHelper.ExecuteIntSQL(sqlStr)==0;
           }
        }

        public static bool IsBillAllotOutStockRight(string iVchCode, string iVchType)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Joins the bill index to the operator's warehouse rights on ktypeid2, so a row
                // exists only if the bill's second warehouse is one this operator may use.
                string sqlStr = @"if exists(select Vchcode From dlyndx ndx 
                                         inner join dbo.GetUserKrights(@OperatorId) kr on ndx.ktypeid2 = kr.ktypeid 
                                         Where Vchcode = @Vchcode and Vchtype = @Vchtype )
                                    Select 1 
                                Else 
                                    Select 0";
                dbHelper.AddParameter("@Vchcode", iVchCode);
                dbHelper.AddParameter("@Vchtype", iVchType);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                // Also inverted: true means the query found no such bill within the operator's
                // warehouse rights, including when the bill code does not exist at all.
                return dbHelper.ExecuteIntSQL(sqlStr) == 0;
            }

        }

        /// <summary>
        /// 获取系统参数
        /// </summary>
        /// <returns></returns>
        public static DataTable p_gbl_GetOneTableData()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // The table name is fixed, so this always reads t_gbl_sysdatacw through the
                // general one-table reader procedure.
                dbHelper.AddParameter("@prm_TableName", "t_gbl_sysdatacw");
                return dbHelper.ExecuteProcedure("p_gbl_GetOneTableData");
            }
        }

        /// <summary>
        /// 单据打印时需要用到企业信息，单另外做一个存储过程来调用
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static int P_GBL_WriteSysData(HashObject param)
        {
                // Each szorder parameter is a fixed slot in the system-data procedure. Only slots
                // 3–8, 14 and 15 take company details from the caller; the rest are sent as "" or
                // "0" every time.
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    dbHelper.AddParameter("@szorder17", "0");
                    dbHelper.AddParameter("@szorder1", "");
                    dbHelper.AddParameter("@szorder2", "");
                    dbHelper.AddParameter("@szorder3", param.GetValue<string>("companyName"));
                    dbHelper.AddParameter("@szorder4", param.GetValue<string>("tel"));
                    dbHelper.AddParameter("@szorder5", param.GetValue<string>("companyFullName"));
                    dbHelper.AddParameter("@szorder6", param.GetValue<string>("address"));
                    dbHelper.AddParameter("@szorder7", param.GetValue<string>("taxNo"));
                    dbHelper.AddParameter("@szorder8", param.GetValue<string>("bankAndTaxNo"));
                    dbHelper.AddParameter("@szorder9", "");
                    dbHelper.AddParameter("@szorder10", "");
                    dbHelper.AddParameter("@szorder11", "");
                    dbHelper.AddParameter("@szorder12", "");
                    dbHelper.AddParameter("@szorder13", "");
                    dbHelper.AddParameter("@szorder14", param.GetValue<string>("legalMan"));
                    dbHelper.AddParameter("@szorder15", param.GetValue<string>("faxNo"));
                    dbHelper.AddParameter("@szorder16", "0");
                    // Returns the procedure's return value without checking it, so the caller
                    // decides what counts as a successful write.
                    return dbHelper.ExecuteReturnValueProcedure("P_GBL_WriteSysData");
                }
         }

         



        public static DataTable[] QuerySaleGather(DbHelper dbHelper,HashObject hashObject)
        {
            // cMode must be non-null and one of P, B, E, K, D or H. Any other value leaves
            // funcName empty, and Equals on a null cMode throws.
            string cMode = hashObject.GetValue<string>("cMode");
            string szBrandTypeId = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("BrandTypeId"));
            string szPTypeId = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("PTypeId"));
            string szCTypeId = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("CTypeId"));
            string szETypeID = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("ETypeId"));
            string szDTypeID = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("DTypeId"));
            // These keys are read without defaults and go through FormatSqlIdParam before any
            // rewriting. The branches below then edit those formatted strings.
            string szKTypeId = CommonFunc.FormatSqlIdParam(hashObject.GetValue<string>("KTypeId"));

            string funcName = "";
            // In each mode, the ranked dimension's filter has every % removed and falls back to
            // the literal "00000" when empty. The other filters exactly equal to "99999%" are
            // blanked to "".
            if (cMode.Equals("P"))
            {
                // Example: if the formatted product ID were "00012%", removing % gives "00012". If
                // it were "%", the result would be empty, so "00000" is sent instead.
                szPTypeId = szPTypeId.Replace("%", "");
                szPTypeId = string.IsNullOrEmpty(szPTypeId) ? "00000" : szPTypeId;
                szBrandTypeId = szBrandTypeId == "99999%" ? "" : szBrandTypeId;
                szETypeID = szETypeID == "99999%" ? "" : szETypeID;
                szDTypeID = szDTypeID == "99999%" ? "" : szDTypeID;
                funcName = "P_XIWA_PSellPHB_Ptype";
            }
            else if (cMode.Equals("B"))
            {
                szCTypeId = szCTypeId.Replace("%", "");
                szCTypeId = string.IsNullOrEmpty(szCTypeId) ? "00000" : szCTypeId;
                szBrandTypeId = szBrandTypeId == "99999%" ? "" : szBrandTypeId;
                szETypeID = szETypeID == "99999%" ? "" : szETypeID;
                szDTypeID = szDTypeID == "99999%" ? "" : szDTypeID;
                funcName = "P_XIWA_PSellPHB_Btype";
            }
            else if (cMode.Equals("E"))
            {
                // In E mode the employee is the ranked dimension, so only the brand and department
                // filters are checked against "99999%".
                szETypeID = szETypeID.Replace("%", "");
                szETypeID = string.IsNullOrEmpty(szETypeID) ? "00000" : szETypeID;
                szBrandTypeId = szBrandTypeId == "99999%" ? "" : szBrandTypeId;
                szDTypeID = szDTypeID == "99999%" ? "" : szDTypeID;
                funcName = "P_XIWA_PSellPHB_Etype";
            }
            else if (cMode.Equals("K"))
            {
                szKTypeId = szKTypeId.Replace("%", "");
                szKTypeId = string.IsNullOrEmpty(szKTypeId) ? "00000" : szKTypeId;
                szBrandTypeId = szBrandTypeId == "99999%" ? "" : szBrandTypeId;
                szETypeID = szETypeID == "99999%" ? "" : szETypeID;
                szDTypeID = szDTypeID == "99999%" ? "" : szDTypeID;
                funcName = "P_XIWA_PSellPHB_Ktype";
            }
            else if (cMode.Equals("D"))
            {
                // In D mode the department ID is the ranked dimension, so it is stripped instead
                // of being compared with "99999%".
                szDTypeID = szDTypeID.Replace("%", "");
                szDTypeID = string.IsNullOrEmpty(szDTypeID) ? "00000" : szDTypeID;
                szBrandTypeId = szBrandTypeId == "99999%" ? "" : szBrandTypeId;
                szETypeID = szETypeID == "99999%" ? "" : szETypeID;
                funcName = "P_XIWA_PSellPHB_Dtype";
            }
            else if (cMode.Equals("H"))
            {
                // In H mode the brand is the ranked dimension. It gets the same strip-and-default
                // treatment, while the employee and department sentinels are blanked.
                szBrandTypeId = szBrandTypeId.Replace("%", "");
                szBrandTypeId = string.IsNullOrEmpty(szBrandTypeId) ? "00000" : szBrandTypeId;
                szETypeID = szETypeID == "99999%" ? "" : szETypeID;
                szDTypeID = szDTypeID == "99999%" ? "" : szDTypeID;
                funcName = "P_XIWA_PSellPHB_BrandType";
            }
            // This check runs after every mode, including K. Any warehouse filter containing this
            // literal is cleared to "", whatever the branch produced.
            if (szKTypeId.Contains("9999900002"))
                szKTypeId = "";
            dbHelper.AddParameter("@szPinPai", szBrandTypeId);
            dbHelper.AddParameter("@szPtypeId", szPTypeId);
            dbHelper.AddParameter("@szBtypeId", szCTypeId);
            dbHelper.AddParameter("@szEtypeId", szETypeID);
            dbHelper.AddParameter("@szDtypeid", szDTypeID);
            dbHelper.AddParameter("@szKtypeId", szKTypeId);
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // ShowAll is passed as the raw hash value, with no bool-to-int conversion, unlike
            // P_BS_Xiwa_PBuyPhb.
            dbHelper.AddParameter("@ShowAll", hashObject["ShowAll"]);
            return dbHelper.ExecuteProcedureEx(funcName);
        }

        /// <summary>
        /// A员工汇总表
        /// </summary>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable QueryEmployeeHarvest(HashObject hashObject)
        {
            // The outer helper runs the report. A second, short-lived helper reads the configured
            // procedure name and is disposed before the report runs.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string procName = "";
                using (var internalHelper = AppUtils.CreateDBHelper())
                {
                    // Takes the procedure name from the first active 'main' row of the plug-in
                    // table; which row wins depends on no ORDER BY.
                    string selectSql = "Select Top 1 ProcName From T_Inf_PlugIn_EmployeeHarvest Where ModeStr = 'main' and IsUse = 1";
                    var nr = CommonFunc.ExecuteFirstRowSQL(internalHelper, selectSql);
                    // A missing row, or an empty procedure name, falls back to P_XIWA_EmployeeYJ.
                    // Either way, the report always has a procedure to run.
                    if (nr != null)
                        procName = nr["procname"].ToString();
                    if (string.IsNullOrEmpty(procName)) 
                        procName = "P_XIWA_EmployeeYJ";
                }
                //参数
                var param = new object[]
                {
                    hashObject["BeginDate"],
                    hashObject["EndDate"],
                    hashObject["ETypeId"],
                    hashObject["DTypeId"],
                    hashObject["CTypeId"],
                    hashObject["ParId"],
                    hashObject["cMode"],
                    CurrentUser.GetCurrentUserId()
                };
                // The array is positional, so a configured replacement procedure must accept the
                // same eight arguments in this order: dates, employee, department, customer,
                // parent, mode, operator.
                return dbHelper.ExecuteProcedure(procName, param);
            }
        }

        /// <summary>
        /// 片区销售
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="hashObject"></param>
        /// <returns></returns>
        public static DataTable[] QuerySaleAreaGather(DbHelper dbHelper, HashObject hashObject)
        {
            // The filters are taken raw from the hash object. ZTypeId and PTypeId feed the area
            // and product parameters.
            dbHelper.AddParameter("@cMode", hashObject["cMode"]);
            dbHelper.AddParameter("@lMode", hashObject["lMode"]);
            dbHelper.AddParameter("@cZTypeID", hashObject["ZTypeId"]);
            dbHelper.AddParameter("@szptypeid", hashObject["PTypeId"]);
            dbHelper.AddParameter("@szBEGINDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // When IsGroup is true, ShowAll is forced to false. Otherwise the caller's ShowAll
            // value is passed unchanged as an object.
            dbHelper.AddParameter("@ShowAll", hashObject.GetValue<bool>("IsGroup") ? false : hashObject["ShowAll"]);
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetAreaSaleStat");
        }
    }
}
