/*
 * Resolves the controls of a report screen from its markup into fields. InitializeAction fetches
 * each control by name with GetControl and stores it in the matching field, so other code can use
 * these fields as typed references. The fields hold null until that method assigns them. The order
 * of the lookups does not matter, because no lookup reads another field.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.FAManage.Report;

namespace IndustryTradeClient.CAManage.Report
{
    #region 界面事件
    /// <summary>
    /// BTypeComeAndGoDetail.xaml 的交互逻辑
    /// </summary>
    public class BTypeComeAndGoDetailForm : Form 
    {
        #region stroyboard 自动生成的变量

        /// <summary>
        /// queryParams and IsGM are hidden fields, so they carry values for the handlers without
        /// being shown.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        /// <summary>
        /// This code only fetches IsGM and reads no value from it or from queryParams.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField IsGM;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        /// <summary>
        /// btnQueryCond, btnRefresh and btnCallBill get no Click handler in this method, unlike
        /// btnOk or the refresh buttons on the other forms.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Label lblCondition;
        /// <summary>
        /// lblname is a second label next to lblCondition. This method only fetches both labels and
        /// sets no text on either.
        /// </summary>
        internal Label lblname;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        /// <summary>
        /// With Just My Code enabled, the attribute makes the debugger step over InitializeAction
        /// instead of into it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // Each lookup uses the control's markup name, and these strings must match the XAML
            // exactly.
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.IsGM = this.GetControl<Galbenia.Windows.Controls.HiddenField>("IsGM");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnCallBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCallBill");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.lblname = this.GetControl<Galbenia.Windows.Controls.Label>("lblname");
            // GridOperation and grid are fetched separately, and this method does not link the
            // tool strip to the grid.
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            // This method attaches no handlers and never reads this.Action. Buttons and grid
            // events get no behaviour from this code.
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
        }
        #endregion 自动生成的变量
    }
    #endregion 界面事件
}
