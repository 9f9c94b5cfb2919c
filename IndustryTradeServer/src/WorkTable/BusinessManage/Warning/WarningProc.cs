/*
 * Builds the parameters for each stored procedure behind the warning screens and runs it. Each
 * method copies filter values from the client's HashObject onto the DbHelper it is given, adds the
 * current user's id and often the logon date, and runs one procedure. Single-result warnings
 * return a DataTable; the stock, credit and overdue warnings return every result set as an array.
 * Parameters go onto the caller's helper, so the call also carries whatever that helper already
 * holds. The overdue receivable and payable methods first ask GetWarningInfoProc which procedure
 * to run.
 */
using System.Linq;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.BusinessManage.Warning
{
    using CommonServer.Report;
    using Galbenia.Web.Ajax;

    /// <summary>
    /// Holds only static methods and no fields, so each call depends only on the helper, the query
    /// values and the current user.
    /// </summary>
    public sealed class WarningProc
    {
        /// <summary>
        /// 预警信息之采购订单预警
        /// </summary>
        public static DataTable P_XIWA_WarningInfo_BuyOrder(DbHelper dbhelper, HashObject param)
        {
            // Client keys do not match procedure parameter names: STypeId (the supplier) feeds
            // @szBTypeId and BillNumber1 feeds @number. A missing key becomes an empty string, so
            // the procedure gets a blank filter.
            dbhelper.AddParameter("@szPTypeId", param.GetValue<string>("PTypeId",""));
            dbhelper.AddParameter("@szBTypeId", param.GetValue<string>("STypeId", ""));
            dbhelper.AddParameter("@szETypeId", param.GetValue<string>("ETypeId", ""));
            dbhelper.AddParameter("@number", param.GetValue<string>("BillNumber1", ""));
            // The date range and delivery date are passed on as the client's text, with no parsing
            // or checking here.
            dbhelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate", ""));
            dbhelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate", ""));
            dbhelper.AddParameter("@szDeliveryDate", param.GetValue<string>("DeliveryDate", ""));
            dbhelper.AddParameter("@summary", param.GetValue<string>("Summary", ""));
            // The login date, not the machine clock, is the reference date for the warning.
            dbhelper.AddParameter("@szDate", CurrentUser.GetCurrentLogOnDate());
            dbhelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbhelper.ExecuteProcedure("P_XIWA_WarningInfo_BuyOrder");
        }

        /// <summary>
        /// 预警信息之销售订单预警
        /// </summary>
        public static DataTable P_XIWA_WarningInfo_SaleOrder(DbHelper dbhelper, HashObject param)
        {
            // Takes the same parameters as the purchase order warning, except that the partner
            // filter comes from CTypeId instead of STypeId.
            dbhelper.AddParameter("@szPTypeId", param.GetValue<string>("PTypeId", ""));
            dbhelper.AddParameter("@szBTypeId", param.GetValue<string>("CTypeId", ""));
            dbhelper.AddParameter("@szETypeId", param.GetValue<string>("ETypeId", ""));
            dbhelper.AddParameter("@number", param.GetValue<string>("BillNumber1", ""));
            dbhelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate", ""));
            dbhelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate", ""));
            dbhelper.AddParameter("@szDeliveryDate", param.GetValue<string>("DeliveryDate", ""));
            dbhelper.AddParameter("@summary", param.GetValue<string>("Summary", ""));
            dbhelper.AddParameter("@szDate", CurrentUser.GetCurrentLogOnDate());
            dbhelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbhelper.ExecuteProcedure("P_XIWA_WarningInfo_SaleOrder");
        }

        /// <summary>
        /// 预警信息库存预警-基本预警
        /// </summary>
        public static DataTable[] P_XIWA_WarningInfo_Stock(DbHelper dbhelper, HashObject param)
        {
            // Only the goods filter, the two limit switches and the operator are sent; no date is
            // passed.
            dbhelper.AddParameter("@szPTypeId", param.GetValue<string>("PTypeId", ""));
            // Checked and Checked1 switch the upper and lower stock limit checks; both default to
            // 0.
            dbhelper.AddParameter("@cUp", param.GetValue<int>("Checked", 0));
            dbhelper.AddParameter("@cDown", param.GetValue<int>("Checked1", 0));
            dbhelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // ExecuteProcedureEx returns every result set of the procedure.
            return dbhelper.ExecuteProcedureEx("P_XIWA_WarningInfo_Stock");
        }

        /// <summary>
        /// 预警信息库存预警-分仓库存预警
        /// </summary>
        public static DataTable[] P_XIWA_WarningInfo_PartStock(DbHelper dbhelper, HashObject param)
        {
            // Adds the store filter from KTypeId ahead of the same parameters the basic stock
            // warning sends.
            dbhelper.AddParameter("@szKTypeId", param.GetValue<string>("KTypeId", ""));
            dbhelper.AddParameter("@szPTypeId", param.GetValue<string>("PTypeId", ""));
            dbhelper.AddParameter("@cUp", param.GetValue<int>("Checked", 0));
            dbhelper.AddParameter("@cDown", param.GetValue<int>("Checked1", 0));
            dbhelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbhelper.ExecuteProcedureEx("P_XIWA_WarningInfo_PartStock");
        }

        /// <summary>
        /// 预警信息之 物品有效期预警
        /// </summary>
        public static DataTable P_BS_WarningInfo_Expirationdate(DbHelper dbhelper, HashObject param)
        {
            // The query values are not read at all; only the logon date and operator reach the
            // procedure.
            dbhelper.AddParameter("@szDate", CurrentUser.GetCurrentLogOnDate());
            dbhelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbhelper.ExecuteProcedure("P_BS_WarningInfo_Expirationdate");
        }

        /// <summary>
        /// 预警信息之超信用额度(客户/供应商)
        /// </summary>
        public static DataTable[] P_XIWA_WarningInfo_CustomCredit(DbHelper dbhelper, HashObject param)
        {
            // The partner filter comes from CTypeId, as in the sale order warning.
            dbhelper.AddParameter("@szBTypeId", param.GetValue<string>("CTypeId", ""));
            // PrePrice1 and PrePrice2 are passed as the more-than and less-than bounds, both
            // defaulting to 0.
            dbhelper.AddParameter("@dMore", param.GetValue<double>("PrePrice1", 0));
            dbhelper.AddParameter("@dLess", param.GetValue<double>("PrePrice2", 0));
            dbhelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbhelper.ExecuteProcedureEx("P_XIWA_WarningInfo_CustomCredit");
        }

        /// <summary>
        ///预警信息之超期应收款
        /// </summary>
        public static DataTable[] P_XIWA_WarningInfo_AR(DbHelper dbhelper, HashObject param)
        {
            // cMode has no default, unlike the other parameters here.
            dbhelper.AddParameter("@cMode", param.GetValue<int>("cMode"));
            dbhelper.AddParameter("@szBTypeId", param.GetValue<string>("CTypeId", ""));
            dbhelper.AddParameter("@szETypeId", param.GetValue<string>("ETypeId", ""));
            // This warning reads BillNumber, not the BillNumber1 key used by the order warnings.
            dbhelper.AddParameter("@number", param.GetValue<string>("BillNumber", ""));
            // Percent is passed as a double rate and VchType as the bill type filter; both default
            // to 0 when absent.
            dbhelper.AddParameter("@nRate", param.GetValue<double>("Percent", 0));
            dbhelper.AddParameter("@nVchtype", param.GetValue<int>("VchType", 0));
            dbhelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate", ""));
            dbhelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate", ""));
            dbhelper.AddParameter("@szDate", CurrentUser.GetCurrentLogOnDate());
            dbhelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            // Tree type 5 may map to a custom procedure name; without a row the shared ARAP
            // procedure is used. Overdue payables below use tree type 6.
            string proName = GetWarningInfoProc(5);
            // A missing row and an empty ProcName both give an empty string, so either falls back.
            // Example: with no row for tree type 5, proName is "" and P_XIWA_WarningInfo_ARAP
            // runs. The parameters added above stay on dbhelper for whichever procedure runs.
            if (string.IsNullOrEmpty(proName))
                return dbhelper.ExecuteProcedureEx("P_XIWA_WarningInfo_ARAP");
            else
                return dbhelper.ExecuteProcedureEx(proName);
        }

        /// <summary>
        ///预警信息之超期应付款
        /// </summary>
        public static DataTable[] P_XIWA_WarningInfo_AP(DbHelper dbhelper, HashObject param)
        {
            // Matches the receivable warning except that the partner comes from STypeId and the
            // lookup uses tree type 6.
            dbhelper.AddParameter("@cMode", param.GetValue<int>("cMode"));
            dbhelper.AddParameter("@szBTypeId", param.GetValue<string>("STypeId", ""));
            dbhelper.AddParameter("@szETypeId", param.GetValue<string>("ETypeId", ""));
            dbhelper.AddParameter("@number", param.GetValue<string>("BillNumber", ""));
            dbhelper.AddParameter("@nRate", param.GetValue<double>("Percent", 0));
            dbhelper.AddParameter("@nVchtype", param.GetValue<int>("VchType", 0));
            dbhelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate", ""));
            dbhelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate", ""));
            dbhelper.AddParameter("@szDate", CurrentUser.GetCurrentLogOnDate());
            dbhelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            string proName = GetWarningInfoProc(6);
            if (string.IsNullOrEmpty(proName))
                return dbhelper.ExecuteProcedureEx("P_XIWA_WarningInfo_ARAP");
            else
                return dbhelper.ExecuteProcedureEx(proName);
        }

        #region 生产管理
        /// <summary>
        /// 预警信息之生产管理制造订单
        /// </summary>
        public static DataTable P_XIWA_WarningInfo_SC(DbHelper dbhelper, HashObject param)
        {
            dbhelper.AddParameter("@szPTypeId", param.GetValue<string>("PTypeId", ""));
            // WTypeId feeds @szWTypeId here; the other warnings have no such filter.
            dbhelper.AddParameter("@szWTypeId", param.GetValue<string>("WTypeId", ""));
            dbhelper.AddParameter("@szETypeId", param.GetValue<string>("ETypeId", ""));
            dbhelper.AddParameter("@number", param.GetValue<string>("BillNumber1", ""));
            // -1 is the default bill type when CMode is absent.
            dbhelper.AddParameter("@BillType", param.GetValue<int>("CMode", -1));
            // BillNumber2 is sent as the plan filter, and the Date key feeds @szOverDate below.
            dbhelper.AddParameter("@orderplan", param.GetValue<string>("BillNumber2", ""));
            dbhelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate", ""));
            dbhelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate", ""));
            dbhelper.AddParameter("@szOverDate", param.GetValue<string>("Date", ""));
            dbhelper.AddParameter("@szDate", CurrentUser.GetCurrentLogOnDate());
            dbhelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbhelper.ExecuteProcedure("P_XIWA_WarningInfo_SC");
        }

        /// <summary>
        ///预警信息生产管理制造订单委外
        /// </summary>
        public static DataTable P_XIWA_WarningInfo_WeiWai(DbHelper dbhelper, HashObject param)
        {
            dbhelper.AddParameter("@szPTypeId", param.GetValue<string>("PTypeId", ""));
            // The partner comes from WBtypeId, and the overdue date is read from OverDate rather
            // than the Date key the manufacturing order warning uses.
            dbhelper.AddParameter("@szBTypeId", param.GetValue<string>("WBtypeId", ""));
            dbhelper.AddParameter("@number", param.GetValue<string>("BillNumber1", ""));
            dbhelper.AddParameter("@number1", param.GetValue<string>("BillNumber2", ""));
            dbhelper.AddParameter("@szOverDate", param.GetValue<string>("OverDate", ""));
            dbhelper.AddParameter("@szDate", CurrentUser.GetCurrentLogOnDate());
            dbhelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            return dbhelper.ExecuteProcedure("P_XIWA_WarningInfo_WeiWai");
        }
        #endregion

        /// <summary>
        /// Maps a tree type to a procedure name from the T_Inf_EarlyWaring_TreeView table, or
        /// returns an empty string when that table has no row for it.
        /// </summary>
        public static string GetWarningInfoProc(int TreeIndex)
        {
            // Opens its own connection so the caller's pending parameters are left untouched.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TreeType", TreeIndex);
                // TreeIndex is sent as a parameter, not pasted into the SQL text.
                DataTable dt = dbHelper.ExecuteSQL("select ProcName from T_Inf_EarlyWaring_TreeView where TreeType = @TreeType");
                // Only the first row's ProcName is used. The query has no ORDER BY, so with
                // several rows for one tree type the chosen row is not fixed. A DBNull value
                // becomes an empty string through ToString, which the callers treat as no entry.
                if (dt.Rows.Count > 0)
                    return dt.Rows[0][0].ToString();
                else
                    return string.Empty;
            }
        }
    }
}
