/*
 * The class binds the named controls of a material balance report to fields and wires their events
 * to an IniSubcontractMaterialBalanceAction. InitializeAction first looks up each control by its
 * markup name and then casts the form's Action. Only after that does it subscribe handlers,
 * because each subscription needs both the control reference and the action instance. A tree view
 * and a grid sit side by side: the tree feeds its own rendering and selection handlers. A grid row
 * double-click reuses the detail-view button's handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
    public class IniSubcontractMaterialBalanceForm : Form
    {
        internal HiddenField queryParams;
        /// <summary>
        /// IsShowDetail is a second hidden field, looked up under its own name next to queryParams.
        /// </summary>
        internal HiddenField IsShowDetail;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnDetailView;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lbTitle;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal TreeView tvParRec;
        internal CMXWGrid grid;

        #region - InitializeAction -----------------------------------------------------------
        /// <summary>
        /// Every GetControl call must come before the subscriptions below, since each subscription
        /// dereferences the field it fills.
        /// </summary>
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.IsShowDetail = this.GetControl<HiddenField>("IsShowDetail");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnDetailView = this.GetControl<CMToolButton>("btnDetailView");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lbTitle = this.GetControl<CMTitleLable>("lbTitle");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.tvParRec = this.GetControl<TreeView>("tvParRec");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // An explicit cast throws InvalidCastException when Action is another type. A null
            // Action passes the cast, but the first handler subscription then throws
            // NullReferenceException.
            IniSubcontractMaterialBalanceAction action = (IniSubcontractMaterialBalanceAction)this.Action;
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            this.btnRefresh.Click += new System.EventHandler(action.btnRefreshClick);
            this.btnDetailView.Click += new System.EventHandler(action.DobtnDetailViewClick);
            this.btnHelp.Click += new System.EventHandler(action.BtnDoHelp);
            this.btnClose.Click += new System.EventHandler(action.btnCloseClick);
            // The grid tools raise their own filter, locate and refresh events. These go to
            // handlers separate from btnRefresh's btnRefreshClick.
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            // TreeNodeRendering passes TreeNodeRenderingEventArgs to the action, so the action
            // takes part as each tree node is drawn.
            this.tvParRec.TreeNodeRendering += new System.EventHandler<TreeNodeRenderingEventArgs>(action.TVTreeNodeRendering);
            this.tvParRec.SelectionChanged += new System.EventHandler(action.TVSelectChanged);
            // Uses the same handler as btnDetailView.Click, so a row double-click and the button
            // run identical code.
            this.grid.RowDoubleClick += new System.EventHandler(action.DobtnDetailViewClick);
        }
        #endregion - InitializeAction -

    }
}
