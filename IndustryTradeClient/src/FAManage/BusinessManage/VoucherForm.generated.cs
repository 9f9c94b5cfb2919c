namespace IndustryTradeClient.FAManage.BusinessManage
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;

    /// <summary>
    /// Binds the controls of this voucher screen to fields and routes their events to a
    /// VoucherAction. Only wiring lives here; every command's behaviour is in the action class.
    /// </summary>
    public class VoucherForm : Form
    {
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnAdd;
        internal CMPopupMenu pmNew;
        internal MenuItem miAdd;
        internal MenuItem miOfenVoucher;
        internal MenuItem miImpVoucher;
        internal CMToolButton btnSave;
        internal CMPopupMenu pmSave;
        internal MenuItem miSave;
        internal MenuItem miSaveOfen;
        internal CMToolButton btnDelete;
        internal CMToolMenuButton btnEntry;
        internal CMPopupMenu pmEntry;
        internal MenuItem miInsertRow;
        internal MenuItem miDeleteRow;
        internal MenuItem miDLSwitch;
        internal CMToolButton btnAutoBalance;
        internal CMPopupMenu pmBalance;
        internal MenuItem miAutoBalance;
        internal MenuItem miForeignEqual;
        internal CMToolButton btnCopy;
        internal CMToolButton btnCheck;
        internal CMPopupMenu pmCheck;
        internal MenuItem miCheck;
        internal MenuItem miUnCheck;
        internal CMToolButton btnCashSign;
        internal CMToolMenuButton btnOperation;
        internal CMPopupMenu pmOperation;
        internal MenuItem miRed;
        internal MenuItem miCancellation;
        internal MenuItem miCheckError;
        internal MenuItem miCashFlow;
        internal MenuItem miAssDetail;
        internal MenuItem miCleanup;
        internal MenuItem miExpVoucher;
        internal CMToolMenuButton btnView;
        internal CMPopupMenu pmView;
        internal MenuItem miViewBalace;
        internal MenuItem miATypeDetail;
        internal MenuItem miQuery;
        internal MenuItem miLoadVoucher;
        internal MenuItem miViewOtherVoucher;
        internal MenuItem miSourceBill;
        internal MenuItem miDepartmentDetail;
        internal MenuItem miItemDetail;
        internal MenuItem miPeriod;
        internal CMToolButton btnAttach;
        internal CMToolButton btnPrior;
        internal CMPopupMenu pmPrior;
        internal MenuItem miPrior;
        internal MenuItem miFirst;
        internal CMToolButton btnNext;
        internal CMPopupMenu pmNext;
        internal MenuItem miNext;
        internal MenuItem miLast;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal HPanel pnlGrid;

        /// <summary>
        /// Looks up every control by the exact name it was given in the form layout, so renaming a
        /// control there without changing the string here breaks the lookup.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnAdd = this.GetControl<CMToolButton>("btnAdd");
            this.pmNew = this.GetControl<CMPopupMenu>("pmNew");
            this.miAdd = this.GetControl<MenuItem>("miAdd");
            this.miOfenVoucher = this.GetControl<MenuItem>("miOfenVoucher");
            this.miImpVoucher = this.GetControl<MenuItem>("miImpVoucher");
            this.btnSave = this.GetControl<CMToolButton>("btnSave");
            this.pmSave = this.GetControl<CMPopupMenu>("pmSave");
            this.miSave = this.GetControl<MenuItem>("miSave");
            this.miSaveOfen = this.GetControl<MenuItem>("miSaveOfen");
            this.btnDelete = this.GetControl<CMToolButton>("btnDelete");
            this.btnEntry = this.GetControl<CMToolMenuButton>("btnEntry");
            this.pmEntry = this.GetControl<CMPopupMenu>("pmEntry");
            this.miInsertRow = this.GetControl<MenuItem>("miInsertRow");
            this.miDeleteRow = this.GetControl<MenuItem>("miDeleteRow");
            this.miDLSwitch = this.GetControl<MenuItem>("miDLSwitch");
            this.btnAutoBalance = this.GetControl<CMToolButton>("btnAutoBalance");
            this.pmBalance = this.GetControl<CMPopupMenu>("pmBalance");
            this.miAutoBalance = this.GetControl<MenuItem>("miAutoBalance");
            this.miForeignEqual = this.GetControl<MenuItem>("miForeignEqual");
            this.btnCopy = this.GetControl<CMToolButton>("btnCopy");
            this.btnCheck = this.GetControl<CMToolButton>("btnCheck");
            this.pmCheck = this.GetControl<CMPopupMenu>("pmCheck");
            this.miCheck = this.GetControl<MenuItem>("miCheck");
            this.miUnCheck = this.GetControl<MenuItem>("miUnCheck");
            this.btnCashSign = this.GetControl<CMToolButton>("btnCashSign");
            this.btnOperation = this.GetControl<CMToolMenuButton>("btnOperation");
            this.pmOperation = this.GetControl<CMPopupMenu>("pmOperation");
            this.miRed = this.GetControl<MenuItem>("miRed");
            this.miCancellation = this.GetControl<MenuItem>("miCancellation");
            this.miCheckError = this.GetControl<MenuItem>("miCheckError");
            this.miCashFlow = this.GetControl<MenuItem>("miCashFlow");
            this.miAssDetail = this.GetControl<MenuItem>("miAssDetail");
            this.miCleanup = this.GetControl<MenuItem>("miCleanup");
            this.miExpVoucher = this.GetControl<MenuItem>("miExpVoucher");
            this.btnView = this.GetControl<CMToolMenuButton>("btnView");
            this.pmView = this.GetControl<CMPopupMenu>("pmView");
            this.miViewBalace = this.GetControl<MenuItem>("miViewBalace");
            this.miATypeDetail = this.GetControl<MenuItem>("miATypeDetail");
            this.miQuery = this.GetControl<MenuItem>("miQuery");
            this.miLoadVoucher = this.GetControl<MenuItem>("miLoadVoucher");
            this.miViewOtherVoucher = this.GetControl<MenuItem>("miViewOtherVoucher");
            this.miSourceBill = this.GetControl<MenuItem>("miSourceBill");
            this.miDepartmentDetail = this.GetControl<MenuItem>("miDepartmentDetail");
            this.miItemDetail = this.GetControl<MenuItem>("miItemDetail");
            this.miPeriod = this.GetControl<MenuItem>("miPeriod");
            this.btnAttach = this.GetControl<CMToolButton>("btnAttach");
            this.btnPrior = this.GetControl<CMToolButton>("btnPrior");
            this.pmPrior = this.GetControl<CMPopupMenu>("pmPrior");
            this.miPrior = this.GetControl<MenuItem>("miPrior");
            this.miFirst = this.GetControl<MenuItem>("miFirst");
            this.btnNext = this.GetControl<CMToolButton>("btnNext");
            this.pmNext = this.GetControl<CMPopupMenu>("pmNext");
            this.miNext = this.GetControl<MenuItem>("miNext");
            this.miLast = this.GetControl<MenuItem>("miLast");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.pnlGrid = this.GetControl<HPanel>("pnlGrid");
            // The cast assumes the form's Action is a VoucherAction; any other action type makes
            // this cast throw before a single event is wired.
            VoucherAction action = ((VoucherAction)(this.Action));
            // Closing passes CancelEventArgs, so the handler can stop the form from closing;
            // Closed is only raised once closing has gone ahead.
#if VOUCHER_WORKBENCH
            base.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.VoucherFormClosing);
