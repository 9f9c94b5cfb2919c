using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace IndustryTradeClient.BuyManage.Bills
{
    public class BillBuyRequisitionForm : Galbenia.Windows.Controls.Form
    {
        public BillBuyRequisitionForm()
        {
        }

        /// <summary> 
        /// 设计器支持所必需的函数。
        /// 不要使用代码编辑器修改此函数的内容。
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
    
            this.btnNew = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
            this.btnModify = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnCancel = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");
            this.btnDelete = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnSave = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            this.pmSaveBill = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmSaveBill");
            this.meSaveBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveBill");
            this.meSaveToDraft = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meSaveToDraft");
            this.btnAuditing = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAuditing");
            this.pmAuditBill = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmAuditBill");
            this.meAuditBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meAuditBill");
            this.meUnAuditBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meUnAuditBill");
            this.meReAuditBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meReAuditBill");
            this.btnBuildBill = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnBuildBill");
            this.pmnBuildBill = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmnBuildBill");
            this.pmiToBillBuyOrder = base.GetControl<Galbenia.Windows.Controls.MenuItem>("pmiToBillBuyOrder");
            this.btnOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnOperation");
            this.pmOperation = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmOperation");
            this.meForceClose = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meForceClose");
            this.btnView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnView");
            this.pmView = base.GetControl<Galbenia.Windows.Controls.PopupMenu>("pmView");
            this.meViewNextBill = base.GetControl<Galbenia.Windows.Controls.MenuItem>("meViewNextBill");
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
            this.edtEType2 = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType2");
            this.edtDType2 = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType2");
            this.edtEType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            this.hbImgBtn1 = base.GetControl<Galbenia.Windows.Controls.HBlock>("hbImgBtn1");
            this.edtDType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
            this.edtMType = base.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtMType");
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
            
            BillBuyRequisitionAction action = (BillBuyRequisitionAction)Action;
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            this.Loading += new System.EventHandler(action.DoFormLoading);
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
            this.btnCancel.Click += new System.EventHandler(action.DobtnCancelClick);
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            this.btnSave.Click += new System.EventHandler(action.DobtnSaveClick);
            this.meSaveBill.Click += new System.EventHandler(action.DobtnSaveClick);
            this.meSaveToDraft.Click += new System.EventHandler(action.DobtnSaveAsClick);
            this.btnAuditing.Click += new System.EventHandler(action.DobtnAuditing);
            this.meAuditBill.Click += new System.EventHandler(action.DobtnAuditing);
            this.meUnAuditBill.Click += new System.EventHandler(action.DobtnUnAuditing);
            this.meReAuditBill.Click += new System.EventHandler(action.DobtnReAuditing);
            this.pmiToBillBuyOrder.Click += new System.EventHandler(action.DobtnBuildOrderClick);
            this.meForceClose.Click += new System.EventHandler(action.DobtnForceClose);
            this.btnClose.Click += new System.EventHandler(action.DobtnCloseClick);
            this.edtBillDate.Change += new System.EventHandler(action.DoDataChange);
            this.edtBillDate.LostFocus += new System.EventHandler(action.DoBillDateLostFocus);
            this.edtBillNumber.Change += new System.EventHandler(action.DoDataChange);
            this.edtBillNumber.ButtonClick += new System.EventHandler(action.DoedtBillNumberClick);
            this.edtEType2.Change += new System.EventHandler(action.DoDataChange);
            this.edtEType2.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoRequireETypeSelected);
            this.edtDType2.Change += new System.EventHandler(action.DoDataChange);
            this.edtDType2.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
            this.edtEType.Change += new System.EventHandler(action.DoDataChange);
            this.edtEType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
            this.edtDType.Change += new System.EventHandler(action.DoDataChange);
            this.edtDType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoDTypeSelected);
            this.edtMType.Change += new System.EventHandler(action.DoDataChange);
            this.edtMType.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoMTypeSelected);
            this.edtSummary.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoSummaryKeyDown);
            this.edtSummary.Change += new System.EventHandler(action.DoDataChange);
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
            this.MainGrid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            this.MainGrid.Change += new System.EventHandler(action.DoDataChange);
            this.MainGrid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);
        }

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        internal Galbenia.Windows.Controls.PopupMenu pmSaveBill;
        internal Galbenia.Windows.Controls.MenuItem meSaveBill;
        internal Galbenia.Windows.Controls.MenuItem meSaveToDraft;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAuditing;
        internal Galbenia.Windows.Controls.PopupMenu pmAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meUnAuditBill;
        internal Galbenia.Windows.Controls.MenuItem meReAuditBill;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnBuildBill;
        internal Galbenia.Windows.Controls.PopupMenu pmnBuildBill;
        internal Galbenia.Windows.Controls.MenuItem pmiToBillBuyOrder;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnOperation;
        internal Galbenia.Windows.Controls.PopupMenu pmOperation;
        internal Galbenia.Windows.Controls.MenuItem meForceClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnView;
        internal Galbenia.Windows.Controls.PopupMenu pmView;
        internal Galbenia.Windows.Controls.MenuItem meViewNextBill;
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
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType2;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDType2;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
        internal Galbenia.Windows.Controls.HBlock hbImgBtn1;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtMType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
        internal Galbenia.Windows.Controls.VBlock blkUserDefined;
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
