/*
 * Fetches the form's named controls into fields and routes toolbar, popup-menu, grid-tool and grid
 * events to handlers on the form's action object. InitializeAction stores every control first,
 * then casts Action to GPTypeListAction and subscribes each handler. The handlers live in the
 * action, and this class only connects them to the controls. On this form the grid's
 * BeforeDataBind event is wired, and no Loaded handler is attached.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BasicInfo.Report
{
    public class GPTypeListForm : Form
    {
        /// <summary>
        /// Each field is filled in InitializeAction by GetControl with a string equal to the
        /// field's name, and that string, not the field name, decides which control is found.
        /// </summary>
        internal HiddenField parID;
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
        internal CMToolButton btnList;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblClassPath;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        /// <summary>
        /// DebuggerNonUserCode marks the method as non-user code, so a debugger using Just My Code
        /// steps over it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.parID = this.GetControl<HiddenField>("parID");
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
            this.btnList = this.GetControl<CMToolButton>("btnList");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblClassPath = this.GetControl<Label>("lblClassPath");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The explicit cast throws InvalidCastException if Action is not a GPTypeListAction,
            // and then no handler below is attached.
            IndustryTradeClient.BasicInfo.Report.GPTypeListAction actionTyped = ((IndustryTradeClient.BasicInfo.Report.GPTypeListAction)(this.Action));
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
            this.btnList.Click += new System.EventHandler(actionTyped.DoListBase);
            this.btnHelp.Click += new System.EventHandler(actionTyped.HClick);
            this.btnClose.Click += new System.EventHandler(actionTyped.DoClose);
            this.GridOperation.GridFilterClick += new System.EventHandler(actionTyped.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(actionTyped.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(actionTyped.DoGridRefresh);
            this.grid.RefreshMenuClick += new System.EventHandler(actionTyped.BtnRefreshData);
            this.grid.RowDoubleClick += new System.EventHandler(actionTyped.OnRowDblClick);
            this.grid.SelectionChanged += new System.EventHandler(actionTyped.OnGridSelectionChanged);
            this.grid.BeforeDataBind += new System.EventHandler(actionTyped.DoBeforeDataBind);
            // LayerChange carries XWGridLayerChangeEventArgs, so DoOnLayerChange must take that
            // type rather than plain EventArgs. Each += adds a new subscription, so running this
            // method twice would make every handler fire twice per event.
            this.grid.LayerChange += new System.EventHandler<Galbenia.Windows.Controls.XWGridLayerChangeEventArgs>(actionTyped.DoOnLayerChange);
        }
    }
}
