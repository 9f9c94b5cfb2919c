/*
 * Supplies the customer three-column balance query with its book code "CSL". It throws when the
 * system has no account set up for customer accounting.
 */
using System;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport {
    public class CustomerThreeColBalanceQueryService : AssReportQueryParentService {
        public override void Initialize() {
            base.Initialize();
        }

        protected override string GetBookName() {
            return "CSL";
        }

        protected override void AlertNotHasAss() {
            throw new Exception("系统没有核算客户的会计科目。");
        }
    }
}
