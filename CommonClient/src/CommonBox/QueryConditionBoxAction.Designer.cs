#pragma warning disable 108
namespace CommonClient.CommonBox {
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// QueryConditionBoxAction
    /// </summary>
    public partial class QueryConditionBoxAction : Galbenia.Windows.Controls.PageAction<QueryConditionBoxForm, CommonServer.CommonBox.Proxy.QueryConditionBoxServiceProxy> {
        
        /// <summary>
        /// 创建页面
        /// </summary>
        protected override QueryConditionBoxForm CreateForm() {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<QueryConditionBoxForm>("CommonBox/QueryConditionBox.gaml");
        }
    }
}
#pragma warning restore 108
