/*
 * Wires a bill editing screen in the purchase area to a BillBuyQMCheckAction. It fetches every
 * toolbar button, popup menu item, header editor, user-defined editor and both grids by name, then
 * routes their events to matching action methods. Form Loading, Loaded and Closing also go to the
 * action, so creating, saving, auditing and pushing bills onward all live there; this class only
 * connects controls to it. Every Change event on the form funnels into one shared handler,
 * DoDataChange.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BasicInfo;
namespace IndustryTradeClient.BuyManage.Bills
{
    public class BillBuyQMCheckForm : Form
    {
        /// <summary>
        /// These fields are null until InitializeAction fills them, so any code that touches them
        /// earlier would hit a NullReferenceException.
        /// </summary>
        internal CMToolButton btnNew;
        internal CMToolButton btnModify;
        internal CMToolButton btnCancel;
        internal CMToolButton btnDelete;
        internal CMToolButton btnSave;
        internal CMToolButton btnAuditing;
        /// <summary>
        /// Audit, unaudit and re-audit each come from their own menu item further down; the popup
        /// menu field itself is only looked up.
        /// </summary>
        internal PopupMenu pmAuditBill;
        internal MenuItem meAuditBill;
        internal MenuItem meUnAuditBill;
        internal MenuItem meReAuditBill;
        internal CMToolButton btnLoadFromOther;
        /// <summary>
        /// btnBuildBill, btnOperation, btnView and btnIntfCommon are menu buttons with no Click of
        /// their own here. Only pmiToBillBuy, pmiToBillInStock and btnReport get click handlers;
        /// meViewPrevBill, meViewNextBill and pmIntfBillMenu get none in this class.
        /// </summary>
        internal CMToolMenuButton btnBuildBill;
        internal PopupMenu pmnBuildBill;
        internal MenuItem pmiToBillBuy;
        internal MenuItem pmiToBillInStock;
        internal CMToolMenuButton btnOperation;
        internal PopupMenu pmOperation;
        /// <summary>
        /// btnReport is declared and looked up as a MenuItem, not a toolbar button, so its Click is
        /// a menu item click.
        /// </summary>
        internal MenuItem btnReport;
        internal CMToolMenuButton btnView;
        internal PopupMenu pmView;
        internal MenuItem meViewPrevBill;
        internal MenuItem meViewNextBill;
        internal CMToolMenuButton btnIntfCommon;
        internal PopupMenu pmIntfBillMenu;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnClose;
        /// <summary>
        /// LbTitle, imgAudit, imgBillMark, ckbShowPopTip, lbPrintCount and lbAuditor are looked up,
        /// but no handler is attached to any of them in this method.
        /// </summary>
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
        internal HBlock hbImgBtn1;
        internal XWSelectorEdit edtMType;
        internal XWSelectorEdit edtSummary;
        /// <summary>
        /// blkUserDefined is looked up as a VBlock but gets no event. The editors inside it are
        /// wired one by one below.
        /// </summary>
        internal VBlock blkUserDefined;
        /// <summary>
        /// Of the sixteen user-defined editors, 01–10 are selectors, 11–13 are dates and 14–16 are
        /// numbers. All sixteen report edits only through DoDataChange.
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
        internal CMXWGrid OtherGrid;

        /// <summary>
        /// Works in two passes: first it resolves every field by its markup name, then it
        /// subscribes handlers. Reversing the passes would subscribe on null fields and throw.
        /// </summary>
        protected override void InitializeAction()
        {
            // The cast throws InvalidCastException if Action is not a BillBuyQMCheckAction, and
            // every handler below is a method of that type.
            var action = (BillBuyQMCheckAction)Action;
            this.btnNew = this.GetControl<CMToolButton>("btnNew");
            this.btnModify = this.GetControl<CMToolButton>("btnModify");
            this.btnCancel = this.GetControl<CMToolButton>("btnCancel");
            this.btnDelete = this.GetControl<CMToolButton>("btnDelete");
            this.btnSave = this.GetControl<CMToolButton>("btnSave");
            this.btnAuditing = this.GetControl<CMToolButton>("btnAuditing");
            this.pmAuditBill = this.GetControl<PopupMenu>("pmAuditBill");
            this.meAuditBill = this.GetControl<MenuItem>("meAuditBill");
            this.meUnAuditBill = this.GetControl<MenuItem>("meUnAuditBill");
            this.meReAuditBill = this.GetControl<MenuItem>("meReAuditBill");
            this.btnLoadFromOther = this.GetControl<CMToolButton>("btnLoadFromOther");
            this.btnBuildBill = this.GetControl<CMToolMenuButton>("btnBuildBill");
            this.pmnBuildBill = this.GetControl<PopupMenu>("pmnBuildBill");
            this.pmiToBillBuy = this.GetControl<MenuItem>("pmiToBillBuy");
            this.pmiToBillInStock = this.GetControl<MenuItem>("pmiToBillInStock");
            this.btnOperation = this.GetControl<CMToolMenuButton>("btnOperation");
            this.pmOperation = this.GetControl<PopupMenu>("pmOperation");
            this.btnReport = this.GetControl<MenuItem>("btnReport");
            this.btnView = this.GetControl<CMToolMenuButton>("btnView");
            this.pmView = this.GetControl<PopupMenu>("pmView");
            this.meViewPrevBill = this.GetControl<MenuItem>("meViewPrevBill");
            this.meViewNextBill = this.GetControl<MenuItem>("meViewNextBill");
            this.btnIntfCommon = this.GetControl<CMToolMenuButton>("btnIntfCommon");
            this.pmIntfBillMenu = this.GetControl<PopupMenu>("pmIntfBillMenu");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.LbTitle = this.GetControl<CMTitleLable>("LbTitle");
            this.imgAudit = this.GetControl<Image>("imgAudit");
            this.imgBillMark = this.GetControl<Image>("imgBillMark");
            this.ckbShowPopTip = this.GetControl<CheckBox>("ckbShowPopTip");
            this.lbPrintCount = this.GetControl<Label>("lbPrintCount");
            this.edtBillDate = this.GetControl<DateEdit>("edtBillDate");
            this.edtBillNumber = this.GetControl<ButtonEdit>("edtBillNumber");
            this.lbAuditor = this.GetControl<Label>("lbAuditor");
            this.edtBType = this.GetControl<XWSelectorEdit>("edtBType");
            this.edtEType = this.GetControl<XWSelectorEdit>("edtEType");
            this.edtDType = this.GetControl<XWSelectorEdit>("edtDType");
            this.hbImgBtn1 = this.GetControl<HBlock>("hbImgBtn1");
            this.edtMType = this.GetControl<XWSelectorEdit>("edtMType");
            this.edtSummary = this.GetControl<XWSelectorEdit>("edtSummary");
            this.blkUserDefined = this.GetControl<VBlock>("blkUserDefined");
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
            this.MainGrid = this.GetControl<CMXWGrid>("MainGrid");
            this.OtherGrid = this.GetControl<CMXWGrid>("OtherGrid");

            // The subscription passes DoFormCloseing a CancelEventArgs, whose Cancel flag is the
            // means a handler has to ask that the form stay open.
            this.Closing += new EventHandler<CancelEventArgs>(action.DoFormCloseing);
            // Loading and Loaded go to different handlers, so setup split between DoFormLoading
            // and DoFormLoaded depends on the order in which the Form base raises them.
            this.Loading += new EventHandler(action.DoFormLoading);
            this.Loaded += new EventHandler(action.DoFormLoaded);
            this.btnNew.Click += new EventHandler(action.DobtnNewClick); //新增单据
            this.btnModify.Click += new EventHandler(action.DobtnModifyClick); //修改
            this.btnCancel.Click += new EventHandler(action.DobtnCancelClick); //放弃修改
            this.btnDelete.Click += new EventHandler(action.DobtnDeleteClick); //删除
            this.btnSave.Click += new EventHandler(action.DobtnSaveClick);  //保存
            // The toolbar audit button and the audit menu item share DobtnAuditing, so a change to
            // that handler affects both entry points.
            this.btnAuditing.Click += new EventHandler(action.DobtnAuditing); //审核
            this.meAuditBill.Click += new EventHandler(action.DobtnAuditing);//审核
            // Unaudit and re-audit each keep a handler distinct from DobtnAuditing.
            this.meUnAuditBill.Click += new EventHandler(action.DobtnUnAuditing); //弃审
            this.meReAuditBill.Click += new EventHandler(action.DobtnReAuditing); //反审
            this.btnLoadFromOther.Click += new EventHandler(action.DobtnLoadFromOtherClick); //复制
            this.pmiToBillBuy.Click += new EventHandler(action.DopmiToBillBuyClick); //下推-采购入库
            this.pmiToBillInStock.Click += new EventHandler(action.DopmiToBillInStockClick); //下推-采购订单
            this.btnReport.Click += new EventHandler(action.DobtnReportClick); //报表设计器
            this.btnClose.Click += new EventHandler(action.DobtnCloseClick); //关闭

            // Every Change subscription in this method goes to the single DoDataChange handler:
            // the header editors, all sixteen user-defined editors and both grids. That handler
            // can therefore tell these sources apart only by its sender argument.
            this.edtBillDate.Change += new EventHandler(action.DoDataChange);      //日期
            // The bill date also reports LostFocus to DoBillDateLostFocus, separately from its
            // Change event, which still goes to DoDataChange.
            this.edtBillDate.LostFocus += new EventHandler(action.DoBillDateLostFocus);
            this.edtBillNumber.Change += new EventHandler(action.DoDataChange); //单据编号
            // The bill number editor's button raises DoedtBillNumberClick, separately from the
            // editor's Change event.
            this.edtBillNumber.ButtonClick += new EventHandler(action.DoedtBillNumberClick);
            this.edtBType.Change += new EventHandler(action.DoDataChange); //往来单位
            // Of the four selector editors, only edtBType also subscribes to SelectorInit;
            // edtEType, edtDType and edtMType report only SelectorSelected.
            this.edtBType.SelectorInit += new EventHandler<SelectorInitEventArgs>(action.DoBtypeSelectorInit);
            this.edtBType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoBTypeSelected);
            this.edtEType.Change += new EventHandler(action.DoDataChange);//职员
            this.edtEType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoETypeSelected);
            this.edtDType.Change += new EventHandler(action.DoDataChange); //部门
            this.edtDType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoDTypeSelected);
            this.edtMType.Change += new EventHandler(action.DoDataChange); //币别
            this.edtMType.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoMTypeSelected);
            // The summary editor is the only control here with a KeyDown handler, and it still
            // reports value changes through Change as well.
            this.edtSummary.KeyDown += new EventHandler<KeyEventArgs>(action.DoSummaryKeyDown);
            this.edtSummary.Change += new EventHandler(action.DoDataChange);    //摘要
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
            // The two grids share DoContextMenu and DoDataChange but start cell edits through
            // separate handlers, DoMainGridCellBeginEdit and DoOtherGridCellBeginEdit, so per-grid
            // edit rules stay apart.
            this.MainGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoMainGridCellBeginEdit);
            this.MainGrid.Change += new EventHandler(action.DoDataChange);
            this.MainGrid.ContextMenu += new EventHandler<DataGridContextMenuEventArgs>(action.DoContextMenu);
            // Only MainGrid reports selection changes.
            this.MainGrid.SelectionChanged += new EventHandler(action.DoSelectionChanged);
            this.OtherGrid.CellBeginEdit += new EventHandler<DataGridCellBeginEditEventArgs>(action.DoOtherGridCellBeginEdit);
            this.OtherGrid.Change += new EventHandler(action.DoDataChange);
            this.OtherGrid.ContextMenu += new EventHandler<DataGridContextMenuEventArgs>(action.DoContextMenu);
            // Only OtherGrid reports AfterProcessSort, so work that must follow a sort runs for
            // that grid alone.
            this.OtherGrid.AfterProcessSort += new EventHandler(action.DoAfterProcessSort);
        }
    }
}
