/*
 * Sets up the query screen that is loaded from its GAML layout. Initialize fixes the module code
 * and the basic-customer mode, asks the service for the list of accounts and checks the returned
 * code, then hands over to the base initialization.
 */
using System.Collections;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public class MtypeCustomerAccountQueryAction : MtypeAccountQueryParentAction<MtypeCustomerAccountQueryForm, MtypeCustomerAccountQueryServiceProxy>
    {
        public MtypeCustomerAccountQueryAction(MtypeCustomerAccountQueryForm form)
            : base(form)
        {
        }

        public MtypeCustomerAccountQueryAction()
        {
        }

        protected override MtypeCustomerAccountQueryForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeCustomerAccountQueryForm>("FAManage/Report/AssReport/MtypeReport/MtypeCustomerAccountQuery.gaml");
        }

        public override void Initialize()
        {
            ModuleName = "MC";
            MtypeMode = MtypeBaiscType.BasicCustomer;
            var result = this.Service.GetMtypeAssAtypeAccountData("MCA", "00000");
            listAccount = result["dataTable"] as IList;
            var returnValue = result.GetValue<int>("returnValue");
            // A return value of -1 means there is no account that tracks both project and
            // customer, so the project customer ledger cannot be used.
            UIUtils.CheckError(returnValue == -1, "没有同时核算项目和客户的科目，不能使用项目客户总账。");
            // Runs last, after ModuleName, MtypeMode and listAccount have been set.
            base.Initialize();
        }
    }
}
