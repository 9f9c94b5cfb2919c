/*
 * Connects a sale order bill window to its BillSaleOrderAction. InitializeAction looks up the
 * toolbar buttons, popup menus, menu items, header editors, the sixteen user-defined editors and
 * the main grid by name. It then casts Action and routes form lifecycle, button, menu, editor and
 * grid events to action methods. Several entry points share a handler: the save button and its
 * Save menu item, the audit button and its Audit menu item, and the Change events of the header
 * editors, user-defined editors and grid, which all go to DoDataChange.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

using IndustryTradeClient;
using ClientCommonLibrary;


using Galbenia.Windows.Controls.Primitives;

namespace IndustryTradeClient.SaleManage.Bills
{
    public class BillSaleOrderForm : Form
    {
        /// <summary>
        /// Fields follow a pattern of toolbar button, then its popup menu, then that menu's items,
        /// in the same order as the lookups in InitializeAction.
        /// </summary>
        internal CMToolButton btnNew;
        internal CMToolButton btnModify;
        internal CMToolButton btnCancel;
        internal CMToolButton btnDelete;
        internal CMToolButton btnSave;
        internal PopupMenu pmSaveBill;
        internal MenuItem meSaveBill;
        internal MenuItem meSaveToDraft;
        internal CMToolButton btnAuditing;
        internal PopupMenu pmAuditBill;
        internal MenuItem meAuditBill;
        internal MenuItem meUnAuditBill;
        internal MenuItem meReAuditBill;
        internal CMToolButton btnLoadFromOther;
        internal CMToolMenuButton btnBuildBill;
        internal PopupMenu pmnBuildBill;
        internal MenuItem pmiToBillSale;
        internal MenuItem pmiToBillCommission;
        internal MenuItem pmiToBillBuyOrder;
        internal CMToolMenuButton btnCopyBill;
        internal PopupMenu pmCopyBill;
        internal CMToolMenuButton btnOperation;
        internal PopupMenu pmOperation;
        internal MenuItem meLoadTemplate;
        internal MenuItem meForceClose;
        internal MenuItem meSubscription;
        internal MenuItem meProductCalcQty;
        internal MenuItem meMaterialShortCalc;
        internal CMToolMenuButton btnView;
        internal PopupMenu pmView;
        internal MenuItem meViewPrevBill;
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
        internal XWSelectorEdit edtKType;
        internal XWSelectorEdit edtMType;
        internal DateEdit dtpGatheringDate;
        internal TextEdit lbArAp;
        internal HBlock hbImgBtn1;
        internal XWSelectorEdit edtSummary;
        internal VBlock blkUserDefined;
        /// <summary>
        /// The sixteen user-defined fields are split by editor type: 01 to 10 are selector editors,
        /// 11 to 13 date editors and 14 to 16 number editors. Each one's lookup string carries its
        /// number, so the numbering must stay in step with the layout.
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
        internal CMXWGrid MainGrid;

        #region 弹出代码
        /// <summary>
        /// Every lookup runs before the first += because subscribing through a field that is still
        /// null throws a NullReferenceException. Any control added later must likewise be fetched
        /// before it is wired.
        /// </summary>
        protected override void InitializeAction()
        {
            // Each lookup key is a literal string, so renaming a control in the layout means
            // changing its string here as well.
            btnNew = GetControl<CMToolButton>("btnNew");
            btnModify = GetControl<CMToolButton>("btnModify");
            btnCancel = GetControl<CMToolButton>("btnCancel");
            btnDelete = GetControl<CMToolButton>("btnDelete");
            btnSave = GetControl<CMToolButton>("btnSave");
            pmSaveBill = GetControl<PopupMenu>("pmSaveBill");
            meSaveBill = GetControl<MenuItem>("meSaveBill");
            meSaveToDraft = GetControl<MenuItem>("meSaveToDraft");

            btnAuditing = GetControl<CMToolButton>("btnAuditing");
            pmAuditBill = GetControl<PopupMenu>("pmAuditBill");
            meAuditBill = GetControl<MenuItem>("meAuditBill");
            meUnAuditBill = GetControl<MenuItem>("meUnAuditBill");
            meReAuditBill = GetControl<MenuItem>("meReAuditBill");
            btnLoadFromOther = GetControl<CMToolButton>("btnLoadFromOther");
            btnBuildBill = GetControl<CMToolMenuButton>("btnBuildBill");
            pmnBuildBill = GetControl<PopupMenu>("pmnBuildBill");
            pmiToBillSale = GetControl<MenuItem>("pmiToBillSale");
            pmiToBillCommission = GetControl<MenuItem>("pmiToBillCommission");
            pmiToBillBuyOrder = GetControl<MenuItem>("pmiToBillBuyOrder");
            btnCopyBill = GetControl<CMToolMenuButton>("btnCopyBill");
            pmCopyBill = GetControl<PopupMenu>("pmCopyBill");
            btnOperation = GetControl<CMToolMenuButton>("btnOperation");
            pmOperation = GetControl<PopupMenu>("pmOperation");
            meLoadTemplate = GetControl<MenuItem>("meLoadTemplate");
            meForceClose = GetControl<MenuItem>("meForceClose");
            meSubscription = GetControl<MenuItem>("meSubscription");
            meProductCalcQty = GetControl<MenuItem>("meProductCalcQty");
            meMaterialShortCalc = GetControl<MenuItem>("meMaterialShortCalc");
            btnView = GetControl<CMToolMenuButton>("btnView");
            pmView = GetControl<PopupMenu>("pmView");
            meViewPrevBill = GetControl<MenuItem>("meViewPrevBill");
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
            edtKType = GetControl<XWSelectorEdit>("edtKType");
            edtMType = GetControl<XWSelectorEdit>("edtMType");
            dtpGatheringDate = GetControl<DateEdit>("dtpGatheringDate");
            lbArAp = GetControl<TextEdit>("lbArAp");
            hbImgBtn1 = GetControl<HBlock>("hbImgBtn1");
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

            // The explicit cast throws InvalidCastException unless the form's Action really is a
            // BillSaleOrderAction.
            BillSaleOrderAction action = (BillSaleOrderAction)Action;
            // Closing, Loading and Loaded each get their own handler; the order in which they are
            // subscribed here does not decide the order in which the form raises them.
            this.Closing += action.DoFormCloseing;
            this.Loading += action.DoFormLoading;
            this.Loaded += action.DoFormLoaded;
            btnNew.Click += action.DobtnNewClick;
            btnModify.Click += action.DobtnModifyClick;
            btnCancel.Click += action.DobtnCancelClick;
            btnDelete.Click += action.DobtnDeleteClick;
            // The toolbar Save button and the Save item in pmSaveBill run the same DobtnSaveClick,
            // so both paths behave the same. Saving to draft is a separate method,
            // DobtnSaveAsClick.
            btnSave.Click += action.DobtnSaveClick;
            meSaveBill.Click += action.DobtnSaveClick;
            meSaveToDraft.Click += action.DobtnSaveAsClick;
            // Auditing follows the same pattern: the button and meAuditBill share DobtnAuditing,
            // while unaudit and reaudit each have a method of their own.
            btnAuditing.Click += action.DobtnAuditing;
            meAuditBill.Click += action.DobtnAuditing;
            meUnAuditBill.Click += action.DobtnUnAuditing;
            meReAuditBill.Click += action.DobtnReAuditing;
            btnLoadFromOther.Click += action.DobtnLoadFromOtherClick;
            // Each build-bill menu item routes to its own action method, one per target bill.
            pmiToBillSale.Click += action.DopmiToBillSaleClick;
            pmiToBillCommission.Click += action.DopmiToBillCommissionClick;
            pmiToBillBuyOrder.Click += action.DopmiToBillBuyOrderClick;
            // The operation menu items each map to a separate action method, with none shared
            // between them.
            meLoadTemplate.Click += action.DobtnLoadTemplateClick;
            meForceClose.Click += action.DobtnForceClose;
            meSubscription.Click += action.DobtnSubscription;
            meProductCalcQty.Click += action.DobtnProductCalcQty;
            meMaterialShortCalc.Click += action.DobtnMaterialShortCalc;
          
            // Clicking btnClose runs DobtnCloseClick, which is distinct from the Closing handler
            // subscribed on the form itself.
            btnClose.Click += action.DobtnCloseClick;
            // The bill date reports each edit to DoDataChange like the other editors, and also
            // runs DoBillDateLostFocus when focus leaves the field.
            edtBillDate.Change += action.DoDataChange;
            edtBillDate.LostFocus += action.DoBillDateLostFocus;
            edtBillNumber.Change += action.DoDataChange;
            // The bill number editor's button raises ButtonClick, which is handled apart from the
            // text edits that raise Change.
            edtBillNumber.ButtonClick += action.DoedtBillNumberClick;
            edtBType.Change += action.DoDataChange;
            // edtBType is the only selector here with a SelectorInit handler as well as a
            // SelectorSelected one.
            edtBType.SelectorInit += action.DoBtypeSelectorInit;
            edtBType.SelectorSelected += action.DoBTypeSelected;
            // The E, D, K and M selectors each pair the shared DoDataChange with their own
            // selection handler.
            edtEType.Change += action.DoDataChange;
            edtEType.SelectorSelected += action.DoETypeSelected;
            edtDType.Change += action.DoDataChange;
            edtDType.SelectorSelected += action.DoDTypeSelected;
            edtKType.Change += action.DoDataChange;
            edtKType.SelectorSelected += action.DoKTypeSelected;
            edtMType.Change += action.DoDataChange;
            edtMType.SelectorSelected += action.DoMTypeSelected;
            dtpGatheringDate.Change += action.DoDataChange;
            // The summary editor gets KeyDown instead of a selection handler, plus the shared
            // DoDataChange.
            edtSummary.KeyDown += action.DoSummaryKeyDown;
            edtSummary.Change += action.DoDataChange;
            // All sixteen user-defined editors feed the single DoDataChange, so that method cannot
            // rely on knowing which editor changed from its subscription alone.
            edtUserDefined01.Change += action.DoDataChange;
            edtUserDefined02.Change += action.DoDataChange;
            edtUserDefined03.Change += action.DoDataChange;
            edtUserDefined04.Change += action.DoDataChange;
            edtUserDefined05.Change += action.DoDataChange;
            edtUserDefined06.Change += action.DoDataChange;
            edtUserDefined07.Change += action.DoDataChange;
            edtUserDefined08.Change += action.DoDataChange;
            edtUserDefined09.Change += action.DoDataChange;
            edtUserDefined10.Change += action.DoDataChange;
            edtUserDefined11.Change += action.DoDataChange;
            edtUserDefined12.Change += action.DoDataChange;
            edtUserDefined13.Change += action.DoDataChange;
            edtUserDefined14.Change += action.DoDataChange;
            edtUserDefined15.Change += action.DoDataChange;
            edtUserDefined16.Change += action.DoDataChange;
            // The main grid gets CellBeginEdit and ContextMenu handlers of its own, and its Change
            // goes to the same DoDataChange as the header fields.
            MainGrid.CellBeginEdit += action.DoCellBeginEdit;
            MainGrid.Change += action.DoDataChange;
            MainGrid.ContextMenu += action.DoContextMenu;
        }
        #endregion
    }
}
