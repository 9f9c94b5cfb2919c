/*
 * Wires a history quote query screen: mainGrid is kept in a field. The check box is looked up
 * under its generated name and held only in a local, and its Change event is routed to the
 * action's DoChange.
 */
namespace IndustryTradeClient.SaleManage.BusinessManage
{
    using System.Diagnostics;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;


    /// 历史报价查询
    public class HistoryQuoteQueryForm : Form
    {

        internal CMXWGrid mainGrid;
        ///   控件初始化方法
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            CheckBox chkBillNo = this.GetControl<Galbenia.Windows.Controls.CheckBox>("__checkBox1");
            this.mainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("mainGrid");
            HistoryQuoteQueryAction action = ((HistoryQuoteQueryAction)(this.Action));
            chkBillNo.Change += new System.EventHandler(action.DoChange);
        }
    }
}
