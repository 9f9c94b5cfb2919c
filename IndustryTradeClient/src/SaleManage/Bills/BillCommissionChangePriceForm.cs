/*
 * Binds a bill-editing form to its BillCommissionChangePriceAction. InitializeAction first fetches
 * each named control from the form layout into a typed internal field. It then casts the form's
 * Action and attaches action methods to the form's lifecycle events, toolbar buttons, menu items,
 * header editors and the grid. The bindings dereference the fields just filled, so the lookups
 * must run before them, and Action must already be a BillCommissionChangePriceAction when
 * InitializeAction runs. Within this class, each field is assigned only here.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
namespace IndustryTradeClient.SaleManage.Bills
{
    public class BillCommissionChangePriceForm : Form
    {
        /// <summary>
        /// DebuggerNonUserCode marks the method as non-user code, so a debugger with Just My Code
        /// enabled steps over it instead of breaking inside it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // Each lookup passes the control's layout name and the expected control type. The
            // string must match the name in the form layout exactly, and whatever GetControl
            // returns is what the bindings below dereference.
            this.btnNew = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnCancel = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnSave = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            this.btnAuditing = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAuditing");
            // The audit popup menu itself gets no handler here; its three items are bound one by
            // one further down.
            this.pmAuditBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmAuditBill");
            this.meAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meAuditBill");
            this.meUnAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meUnAuditBill");
            this.meReAuditBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meReAuditBill");
            // btnView and btnIntfCommon are menu buttons with popup menus. Of their menus, only
            // meViewVoucher gets a handler in this method, and no items of pmIntfBillMenu are
            // looked up here.
            this.btnView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
            this.pmView = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
            this.meViewVoucher = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewVoucher");
            this.btnIntfCommon = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnIntfCommon");
            this.pmIntfBillMenu = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmIntfBillMenu");
            // The print button and report action, like the title, images, check box, labels and
            // blocks fetched below, are stored but get no event binding in this method.
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.LbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("LbTitle");
            this.imgAudit = this.GetControl<Galbenia.Windows.Controls.Image>("imgAudit");
            this.imgBillMark = this.GetControl<Galbenia.Windows.Controls.Image>("imgBillMark");
            this.ckbShowPopTip = this.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowPopTip");
            this.lbPrintCount = this.GetControl<Galbenia.Windows.Controls.Label>("lbPrintCount");
            this.edtBillDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBillDate");
            this.edtBillNumber = this.GetControl<Galbenia.Windows.Controls.ButtonEdit>("edtBillNumber");
            this.lbAuditor = this.GetControl<Galbenia.Windows.Controls.Label>("lbAuditor");
            this.edtBType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
            this.edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            this.edtDType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
            this.edtOType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtOType");
            this.hbImgBtn1 = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
            this.edtMType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
            this.edtSummary = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
            this.blkUserDefined = this.GetControl<Galbenia.Windows.Controls.VBlock>("blkUserDefined");
            // The sixteen user-defined fields use three editor types: 01 to 10 are selector
            // editors, 11 to 13 date editors and 14 to 16 number editors. The generic type in each
            // call must match the field it is assigned to.
            this.edtUserDefined01 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined01");
            this.edtUserDefined02 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined02");
            this.edtUserDefined03 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined03");
            this.edtUserDefined04 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined04");
            this.edtUserDefined05 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined05");
            this.edtUserDefined06 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined06");
            this.edtUserDefined07 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined07");
            this.edtUserDefined08 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined08");
            this.edtUserDefined09 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined09");
            this.edtUserDefined10 = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined10");
            this.edtUserDefined11 = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined11");
            this.edtUserDefined12 = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined12");
            this.edtUserDefined13 = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined13");
            this.edtUserDefined14 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined14");
            this.edtUserDefined15 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined15");
            this.edtUserDefined16 = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined16");
            this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
            // The direct cast throws InvalidCastException if Action is any other type. If Action
            // is null, the first binding below throws NullReferenceException, because a delegate
            // cannot be built from a method of a null instance.
            SaleManage.Bills.BillCommissionChangePriceAction actObj = (SaleManage.Bills.BillCommissionChangePriceAction)this.Action;
            // Closing carries CancelEventArgs, so DoFormCloseing receives an argument whose Cancel
            // flag it can set.
            this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(actObj.DoFormCloseing);
            // The two load events go to separate handlers, DoFormLoading and DoFormLoaded, rather
            // than one shared method.
            this.Loading += new EventHandler(actObj.DoFormLoading);
            this.Loaded += new EventHandler(actObj.DoFormLoaded);
            // Toolbar buttons map one to one onto action methods; nothing in this method enables
            // or disables them.
            this.btnNew.Click += new EventHandler(actObj.DobtnNewClick);
            this.btnModify.Click += new EventHandler(actObj.DobtnModifyClick);
            this.btnCancel.Click += new EventHandler(actObj.DobtnCancelClick);
            this.btnDelete.Click += new EventHandler(actObj.DobtnDeleteClick);
            this.btnSave.Click += new EventHandler(actObj.DobtnSaveClick);
            // The toolbar audit button and the audit menu item share DobtnAuditing, so both paths
            // run the same code and differ only in the sender passed.
            this.btnAuditing.Click += new EventHandler(actObj.DobtnAuditing);
            this.meAuditBill.Click += new EventHandler(actObj.DobtnAuditing);
            // Unaudit and re-audit are reachable only through menu items, each with its own
            // handler.
            this.meUnAuditBill.Click += new EventHandler(actObj.DobtnUnAuditing);
            this.meReAuditBill.Click += new EventHandler(actObj.DobtnReAuditing);
            this.meViewVoucher.Click += new EventHandler(actObj.DobtnViewVoucherClick);
            this.btnClose.Click += new EventHandler(actObj.DobtnCloseClick);
            // Every editor's Change event, the grid's included, is routed to the single
            // DoDataChange method, so an edit anywhere on the form reaches one code path. An
            // editor added without this binding would change data without that handler seeing it.
            this.edtBillDate.Change += new EventHandler(actObj.DoDataChange);
            // The bill date also reports LostFocus to its own handler, which gives the action a
            // point to react when the user leaves the field, not on each change.
            this.edtBillDate.LostFocus += new EventHandler(actObj.DoBillDateLostFocus);
            this.edtBillNumber.Change += new EventHandler(actObj.DoDataChange);
            // ButtonClick comes from the edit's button part and is bound separately from the
            // Change event for typed input.
            this.edtBillNumber.ButtonClick += new EventHandler(actObj.DoedtBillNumberClick);
            this.edtBType.Change += new EventHandler(actObj.DoDataChange);
            // Selector editors report both Change and SelectorSelected. Change goes to the shared
            // handler, and SelectorSelected goes to a handler specific to each editor, with
            // SelectorSelectedEventArgs.
            this.edtBType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(actObj.DoBTypeSelected);
            this.edtEType.Change += new EventHandler(actObj.DoDataChange);
            this.edtEType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(actObj.DoETypeSelected);
            this.edtDType.Change += new EventHandler(actObj.DoDataChange);
            this.edtDType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(actObj.DoDTypeSelected);
            // Unlike the other selector editors, edtOType gets only the Change binding and no
            // SelectorSelected handler.
            this.edtOType.Change += new EventHandler(actObj.DoDataChange);
            this.edtMType.Change += new EventHandler(actObj.DoDataChange);
            this.edtMType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(actObj.DoMTypeSelected);
            // The summary editor's KeyDown passes System.Windows.Input.KeyEventArgs, so
            // DoSummaryKeyDown sees individual key presses in addition to the Change notification.
            this.edtSummary.KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(actObj.DoSummaryKeyDown);
            this.edtSummary.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined01.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined02.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined03.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined04.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined05.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined06.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined07.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined08.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined09.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined10.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined11.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined12.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined13.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined14.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined15.Change += new EventHandler(actObj.DoDataChange);
            this.edtUserDefined16.Change += new EventHandler(actObj.DoDataChange);
            // CellBeginEdit passes DataGridCellBeginEditEventArgs to DoCellBeginEdit as a grid
            // cell starts editing.
            this.MainGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(actObj.DoCellBeginEdit);
            this.MainGrid.Change += new EventHandler(actObj.DoDataChange);
            // The grid's ContextMenu event goes to DoContextMenu with
            // DataGridContextMenuEventArgs, separately from the form's popup menus above.
            this.MainGrid.ContextMenu += new EventHandler<DataGridContextMenuEventArgs>(actObj.DoContextMenu);
        }

        /// <summary>
        /// The fields are internal rather than private, so any code in the same assembly can read
        /// or replace these control references.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAuditing;

        internal Galbenia.Windows.Controls.PopupMenu pmAuditBill;

        internal Galbenia.Windows.Controls.MenuItem meAuditBill;

        internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;

        internal Galbenia.Windows.Controls.MenuItem meReAuditBill;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;

        internal Galbenia.Windows.Controls.PopupMenu pmView;

        internal Galbenia.Windows.Controls.MenuItem meViewVoucher;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnIntfCommon;

        internal Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;

        internal Galbenia.Windows.Controls.Image imgAudit;

        internal Galbenia.Windows.Controls.Image imgBillMark;

        internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;

        internal Galbenia.Windows.Controls.Label lbPrintCount;

        internal Galbenia.Windows.Controls.DateEdit edtBillDate;

        internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;

        internal Galbenia.Windows.Controls.Label lbAuditor;

        internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;

        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;

        internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;

        internal Galbenia.Windows.Controls.XWSelectorEdit edtOType;

        internal Galbenia.Windows.Controls.HBlock hbImgBtn1;

        internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;

        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;

        internal Galbenia.Windows.Controls.VBlock blkUserDefined;

        /// <summary>
        /// A field's type must match the generic type of its GetControl call above, so changing an
        /// editor kind in the layout means changing both the field and the lookup.
        /// </summary>
        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined01;

        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined02;

        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined03;

        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined04;

        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined05;

        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined06;

        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined07;

        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined08;

        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined09;

        internal Galbenia.Windows.Controls.SelectorEdit edtUserDefined10;

        internal Galbenia.Windows.Controls.DateEdit edtUserDefined11;

        internal Galbenia.Windows.Controls.DateEdit edtUserDefined12;

        internal Galbenia.Windows.Controls.DateEdit edtUserDefined13;

        internal Galbenia.Windows.Controls.NumberEdit edtUserDefined14;

        internal Galbenia.Windows.Controls.NumberEdit edtUserDefined15;

        internal Galbenia.Windows.Controls.NumberEdit edtUserDefined16;

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;
    }
}
