using CommonServer.Report;

namespace IndustryTradeServer.WAManage.Report
{
    /// <summary>
    /// 员工各月工资构成分析, opened from the menu or, with IsDepartment, from a department row of
    /// GZDepartmentMonthPayStructService. The procedure of its grid is named nowhere in the
    /// first commit: GetGridData is the base report's, whose query says so.
    /// </summary>
    public class GZEmployeMonthPayStructService : DetailReportParentService
    {
        public override void Initialize()
        {
            Context["IsDepartment"] = PageParams.GetValue<bool>("IsDepartment");
            this.UseDoublePage = false;

            base.Initialize();
        }
    }
}
