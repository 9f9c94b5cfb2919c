/*
 * Binds the sales bill summary form's controls to a SellBillGatherAction taken from the form's
 * Action. Each control is first fetched by name into its field. Then the buttons, the ddlSelection
 * drop-down and the grid are subscribed to the action's methods, and the "menu_grid" popup menu is
 * set up last. The fields must be filled before any subscription, or += on a null field throws.
 * Compared with sibling forms, the grid here gets only selection, double-click and row-number
 * handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SaleManage.Report
{
	/// <summary>
	/// Binds the sales bill summary form to the SellBillGatherAction handlers. There is no refresh
	/// button or grid operation toolbar.
	/// </summary>
	public class SellBillGatherForm : Galbenia.Windows.Controls.Form
	{   
        /// <summary>
        /// Control references, null until InitializeAction assigns them.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.DropDownEdit ddlSelection;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
	    
        /// <summary>
        /// If Action is not a SellBillGatherAction, the as cast yields null, and the first delegate
        /// built from it throws NullReferenceException.
        /// </summary>
        protected override void InitializeAction()
		{
            #region 添加事件
            queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnQueryCond = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            btnPreLevel = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPreLevel");
            btnListView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnListView");
            btnDetailView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetailView");
            btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            ddlSelection = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddlSelection");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // btnPreLevel and btnDetailView are looked up but get no Click handler here.
            btnQueryCond.Click += new System.EventHandler((this.Action as SellBillGatherAction).BtnQueryConditonClick);
            // List view runs BtnListviewClick, while a row double-click further down runs
            // DoRowDoubleClick, a separate method.
            btnListView.Click += new System.EventHandler((this.Action as SellBillGatherAction).BtnListviewClick);
            // Help is bound to HClick here. The help handler's name differs among these forms, so
            // each line must match its own action class.
            btnHelp.Click += new System.EventHandler((this.Action as SellBillGatherAction).HClick);
            btnClose.Click += new System.EventHandler((this.Action as SellBillGatherAction).BtnCloseClick);
            // Changing the selection drop-down runs OnSelectionChange through the edit's Change
            // event.
            ddlSelection.Change += new System.EventHandler((this.Action as SellBillGatherAction).DoDDLOnChange);
            // The grid gets no data context or sort handlers, only selection, double-click and row
            // numbering.
            grid.SelectionChanged += new System.EventHandler((this.Action as SellBillGatherAction).OnGridSelectionChanged);
            grid.RowDoubleClick += new System.EventHandler((this.Action as SellBillGatherAction).DoRowDoubleClick);
            // DoGetRowNo receives DataGridGetRowNoEventArgs through the generic EventHandler that
            // GetRowNo declares.
            grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>((this.Action as SellBillGatherAction).DoGetRowNo);
            // The grid's popup menu is set up as the final step, after every event is bound.
            this.InitPopupMenu<Carpa.Action.ContextMenuAsyncAction>("menu_grid");
            #endregion
		}
	}
}
