using Carpa.Collections;
using Galbenia.Windows.Controls;

namespace CommonClient.Report.Template
{
    /// <summary>
    /// 查询条件对话框调用处理
    /// </summary>
    public delegate void SelectedEventHandler(IHashObjectList records);
}
