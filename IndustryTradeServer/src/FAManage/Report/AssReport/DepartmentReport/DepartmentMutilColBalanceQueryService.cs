/*
 * Query page for the department multi-column ledger by account. The service adds a second tree of
 * child account columns to the context. It names its book "DDL" and raises an error when no
 * account carries department accounting.
 */
using System;
using System.Transactions;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;


namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport
{
    /// <summary>
    /// 科目部门多栏账服务
    /// </summary>
    public class DepartmentMutilColBalanceQueryService : AssReportQueryParentService
    {
        /// <summary>
        /// 初始化服务
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Adds a second tree source after the base has set its own context.
            Context["treedatasource2"] = GetSonColAtype();
        }

        protected override string GetBookName()
        {
            // Book code that this subclass supplies to the parent query service.
            return "DDL";
        }

        protected override void AlertNotHasAss()
        {
            // Throws rather than returns, so the message (no department-accounted accounts exist)
            // reaches the caller as an error.
            throw new Exception("系统没有核算部门的会计科目。");
        }
    }
}
