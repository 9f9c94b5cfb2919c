/*
 * Binds a finance-voucher retrieval screen to its GetFinanceVoucherAction. InitializeAction looks
 * up each toolbar button, the selected drop-down, the condition label and two grids by name and
 * stores them in fields. It then casts the form's Action and routes the button clicks, the
 * drop-down's Change event, and ndxGrid's selection and double-click events to that action's
 * handlers. All behavior sits in the action; the form holds only the control references and this
 * wiring.
 */
namespace IndustryTradeClient.FAManage.BusinessManage
{
    using System.Diagnostics;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;


    /// 获取财务凭证
    public class GetFinanceVoucherForm : Form
    {

        internal CMToolButton btnPitch;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal DropDownEdit selected;
        internal Label lblCondition;
        internal XWGrid ndxGrid;
        internal CMXWGrid detailGrid;
        ///   控件初始化方法
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // Every field is filled before any handler is attached, because the subscriptions
            // below dereference these fields.
            this.btnPitch = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPitch");
            this.btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.selected = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("selected");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.ndxGrid = this.GetControl<Galbenia.Windows.Controls.XWGrid>("ndxGrid");
            this.detailGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("detailGrid");
            // The cast throws InvalidCastException if the Action attached to this form is any
            // other type, so this form and GetFinanceVoucherAction must be used together.
            GetFinanceVoucherAction action = ((GetFinanceVoucherAction)(this.Action));
            this.btnPitch.Click += new System.EventHandler(action.DoBtnSeleceClassClick);
            this.btnQuery.Click += new System.EventHandler(action.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(action.DoBthRefresh);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            this.selected.Change += new System.EventHandler(action.select_Change);
            // Selection changes and row double-clicks on ndxGrid go to two separate action
            // methods; detailGrid gets no handler here.
            this.ndxGrid.SelectionChanged += new System.EventHandler(action.DoSelectChange);
            this.ndxGrid.RowDoubleClick += new System.EventHandler(action.DoRowDoubleClick);
        }
    }
}
