/*
 * Drives the employee gathering detail report. It marks the total column for red display, builds
 * its query from the employee condition, and adds the employee's full name to the printed header.
 * When no form is supplied, the form is loaded from a gaml file.
 */
using CommonClient.Report;
using Galbenia.Windows.Controls;
using IndustryTradeServer.SaleManage.Report.Proxy;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.SaleManage.Report
{
    public class EmployeeGatheringDetailAction : DetailReportParentAction<EmployeeGatheringDetailForm, EmployeeGatheringDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // The inherited entries are cleared first, so total is the only column in needRedCol.
            needRedCol.Clear();
            needRedCol.Add("total");
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return queryCondition.EmployeeYJCondition();
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            MasterFieldData lField = new MasterFieldData();
            lField.name = "经 办 人";
            lField.dataField = lField.name;
            // The full name is looked up in local basic data using the ETypeId page parameter. The
            // same field is listed in MasterFields and stored in MasterData under its name, which
            // is why dataField equals name.
            lField.value = LocalBaseInfo.GetBasicLocalValueByString("employee", "efullname", PageParams.GetValue<string>("ETypeId"));
            e.MasterFields.Add(lField);
            e.MasterData.Add(lField.name, lField.value);
        }

        public EmployeeGatheringDetailAction(EmployeeGatheringDetailForm form)
            : base(form)
        {
        }

        public EmployeeGatheringDetailAction()
        {
        }

        protected override EmployeeGatheringDetailForm CreateForm()
        {
            return GamlReader.LoadForm<EmployeeGatheringDetailForm>("SaleManage/Report/EmployeeGatheringDetail.gaml");
        }
    }
}
