/*
 * Runs three report queries, each against a stored procedure of the same name. Each method copies
 * values from the caller's hash object into parameters on the passed DbHelper, adds the current
 * user's id as @OperatorID, and then calls ExecuteProcedureEx, returning its tables. The
 * parameters build up on the shared helper, so every AddParameter call must come before the
 * execute call to reach that procedure. Request keys do not always match parameter names; for
 * example, BillNumber feeds @szQMCheckNumber.
 */
using Galbenia.Web.Script;
using System.Data;

namespace ServerCommonLibrary.Proc
{
    public partial class OperationReportProc
    {
        /// <summary>
        /// 发票分类统计
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_InviocePtype(DbHelper dbHelper, IHashObject param)
        {
            // Starts at 0, so an LMode of "0", or any value that matches no case below, including
            // null, passes 0 to the procedure.
            int szVchtype = 0;
            // Maps the mode string to the numeric code passed as @szVchtype; for example, LMode
            // "2" sets szVchtype to 6.
            switch (param.GetValue<string>("LMode"))
            {
                case "0":
                    szVchtype = 0;
                    break;
                case "1":
                    szVchtype = 34;
                    break;
                case "2":
                    szVchtype = 6;
                    break;
                case "3":
                    szVchtype = 11;
                    break;
                case "4":
                    szVchtype = 45;
                    break;
                case "5":
                    szVchtype = 37;
                    break;
                case "6":
                    szVchtype = 26;
                    break;
            }
            dbHelper.AddParameter("@szBTypeID", param.GetValue<string>("BTypeId"));
            dbHelper.AddParameter("@szVchtype", szVchtype);
            // The invoice number filter is read from the Comment key.
            dbHelper.AddParameter("@szInvoiceNumber", param.GetValue<string>("Comment"));
            dbHelper.AddParameter("@szETypeID", param.GetValue<string>("ETypeId"));
            dbHelper.AddParameter("@szBeginDate", param.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@szEndDate", param.GetValue<string>("EndDate"));
            dbHelper.AddParameter("@OperatorID", Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_InviocePtype");
        }

        /// <summary>
        /// 仓位总分类帐明细表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_XIWA_PositionGeneralLedger(DbHelper dbHelper, IHashObject queryParams)
        {
            // Each read here supplies an empty-string default for a missing key, so every filter
            // parameter gets a value.
            dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("BeginDate", ""));
            dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("EndDate", ""));
            dbHelper.AddParameter("@KtypeID", queryParams.GetValue<string>("KTypeId", ""));
            dbHelper.AddParameter("@Position", queryParams.GetValue<string>("PositionId", ""));
            dbHelper.AddParameter("@PtypeID", queryParams.GetValue<string>("PTypeId", ""));
            dbHelper.AddParameter("@BlockNo", queryParams.GetValue<string>("BlockNo", ""));
            // CMode is read as an int with a default of 1 and passed to the procedure as @ShowAll.
            dbHelper.AddParameter("@ShowAll", queryParams.GetValue<int>("CMode", 1));
            dbHelper.AddParameter("@OperatorID", Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_XIWA_PositionGeneralLedger");
        }

        /// <summary>
        /// 驳回单审核查询  P_JXC_RejectNoticeQuery
        /// @szBeginDate nchar(10)=null,--起始日期
        /// @szEndDate nchar(10)=null,--截至日期
        /// @szBtypeID nvarchar(Max)=null,--往来单位
        /// @szEtypeID nvarchar(Max)=null,--业务员
        /// @szQMCheckNumber nvarchar(225)=null,--编号
        /// @szRejectNumber nvarchar(225)=null--驳回单号
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable[] P_JXC_RejectNoticeQuery(DbHelper dbHelper, IHashObject queryParams)
        {
            // As in the position query, each filter is read with an empty-string default.
            dbHelper.AddParameter("@szBeginDate", queryParams.GetValue<string>("BeginDate", ""));
            dbHelper.AddParameter("@szEndDate", queryParams.GetValue<string>("EndDate", ""));
            // The counterparty parameter @szBtypeID is read from STypeId here, while the invoice
            // query reads it from BTypeId.
            dbHelper.AddParameter("@szBtypeID", queryParams.GetValue<string>("STypeId", ""));
            dbHelper.AddParameter("@szEtypeID", queryParams.GetValue<string>("ETypeId", ""));
            dbHelper.AddParameter("@szQMCheckNumber", queryParams.GetValue<string>("BillNumber", ""));
            // The reject number is read from the Comment key, the same key the invoice query uses
            // for its invoice number.
            dbHelper.AddParameter("@szRejectNumber", queryParams.GetValue<string>("Comment", ""));
            dbHelper.AddParameter("@OperatorID", Common.CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedureEx("P_JXC_RejectNoticeQuery");
        }
    }
}
