/*
 * Wires a form that has a toolbar, a main grid and a detail grid to its action object.
 * InitializeAction first looks up each control by its layout name and stores it in a field. It
 * then casts the form's Action to GetOftenVoucherAction and routes the form's Loaded event, the
 * six toolbar clicks and three grid events to that action's handlers. The fields must be filled
 * before any subscription, because each += dereferences a field that would still be null
 * otherwise. Pressing btnPitch and double-clicking a grid row both run the same handler.
 */
namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class GetOftenVoucherForm : Galbenia.Windows.Controls.Form
    {
#pragma warning disable 1591
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPitch;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid detailGrid;
#pragma warning restore 1591
        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method. Each += adds another
        /// subscription, so running this twice on one form would call every handler twice.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            retRecords = base.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            btnPitch = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPitch");
            btnQuery = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");
            btnNew = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
            btnModify = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            btnDelete = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            detailGrid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("detailGrid");
            // The cast throws InvalidCastException if Action holds any other type, so this form
            // works only with a GetOftenVoucherAction behind it.
            IndustryTradeClient.FAManage.BusinessManage.GetOftenVoucherAction action = ((IndustryTradeClient.FAManage.BusinessManage.GetOftenVoucherAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // btnPitch shares DoBtnSeleceClassClick with the grid's RowDoubleClick below, so a
            // change to that handler affects both gestures.
            this.btnPitch.Click += new System.EventHandler(action.DoBtnSeleceClassClick);
            this.btnQuery.Click += new System.EventHandler(action.BtnQueryConditonClick);
            this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            // The action hears of every change of the main grid's current row; detailGrid gets no
            // handler here.
            this.grid.SelectionChanged += new System.EventHandler(action.DoSelectionChanged);
            this.grid.RowDoubleClick += new System.EventHandler(action.DoBtnSeleceClassClick);
            // RowEnterPress passes a CancelEventArgs, so DoRowEnterPress can set its Cancel flag
            // for the grid to read after the handler returns.
            this.grid.RowEnterPress += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoRowEnterPress);
        }
    }
}
