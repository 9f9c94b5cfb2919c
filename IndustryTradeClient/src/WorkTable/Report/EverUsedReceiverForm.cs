/*
 * Binds this report form to its action. InitializeAction fetches two hidden fields, five toolbar
 * buttons, the condition label and the grid into fields, then casts the form's Action to
 * EverUsedReceiverAction. It then subscribes each button's Click and two grid events to the
 * action's handlers.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.XiWa;

namespace IndustryTradeClient.WorkTable.Report
{
    /// <summary>
    /// 常用业务员Form
    /// </summary>
    public class EverUsedReceiverForm : Form
    {
        /// <summary>
        /// hf is looked up together with the other controls, but no handler is attached to it.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField hf;
        /// <summary>
        /// queryParams, like hf, is fetched but gets no event handler in InitializeAction.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSendMsg;
        /// <summary>
        /// btnBack's Click goes to DoCloseClick, the action's close handler.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnBack;
        /// <summary>
        /// lblCondition is looked up but not subscribed to; it is a plain Label.
        /// </summary>
        internal Galbenia.Windows.Controls.Label lblCondition;
        /// <summary>
        /// The grid is subscribed through two casts: to DataGrid for BeforeDataBind, and to XWGrid
        /// for ConfigResetted, which uses the generic EventHandler of EventArgs.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// Every lookup uses the control's markup name, so a rename there has to be copied into
        /// this method.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // hf is the first lookup, and all nine assignments finish before the action cast
            // below.
            this.hf = this.GetControl<Galbenia.Windows.Controls.HiddenField>("hf");
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            // btnDelete and btnSendMsg are subscribed with the same ButtonBase cast as the other
            // toolbar buttons.
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnSendMsg = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSendMsg");
            this.btnBack = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnBack");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            // The grid has to be fetched before its BeforeDataBind and ConfigResetted
            // subscriptions, which read this field.
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast requires the form's Action to be an EverUsedReceiverAction; any other
            // action type throws here.
            EverUsedReceiverAction _action = ((EverUsedReceiverAction)(this.Action));
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnQueryCond)).Click+=new System.EventHandler(_action.BtnQueryConditonClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnRefresh)).Click+=new System.EventHandler(_action.BtnRefreshClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnDelete)).Click += new System.EventHandler(_action.DoDeleteClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnSendMsg)).Click += new System.EventHandler(_action.DoSendMessageClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnBack)).Click += new System.EventHandler(_action.DoCloseClick);
            ((Galbenia.Windows.Controls.DataGrid)(this.grid)).BeforeDataBind+=new System.EventHandler(_action.DoBeforeDataBind);
            ((Galbenia.Windows.Controls.XWGrid)(this.grid)).ConfigResetted+=new System.EventHandler<System.EventArgs>(_action.OnConfigResetted);
        }
    }
}
