/*
 * Sets up the vendor variant of the Mtype account query. Initialize sets the module and mode, then
 * loads the account list from the service. It reports an error when the service returns -1, then
 * hands over to the base class. The form is loaded from a GAML file.
 */
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    public   class MtypeVendorAccountQueryAction :
            MtypeAccountQueryParentAction<MtypeVendorAccountQueryForm, IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy.MtypeVendorAccountQueryServiceProxy>
    {
        public override void Initialize()
        {
            this.ModuleName = "MS";
            this.MtypeMode = MtypeBaiscType.BasicVendor;
            // The returned map holds the rows under "dataTable" and a status under "returnValue".
            // listAccount is assigned before that status is checked.
            var mtypeReturn = Service.GetMtypeAssAtypeAccountData("MSA", "00000");
            listAccount = mtypeReturn["dataTable"] as System.Collections.IList;
            var count = mtypeReturn.GetValue<int>("returnValue");
            UIUtils.CheckError(count == -1, "没有同时核算项目和供应商的科目，不能使用项目供应商总账。");
            // Called only after the fields above are set, so they are in place when base
            // initialization runs.
            base.Initialize();
        }

        public MtypeVendorAccountQueryAction(MtypeVendorAccountQueryForm form)
            : base(form)
        {
        }

        public MtypeVendorAccountQueryAction()
        {
        }

        protected override MtypeVendorAccountQueryForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeVendorAccountQueryForm>("FAManage/Report/AssReport/MtypeReport/MtypeVendorAccountQuery.gaml");
        }
    }
}
