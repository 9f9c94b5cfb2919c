/*
 * Gives the QualityTestTran window typed references to its hidden query parameter field, print
 * controls, toolbar buttons, condition label, grid operation bar and grid, each looked up by name
 * through GetControl. InitializeAction here only fills fields: it attaches no event handlers and
 * never reads Action, so no cast of Action can fail in this method.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using IndustryTradeClient.BuyManage.Bills;

using Newtonsoft.Json;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Windows.Browser;

namespace IndustryTradeClient.BuyManage.Bills
{
    #region 界面事件

    /// <summary>
    /// QualityTestTran.xaml 的交互逻辑
    /// </summary>
    public class QualityTestTranForm : Form
    {
        #region stroyboard 自动生成的变量

        /// <summary>
        /// Each field is null until InitializeAction assigns it, so code reading these earlier sees
        /// null.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnFresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnBillBuy;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnBillInStock;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRejectNotice;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Label lblCondition;
        /// <summary>
        /// GridOperation and grid use the short type names brought in by the using directive for
        /// the controls namespace. They are the same types the lookups spell out in full.
        /// </summary>
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        /// <summary>
        /// Marks the method as non-user code, so a debugger with Just My Code enabled steps over
        /// it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // Only field assignments follow; filling these references is the whole result of this
            // method.
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnFresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnFresh");
            this.btnCallBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCallBill");
            this.btnBillBuy = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnBillBuy");
            this.btnBillInStock = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnBillInStock");
            this.btnRejectNotice = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRejectNotice");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
        }
        #endregion 自动生成的变量
    }

    #endregion 界面事件


}
