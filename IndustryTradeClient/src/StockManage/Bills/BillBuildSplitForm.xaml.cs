/*
 * Looks up each named control of the stock bill build and split screen by string key into an
 * internal field, casts the form's Action to BillBuildSplitAction, and subscribes that action's
 * handlers to the form's lifecycle events, toolbar buttons, popup menu items, header editors,
 * user-defined fields and the two editable grids. The form keeps no state of its own beyond these
 * references. Input flows from the editors and grids into the shared change handler, while
 * commands flow from buttons and menu items into one handler each. The order inside
 * InitializeAction is lookups, then the cast, then subscriptions.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// Code-behind for the stock bill build and split form. Logic lives in BillBuildSplitAction;
    /// this class only looks up named controls and routes their events to that action.
    /// </summary>
    public class BillBuildSplitForm : Form
    {
        /// <summary>
        /// Every GetControl name must match an x:Name in the XAML, and all lookups must run before
        /// any handler is attached, since the wiring below dereferences these fields.
        /// </summary>
        protected override void InitializeAction()
        {
            /* control initialize segment.
             * do not modify this code! */

            this.btnNew = this.GetControl<CMToolButton>("btnNew");
            // btnModify, btnCancel and btnDelete each get their own handler below, so the action
            // can treat each edit-state command on its own.
            this.btnModify = this.GetControl<CMToolButton>("btnModify");
            this.btnCancel = this.GetControl<CMToolButton>("btnCancel");
            this.btnDelete = this.GetControl<CMToolButton>("btnDelete");
            this.btnSave = this.GetControl<CMToolButton>("btnSave");
            // The popup menus are only stored as references. Clicks are subscribed on their menu
            // items, so pmSaveBill itself gets no handler.
            this.pmSaveBill = this.GetControl<PopupMenu>("pmSaveBill");
            this.meSaveBill = this.GetControl<MenuItem>("meSaveBill");
            this.meSaveToDraft = this.GetControl<MenuItem>("meSaveToDraft");
            this.btnAuditing = this.GetControl<CMToolButton>("btnAuditing");
            // pmAuditBill holds three items, audit, un-audit and re-audit, and each is subscribed
            // individually further down.
            this.pmAuditBill = this.GetControl<PopupMenu>("pmAuditBill");
            this.meAuditBill = this.GetControl<MenuItem>("meAuditBill");
            this.meUnAuditBill = this.GetControl<MenuItem>("meUnAuditBill");
            this.meReAuditBill = this.GetControl<MenuItem>("meReAuditBill");
            this.btnSerialNo = this.GetControl<CMToolButton>("btnSerialNo");
            // btnBuildBill is a menu button; the two stock generation items in pmnBuildBill carry
            // the handlers, one each.
            this.btnBuildBill = this.GetControl<CMToolMenuButton>("btnBuildBill");
            this.pmnBuildBill = this.GetControl<PopupMenu>("pmnBuildBill");
            this.pmiToFactStockInLib = this.GetControl<MenuItem>("pmiToFactStockInLib");
            this.pmiToFactStockOutLib = this.GetControl<MenuItem>("pmiToFactStockOutLib");
            this.btnCopyBill = this.GetControl<CMToolMenuButton>("btnCopyBill");
            this.pmCopyBill = this.GetControl<PopupMenu>("pmCopyBill");
            // The only item fetched from pmOperation is meLoadTemplate, whose click goes to
            // DobtnLoadTemplateClick.
            this.btnOperation = this.GetControl<CMToolMenuButton>("btnOperation");
            this.pmOperation = this.GetControl<PopupMenu>("pmOperation");
            this.meLoadTemplate = this.GetControl<MenuItem>("meLoadTemplate");
            // Under btnView, meViewVoucher is the item given a handler in this method.
            this.btnView = this.GetControl<CMToolMenuButton>("btnView");
            this.pmView = this.GetControl<PopupMenu>("pmView");
            this.meViewVoucher = this.GetControl<MenuItem>("meViewVoucher");
            this.meViewNextBill = this.GetControl<MenuItem>("meViewNextBill");
            this.btnIntfCommon = this.GetControl<CMToolMenuButton>("btnIntfCommon");
            this.pmIntfBillMenu = this.GetControl<PopupMenu>("pmIntfBillMenu");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            // The key here is "LbTitle" with a capital L, unlike "lbTitle" on the product sales
            // detail form, so code copied between the two forms must keep each form's own
            // spelling.
            this.LbTitle = this.GetControl<CMTitleLable>("LbTitle");
            // imgAudit, imgBillMark, ckbShowPopTip, lbPrintCount and lbAuditor have no events
            // subscribed in this method; they are held only as references.
            this.imgAudit = this.GetControl<Image>("imgAudit");
            this.imgBillMark = this.GetControl<Image>("imgBillMark");
            this.ckbShowPopTip = this.GetControl<CheckBox>("ckbShowPopTip");
            this.lbPrintCount = this.GetControl<Label>("lbPrintCount");
            // edtBillDate is the only control with both Change and LostFocus subscribed.
            this.edtBillDate = this.GetControl<DateEdit>("edtBillDate");
            // edtBillNumber is a ButtonEdit, so it has a button click event in addition to Change,
            // and both are wired below.
            this.edtBillNumber = this.GetControl<ButtonEdit>("edtBillNumber");
            this.lbAuditor = this.GetControl<Label>("lbAuditor");
            // The XWSelectorEdit fields from edtKType2 to edtOType are the header selectors; all
            // of them report to DoDataChange, and all except edtOType also report a selection.
            this.edtKType2 = this.GetControl<XWSelectorEdit>("edtKType2");
            this.edtEType = this.GetControl<XWSelectorEdit>("edtEType");
            this.edtDType = this.GetControl<XWSelectorEdit>("edtDType");
            this.edtKType = this.GetControl<XWSelectorEdit>("edtKType");
            this.edtMType = this.GetControl<XWSelectorEdit>("edtMType");
            this.edtOType = this.GetControl<XWSelectorEdit>("edtOType");
            // hbImgBtn1 is a layout block and gets no events here.
            this.hbImgBtn1 = this.GetControl<HBlock>("hbImgBtn1");
            // edtSummary is also an XWSelectorEdit, but it is wired for KeyDown and Change rather
            // than SelectorSelected.
            this.edtSummary = this.GetControl<XWSelectorEdit>("edtSummary");
            // blkUserDefined is the VBlock around the sixteen user-defined editors and receives no
            // events itself.
            this.blkUserDefined = this.GetControl<VBlock>("blkUserDefined");
            // edtUserDefined01 to edtUserDefined10 are SelectorEdit, 11 to 13 are DateEdit and 14
            // to 16 are NumberEdit. The type given to GetControl must match the XAML control for
            // each key.
            this.edtUserDefined01 = this.GetControl<SelectorEdit>("edtUserDefined01");
            this.edtUserDefined02 = this.GetControl<SelectorEdit>("edtUserDefined02");
            this.edtUserDefined03 = this.GetControl<SelectorEdit>("edtUserDefined03");
            this.edtUserDefined04 = this.GetControl<SelectorEdit>("edtUserDefined04");
            this.edtUserDefined05 = this.GetControl<SelectorEdit>("edtUserDefined05");
            this.edtUserDefined06 = this.GetControl<SelectorEdit>("edtUserDefined06");
            this.edtUserDefined07 = this.GetControl<SelectorEdit>("edtUserDefined07");
            this.edtUserDefined08 = this.GetControl<SelectorEdit>("edtUserDefined08");
            this.edtUserDefined09 = this.GetControl<SelectorEdit>("edtUserDefined09");
            this.edtUserDefined10 = this.GetControl<SelectorEdit>("edtUserDefined10");
            this.edtUserDefined11 = this.GetControl<DateEdit>("edtUserDefined11");
            this.edtUserDefined12 = this.GetControl<DateEdit>("edtUserDefined12");
            this.edtUserDefined13 = this.GetControl<DateEdit>("edtUserDefined13");
            this.edtUserDefined14 = this.GetControl<NumberEdit>("edtUserDefined14");
            this.edtUserDefined15 = this.GetControl<NumberEdit>("edtUserDefined15");
            this.edtUserDefined16 = this.GetControl<NumberEdit>("edtUserDefined16");
            // Each editable grid is fetched together with two image buttons and a serial number
            // grid. The serial grids and image buttons get no events in this method.
            this.MainGrid = this.GetControl<CMXWGrid>("MainGrid");
            this.imgBtnMainSerialNo = this.GetControl<CMImageButton>("imgBtnMainSerialNo");
            this.imgBtnMainSerialNoAdd = this.GetControl<CMImageButton>("imgBtnMainSerialNoAdd");
            this.MainSerialGrid = this.GetControl<CMXWGrid>("MainSerialGrid");
            // The OtherGrid group repeats the MainGrid layout: grid, serial button, serial add
            // button and serial grid.
            this.OtherGrid = this.GetControl<CMXWGrid>("OtherGrid");
            this.imgBtnOtherSerialNo = this.GetControl<CMImageButton>("imgBtnOtherSerialNo");
            this.imgBtnOtherSerialNoAdd = this.GetControl<CMImageButton>("imgBtnOtherSerialNoAdd");
            this.OtherSerialGrid = this.GetControl<CMXWGrid>("OtherSerialGrid");
            // The cast fails at form start if the form is paired with any action other than
            // BillBuildSplitAction, so the action type and this form must change together.
            var action = ((IndustryTradeClient.StockManage.Bills.BillBuildSplitAction)(this.Action));
            // Closing passes CancelEventArgs, so the action can veto closing the form, for example
            // while the bill has unsaved edits.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            // Loading and Loaded go to separate handlers, DoFormLoading and DoFormLoaded, so
            // start-up work can be split across the two stages.
            this.Loading += new System.EventHandler(action.DoFormLoading);
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            // Each toolbar command below has its own handler, and no button shares a handler with
            // another button.
            this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
            this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
            // The Save button and the Save menu item share one handler, so both paths behave the
            // same; saving to draft goes to a separate handler.
            this.meSaveBill.Click += new System.EventHandler(action.DobtnSaveClick);
            // The draft save goes to DobtnSaveAsClick, not DobtnSaveClick.
            this.meSaveToDraft.Click += new System.EventHandler(action.DobtnSaveAsClick);
            // btnAuditing runs the audit directly on click, and its popup menu offers the un-audit
            // and re-audit variants.
            this.btnAuditing.Click += new System.EventHandler(action.DobtnAuditing);
            // The toolbar Audit button and the Audit menu item share one handler, while un-audit
            // and re-audit each have their own.
            this.meAuditBill.Click += new System.EventHandler(action.DobtnAuditing);
            // Un-audit and re-audit are reachable only through these menu items, since no toolbar
            // button is wired to them here.
            this.meUnAuditBill.Click += new System.EventHandler(action.DobtnUnAuditing);
            this.meReAuditBill.Click += new System.EventHandler(action.DobtnReAuditing);
            // btnSerialNo is the toolbar entry for serial numbers; the per-grid serial image
            // buttons are not wired in this method.
            this.btnSerialNo.Click += new System.EventHandler(action.DobtnSerialNoClick);
            // Stock-in and stock-out generation use separate handlers, so each target bill type
            // can be built differently.
            this.pmiToFactStockInLib.Click += new System.EventHandler(action.DopmiToFactStockInLibClick);
            this.pmiToFactStockOutLib.Click += new System.EventHandler(action.DopmiToFactStockOutLibClick);
            // The handler name begins with Dobtn, but it is attached to a menu item, not a button.
            this.meLoadTemplate.Click += new System.EventHandler(action.DobtnLoadTemplateClick);
            this.meViewVoucher.Click += new System.EventHandler(action.DobtnViewVoucherClick);
            // Clicking btnClose goes to DobtnCloseClick, while closing the form by any means
            // raises Closing and goes to DoFormCloseing. Both can run for one close.
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
            // Every editable header field, user-defined field and both grids feed the same
            // DoDataChange handler, so any new input control needs this wiring too or its edits
            // will not be seen as a change.
            this.edtBillDate.Change += new System.EventHandler(action.DoDataChange);
            // The bill date also reacts on lost focus, separately from Change, so work tied to the
            // date can wait until editing of the field ends.
            this.edtBillDate.LostFocus += new System.EventHandler(action.DoBillDateLostFocus);
            // The bill number field gets DoDataChange like the other editors, and also a separate
            // handler for its button.
            this.edtBillNumber.Change += new System.EventHandler(action.DoDataChange);
            this.edtBillNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
            this.edtKType2.Change += new System.EventHandler(action.DoDataChange);
            // Both stock selectors, edtKType2 and edtKType, share DoKTypeSelected, so that handler
            // has to tell from its sender which field was picked.
            this.edtKType2.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoKTypeSelected);
            this.edtEType.Change += new System.EventHandler(action.DoDataChange);
            // edtEType, edtDType and edtMType each have their own selection handler.
            this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
            this.edtDType.Change += new System.EventHandler(action.DoDataChange);
            this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
            this.edtKType.Change += new System.EventHandler(action.DoDataChange);
            // edtKType is the second subscriber to DoKTypeSelected; the first is edtKType2 above.
            this.edtKType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoKTypeSelected);
            this.edtMType.Change += new System.EventHandler(action.DoDataChange);
            this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
            // edtOType reports changes only; unlike the other selectors it has no SelectorSelected
            // handler.
            this.edtOType.Change += new System.EventHandler(action.DoDataChange);
            // KeyDown on the summary field is wired next to Change so that keys can be handled
            // before the edit is committed.
            this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            // The summary Change subscription follows KeyDown, so the summary field has two
            // handlers: one for keys and one for value changes.
            this.edtSummary.Change += new System.EventHandler(action.DoDataChange);
            // The sixteen user-defined editors only report value changes; no selection or key
            // handlers are wired for them.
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
            // These DateEdit fields use the same Change event and handler as the selector fields
            // above them.
            this.edtUserDefined11.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined12.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined13.Change += new System.EventHandler(action.DoDataChange);
            // These NumberEdit fields follow the same pattern, so the change handler receives
            // events from three editor types through one signature.
            this.edtUserDefined14.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined15.Change += new System.EventHandler(action.DoDataChange);
            this.edtUserDefined16.Change += new System.EventHandler(action.DoDataChange);
            // The two grids have separate CellBeginEdit handlers, so edit rules can differ per
            // grid, but they share DoContextMenu.
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            // Grid edits feed DoDataChange just like the header fields, so a change in either grid
            // counts the same as a header change.
            this.MainGrid.Change += new System.EventHandler(action.DoDataChange);
            // MainGrid and OtherGrid share DoContextMenu, so any grid-specific menu has to be
            // decided inside that handler from its arguments or sender.
            this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);
            // OtherGrid is wired in the same three ways as MainGrid, but its begin-edit checks go
            // to DoOtherGridCellBeginEdit.
            this.OtherGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoOtherGridCellBeginEdit);
            this.OtherGrid.Change += new System.EventHandler(action.DoDataChange);
            this.OtherGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);

            /* end of segment */

        }
        #region 界面控件定义segment,请不要修改该segment内的任何代码
        /// <summary>
        /// Field names must match the GetControl keys above; renaming one without the XAML breaks
        /// the lookup.
        /// </summary>
        internal CMToolButton btnNew;
        /// <summary>
        /// The fields are internal, so other code in the same assembly can reach the controls
        /// through the form instance.
        /// </summary>
        internal CMToolButton btnModify;
        internal CMToolButton btnCancel;
        internal CMToolButton btnDelete;
        internal CMToolButton btnSave;
        /// <summary>
        /// The popup menu fields are stored next to their items so that the menus themselves stay
        /// reachable after start-up.
        /// </summary>
        internal PopupMenu pmSaveBill;
        internal MenuItem meSaveBill;
        internal MenuItem meSaveToDraft;
        internal CMToolButton btnAuditing;
        internal PopupMenu pmAuditBill;
        internal MenuItem meAuditBill;
        internal MenuItem meUnAuditBill;
        internal MenuItem meReAuditBill;
        internal CMToolButton btnSerialNo;
        internal CMToolMenuButton btnBuildBill;
        internal PopupMenu pmnBuildBill;
        internal MenuItem pmiToFactStockInLib;
        internal MenuItem pmiToFactStockOutLib;
        internal CMToolMenuButton btnCopyBill;
        internal PopupMenu pmCopyBill;
        internal CMToolMenuButton btnOperation;
        internal PopupMenu pmOperation;
        internal MenuItem meLoadTemplate;
        internal CMToolMenuButton btnView;
        internal PopupMenu pmView;
        internal MenuItem meViewVoucher;
        internal MenuItem meViewNextBill;
        internal CMToolMenuButton btnIntfCommon;
        internal PopupMenu pmIntfBillMenu;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnClose;
        /// <summary>
        /// LbTitle and the image, check box and label fields that follow are display controls, held
        /// without any event wiring.
        /// </summary>
        internal CMTitleLable LbTitle;
        internal Image imgAudit;
        internal Image imgBillMark;
        internal CheckBox ckbShowPopTip;
        internal Label lbPrintCount;
        internal DateEdit edtBillDate;
        internal ButtonEdit edtBillNumber;
        internal Label lbAuditor;
        /// <summary>
        /// The header selectors are declared in the same order as they are looked up and wired
        /// above.
        /// </summary>
        internal XWSelectorEdit edtKType2;
        internal XWSelectorEdit edtEType;
        internal XWSelectorEdit edtDType;
        internal XWSelectorEdit edtKType;
        internal XWSelectorEdit edtMType;
        internal XWSelectorEdit edtOType;
        internal HBlock hbImgBtn1;
        internal XWSelectorEdit edtSummary;
        internal VBlock blkUserDefined;
        /// <summary>
        /// The user-defined field types declared here must stay in step with the generic types
        /// passed to GetControl above.
        /// </summary>
        internal SelectorEdit edtUserDefined01;
        internal SelectorEdit edtUserDefined02;
        internal SelectorEdit edtUserDefined03;
        internal SelectorEdit edtUserDefined04;
        internal SelectorEdit edtUserDefined05;
        internal SelectorEdit edtUserDefined06;
        internal SelectorEdit edtUserDefined07;
        internal SelectorEdit edtUserDefined08;
        internal SelectorEdit edtUserDefined09;
        internal SelectorEdit edtUserDefined10;
        internal DateEdit edtUserDefined11;
        internal DateEdit edtUserDefined12;
        internal DateEdit edtUserDefined13;
        internal NumberEdit edtUserDefined14;
        internal NumberEdit edtUserDefined15;
        internal NumberEdit edtUserDefined16;
        /// <summary>
        /// Each grid field is followed by its serial image buttons and serial grid, matching the
        /// lookup order.
        /// </summary>
        internal CMXWGrid MainGrid;
        internal CMImageButton imgBtnMainSerialNo;
        internal CMImageButton imgBtnMainSerialNoAdd;
        internal CMXWGrid MainSerialGrid;
        internal CMXWGrid OtherGrid;
        internal CMImageButton imgBtnOtherSerialNo;
        internal CMImageButton imgBtnOtherSerialNoAdd;
        /// <summary>
        /// OtherSerialGrid is the last field set in InitializeAction; it is assigned before the
        /// action cast, like every other lookup.
        /// </summary>
        internal CMXWGrid OtherSerialGrid;
        #endregion
    }
}
