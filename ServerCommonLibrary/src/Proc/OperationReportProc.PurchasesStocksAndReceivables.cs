/*
 * Builds named parameter lists for inventory, purchase, stock and receivable/payable report stored
 * procedures and runs them. Most methods take a DbHelper owned by the caller and a hash of query
 * values, add parameters (usually including the current user id), then make one ExecuteProcedureEx
 * call, so every AddParameter must come before that call on the same helper. A few methods create
 * and dispose their own helper and return a single table. Some choose the procedure from a mode
 * value or from a plug-in table row, and several replace empty ids or dates with a fixed "00000"
 * or the current period's dates.
 */
using System;
using System.Data;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Proc
{
    /// <summary>
    /// 经营报表
    /// </summary>
    public partial class OperationReportProc
    {
        /// <summary>
        /// 获取单据类型
        /// </summary>
        public static DataTable GetWaterAccountVchtypes()
        {
            // This helper is created here and disposed when the using block ends; the returned
            // table has already been produced by then.
            using (DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                string sql;
                // The two queries differ only in the exclusion list, which is longer in this
                // branch. Both keep only non-deleted types with sonnum = 0 whose parent type
                // exists in T_GBL_Vchtype with a positive VchType and whose Version is one of
                // three codes, ordered by TypeID.
                if (ServerCommonLibrary.Common.CommonFunc.IsCMSQ())
                    sql = @"SELECT a.TypeID, a.VchType, a.name FROM dbo.GetVchtype() a
                                    inner join T_GBL_Vchtype b on a.ParVchType = b.VchType and b.VchType > 0
                                  WHERE a.Deleted = 0 AND a.sonnum = 0 AND a.VchType Not in(35,23,24,29,52,49,81,82,150,151,142,143,201,202,203,204,
                                  206,207,211,212,213,214,178,188)
                                  AND a.Version in('em','e','xj')
                                  ORDER BY a.TypeID";
                else
                    sql = @"SELECT a.TypeID, a.VchType, a.name FROM dbo.GetVchtype() a
                                  inner join T_GBL_Vchtype b on a.ParVchType = b.VchType and b.VchType > 0
                                  WHERE a.Deleted = 0 AND a.sonnum = 0 AND a.VchType Not in(35,23,24,29,52,49,81,82,150,151,142,143,201,202,203,204,206,207)
                                  AND a.Version in('em','e','xj')
                                  ORDER BY a.TypeID";
                // The result has the columns TypeID, VchType and name, in that order.
                return dbHelper.ExecuteSQL(sql);
            }
        }
        /// <summary>
        /// 进销存-商品汇总表
        /// </summary>
        public static DataTable[] P_Xiwa_GoodsEtimatelay(DbHelper dbHelper, HashObject hashObject)
        {
            // The dates go in as the raw objects held in the hash, unconverted, so the procedure
            // receives whatever type the caller stored.
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            // The boolean LMode is sent as an integer flag: true gives 1, false gives 0.
            dbHelper.AddParameter("@cMode", hashObject.GetValue<bool>("LMode") ? 1 : 0);
            dbHelper.AddParameter("OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_GoodsEtimatelay");
        }

        /// <summary>
        /// 进货费用汇总（按供应商）
        /// </summary>
        public static DataTable[] P_Xiwa_JHFeeTotal(DbHelper dbHelper, HashObject hashObject)
        {
            // The grouping flag becomes a one-letter mode: IsGroup true sends "L", false sends
            // "G".
            dbHelper.AddParameter("@cMode", hashObject.GetValue<bool>("IsGroup") ? "L" : "G");
            // The supplier id is read from the STypeId key, although the procedure parameter is
            // named for a B type.
            dbHelper.AddParameter("@szBtypeID", hashObject["STypeId"]);
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            dbHelper.AddParameter("OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_JHFeeTotal");
        }

        /// <summary>
        /// 进货费用明细（按供应商-日期）
        /// </summary>
        public static DataTable[] P_Xiwa_JHFeeDetail(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@szBtypeID", hashObject["STypeId"]);
            // MTypeId is read through GetValue<string>, unlike the neighbouring keys, which are
            // read through the indexer.
            dbHelper.AddParameter("@szMtypeID", hashObject.GetValue<string>("MTypeId"));
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            dbHelper.AddParameter("OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());

            return dbHelper.ExecuteProcedureEx("P_XIWA_JHFeeDetail");
        }

        /// <summary>
        /// 进货费用明细（按商品-日期）
        /// </summary>
        public static DataTable[] P_Xiwa_JHCostDetail(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@szBtypeID", hashObject["STypeId"]);
            // The product id from PTypeId narrows this detail to goods, alongside the supplier
            // filter from STypeId.
            dbHelper.AddParameter("@szPtypeID", hashObject["PTypeId"]);
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            dbHelper.AddParameter("OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());

            return dbHelper.ExecuteProcedureEx("P_XIWA_JHCostDetail");
        }

        /// <summary>
        /// 商品进货分析
        /// </summary>
        public static DataTable[] P_Xiwa_GetPurchaseAnalyse(DbHelper dbHelper, HashObject hashObject)
        {
            // "L" is sent when IsGroup is true or QueryAll is false. QueryAll defaults to true, so
            // IsGroup false with QueryAll absent gives "G", and IsGroup false with QueryAll false
            // gives "L".
            dbHelper.AddParameter("@cMode", (hashObject.GetValue<bool>("IsGroup") || !hashObject.GetValue<bool>("QueryAll", true)) ? "L" : "G");
            dbHelper.AddParameter("@szPtypeID", hashObject["PTypeId"]);
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            // This call adds no operator id, so the procedure gets only the mode, product and date
            // range.
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetPurchaseAnalyse");
        }

        /// <summary>
        /// 商品某时段内进价变动统计
        /// </summary>
        public static DataTable[] P_Xiwa_GetBuyPrice(DbHelper dbHelper, HashObject hashObject)
        {
            // The product id and date range go to the price-change procedure along with the
            // current user id.
            dbHelper.AddParameter("@szPtypeID", hashObject["PTypeId"]);
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            dbHelper.AddParameter("OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetBuyPrice");
        }

        /// <summary>
        /// 商品某时段内进价变动统计(图表)
        /// </summary>
        public static DataTable[] P_Xiwa_GetBuyPriceGraph(DbHelper dbHelper, HashObject hashObject)
        {
            // This overload uses the caller's helper and returns every result set. The other
            // overload of the same name returns only one table.
            dbHelper.AddParameter("@szPtypeID", hashObject["PTypeId"]);
            dbHelper.AddParameter("@szBeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szEndDate", hashObject["EndDate"]);
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetBuyPriceGraph");
        }

        /// <summary>
        /// 商品某时段内进价变动统计(图表)
        /// </summary>
        public static DataTable P_Xiwa_GetBuyPriceGraph(IHashObject hashObject)
        {
            using (DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                // The whole hash is passed to ExecuteProcedure, which maps its entries to
                // parameters, so the caller's keys must match the procedure's parameter names.
                return dbHelper.ExecuteProcedure("P_XIWA_GetBuyPriceGraph", hashObject);
            }
        }
        /// <summary>
        /// 进销存-库存商品库存总结(细致)
        /// </summary>
        public static DataTable[] P_Xiwa_StockGatherByGroup(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@PTypeId", queryParams.GetValue<string>("PTypeId"));
            // A missing KTypeId defaults to "00000", and Filter defaults to 1 on the next lines.
            dbHelper.AddParameter("@Ktypeid", queryParams.GetValue<string>("KTypeId", "00000"));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@Filter", queryParams.GetValue<int>("Filter", 1));
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            // The string comparison picks the procedure: only cMode "1" runs the amount summary.
            // Any other value, including a missing one, runs the quantity summary.
            if (queryParams.GetValue<string>("cMode") == "1")
                return dbHelper.ExecuteProcedureEx("P_XIWA_StockGatherByGroup");
            else
            {
                // @IncludeNotAudit comes from the "Comment" key and is added only on this branch,
                // so the amount procedure never receives it.
                dbHelper.AddParameter("@IncludeNotAudit", queryParams.GetValue<string>("Comment"));
                return dbHelper.ExecuteProcedureEx("P_XIWA_StockQtyGatherByGroup");
            }
        }
        /// <summary>
        /// 进销存-库存商品库存总结(简洁)
        /// </summary>
        public static DataTable[] P_Xiwa_StockGatherByList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@PTypeId", queryParams.GetValue<string>("PTypeId"));
            // Same parameters and defaults as the grouped version above; only the two procedure
            // names differ.
            dbHelper.AddParameter("@Ktypeid", queryParams.GetValue<string>("KTypeId", "00000"));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@Filter", queryParams.GetValue<int>("Filter", 1));
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            // As in the grouped version, cMode "1" selects the amount list and anything else
            // selects the quantity list, which takes the extra audit flag.
            if (queryParams.GetValue<string>("cMode") == "1")
                return dbHelper.ExecuteProcedureEx("P_XIWA_StockGatherByList");
            else
            {
                dbHelper.AddParameter("@IncludeNotAudit", queryParams.GetValue<string>("Comment"));
                return dbHelper.ExecuteProcedureEx("P_XIWA_StockQtyGatherByList");
            }
        }
        /// <summary>
        ///进销存-库存商品库存明细(数量金额)
        /// </summary>
        public static DataTable[] P_Xiwa_StockList(DbHelper dbHelper, IHashObject queryParams)
        {
            // The integer mode controls three things below: how the product id is formatted, which
            // extra parameters are added, and which procedure runs.
            int mode = queryParams.GetValue<int>("cMode");
            string ptypeId = "";
            // Mode 3 passes PTypeId through unchanged, while every other mode runs it through
            // FormatSqlIdParam. KTypeId is always formatted.
            if (mode == 3) ptypeId = queryParams.GetValue<string>("PTypeId", "");
            else ptypeId = CommonFunc.FormatSqlIdParam(queryParams.GetValue<string>("PTypeId", ""));
            string ktypeID = CommonFunc.FormatSqlIdParam(queryParams.GetValue<string>("KTypeId", ""));
            dbHelper.AddParameter("@szPTypeId", ptypeId);
            dbHelper.AddParameter("@szKTypeId", ktypeID);
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            // In mode 6 the audit flag comes from LMode; in modes 4 and 5 it comes from
            // SelectIndex. The two branches never both run.
            if (mode == 6)
            {
                dbHelper.AddParameter("@IncludeNotAudit", queryParams.GetValue<int>("LMode"));
            }
            if (mode == 4 || mode == 5)
            {
                dbHelper.AddParameter("@IncludeNotAudit", queryParams.GetValue<int>("SelectIndex"));
                // Each optional filter is turned into "" when null, so the quantity procedure
                // always receives strings for the date, batch and four custom types.
                dbHelper.AddParameter("@szDate", queryParams.GetValue<string>("ProDate") ?? "");
                dbHelper.AddParameter("@szBlockNo", queryParams.GetValue<string>("BlockNo") ?? "");
                dbHelper.AddParameter("@szCus1", queryParams.GetValue<string>("Custom1TypeId") ?? "");
                dbHelper.AddParameter("@szCus2", queryParams.GetValue<string>("Custom2TypeId") ?? "");
                dbHelper.AddParameter("@szCus3", queryParams.GetValue<string>("Custom3TypeId") ?? "");
                dbHelper.AddParameter("@szCus4", queryParams.GetValue<string>("Custom4TypeId") ?? "");
            }
            // Procedure choice: mode 6 runs QtyOther, 4 or 5 runs Qty, and any other value, 3
            // included, runs StockDetail. For example, mode 5 sends the audit flag, six filters
            // and the formatted ids to P_XIWA_StockDetail_Qty.
            if (mode == 6)
                return dbHelper.ExecuteProcedureEx("P_XIWA_StockDetail_QtyOther");
            else if (mode == 5 || mode == 4)
                return dbHelper.ExecuteProcedureEx("P_XIWA_StockDetail_Qty");
            else
                return dbHelper.ExecuteProcedureEx("P_XIWA_StockDetail");
        }

        /// <summary>
        /// 进销存-批次汇总进销存查询
        /// </summary>
        public static DataTable[] p_XIWA_BatchGoodsDetail(DbHelper dbHelper, IHashObject queryParams)
        {
            // cMode is passed as a string under the name @mode, so the procedure decides what each
            // value means.
            dbHelper.AddParameter("@mode", queryParams.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szKtypeid", queryParams.GetValue<string>("KTypeId", ""));
            dbHelper.AddParameter("@szPtypeID", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szBlockNo", queryParams.GetValue<string>("BlockNo"));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_XIWA_BatchGoodsDetail");
        }
        /// <summary>
        /// 进销存-批次库存商品批次库存查询
        /// </summary>
        public static DataTable[] P_BS_Xiwa_PkuCunList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szKTypeId", queryParams.GetValue<string>("KTypeId", ""));
            dbHelper.AddParameter("@szPtypeid", queryParams.GetValue<string>("PTypeId"));
            // The cut-off date comes from the OverDate key, not EndDate.
            dbHelper.AddParameter("@szEndData", queryParams.GetValue<string>("OverDate"));
            // QueryAll true, or missing because the default is true, sends 0; an explicit false
            // sends 1.
            dbHelper.AddParameter("@nType", queryParams.GetValue<bool>("QueryAll", true) ? 0 : 1);
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_PkuCunList");
        }
        /// <summary>
        /// 进销存-人员预计收支明细(销售)
        /// </summary>
        public static DataTable[] QueryEmployeeYJSaleDetail(DbHelper dbHelper, HashObject hashObject)
        {
            string procName = "";
            // The procedure name is looked up on a separately created helper, so the lookup query
            // runs apart from the parameters collected on the caller's helper, and that helper is
            // disposed before those parameters are added.
            using (DbHelper dbhelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                string sql = "Select Top 1 ProcName From T_Inf_PlugIn_EmployeeHarvest Where ModeStr = 'saledetail' and IsUse = 1";
                // Only the first enabled plug-in row for 'saledetail' is read. If there is no row
                // or its ProcName is empty (a database null also turns into an empty string
                // through ToString), the built-in procedure name is used.
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(dbhelper, sql);
                if (dr != null)
                    procName = dr["procname"].ToString();
                if (string.IsNullOrEmpty(procName))
                    procName = "P_JXC_EmployeeYJSaleDetail";
            }
            // The same parameter set is sent whichever procedure was resolved, so a plug-in
            // procedure has to accept these names.
            dbHelper.AddParameter("@szEtypeId", hashObject["ETypeId"]);
            dbHelper.AddParameter("@szCtypeId", hashObject["CTypeId"]);
            dbHelper.AddParameter("@szBtypeId", hashObject["BTypeId"]);
            dbHelper.AddParameter("@szDtypeId", hashObject["DTypeId"]);
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@szbeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szendDate", hashObject["EndDate"]);
            return dbHelper.ExecuteProcedureEx(procName);
        }

        /// <summary>
        /// 进销存-人员预计收支明细(退货)
        /// </summary>
        public static DataTable[] QueryEmployeeYJBackDetail(DbHelper dbHelper, HashObject hashObject)
        {
            string procName = "";
            using (DbHelper dbhelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                // Same lookup as the sales version, but for the 'backdetail' mode string, with its
                // own fallback procedure.
                string sql = "Select Top 1 ProcName From T_Inf_PlugIn_EmployeeHarvest Where ModeStr = 'backdetail' and IsUse = 1";
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(dbhelper, sql);
                if (dr != null)
                    procName = dr["procname"].ToString();
                if (string.IsNullOrEmpty(procName))
                    procName = "P_JXC_EmployeeYJBackDetail";
            }
            // Only this return variant sends a search mode: SearchMode, defaulting to 0, goes in
            // as @LMode.
            dbHelper.AddParameter("@LMode", hashObject.GetValue<int>("SearchMode", 0));
            dbHelper.AddParameter("@szEtypeId", hashObject["ETypeId"]);
            dbHelper.AddParameter("@szCtypeId", hashObject["CTypeId"]);
            dbHelper.AddParameter("@szBtypeId", hashObject["BTypeId"]);
            dbHelper.AddParameter("@szDtypeId", hashObject["DTypeId"]);
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@szbeginDate", hashObject["BeginDate"]);
            dbHelper.AddParameter("@szendDate", hashObject["EndDate"]);
            return dbHelper.ExecuteProcedureEx(procName);
        }

        /// <summary>
        /// 进销存-库存商品单品分布统计
        /// </summary>
        public static DataTable[] P_Xiwa_PKucunPandian(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szKTypeId", queryParams.GetValue<string>("KTypeId", ""));
            // The product id is sent under @szparid, and the next lines read the date from
            // OverDate and the mode from the lowercase "filter" key.
            dbHelper.AddParameter("@szparid", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szEndData", queryParams.GetValue<string>("OverDate"));
            dbHelper.AddParameter("@lMode", queryParams.GetValue<int>("filter"));
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_PKucunPandian");
        }
        /// <summary>
        /// 进销存-库存商品库存月分布统计
        /// </summary>
        public static DataTable[] P_Xiwa_GetOnePFenBU(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szptypeid", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szktypeid", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szEndData", queryParams.GetValue<string>("OverDate"));
            // The period parameter is always the fixed string "1"; callers cannot change it.
            dbHelper.AddParameter("@szPeriod", "1");
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_GetOnePFenBu");
        }
        /// <summary>
        /// 商品自定义分类进销存
        /// </summary>
        public static DataTable[] P_Xiwa_GoodsStocksCustom(DbHelper dbHelper, IHashObject queryParams)
        {
            // cMode is passed as a string, and the two custom classification ids filter the stock
            // by category.
            dbHelper.AddParameter("@cMode", queryParams.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szPTypeId", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szKTypeId", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szCustom1", queryParams.GetValue<string>("Custom1TypeId"));
            dbHelper.AddParameter("@szCustom2", queryParams.GetValue<string>("Custom2TypeId"));
            dbHelper.AddParameter("@szEndData", queryParams.GetValue<string>("OverDate"));
            // No operator id is added for this procedure, and only the end date (OverDate) bounds
            // the query.
            return dbHelper.ExecuteProcedureEx("P_XIWA_GoodsStocksCustom");
        }
        /// <summary>
        /// 商品自定义分类分仓库地点进销存
        /// </summary>
        public static DataTable[] P_Xiwa_GoodsStocksListCustom(DbHelper dbHelper, IHashObject queryParams)
        {
            // This variant takes a full begin/end date range, and passes the custom ids as
            // @cTypeID1 and @cTypeID2.
            dbHelper.AddParameter("@szPTypeId", queryParams.GetValue<string>("PTypeId"));
            dbHelper.AddParameter("@szKTypeId", queryParams.GetValue<string>("KTypeId"));
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@cTypeID1", queryParams.GetValue<string>("Custom1TypeId"));
            dbHelper.AddParameter("@cTypeID2", queryParams.GetValue<string>("Custom2TypeId"));
            return dbHelper.ExecuteProcedureEx("P_XIWA_GoodsStocksListCustom");
        }
        /// <summary>
        /// 购销存-应收调用重新设计
        /// </summary>
        public static DataTable[] P_JXC_ArGroup(DbHelper dbHelper, HashObject hashObject)
        {
            // The key holding the counterpart id is built from cMode: for example, cMode "C" reads
            // the value under "CTypeId". Only an empty string is replaced by "00000"; any other
            // value is passed as is.
            string btypeId = string.Format("{0}TypeId", hashObject.GetValue<string>("cMode"));
            string btypeIdSql = hashObject.GetValue<string>(btypeId)=="" ? "00000" : hashObject.GetValue<string>(btypeId);
            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szBTypeID", btypeIdSql);
            // Custom2 supplies the include-cash flag and IsGroup the list-mode flag; @ISBS is
            // always 1.
            dbHelper.AddParameter("@IncludeCash", hashObject.GetValue<int>("Custom2"));
            dbHelper.AddParameter("@bListMode", hashObject.GetValue<bool>("IsGroup"));
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@filter", hashObject.GetValue<int>("Filter"));
            dbHelper.AddParameter("@ISBS", 1);
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_JXC_ARGroup");
        }

        /// <summary>
        /// 购销存-应付调用重新设计
        /// </summary>
        public static DataTable[] P_JXC_ApGroup(DbHelper dbHelper, HashObject hashObject)
        {
            string btypeId = string.Format("{0}TypeId", hashObject.GetValue<string>("cMode"));
            // The counterpart id is chosen the same way as in the receivable version: a
            // "{cMode}TypeId" key, with an empty value becoming "00000".
            string btypeIdSql = hashObject.GetValue<string>(btypeId) == "" ? "00000" : hashObject.GetValue<string>(btypeId);
            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("cMode"));
            dbHelper.AddParameter("@szBTypeID", btypeIdSql);
            dbHelper.AddParameter("@IncludeCash", hashObject.GetValue<int>("Custom2"));
            // Unlike the receivable version, list mode comes from the ListMode key, and
            // consignment is always excluded below.
            dbHelper.AddParameter("@bListMode", hashObject.GetValue<bool>("ListMode"));
            dbHelper.AddParameter("@szBeginDate", hashObject.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@filter", hashObject.GetValue<int>("Filter"));
            dbHelper.AddParameter("@ISBS", 1);
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IncludeConsign", false);
            return dbHelper.ExecuteProcedureEx("P_JXC_APGroup");
        }
        /// <summary>
        /// 往来账应收应付
        /// </summary>
        public static DataTable[] P_Xiwa_YsyfQuery(DbHelper dbHelper, HashObject hashObject)
        {
            string btypeId = string.Format("{0}TypeId", hashObject.GetValue<string>("cMode"));
            // Here the counterpart value is read through the indexer and ToString, with no "00000"
            // substitution, so an empty id stays empty.
            string btypeIdSql = (hashObject[btypeId]).ToString();
            // An empty begin or end date falls back to the start or end of the current period from
            // CommonFunc. For example, BeginDate "" with EndDate set uses the period start as the
            // begin date and keeps the given end date.
            string bDate = hashObject.GetValue<string>("BeginDate") == "" ? CommonFunc.CurrJxcPeriodToStartDate() : hashObject.GetValue<string>("BeginDate");
            string eDate = hashObject.GetValue<string>("EndDate") == "" ? CommonFunc.CurrJxcPeriodToEndDate() : hashObject.GetValue<string>("EndDate");
            dbHelper.AddParameter("@IncludeCash", hashObject.GetValue<int>("IncludeCash"));
            dbHelper.AddParameter("@IncludePre", hashObject.GetValue<int>("IncludePre"));
            dbHelper.AddParameter("@IncludeARAP", hashObject.GetValue<int>("IncludeARAP"));
            // Both consignment flags are always 0; the three other include flags come from the
            // hash as integers.
            dbHelper.AddParameter("@IncludePreConsign", 0);
            dbHelper.AddParameter("@IncludeAPConsign", 0);
            dbHelper.AddParameter("@szBTypeID", btypeIdSql);
            dbHelper.AddParameter("@szBeginDate", bDate);
            dbHelper.AddParameter("@szEndDate", eDate);
            dbHelper.AddParameter("@OperatorId", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_YSYFQuery");
        }

        /// <summary>
        /// 进销存往来账应收收款应付付款明细
        /// </summary>
        public static DataTable[] P_Xiwa_YsyfQueryDetail(DbHelper dbHelper, HashObject hashObject)
        {
            // Parameters and defaults are identical to the summary query above; only the target
            // procedure differs.
            string btypeId = string.Format("{0}TypeId", hashObject.GetValue<string>("cMode"));
            string btypeIdSql = (hashObject[btypeId]).ToString();
            string bDate = hashObject.GetValue<string>("BeginDate") == "" ? CommonFunc.CurrJxcPeriodToStartDate() : hashObject.GetValue<string>("BeginDate");
            string eDate = hashObject.GetValue<string>("EndDate") == "" ? CommonFunc.CurrJxcPeriodToEndDate() : hashObject.GetValue<string>("EndDate");
            dbHelper.AddParameter("@IncludeCash", hashObject.GetValue<int>("IncludeCash"));
            dbHelper.AddParameter("@IncludePre", hashObject.GetValue<int>("IncludePre"));
            dbHelper.AddParameter("@IncludeARAP", hashObject.GetValue<int>("IncludeARAP"));
            dbHelper.AddParameter("@IncludePreConsign", 0);
            dbHelper.AddParameter("@IncludeAPConsign", 0);
            dbHelper.AddParameter("@szBTypeID", btypeIdSql);
            dbHelper.AddParameter("@szBeginDate", bDate);
            dbHelper.AddParameter("@szEndDate", eDate);
            dbHelper.AddParameter("@OperatorId", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_YSYFQueryDetail");
        }
        /// <summary>
        /// 账龄分析
        /// </summary>
        public static DataTable P_Jxc_GetAccountYearCfg(int isAR)
        {
            // This method creates its own helper and returns a single table, so callers need no
            // connection.
            using (DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                // isAR is passed through unchanged as the procedure's @IsAR flag.
                dbHelper.AddParameter("@IsAR", isAR);
                return dbHelper.ExecuteProcedure("P_Jxc_GetAccountYearCfg");
            }
        }
        /// <summary>
        /// 地区应收账款报表
        /// </summary>
        public static DataTable[] P_Xiwa_AccountYearAnalysis(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@szEndDate ", hashObject.GetValue<string>("EndDate"));
            // The counterpart filter is a single string read from the lowercase key "btypeidlist",
            // passed whole to the procedure.
            dbHelper.AddParameter("@szBtypeIDs", hashObject.GetValue<string>("btypeidlist"));
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_AccountYearAnalysis");
        }
        /// <summary>
        /// 地区应付账款报表
        /// </summary>
        public static DataTable[] p_XIWA_PayAccYearAnalysis(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@szEndDate ", hashObject.GetValue<string>("EndDate"));
            // Same parameters as the receivable regional report; only the payable procedure
            // differs.
            dbHelper.AddParameter("@szBtypeIDs", hashObject.GetValue<string>("btypeidlist"));
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_XIWA_PayAccYearAnalysis");
        }
        /// <summary>
        /// 进销存-应收分析表
        /// </summary>
        public static DataTable[] P_Xiwa_CqarTotalQuery(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("cMode"));
            // A missing CTypeId defaults to "00000"; cMode and the end date pass through
            // unchanged.
            dbHelper.AddParameter("@szBtypeID", hashObject.GetValue<string>("CTypeId", "00000"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_CQARTotalQuery");
        }
        /// <summary>
        /// 进销存-应付分析表（扩展版）
        /// </summary>
        public static DataTable[] p_XIWA_ExtendedAPTotalQuery(DbHelper dbHelper, HashObject hashObject)
        {
            dbHelper.AddParameter("@cMode", hashObject.GetValue<string>("cMode"));
            // The payable side reads STypeId instead of CTypeId, with the same "00000" default.
            dbHelper.AddParameter("@szBtypeID", hashObject.GetValue<string>("STypeId", "00000"));
            dbHelper.AddParameter("@szEndDate", hashObject.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("p_XIWA_ExtendedAPTotalQuery");
        }
        /// <summary>
        /// 进销存-盘点分析报告-明细表
        /// </summary>
        public static DataTable[] P_Xiwa_CheckGoodsList(DbHelper dbHelper, IHashObject queryParams)
        {
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@szKtypeid", queryParams.GetValue<string>("KTypeId"));
            // @nRec is always 0, and the current user id is sent under @szOperator rather than
            // @OperatorID.
            dbHelper.AddParameter("@nRec", 0);
            dbHelper.AddParameter("@szOperator", ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_CheckGoodsList");
        }
        /// <summary>
        /// 进销存-库存商品盘点
        /// </summary>
        public static int P_Xiwa_PanDianNdx(object[] param)
        {

            // This method opens its own helper for the one call and disposes it afterwards.
            using (DbHelper dbHelper = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {

                // The object array is handed over as the procedure's arguments, and the method
                // returns the procedure's integer return value rather than any rows.
                int result = dbHelper.ExecuteReturnValueProcedure("P_XIWA_PanDianNdx", param);
                return result;
            }
        }

    }
}
