using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AssReport.DepartmentReport
{
    /// <summary>
    /// 部门科目余额表查询条件界面
    /// </summary>
    public partial class DepartmentAtypeBalanceQueryForm : Form
    {
    }
}
