/*
 * Connects a list form's toolbar buttons, filter box, tree, expand-all check box and grid to the
 * BtypeOtherCodeListAction that handles their events. InitializeAction first looks up each named
 * control through GetControl and stores it in an internal field. It then casts the form's Action
 * to BtypeOtherCodeListAction and subscribes that action's methods to the control events. The form
 * holds no behaviour of its own, so every event wired here runs in the action object.
 */
namespace IndustryTradeClient.BasicInfo.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using IndustryTradeClient.BasicInfo.Report;
    using System;
    using System.Diagnostics;

    public class BtypeOtherCodeListForm : Form
    {
        /// <summary>
        /// These fields are filled only by InitializeAction from named lookups and stay null until
        /// it has run.
        /// </summary>
        internal CMToolButton btnClose;
        internal CMToolButton btnCopy;
        internal CMToolButton btnDelete;
        internal CMToolButton btnHelp;
        internal CMToolButton btnModify;
        internal CMToolButton btnNew;
        internal CMToolPrintButton btnPrint;
        internal CMToolButton btnRefresh;
        internal CMCheckBox chkExpandAll;
        internal TreeView BaseInfoTree;
        internal SelectorEdit edtFilter;
        internal CMXWGrid grid;
        internal CMGridOperationTools GridOperation;
        internal Label lblClassPath;
        internal CMReportAction printAction;

        /// <summary>
        /// The lookups must come before the subscriptions below, because each subscription reads
        /// the field just assigned.
        /// </summary>
        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.btnPrint = base.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<CMReportAction>("printAction");
            this.btnRefresh = base.GetControl<CMToolButton>("btnRefresh");
            this.btnNew = base.GetControl<CMToolButton>("btnNew");
            this.btnModify = base.GetControl<CMToolButton>("btnModify");
            this.btnDelete = base.GetControl<CMToolButton>("btnDelete");
            this.btnCopy = base.GetControl<CMToolButton>("btnCopy");
            this.btnHelp = base.GetControl<CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<CMToolButton>("btnClose");
            this.lblClassPath = base.GetControl<Label>("lblClassPath");
            this.GridOperation = base.GetControl<CMGridOperationTools>("GridOperation");
            this.edtFilter = base.GetControl<SelectorEdit>("edtFilter");
            this.BaseInfoTree = base.GetControl<TreeView>("BaseInfoTree");
            this.chkExpandAll = base.GetControl<CMCheckBox>("chkExpandAll");
            this.grid = base.GetControl<CMXWGrid>("grid");
            // An explicit cast, so a form whose Action is another type throws InvalidCastException
            // here before any handler is attached.
            BtypeOtherCodeListAction form = (BtypeOtherCodeListAction) base.Action;
            base.Loaded += new EventHandler(form.OnFormLoaded);
            // The toolbar refresh button and the grid tools' refresh both go to DoGridRefresh, so
            // the two refresh paths behave the same.
            this.btnRefresh.Click += new EventHandler(form.DoGridRefresh);
            this.btnNew.Click += new EventHandler(form.DoAdd);
            this.btnModify.Click += new EventHandler(form.DoModify);
            this.btnDelete.Click += new EventHandler(form.DoDelete);
            this.btnCopy.Click += new EventHandler(form.DoCopy);
            this.btnHelp.Click += new EventHandler(form.HClick);
            this.btnClose.Click += new EventHandler(form.DoClose);
            this.GridOperation.GridFilterClick += new EventHandler(form.DoFilterClick);
            this.GridOperation.GridLocateClick += new EventHandler(form.DoLocateClick);
            this.GridOperation.GridRefreshClick += new EventHandler(form.DoGridRefresh);
            // Pressing Enter in the filter box and clicking its button are separate events with
            // separate handlers, and EnterPress carries typed EnterPressEventArgs.
            this.edtFilter.EnterPress += new EventHandler<EnterPressEventArgs>(form.DoTextEnterPress);
            this.edtFilter.ButtonClick += new EventHandler(form.DoBtnFilterClick);
            this.BaseInfoTree.TreeNodeClick += new EventHandler(form.OnTreeNodeClick);
            this.chkExpandAll.Click += new EventHandler(form.OnExpandAllClick);
            this.grid.RowDoubleClick += new EventHandler(form.OnRowDblClick);
        }
    }
}