#endif
            base.Closed += new System.EventHandler(action.VoucherFormClosed);
            // Toolbar buttons and their popup menu items share one handler, so a click on either
            // does the same thing. Change them together or the two entry points drift apart.
            this.btnAdd.Click += new System.EventHandler(action.btnAdd_Click);
            this.miAdd.Click += new System.EventHandler(action.btnAdd_Click);
            this.miOfenVoucher.Click += new System.EventHandler(action.btnOfenVoucher_Click);
            this.miImpVoucher.Click += new System.EventHandler(action.miImpVoucher_Click);
            this.btnSave.Click += new System.EventHandler(action.btnSave_Click);
            this.miSave.Click += new System.EventHandler(action.btnSave_Click);
            this.miSaveOfen.Click += new System.EventHandler(action.btnSaveOfen_Click);
            // The Delete button is wired to a handler named like a menu item; the handler name is
            // kept as the action class declares it.
            this.btnDelete.Click += new System.EventHandler(action.miDelete_Click);
            this.miInsertRow.Click += new System.EventHandler(action.btnInsertRow_Click);
            this.miDeleteRow.Click += new System.EventHandler(action.btnDeleteRow_Click);
            this.miDLSwitch.Click += new System.EventHandler(action.miDLSwitch_Click);
            this.btnAutoBalance.Click += new System.EventHandler(action.btnAutoBalance_Click);
            this.miAutoBalance.Click += new System.EventHandler(action.btnAutoBalance_Click);
            this.miForeignEqual.Click += new System.EventHandler(action.miForeignEqual_Click);
            // This handler name has no underscore, unlike most here; it must match the
            // VoucherAction member exactly or the build fails.
            this.btnCopy.Click += new System.EventHandler(action.btnCopyClick);
            this.btnCheck.Click += new System.EventHandler(action.btnCheck_Click);
            this.miCheck.Click += new System.EventHandler(action.btnCheck_Click);
            this.miUnCheck.Click += new System.EventHandler(action.btnUnCheck_Click);
            this.btnCashSign.Click += new System.EventHandler(action.btnCashSign_Click);
            // Items on the Operation and View menus have no toolbar twin, so the menu item is
            // their only entry point.
            this.miRed.Click += new System.EventHandler(action.miRed_Click);
