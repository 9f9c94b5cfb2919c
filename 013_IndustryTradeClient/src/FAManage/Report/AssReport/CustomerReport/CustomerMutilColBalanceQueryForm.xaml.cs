using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// 客户科目余额表查询条件界面
    /// </summary>
    public partial class CustomerMutilColBalanceQueryForm : Form
    {
    }
}
