/*
 * Binds the customer price list window to its action object: InitializeAction looks up each named
 * control from the form's layout, keeps most of them in internal fields, and then routes their
 * events to handler methods on the form's Action, which must be a CustomerAgreeMentPriceAction.
 * The form holds no logic of its own beyond this wiring. Loading, toolbar commands, filtering and
 * searching, unit changes, tree selection and grid double-clicks are all handled in the action's
 * methods. Controls are looked up before any handler is attached, because each subscription goes
 * through the field just filled.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    /// <summary>
    /// 基础信息-业务-客户价目表
    /// </summary>
    public class CustomerAgreeMentPriceForm : Form
    {
        
        /// <summary>
        /// Each of these fields is null until InitializeAction assigns it. Because they are
        /// internal, other types in the same assembly can reach the controls directly, not only
        /// this form.
        /// </summary>
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnNew;
        internal CMToolButton btnModify;
        internal CMToolButton btnDelete;
        internal CMToolButton btnCopy;
        internal CMToolButton btnImport;
        internal CMToolMenuButton btnExport;
        /// <summary>
        /// Kept next to the export button; the export menu items themselves are fetched by name
        /// further down and are not stored in fields.
        /// </summary>
        internal PopupMenu meExport;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal TextEdit edtFilter;
        internal SpeedButton btnSearch;
        internal DropDownEdit ddeUnit;
        internal CMGridOperationTools GridOperation;
        internal TreeView BaseInfoTree;
        internal CMCheckBox chkExpandAll;
        internal CMXWGrid grid;



        /// <summary>
        /// Every field is filled by looking a control up by its string name, so a control renamed
        /// in the layout must be renamed in these strings too. Each call adds the handlers again
        /// with +=, so running it a second time would make every event fire its handler twice.
        /// </summary>
        protected override void InitializeAction()
        {
            btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            printAction = this.GetControl<CMReportAction>("printAction");
            btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            btnNew = this.GetControl<CMToolButton>("btnNew");
            btnModify = this.GetControl<CMToolButton>("btnModify");
            btnDelete = this.GetControl<CMToolButton>("btnDelete");
            btnCopy = this.GetControl<CMToolButton>("btnCopy");
            btnImport = this.GetControl<CMToolButton>("btnImport");
            btnExport = this.GetControl<CMToolMenuButton>("btnExport");
            meExport = this.GetControl<PopupMenu>("meExport");
            // The three export menu items are held only in locals, because they are needed here
            // just to attach their Click handlers.
            MenuItem __menuItem1 = this.GetControl<MenuItem>("__menuItem1");
            MenuItem __menuItem2 = this.GetControl<MenuItem>("__menuItem2");
            MenuItem __menuItem3 = this.GetControl<MenuItem>("__menuItem3");
            btnHelp = this.GetControl<CMToolButton>("btnHelp");
            btnClose = this.GetControl<CMToolButton>("btnClose");
            edtFilter = this.GetControl<TextEdit>("edtFilter");
            btnSearch = this.GetControl<SpeedButton>("btnSearch");
            ddeUnit = this.GetControl<DropDownEdit>("ddeUnit");
            GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            BaseInfoTree = this.GetControl<TreeView>("BaseInfoTree");
            chkExpandAll = this.GetControl<CMCheckBox>("chkExpandAll");
            grid = this.GetControl<CMXWGrid>("grid");

            // The explicit cast requires the form's Action to be a CustomerAgreeMentPriceAction.
            // Any other type throws InvalidCastException before a single handler is attached.
            CustomerAgreeMentPriceAction customerAgreeMentPriceAction = (CustomerAgreeMentPriceAction)this.Action;
            this.Loaded += new System.EventHandler(customerAgreeMentPriceAction.OnFormLoaded);
            this.btnRefresh.Click += new System.EventHandler(customerAgreeMentPriceAction.DobtnRefreshClick);
            this.btnNew.Click += new System.EventHandler(customerAgreeMentPriceAction.DoAdd);
            this.btnModify.Click += new System.EventHandler(customerAgreeMentPriceAction.DoModify);
            this.btnDelete.Click += new System.EventHandler(customerAgreeMentPriceAction.DoDelete);
            this.btnCopy.Click += new System.EventHandler(customerAgreeMentPriceAction.DoCopy);
            this.btnImport.Click += new System.EventHandler(customerAgreeMentPriceAction.DoImport);
            // The export button and the first menu item share DoExport, so both start the same
            // export. The other two items each have their own handler.
            this.btnExport.Click += new System.EventHandler(customerAgreeMentPriceAction.DoExport);
            __menuItem1.Click += new System.EventHandler(customerAgreeMentPriceAction.DoExport);
            __menuItem2.Click += new System.EventHandler(customerAgreeMentPriceAction.DoExportCurreClick);
            __menuItem3.Click += new System.EventHandler(customerAgreeMentPriceAction.DoExportAllClick);
            this.btnHelp.Click += new System.EventHandler(customerAgreeMentPriceAction.HClick);
            this.btnClose.Click += new System.EventHandler(customerAgreeMentPriceAction.DoClose);
            // Unlike the other subscriptions, KeyDown uses the generic EventHandler with
            // KeyEventArgs, so the action receives which key was pressed in the filter box.
            this.edtFilter.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(customerAgreeMentPriceAction.edtFilter_KeyDown);
            this.btnSearch.Click += new System.EventHandler(customerAgreeMentPriceAction.btnSearch_Click);
            this.ddeUnit.Change += new System.EventHandler(customerAgreeMentPriceAction.DoddeUnitChanged);
            // Filter, locate and refresh clicks from the grid tool strip go to three separate
            // action handlers.
            this.GridOperation.GridFilterClick += new System.EventHandler(customerAgreeMentPriceAction.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(customerAgreeMentPriceAction.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(customerAgreeMentPriceAction.DoGridRefresh);
            this.BaseInfoTree.SelectionChanged += new System.EventHandler(customerAgreeMentPriceAction.DoTreeSelectionChanged);
            this.chkExpandAll.Click += new System.EventHandler(customerAgreeMentPriceAction.OnExpandAllClick);
            this.grid.RowDoubleClick += new System.EventHandler(customerAgreeMentPriceAction.DoGridRowDblClick);
        }
    }
}
