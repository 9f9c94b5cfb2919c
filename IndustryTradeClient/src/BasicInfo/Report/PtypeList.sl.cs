/*
 * Fetches the form's named controls into fields and routes toolbar, popup-menu, search, tree,
 * checkbox, grid-tool and grid events to handlers on the form's action object. InitializeAction
 * stores every control first, then casts Action to PtypeListAction and subscribes each handler, so
 * this class only connects controls to that action. Besides clicks, it hooks the form's own Loaded
 * event and the grid's GetRowNo event.
 */
using System;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BasicInfo.Report
{
    public class PtypeListForm : Form
    {
        /// <summary>
        /// Each field is filled in InitializeAction by GetControl with a string equal to the
        /// field's name, and that string, not the field name, decides which control is found.
        /// </summary>
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnPrior;
        internal CMToolButton btnClassed;
        internal PopupMenu meSaveBase;
        internal CMToolButton btnModify;
        internal CMToolButton btnDelete;
        internal CMToolButton btnSubClass;
        internal PopupMenu meSaveSubBase;
        internal CMToolButton btnAttach;
        internal CMToolButton btnSetCostMode;
        internal CMToolButton PrintSet;
        /// <summary>
        /// The field BarcodePrint is a CMToolButton, while barCodePrint below has type
        /// BarcodePrint. The two names differ only in the case of one letter, so they are easy to
        /// mix up.
        /// </summary>
        internal CMToolButton BarcodePrint;
        internal CMToolButton btnList;
        internal BarcodePrint barCodePrint;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblClassPath;
        internal CMGridOperationTools GridOperation;
        internal TextEdit edtFilter;
        internal SpeedButton btnSearch;
        internal TreeView BaseInfoTree;
        internal CMCheckBox chkExpandAll;
        internal CMXWGrid grid;
        /// <summary>
        /// DebuggerNonUserCode marks the method as non-user code, so a debugger using Just My Code
        /// steps over it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnPrior = this.GetControl<CMToolButton>("btnPrior");
            this.btnClassed = this.GetControl<CMToolButton>("btnClassed");
            this.meSaveBase = this.GetControl<PopupMenu>("meSaveBase");
            // The menu item stays in a local because it is needed only to attach DoCopyAdd below,
            // and nothing else in this class refers to it.
            MenuItem __menuItem1 = this.GetControl<MenuItem>("__menuItem1");
            this.btnModify = this.GetControl<CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<CMToolButton>("btnDelete");
            this.btnSubClass = this.GetControl<CMToolButton>("btnSubClass");
            this.meSaveSubBase = this.GetControl<PopupMenu>("meSaveSubBase");
            MenuItem __menuItem2 = this.GetControl<MenuItem>("__menuItem2");
            this.btnAttach = this.GetControl<CMToolButton>("btnAttach");
            this.btnSetCostMode = this.GetControl<CMToolButton>("btnSetCostMode");
            this.PrintSet = this.GetControl<CMToolButton>("PrintSet");
            this.BarcodePrint = this.GetControl<CMToolButton>("BarcodePrint");
            this.btnList = this.GetControl<CMToolButton>("btnList");
            this.barCodePrint = this.GetControl<BarcodePrint>("barCodePrint");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblClassPath = this.GetControl<Label>("lblClassPath");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.edtFilter = this.GetControl<TextEdit>("edtFilter");
            this.btnSearch = this.GetControl<SpeedButton>("btnSearch");
            this.BaseInfoTree = this.GetControl<TreeView>("BaseInfoTree");
            this.chkExpandAll = this.GetControl<CMCheckBox>("chkExpandAll");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The explicit cast throws InvalidCastException if Action is not a PtypeListAction,
            // and then no handler below is attached.
            IndustryTradeClient.BasicInfo.Report.PtypeListAction actionTyped = ((IndustryTradeClient.BasicInfo.Report.PtypeListAction)(this.Action));
            // OnFormLoaded is attached to the form's own Loaded event rather than to a control.
            this.Loaded += new System.EventHandler(actionTyped.OnFormLoaded);
            // The toolbar refresh button and the grid's RefreshMenuClick both go to
            // BtnRefreshData, so changing that handler affects both paths, while GridOperation's
            // refresh goes to DoGridRefresh.
            this.btnRefresh.Click += new System.EventHandler(actionTyped.BtnRefreshData);
            this.btnPrior.Click += new System.EventHandler(actionTyped.DoPrior);
            this.btnClassed.Click += new System.EventHandler(actionTyped.DoAdd);
            __menuItem1.Click += new System.EventHandler(actionTyped.DoCopyAdd);
            this.btnModify.Click += new System.EventHandler(actionTyped.DoModify);
            this.btnDelete.Click += new System.EventHandler(actionTyped.DoDelete);
            this.btnSubClass.Click += new System.EventHandler(actionTyped.DoCategory);
            __menuItem2.Click += new System.EventHandler(actionTyped.DoCopyCategory);
            this.btnAttach.Click += new System.EventHandler(actionTyped.DoAttachClick);
            this.btnSetCostMode.Click += new System.EventHandler(actionTyped.DoSetCostMode);
            this.PrintSet.Click += new System.EventHandler(actionTyped.DoPrintSet);
            // It is the click of the CMToolButton field BarcodePrint, not anything on the
            // barCodePrint control, that reaches DoBarcodePrint.
            this.BarcodePrint.Click += new System.EventHandler(actionTyped.DoBarcodePrint);
            this.btnList.Click += new System.EventHandler(actionTyped.DoListBase);
            this.btnHelp.Click += new System.EventHandler(actionTyped.HClick);
            this.btnClose.Click += new System.EventHandler(actionTyped.DoClose);
            this.GridOperation.GridFilterClick += new System.EventHandler(actionTyped.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(actionTyped.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(actionTyped.DoGridRefresh);
            // KeyDown passes System.Windows.Input.KeyEventArgs, so edtFilter_KeyDown must take
            // that type to see the pressed key. The search button's click goes to the separate
            // btnSearch_Click.
            this.edtFilter.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(actionTyped.edtFilter_KeyDown);
            this.btnSearch.Click += new System.EventHandler(actionTyped.btnSearch_Click);
            this.BaseInfoTree.TreeNodeClick += new System.EventHandler(actionTyped.OnTreeNodeClick);
            this.chkExpandAll.Click += new System.EventHandler(actionTyped.OnExpandAllClick);
            this.grid.RefreshMenuClick += new System.EventHandler(actionTyped.BtnRefreshData);
            this.grid.RowDoubleClick += new System.EventHandler(actionTyped.OnRowDblClick);
            // GetRowNo and LayerChange carry their own argument types, so DoGetRowNo and
            // DoOnLayerChange must take DataGridGetRowNoEventArgs and XWGridLayerChangeEventArgs
            // rather than plain EventArgs.
            this.grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>(actionTyped.DoGetRowNo);
            this.grid.SelectionChanged += new System.EventHandler(actionTyped.OnGridSelectionChanged);
            // Each += adds a new subscription, so running this method twice would make every
            // handler fire twice per event.
            this.grid.LayerChange += new System.EventHandler<Galbenia.Windows.Controls.XWGridLayerChangeEventArgs>(actionTyped.DoOnLayerChange);
        }
    }
}
