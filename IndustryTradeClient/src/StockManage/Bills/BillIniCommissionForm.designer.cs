using System;
using System.Windows;
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.StockManage.Bills
{
    public partial class BillIniCommissionForm : Form
    {
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnIntfCommon;

        internal PopupMenu pmIntfBillMenu;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable LbTitle;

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

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;

        //CarpaDesignerExcludeStart
        protected override void InitializeAction()
        {
            btnNew = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
            btnModify = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            btnCancel = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");
            btnDelete = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            btnSave = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            btnIntfCommon = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton>("btnIntfCommon");
            pmIntfBillMenu = GetControl<PopupMenu>("pmIntfBillMenu");
            btnPrint = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnClose = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            LbTitle = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("LbTitle");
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
            hbImgBtn1 = GetControl<HBlock>("hbImgBtn1");
            edtMType = GetControl<XWSelectorEdit>("edtMType");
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
            MainGrid = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");
            BillIniCommissionAction action = (BillIniCommissionAction)Action;
            Closing += action.DoFormCloseing;
            Loading += action.DoFormLoading;
            Loaded += action.DoFormLoaded;
            btnNew.Click += action.DobtnNewClick;
            btnModify.Click += action.DobtnModifyClick;
            btnCancel.Click += action.DobtnCancelClick;
            btnDelete.Click += action.DobtnDeleteClick;
            btnSave.Click += action.DobtnSaveClick;
            btnClose.Click += action.DobtnCloseClick;
            edtBillDate.Change += action.DoDataChange;
            edtBillDate.LostFocus += action.DoBillDateLostFocus;
            edtBillNumber.Change += action.DoDataChange;
            edtBillNumber.ButtonClick += action.DoedtBillNumberClick;
            edtBType.Change += action.DoDataChange;
            edtBType.SelectorSelected += action.DoBTypeSelected;
            edtEType.Change += action.DoDataChange;
            edtEType.SelectorSelected += action.DoETypeSelected;
            edtDType.Change += action.DoDataChange;
            edtDType.SelectorSelected += action.DoDTypeSelected;
            edtMType.Change += action.DoDataChange;
            edtMType.SelectorSelected += action.DoMTypeSelected;
            //摘要
            edtSummary.KeyDown += action.DoSummaryKeyDown;
            edtSummary.Change += action.DoDataChange;
            //用户定义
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
            //表格
            MainGrid.CellBeginEdit += action.DoCellBeginEdit;
            MainGrid.Change += action.DoDataChange;
            MainGrid.ContextMenu += action.DoContextMenu;
        }
        //CarpaDesignerExcludeEnd
    }
}
