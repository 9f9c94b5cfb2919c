/*
 * Connects a bill form's layout to its behaviour: InitializeAction looks up each named control,
 * stores it in a typed field, and then subscribes form and control events to handler methods on
 * the form's action object. The form itself holds no bill logic; every subscribed event goes to a
 * method on BillIniGoodsStockAction. Order matters. The fields must be filled before the
 * subscriptions run, because each subscription reads a field. Most header editors, the
 * user-defined fields and the detail grid all report edits through one shared DoDataChange
 * handler, so any change on the form reaches the action through that single entry point.
 */
using System;
using System.ComponentModel;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.StockManage.Bills;

namespace IndustryTradeClient.StockManage.Bills 
{
    /// <summary>
    /// Every field below starts null and stays null until InitializeAction assigns it. Code that
    /// reads a field before then gets null.
    /// </summary>
    public class BillIniGoodsStockForm : Form
    {
        /// <summary>
        /// The fields are internal rather than private, so other code in the same assembly can
        /// reach these controls directly.
        /// </summary>
        internal CMToolButton btnNew;
        internal CMToolButton btnModify;
        internal CMToolButton btnCancel;
        internal CMToolButton btnDelete;
        internal CMToolButton btnSave;
        internal CMToolButton btnSerialNo;
        internal CMToolMenuButton btnBuildBill;
        internal PopupMenu pmnBuildBill;
        internal MenuItem pmiToBillIniFactStock;
        internal CMToolMenuButton btnView;
        internal PopupMenu pmView;
        internal MenuItem meViewNextBill;
        internal CMToolMenuButton btnIntfCommon;
        internal PopupMenu pmIntfBillMenu;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnClose;
        internal CMTitleLable LbTitle;
        internal Image imgAudit;
        internal Image imgBillMark;
        internal CheckBox ckbShowPopTip;
        internal Label lbPrintCount;
        internal DateEdit edtBillDate;
        internal ButtonEdit edtBillNumber;
        internal Label lbAuditor;
        internal XWSelectorEdit edtBType;
        internal XWSelectorEdit edtEType;
        internal XWSelectorEdit edtDType;
        internal XWSelectorEdit edtMType;
        internal HBlock hbImgBtn1;
        internal XWSelectorEdit edtKType;
        internal XWSelectorEdit edtSummary;
        /// <summary>
        /// This is the container for sixteen user-defined header fields, grouped by editor type: 01
        /// to 10 are selectors, 11 to 13 are dates, and 14 to 16 are numbers.
        /// </summary>
        internal VBlock blkUserDefined;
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
        /// MainGrid holds the bill's detail lines. SerialGrid and the two image buttons above it
        /// are looked up below but get no handlers in this file.
        /// </summary>
        internal CMXWGrid MainGrid;
        internal CMImageButton imgBtnSerialNo;
        internal CMImageButton imgBtnSerialNoAdd;
        internal CMXWGrid SerialGrid;

        /// <summary>
        /// The constructor does no work. Controls are only resolved later, in InitializeAction, so
        /// nothing here may touch a control field.
        /// </summary>
        public BillIniGoodsStockForm()
        {
        }

