/*
 * Runs the window for bill type 25: it loads the form layout, binds header and grid controls, and
 * turns buttons on or off from the bill state, the edit mode and the user's permissions. Setup
 * starts in Initialize and DoFormLoading, then runs through the base action's override hooks.
 * Event handlers then edit rows, open pickers for product, stock, batch, unit and price, and pull
 * lines from type 151 bills into the grid. The fields oldBTypeId and arlimitCheckBId are shared by
 * the pull, copy, clear and customer-selection paths, so a customer change is noticed and the
 * credit lookup runs once per customer. Before save, DisposeBillData rewrites every detail into
 * base units with converted amounts, and FormatBillXml adds the serial numbers to the XML. Three
 * menu handlers ask the service for data to build bills of types 26, 30 and 47 from this one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.SaleManage.Bills.BillSelector;
using CommonClient.Common;
using CommonClient.Selector;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.SaleManage;
using CommonServer.Selector.Proxy;
using IndustryTradeServer.SaleManage.Bills.Proxy;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonServer.Bills.BillByStockNumberSelecor.Proxy;
using CommonClient.Bills.BillByStockNumberSelecor;
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeClient.SaleManage.Bills.BillCheck;
using CommonClient.CommonBox;


namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// The generic arguments tie this action to its form type and its service proxy, which the
    /// handlers below reach through Form and Service. Besides the base bill action, the class takes
    /// the ColumnSelectorPageParams and BillFillFuncs roles. The public methods SelectorPageParams,
    /// IsRowEmpty and CalcOneRow are the members it makes callable from outside.
    /// </summary>
    public class BillCommissionAction : BillParentAction<BillCommissionForm, BillCommissionServiceProxy>, ColumnSelectorPageParams,BillFillFuncs
    {
        /// <summary>
        /// Customer id from before the latest change. DoBtypeSelectorInit, SetBillNdx,
        /// LoadBillDataFromOther and LoadCopyData set it. DoBTypeSelected and
        /// DeleteOrderVchRelation compare the current header customer with it. An empty value means
        /// there was no earlier customer, and in that case DeleteOrderVchRelation(false) removes
        /// nothing.
        /// </summary>
        private string oldBTypeId = "";
        /// <summary>
        /// Customer id the credit lookup in DoBTypeSelected last ran for. Picking the same id again
        /// skips the service call. SetBillNdx sets it to the loaded customer so that customer is
        /// not checked again. ClearBillData sets it back to empty, so the first customer on a
        /// cleared bill is checked again.
        /// </summary>
        private string arlimitCheckBId = "";

        #region 窗体

        /// <summary>
        /// Wraps a form that already exists and hands it to the base. The parameterless constructor
        /// below leaves the form to the base class, which can obtain it through CreateForm.
        /// </summary>
        public BillCommissionAction(BillCommissionForm form) : base(form) { ; }

        public BillCommissionAction() { ; }

        /// <summary>
        /// Reads the window layout from the GAML file at this relative path into a typed form.
        /// Every control the class touches, such as edtBType, MainGrid and SerialGrid, must be
        /// declared in that layout.
        /// </summary>
        protected override BillCommissionForm CreateForm() { return GamlReader.LoadForm<BillCommissionForm>("SaleManage/Bills/BillCommission.gaml"); }

        #endregion

        #region 初始化

        /// <summary>
        /// Order matters here: the bill type is set first, then the base setup runs, then the
        /// titles, the initial edit mode and the menus are set, and last the automatic build and
        /// copy checks run, once the base has processed the open type.
        /// </summary>
        public override void Initialize()
        {
            // The type must be set before base.Initialize. SetBillClass passes FBills.vchtype to
            // BillCommissionXml, and DoFormLoading sets the same value 25 again for the same
            // reason.
            FBills.vchtype = 25;
            

            base.Initialize();

            // The window title and the large title label both take the name that GetBillName
            // returns for realvchtype. The label also gets the bill-window colour tag.
            Form.Title = GlobalStaticParams.GetBillName(FBills.realvchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.TLabelWordColorBillWindow;

            // A new window starts in the rebuild state. In SetButtonEnable this state enables
            // pulling lines from another bill and keeps printing disabled until the bill moves to
            // another state.
            BillModifyState = TBillModifyState.BillRebuild;

            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);  //初始化工具条
            // The base handles the open type here. AutoBuildSelf below acts only if
            // FBills.openType is still AutoBuildToThis after this call.
            ProcessBillOpenType();

            AutoBuildSelf();

            // LoadCopyData, further down, fills the header and grid when copy parameters are
            // supplied.
            AutoCopySelf();
        }

        #endregion

        #region 自动生成

        private void AutoBuildSelf()
        {
            // Only a window opened to receive a built bill is filled here. The open type goes back
            // to Normal first, so a later call does not fill the bill a second time.
            if (FBills.openType == TBillOpenType.AutoBuildToThis)
            {
                FBills.openType = TBillOpenType.Normal;
                // Filling is deferred to the dispatcher so it runs after the form finishes
                // initialising.
                Form.Dispatcher.BeginInvoke(delegate
                {
                    // The build data must carry at least one ndxData entry; its first one is the
                    // header.
                    HashObject ndxData = (HashObject)((IList)PageParams["ndxData"])[0];
                    // With isBuild true, SetBillNdx takes the header stock from ktypeid and
                    // kfullname, and only when ndxktypeid is set; otherwise it clears the header
                    // stock.
                    if (ndxData != null) {SetBillNdx(ndxData, true);}
                    // With isBuild true, LoadBillDataFromOther keeps the rows already on the grid,
                    // sets the header again from ndxData and adds every detail row without the
                    // same-source check. It ends by clearing FBillSerialNo, which is why the
                    // serial data is loaded after this call and not before it.
                    LoadBillDataFromOther(PageParams, true); 
                    
                    //处理序列号
                    LoadSerialInfo(PageParams.GetValue("serialdata", (IList)null), true);
                });
            }
        }

        #endregion

        #region 初始化

        /// <summary>
        /// 数据控件分配
        /// </summary>
        protected override void SetControlRelation()
        {
            // After the base relations are set, the shared base fields point at this form's
            // controls. Code that reads billDateEdit.Text, such as the product selector parameters
            // and the batch picker request, relies on this having run first.
            base.SetControlRelation();

            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;

            // The pop-up tip checkbox is handed to the base under ckShowPopTip.
            ckShowPopTip = Form.ckbShowPopTip;
        }

        protected override void ClearBillData()
        {
            // The base clear runs first. Only the credit-check marker is reset here; oldBTypeId
            // keeps its value.
            base.ClearBillData();
            arlimitCheckBId = "";
        }

        #endregion

        #region 挂接处理

        /// <summary>
        /// 功能处理类
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            // The XML builder is created with vchtype 25, which must already be set. FormatBillXml
            // later gives it the state and timestamp and has it build the save XML.
            FBillXml = new BillCommissionXml(FBills.vchtype);   //单据xml处理类
            // The checker receives the shared FBills and the form, so it sees the same bill data
            // that this action edits.
            FBillChecker = new BillCommissionChecker(FBills, Form);
        }

        /// <summary>
        /// 按钮是否可用设置
        /// </summary>
        protected override void SetButtonEnable()
        {
            // The base sets defaults first, and each assignment below overrides them. Several
            // buttons are worked out in stages, where a later line ANDs more conditions onto an
            // earlier result. Moving one statement can therefore change which states enable a
            // button.
            base.SetButtonEnable();

            // Save is allowed when modified, or when editing a draft, returned or auditing bill;
            // the save permission is applied further down.
            Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.BillModify
                || (BillModifyState == TBillModifyState.BillEdit && 
                (BillState == TBillState.BillDraft || BillState == TBillState.BillBack || BillState == TBillState.BillAuditing));

            // The save menu item follows the save button here. It is synced again at the end,
            // after the save permission has been ANDed in.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Cancel is available only while editing or modifying. Later rules read
            // !btnCancel.IsEnabled as "no edit in progress", so this line must come before them.
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.BillEdit || BillModifyState == TBillModifyState.BillModify;

            // BillUseAuditing chooses between two rule sets for save-to-draft and modify. In both
            // sets, modify ends up needing browse mode and a bill that is not in an end state.
            if (BillUseAuditing)
            {
                // With auditing on, save to draft stays available for draft, auditing, audit-error
                // and returned bills, or whenever save itself is enabled.
                Form.meSaveToDraft.IsEnabled = !(!Form.meSaveBill.IsEnabled && BillState != TBillState.BillDraft &&
                    BillState != TBillState.BillAuditing && BillState != TBillState.BillAuditErr) || BillState == TBillState.BillBack;

                // With the negation expanded, this allows a returned bill when the user has the
                // modify permission, or a draft when the user has the modify-draft permission. For
                // example, a returned bill without the modify permission gets false here.
                Form.btnModify.IsEnabled = !(BillState != TBillState.BillBack || !PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerModify])
                    || (BillState == TBillState.BillDraft && PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerModifyDraft]);

                // Modify is never allowed while an edit can still be cancelled, or when the bill
                // is in an end state.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled
                    && !FBills.isEndState;

                // The last auditing-mode step keeps only returned or draft bills shown in browse
                // mode. An auditing bill cannot be modified on this path, even when it can be
                // saved.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled
                    && (BillState == TBillState.BillBack || BillState == TBillState.BillDraft) && BillModifyState == TBillModifyState.BillBrowse;
            }
            else
            {
                // By De Morgan this is true when save is enabled and the state is not audit-error,
                // or when the bill is a draft, or when it is auditing. An audit-error bill with
                // save enabled therefore gets false.
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled || BillState == TBillState.BillAuditErr) && BillState != TBillState.BillDraft)
                    || BillState == TBillState.BillAuditing;

                // With the negation expanded: a returned or auditing bill needs the modify
                // permission, and a draft needs the modify-draft permission.
                Form.btnModify.IsEnabled = !((BillState != TBillState.BillBack && BillState != TBillState.BillAuditing) || !PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerModify])
                    || (BillState == TBillState.BillDraft && PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerModifyDraft]);

                // Next, modify requires that no edit is in progress, that the user holds at least
                // one of the two modify permissions, and that the bill is not in an end state.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled
                    && (PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerModify]
                    || PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerModifyDraft])
                    && !FBills.isEndState;

                // Without auditing, only auditing or draft bills in browse mode stay modifiable.
                // Returned bills, which the auditing branch allows, drop out here.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled
                    && (BillState == TBillState.BillAuditing || BillState == TBillState.BillDraft) && BillModifyState == TBillModifyState.BillBrowse;
            }

            // An auditing bill that is not an opening bill cannot be modified once the period is
            // closed.
            if ((BillState == TBillState.BillAuditing && !IsIniBill()) && isEndPeriod == true)
            {
                // Inside this branch isEndPeriod is true, so this assignment turns modify off.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }

            // Building follow-up bills from the menu is possible only for an auditing bill shown
            // in browse mode.
            Form.btnBuildBill.IsEnabled = BillState == TBillState.BillAuditing && BillModifyState == TBillModifyState.BillBrowse
                && BillState == TBillState.BillAuditing;

            // The save permission is applied after both state rule sets, so no combination of
            // states enables save for a user who lacks it.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerSave];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;

            // Delete needs no edit in progress, one of the listed states and the delete
            // permission.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && (BillState == TBillState.BillBack || BillState == TBillState.BillDraft
                || BillState == TBillState.BillAuditErr || BillState == TBillState.BillAuditing || BillState == TBillState.BillNoChecking)
                && PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerDelete];

            // This reduces to edit, modify or rebuild mode: lines can be pulled from another bill
            // only while the bill can change or has just been set up.
            Form.btnLoadFromOther.IsEnabled = !(BillModifyState != TBillModifyState.BillEdit && BillModifyState != TBillModifyState.BillModify)
                || BillModifyState == TBillModifyState.BillRebuild;

            // Printing needs the print permission and an edit mode other than rebuild and
            // not-browse. A fresh unsaved window therefore cannot print.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerPrint] && BillModifyState != TBillModifyState.BillRebuild &&
                BillModifyState != TBillModifyState.BillNotBrowse && PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerPrint];

            // Viewing the voucher needs its own permission, browse mode and one of the five listed
            // states.
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerViewVoucher] && BillModifyState == TBillModifyState.BillBrowse
                && (BillState == TBillState.BillAuditing || BillState == TBillState.BillAudited || BillState == TBillState.BillClosed
                || BillState == TBillState.BillChecking || BillState == TBillState.BillEnd);

            // With auditing on, the audit button itself is shown and enabled. Whether its main
            // action works is set separately through MainBtnEnable, and the menu item follows that
            // value.
            if (BillUseAuditing)
            {
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;

                // Submitting for audit is possible only from browse mode, for a returned or
                // audit-error bill that is not in an end state.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.BillBrowse && (BillState == TBillState.BillBack ||
                    BillState == TBillState.BillAuditErr) && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;

                // Un-auditing is offered in browse mode for auditing or audit-error bills that are
                // not in an end state.
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.BillBrowse && (BillState == TBillState.BillAuditing || BillState == TBillState.BillAuditErr) && !FBills.isEndState;

                // Re-auditing is offered in browse mode for returned, auditing or audit-error
                // bills that are not in an end state.
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.BillBrowse && (BillState == TBillState.BillBack || BillState == TBillState.BillAuditing || BillState == TBillState.BillAuditErr) && !FBills.isEndState;

            }
            else
            {
                // Without auditing the audit button is hidden. The un-audit and re-audit items
                // keep their earlier values, and the last-year and rejected checks below still
                // apply to them.
                Form.btnAuditing.IsVisible = false;
            }

            // An auditing bill keeps its customer fixed even in edit mode.
            if (BillState == TBillState.BillAuditing)
            {
                Form.edtBType.IsReadOnly = true;
            }
            else
            {
                // For any other state, the customer field is editable in every mode except browse.
                Form.edtBType.IsReadOnly = BillModifyState == TBillModifyState.BillBrowse;
            }

            // Last-year bills can never be modified or audited, and rejected bills cannot be
            // audited, unaudited or re-audited.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !this.FIsLastYear;                
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !this.FIsLastYear && !this.FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !this.FIsLastYear && !this.FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !this.FIsLastYear && !this.FIsRejected;
        }

        /// <summary>
        /// 初始化自定义按钮
        /// </summary>
        protected override void IniSetControl()
        {
            // After the base setup, each header title property in FBills.BillTitles is linked to
            // the control that shows it. Base code that works through BillTitles then reaches the
            // right editor. There are sixteen user-defined slots, each tied to the edit with the
            // same number.
            base.IniSetControl();

            // The user-defined block on the form is handed to the base before the title controls
            // are mapped.
            userDefinedBlock = Form.blkUserDefined;
            FBills.BillTitles[TBillTitleProperty.TBillTitleDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.TBillTitleNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.TBillTitleBType].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.TBillTitleDType].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.TBillTitleEType].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.TBillTitleKType].Controls = Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.TBillTitleSummary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined16].Controls = Form.edtUserDefined16;
        }

        /// <summary>
        /// 设置按钮图片
        /// </summary>
        protected override void SetImageButton()
        {
            base.SetImageButton();
            // The base builds topImageBtnPanel first. The panel then goes into the user-defined
            // panel when there is one, and into hbImgBtn1 otherwise.
            if (userDefinedPanel != null) userDefinedPanel.Items.Add(topImageBtnPanel); else Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        #endregion

        #region 数据绑定

        /// <summary>
        ///  为自定义项赋值
        /// </summary>
        protected override void SetBillTitle()
        {
            // The base title setup runs first. Each of the sixteen user-defined header edits then
            // takes its label from the display name stored for the matching slot in
            // FBills.BillTitles.
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.TBillTitleUserDefined16].displayName;
        }

        #endregion

        #region 界面事件

        #region 主窗体

        //主窗体菜单事件
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Builds the grid's right-click menu. Each item's Tag holds a TBillPopupItem, which
            // DoMainGridPopopMenuLoaded switches on to enable or hide the item. BeginGroup is set
            // on the first item of each group: product, row insert, split, fill and current stock.
            MenuItem mi;
            //存货
            mi = new MenuItem();
            mi.Text = "存货";
            // Both product items carry the PType tag. The Loaded handler therefore treats them
            // alike and leaves them as they were built.
            mi.Tag = TBillPopupItem.TBillPopupItemPType;
            mi.BeginGroup = true;
            mi.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(mi);
            //存货图片 
            mi = new MenuItem();
            mi.Text = "存货图片";
            mi.Tag = TBillPopupItem.TBillPopupItemPType;
            mi.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(mi);

            // The serial number item appears only when IsSerialNoBill returns true. In this class
            // it always does, unless a subclass overrides it.
            if (IsSerialNoBill())
            {
                //序列号
                mi = new MenuItem();
                mi.Text = "序列号"; 
                mi.Tag = TBillPopupItem.TBillPopupItemSerial;
                mi.Click += new EventHandler(DobtnSerialNoClick);
                e.PopupMenu.Items.Add(mi);
            }

            //前插一行
            mi = new MenuItem();
            mi.Text = "前插一行";
            // The two insert items carry AddUp and AddDown tags. The Loaded handler enables them
            // under the same rule, which also checks system setting 147.
            mi.Tag = TBillPopupItem.TBillPopupItemAddUp;
            mi.BeginGroup = true;
            mi.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(mi);

            //后插一行
            mi = new MenuItem();
            mi.Text = "后插一行";
            mi.Tag = TBillPopupItem.TBillPopupItemAddDown;
            mi.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(mi);

            //删除一行
            mi = new MenuItem();
            mi.Text = "删除一行";
            mi.Tag = TBillPopupItem.TBillPopupItemDel;
            mi.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(mi);

            //拆分成两行
            mi = new MenuItem();
            mi.Text = "拆分成两行";
            mi.BeginGroup = true;
            // The two split items are enabled by one rule in the Loaded handler: a selected,
            // non-empty row and a mode other than browse.
            mi.Tag = TBillPopupItem.TBillPopupItemSplitTwo;
            mi.Click += new EventHandler(DoSplitTwoRow);
            e.PopupMenu.Items.Add(mi);

            //拆分成多行
            mi = new MenuItem();
            mi.Text = "拆分成多行";
            mi.Tag = TBillPopupItem.TBillPopupItemSplit;
            mi.Click += new EventHandler(DoSplitRow);
            e.PopupMenu.Items.Add(mi);

            //整列填充
            mi = new MenuItem();
            mi.Text = "整列填充";
            mi.BeginGroup = true;
            // The three column fill and clear items are shown or hidden together, depending on the
            // column that has focus when the menu opens.
            mi.Tag = TBillPopupItem.TBillPopupItemFillAll;
            mi.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(mi);

            //空白填充
            mi = new MenuItem();
            mi.Text = "空白填充";
            mi.Tag = TBillPopupItem.TBillPopupItemFillEmpty;
            mi.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(mi);

            //整列清空
            mi = new MenuItem();
            mi.Text = "整列清空";
            mi.Tag = TBillPopupItem.TBillPopupItemClearAll;
            mi.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(mi);

            //当前库存
            mi = new MenuItem();
            mi.Text = "当前库存";
            // The current stock item carries its own tag. The Loaded handler has no case for that
            // tag, so the item keeps whatever state the base gave it.
            mi.Tag = TBillPopupItem.TBillPopupItemCurrGoodsStock;
            mi.BeginGroup = true;
            mi.Click += new EventHandler(DoCurrGoodsStockMenuClick);
            e.PopupMenu.Items.Add(mi);
        }

        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // The base adjusts the menu first. Each item tagged with a TBillPopupItem is then set
            // from the current mode. Items without such a tag, and tags with no case below, are
            // left as they are.
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem mi in e.PopupMenu.Items)
            {
                if (mi.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)mi.Tag)
                    {
                        // These four tags deliberately fall to an empty case, so their items keep
                        // the state set earlier.
                        case TBillPopupItem.TBillPopupItemPType:
                            break;
                        case TBillPopupItem.TBillPopupItemShowAnti:
                            break;
                        case TBillPopupItem.TBillPopupItemViewSource:
                            break;
                        case TBillPopupItem.TBillPopupItemViewCloseBill:
                            break;
                        case TBillPopupItem.TBillPopupItemAddUp:
                        case TBillPopupItem.TBillPopupItemAddDown:
                            // With system setting 147 on, rows can only be inserted on opening
                            // bills.
                            mi.IsEnabled = !(BillModifyState == TBillModifyState.BillBrowse) && (!GlobalStaticParams.CheckSysCon(147) || IsIniBill());
                            // For example, with setting 147 on, a non-opening bill in edit mode
                            // gets both insert items disabled, while an opening bill keeps them.
                            break;
                        case TBillPopupItem.TBillPopupItemDel:
                            // Deleting a row needs only a mode other than browse. Unlike
                            // inserting, it ignores setting 147.
                            mi.IsEnabled = !(BillModifyState == TBillModifyState.BillBrowse);
                            break;
                        case TBillPopupItem.TBillPopupItemFillAll:
                        case TBillPopupItem.TBillPopupItemFillEmpty:
                        case TBillPopupItem.TBillPopupItemClearAll:
                            // Both flags are first set to true, so the result depends only on the
                            // column that has focus now, not on any earlier value of the item.
                            mi.IsVisible = true;
                            mi.IsEnabled = true;
                            // Column fill and clear menu items are hidden on read-only, basic and
                            // fill-hidden columns and in browse mode.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly
                                || BillModifyState == TBillModifyState.BillBrowse
                                || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn)
                                || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                mi.IsVisible = false;
                                mi.IsEnabled = false;
                            }
                            break;
                        case TBillPopupItem.TBillPopupItemSplitTwo:
                        case TBillPopupItem.TBillPopupItemSplit:
                            // Splitting needs a selected, non-empty row outside browse mode.
                            mi.IsEnabled = BillModifyState != TBillModifyState.BillBrowse && billMainGrid.SelectedRowIndex >= 0
                                && billMainGrid.SelectedRowData != null && !billMainGrid.IsEmptyRow(billMainGrid.SelectedRowIndex);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the window from a saved bill. The header comes from the first ndxData entry,
        /// source and old-bill information is recorded, the state is set from the draft flag, and
        /// then the grid, the serial numbers and the unit recalculation follow. AfterLoadBill runs
        /// last with the same draft value.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            // Indexing with [0] requires at least one ndxData entry. Every header field below is
            // read from that first entry.
            HashObject ndxData = (HashObject)billData.GetValue<IList>("ndxData")[0];
            Form.edtBillDate.Text = ndxData.GetValue<string>("date");
            Form.edtBillNumber.Text = ndxData.GetValue<string>("number");
            // An id is kept only when its full name is non-empty. For example, a btypeid with a
            // blank bfullname leaves the customer Value as "", so the id and the name shown stay
            // paired.
            Form.edtBType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("bfullname")) ? "" : ndxData.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxData.GetValue<string>("bfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("efullname")) ? "" : ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            // The project is stored under projectid and dfullname and shown in the edtDType field.
            Form.edtDType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("dfullname")) ? "" : ndxData.GetValue<string>("projectid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtKType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("kfullname")) ? "" : ndxData.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndxData.GetValue<string>("kfullname");
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            LoadUserDefineData(ndxData);

            // The input number is kept in FBills. DisposeBillData sends it back on save for every
            // state except new, red and draft.
            FBills.inputno = ndxData.GetValue<string>("inputno");
            // The source type and code recorded here are what DoBTypeSelected checks, with type
            // 151 and a code above 0, before it unlinks pulled lines on a customer change.
            BillSourceInfo.bsiVchtype = ndxData.GetValue<int>("sourcevchtype");
            BillSourceInfo.bsiVchCode = ndxData.GetValue<int>("sourcevchcode");

            // The loaded date, number, input name and timestamp are kept as the old bill
            // information. FormatBillXml sends obTimeStamp with every save that is not a draft.
            BillOldBillInfo.obDate = ndxData.GetValue<string>("date");
            BillOldBillInfo.obNumber = ndxData.GetValue<string>("number");
            BillOldBillInfo.obInputName = ndxData.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = ndxData.GetValue<int>("timestamp");
            // The audit level is read from the field spelled auditleveal, as the data supplies it.
            AuditLeveal = ndxData.GetValue<int>("auditleveal");
            // The draft flag goes through ReSetBillState to set BillState. SetButtonEnable and the
            // save path then read that state.
            ReSetBillState(ndxData.GetValue<int>("draft"));

            IList details = billData.GetValue<IList>("details");
            // The XML builder receives the detail rows before the grid shows them.
            FBillXml.SetBackDetailData(details);
            Form.MainGrid.Refresh(details);

            //处理序列号
            LoadSerialInfo(billData.GetValue<IList>("serialdata", (IList)null), true);

            // Auxiliary units are recomputed after the serial data is loaded and before
            // AfterLoadBill, so AfterLoadBill sees rows that are already updated.
            RefreshGridData();
            AfterLoadBill(ndxData.GetValue<int>("draft"));
        }

        private void RefreshGridData()
        {
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                // The product id column name comes from FBills.BillMainFields, not from a fixed
                // string, so it follows the bill's own field mapping.
                IHashObject rowData = Form.MainGrid.GetRowData(i);
                // Rows with no product are skipped; the rest have their auxiliary unit quantities
                // recomputed once after loading.
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.COL_PTYPEID].szDataBaseName))) continue;
                //计算一次辅助单位
                ResetUnit(Form.MainGrid, rowData);
                // The recalculated row is written back at the same index.
                Form.MainGrid.ModifyRowData(i, rowData, true);
            }
        }

        #endregion

        #region 保存

        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            // The base formatting runs first. BillCommissionXml is then given the current state
            // and a timestamp, and FormatAllXml builds the XML together with the serial list that
            // LoadBillSerialInfo derives from the same BillData.
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;

            // Drafts save with timestamp 0; other states send the loaded timestamp, presumably so
            // the server can check the bill was not changed meanwhile.
            if ((BillState != TBillState.BillDraft))
            {
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            }
            else
            {
                FBillXml.TimeStamp = 0;
            }

            // The serial list is built from ABillData at this point, so it reflects the detail
            // line values passed in for this save.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// 获取序列号数据
        /// </summary>
        /// <param name="billData"></param>
        /// <returns></returns>
        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            List<TBillSerialInfo> result = base.LoadBillSerialInfo(billData);
            // The base list is reused but emptied, so only the entries built below are returned.
            // One TBillSerialInfo is made for each serial number of each line; a line holding 3
            // serial numbers adds 3 entries that differ only in SN and Comment.
            result.Clear();
            foreach (BillDetail detail in billData.Details)
            {
                // Rows with no serial guid have no serial entries to look up.
                if (string.IsNullOrEmpty(detail.serialguid))
                {
                    continue;
                }

                if (detail.manageserialno == 0){continue;}   //不管理序列号 需要跳过

                List<TBillSerialNo> lists;
                // Serial numbers live in FBillSerialNo, keyed by the line's serial guid. A guid
                // with no entry adds nothing for that line.
                if (FBillSerialNo.TryGetValue(detail.serialguid, out lists))
                {
                    for (int i = 0; i < lists.Count; i++)
                    {
                        TBillSerialNo LSerialNo = lists[i];
                        TBillSerialInfo tempBillSerialInfo = new TBillSerialInfo();
                        tempBillSerialInfo.VchCode = billData.vchcode;
                        tempBillSerialInfo.VchType = FBills.realvchtype;
                        tempBillSerialInfo.DlyOrder = detail.dlyorder;
                        tempBillSerialInfo.PtypeId = detail.ptypeid;
                        tempBillSerialInfo.KtypeId = detail.ktypeid;
                        tempBillSerialInfo.Custom1 = detail.ftypeid;
                        tempBillSerialInfo.Custom2 = detail.stypeid;
                        tempBillSerialInfo.Custom3 = detail.c3typeid;
                        tempBillSerialInfo.Custom4 = detail.c4typeid;
                        tempBillSerialInfo.BlockNo = detail.blockno;
                        tempBillSerialInfo.ProDate = detail.prodate;
                        tempBillSerialInfo.Position = detail.position;
                        tempBillSerialInfo.SN = LSerialNo.SerialNo;
                        tempBillSerialInfo.Comment = LSerialNo.Comment;
                        // A positive quantity counts as outgoing (-1); zero or negative counts as
                        // incoming (1).
                        tempBillSerialInfo.InOut = detail.qty > 0 ? -1 : 1;
                        // Besides the bill keys, each entry copies the line's row number, used
                        // type and source bill references, so a serial number can be traced back
                        // to its line and its source.
                        tempBillSerialInfo.RowNo = detail.rowNo;
                        tempBillSerialInfo.UsedType = detail.usedtype;
                        tempBillSerialInfo.SourceVchCode = detail.sourcevchcode;
                        tempBillSerialInfo.SourceVchType = detail.sourcevchtype;
                        tempBillSerialInfo.SourceDlyOrder = detail.sourcedlyorder;
                        result.Add(tempBillSerialInfo);
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// 数据预处理
        /// </summary>
        /// <param name="billData"></param>
        /// <returns></returns>
        protected override BillData DisposeBillData(BillData billData)
        {
            // The base prepares the BillData first. The header and every detail line are then
            // rewritten in place before save, and the same object is returned.
            BillData result = base.DisposeBillData(billData);
            // The accounting period is the month number of the bill date, 1 to 12.
            result.period = result.billdate.Month;
            // New, red and draft bills let the server assign the input number; other states keep
            // the one loaded with the bill.
            if (BillState != TBillState.BillNew && BillState != TBillState.BillRed && BillState != TBillState.BillDraft) result.inputno = FBills.inputno;
            // attach is set to 1 and the header total is taken from SumTaxTotal for every bill
            // saved from this window.
            result.attach = 1;
            result.total = SumTaxTotal;
            // The source link saved with the bill is the one last recorded by LoadBillData or
            // SetBillNdx. DoBTypeSelected sets it to 0 when the customer changes after a pull from
            // type 151.
            result.sourcevchcode = BillSourceInfo.bsiVchCode;
            result.sourcevchtype = BillSourceInfo.bsiVchtype;

            //数据处理
            int lRow = 0;
            // lktypeid and lkfullname hold the first line stock found, and lfristNotktypeidRow
            // counts lines still without a stock. The header fallback after the loop uses both
            // values.
            string lktypeid = "";
            string lkfullname = "";
            int lfristNotktypeidRow = 0;
            // ktypeEditable tells whether the grid shows a stock column at all, which decides
            // whether a line may keep its own stock.
            bool ktypeEditable = BillFunction.CheckKtypeColExists(Form.MainGrid);

            foreach (BillDetail detail in billData.Details)
            {
                lRow++;
                // custom5 holds the 1-based position of the line in save order.
                detail.custom5 = lRow.ToString();

                // Without a stock column on the grid, a row stock id typed outside browse mode is
                // cleared so the header stock is used instead.
                detail.ktypeid = (!ktypeEditable && BillModifyState != TBillModifyState.BillBrowse) ? "" : detail.ktypeid;

                // The grid copies keep the prices exactly as entered, before any unit conversion
                // or rounding below.
                detail.gridprice = detail.price;
                detail.griddiscountprice = detail.discountprice;
                detail.gridtaxprice = detail.taxprice;
                // Every line takes the header customer, so one bill cannot carry lines for
                // different customers.
                detail.btypeid = result.btypeid;

                // A line without its own stock takes the header stock. Only lines left empty after
                // this step count as having no stock.
                if (string.IsNullOrEmpty(detail.ktypeid))
                {
                    detail.ktypeid = result.ktypeid;
                }

                // usedtype is 1 and groupId is 0 on every saved line. LoadBillSerialInfo copies
                // usedtype into each serial entry.
                detail.usedtype = 1;
                detail.groupId = 0;
                // A zero first unit rate is treated as 1 so the divisions below never divide by
                // zero.
                detail.unitrate1 = detail.unitrate1 == 0 ? 1 : detail.unitrate1;

                if (BillState == TBillState.BillDraft)
                {
                    // Draft lines save without a line order number.
                    detail.dlyorder = 0;
                }

                // Counts lines still without a stock after the header fallback, and remembers the
                // first stock found, for filling the header below.
                if (string.IsNullOrEmpty(detail.ktypeid))
                {
                    // For example, with an empty header stock and lines stocked A, A, B, the
                    // counter stays 0 and lktypeid becomes A. A single unstocked line raises the
                    // counter and stops the header fallback.
                    lfristNotktypeidRow += 1;
                }
                else
                {
                    if (string.IsNullOrEmpty(lktypeid))
                    {
                        lktypeid = detail.ktypeid;
                        lkfullname = detail.kfullname;
                    }
                }
                

                // The _unit prices keep the prices as entered in the row's own unit before they
                // are turned into base-unit prices.
                detail.price_unit = detail.price;
                detail.discountprice_unit = detail.discountprice;
                detail.taxprice_unit = detail.taxprice;

                if (detail.unit == 2)
                {
                    // For unit 2, quantity is multiplied and prices divided by unitrate1: 3 boxes
                    // of 12 at 24 each become 36 pieces at 2.
                    detail.qty = detail.qty.ToQty() * detail.unitrate1;

                    detail.price = detail.price / detail.unitrate1;
                    detail.discountprice = detail.discountprice / detail.unitrate1;
                    detail.taxprice = detail.taxprice / detail.unitrate1;
                    double ldTemp = detail.costprice / detail.unitrate1;
                    // Cost price is replaced only when the converted value is above 0.00001, so a
                    // zero or tiny cost is left as it was.
                    if (ldTemp > 0.00001) detail.costprice = ldTemp;
                }
                else if (detail.unit == 3)
                {
                    // Unit 3 converts the same way with unitrate2. For example, 2 cartons of 48 at
                    // 96 each become 96 pieces at 2, and cost price is replaced only when the
                    // converted value is above 0.00001.
                    detail.qty = detail.qty.ToQty() * detail.unitrate2;

                    detail.price = detail.price / detail.unitrate2;
                    detail.discountprice = detail.discountprice / detail.unitrate2;
                    detail.taxprice = detail.taxprice / detail.unitrate2;
                    double ldTemp = detail.costprice / detail.unitrate2;
                    if (ldTemp > 0.00001) detail.costprice = ldTemp;
                }
                // Whatever the unit branches computed, qty is finally set from baseqty, which is
                // the value that gets saved.
                detail.qty = detail.baseqty.ToQty();
                // Every quantity field passes through ToQty and every amount field through
                // ToTotal, so the saved values follow those conversions rather than the raw grid
                // doubles.
                detail.fzqty = detail.fzqty.ToQty();
                detail.fzqty2 = detail.fzqty2.ToQty();
                detail.toqty = detail.toqty.ToQty();
                detail.total = detail.total.ToTotal();
                detail.discounttotal = detail.discounttotal.ToTotal();
                detail.taxtotal = detail.taxtotal.ToTotal();
                detail.tax_total = detail.tax_total.ToTotal();
                detail.costtotal = detail.costtotal.ToTotal();
                detail.invoicetotal = detail.invoicetotal.ToTotal();
                detail.vchtotal = detail.vchtotal.ToTotal();
                detail.gatheringtotal = detail.gatheringtotal.ToTotal();

                // The numeric free fields 14 to 16 go through ToNumFreeDom before save.
                detail.freedom14 = detail.freedom14.ToNumFreeDom();
                detail.freedom15 = detail.freedom15.ToNumFreeDom();
                detail.freedom16 = detail.freedom16.ToNumFreeDom();

                // Bill types in DynamicPriceBitVchtypes round prices with the taxed-price
                // precision; all others use the normal price precision.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    detail.price = detail.price.ToTaxPrice();
                    detail.discountprice = detail.discountprice.ToTaxPrice();
                    detail.taxprice = detail.taxprice.ToTaxPrice();
                    detail.price_unit = detail.price_unit.ToTaxPrice();
                    detail.discountprice_unit = detail.discountprice_unit.ToTaxPrice();
                    detail.taxprice_unit = detail.taxprice_unit.ToTaxPrice();
                }
                else
                {
                    detail.price = detail.price.ToPrice();
                    detail.discountprice = detail.discountprice.ToPrice();
                    detail.taxprice = detail.taxprice.ToPrice();
                    detail.price_unit = detail.price_unit.ToPrice();
                    detail.discountprice_unit = detail.discountprice_unit.ToPrice();
                    detail.taxprice_unit = detail.taxprice_unit.ToPrice();
                }
            }

            // When the header has no stock and every line carries one, the header takes the first
            // line's stock, both on screen and in the saved data.
            if ((result.ktypeid.Equals(string.Empty) || string.IsNullOrEmpty(Form.edtKType.Text)) && lfristNotktypeidRow == 0 && !String.IsNullOrEmpty(lktypeid))
            {
                // The header stock is changed both in the form controls and in the saved data, so
                // the window and the saved bill agree.
                Form.edtKType.Value = lktypeid;
                Form.edtKType.Text = lkfullname;
                result.ktypeid = lktypeid;
            }

            // The same BillData object passed in is returned, now rewritten.
            return result;
        }

        #endregion

        #region 明细

        #region 存货

        /// <summary>
        /// 获取存货column弹出页面参数 双击序列弹出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // The base initialisation runs first. A BillCommissionGridSelector built for the
            // owning grid, the shared FBills and the form then handles the product column
            // selection.
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            // The sender is treated as the column. If its owning grid is not a CMXWGrid, the
            // as-cast hands null to the selector.
            BillCommissionGridSelector lBillCommissionGridSelector = new BillCommissionGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, Form);
            lBillCommissionGridSelector.DoPtypColumnSelected(sender);
        }

        /// <summary>
        /// 主窗体存货列双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            // The selected row may be null when nothing is selected. Every read below checks it
            // before use.
            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            SelectorColumn pColumn = sender as SelectorColumn;
            // Product code and name columns get UNCHECKED, COMBOX and SINGLE for a row without a
            // product, or UNCHECKED alone for a row that has one; TYPE and QUICKINPUT are then
            // added to both. Every other column gets only UNCHECKED.
            if (pColumn.DataField == "pusercode" || pColumn.DataField == "pfullname")
            {
                //存货编码
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) pColumn.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.UNCHECKED, BaseSelectOption.COMBOX, BaseSelectOption.SINGLE };
                else pColumn.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.UNCHECKED };
                (pColumn.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.TYPE);
                (pColumn.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.QUICKINPUT);
            }
            else pColumn.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.UNCHECKED };
            pColumn.SelectorPageParams["vchtype"] = FBills.vchtype;
            pColumn.SelectorPageParams["billDate"] = billDateEdit.Text;
            // A row stock is passed only when the grid has a stock column and the row has one;
            // otherwise the header stock.
            pColumn.SelectorPageParams["ktypeid"] = (BillFunction.CheckKtypeColExists(this.Form.MainGrid)) && rowData != null && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")) ? rowData.GetValue<string>("ktypeid") : Form.edtKType.Value;
            pColumn.SelectorPageParams["btypeid"] = Form.edtBType.Value;
            // The filter carries the typed text only when the edit text changed, so opening the
            // selector without typing does not filter the list.
            pColumn.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";

            // The real bill type is sent alongside vchtype, and the date text is sent a second
            // time under billdate, so each parameter is available under both keys.
            pColumn.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            pColumn.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        /// <summary>
        /// 主窗体仓库列弹出参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridKtypeSelectorColumnInit(sender, e);
            SelectorColumn kColumn = sender as SelectorColumn;
            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            // The stock selector receives the selected row's product id under PTypeID, or an empty
            // string when no row is selected.
            kColumn.SelectorPageParams["PTypeID"] = rowData == null ? string.Empty : rowData.GetValue<string>("ptypeid");
        }

        /// <summary>
        /// 主窗体 对格子双击单元格事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            string dataField = e.Column.DataField;
            IHashObject data = (IHashObject)e.RowData;

            // Every edit rule lives in ColumnCanModify. A false result there cancels the cell edit
            // before it starts.
            if (!ColumnCanModify(e.Column, e.RowIndex, data)) e.Cancel = true;

        }

        /// <summary>
        /// 主窗体列编辑是否可用验证
        /// </summary>
        /// <param name="column"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // The base rules run first and can only narrow the result: a false from the base is
            // returned at once.
            if (!base.ColumnCanModify(column, rowIndex, data)) return false;

            // The comparisons below use the column's data field name, so one rule covers both the
            // code and the name column of the same value.
            String lFieldName = column.DataField;

            // Apart from product and stock columns, no cell can be edited until the row has a
            // product.
            if (lFieldName != "pusercode"
                && lFieldName != "pfullname"
                && lFieldName != "kusercode"
                && lFieldName != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                {
                    return false;
                }
            }

            // With setting 147 on, non-opening bills cannot change a row's product, and the stock
            // only once a product is there.
            if (GlobalStaticParams.CheckSysCon(147) && !IsIniBill())
            {
                if (lFieldName.Equals("pusercode")
                    || lFieldName.Equals("pfullname"))
                {
                    return false;
                }
                else if (lFieldName.Equals("kusercode")
                        || lFieldName.Equals("kfullname"))
                {
                    if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    {
                        return false;
                    }
                }
            }

            // The auxiliary quantity columns defer to BillFunction checks for the row.
            if (lFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.COL_QTYFUZHU1].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(this.Form.MainGrid, data))
                    return false;
            }

            if (lFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.COL_QTYFUZHU2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(this.Form.MainGrid, data))
                    return false;
            }

            // Batch and production date are editable only for products with batch data on; the
            // custom columns likewise follow their own enable flags.
            if ((lFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.COL_BLOCKNO].szDataBaseName) ||
                        lFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.COL_PRODATE].szDataBaseName)) && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_ENABLEBLOCKDATA].szDataBaseName, 0) == 0) return false;
            else if (lFieldName.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_ENABLECUST].szDataBaseName, 0) == 0) return false;
            else if (lFieldName.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_ENABLECUST1].szDataBaseName, 0) == 0) return false;
            else if (lFieldName.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_ENABLECUSTOM3].szDataBaseName, 0) == 0) return false;
            else if (lFieldName.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_ENABLECUSTOM4].szDataBaseName, 0) == 0) return false;


            // A column that passes every check above can be edited.
            return true;
        }

        /// <summary>
        /// 对格子选择事件后修改明细列为空后的操作；
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e) {
            // The base handler runs first. The isSelector flag is shared with the selector path,
            // which sets it when a selector choice fills the cell.
            base.DoSelectionColumnChange(sender, e);
            // The change that follows a selector pick is ignored once; only a hand-cleared cell is
            // handled below.
            if (isSelector)
            {
                isSelector = false;
            }
            else
            {
                // The sender is the selector column, and its owning grid supplies the selected row
                // that is cleared below.
                SelectorColumn SteelColumn = sender as SelectorColumn;
                XWGrid gridCell = SteelColumn.OwningGrid as XWGrid;

                switch (SteelColumn.DataField)
                {
                    case "pusercode":
                    case "pfullname":
                        if (!string.IsNullOrEmpty(gridCell.SelectedRowData.GetValue<string>("ptypeid")))
                        {
                            // Clearing the product code or name on a row with a product clears the
                            // whole row.
                            if (string.IsNullOrEmpty(gridCell.SelectedRowData.GetValue<string>(SteelColumn.DataField))) gridCell.ModifySelectedRowData(null);
                        }
                        break;
                    case "kusercode":
                    case "kfullname":
                        // When the row has no stock id there is nothing to clear, so the switch
                        // ends here.
                        if (string.IsNullOrEmpty(gridCell.SelectedRowData.GetValue<string>("ktypeid"))) break;
                        if (string.IsNullOrEmpty(gridCell.SelectedRowData.GetValue<string>(SteelColumn.DataField)))
                        {
                            IHashObject rowData = gridCell.SelectedRowData;
                            rowData["ktypeid"] = "";
                            rowData["kusercode"] = "";
                            rowData["kfullname"] = "";
                            // After the stock is cleared, a row with no product is emptied as
                            // well.
                            if (string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                            {
                                gridCell.ModifySelectedRowData(null);
                                break;
                            }
                            gridCell.ModifySelectedRowData(rowData);
                        }
                        break;
                    case "ct1fullname":
                        // Custom 1: when the name is cleared on a row that has an id, the id is
                        // cleared too, so the id and the name stay paired. Custom 2 below works
                        // the same way.
                        if (string.IsNullOrEmpty(gridCell.SelectedRowData.GetValue<string>("ftypeid"))) break;
                        if (string.IsNullOrEmpty(gridCell.SelectedRowData.GetValue<string>(SteelColumn.DataField)))
                        {
                            IHashObject rowData = gridCell.SelectedRowData;
                            rowData["ftypeid"] = "";
                            rowData["ct1fullname"] = "";
                            gridCell.ModifySelectedRowData(rowData);
                        }
                        break;
                    case "ct2fullname":
                        if (string.IsNullOrEmpty(gridCell.SelectedRowData.GetValue<string>("stypeid"))) break;
                        if (string.IsNullOrEmpty(gridCell.SelectedRowData.GetValue<string>(SteelColumn.DataField)))
                        {
                            IHashObject rowData = gridCell.SelectedRowData;
                            rowData["stypeid"] = "";
                            rowData["ct2fullname"] = "";
                            gridCell.ModifySelectedRowData(rowData);
                        }
                        break;
                    default: break;
                }
            }
        }

        #region 拉单

        /// <summary>
        /// Collects header values for a sales date-range query and opens it. On OK it opens a
        /// picker for type 151 bills. The lines of the chosen bill come back through the service
        /// and are loaded into the grid.
        /// </summary>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            TBasicParams baseParam = new TBasicParams();
            // The header customer is sent as both CTypeId and BTypeId. The picker later uses
            // CTypeId to limit bills to this customer.
            baseParam.CTypeId = string.IsNullOrEmpty(Form.edtBType.Value.ToString()) ? "" : Form.edtBType.Value.ToString();
            baseParam.BTypeId = baseParam.CTypeId;
            baseParam.ETypeId = string.IsNullOrEmpty(Form.edtEType.Value.ToString()) ? "" : Form.edtEType.Value.ToString();
            baseParam.UserDefined01 = Form.edtUserDefined01.Text;
            baseParam.UserDefined02 = Form.edtUserDefined02.Text;
            baseParam.UserDefined03 = Form.edtUserDefined03.Text;
            baseParam.UserDefined04 = Form.edtUserDefined04.Text;
            baseParam.UserDefined05 = Form.edtUserDefined05.Text;
            baseParam.UserDefined06 = Form.edtUserDefined06.Text;
            baseParam.UserDefined07 = Form.edtUserDefined07.Text;
            baseParam.UserDefined08 = Form.edtUserDefined08.Text;
            baseParam.UserDefined09 = Form.edtUserDefined09.Text;
            baseParam.UserDefined10 = Form.edtUserDefined10.Text;
            baseParam.UserDefined11 = Form.edtUserDefined11.Text;
            baseParam.UserDefined12 = Form.edtUserDefined12.Text;
            baseParam.UserDefined13 = Form.edtUserDefined13.Text;
            baseParam.UserDefined14 = AppUtils.ToDouble(Form.edtUserDefined14.Value);
            baseParam.UserDefined15 = AppUtils.ToDouble(Form.edtUserDefined15.Value);
            baseParam.UserDefined16 = AppUtils.ToDouble(Form.edtUserDefined16.Value);
            baseParam.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
            // The bill state at the moment of the click is kept. The order picker later receives
            // it under the key BillModifyState.
            TBillState tempBillState = this.BillState;
            ReportQueryCondition queryCondition = new ReportQueryCondition(baseParam);
            // The query condition is a sale date range built from the header values gathered
            // above.
            Condition condition = queryCondition.CondDateSaleRanges();
            BaseQueryFormAction queryform = new BaseQueryFormAction(condition);
            queryform.Form.ShowModal();
            // The handler is attached after ShowModal, so the modal is expected not to block; the
            // order picker opens from the query's OK.
            queryform.Form.Ok += delegate(object sen, System.ComponentModel.CancelEventArgs ee)
            {
                // The picker is asked for type 151 bills for this bill type, with a single result,
                // limited to the header customer. The query window's own page parameters carry
                // these values to it.
                queryform.Form.PageParams["vchtype"] = 151;
                queryform.Form.PageParams["isbuysalevchtype"] = 1;
                queryform.Form.PageParams["sourcevchtype"] = this.FBills.vchtype;
                queryform.Form.PageParams["resulttype"] = ResultType.RESULTTYPESINGLE;
                queryform.Form.PageParams["BTypeId"] = baseParam.CTypeId;
                JxcOrderBillAction bsa = new JxcOrderBillAction();
                bsa.PageParams = queryform.Form.PageParams;
                bsa.PageParams["BillModifyState"] = tempBillState;
                bsa.Form.ShowModal();
                // When a bill is chosen, its VchCode and SelectList go to LoadOtherBillData. The
                // callback then edits the returned details and loads them.
                bsa.OnSelected += delegate(HashObject result)
                {
                    // 加载单据
                    Service.LoadOtherBillData(result.GetValue<string>("VchCode"), result.GetValue<string>("SelectList"), delegate(IHashObject loadresult)
                    {
                        // Details are edited in place. The comments added here travel with the
                        // same objects into LoadBillDataFromOther.
                        IList details = loadresult.GetValue<IList>("details");
                        foreach (IHashObject obj in details)
                        {
                            // Lines with no comment are marked with their sales order number.
                            if (string.IsNullOrEmpty(obj.GetValue<string>("comment")))
                            {
                                obj["comment"] = "销售订单：" + obj.GetValue<string>("number");
                            }
                        }

                        // Rows from another source type or another customer are cleared before the
                        // pulled lines are loaded.
                        ClearGridWhenDifferentSource(billMainGrid, 151);
                        ClearGridWhenDifferentBtype(billMainGrid, details);
                        // Hooks may adjust the grid and the pulled details after the clears and
                        // before the load.
                        HookObject.HookBillClearGridAfterSelectBill(FBills, billMainGrid, details);
                        HookObject.HookBillBuildBillDataTable(151, FBills.vchtype, 0, null, details);
                        LoadBillDataFromOther(loadresult, false);
                        // The bill is marked modified after the load, so the save rules for
                        // BillModify apply.
                        this.BillModifyState = TBillModifyState.BillModify;
                    });
                };
            };
        }

        public virtual void LoadBillDataFromOther(IHashObject data, bool isBuild)
        {
            // The customer on the form before the pull is kept so a later customer change can be
            // recognised.
            oldBTypeId = Form.edtBType.Value.ToString();
            // The type 151 bill name is fetched from GlobalStaticParams at the start of each load.
            string orderVchName = GlobalStaticParams.GetBillName(151);
            IList details = data.GetValue<IList>("details");
            // When there are no details the method returns early. Only oldBTypeId, set just above,
            // has changed by then.
            if (details == null) return;
            // selectRow starts at -1 and passes the index of the last filled row into each
            // GetNextEmptyRow call.
            int selectRow = -1;
            // A manual pull replaces the grid unless the service allows adding to it; an automatic
            // build always keeps what is there.
            if (!isBuild && !Service.SelectBillUseAdditional(FBills.vchtype))
                this.Form.MainGrid.Clear();

            //用于存放自动生成数据 需同批号下不能有其他来源单据数据
            List<int> lautoSelectOrderList = new List<int>();
            // On an automatic build the header comes from ndxData, not from the first detail row.
            if (isBuild) SetBillNdx(data.GetValue<IList>("ndxData")[0] as HashObject, isBuild);

            // Rows are handled in the order the source supplied them. Each one is rewritten in
            // place before it goes into the grid.
            for (int i = 0; i < details.Count; i++)
            {
                // For example, number A12 with summary "rush" turns into the summary 订单号：【A12】rush
                // on the first row, which then feeds the header.
                HashObject rowData = details[i] as HashObject;
                // Header fields come from the first pulled row only, so every pulled row is
                // expected to share one order header.
                if (i == 0 && !isBuild)
                {
                    rowData["summary"] = string.Format("订单号：【{0}】{1}", rowData.GetValue<string>("number"), rowData.GetValue<string>("summary"));
                    SetBillNdx(rowData, isBuild);
                }

                // A row whose source order line is already on the grid is not added again; its
                // dlyorder is kept for the batch auto-fill after the loop.
                if (!isBuild && HasSameSourceBillDetail(billMainGrid, rowData.GetValue<int>("dlyorder")))
                {
                    lautoSelectOrderList.Add(rowData.GetValue<int>("dlyorder"));
                    continue;
                }

                if (string.IsNullOrEmpty(Form.edtBType.Value.ToString())) rowData["btypeothercode"] = ""; //代厂拉单后，经销商与客户不是同一个用户。
                // The pulled row's dlyorder and vchcode become the new row's source line and
                // source bill. The source type comes from BillSourceInfo, which SetBillNdx filled
                // from the first row. The invoice count starts at 0.
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_BASEUNIT].szDataBaseName] = rowData.GetValue<string>("baseunit");
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_SOURCEDLYORDER].szDataBaseName] = rowData.GetValue<int>("dlyorder");
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_SOURCEVCHCODE].szDataBaseName] = rowData.GetValue<int>("vchcode");
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_SOURCEVCHTYPE].szDataBaseName] = BillSourceInfo.bsiVchtype;
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_INVOICECOUNT].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_COMMENT].szDataBaseName] = rowData.GetValue<string>("comment");


                // For example, an order line of qty 10 with toqty 4 gives toqty 6 here, and that
                // remainder becomes both qty and baseqty below.
                double qty = rowData.GetValue<double>("qty");
                // Only the part of the order not yet executed is pulled: ordered 10 with 4 already
                // done gives 6 on this bill.
                double toqty = rowData.GetValue<double>("qty") - rowData.GetValue<double>("toqty");
                double lSetQty = toqty;

                // Start from the unit prices already on the row; they are replaced just below by
                // per-unit values derived from the order totals, e.g. total 120 over qty 10 gives
                // 12.
                double total = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_PRICE].szDataBaseName);
                double discounttotal = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_DISCOUNTPRICE].szDataBaseName);
                double taxtotal = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_TAXPRICE].szDataBaseName);

                // A zero order quantity would divide by zero, so all three derived unit prices
                // fall back to 0 instead.
                if (Math.Abs(qty) > 0)
                {
                    total = rowData.GetValue<double>("total") / qty;
                    discounttotal = rowData.GetValue<double>("discounttotal") / qty;
                    taxtotal = rowData.GetValue<double>("tax_total") / qty;
                }
                else
                {
                    total = 0;
                    discounttotal = 0;
                    taxtotal = 0;
                }

                // The executed count restarts at 0 on the new row, because the pulled quantity is
                // already the outstanding remainder.
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_TOQTY].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_QTY].szDataBaseName] = toqty;
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_BASEQTY].szDataBaseName] = toqty;
                // For example, toqty 6 with a per-unit total of 12 gives a line total of 72,
                // rounded through ToTotal.
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_TOTAL].szDataBaseName] = (toqty * total).ToTotal();
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_DISCOUNTTOTAL].szDataBaseName] = (toqty * discounttotal).ToTotal();
                // Tax is the taxed total minus the discounted total, each rounded first, so the
                // line sums match the rounded totals shown in the grid.
                rowData["taxtotal"] = ((toqty * taxtotal).ToTotal() - (toqty * discounttotal).ToTotal());
                // The taxed total uses the same remainder times the per-unit taxed amount, so 6 at
                // 11.3 gives 67.8 before rounding.
                rowData["tax_total"] = (toqty * taxtotal).ToTotal();
                // Only rows in unit 2 or 3 get the derived per-unit prices written back; for other
                // units the row keeps the prices it came with.
                if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_UNIT].szDataBaseName).In(new int[] { 2, 3 }))
                {
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_PRICE].szDataBaseName] = total;
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_DISCOUNTPRICE].szDataBaseName] = discounttotal;
                    rowData["taxprice"] = taxtotal;
                }

                // With the tax rate column hidden the line is treated as tax free: rate and tax go
                // to 0 and the taxed price and total copy the discounted ones.
                if (FBills.BillMainFields[TBillColumnNumField.COL_TAXRATE].IsHiddenField)
                {
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_TAXRATE].szDataBaseName] = 0;
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_TAX].szDataBaseName] = 0;
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_TAXPRICE].szDataBaseName] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_DISCOUNTPRICE].szDataBaseName);
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_TOTALTAX].szDataBaseName] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_DISCOUNTTOTAL].szDataBaseName);
                }


                // ResetUnit recomputes the row's auxiliary units after all the values above are
                // set, so it works from the final quantities.
                ResetUnit(Form.MainGrid, rowData);
                // Each row goes into the next row with no product and no stock, or is appended
                // once the search reaches the last row.
                selectRow = billMainGrid.GetNextEmptyRow(selectRow, "ptypeid;ktypeid");
                if (selectRow >= Form.MainGrid.RowCount - 1) Form.MainGrid.AppendRowData(rowData);
                else Form.MainGrid.ModifyRowData(selectRow, rowData, true);
            }

            // Batch numbers are filled only when the source is a sales order (type 151), using the
            // lines skipped above.
            if (BillSourceInfo.bsiVchtype == 151) AutoSetStockBlockNo(billMainGrid, lautoSelectOrderList);

            // The free fields are reset once, after every pulled row is in the grid.
            this.ResetBillFreedomField();

            // Serial numbers held for the old rows no longer apply to the replaced lines, so they
            // are dropped.
            FBillSerialNo.Clear();
        }

        private void SetBillNdx(HashObject obj, bool isBuild)
        {
            // Customer, employee and project come straight from the given object. The stock
            // follows the rules below, which depend on isBuild.
            Form.edtBType.Value = obj.GetValue<string>("btypeid");
            Form.edtBType.Text = obj.GetValue<string>("bfullname");
            Form.edtEType.Value = obj.GetValue<string>("etypeid");
            Form.edtEType.Text = obj.GetValue<string>("efullname");
            Form.edtDType.Value = obj.GetValue<string>("projectid");
            Form.edtDType.Text = obj.GetValue<string>("dfullname");

            // A manual pull takes the header stock id from ndxktypeid and looks up its name
            // locally; a build uses ktypeid and kfullname, but only when ndxktypeid is set, and
            // clears the stock otherwise.
            if (!isBuild)
            {
                // With no ndxktypeid both the id and the looked-up name become empty, so the
                // header has no stock.
                Form.edtKType.Value = obj.GetValue<string>("ndxktypeid", "");
                Form.edtKType.Text = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", obj.GetValue<string>("ndxktypeid", ""));
            }
            else
            {
                if (!string.IsNullOrEmpty(obj.GetValue<string>("ndxktypeid")))
                {
                    Form.edtKType.Value = obj.GetValue<string>("ktypeid");
                    Form.edtKType.Text = obj.GetValue<string>("kfullname");
                }
                else
                {
                    Form.edtKType.Value = "";
                    Form.edtKType.Text = "";
                }
            }

            // The summary and the user-defined fields come from the same object. For a manual pull
            // that object is the first row, whose summary already carries the order number prefix.
            Form.edtSummary.Text = obj.GetValue<string>("summary");
            LoadUserDefineData(obj);
            // The source bill is the object's own vchcode and vchtype. For a manual pull these are
            // the first detail row's values.
            BillSourceInfo.bsiVchCode = obj.GetValue<int>("vchcode");
            BillSourceInfo.bsiVchtype = obj.GetValue<int>("vchtype");
            // Both markers are set to the loaded customer, so picking that same customer later
            // neither repeats the credit check nor drops order lines.
            oldBTypeId = Form.edtBType.Value.ToString();
            arlimitCheckBId = Form.edtBType.Value.ToString();
        }

        /// <summary>
        /// 清除订单关系(从订单拉单后 更改了客户) 或者点击拉单清空时  用于订单拉单
        /// </summary>
        /// <param name="clearAll"></param>
        public void DeleteOrderVchRelation(Boolean clearAll)
        {
            // Rows are walked from the bottom up so deleting a row does not shift the ones still
            // to be checked.
            for (int i = Form.MainGrid.RecordCount - 1; i >= 0; i--)
            {
                // Rows without a product are skipped, so blank grid rows are never deleted here.
                IHashObject rowData = Form.MainGrid.GetRowData(i);

                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) continue;
                // Only rows carrying a source order line number above 0 are removed; lines typed
                // by hand stay.
                if (!(rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_SOURCEDLYORDER].szDataBaseName) > 0)) continue;

                // With clearAll every pulled row goes. Without it, rows go only when the header
                // customer differs from a non-empty oldBTypeId; for example, an old customer X
                // changed to Y deletes them.
                if (clearAll)
                    Form.MainGrid.DeleteRow(i);
                else
                {
                    // Without clearAll a row is removed only when the customer differs from a
                    // non-empty previous customer.
                    if (Form.edtBType.Value.ToString() != oldBTypeId && !oldBTypeId.Equals(string.Empty)) Form.MainGrid.DeleteRow(i);
                }
            }
        }

        #endregion

        #region 序列号

        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            // Opens the stock batch picker for a row and writes the chosen batch or batches back.
            // A single batch updates the row in place. Several batches either update matching
            // rows, fill the clicked row or insert new rows below it.
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);

            // Batch picking needs edit mode, a product and batch data enabled for that product.
            if (BillModifyState == TBillModifyState.BillBrowse) return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.COL_ENABLEBLOCKDATA].szDataBaseName) == 0) return;

            // AOldRow marks where the next new row goes, selectRow stays the clicked row, and
            // hasRefreshSelectRow records whether the clicked row has already taken a batch.
            int AOldRow = ARow, selectRow = AOldRow;
            bool hasRefreshSelectRow = false;

            // The header stock is the default. It is replaced by the row stock below only when the
            // grid has a stock column and the row has a stock.
            string ktypeid = Form.edtKType.Value.ToString();
            bool ktypeEditable = BillFunction.CheckKtypeColExists(AGrid);

            // A row stock overrides the header stock only when the grid has a stock column.
            if (ktypeEditable) ktypeid = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? ktypeid : data.GetValue<string>("ktypeid");

            // The request describes the row to the picker: product, stock, the four custom values,
            // the current base quantity and the bill's real type and date. btypeid and pstypeid go
            // empty.
            HashObject reqParams = new HashObject();
            reqParams["style"] = TSelectPStyle.TSelectPStyleStock;
            reqParams["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.COL_PTYPEID].szDataBaseName);
            reqParams["ktypeid"] = ktypeid;
            reqParams["btypeid"] = "";
            reqParams["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM1].szDataBaseName);
            reqParams["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM2].szDataBaseName);
            reqParams["custom3"] = data.GetValue<string>("c3typeid", "");
            reqParams["custom4"] = data.GetValue<string>("c4typeid", "");
            // With system setting 177 on, the bill date is sent as maxprodate; otherwise that
            // value is empty.
            reqParams["maxprodate"] = (Service.GetSysCon(177) ? billDateEdit.Text : string.Empty);
            reqParams["pstypeid"] = string.Empty;
            reqParams["isAuto"] = isAuto;
            reqParams["qty"] = data.GetValue<double>("baseqty", 0);

            reqParams["vchtype"] = FBills.realvchtype;
            reqParams["billdate"] = billDateEdit.Text;

            // The OnSelected handler is attached after ShowModal, in the same order as the other
            // pickers in this class.
            StocksGoodsAction ecForm = new StocksGoodsAction();
            ecForm.PageParams = reqParams;
            ecForm.Form.ShowModal();
            ecForm.OnSelected += delegate(HiddenField result)
            {
                // The picker returns its choices as a HashObjectList in the hidden field's Value.
                HashObjectList ndxDataList = (HashObjectList)result.Value;
                // One picked batch fills the current row in place.
                if (ndxDataList.Count == 1)
                {
                    // Stock and custom values are copied only where the grid has the matching
                    // column. The custom columns are tested by whether their field name is
                    // non-empty.
                    if (BillFunction.CheckKtypeColExists(AGrid))
                    {
                        data["ktypeid"] = ndxDataList[0].GetValue<string>("ktypeid");
                        data["kusercode"] = ndxDataList[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = ndxDataList[0].GetValue<string>("ktypeid_kfullname");
                    }

                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM1].szDataBaseName))
                    {
                        data["ftypeid"] = ndxDataList[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = ndxDataList[0].GetValue<string>("ftypeid_ffullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM2].szDataBaseName))
                    {
                        data["stypeid"] = ndxDataList[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = ndxDataList[0].GetValue<string>("stypeid_sfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM3].szDataBaseName))
                        data["c3typeid"] = ndxDataList[0].GetValue<string>("c3typeid");

                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM4].szDataBaseName))
                        data["c4typeid"] = ndxDataList[0].GetValue<string>("c4typeid");


                    // The batch number and production date are always taken from the single
                    // choice.
                    data[AGrid.CMVchNumbers[TBillColumnNumField.COL_BLOCKNO].szDataBaseName] = ndxDataList[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.COL_PRODATE].szDataBaseName] = ndxDataList[0].GetValue<string>("prodate");

                    // The row is written once with the batch values before any quantity change, so
                    // the recalculation below starts from the updated row.
                    AGrid.ModifyRowData(ARow, data, true);
                    // A picked quantity replaces the base quantity only when it differs from zero
                    // by more than 0.00001, and recalculation runs only if the value really
                    // changed.
                    if (Math.Abs(ndxDataList[0].GetValue<double>("inputqty")) > 0.00001)
                    {
                        // The clone holds the values from before the change. For example, baseqty
                        // 5 with inputqty 8 calls GridBaseQtyColumnChange with new value 8 and old
                        // value 5, and then SetPriceByQty runs.
                        IHashObject lhashObj = data.Clone();
                        data[AGrid.CMVchNumbers[TBillColumnNumField.COL_BASEQTY].szDataBaseName] = ndxDataList[0].GetValue<double>("inputqty");
                        Column lDataGridColumnBaseQty = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.COL_BASEQTY].szDataBaseName);
                        if (!(data.GetValue<double>(lDataGridColumnBaseQty.DataField) == lhashObj.GetValue<double>(lDataGridColumnBaseQty.DataField)))
                        {

                            ColumnChangeEventArgs lColumnChangeEventArgs = new ColumnChangeEventArgs(data, ARow, lDataGridColumnBaseQty, data.GetValue<double>(lDataGridColumnBaseQty.DataField), lhashObj.GetValue<double>(lDataGridColumnBaseQty.DataField));
                            BillCalc.GridBaseQtyColumnChange(lDataGridColumnBaseQty, lColumnChangeEventArgs, ARow, true, lhashObj);
                            SetPriceByQty(AGrid, ARow);
                        }
                    }
                    // The base quantity formula runs whenever a quantity was picked. The batch and
                    // date formulas below run every time.
                    if (Math.Abs(ndxDataList[0].GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.COL_BASEQTY].szDataBaseName, AGrid.SelectedRowIndex);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.COL_BLOCKNO].szDataBaseName, AGrid.SelectedRowIndex);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.COL_PRODATE].szDataBaseName, AGrid.SelectedRowIndex);
                }
                else
                {
                    // Several picked batches: each first updates a row that already has the same
                    // product, stock, customs, batch and date.
                    for (int ll = 0; ll < ndxDataList.Count; ll++)
                    {
                        // lIsGoon records whether this batch matched an existing row. ldata1 is a
                        // copy of the clicked row, used only if a new row must be inserted.
                        bool lIsGoon = false;
                        IHashObject ldata1 = data.Clone();

                        // The copy's dlyorder is reset to 0, so an inserted row does not carry the
                        // clicked row's line order.
                        ldata1["dlyorder"] = 0;
                        IHashObject ndxData = ndxDataList[ll];
                        TBillBlockNoInfo lblockNoInfo = new TBillBlockNoInfo();
                        lblockNoInfo.PtypeId = ndxData.GetValue<string>("ptypeid", "");
                        lblockNoInfo.KtypeId = ndxData.GetValue<string>("ktypeid", "");
                        lblockNoInfo.UserDefined01 = ndxData.GetValue<string>("ftypeid", "");
                        lblockNoInfo.UserDefined02 = ndxData.GetValue<string>("stypeid", "");
                        lblockNoInfo.UserDefined03 = ndxData.GetValue<string>("c3typeid", "");
                        lblockNoInfo.UserDefined04 = ndxData.GetValue<string>("c4typeid", "");

                        // The grid is searched for a row with the same product, stock, four custom
                        // values, batch and date. An empty row stock counts as the header stock,
                        // and a null production date counts as "".
                        for (int i = 0; i <= AGrid.RecordCount - 1; i++)
                        {
                            IHashObject rowData = AGrid.GetRowData(i);
                            if (rowData == null) continue;
                            string ptypeid = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.COL_PTYPEID].szDataBaseName, "");
                            string ktypeid1 = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.COL_KTYPEID].szDataBaseName, "");
                            // An empty row stock is compared as the header stock.
                            if (string.IsNullOrEmpty(ktypeid1)) ktypeid1 = Form.edtKType.Value.ToString();
                            string blockno = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.COL_BLOCKNO].szDataBaseName, "");
                            string prodate = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.COL_PRODATE].szDataBaseName, "");
                            string ftypeid = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM1].szDataBaseName, "");
                            string stypeid = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM2].szDataBaseName, "");
                            string c3typeid = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM3].szDataBaseName, "");
                            string c4typeid = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM4].szDataBaseName, "");

                            if (lblockNoInfo.PtypeId.Equals(ptypeid) && lblockNoInfo.KtypeId.Equals(ktypeid1)
                                && lblockNoInfo.UserDefined01.Equals(ftypeid) && lblockNoInfo.UserDefined02.Equals(stypeid)
                                && lblockNoInfo.UserDefined03.Equals(c3typeid) && lblockNoInfo.UserDefined04.Equals(c4typeid)
                                && ndxData.GetValue<string>("blockno").Equals(blockno) && ndxData.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(prodate) ? "" : prodate)
                                )
                            {
                                // A matching row keeps its values and takes the batch's quantity
                                // only when one was picked. It is recalculated only if that
                                // quantity really changed.
                                IHashObject lhashObj = rowData.Clone();
                                if (Math.Abs(ndxData.GetValue<double>("inputqty")) > 0.00001) rowData[AGrid.CMVchNumbers[TBillColumnNumField.COL_BASEQTY].szDataBaseName] = ndxData.GetValue<double>("inputqty");

                                AGrid.ModifyRowData(i, rowData, true);
                                Column lDataGridColumnBaseQty = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.COL_BASEQTY].szDataBaseName);
                                if (!(rowData.GetValue<double>(lDataGridColumnBaseQty.DataField) == lhashObj.GetValue<double>(lDataGridColumnBaseQty.DataField)))
                                {
                                    ColumnChangeEventArgs lColumnChangeEventArgs = new ColumnChangeEventArgs(rowData, i, lDataGridColumnBaseQty, rowData.GetValue<double>(lDataGridColumnBaseQty.DataField), lhashObj.GetValue<double>(lDataGridColumnBaseQty.DataField));
                                    BillCalc.GridBaseQtyColumnChange(lDataGridColumnBaseQty, lColumnChangeEventArgs, i, true, lhashObj);
                                    SetPriceByQty(AGrid, i);
                                }
                                if (Math.Abs(ndxData.GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.COL_BASEQTY].szDataBaseName, i);
                                lIsGoon = true;
                                // If the match is the clicked row itself, it is marked as filled,
                                // so later unmatched batches are inserted below it rather than
                                // overwriting it.
                                if (i == selectRow) hasRefreshSelectRow = true;
                                break;
                            }
                        }
                        // A batch that matched no row goes either into the clicked row or into a
                        // new row, depending on whether the clicked row is still free.
                        if (!lIsGoon)
                        {
                            // The first batch with no matching row fills the row that was clicked;
                            // later ones get new rows inserted below it.
                            if (!hasRefreshSelectRow)
                            {
                                // The clicked row keeps its product and other values and takes the
                                // batch, stock and custom values of the first unmatched batch.
                                IHashObject rowData = AGrid.GetRowData(selectRow);
                                rowData[AGrid.CMVchNumbers[TBillColumnNumField.COL_BLOCKNO].szDataBaseName] = ndxData.GetValue<string>("blockno");
                                rowData[AGrid.CMVchNumbers[TBillColumnNumField.COL_PRODATE].szDataBaseName] = ndxData.GetValue<string>("prodate");

                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    rowData["ktypeid"] = ndxData.GetValue<string>("ktypeid");
                                    rowData["kusercode"] = ndxData.GetValue<string>("ktypeid_kusercode");
                                    rowData["kfullname"] = ndxData.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM1].szDataBaseName))
                                {
                                    rowData["ftypeid"] = ndxData.GetValue<string>("ftypeid");
                                    rowData["ct1fullname"] = ndxData.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM2].szDataBaseName))
                                {
                                    rowData["stypeid"] = ndxData.GetValue<string>("stypeid");
                                    rowData["ct2fullname"] = ndxData.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM3].szDataBaseName))
                                    rowData["c3typeid"] = ndxData.GetValue<string>("c3typeid");

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM4].szDataBaseName))
                                    rowData["c4typeid"] = ndxData.GetValue<string>("c4typeid");

                                // The clone is taken after the batch fields are set and before the
                                // quantity, so the change event sees only the quantity difference.
                                IHashObject lhashObj = rowData.Clone();
                                if (Math.Abs(ndxData.GetValue<double>("inputqty")) > 0.00001) rowData[AGrid.CMVchNumbers[TBillColumnNumField.COL_BASEQTY].szDataBaseName] = ndxData.GetValue<double>("inputqty");

                                AGrid.ModifyRowData(selectRow, rowData, true);
                                Column lDataGridColumnBaseQty = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.COL_BASEQTY].szDataBaseName);
                                if (!(rowData.GetValue<double>(lDataGridColumnBaseQty.DataField) == lhashObj.GetValue<double>(lDataGridColumnBaseQty.DataField)))
                                {
                                    ColumnChangeEventArgs lColumnChangeEventArgs = new ColumnChangeEventArgs(rowData, selectRow, lDataGridColumnBaseQty, rowData.GetValue<double>(lDataGridColumnBaseQty.DataField), lhashObj.GetValue<double>(lDataGridColumnBaseQty.DataField));
                                    BillCalc.GridBaseQtyColumnChange(lDataGridColumnBaseQty, lColumnChangeEventArgs, selectRow, true, lhashObj);
                                    SetPriceByQty(AGrid, selectRow);
                                }
                                if (Math.Abs(ndxData.GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.COL_BASEQTY].szDataBaseName, selectRow);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.COL_BLOCKNO].szDataBaseName, selectRow);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.COL_PRODATE].szDataBaseName, selectRow);
                                hasRefreshSelectRow = true;
                            }
                            else
                            {

                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    ldata1["ktypeid"] = ndxData.GetValue<string>("ktypeid");
                                    ldata1["kusercode"] = ndxData.GetValue<string>("ktypeid_kusercode");
                                    ldata1["kfullname"] = ndxData.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM1].szDataBaseName))
                                {
                                    ldata1["ftypeid"] = ndxData.GetValue<string>("ftypeid");
                                    ldata1["ct1fullname"] = ndxData.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM2].szDataBaseName))
                                {
                                    ldata1["stypeid"] = ndxData.GetValue<string>("stypeid");
                                    ldata1["ct2fullname"] = ndxData.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM3].szDataBaseName))
                                    ldata1["c3typeid"] = ndxData.GetValue<string>("c3typeid");

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM4].szDataBaseName))
                                    ldata1["c4typeid"] = ndxData.GetValue<string>("c4typeid");

                                ldata1[AGrid.CMVchNumbers[TBillColumnNumField.COL_BLOCKNO].szDataBaseName] = ndxData.GetValue<string>("blockno");
                                ldata1[AGrid.CMVchNumbers[TBillColumnNumField.COL_PRODATE].szDataBaseName] = ndxData.GetValue<string>("prodate");
                                ldata1[AGrid.CMVchNumbers[TBillColumnNumField.COL_INVOICECOUNT].szDataBaseName] = 0;
                                // Each inserted row gets a fresh serial guid so its serial numbers
                                // are kept apart from the source row.
                                ldata1[AGrid.CMVchNumbers[TBillColumnNumField.COL_SERIALGUID].szDataBaseName] = Guid.NewGuid().ToString();
                                // InsertForceRowData at AOldRow places the new row directly below
                                // that row. Each new row carries invoice count 0 and its own
                                // serial guid.
                                AGrid.InsertForceRowData(AOldRow, ldata1);
                                // Here the clone is taken after the insert. The recalculation
                                // below has no changed-value test and runs for every inserted row.
                                IHashObject lhashObj = ldata1.Clone();
                                if (Math.Abs(ndxData.GetValue<double>("inputqty")) > 0.00001) ldata1[AGrid.CMVchNumbers[TBillColumnNumField.COL_BASEQTY].szDataBaseName] = ndxData.GetValue<double>("inputqty");

                                Column lDataGridColumnBaseQty = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.COL_BASEQTY].szDataBaseName);
                                // The new row sits at AOldRow + 1 after the insert; AOldRow is
                                // advanced so the next batch lands below it.
                                ColumnChangeEventArgs lColumnChangeEventArgs = new ColumnChangeEventArgs(ldata1, AOldRow + 1, lDataGridColumnBaseQty, ldata1.GetValue<double>(lDataGridColumnBaseQty.DataField), lhashObj.GetValue<double>(lDataGridColumnBaseQty.DataField));
                                BillCalc.GridBaseQtyColumnChange(lDataGridColumnBaseQty, lColumnChangeEventArgs, AOldRow + 1, true, lhashObj);
                                SetPriceByQty(AGrid, AOldRow + 1);
                                if (Math.Abs(ndxData.GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.COL_BASEQTY].szDataBaseName, AOldRow + 1);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.COL_BLOCKNO].szDataBaseName, AOldRow + 1);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.COL_PRODATE].szDataBaseName, AOldRow + 1);
                                AOldRow++;
                            }
                        }
                    }
                }
                // When asked, focus then moves to the next editable column after the column that
                // had focus.
                if (ASelectNextCol)
                {
                    Column lColumn = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (lColumn != null) lColumn.Focus();
                }

                // Any pick, single or multiple, marks the bill modified. This happens inside the
                // selection handler, so closing the picker without a choice changes nothing.
                this.BillModifyState = TBillModifyState.BillModify;
            };
        }


        #endregion

        //主窗体入库序列以其号
        public override void DoMainGridInNumberDblClick(object sender, EventArgs e)
        {
            // Lets the user pick a stock-number source line for the row. Its vchcode, type, line
            // order and number are stored in the row's invoice fields.
            base.DoMainGridInNumberDblClick(sender, e);

            // Nothing opens in browse mode.
            if (BillModifyState == TBillModifyState.BillBrowse) return;

            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            // The number lookup opens only for rows with a product and a non-zero input number
            // flag.
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")) || rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_INPUTNO].szDataBaseName, 0) == 0)
                return;


            bool ktypeEditable = BillFunction.CheckKtypeColExists(this.Form.MainGrid);

            IHashObject param = new HashObject();
            param["billDate"] = billDateEdit.Text;
            param["vchtype"] = FBills.vchtype;
            param["vchcode"] = FBills.vchcode;
            param["PTypeId"] = rowData.GetValue<string>("ptypeid");
            // The row stock is used only when the grid has a stock column and the row has a stock;
            // otherwise the header stock is sent.
            if (ktypeEditable)
                param["KTypeId"] = string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")) ? Form.edtKType.Value.ToString() : rowData.GetValue<string>("ktypeid");
            else
                param["KTypeId"] = Form.edtKType.Value.ToString();

            // This picker is opened with ShowQueryModal, and its selection handler is attached
            // after that call.
            GetBookBillByStockNumberAction bsa = new GetBookBillByStockNumberAction();
            bsa.PageParams = param;
            bsa.ShowQueryModal();
            bsa.OnSelected += delegate(HashObject result)
            {
                // The four invoice fields are written to the same row object that was selected
                // when the picker opened. The grid is then updated through the selected row.
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_INVOICEVCHCODE].szDataBaseName] = result.GetValue<int>("vchcode");
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_INVOICEVCHTYPE].szDataBaseName] = result.GetValue<int>("vchtype");
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_INVOICEDLYORDER].szDataBaseName] = result.GetValue<int>("dlyorder");
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_INVOICENUMBER].szDataBaseName] = result.GetValue<string>("number");
                Form.MainGrid.ModifySelectedRowData(rowData);
            };
        }

        //主窗体单位线性框
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            // Opens the unit picker for the selected row. A different unit is then applied through
            // ChangeUnit.
            base.DoMainGridBaseUnitDblClick(sender, e);

            if (BillModifyState == TBillModifyState.BillBrowse) return;

            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            // The row is copied before the picker opens so the unit change can be recalculated
            // against the old values.
            IHashObject oldData = (rowData == null ? null : rowData.Clone());

            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;

            // Unit names are read through the bill's field mapping, with "" when absent.
            string baseUnit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.COL_BASEUNIT].szDataBaseName, "");
            string unit1 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.COL_UNIT1].szDataBaseName, "");
            string unit2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.COL_UNIT2].szDataBaseName, "");
            // The picker opens only when the product has a base unit and at least one of unit1 and
            // unit2.
            if (baseUnit.Equals(string.Empty) || (unit1.Equals(string.Empty) && unit2.Equals(string.Empty))) return;

            IHashObject param = new HashObject();
            param["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            // The picker gets only the product id. The result it returns carries the chosen unit
            // number.
            SelectUnitAction sua = new SelectUnitAction();
            sua.PageParams = param;
            sua.Form.ShowModal();

            sua.OnSelected += delegate(IHashObject result)
            {

                //如果计量单位类型发生改变
                int unitold = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_UNIT].szDataBaseName, 1);
                // A missing unit counts as 1 on both sides, so a row without a unit that picks
                // unit 1 changes nothing.
                int unitnew = result.GetValue<int>("unit", 1);
                // Nothing is recalculated when the same unit is picked again.
                if (!(unitold == unitnew))
                {
                    ChangeUnit(rowData, oldData, unitold, unitnew, result);
                }
            };
        }

        //切单位
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            // A quantity within 0.0000001 of zero is set to exactly 0 before the unit change is
            // recalculated.
            if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_QTY].szDataBaseName, 0)) < 0.0000001)
            {
                // Both qty and baseqty become exactly 0, so a value like 0.00000001 cannot carry
                // into the unit recalculation.
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_QTY].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_BASEQTY].szDataBaseName] = 0;
            }

            // The new unit is written before GridUnitColumnChange runs. That call gets row -1, no
            // event args, and the copy taken before the picker as the old data.
            rowData["unit"] = newUnit;
            BillCalc.GridUnitColumnChange(this.Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.COL_UNIT].szDataBaseName), null, -1, true, oldData);
            // AfterChangeUnit runs on the recalculated row, and the selected row is written back
            // last.
            AfterChangeUnit(this.Form.MainGrid, rowData);

            this.Form.MainGrid.ModifySelectedRowData(rowData);
        }

        //主窗体单价框
        public override void DoMainGridPriceDblClick(object sender, EventArgs e)
        {
            // Opens the price picker for the untaxed price column, then writes the chosen price
            // back and recalculates the row. A history price takes a different path.
            base.DoMainGridPriceDblClick(sender, e);

            if (BillModifyState == TBillModifyState.BillBrowse) return;

            // Without the price query permission the picker does not open.
            if (!PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerQueryPrice]) return;

            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            // The row copy taken before the picker is the old data that the price recalculation
            // compares against.
            IHashObject oldData = (rowData == null ? null : rowData.Clone());
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;

            // Rows flagged as plan rows (ISWTPLAN 1) never open the price picker.
            if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_ISWTPLAN].szDataBaseName, 0) == 1) return;

            string ktypeid = rowData.GetValue<string>("ktypeid");

            // An empty row stock falls back to the header stock for the price lookup.
            if (string.IsNullOrEmpty(ktypeid)) ktypeid = Form.edtKType.Value.ToString();

            // These bill types skip the price picker for rows with zero quantity.
            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) && Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_QTY].szDataBaseName, 0)) < 0.0000001) return;
            // For bill types in RightModifyPriceVchtypes, the picker opens only when
            // modifyJxcPrice is set on FBills.
            if (BillBasicConfig.RightModifyPriceVchtypes.Contains(FBills.vchtype) && !FBills.modifyJxcPrice) return;
            if (BillBasicConfig.CostViewVchTypes.Contains(FBills.vchtype) && !PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerQueryPrice]) return;

            IHashObject param = new HashObject();
            param["cMode"] = "P";
            param["Vchtype"] = FBills.vchtype;
            param["Vchcode"] = FBills.vchcode;
            param["BillDate"] = Form.edtBillDate.Text;
            param["BtypeId"] = Form.edtBType.Value.ToString();
            param["PTypeId"] = rowData.GetValue<string>("ptypeid");
            param["KTypeId"] = ktypeid;
            param["Custom1"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM1].szDataBaseName);
            param["Custom2"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM2].szDataBaseName);
            param["Custom3"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM3].szDataBaseName);
            param["Custom4"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM4].szDataBaseName);
            param["BlockNo"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.COL_BLOCKNO].szDataBaseName);
            param["ProDate"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.COL_PRODATE].szDataBaseName);
            // The picker receives the row's current quantity, discount, tax rate and unit, so it
            // can show prices for this row as it stands.
            param["Qty"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_QTY].szDataBaseName);
            param["Discount"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_DISCOUNT].szDataBaseName);
            param["TaxRate"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_TAXRATE].szDataBaseName);
            param["Unit"] = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_UNIT].szDataBaseName);
            // PriceCol 1 with IsCalc 0 asks for the untaxed price; the taxed-price handler below
            // sends 0 and 1.
            param["PriceCol"] = 1;
            param["IsCalc"] = 0;
            // This picker is built with FBills passed in.
            SelectPriceAction form = new SelectPriceAction(FBills);
            form.PageParams = param;
            form.Form.ShowModal();
            form.Form.Ok += delegate(object sendero, System.ComponentModel.CancelEventArgs eo)
            {
                // A history price is applied as a set; otherwise the picked price is passed
                // through the hook, rounded and recalculated from the price column.
                if (form.Form.PageParams.GetValue<bool>("isfromhistory", false)) SetHistoryPrice(rowData, form.Form.PageParams);
                else
                {
                    int unit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_UNIT].szDataBaseName);
                    // The hook can adjust the chosen price. The result passes through ToTaxPrice
                    // before it is written to the price column.
                    double price = HookObject.HookBillSelectPrice(FBills, form.Form.PageParams.GetValue<double>("price"));
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_PRICE].szDataBaseName] = price.ToTaxPrice();
                    // GridPriceColumnChange recalculates the selected row from the new price, with
                    // the copy taken before the picker as the old data.
                    BillCalc.GridPriceColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.COL_PRICE].szDataBaseName), null, -1, true, oldData);

                    Form.MainGrid.ModifySelectedRowData(rowData);
                    BillModifyState = TBillModifyState.BillModify;

                    // Grid formulas tied to the price column run on the selected row last, after
                    // the bill has been marked modified.
                    CalcGridFormula(this.Form.MainGrid, this.Form.MainGrid.CMVchNumbers[TBillColumnNumField.COL_PRICE].szDataBaseName, this.Form.MainGrid.SelectedRowIndex);
                }
            };
        }

        //主窗体含税价
        public override void DoMainGridTaxPriceDblClick(object sender, EventArgs e)
        {
            // Follows the same flow as the untaxed price handler, but sends PriceCol 0 and IsCalc
            // 1 and writes the result to the taxed price column.
            base.DoMainGridTaxPriceDblClick(sender, e);

            if (BillModifyState == TBillModifyState.BillBrowse) return;

            if (!PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerQueryPrice]) return;

            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            IHashObject oldData = (rowData == null ? null : rowData.Clone());
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;

            if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_ISWTPLAN].szDataBaseName, 0) == 1) return;

            // As in the untaxed handler, an empty row stock falls back to the header stock.
            string ktypeid = rowData.GetValue<string>("ktypeid");

            if (string.IsNullOrEmpty(ktypeid)) ktypeid = Form.edtKType.Value.ToString();

            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) && Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_QTY].szDataBaseName, 0)) < 0.0000001) return;
            if (BillBasicConfig.RightModifyPriceVchtypes.Contains(FBills.vchtype) && !FBills.modifyJxcPrice) return;

            if (BillBasicConfig.CostViewVchTypes.Contains(FBills.vchtype) && !PowerDetail.Detail[FuncDetailPowers.TBillWindowFuncDetailPowerQueryPrice]) return;

            IHashObject param = new HashObject();
            param["cMode"] = "P";
            param["Vchtype"] = FBills.vchtype;
            param["Vchcode"] = FBills.vchcode;
            param["BillDate"] = Form.edtBillDate.Text;
            param["BtypeId"] = Form.edtBType.Value.ToString();
            param["PTypeId"] = rowData.GetValue<string>("ptypeid");
            param["KTypeId"] = ktypeid;
            param["Custom1"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM1].szDataBaseName);
            param["Custom2"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM2].szDataBaseName);
            param["Custom3"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM3].szDataBaseName);
            param["Custom4"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.COL_CUSTOM4].szDataBaseName);
            param["BlockNo"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.COL_BLOCKNO].szDataBaseName);
            param["ProDate"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.COL_PRODATE].szDataBaseName);
            param["Qty"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_QTY].szDataBaseName);
            param["Discount"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_DISCOUNT].szDataBaseName);
            param["TaxRate"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_TAXRATE].szDataBaseName);
            param["Unit"] = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_UNIT].szDataBaseName);
            param["PriceCol"] = 0;
            param["IsCalc"] = 1;
            SelectPriceAction form = new SelectPriceAction();
            form.PageParams = param;
            form.Form.ShowModal();
            // The Ok handler is attached after ShowModal, as in the untaxed price handler.
            form.Form.Ok += delegate(object sendero, System.ComponentModel.CancelEventArgs eo)
            {
                if (form.Form.PageParams.GetValue<bool>("isfromhistory", false)) SetHistoryPrice(rowData, form.Form.PageParams);
                else
                {
                    int unit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_UNIT].szDataBaseName);
                    double price = HookObject.HookBillSelectPrice(FBills, form.Form.PageParams.GetValue<double>("price"));
                    // The chosen price is passed through the hook and ToTaxPrice, then drives
                    // GridTaxPriceColumnChange, so the untaxed figures are derived from the taxed
                    // price.
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_TAXPRICE].szDataBaseName] = price.ToTaxPrice();
                    BillCalc.GridTaxPriceColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.COL_TAXPRICE].szDataBaseName), null, -1, true, oldData);

                    Form.MainGrid.ModifySelectedRowData(rowData);
                    BillModifyState = TBillModifyState.BillModify;

                    CalcGridFormula(this.Form.MainGrid, this.Form.MainGrid.CMVchNumbers[TBillColumnNumField.COL_TAXPRICE].szDataBaseName, this.Form.MainGrid.SelectedRowIndex);
                }
            };
        }

        //SQL主窗体仓库类回调方法
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            // Supplies selector parameters through the page-parameter callback. Unlike
            // DoMainGridPtypeColumnButtonClick, it always sends the header stock, never the row
            // stock.
            IHashObject rowData = this.Form.MainGrid.SelectedRowData;
            // Reuses the column's own parameter object when it has one, so later parameters are
            // added to it.
            IHashObject result = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            // Product code and name columns get the same option lists as in
            // DoMainGridPtypeColumnButtonClick; other columns get UNCHECKED alone.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                //存货编码
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) result["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.UNCHECKED, BaseSelectOption.COMBOX, BaseSelectOption.SINGLE };
                else result["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.UNCHECKED };
                (result["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.TYPE);
                (result["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.QUICKINPUT);
            }
            else result["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.UNCHECKED };
            result["vchtype"] = FBills.vchtype;
            result["ktypeid"] = Form.edtKType.Value;
            result["btypeid"] = Form.edtBType.Value;
            // Typed text is passed as the filter only when the edit text changed.
            result["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return result;
        }

        //主窗体往来单位回调方法
        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // Remembers the customer before the selector opens, so DoBTypeSelected can tell
            // whether it changed.
            string btypeid = Form.edtBType.Value.ToString().Trim();
            // A blank or whitespace-only customer is stored as empty, which tells the order-line
            // cleanup that there was no earlier customer.
            if (string.IsNullOrEmpty(btypeid)) oldBTypeId = "";
            else oldBTypeId = btypeid;
        }

        //主窗体往来单位选中事件
        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // DoDataChange runs before the credit check and the order unlink. The base selection
            // handler runs at the end.
            DoDataChange(sender, e);
            //校验信用额度
            string btypeid = Form.edtBType.Value.ToString().Trim();
            string btypefullname = Form.edtBType.Text;
            // The credit check runs once per customer; picking the same customer again does not
            // call the service again.
            if (!btypeid.Equals(string.Empty) && !arlimitCheckBId.Equals(btypeid))
            {
                // The credit lookup receives the SQL text the hook returns for this bill.
                IHashObject bTypeInfo = Service.GetBtypeRaRpDateLimit(btypeid, HookObject.HookBillGetBtypeCurrentArapSQL(this.FBills));
                // A negative retcode only shows the returned message; the selection is still kept.
                if (bTypeInfo.GetValue<int>("retcode") < 0)
                {
                    MessageBox.Show(bTypeInfo.GetValue<string>("errmessage"));
                }
                // The customer is remembered even when the check reports an error, so the message
                // shows once per customer rather than on every pick.
                arlimitCheckBId = btypeid;
            }

            // Changing the customer on a bill pulled from a sales order unlinks the source and
            // deletes every pulled line, since the lines belong to the old customer's order.
            if (!btypeid.Equals(oldBTypeId))
            {
                // For example, on a bill pulled from a type 151 bill with code 1203, choosing
                // another customer sets both source fields to 0. Every grid row with a source line
                // number is deleted, while typed rows stay.
                if (BillSourceInfo.bsiVchtype == 151 && BillSourceInfo.bsiVchCode > 0)
                {
                    BillSourceInfo.bsiVchCode = 0;
                    BillSourceInfo.bsiVchtype = 0;
                    DeleteOrderVchRelation(true);
                }
            }

            // The base handler runs last, after the source link and lines have been settled.
            base.DoBTypeSelected(sender, e);
        }

        //主窗体加载事件
        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The bill type is set to 25 before the base load, as in Initialize, since the base
            // setup reads it.
            FBills.vchtype = 25;

            // billMainGrid is set before the base load, because the pull, batch and row handlers
            // here read it.
            billMainGrid = Form.MainGrid;

            // Serial number grid and buttons are wired only for serial-number bills, and hidden
            // otherwise.
            if (IsSerialNoBill())
            {
                // The serial grid and its two buttons are handed to the base only for
                // serial-number bills.
                MainSerialGrid = Form.SerialGrid;
                imgBtnMainSerialNo = Form.imgBtnSerialNo;
                imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            }
            else{
                Form.SerialGrid.IsVisible = false;
                Form.imgBtnSerialNo.IsVisible = false;
                Form.imgBtnSerialNoAdd.IsVisible = false;
            }

            // The previous and next bill menu items are handed to the base before it loads.
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;

            // The base load runs last, after every control it needs has been assigned.
            base.DoFormLoading(sender, e);
        }

        #endregion

        #endregion

        #endregion

        #region 计算  判断是否为空行

        /// <summary>
        /// 检查当前行数据是否为空
        /// </summary>
        /// <param name="nRow">当前行号</param>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            // Every other row value is ignored. For example, a row with a quantity but no product
            // id still counts as empty.
            IHashObject rowData = grid.GetRowData(nRow);
            // A row counts as empty when it has no product id, whatever other values it holds.
            return (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.COL_PTYPEID].szDataBaseName)));
        }

        /// <summary>
        /// Each row calculation goes either to BillNotCalcGridCalc or to BillCalc, chosen by the
        /// bill type.
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Bill types in AllNoCalcVchTypes use the no-calculation row logic; all others use the
            // normal calculation.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(this.FBills.vchtype)) BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else BillCalc.CalcBillRow(nRow, column, e, oldData);

        }

        #endregion

        #region 电子单据新增

        /// <summary>
        /// 生成结算单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void DopmiToBillCommissionSttleClick(object sender, EventArgs e)
        {
            // Asks the service for data to build a type 26 bill from this bill. It tags the data
            // with the source and target types, blanks the settle customer on the header, lets the
            // hook adjust it and passes it to BillInterFace.AllBuildBill.
            Service.LoadBuildData(
                this.FBills.vchcode,
                this.FBills.vchtype,
                26,
                delegate(IHashObject result)
                {
                    // dataResult is the same object as result, so the added keys travel with the
                    // data handed to AllBuildBill.
                    IHashObject dataResult = result;
                    dataResult["sourcevchtype"] = FBills.vchtype;
                    dataResult["sourcevchcode"] = FBills.vchcode;
                    dataResult["dvchtype"] = 26;
                    // details is read without a null check, so the service is expected to return a
                    // details list.
                    IList details = result.GetValue<IList>("details");
                    // Building stops with an error when the service returns no detail lines.
                    UIUtils.CheckError(details.Count == 0, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(26)));
                    // Before building, the settle customer id and name on the first header entry
                    // are set to "".
                    IList ndxDataList = dataResult.GetValue<IList>("ndxData");
                    (ndxDataList[0] as IHashObject)["settlebtypeid"] = "";
                    (ndxDataList[0] as IHashObject)["settlebfullname"] = "";
                    // The hook gets the source type, the target type 26, the first header entry
                    // and the details before the build.
                    HookObject.HookBillBuildBillDataTable(FBills.vchtype, 26, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));
                    
                    BillInterFace bis = new BillInterFace();
                    bis.AllBuildBill(dataResult);
                });
        }

        /// <summary>
        /// 生成退款单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void DopmiToBillCommissionBackClick(object sender, EventArgs e)
        {
            // Same build flow for target type 30, except that the settle customer fields on the
            // header are left as the service returned them.
            Service.LoadBuildData(
               this.FBills.vchcode,
               this.FBills.vchtype,
               30,
               delegate(IHashObject result)
               {
                   IHashObject dataResult = result;
                   dataResult["sourcevchtype"] = FBills.vchtype;
                   dataResult["sourcevchcode"] = FBills.vchcode;
                   dataResult["dvchtype"] = 30;
                   IList details = result.GetValue<IList>("details");
                   UIUtils.CheckError(details.Count == 0, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(30)));

                   // The hook gets the source type, the target type 30, the first header entry and
                   // the details before the build.
                   HookObject.HookBillBuildBillDataTable(FBills.vchtype, 30, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));

                   BillInterFace bis = new BillInterFace();
                   bis.AllBuildBill(dataResult);
               });
        }
      
        /// <summary>
        /// Returns true here. DoFormLoading and the grid menu use it to show or hide the serial
        /// controls, and a subclass can override it.
        /// </summary>
        protected virtual Boolean IsSerialNoBill() { return true; }

        protected override void LoadCopyData(IHashObject param)
        {
            // Fills the window from copy parameters. The header comes from "ndx", the customer
            // balance goes to the label, and each detail line is reset to its outstanding
            // remainder before it enters the cleared grid.
            base.LoadCopyData(param);

            IList details = param.GetValue<IList>("details");
            // Copy does nothing when there are no detail lines, leaving the header untouched too.
            if (details == null || details.Count == 0) return;

            // 复制 基础数据
            IHashObject ndxData = param.GetValue<IHashObject>("ndx");
            // Header values come from the "ndx" object, and here the project id is read from
            // dtypeid.
            Form.edtBType.Value = ndxData.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxData.GetValue<string>("bfullname");
            Form.edtEType.Value = ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            Form.edtDType.Value = ndxData.GetValue<string>("dtypeid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtKType.Value = ndxData.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndxData.GetValue<string>("kfullname");
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            LoadUserDefineData(ndxData);

            // 当前往来单位情况
            IHashObject bTypeInfo = Service.GetBtypeRaRpDateLimit(Form.edtBType.Value.ToString(), HookObject.HookBillGetBtypeCurrentArapSQL(this.FBills));
            Form.lbArAp.Text = bTypeInfo.GetValue<string>("artotal");
            // The copied customer becomes the earlier customer for later change checks.
            oldBTypeId = Form.edtBType.Value.ToString();

            // 复制 明细数据
            int selectRow = 0;
            // The grid is cleared before the copied lines go in, so the copy replaces any existing
            // rows.
            Form.MainGrid.Clear();
            foreach (IHashObject rowData in details)
            {
                if (string.IsNullOrEmpty(Form.edtBType.Value.ToString())) rowData["btypeothercode"] = ""; //代厂拉单后，经销商与客户不是同一个用户。
                rowData[FBills.BillMainFields[TBillColumnNumField.COL_INVOICECOUNT].szDataBaseName] = 0;
                // A line with an empty comment takes its source line's number as the comment.
                if (rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.COL_COMMENT].szDataBaseName).Equals(string.Empty)) rowData[FBills.BillMainFields[TBillColumnNumField.COL_COMMENT].szDataBaseName] = rowData.GetValue<string>("number");

                // For example, qty 10 with toqty 4 leaves 6 outstanding. Quantities and totals
                // below use that 6.
                double qty = rowData.GetValue<double>("qty");
                double toqty = rowData.GetValue<double>("qty") - rowData.GetValue<double>("toqty");
                double lSetQty = toqty;

                // The row's current prices are the starting values. They are replaced by per-unit
                // values from the totals when qty is non-zero, and by 0 otherwise.
                double total = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_PRICE].szDataBaseName);
                double discounttotal = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_DISCOUNTPRICE].szDataBaseName);
                double taxtotal = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.COL_TAXPRICE].szDataBaseName);

                if (Math.Abs(qty) > 0)
                {
                    total = rowData.GetValue<double>("total") / qty;
                    discounttotal = rowData.GetValue<double>("discounttotal") / qty;
                    taxtotal = rowData.GetValue<double>("tax_total") / qty;
                }
                else
                {
                    total = 0;
                    discounttotal = 0;
                    taxtotal = 0;
                }

                // Quantities and totals are reset to the outstanding remainder only when it
                // differs from zero by more than 0.00001.
                if (Math.Abs(toqty) > 0.00001)
                {
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_TOQTY].szDataBaseName] = 0;
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_QTY].szDataBaseName] = toqty;
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_BASEQTY].szDataBaseName] = toqty;
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_TOTAL].szDataBaseName] = (toqty * total).ToTotal();
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_DISCOUNTTOTAL].szDataBaseName] = (toqty * discounttotal).ToTotal();
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_TAX].szDataBaseName] = (toqty * taxtotal).ToTotal() - (toqty * discounttotal).ToTotal();
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_TOTALTAX].szDataBaseName] = (toqty * taxtotal).ToTotal();
                }

                // Only rows in unit 2 or 3 take the derived per-unit prices; other units keep the
                // prices they came with.
                if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.COL_UNIT].szDataBaseName).In(new int[] { 2, 3 }))
                {
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_PRICE].szDataBaseName] = total;
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_DISCOUNTPRICE].szDataBaseName] = discounttotal;
                    rowData[FBills.BillMainFields[TBillColumnNumField.COL_TAXPRICE].szDataBaseName] = taxtotal;
                }

                // ResetUnit recomputes the auxiliary units after the quantity and price changes
                // above.
                ResetUnit(Form.MainGrid, rowData);

                selectRow++;
                // Copied rows start at grid row 1, since selectRow is raised before use, and are
                // appended past the second-last row.
                if (selectRow < Form.MainGrid.RowCount - 1) Form.MainGrid.ModifyRowData(selectRow, rowData, true); else Form.MainGrid.AppendRowData(rowData);

            }

            // Serial numbers come over with the copy only when the source supplied them.
            if (param.ContainsKey("serialno"))
                FBillSerialNo = param.GetValue<Dictionary<String, List<TBillSerialNo>>>("serialno");          
        }

        /// <summary>
        /// 生成实物出入库单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void DopmiToFactStockOutLibClick(object sender, EventArgs e)
        {
            // Asks the service for data to build a type 47 bill. It proceeds only when at least
            // one line has a positive quantity, then the hook adjusts the data and AllBuildBill
            // builds it.
            Service.LoadBuildData(
                this.FBills.vchcode,
                this.FBills.vchtype,
                47,
                delegate(IHashObject result)
                {
                    IHashObject dataResult = result;
                    // The source type, source code and target type are added to the same object
                    // the service returned.
                    dataResult["sourcevchtype"] = FBills.vchtype;
                    dataResult["sourcevchcode"] = FBills.vchcode;
                    dataResult["dvchtype"] = 47;
                    IList details = result.GetValue<IList>("details");
                    Boolean allNull = false;
                    // A stock-out bill is built only when at least one line has a positive
                    // quantity; allNull is true when one is found.
                    foreach (HashObject hash in details)
                    {
                        // The loop stops at the first positive quantity.
                        if (hash.GetValue<double>("qty") > 0)
                        {
                            allNull = true; break;
                        }
                    }
                    // For example, lines with quantities 0 and -2 leave allNull false and raise
                    // the error, while one line with 3 is enough to continue.
                    UIUtils.CheckError(!allNull, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(47)));
                    // The hook gets the source type, the target type 47, the first header entry
                    // and the details before the build.
                    HookObject.HookBillBuildBillDataTable(FBills.vchtype, 47, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));

                    BillInterFace bis = new BillInterFace();
                    bis.AllBuildBill(dataResult);
                });
        }

        #endregion
    }
}
