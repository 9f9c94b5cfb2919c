/*
 * Wires the purchase send-check bill form to its BillBuySendCheckAction. InitializeAction looks up
 * every control by its name string into internal fields, casts this.Action once into a local, and
 * then subscribes that action's methods to form lifecycle events, toolbar buttons, header editors,
 * sixteen user-defined fields and the main grid. One handler, DoDataChange, receives the Change
 * events of almost every editable control, so any edit funnels through a single method. Several
 * controls, including the view and interface menus, the print button and the labels, get no
 * handler here and are only exposed through their fields. CS1591 warnings are suppressed for the
 * file.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.BuyManage.Bills
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;
    using System.Windows;
    using System.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    /// <summary>
    /// The fields stay null until InitializeAction runs; reading them earlier yields null
    /// references.
    /// </summary>
    public class BillBuySendCheckForm : Form
    {
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnLoadFromOther;
        /// <summary>
        /// btnBuildBill opens pmnBuildBill, whose only item held here, pmiToBillBuyQMCheck, gets a
        /// click handler; the button and popup themselves get none in this file.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnBuildBill;
        internal Galbenia.Windows.Controls.PopupMenu pmnBuildBill;
        internal Galbenia.Windows.Controls.MenuItem pmiToBillBuyQMCheck;
        /// <summary>
        /// The view menu with its previous and next bill items, and the interface menu
        /// pmIntfBillMenu, are fetched but no handlers are attached to them in this method.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;
        internal Galbenia.Windows.Controls.PopupMenu pmView;
        internal Galbenia.Windows.Controls.MenuItem meViewPrevBill;
        internal Galbenia.Windows.Controls.MenuItem meViewNextBill;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnIntfCommon;
        internal Galbenia.Windows.Controls.PopupMenu pmIntfBillMenu;
        /// <summary>
        /// btnPrint, printAction, LbTitle, imgBillMark, ckbShowPopTip, lbPrintCount, lbAuditor,
        /// hbImgBtn1 and blkUserDefined receive no subscriptions below; they are kept in fields so
        /// other code can reach them.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;
        internal Galbenia.Windows.Controls.Image imgBillMark;
        internal Galbenia.Windows.Controls.CheckBox ckbShowPopTip;
        internal Galbenia.Windows.Controls.Label lbPrintCount;
        internal Galbenia.Windows.Controls.DateEdit edtBillDate;
        internal Galbenia.Windows.Controls.ButtonEdit edtBillNumber;
        internal Galbenia.Windows.Controls.Label lbAuditor;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
        internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
        internal Galbenia.Windows.Controls.VBlock blkUserDefined;
        /// <summary>
        /// Sixteen user-defined editors: 01 to 10 are SelectorEdit, 11 to 13 DateEdit and 14 to 16
        /// NumberEdit. Each one's Change goes to DoDataChange.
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
        /// <summary>
        /// DebuggerNonUserCode makes a debugger using Just My Code step over this method.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // Lookups are done first because each += below dereferences its field; a control still
            // null at that point would throw NullReferenceException. Renaming a control requires
            // changing its string here.
            this.btnNew = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnCancel = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnSave = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            this.btnLoadFromOther = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnLoadFromOther");
            this.btnBuildBill = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnBuildBill");
            this.pmnBuildBill = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmnBuildBill");
            this.pmiToBillBuyQMCheck = this.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillBuyQMCheck");
            this.btnView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
            this.pmView = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
            this.meViewPrevBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewPrevBill");
            this.meViewNextBill = this.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewNextBill");
            this.btnIntfCommon = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnIntfCommon");
            this.pmIntfBillMenu = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmIntfBillMenu");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.LbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("LbTitle");
            this.imgBillMark = this.GetControl<Galbenia.Windows.Controls.Image>("imgBillMark");
            this.ckbShowPopTip = this.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbShowPopTip");
            this.lbPrintCount = this.GetControl<Galbenia.Windows.Controls.Label>("lbPrintCount");
            this.edtBillDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBillDate");
            this.edtBillNumber = this.GetControl<Galbenia.Windows.Controls.ButtonEdit>("edtBillNumber");
            this.lbAuditor = this.GetControl<Galbenia.Windows.Controls.Label>("lbAuditor");
            this.edtBType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
            this.edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            this.edtDType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
            this.hbImgBtn1 = this.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
            this.edtMType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
            this.edtSummary = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
            this.blkUserDefined = this.GetControl<Galbenia.Windows.Controls.VBlock>("blkUserDefined");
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
            // Casting once into a local means a wrong Action type fails with InvalidCastException
            // before any handler is attached, so the form is never left half-wired by this method.
            BillBuySendCheckAction action = ((BillBuySendCheckAction)(this.Action));
            // Closing passes CancelEventArgs, whose Cancel flag DoFormCloseing can set to ask that
            // the close be stopped.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            // Loading and Loaded go to separate handlers; which runs first is decided by the base
            // form, not by the order of these lines.
            this.Loading += new System.EventHandler(action.DoFormLoading);
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // Toolbar buttons for new, modify, cancel, delete, save, load-from-other and close
            // each map one-to-one to a Dobtn…Click method.
            this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
            this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
            this.btnLoadFromOther.Click += new System.EventHandler(action.DobtnLoadFromOtherClick);
            // Among the build-bill menu items, only this one has a handler in this file.
            this.pmiToBillBuyQMCheck.Click += new System.EventHandler(action.DopmiToBillBuyQMCheckClick);
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
            // The bill date raises DoDataChange on every change and also DoBillDateLostFocus when
            // focus leaves, so date logic can run either per change or only when the user leaves
            // the field.
            this.edtBillDate.Change += new System.EventHandler(action.DoDataChange);
            this.edtBillDate.LostFocus += new System.EventHandler(action.DoBillDateLostFocus);
            // The bill number editor reports value changes to DoDataChange, while its side button
            // goes to the separate DoedtBillNumberClick.
            this.edtBillNumber.Change += new System.EventHandler(action.DoDataChange);
            this.edtBillNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
            // edtBType has three handlers: the shared DoDataChange, DoBtypeSelectorInit when its
            // selector is initialised, and DoBTypeSelected when a selection is made.
            this.edtBType.Change += new System.EventHandler(action.DoDataChange);
            this.edtBType.SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoBtypeSelectorInit);
            this.edtBType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoBTypeSelected);
            // edtEType, edtDType and edtMType follow one pattern: Change goes to DoDataChange and
            // SelectorSelected goes to a handler specific to each editor.
            this.edtEType.Change += new System.EventHandler(action.DoDataChange);
            this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
            this.edtDType.Change += new System.EventHandler(action.DoDataChange);
            this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
            this.edtMType.Change += new System.EventHandler(action.DoDataChange);
            this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
            // The summary editor adds a KeyDown handler to the shared Change handler, so key input
            // can be handled before or apart from a value change.
            this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            this.edtSummary.Change += new System.EventHandler(action.DoDataChange);
            // All sixteen user-defined fields share DoDataChange and nothing else, so they have no
            // per-field behaviour in this method.
            this.edtUserDefined01.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined02.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined03.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined04.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined05.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined06.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined07.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined08.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined09.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined10.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined11.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined12.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined13.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined14.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined15.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined16.Change += new System.EventHandler(action.DoDataChange);
            // The main grid hands cell edit start, any change and its context menu to the action;
            // its Change also joins the shared DoDataChange.
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            this.MainGrid.Change += new System.EventHandler(action.DoDataChange);
            this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);

        }
    }
}
#pragma warning restore 1591