        /// <summary>
        /// Fills every control field by name and then attaches handlers. Control-related setup that
        /// needs the fields must happen here or later.
        /// </summary>
        protected override void InitializeAction()
        {
            // Each string must match the control's name in the form layout exactly. The field and
            // the string use the same name throughout, which keeps renames paired.
            btnNew = GetControl<CMToolButton>("btnNew");
            btnModify = GetControl<CMToolButton>("btnModify");
            btnCancel = GetControl<CMToolButton>("btnCancel");
            btnDelete = GetControl<CMToolButton>("btnDelete");
            btnSave = GetControl<CMToolButton>("btnSave");
            btnSerialNo = GetControl<CMToolButton>("btnSerialNo");
            btnBuildBill = GetControl<CMToolMenuButton>("btnBuildBill");
            pmnBuildBill = GetControl<PopupMenu>("pmnBuildBill");
            pmiToBillIniFactStock = GetControl<MenuItem>("pmiToBillIniFactStock");
            btnView = GetControl<CMToolMenuButton>("btnView");
            pmView = GetControl<PopupMenu>("pmView");
            meViewNextBill = GetControl<MenuItem>("meViewNextBill");
            btnIntfCommon = GetControl<CMToolMenuButton>("btnIntfCommon");
            pmIntfBillMenu = GetControl<PopupMenu>("pmIntfBillMenu");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnClose = GetControl<CMToolButton>("btnClose");
            LbTitle = GetControl<CMTitleLable>("LbTitle");
            imgAudit = GetControl<Image>("imgAudit");
            imgBillMark = GetControl<Image>("imgBillMark");
            ckbShowPopTip = GetControl<CheckBox>("ckbShowPopTip");
            lbPrintCount = GetControl<Label>("lbPrintCount");
            edtBillDate = GetControl<DateEdit>("edtBillDate");
            edtBillNumber = GetControl<ButtonEdit>("edtBillNumber");
            lbAuditor = GetControl<Label>("lbAuditor");
            edtBType = GetControl<XWSelectorEdit>("edtBType");
            edtEType = GetControl<XWSelectorEdit>("edtEType");
            edtDType = GetControl<XWSelectorEdit>("edtDType");
            edtMType = GetControl<XWSelectorEdit>("edtMType");
            hbImgBtn1 = GetControl<HBlock>("hbImgBtn1");
            edtKType = GetControl<XWSelectorEdit>("edtKType");
            edtSummary = GetControl<XWSelectorEdit>("edtSummary");
            blkUserDefined = GetControl<VBlock>("blkUserDefined");
            edtUserDefined01 = GetControl<SelectorEdit>("edtUserDefined01");
            edtUserDefined02 = GetControl<SelectorEdit>("edtUserDefined02");
            edtUserDefined03 = GetControl<SelectorEdit>("edtUserDefined03");
            edtUserDefined04 = GetControl<SelectorEdit>("edtUserDefined04");
            edtUserDefined05 = GetControl<SelectorEdit>("edtUserDefined05");
            edtUserDefined06 = GetControl<SelectorEdit>("edtUserDefined06");
            edtUserDefined07 = GetControl<SelectorEdit>("edtUserDefined07");
            edtUserDefined08 = GetControl<SelectorEdit>("edtUserDefined08");
            edtUserDefined09 = GetControl<SelectorEdit>("edtUserDefined09");
            edtUserDefined10 = GetControl<SelectorEdit>("edtUserDefined10");
            edtUserDefined11 = GetControl<DateEdit>("edtUserDefined11");
            edtUserDefined12 = GetControl<DateEdit>("edtUserDefined12");
            edtUserDefined13 = GetControl<DateEdit>("edtUserDefined13");
            edtUserDefined14 = GetControl<NumberEdit>("edtUserDefined14");
            edtUserDefined15 = GetControl<NumberEdit>("edtUserDefined15");
            edtUserDefined16 = GetControl<NumberEdit>("edtUserDefined16");
            MainGrid = GetControl<CMXWGrid>("MainGrid");
            imgBtnSerialNo = GetControl<CMImageButton>("imgBtnSerialNo");
            imgBtnSerialNoAdd = GetControl<CMImageButton>("imgBtnSerialNoAdd");
            SerialGrid = GetControl<CMXWGrid>("SerialGrid");

            // The as-cast yields null when Action is not a BillIniGoodsStockAction. The first
            // subscription below would then throw a NullReferenceException, so the form needs that
            // action type.
            BillIniGoodsStockAction action = Action as BillIniGoodsStockAction;

            // Closing passes CancelEventArgs, which lets the action's handler set Cancel and stop
            // the form from closing, for example while edits are pending.
            this.Closing += new EventHandler<CancelEventArgs>(action.DoFormCloseing);
            this.Loading += new EventHandler(action.DoFormLoading);
            this.Loaded += new EventHandler(action.DoFormLoaded);

            // 通用
            btnNew.Click += new EventHandler(action.DobtnNewClick);
            // The toolbar buttons map one-to-one onto action handlers. The menu buttons
            // btnBuildBill, btnView and btnIntfCommon, and btnPrint, get no click handler here.
            btnModify.Click += new EventHandler(action.DobtnModifyClick);
            btnCancel.Click += new EventHandler(action.DobtnCancelClick);
            btnDelete.Click += new EventHandler(action.DobtnDeleteClick);
            btnSave.Click += new EventHandler(action.DobtnSaveClick);
            btnSerialNo.Click += new EventHandler(action.DobtnSerialNoClick);
            // Only the push-down menu item is wired, not the btnBuildBill button that shows its
            // menu, so the push-down runs from the item's click.
            pmiToBillIniFactStock.Click += new EventHandler(action.DopmiToBillIniFactStockClick);       // 下推单据
            
            // Closing through this button goes to DobtnCloseClick, separate from the Closing
            // handler above, which runs on any close of the form.
            btnClose.Click += new EventHandler(action.DobtnCloseClick);

            //主单据
            edtBillDate.Change += new EventHandler(action.DoDataChange);
            // The bill date has two handlers. Change feeds the shared DoDataChange, and LostFocus
            // runs a date-specific check once the user leaves the field.
            edtBillDate.LostFocus += new EventHandler(action.DoBillDateLostFocus);

            edtBillNumber.Change += new EventHandler(action.DoDataChange);
            // The bill number editor's embedded button runs its own handler, apart from typing in
            // the field, which only reaches DoDataChange.
            edtBillNumber.ButtonClick += new EventHandler(action.DoedtBillNumberClick);

            edtBType.Change += new EventHandler(action.DoDataChange);
            // Each selector gets two handlers. Change marks the bill as edited, and
            // SelectorSelected handles the record the user picked, using the event's
            // SelectorSelectedEventArgs.
            edtBType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoBTypeSelected);