#if VOUCHER_WORKBENCH
            this.miCancellation.Click += new System.EventHandler(action.miCancellation_Click);
#endif
            this.miCheckError.Click += new System.EventHandler(action.btnCheckError_Click);
            this.miCashFlow.Click += new System.EventHandler(action.btnCashFlow_Click);
            this.miAssDetail.Click += new System.EventHandler(action.miAssDetail_Click);
            this.miCleanup.Click += new System.EventHandler(action.miCleanUp_Click);
            this.miExpVoucher.Click += new System.EventHandler(action.miExpVoucher_Click);
            this.miViewBalace.Click += new System.EventHandler(action.miViewBalance_Click);
            this.miATypeDetail.Click += new System.EventHandler(action.miATypeDetail_Click);
            this.miQuery.Click += new System.EventHandler(action.btnQuery_Click);
            this.miLoadVoucher.Click += new System.EventHandler(action.miLoadVoucher_Click);
            // The handler named DobtnViewOtherVoucherClick is used as declared on the action.
            this.miViewOtherVoucher.Click += new System.EventHandler(action.DobtnViewOtherVoucherClick);
            this.miSourceBill.Click += new System.EventHandler(action.btnSourceBill_Click);
            this.miDepartmentDetail.Click += new System.EventHandler(action.miDeptDetail_Click);
            this.miItemDetail.Click += new System.EventHandler(action.miItemDetail_Click);
            this.miPeriod.Click += new System.EventHandler(action.miPeriod_Click);
            this.btnAttach.Click += new System.EventHandler(action.btnAttach_Click);
            // Prior and Next each carry a popup: the button and the first menu item step one
            // voucher, while the second item jumps to the first or last voucher.
            this.btnPrior.Click += new System.EventHandler(action.btnPrior_Click);
            this.miPrior.Click += new System.EventHandler(action.btnPrior_Click);
            this.miFirst.Click += new System.EventHandler(action.btnFirst_Click);
            this.btnNext.Click += new System.EventHandler(action.btnNext_Click);
            this.miNext.Click += new System.EventHandler(action.btnNext_Click);
            this.miLast.Click += new System.EventHandler(action.btnLast_Click);
            this.btnHelp.Click += new System.EventHandler(action.btnHelp_Click);
            // Close runs the exit handler; the Closing handler above still runs when the form
            // actually closes.
            this.btnClose.Click += new System.EventHandler(action.miExit_Click);
        }
    }
}
