/*
 * Detail report of the monthly pay structure for each employee. When the server context flag
 * IsDepartment is true, it switches to a department title and hides the query-condition button.
 * Those changes are made before base.Initialize, so the base setup runs on a form that is already
 * configured. The query condition comes from the shared builder, and printing adds the fiscal year
 * as an extra master field.
 */
namespace IndustryTradeClient.WAManage.Report
{
    using Galbenia.Windows.Common;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using CommonClient.Common;
    using CommonClient.Report;
    using ClientCommonLibrary.Common;
    using IndustryTradeServer.WAManage.Report.Proxy;

    public class GZEmployeMonthPayStructAction : DetailReportParentAction<GZEmployeMonthPayStructForm, GZEmployeMonthPayStructServiceProxy>
    {
        public override void Initialize()
        {
            // Convert.ToBoolean returns false for null, so a missing flag keeps the employee view.
            if (System.Convert.ToBoolean(ServerContext["IsDepartment"]))
            {
                Form.Title = Form.lblTitle.Text = "部门各月工资构成分析－明细账";
                Form.btnQueryCond.IsVisible = false;
            }
            base.Initialize();
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.EmployeePayStructReportQueryCondition();
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);

            MasterFieldData mfd = new MasterFieldData();
            mfd.name = "会计年度1";
            mfd.dataField = mfd.name;
            // For example, a SelectIndex2 of 2024 prints as "2024" under the same field name that
            // the department pay-item report uses.
            mfd.value = queryParams.GetValue<int>("SelectIndex2").ToString();
            e.MasterFields.Add(mfd);
            e.MasterData.Add(mfd.name, mfd.value);
        }

        public GZEmployeMonthPayStructAction(GZEmployeMonthPayStructForm form)
            : base(form)
        {
        }

        public GZEmployeMonthPayStructAction()
        {
        }

        protected override GZEmployeMonthPayStructForm CreateForm()
        {
            return GamlReader.LoadForm<GZEmployeMonthPayStructForm>("WAManage/Report/GZEmployeMonthPayStruct.gaml");
        }
    }
}
