/*
 * Ties the summary list action to its form type and the summary list service proxy, and builds the
 * form for the page base class by loading the Selector/SummaryList.gaml layout through GamlReader.
 */
using System.Windows;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

namespace CommonClient.Selector
{
    /// <summary>
    /// 摘要字典动作
    /// </summary>
    public partial class SummaryListAction : PageAction<SummaryListForm, CommonServer.Selector.Proxy.SummaryListServiceProxy>
    {
        /// <summary>
        /// 创建窗体实例，此方法由 Gaml框架 自动生成的代码。
        /// </summary>
        /// <returns>返回窗体类实例。</returns>
        protected override SummaryListForm CreateForm()
        {
            return GamlReader.LoadForm<SummaryListForm>(@"Selector/SummaryList.gaml");
        }
    }
}
