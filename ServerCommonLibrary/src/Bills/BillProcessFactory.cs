/*
 * Routes one bill operation to a handler chosen by bill type, and wraps it in a database
 * transaction together with stored procedures that are registered per type in plug-in tables. The
 * constructor first passes the bill's XML payload through the formatting procedures registered for
 * its type. It then reduces the type code, picks a handler from the Process namespaces and, when
 * system setting 201 is on, clears the serial-number detail of most types. Process may run the
 * handler's check first, then opens a transaction and runs the before-procedures, the handler
 * method chosen by the mode and the Draft flag, and the after-procedures. It commits only when the
 * final code is zero or more. The formatting step, every hook and every handler share one
 * DbHelper, so all work inside Process runs on the transaction that the helper begins.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills
{
    /// <summary>
    /// 单据处理工厂类，主要完成单据的处理工作
    /// </summary>
    public class BillProcessFactory
    {
        /// <summary>
        /// Shared by the formatting step, every plug-in query and procedure call, and the handler
        /// built in InitParams. Because they all use the same helper, the work they do inside
        /// Process falls under the transaction begun there.
        /// </summary>
        private DbHelper dbHelper;
        /// <summary>
        /// Fixed at construction. Process switches on it to choose the handler method and the
        /// plug-in tables. Among the handlers, only the one for type 161 is given it directly.
        /// </summary>
        private TBillProcessMode FBillProcessMode;
        /// <summary>
        /// Holds the bill after the formatting procedures and the serial-number clearing have run.
        /// Handlers are built with it, and Process and the hooks read VchType, VchCode, Draft,
        /// OperatorId, LogonDate, CheckBill and retDataTable from it. Process also overwrites
        /// OperatorId after the handler has been built.
        /// </summary>
        private TBillProcessParam FBillProcessParams;
        /// <summary>
        /// Chosen once in InitParams. Every bill step that Process performs, from CheckBill to
        /// ReSettle, is delegated to this object.
        /// </summary>
        private Process.BillBaseProcess FBillProcess;

        /// <summary>
        /// 构造函数，根据参数加载实例
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="billProcessMode"></param>
        /// <param name="ABillProcessParams">参数序列化为JSON</param>
        public BillProcessFactory(DbHelper dbHelper,TBillProcessMode billProcessMode, TBillProcessParam ABillProcessParams)
        {
            // The helper must be stored before FormatBillParams runs, because that method issues
            // its queries through this field and not through the constructor argument.
            this.dbHelper = dbHelper;
            this.FBillProcessMode = billProcessMode;

            //格式化参数
            FBillProcessParams = FormatBillParams(ABillProcessParams);

            // InitParams must follow formatting, so that the handler is built with the rewritten
            // XML and the serial-number clearing acts on the final value. The type used to pick
            // the handler is still the one the caller passed, because VchType goes to the
            // formatting procedures only as an input and is never read back.
            InitParams();
        }

        /// <summary>
        /// 根据参数加载实例
        /// </summary>
        private void InitParams()
        {
            //若库存修正启用，则串码明细为空字符串，则库存将按正常的来计算，串码也被忽略
            int vchType = FBillProcessParams.VchType;
            //===通用审核单据处理===
            if (vchType > 10000) vchType = vchType / 10000;

            //===跨单据处理===
            switch (vchType)
            {
                // These four types keep their serial-number detail even when setting 201 is on.
                case 46:
                case 47:
                case 48://委配(转)入仓单/出仓单/调拨单
                // This label is compared with the reduced code. A code of 2020000 is divided down
                // to 202 and also keeps its serial-number detail.
                case 202://初始化委配(转)库存余额
                    break;
                default://其它单据清空串码明细记录
                    // When system setting 201 is on, every bill type except the consigned-stock
                    // ones loses its serial-number detail, so stock is computed without serial
                    // numbers. This runs after FormatBillParams, so a value set by a formatting
                    // procedure is also cleared here.
                    if (GlobalStaticParams.CheckSysCon(201) == true) FBillProcessParams.SerialNoDetailXml = "";
                    break;
            }

            // The second switch reads the same reduced vchType, so an audit-flow code like 110000
            // picks the handler for 11. A vchType with no matching case leaves FBillProcess null,
            // and Process then fails on the first call into it.
            switch (vchType)
            {
                #region 应收单
                // Cases match the reduced code, so 40000 is divided to 4 and lands here. Exactly
                // 10000 is not reduced, because the test is strictly greater than. 10001 becomes 1
                // by integer division, and 1 has no case.
                case 4:
                    FBillProcess = new Process.CAManage.BillGatheringProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 采购退货单
                case 6:
                    FBillProcess = new Process.BuyManage.BillBuyBackProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 盘亏单
                case 9:
                    FBillProcess = new Process.StockManage.BillLoseProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 销售单
                case 11:
                    FBillProcess = new Process.SaleManage.BillSaleProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 盘盈单
                case 14:
                    FBillProcess = new Process.StockManage.BillGainProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 拆装单
                case 16:
                    FBillProcess = new Process.StockManage.BillBuildSplitProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 拆分分摊单
                case 19:
                    FBillProcess = new Process.StockManage.BillSplitExpenseAllotProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 调拨单
                case 21:
                    FBillProcess = new Process.StockManage.BillAllotProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 销售佣金预估单
                case 25:
                    FBillProcess = new Process.SaleManage.BillCommissionProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 销售佣金结算单
                case 26:
                    FBillProcess = new Process.SaleManage.BillCommissionSettleProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 销售佣金退货单
                case 30:
                    FBillProcess = new Process.SaleManage.BillCommissionBackProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 销售佣金改价单
                case 32:
                    FBillProcess = new Process.SaleManage.BillCommissionChangePriceProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 采购单
                case 34:
                    FBillProcess = new Process.BuyManage.BillBuyProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 现金支出单
                case 36:
                    FBillProcess = new Process.CAManage.BillOtherPayMentProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 请款单
                case 37:
                    FBillProcess = new Process.BuyManage.BillBuyFeeListProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 采购分摊单
                case 38:
                    FBillProcess = new Process.BuyManage.BillBuyExpenseAllotProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 销售退货单
                case 45:
                    FBillProcess = new Process.SaleManage.BillSaleBackProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 委配(转)入仓单
                // Types 46, 47 and 48 are also exempt from the serial-number clearing in the first
                // switch. Adding or removing a consigned type therefore means changing both
                // switches.
                case 46:
                    FBillProcess = new Process.StockManage.BillFactStockInLibProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 委配(转)出仓单
                case 47:
                    FBillProcess = new Process.StockManage.BillFactStockOutLibProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 委配(转)调拨单
                case 48:
                    FBillProcess = new Process.StockManage.BillFactStockAllotProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 销售佣金改价单
                case 50:
                    FBillProcess = new Process.SaleManage.BillCommissionPriceProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 付款单
                case 66:
                    FBillProcess = new Process.CAManage.BillPayMentProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 采购入库
                case 161:
                    // Only this handler receives the mode in addition to the helper and the
                    // parameters. Every other handler is built from the parameters alone.
                    FBillProcess = new Process.BuyManage.BillInstockProcess(dbHelper, FBillProcessParams,FBillProcessMode);
                    break;
                #endregion

                #region 初始化商品库存余额
                case 201:
                    FBillProcess = new Process.StockManage.BillIniGoodsStockProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 初始化委配（转）库存余额
                // Because the first switch lists 202, initial consigned stock keeps its
                // serial-number detail even when setting 201 is on, just like types 46 to 48.
                case 202:
                    FBillProcess = new Process.StockManage.BillIniFactStockProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 初始化销售合同执行情况表
                case 203:
                    FBillProcess = new Process.StockManage.BillIniCommissionProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 初始化往来
                case 204:
                    FBillProcess = new Process.CAManage.BillIniSettleProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 改价单
                // Case labels match by value, so their order in the switch has no effect. A new
                // bill type needs a label that is not already used, or the switch does not
                // compile.
                case 57:
                    FBillProcess = new Process.StockManage.BillChangePriceProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 资金调整单
                case 77:
                    FBillProcess = new Process.CAManage.BillMoneyChangeProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 销售发票
                case 81:
                    FBillProcess = new Process.SaleManage.BillSaleInvoiceProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 采购发票
                case 82:
                    FBillProcess = new Process.BuyManage.BillBuyInvoiceProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 往来销账
                case 83:
                    FBillProcess = new Process.CAManage.BillWlhxProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 入库单
                case 140:
                    FBillProcess = new Process.StockManage.BillInLibProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 出库单
                case 141:
                    FBillProcess = new Process.StockManage.BillOutLibProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 其他收入单
                case 93:
                    FBillProcess = new Process.CAManage.BillOtherGatheringProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 请购单
                case 142:
                    FBillProcess = new Process.BuyManage.BillBuyRequisitionProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 销售报价单
                case 143:
                    FBillProcess = new Process.SaleManage.BillSaleOfferProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 采购合同单
                case 150:
                    FBillProcess = new Process.BuyManage.BillBuyOrderProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 销售合同单
                case 151:
                    FBillProcess = new Process.SaleManage.BillSaleOrderProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 采购送货通知
                case 146:
                    FBillProcess = new Process.BuyManage.BillBuySendCheckProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 采购质量检验
                case 147:
                    FBillProcess = new Process.BuyManage.BillBuyQMCheckProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 费用报销
                case 145:
                    FBillProcess = new Process.CAManage.BillExpenseWipeOutProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion

                #region 借款单
                case 144:
                    FBillProcess = new Process.CAManage.BillLoanProcess(dbHelper, FBillProcessParams);
                    break;
                #endregion
            }
        }

        /// <summary>
        /// 本方法为默认处理方式，不同工厂可根据自己的需要重写本方法
        /// </summary>
        /// <returns></returns>
        public virtual DefaultRetData ExecutePlugInProcAfterSaveDraft(int AVchCode)
        {
            // Shared pattern for all plug-in hooks: every procedure registered for the full
            // VchType runs in turn, and the first negative return value stops the loop and is
            // returned with its @ErrMsg. When no procedure is registered, retCode stays 0 and the
            // error message stays empty, so a missing hook counts as success.
            DefaultRetData retData = new DefaultRetData();
            // Replaced by the out argument of each procedure call; only the instance filled by the
            // call is read.
            IHashObject hashObj = new HashObject();
            //需要执行的存储过程
            string sProcName = "";
            // The query uses the unreduced VchType, so an audit-flow code like 110000 needs its
            // own rows in the plug-in table. The rows registered for 11 do not apply to it.
            string SQLText = "Select ProcName From T_Inf_PlugIn_BillSaveDraftProc Where VchType = @VchType";
            // The whole list of procedure names is read into memory before any procedure runs. A
            // procedure that edits the plug-in table therefore does not change which procedures
            // this loop runs.
            dbHelper.AddParameter("@VchType", FBillProcessParams.VchType);
            DataTable dt = dbHelper.ExecuteSQL(SQLText);
            // Procedures run in the order the query returns its rows. This query has no ORDER BY
            // either, so when order matters between two procedures of one type, nothing here fixes
            // it.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The procedure name comes from the table and is executed by that name. Whoever
                // can write to this table decides which procedure runs inside the bill
                // transaction.
                sProcName = dt.Rows[i]["procname"].ToString();
                // Each procedure receives the full, unreduced type together with the code Process
                // passes in. For draft saving, that code is the non-negative result returned by
                // SaveDraft.
                dbHelper.AddParameter("@nVchType", FBillProcessParams.VchType);
                dbHelper.AddParameter("@nVchCode", AVchCode);
                // An empty OperatorId or LogonDate falls back to the session value. A null one
                // does too, because of IsNullOrEmpty.
                dbHelper.AddParameter("@OperateId", string.IsNullOrEmpty(FBillProcessParams.OperatorId)?CurrentUser.GetCurrentUserId():FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@LogOnDate", string.IsNullOrEmpty(FBillProcessParams.LogonDate) ? CurrentUser.GetCurrentLogOnDate() : FBillProcessParams.LogonDate);
                // @ErrMsg is sent empty and read back after the call. A procedure that never sets
                // it gives back "", because that is the default in the GetValue call.
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                // The procedure's return value decides success. With two procedures returning 0
                // and then 5, retCode ends as 5 with the second one's message. Process treats that
                // as success, because it checks only for a negative code.
                retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out hashObj);
                retData.errMessage = hashObj.GetValue<string>("@ErrMsg", "");
                // Later procedures are skipped once one fails. Work done by the earlier ones stays
                // inside the open transaction until Process rolls it back.
                if (retData.retCode < 0) return retData;
            }
            // Reached when the table has no row for the type or when every procedure returned zero
            // or more. The code and message are then those of the last procedure that ran.
            return retData;
        }

        /// <summary>
        /// 本方法为默认处理方式，不同工厂可根据自己的需要重写本方法
        /// </summary>
        /// <returns></returns>
        public virtual DefaultRetData ExecutePlugInProcAfterSave(int AVchCode)
        {
            // Same loop as the draft hook; only the table read differs. Process calls this only in
            // Save mode and only after SaveBill or SaveAuditBill returned zero or more.
            DefaultRetData retData = new DefaultRetData();
            IHashObject hashObj = new HashObject();
            //需要执行的存储过程
            string sProcName = "";
            // Draft saving reads T_Inf_PlugIn_BillSaveDraftProc instead. A procedure that should
            // run on both a draft save and a normal save has to be registered in both tables.
            string SQLText = "Select ProcName From T_Inf_PlugIn_BillSaveProc Where VchType = @VchType";
            dbHelper.AddParameter("@VchType", FBillProcessParams.VchType);
            DataTable dt = dbHelper.ExecuteSQL(SQLText);
            // Every procedure in every hook is called with the same five parameter names:
            // @nVchType, @nVchCode, @OperateId, @LogOnDate and @ErrMsg, and only @ErrMsg is read
            // back.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sProcName = dt.Rows[i]["procname"].ToString();
                dbHelper.AddParameter("@nVchType", FBillProcessParams.VchType);
                dbHelper.AddParameter("@nVchCode", AVchCode);
                dbHelper.AddParameter("@OperateId", string.IsNullOrEmpty(FBillProcessParams.OperatorId) ? CurrentUser.GetCurrentUserId() : FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@LogOnDate", string.IsNullOrEmpty(FBillProcessParams.LogonDate) ? CurrentUser.GetCurrentLogOnDate() : FBillProcessParams.LogonDate);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out hashObj);
                retData.errMessage = hashObj.GetValue<string>("@ErrMsg", "");
                // Returning here leaves retData holding the failing procedure's code and message.
                // Process copies these two values onto the handler's result.
                if (retData.retCode < 0) return retData;
            }
            return retData;
        }

        /// <summary>
        /// 本方法为默认处理方式，不同工厂可根据自己的需要重写本方法
        /// </summary>
        /// <returns></returns>
        public virtual DefaultRetData ExecutePlugInProcBeforeDelete(int AVchCode)
        {
            // Process calls this before the delete handler, passing the VchCode from the
            // parameters rather than a handler result. The procedures therefore run while the bill
            // is still in the state the delete starts from.
            DefaultRetData retData = new DefaultRetData();
            IHashObject hashObj = new HashObject();
            //需要执行的存储过程
            string sProcName = "";
            // Delete, modify, audit, unaudit and re-audit share one table per step. IsBefore = 1
            // marks a procedure that runs before the step and 0 one that runs after it, so a row
            // with any other IsBefore value is never run.
            string SQLText = "Select ProcName From T_Inf_PlugIn_BillDeleteProc Where VchType = @VchType and IsBefore = 1";
            dbHelper.AddParameter("@VchType", FBillProcessParams.VchType);
            DataTable dt = dbHelper.ExecuteSQL(SQLText);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sProcName = dt.Rows[i]["procname"].ToString();
                dbHelper.AddParameter("@nVchType", FBillProcessParams.VchType);
                // Here AVchCode is the caller's FBillProcessParams.VchCode, passed in unchanged.
                dbHelper.AddParameter("@nVchCode", AVchCode);
                dbHelper.AddParameter("@OperateId", string.IsNullOrEmpty(FBillProcessParams.OperatorId) ? CurrentUser.GetCurrentUserId() : FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@LogOnDate", string.IsNullOrEmpty(FBillProcessParams.LogonDate) ? CurrentUser.GetCurrentLogOnDate() : FBillProcessParams.LogonDate);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out hashObj);
                retData.errMessage = hashObj.GetValue<string>("@ErrMsg", "");
                // A negative return here keeps Process from calling Delete or DeleteAudit at all.
                // The transaction is then rolled back.
                if (retData.retCode < 0) return retData;
            }
            return retData;
        }

        /// <summary>
        /// 本方法为默认处理方式，不同工厂可根据自己的需要重写本方法
        /// </summary>
        /// <returns></returns>
        public virtual DefaultRetData ExecutePlugInProcAfterDelete(int AVchCode)
        {
            // Runs only after the delete handler returned zero or more.
            DefaultRetData retData = new DefaultRetData();
            IHashObject hashObj = new HashObject();
            //需要执行的存储过程
            string sProcName = "";
            // IsBefore = 0 selects the rows that run after the delete. Rows with IsBefore = 1 in
            // the same table have already been run by ExecutePlugInProcBeforeDelete.
            string SQLText = "Select ProcName From T_Inf_PlugIn_BillDeleteProc Where VchType = @VchType and IsBefore = 0";
            dbHelper.AddParameter("@VchType", FBillProcessParams.VchType);
            DataTable dt = dbHelper.ExecuteSQL(SQLText);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sProcName = dt.Rows[i]["procname"].ToString();
                dbHelper.AddParameter("@nVchType", FBillProcessParams.VchType);
                dbHelper.AddParameter("@nVchCode", AVchCode);
                dbHelper.AddParameter("@OperateId", string.IsNullOrEmpty(FBillProcessParams.OperatorId) ? CurrentUser.GetCurrentUserId() : FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@LogOnDate", string.IsNullOrEmpty(FBillProcessParams.LogonDate) ? CurrentUser.GetCurrentLogOnDate() : FBillProcessParams.LogonDate);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out hashObj);
                retData.errMessage = hashObj.GetValue<string>("@ErrMsg", "");
                if (retData.retCode < 0) return retData;
            }
            return retData;
        }

        /// <summary>
        /// 本方法为默认处理方式，不同工厂可根据自己的需要重写本方法
        /// </summary>
        /// <returns></returns>
        public virtual DefaultRetData ExecutePlugInProcBeforeModify(int AVchCode)
        {
            // Called in Update mode before Update or UpdateAudit, with the caller's VchCode.
            DefaultRetData retData = new DefaultRetData();
            IHashObject hashObj = new HashObject();
            //需要执行的存储过程
            string sProcName = "";
            // Modify procedures live in their own table, so an update never runs rows that are
            // registered for saving or draft saving.
            string SQLText = "Select ProcName From T_Inf_PlugIn_BillModifyProc Where VchType = @VchType and IsBefore = 1";
            dbHelper.AddParameter("@VchType", FBillProcessParams.VchType);
            DataTable dt = dbHelper.ExecuteSQL(SQLText);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sProcName = dt.Rows[i]["procname"].ToString();
                dbHelper.AddParameter("@nVchType", FBillProcessParams.VchType);
                dbHelper.AddParameter("@nVchCode", AVchCode);
                dbHelper.AddParameter("@OperateId", string.IsNullOrEmpty(FBillProcessParams.OperatorId) ? CurrentUser.GetCurrentUserId() : FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@LogOnDate", string.IsNullOrEmpty(FBillProcessParams.LogonDate) ? CurrentUser.GetCurrentLogOnDate() : FBillProcessParams.LogonDate);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out hashObj);
                retData.errMessage = hashObj.GetValue<string>("@ErrMsg", "");
                // A negative code here stops Process from calling the update handler.
                if (retData.retCode < 0) return retData;
            }
            return retData;
        }

        /// <summary>
        /// 本方法为默认处理方式，不同工厂可根据自己的需要重写本方法
        /// </summary>
        /// <returns></returns>
        public virtual DefaultRetData ExecutePlugInProcAfterModify(int AVchCode)
        {
            DefaultRetData retData = new DefaultRetData();
            IHashObject hashObj = new HashObject();
            //需要执行的存储过程
            string sProcName = "";
            // The AVchCode given here is the update handler's result, so it can differ from the
            // VchCode that ExecutePlugInProcBeforeModify received.
            string SQLText = "Select ProcName From T_Inf_PlugIn_BillModifyProc Where VchType = @VchType and IsBefore = 0";
            dbHelper.AddParameter("@VchType", FBillProcessParams.VchType);
            DataTable dt = dbHelper.ExecuteSQL(SQLText);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sProcName = dt.Rows[i]["procname"].ToString();
                dbHelper.AddParameter("@nVchType", FBillProcessParams.VchType);
                dbHelper.AddParameter("@nVchCode", AVchCode);
                dbHelper.AddParameter("@OperateId", string.IsNullOrEmpty(FBillProcessParams.OperatorId) ? CurrentUser.GetCurrentUserId() : FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@LogOnDate", string.IsNullOrEmpty(FBillProcessParams.LogonDate) ? CurrentUser.GetCurrentLogOnDate() : FBillProcessParams.LogonDate);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out hashObj);
                retData.errMessage = hashObj.GetValue<string>("@ErrMsg", "");
                if (retData.retCode < 0) return retData;
            }
            return retData;
        }

        /// <summary>
        /// 本方法为默认处理方式，不同工厂可根据自己的需要重写本方法
        /// </summary>
        /// <returns></returns>
        public virtual DefaultRetData ExecutePlugInProcBeforeAudit(int AVchCode)
        {
            // Only the Auditing mode calls this. SaveAndAudit reads neither audit table, so rows
            // registered here do not run for a single-step audit.
            DefaultRetData retData = new DefaultRetData();
            IHashObject hashObj = new HashObject();
            //需要执行的存储过程
            string sProcName = "";
            // IsBefore = 1 selects the rows that run before Auditing is called.
            string SQLText = "Select ProcName From T_Inf_PlugIn_BillAuditProc Where VchType = @VchType and IsBefore = 1";
            dbHelper.AddParameter("@VchType", FBillProcessParams.VchType);
            DataTable dt = dbHelper.ExecuteSQL(SQLText);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sProcName = dt.Rows[i]["procname"].ToString();
                dbHelper.AddParameter("@nVchType", FBillProcessParams.VchType);
                dbHelper.AddParameter("@nVchCode", AVchCode);
                dbHelper.AddParameter("@OperateId", string.IsNullOrEmpty(FBillProcessParams.OperatorId) ? CurrentUser.GetCurrentUserId() : FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@LogOnDate", string.IsNullOrEmpty(FBillProcessParams.LogonDate) ? CurrentUser.GetCurrentLogOnDate() : FBillProcessParams.LogonDate);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out hashObj);
                retData.errMessage = hashObj.GetValue<string>("@ErrMsg", "");
                // A negative code here stops Process before it calls Auditing.
                if (retData.retCode < 0) return retData;
            }
            return retData;
        }

        /// <summary>
        /// 本方法为默认处理方式，不同工厂可根据自己的需要重写本方法
        /// </summary>
        /// <returns></returns>
        public virtual DefaultRetData ExecutePlugInProcAfterAudit(int AVchCode)
        {
            DefaultRetData retData = new DefaultRetData();
            IHashObject hashObj = new HashObject();
            //需要执行的存储过程
            string sProcName = "";
            // These rows run only after Auditing returned zero or more, and they receive that
            // returned code as AVchCode.
            string SQLText = "Select ProcName From T_Inf_PlugIn_BillAuditProc Where VchType = @VchType and IsBefore = 0";
            dbHelper.AddParameter("@VchType", FBillProcessParams.VchType);
            DataTable dt = dbHelper.ExecuteSQL(SQLText);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sProcName = dt.Rows[i]["procname"].ToString();
                dbHelper.AddParameter("@nVchType", FBillProcessParams.VchType);
                dbHelper.AddParameter("@nVchCode", AVchCode);
                dbHelper.AddParameter("@OperateId", string.IsNullOrEmpty(FBillProcessParams.OperatorId) ? CurrentUser.GetCurrentUserId() : FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@LogOnDate", string.IsNullOrEmpty(FBillProcessParams.LogonDate) ? CurrentUser.GetCurrentLogOnDate() : FBillProcessParams.LogonDate);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out hashObj);
                retData.errMessage = hashObj.GetValue<string>("@ErrMsg", "");
                if (retData.retCode < 0) return retData;
            }
            return retData;
        }

        /// <summary>
        /// 本方法为默认处理方式，不同工厂可根据自己的需要重写本方法
        /// </summary>
        /// <returns></returns>
        public virtual DefaultRetData ExecutePlugInProcBeforeUnAudit(int AVchCode)
        {
            DefaultRetData retData = new DefaultRetData();
            IHashObject hashObj = new HashObject();
            //需要执行的存储过程
            string sProcName = "";
            // Unaudit and re-audit are registered in separate tables, so a procedure listed for
            // one operation does not run for the other.
            string SQLText = "Select ProcName From T_Inf_PlugIn_BillUnAuditProc Where VchType = @VchType and IsBefore = 1";
            dbHelper.AddParameter("@VchType", FBillProcessParams.VchType);
            DataTable dt = dbHelper.ExecuteSQL(SQLText);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sProcName = dt.Rows[i]["procname"].ToString();
                dbHelper.AddParameter("@nVchType", FBillProcessParams.VchType);
                dbHelper.AddParameter("@nVchCode", AVchCode);
                dbHelper.AddParameter("@OperateId", string.IsNullOrEmpty(FBillProcessParams.OperatorId) ? CurrentUser.GetCurrentUserId() : FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@LogOnDate", string.IsNullOrEmpty(FBillProcessParams.LogonDate) ? CurrentUser.GetCurrentLogOnDate() : FBillProcessParams.LogonDate);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out hashObj);
                retData.errMessage = hashObj.GetValue<string>("@ErrMsg", "");
                if (retData.retCode < 0) return retData;
            }
            return retData;
        }

        /// <summary>
        /// 本方法为默认处理方式，不同工厂可根据自己的需要重写本方法
        /// </summary>
        /// <returns></returns>
        public virtual DefaultRetData ExecutePlugInProcAfterUnAudit(int AVchCode)
        {
            DefaultRetData retData = new DefaultRetData();
            IHashObject hashObj = new HashObject();
            //需要执行的存储过程
            string sProcName = "";
            // IsBefore = 0 selects the rows that run after UnAuditing succeeded. They receive its
            // returned code.
            string SQLText = "Select ProcName From T_Inf_PlugIn_BillUnAuditProc Where VchType = @VchType and IsBefore = 0";
            dbHelper.AddParameter("@VchType", FBillProcessParams.VchType);
            DataTable dt = dbHelper.ExecuteSQL(SQLText);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sProcName = dt.Rows[i]["procname"].ToString();
                dbHelper.AddParameter("@nVchType", FBillProcessParams.VchType);
                dbHelper.AddParameter("@nVchCode", AVchCode);
                dbHelper.AddParameter("@OperateId", string.IsNullOrEmpty(FBillProcessParams.OperatorId) ? CurrentUser.GetCurrentUserId() : FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@LogOnDate", string.IsNullOrEmpty(FBillProcessParams.LogonDate) ? CurrentUser.GetCurrentLogOnDate() : FBillProcessParams.LogonDate);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out hashObj);
                retData.errMessage = hashObj.GetValue<string>("@ErrMsg", "");
                if (retData.retCode < 0) return retData;
            }
            return retData;
        }

        /// <summary>
        /// 本方法为默认处理方式，不同工厂可根据自己的需要重写本方法
        /// </summary>
        /// <returns></returns>
        public virtual DefaultRetData ExecutePlugInProcBeforeReAudit(int AVchCode)
        {
            DefaultRetData retData = new DefaultRetData();
            IHashObject hashObj = new HashObject();
            //需要执行的存储过程
            string sProcName = "";
            // Process calls this only in ReAuditing mode, with the caller's VchCode. A negative
            // code stops ReAuditing from running.
            string SQLText = "Select ProcName From T_Inf_PlugIn_BillReAuditProc Where VchType = @VchType and IsBefore = 1";
            dbHelper.AddParameter("@VchType", FBillProcessParams.VchType);
            DataTable dt = dbHelper.ExecuteSQL(SQLText);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sProcName = dt.Rows[i]["procname"].ToString();
                dbHelper.AddParameter("@nVchType", FBillProcessParams.VchType);
                dbHelper.AddParameter("@nVchCode", AVchCode);
                dbHelper.AddParameter("@OperateId", string.IsNullOrEmpty(FBillProcessParams.OperatorId) ? CurrentUser.GetCurrentUserId() : FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@LogOnDate", string.IsNullOrEmpty(FBillProcessParams.LogonDate) ? CurrentUser.GetCurrentLogOnDate() : FBillProcessParams.LogonDate);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out hashObj);
                retData.errMessage = hashObj.GetValue<string>("@ErrMsg", "");
                if (retData.retCode < 0) return retData;
            }
            return retData;
        }

        /// <summary>
        /// 本方法为默认处理方式，不同工厂可根据自己的需要重写本方法
        /// </summary>
        /// <returns></returns>
        public virtual DefaultRetData ExecutePlugInProcAfterReAudit(int AVchCode)
        {
            DefaultRetData retData = new DefaultRetData();
            IHashObject hashObj = new HashObject();
            //需要执行的存储过程
            string sProcName = "";
            // These rows run after ReAuditing returned zero or more, and they receive that
            // returned code as AVchCode.
            string SQLText = "Select ProcName From T_Inf_PlugIn_BillReAuditProc Where VchType = @VchType and IsBefore = 0";
            dbHelper.AddParameter("@VchType", FBillProcessParams.VchType);
            DataTable dt = dbHelper.ExecuteSQL(SQLText);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sProcName = dt.Rows[i]["procname"].ToString();
                dbHelper.AddParameter("@nVchType", FBillProcessParams.VchType);
                dbHelper.AddParameter("@nVchCode", AVchCode);
                dbHelper.AddParameter("@OperateId", string.IsNullOrEmpty(FBillProcessParams.OperatorId) ? CurrentUser.GetCurrentUserId() : FBillProcessParams.OperatorId);
                dbHelper.AddParameter("@LogOnDate", string.IsNullOrEmpty(FBillProcessParams.LogonDate) ? CurrentUser.GetCurrentLogOnDate() : FBillProcessParams.LogonDate);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                retData.retCode = dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out hashObj);
                retData.errMessage = hashObj.GetValue<string>("@ErrMsg", "");
                if (retData.retCode < 0) return retData;
            }
            // As in every hook, an empty table gives back the initial retData, and Process's check
            // for a negative code then lets the step stand.
            return retData;
        }

        /// <summary>
        /// 格式化单据参数
        /// </summary>
        /// <param name="ABillProcessParams"></param>
        /// <returns></returns>
        private TBillProcessParam FormatBillParams(TBillProcessParam ABillProcessParams)
        {
            // Replaced by the out argument of each call. Only the instance returned by the
            // procedure is read.
            IHashObject hashObj = new HashObject();

            //需要执行的存储过程
            string sProcName = "";

            // Any failure while formatting is passed on to the caller, so the bill does not go on
            // with parameters that an earlier procedure in the loop may have partly overwritten.
            try 
            {
                // This runs from the constructor, before Process begins its transaction. Work that
                // these procedures do in the database is therefore not part of the transaction
                // Process opens, and a rollback there does not undo it.
                string SQLText = "Select ProcName From T_Inf_PlugIn_FormatBillParams Where VchType = @VchType";
                // The lookup uses the unreduced VchType, so a code above 10000 needs its own
                // formatting rows. The rows registered for the reduced code do not run for it.
                dbHelper.AddParameter("@VchType", ABillProcessParams.VchType);
                DataTable dt = dbHelper.ExecuteSQL(SQLText);
                // With several formatting procedures registered for one type, each one receives
                // the output of the one before it. The row order returned by the query decides the
                // result, and the query sets no ORDER BY.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // A formatting procedure receives VchType plus the sixteen XML fields, but not
                    // VchCode, OperatorId or LogonDate.
                    sProcName = dt.Rows[i]["procname"].ToString();
                    // Parameters are added again on every pass, so the helper presumably clears
                    // its collection after each execution. Otherwise a second procedure would see
                    // duplicate names.
                    dbHelper.AddParameter("@VchType", ABillProcessParams.VchType);

                    dbHelper.AddInputOutputParameter("@TitleXml", ABillProcessParams.TitleXml);
                    dbHelper.AddInputOutputParameter("@DetailXml", ABillProcessParams.DetailXml);
                    dbHelper.AddInputOutputParameter("@JsXml", ABillProcessParams.JsXml);
                    dbHelper.AddInputOutputParameter("@ArCancelXml", ABillProcessParams.ArCancelXml);
                    dbHelper.AddInputOutputParameter("@ApCancelXml", ABillProcessParams.ApCancelXml);
                    dbHelper.AddInputOutputParameter("@FeeAllotXml", ABillProcessParams.FeeAllotXml);
                    dbHelper.AddInputOutputParameter("@ExpenseAllotXml", ABillProcessParams.ExpenseAllotXml);
                    dbHelper.AddInputOutputParameter("@ToQtyXml", ABillProcessParams.ToQtyXml);
                    dbHelper.AddInputOutputParameter("@ToQtyXml2", ABillProcessParams.ToQtyXml2);
                    dbHelper.AddInputOutputParameter("@OutQtyXml", ABillProcessParams.OutQtyXml);
                    dbHelper.AddInputOutputParameter("@CorrespondXml", ABillProcessParams.CorrespondXml);
                    dbHelper.AddInputOutputParameter("@StocksXml", ABillProcessParams.StocksXml);
                    dbHelper.AddInputOutputParameter("@CommissionXml", ABillProcessParams.CommissionXml);
                    dbHelper.AddInputOutputParameter("@ProduceStockXml", ABillProcessParams.ProduceStockXml);
                    dbHelper.AddInputOutputParameter("@ConsignStockXml", ABillProcessParams.ConsignStockXml);
                    // All sixteen XML fields are sent as input-output parameters. A formatting
                    // procedure must declare every one of them as OUTPUT, even when it changes
                    // only a few.
                    dbHelper.AddInputOutputParameter("@SerialNoDetailXml", ABillProcessParams.SerialNoDetailXml);

                    // The return code of a formatting procedure is ignored. Only the output
                    // parameters count, and each one replaces the matching field, so an output
                    // left null becomes null on the bill.
                    dbHelper.ExecuteOutputParameterProcedureAndReturnValue(sProcName, out hashObj);
                    // Unlike the hooks, these reads pass no default value. Each field ends with
                    // exactly what the last procedure returned for it.
                    ABillProcessParams.TitleXml = hashObj.GetValue<string>("@TitleXml");
                    ABillProcessParams.DetailXml = hashObj.GetValue<string>("@DetailXml");
                    ABillProcessParams.JsXml = hashObj.GetValue<string>("@JsXml");
                    ABillProcessParams.ArCancelXml = hashObj.GetValue<string>("@ArCancelXml");
                    ABillProcessParams.ApCancelXml = hashObj.GetValue<string>("@ApCancelXml");
                    ABillProcessParams.FeeAllotXml = hashObj.GetValue<string>("@FeeAllotXml");
                    ABillProcessParams.ExpenseAllotXml = hashObj.GetValue<string>("@ExpenseAllotXml");
                    ABillProcessParams.ToQtyXml = hashObj.GetValue<string>("@ToQtyXml");
                    ABillProcessParams.ToQtyXml2 = hashObj.GetValue<string>("@ToQtyXml2");
                    ABillProcessParams.OutQtyXml = hashObj.GetValue<string>("@OutQtyXml");
                    ABillProcessParams.CorrespondXml = hashObj.GetValue<string>("@CorrespondXml");
                    ABillProcessParams.StocksXml = hashObj.GetValue<string>("@StocksXml");
                    ABillProcessParams.CommissionXml = hashObj.GetValue<string>("@CommissionXml");
                    ABillProcessParams.ProduceStockXml = hashObj.GetValue<string>("@ProduceStockXml");
                    ABillProcessParams.ConsignStockXml = hashObj.GetValue<string>("@ConsignStockXml");
                    ABillProcessParams.SerialNoDetailXml = hashObj.GetValue<string>("@SerialNoDetailXml");
                }
            }
            catch { throw; }

            // Returns the parameter value with each procedure's outputs written into it. With no
            // row for the type, the loop never runs and the input comes back as it was.
            return ABillProcessParams;
        }

        /// <summary>
        /// 根据参数进行单据的处理;返回处理后的单据ID值,小于0的表示出错。
        /// </summary>
        public DefaultRetData Process()
        {
            // The operator always comes from the current session unless retDataTable is set. In
            // that case a caller-supplied OperatorId is kept, and the plug-in steps still fall
            // back to the session user when it is empty.
            if(!FBillProcessParams.retDataTable)
                FBillProcessParams.OperatorId = CurrentUser.GetCurrentUserId();

            // This one result object runs through the whole method. CheckBill's result replaces
            // it, the handler's result replaces it again, and a failing plug-in writes its code
            // and message into it.
            DefaultRetData retData = new DefaultRetData();
            // The check runs before the transaction starts, and only retCode -10 stops the
            // request. Any other result, negative or not, is overwritten by the mode's own result
            // below, except in a mode the switch does not handle.
            if (FBillProcessParams.CheckBill)
            {
                // The check sits outside the try block. An exception thrown here reaches the
                // caller unwrapped, and no transaction needs undoing, because none has begun yet.
                retData = FBillProcess.CheckBill(dbHelper);
                if (retData.retCode == -10) return retData;
            }

            // Everything from here to the commit runs in one transaction. The bill step and every
            // before and after procedure commit or roll back together, so a failing
            // after-procedure also undoes the bill change.
            dbHelper.BeginTransaction();
            // From here on, any exception is caught below. The open transaction is rolled back and
            // the exception's message is rethrown.
            try
            {
                // Carries only plug-in results. It never replaces retData; at most its code and
                // message are copied across.
                DefaultRetData processData = new DefaultRetData();
                // A mode missing from this switch leaves retData as it was set before the try
                // block, and the commit check below then decides on that value alone.
                switch (FBillProcessMode)
                {
                    case TBillProcessMode.Save: //单据保存
                        //判断是保存草稿启动还是直接保存
                        if (FBillProcessParams.Draft == 2)
                        {
                            // Draft equal to 2 selects SaveBill. Any other value, 0 and 1
                            // included, selects SaveAuditBill.
                            retData = FBillProcess.SaveBill();
                        }
                        else
                        {
                            retData = FBillProcess.SaveAuditBill();
                        }

                        //保存扩展信息
                        if (retData.retCode >= 0)
                        {
                            // The after-save procedures get the new bill code, which is the
                            // handler's non-negative retCode.
                            processData = ExecutePlugInProcAfterSave(retData.retCode);
                            if (processData.retCode < 0)
                            {
                                // A failing plug-in replaces only the code and message. Other
                                // fields the handler set on retData stay as they were.
                                retData.retCode = processData.retCode;
                                retData.errMessage = processData.errMessage;
                            }
                        }
                        break;
                    // Update runs in this order: the before-modify procedures with the caller's
                    // VchCode, then Update or UpdateAudit, then the after-modify procedures with
                    // the handler's code.
                    case TBillProcessMode.Update: //单据更新
                        //保存扩展前保存执行
                        processData = ExecutePlugInProcBeforeModify(FBillProcessParams.VchCode);
                        // If a before-procedure fails, the handler is never called. The negative
                        // code still leads to a rollback of anything the procedure wrote.
                        if (processData.retCode < 0)
                        {
                            // In this branch retData may still be the CheckBill result or the
                            // initial object. Only its code and message are overwritten before the
                            // rollback below.
                            retData.retCode = processData.retCode;
                            retData.errMessage = processData.errMessage;
                        }
                        else
                        {
                            //判断是保存草稿启动还是反草稿启动
                            if (FBillProcessParams.Draft == 2)
                            {
                                // As in Save mode, Draft equal to 2 picks the plain method and any
                                // other value picks the audit-flow one.
                                retData = FBillProcess.Update();
                            }
                            else
                            {
                                retData = FBillProcess.UpdateAudit();
                            }

                            //保存扩展信息
                            if (retData.retCode >= 0)
                            {
                                // The after-procedures receive the update handler's code, not
                                // FBillProcessParams.VchCode.
                                processData = ExecutePlugInProcAfterModify(retData.retCode);
                                if (processData.retCode < 0)
                                {
                                    retData.retCode = processData.retCode;
                                    retData.errMessage = processData.errMessage;
                                }
                            }
                        }
                        break;
                    // Delete follows the same three steps as Update, using the delete table and
                    // Delete or DeleteAudit.
                    case TBillProcessMode.Delete: //单据删除
                        //保存扩展前保存执行
                        processData = ExecutePlugInProcBeforeDelete(FBillProcessParams.VchCode);
                        if (processData.retCode < 0)
                        {
                            retData.retCode = processData.retCode;
                            retData.errMessage = processData.errMessage;
                        }
                        else
                        {
                            //判断是保存草稿启动还是反草稿启动
                            if (FBillProcessParams.Draft == 2)
                            {
                                // Draft equal to 2 selects Delete, and any other value selects
                                // DeleteAudit.
                                retData = FBillProcess.Delete();
                            }
                            else
                            {
                                retData = FBillProcess.DeleteAudit();
                            }

                            //保存扩展信息
                            if (retData.retCode >= 0)
                            {
                                // After deletion the procedures get the code the delete handler
                                // returns. That code may no longer point to a stored bill.
                                processData = ExecutePlugInProcAfterDelete(retData.retCode);
                                if (processData.retCode < 0)
                                {
                                    retData.retCode = processData.retCode;
                                    retData.errMessage = processData.errMessage;
                                }
                            }
                        }
                        break;
                    // Audit has no Draft branch: Auditing runs whatever the Draft value is.
                    case TBillProcessMode.Auditing: //单据审核
                        //保存扩展前保存执行
                        processData = ExecutePlugInProcBeforeAudit(FBillProcessParams.VchCode);
                        if (processData.retCode < 0)
                        {
                            retData.retCode = processData.retCode;
                            retData.errMessage = processData.errMessage;
                        }
                        else
                        {
                            //单据审核
                            retData = FBillProcess.Auditing();

                            //保存扩展信息
                            if (retData.retCode >= 0)
                            {
                                // The after-audit procedures receive Auditing's code and run
                                // inside the same transaction, so a negative code from one of them
                                // also undoes the audit.
                                processData = ExecutePlugInProcAfterAudit(retData.retCode);
                                if (processData.retCode < 0)
                                {
                                    retData.retCode = processData.retCode;
                                    retData.errMessage = processData.errMessage;
                                }
                            }
                        }
                        break;
                    // Single-step audit runs no before or after procedures.
                    case TBillProcessMode.SaveAndAudit: //单据单步审核
                        // SaveAndAudit ignores the Draft flag and every plug-in table, so its own
                        // result alone decides whether the transaction commits.
                        retData = FBillProcess.SaveAndAudit();
                        break;
                    // Unaudit follows the same three steps as Audit, using the unaudit table and
                    // UnAuditing.
                    case TBillProcessMode.UnAuditing: //单据反审核
                        //保存扩展前保存执行
                        processData = ExecutePlugInProcBeforeUnAudit(FBillProcessParams.VchCode);
                        if (processData.retCode < 0)
                        {
                            retData.retCode = processData.retCode;
                            retData.errMessage = processData.errMessage;
                        }
                        else
                        {
                            //反审核单据
                            retData = FBillProcess.UnAuditing();

                            //保存扩展信息
                            if (retData.retCode >= 0)
                            {
                                // The after-unaudit procedures receive UnAuditing's code; a
                                // negative code from one of them rolls back the unaudit as well.
                                processData = ExecutePlugInProcAfterUnAudit(retData.retCode);
                                if (processData.retCode < 0)
                                {
                                    retData.retCode = processData.retCode;
                                    retData.errMessage = processData.errMessage;
                                }
                            }
                        }
                        break;
                    // Re-audit follows the same three steps, using the re-audit table and
                    // ReAuditing.
                    case TBillProcessMode.ReAuditing: //单据反审核（退审）
                        //保存扩展前保存执行
                        processData = ExecutePlugInProcBeforeReAudit(FBillProcessParams.VchCode);
                        if (processData.retCode < 0)
                        {
                            retData.retCode = processData.retCode;
                            retData.errMessage = processData.errMessage;
                        }
                        else
                        {
                            //反审核单据
                            retData = FBillProcess.ReAuditing();

                            //保存扩展信息
                            if (retData.retCode >= 0)
                            {
                                // The after-re-audit procedures receive ReAuditing's code and can
                                // still undo it by returning a negative value.
                                processData = ExecutePlugInProcAfterReAudit(retData.retCode);
                                if (processData.retCode < 0)
                                {
                                    retData.retCode = processData.retCode;
                                    retData.errMessage = processData.errMessage;
                                }
                            }
                        }
                        break;
                    case TBillProcessMode.Draft: //保存草稿
                        // Draft mode ignores FBillProcessParams.Draft and always calls SaveDraft.
                        // No before-procedure is read for drafts.
                        retData = FBillProcess.SaveDraft();

                        //保存扩展信息
                        if (retData.retCode >= 0)
                        {
                            // The after-draft procedures receive the code that SaveDraft returned,
                            // which Process treats as the draft's bill code.
                            processData = ExecutePlugInProcAfterSaveDraft(retData.retCode);
                            if (processData.retCode < 0)
                            {
                                retData.retCode = processData.retCode;
                                retData.errMessage = processData.errMessage;
                            }
                        }
                        break;
                    // Bill conversion and re-settlement run no plug-in procedures.
                    case TBillProcessMode.TurnBill: //单据转换
                        // TurnBill's result alone decides whether the transaction commits or rolls
                        // back.
                        retData = FBillProcess.TurnBill();
                        break;
                    case TBillProcessMode.ReSettle: //重新结算
                        // ReSettle's result alone decides whether the transaction commits or rolls
                        // back, as with TurnBill.
                        retData = FBillProcess.ReSettle();
                        break;
                }
                // A negative retCode from the handler or from a plug-in always rolls back. Zero
                // counts as success and commits.
                if (retData.retCode >= 0)
                {
                    // This is the only commit. The early return for a CheckBill code of -10
                    // happened before BeginTransaction, so that path leaves no transaction open.
                    dbHelper.CommitTransaction();
                }
                else
                {
                    // The transaction state is checked first because a handler or procedure may
                    // already have ended the transaction itself.
                    if (dbHelper.HasBegunTransaction)
                        dbHelper.RollbackTransaction();
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown by a handler, a plug-in query, a procedure or the commit
                // itself land here, and the open transaction is rolled back before the exception
                // is rethrown.
                if (dbHelper.HasBegunTransaction)
                {
                    dbHelper.RollbackTransaction();
                }
                // Only the message of the original exception survives. Its type and stack are not
                // kept, so callers see a plain Exception.
                throw new Exception(string.Format("单据处理出现错误，错误信息：{0}", ex.Message));
            }
            // Returns the handler's result, or the plug-in code and message that replaced it. A
            // negative code means nothing was committed by this call.
            return retData;
        }
    }
}
