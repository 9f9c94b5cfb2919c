/*
 * Binds the controls of a bill-editing form to typed fields and sends their events to a
 * BillIniFactStockAction, which holds the form's behaviour. InitializeAction first resolves each
 * control by its string name through GetControl. It then casts the form's Action to
 * BillIniFactStockAction and subscribes that one instance's methods to form, toolbar, editor and
 * grid events. The header editors, the sixteen user-defined editors and MainGrid all report edits
 * through the same DoDataChange handler, and the selector editors also report picks through their
 * own handlers. Every field stays null until InitializeAction runs, and the subscriptions rely on
 * the lookups having already filled the fields.
 */
using System;
using System.ServiceModel;
using Galbenia.Windows.Controls;
using Carpa;

namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// Holds one internal field per named control, so other types in the same assembly can reach
    /// them; the event handlers themselves are methods of BillIniFactStockAction, not of this
    /// class.
    /// </summary>
    public class BillIniFactStockForm : Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// Toolbar buttons: New, Modify, Cancel, Delete, Save, LoadFromOther, SerialNo and Close
        /// each get exactly one Click handler in InitializeAction.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnLoadFromOther;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSerialNo;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;
        internal Galbenia.Windows.Controls.PopupMenu pmView;
        internal Galbenia.Windows.Controls.MenuItem meViewPrevBill;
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
        /// <summary>
        /// Bill date and bill number editors; both send Change to DoDataChange, and each also has
        /// one extra handler of its own (LostFocus for the date, ButtonClick for the number).
        /// </summary>
        internal Galbenia.Windows.Controls.DateEdit edtBillDate;
        internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;
        internal Galbenia.Windows.Controls.Label lbAuditor;
        /// <summary>
        /// Of the six XWSelectorEdit fields, the five ending in Type each have a SelectorSelected
        /// handler, while edtSummary has a KeyDown handler instead; all six also send Change to
        /// DoDataChange.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
        internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtKType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
        internal Galbenia.Windows.Controls.VBlock blkUserDefined;
        /// <summary>
        /// User-defined editors: 01 to 10 are SelectorEdit, 11 to 13 DateEdit and 14 to 16
        /// NumberEdit. Adding a seventeenth needs a field, a lookup line and a Change subscription,
        /// or its edits will not reach DoDataChange.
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
        /// <summary>
        /// MainGrid is the only grid here with handlers: CellBeginEdit, Change and ContextMenu.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;
        internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNo;
        internal Grasp.IndustryTrade.Controls.CMControls.CMImageButton imgBtnSerialNoAdd;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid SerialGrid;

        /// <summary>
        /// Runs in two phases that must stay in this order: first assign each field from its
        /// control name, then attach handlers through those fields. Subscribing through a field
        /// that is still null would throw NullReferenceException. Each += adds a further
        /// subscription, so running this method a second time would make every event call its
        /// handler twice.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // The name strings are not checked by the compiler, so renaming a control in the form
            // layout means changing the matching string here as well.
            this.btnNew = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
            this.btnModify = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnCancel = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");
            this.btnDelete = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnSave = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            this.btnLoadFromOther = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnLoadFromOther");
            this.btnSerialNo = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSerialNo");
            this.btnView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
            this.pmView = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
            this.meViewPrevBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewPrevBill");
            this.btnIntfCommon = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnIntfCommon");
            this.pmIntfBillMenu = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmIntfBillMenu");
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.LbTitle = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("LbTitle");
            this.imgAudit = base.GetControl<Galbenia.Windows.Controls.Image>("imgAudit");
            this.imgBillMark = base.GetControl<Galbenia.Windows.Controls.Image>("imgBillMark");
            this.ckbShowPopTip = base.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowPopTip");
            this.lbPrintCount = base.GetControl<Galbenia.Windows.Controls.Label>("lbPrintCount");
            this.edtBillDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBillDate");
            this.edtBillNumber = base.GetControl<Galbenia.Windows.Controls.ButtonEdit>("edtBillNumber");
            this.lbAuditor = base.GetControl<Galbenia.Windows.Controls.Label>("lbAuditor");
            this.edtBType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
            this.edtEType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            this.edtDType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
            this.edtMType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
            this.hbImgBtn1 = base.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
            this.edtKType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtKType");
            this.edtSummary = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
            this.blkUserDefined = base.GetControl<Galbenia.Windows.Controls.VBlock>("blkUserDefined");
            this.edtUserDefined01 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined01");
            this.edtUserDefined02 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined02");
            this.edtUserDefined03 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined03");
            this.edtUserDefined04 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined04");
            this.edtUserDefined05 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined05");
            this.edtUserDefined06 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined06");
            this.edtUserDefined07 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined07");
            this.edtUserDefined08 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined08");
            this.edtUserDefined09 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined09");
            this.edtUserDefined10 = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtUserDefined10");
            this.edtUserDefined11 = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined11");
            this.edtUserDefined12 = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined12");
            this.edtUserDefined13 = base.GetControl<Galbenia.Windows.Controls.DateEdit>("edtUserDefined13");
            this.edtUserDefined14 = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined14");
            this.edtUserDefined15 = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined15");
            this.edtUserDefined16 = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUserDefined16");
            this.MainGrid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
            this.imgBtnSerialNo = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNo");
            this.imgBtnSerialNoAdd = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMImageButton>("imgBtnSerialNoAdd");
            this.SerialGrid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("SerialGrid");
            #region 事件处理代码


            // The explicit cast throws InvalidCastException if the form's Action is of another
            // type. Every handler subscribed below is a method of this one instance, so any state
            // shared between handlers has to live on it.
            BillIniFactStockAction action = (BillIniFactStockAction)this.Action;
            //注册事件代码
            this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            this.Loading += new EventHandler(action.DoFormLoading);
            this.Loaded += new EventHandler(action.DoFormLoaded);
            this.btnNew.Click += new EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new EventHandler(action.DobtnModifyClick);
            this.btnCancel.Click += new EventHandler(action.DobtnCancelClick);
            this.btnDelete.Click += new EventHandler(action.DobtnDeleteClick);
            this.btnSave.Click += new EventHandler(action.DobtnSaveClick);
            this.btnLoadFromOther.Click += new EventHandler(action.DobtnLoadFromOtherClick);
            this.btnSerialNo.Click += new EventHandler(action.DobtnSerialNoClick);
            this.btnClose.Click += new EventHandler(action.DobtnCloseClick);
            // The bill date has two handlers: edits go through the shared DoDataChange, while
            // DoBillDateLostFocus runs when the editor loses focus, which happens once focus moves
            // away rather than on each edit.
            this.edtBillDate.Change += new EventHandler(action.DoDataChange);
            this.edtBillDate.LostFocus += new EventHandler(action.DoBillDateLostFocus);
            this.edtBillNumber.Change += new EventHandler(action.DoDataChange);
            // The number editor's embedded button goes to DoedtBillNumberClick. This is separate
            // from its Change subscription above, so clicking the button does not by itself count
            // as an edit.
            this.edtBillNumber.ButtonClick += new EventHandler(action.DoedtBillNumberClick);
            // Each Type selector follows the same pair of subscriptions: Change for any edit, and
            // SelectorSelected with SelectorSelectedEventArgs for a pick from the selector. A new
            // selector field needs both lines to behave like its siblings.
            this.edtBType.Change += new EventHandler(action.DoDataChange);
            this.edtBType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoBTypeSelected);
            this.edtEType.Change += new EventHandler(action.DoDataChange);
            this.edtEType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoETypeSelected);
            this.edtDType.Change += new EventHandler(action.DoDataChange);
            this.edtDType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoDTypeSelected);
            this.edtMType.Change += new EventHandler(action.DoDataChange);
            this.edtMType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoMTypeSelected);
            this.edtKType.Change += new EventHandler(action.DoDataChange);
            this.edtKType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoKTypeSelected);
            // edtSummary gets KeyDown rather than SelectorSelected, so its key presses reach
            // DoSummaryKeyDown with a System.Windows.Input.KeyEventArgs.
            this.edtSummary.KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            this.edtSummary.Change += new EventHandler(action.DoDataChange);
            // All sixteen user-defined editors share DoDataChange. That handler can therefore
            // receive a SelectorEdit, DateEdit or NumberEdit as sender, as well as the header
            // editors and MainGrid, and must not assume one control type.
            this.edtUserDefined01.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined02.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined03.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined04.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined05.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined06.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined07.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined08.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined09.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined10.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined11.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined12.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined13.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined14.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined15.Change += new EventHandler(action.DoDataChange);
            this.edtUserDefined16.Change += new EventHandler(action.DoDataChange);
            // MainGrid has three hooks: CellBeginEdit with DataGridCellBeginEditEventArgs, Change
            // into the shared DoDataChange, and ContextMenu with DataGridContextMenuEventArgs.
            this.MainGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            this.MainGrid.Change += new EventHandler(action.DoDataChange);
            this.MainGrid.ContextMenu += new EventHandler<DataGridContextMenuEventArgs>(action.DoContextMenu);
            #endregion


        }
    }
}
