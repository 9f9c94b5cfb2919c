using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// 科目汇总条件
    /// </summary>
    public partial class SubjectGatherCondForm : Form
    {
    }
}