            edtEType.Change += new EventHandler(action.DoDataChange);
            edtEType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoETypeSelected);

            edtDType.Change += new EventHandler(action.DoDataChange);
            edtDType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoDTypeSelected);

            edtMType.Change += new EventHandler(action.DoDataChange);
            edtMType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoMTypeSelected);

            edtKType.Change += new EventHandler(action.DoDataChange);
            edtKType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoKTypeSelected);
            
            // The summary field also takes raw key presses. Its KeyDown handler receives WPF
            // KeyEventArgs from System.Windows.Input, so it can react to specific keys before or
            // beside the Change event.
            edtSummary.KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            edtSummary.Change += new EventHandler(action.DoDataChange);

            // All sixteen user-defined fields only report changes. None has a selection or focus
            // handler, so DoDataChange must cope with selector, date and number editors alike.
            edtUserDefined01.Change += new EventHandler(action.DoDataChange);
            edtUserDefined02.Change += new EventHandler(action.DoDataChange);
            edtUserDefined03.Change += new EventHandler(action.DoDataChange);
            edtUserDefined04.Change += new EventHandler(action.DoDataChange);
            edtUserDefined05.Change += new EventHandler(action.DoDataChange);
            edtUserDefined06.Change += new EventHandler(action.DoDataChange);
            edtUserDefined07.Change += new EventHandler(action.DoDataChange);
            edtUserDefined08.Change += new EventHandler(action.DoDataChange);
            edtUserDefined09.Change += new EventHandler(action.DoDataChange);
            edtUserDefined10.Change += new EventHandler(action.DoDataChange);

            edtUserDefined11.Change += new EventHandler(action.DoDataChange);
            edtUserDefined12.Change += new EventHandler(action.DoDataChange);
            edtUserDefined13.Change += new EventHandler(action.DoDataChange);

            edtUserDefined14.Change += new EventHandler(action.DoDataChange);
            edtUserDefined15.Change += new EventHandler(action.DoDataChange);
            edtUserDefined16.Change += new EventHandler(action.DoDataChange);
            
            // 明细
            MainGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            // A grid edit first raises CellBeginEdit, which goes to DoCellBeginEdit with the
            // cell's event arguments. Resulting changes reach the same DoDataChange used by the
            // header.
            MainGrid.Change += new EventHandler(action.DoDataChange);
            // The detail grid's context menu is handled by the action. The
            // DataGridContextMenuEventArgs it receives describe that menu request.
            MainGrid.ContextMenu += new EventHandler<DataGridContextMenuEventArgs>(action.DoContextMenu);

        }
    }
}
