/*
 * Drives one bill-entry form for bill type 45. It binds the header editors and the detail grid to
 * the shared bill machinery of BillParentAction. It loads saved bills, source bills of type 11 and
 * copied bills into the grid, and on save it reshapes each detail row and the settlement list
 * before the XML builder formats them. SetButtonEnable recomputes command states from
 * BillModifyState, BillState and PowerDetail rights. FMulSettledData is the shared settlement
 * list: loading, copying and the settlement dialog fill it, the account editors edit its single
 * entry, and saving, printing and copying read it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.SaleManage.Bills.BillCheck;
using IndustryTradeClient.SaleManage.Bills.BillSelector;
using CommonClient;
using CommonClient.Bills;
using CommonClient.Bills.BillByStockNumberSelecor;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Bills.BillsXml.SaleManage;
using CommonClient.Bills.Subject;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Selector;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using IndustryTradeServer.SaleManage.Bills;
using IndustryTradeServer.SaleManage.Bills.Proxy;
using CommonServer.Bills.BillByStockNumberSelecor.Proxy;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using CommonServer.CommonBox.Proxy;
using CommonServer.Selector.Proxy;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// The form type and service proxy given here are the concrete types behind Form and Service
    /// everywhere below. The only state this class adds of its own is the two header-change
    /// trackers and the settlement list.
    /// </summary>
    public class BillSaleBackAction : BillParentAction<BillSaleBackForm, BillSaleBackServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Holds the edtBType value as it was before a change. DoBtypeSelectorInit, SetBillNdx and
        /// LoadCopyData set it, and DoBTypeSelected compares against it to decide whether to
        /// refresh the gathering date and drop generated lines. It holds an empty string rather
        /// than null, so the Equals calls on it never see null.
        /// </summary>
        private string oldBTypeId = "";
        /// <summary>
        /// Trimmed edtSettleBType value, captured in DoSettleBtypeSelectorInit when the settle
        /// btype selector opens.
        /// </summary>
        private string oldSettleBtypeId = "";
        /// <summary>
        /// List of TSettledRecord entries, one per account, each with its Total. Its Count drives
        /// LoadFirstSettledData. With 0 or 1 entries the single-account editors stay editable, and
        /// with 2 or more they become a read-only summed display. Loading or clearing a bill
        /// empties this list in place, while DobtnAccountClick replaces the reference with the list
        /// the dialog returns.
        /// </summary>
        private IList FMulSettledData = new ArrayList();

        public BillSaleBackAction(BillSaleBackForm form) : base(form)
        {
        }

        public BillSaleBackAction()
        {
        }

        protected override BillSaleBackForm CreateForm()
        {
            return GamlReader.LoadForm<BillSaleBackForm>("SaleManage/Bills/BillSaleBack.gaml");
        }

        /// <summary>
        /// One-time setup: fixes the bill type, runs the base initialisation, then configures
        /// titles, editor limits and visibility, and finally handles how the page was opened.
        /// </summary>
        public override void Initialize()
        {
            // Set before base.Initialize, so anything the base setup reads from FBills.vchtype
            // already sees 45, as does GetBillName just below.
            FBills.vchtype = 45;
            base.Initialize();
            //设置窗体标题
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.MustInput;
            Form.dtpGatheringDate.Tag = TLabelWordColor.MustInput;
            // The form starts in bmInitial. In that state SetButtonEnable keeps btnLoadFromOther
            // enabled and print disabled.
            BillModifyState = TBillModifyState.bmInitial;
            // The account total editor accepts values from -100,000,000 to 100,000,000.
            Form.edtAccountTotal.MaxValue = 100000000;
            Form.edtAccountTotal.MinValue = -100000000;
            Form.edtAccount.SelectorPageParams["Mode"] = TCMSubjectType.asBank;
            // lbArAp shows only when service limit 1948 is on and, checked just below, the
            // ShouPayAccount right is held. If either is false, it is hidden.
            Form.lbArAp.IsVisible = Service.GetLimit(1948);
            Form.dtpGatheringDate.Text = FBills.defaultLogOnDate;
            if (!PowerDetail.Detail[FuncDetailPowers.ShouPayAccount])
            {
                Form.lbArAp.IsVisible = false;
            }

            CreateBillCopyMenu(Form.pmCopyBill);
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            // ProcessBillOpenType runs before AutoBuildSelf and AutoCopySelf. AutoBuildSelf acts
            // only if openType is still ootBuildBillFromOther at that point.
            ProcessBillOpenType();
            AutoBuildSelf();
            AutoCopySelf();
        }

        /// <summary>
        /// When the page was opened to build this bill from another one, openType is switched to
        /// ootBrowsing at once, so a later call does not build again. The load is then queued
        /// through Dispatcher.BeginInvoke, so it runs after the current UI work. PageParams must
        /// carry ndxData as a list whose first entry is the source header.
        /// </summary>
        private void AutoBuildSelf()
        {
            if (FBills.openType == TBillOpenType.ootBuildBillFromOther)
            {
                FBills.openType = TBillOpenType.ootBrowsing;
                Form.Dispatcher.BeginInvoke(new Action(delegate
                {
                    LoadBillDataFromOther(PageParams);

                    // A first entry that is not a HashObject yields null, and then only the
                    // summary step is skipped. The summary defaults to empty and overwrites what
                    // SetBillNdx wrote into edtSummary.
                    IHashObject ndx = ((IList)PageParams["ndxData"])[0] as HashObject;
                    if (ndx != null)
                    {
                        Form.edtSummary.Text = ndx.GetValue<string>( "summary", "");
                    }
                }));
            }
        }

        /// <summary>
        /// After the base reset, this blanks lbArAp, restores the gathering date to the log-on
        /// default and empties the settlement list. LoadFirstSettledData then sees Count 0, so the
        /// account editors show empty and 0 and are enabled outside browsing.
        /// </summary>
        protected override void ClearBillData()
        {
            base.ClearBillData();
            Form.lbArAp.Text = "";
            Form.dtpGatheringDate.Text = FBills.defaultLogOnDate;
            FMulSettledData.Clear();
            LoadFirstSettledData();
        }

        /// <summary>
        /// Replaces the base XML builder and checker with the versions for this bill. The builder
        /// is created from the current vchtype, so it depends on Initialize having set 45 first.
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            this.FBillXml = new BillSaleBackXml(this.FBills.vchtype);
            this.FBillChecker = new BillSaleBackChecker(this.FBills, this.Form);
        }

        /// <summary>
        /// Gives the base class the concrete header controls it drives generically, so shared
        /// numbering, dating, audit display and print counting act on this form's editors.
        /// </summary>
        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            this.billNumberEdit = Form.edtBillNumber;
            this.billDateEdit = Form.edtBillDate;
            this.imageAudit = Form.imgAudit;
            this.imageBillMark = Form.imgBillMark;
            this.lbAuditor = Form.lbAuditor;
            this.lbPrintCount = Form.lbPrintCount;
            this.ckShowPopTip = Form.ckbShowPopTip;
        }

        /// <summary>
        /// Recomputes enabled and visible states from BillModifyState, BillState, PowerDetail
        /// rights, the auditing switch and the FIsLastYear, FIsRejected and isEndPeriod flags.
        /// Order matters: btnSave is derived first and copied to meSaveBill, the save right is
        /// applied later and copied again, and btnModify is narrowed in several passes that each
        /// AND in one more condition.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // Save is possible while modifying, or while adding when the state is bsForceSave,
            // bsDeletedByNoAudit or bsReadyorWork. For example, a bsReadyorWork bill being added
            // enables save, but the same bill being browsed does not.
            Form.btnSave.MainBtnEnable = 
                BillModifyState == TBillModifyState.bmModifying || 
                (BillModifyState == TBillModifyState.bmAdding && (BillState == TBillState.bsForceSave || BillState == TBillState.bsDeletedByNoAudit || BillState == TBillState.bsReadyorWork));

            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Cancel is enabled exactly while adding or modifying. The btnModify and btnDelete
            // rules below require cancel to be off, so neither can be enabled during an edit.
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.bmAdding || BillModifyState == TBillModifyState.bmModifying;
            if (BillUseAuditing)
            {
                // With auditing on, meSaveToDraft is enabled when save is enabled or the state is
                // bsForceSave, bsReadyorWork, bsALLShipped or bsDeletedByNoAudit.
                Form.meSaveToDraft.IsEnabled = !(!Form.meSaveBill.IsEnabled && BillState != TBillState.bsForceSave &&
                                          BillState != TBillState.bsReadyorWork && BillState != TBillState.bsALLShipped) ||
                                        BillState == TBillState.bsDeletedByNoAudit;
                // btnModify starts from the right matching the state: UnCheckApprMod for
                // bsDeletedByNoAudit and CheckApprMod for bsForceSave. The next lines then require
                // no edit in progress, FBills.isEndState false, browsing, and one of those two
                // states.
                Form.btnModify.IsEnabled = (BillState == TBillState.bsDeletedByNoAudit && PowerDetail.Detail[FuncDetailPowers.UnCheckApprMod]) ||
                                    (BillState == TBillState.bsForceSave && PowerDetail.Detail[FuncDetailPowers.CheckApprMod]); 
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsDeletedByNoAudit || BillState == TBillState.bsForceSave) && BillModifyState == TBillModifyState.bmBrowsing;
                if (BillState == TBillState.bsReadyorWork) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                // Without auditing, meSaveToDraft is enabled when save is enabled and the state is
                // not bsALLShipped, or when the state is bsForceSave or bsReadyorWork.
                Form.meSaveToDraft.IsEnabled =
                    !((!Form.meSaveBill.IsEnabled || BillState == TBillState.bsALLShipped) && BillState != TBillState.bsForceSave) || BillState == TBillState.bsReadyorWork;
                // Without auditing, btnModify needs UnCheckApprMod for bsDeletedByNoAudit or
                // bsReadyorWork and CheckApprMod for bsForceSave. It then also needs no edit in
                // progress, either right, no end state, browsing in bsReadyorWork or bsForceSave,
                // and, for bsReadyorWork, isEndPeriod false.
                Form.btnModify.IsEnabled =((BillState == TBillState.bsDeletedByNoAudit || BillState == TBillState.bsReadyorWork) && PowerDetail.Detail[FuncDetailPowers.UnCheckApprMod]) ||
                                   (BillState == TBillState.bsForceSave && PowerDetail.Detail[FuncDetailPowers.CheckApprMod]);
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.UnCheckApprMod] || PowerDetail.Detail[FuncDetailPowers.CheckApprMod]) && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsReadyorWork || BillState == TBillState.bsForceSave) &&
                                    BillModifyState == TBillModifyState.bmBrowsing;
                if (BillState == TBillState.bsReadyorWork) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }

            // The SaleBackSave right is applied after the state rules, and meSaveBill is copied
            // again so the menu item and the button agree.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.SaleBackSave];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;

            // Delete needs no edit in progress, the DeleteBill right, and one of five states:
            // bsDeletedByNoAudit, bsForceSave, bsALLShipped, bsReadyorWork or bsRejected.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && (BillState == TBillState.bsDeletedByNoAudit ||
                                      BillState == TBillState.bsForceSave ||
                                      BillState == TBillState.bsALLShipped || BillState == TBillState.bsReadyorWork ||
                                      BillState == TBillState.bsRejected) && PowerDetail.Detail[FuncDetailPowers.DeleteBill];

            // Loading from another bill is allowed in bmAdding, bmModifying and bmInitial, so
            // lines can be pulled into a fresh form before anything is typed.
            Form.btnLoadFromOther.IsEnabled = BillModifyState == TBillModifyState.bmAdding || BillModifyState == TBillModifyState.bmModifying || BillModifyState == TBillModifyState.bmInitial;
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.PrintVouhcer] && BillModifyState != TBillModifyState.bmInitial &&
                                      BillModifyState != TBillModifyState.bmNone && PowerDetail.Detail[FuncDetailPowers.PrintVouhcer];
            // Building another bill is offered only for a bsReadyorWork bill being browsed.
            Form.btnBuildBill.IsEnabled = BillState == TBillState.bsReadyorWork && BillModifyState == TBillModifyState.bmBrowsing && BillState == TBillState.bsReadyorWork;
            Form.btnCopyBill.IsEnabled =
                (BillState == TBillState.bsReadyorWork || BillState == TBillState.bsDeletedByNoAudit || BillState == TBillState.bsALLShipped || BillState == TBillState.bsPartShipped || BillState == TBillState.bsRejected) &&
                BillModifyState == TBillModifyState.bmBrowsing && PowerDetail.Detail[FuncDetailPowers.CopyBill];
            // meRPProcess depends only on the bill state (bsReadyorWork, bsChecked or bsHaveArr),
            // not on the edit mode. Its click handler checks the right separately.
            Form.meRPProcess.IsEnabled = BillState == TBillState.bsReadyorWork || BillState == TBillState.bsChecked || BillState == TBillState.bsHaveArr;
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.VoucherViewStrike] && BillModifyState == TBillModifyState.bmBrowsing &&
                                    (BillState == TBillState.bsReadyorWork || BillState == TBillState.bsChecked || BillState == TBillState.bsHaveArr || BillState == TBillState.bsFinantialWork ||
                                     BillState == TBillState.bsFinantial);
            // The ShouPayAccount right controls both the account menu and the visibility of the
            // single-account editors edtAccount and edtAccountTotal.
            Form.meAccount.IsEnabled = PowerDetail.Detail[FuncDetailPowers.ShouPayAccount];
            Form.edtAccount.IsVisible = Form.meAccount.IsEnabled;
            Form.edtAccountTotal.IsVisible = Form.meAccount.IsEnabled;
            // With auditing, the main part of btnAuditing and meAuditBill is enabled only for a
            // browsed bsDeletedByNoAudit or bsALLShipped bill that is not in an end state.
            // Un-audit and re-audit each use their own state sets.
            if (BillUseAuditing)
            {
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.bmBrowsing && (BillState == TBillState.bsDeletedByNoAudit || BillState == TBillState.bsALLShipped) && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.bmBrowsing && (BillState == TBillState.bsReadyorWork || BillState == TBillState.bsALLShipped) && !FBills.isEndState;

                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.bmBrowsing &&
                                     (BillState == TBillState.bsDeletedByNoAudit || BillState == TBillState.bsReadyorWork || BillState == TBillState.bsALLShipped) && !FBills.isEndState; 
            }
            else
            {
                Form.btnAuditing.IsVisible = false;
            }

            // CommonFunc.IsGM() hides the gathering date. lbArAp is set read-only on every call
            // because it only shows the value from GetBtypeCurrentARAP.
            if (CommonFunc.IsGM()) Form.dtpGatheringDate.IsVisible = false;
            ((TextEditBase)Form.lbArAp).IsReadOnly = true;

            // These final ANDs apply after both branches. FIsLastYear blocks modify and all three
            // audit commands, and FIsRejected blocks the three audit commands.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            // Outside browsing, only the enabled state of the account editors is refreshed.
            // Passing setvalue false keeps whatever the user is typing.
            if (BillModifyState != TBillModifyState.bmBrowsing) LoadFirstSettledData(false);

        }

        /// <summary>
        /// Binds each BillTitles slot to its editor, so the base title and input logic can label
        /// and read them. tpVchTotal is bound to dtpGatheringDate, so whatever the base applies to
        /// that slot lands on the gathering date.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;
            FBills.BillTitles[TBillTitleProperty.tpDate].Controls = Form.edtBillDate;        //单据日期
            FBills.BillTitles[TBillTitleProperty.tpNumber].Controls = Form.edtBillNumber;    //单据编号
            FBills.BillTitles[TBillTitleProperty.tpBType].Controls = Form.edtBType;          //往来单位
            FBills.BillTitles[TBillTitleProperty.tpSettleBType].Controls = Form.edtSettleBType;           //结算单位
            FBills.BillTitles[TBillTitleProperty.tpDlyOrder].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.tpETypeId].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.tpKType].Controls = Form.edtKType;          //仓库
            FBills.BillTitles[TBillTitleProperty.tpSummary].Controls = Form.edtSummary;      //摘要
            FBills.BillTitles[TBillTitleProperty.tpVchTotal].Controls = Form.dtpGatheringDate;          //收款日期
            FBills.BillTitles[TBillTitleProperty.tpAccount].Controls = Form.edtAccount;      //账户
            FBills.BillTitles[TBillTitleProperty.tpAccountTotal].Controls = Form.edtAccountTotal;      //账户金额
            FBills.BillTitles[TBillTitleProperty.tpUserDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.tpUserDefined16].Controls = Form.edtUserDefined16;
        }

        /// <summary>
        /// Adds the top image-button panel to userDefinedPanel when one exists, otherwise to
        /// hbImgBtn2. Either way the panel ends up in exactly one container.
        /// </summary>
        protected override void SetImageButton()
        {
            base.SetImageButton();
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn2.Items.Add(topImageBtnPanel);
        }

        /// <summary>
        /// After the base applies titles, copies each configured display name onto the labels of
        /// the sixteen user-defined editors that IniSetControl bound.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefined16].displayName;
        }

        /// <summary>
        /// Builds the grid context menu. Each item's Tag holds its TBillPopupItem, so
        /// DoMainGridPopopMenuLoaded can enable or hide items by tag instead of by text. BeginGroup
        /// starts a new group before the item, row-editing, column-fill and current-stock blocks.
        /// The item and item-picture entries share bpiPType, so the Loaded pass treats them alike.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            var menu = new MenuItem();
            menu.Text = "存货";
            menu.Tag = TBillPopupItem.bpiPType;
            menu.BeginGroup = true;
            menu.Click += DoPtypeMenuClick;
            e.PopupMenu.Items.Add(menu);
            menu = new MenuItem();
            menu.Text = "存货图片";
            menu.Tag = TBillPopupItem.bpiPType;
            menu.Click += DoPtypePictureMenuClick;
            e.PopupMenu.Items.Add(menu);
            menu = new MenuItem();
            menu.Text = "序列号";
            menu.Tag = TBillPopupItem.bpiSerialNo;
            menu.Click += DobtnSerialNoClick;
            e.PopupMenu.Items.Add(menu);
            menu = new MenuItem();
            menu.Text = "前插一行";
            menu.Tag = TBillPopupItem.bpiInsertOneRow;
            menu.BeginGroup = true;
            menu.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(menu);
            menu = new MenuItem();
            menu.Text = "后插一行";
            menu.Tag = TBillPopupItem.bpiInsertOneRow1;
            menu.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(menu);
            menu = new MenuItem();
            menu.Text = "删除一行";
            menu.Tag = TBillPopupItem.bpiDeleteOneRow;
            menu.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(menu);
            menu = new MenuItem();
            menu.Text = "整列填充";
            menu.BeginGroup = true;
            menu.Tag = TBillPopupItem.bpiFillAllRow;
            menu.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(menu);
            menu = new MenuItem();
            menu.Text = "空白填充";
            menu.Tag = TBillPopupItem.bpiFillEmptyRow;
            menu.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(menu);
            menu = new MenuItem();
            menu.Text = "整列清空";
            menu.Tag = TBillPopupItem.bpiClearAllRow;
            menu.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(menu);
            menu = new MenuItem();
            menu.Text = "当前库存";
            menu.BeginGroup = true;
            menu.Tag = TBillPopupItem.bpiCurrGoodsStock;
            menu.Click += DoCurrGoodsStockMenuClick;
            e.PopupMenu.Items.Add(menu);
        }

        /// <summary>
        /// Runs whenever the menu opens. Items without a TBillPopupItem tag are skipped, the row
        /// insert and delete items are disabled while browsing, and the three column-fill items are
        /// shown only for an editable, non-basic, fillable focused column that CanSetAll accepts.
        /// Items with other tags keep what the base set.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                        if (!(item.Tag is TBillPopupItem)) continue;
                        switch ((TBillPopupItem) item.Tag)
                        {
                            //删除行相关
                            case TBillPopupItem.bpiInsertOneRow:
                            case TBillPopupItem.bpiInsertOneRow1:
                            case TBillPopupItem.bpiDeleteOneRow:
                                item.IsEnabled = !(BillModifyState == TBillModifyState.bmBrowsing);
                                break;
                            case TBillPopupItem.bpiFillAllRow:
                            case TBillPopupItem.bpiFillEmptyRow:
                            case TBillPopupItem.bpiClearAllRow:
                                item.IsVisible = true;
                                item.IsEnabled = true;
                                // FocusedColumn is used without a null check, so the fill rules
                                // expect a focused column whenever the menu opens.
                                var column = Form.MainGrid.FocusedColumn;
                                if (column.IsReadOnly ||
                                    BillModifyState == TBillModifyState.bmBrowsing ||
                                    BillFunction.IsBasicColumn(column) ||
                                    BillFunction.AllHideFillColumn(column))
                                {
                                    item.IsVisible = false;
                                    item.IsEnabled = false;
                                    break;
                                }
                                if (!CanSetAll())
                                {
                                    item.IsVisible = false;
                                    item.IsEnabled = false;
                                }

                                break;
                        }
            }
        }

        /// <summary>
        /// Returns true unconditionally, so only the column and state checks in
        /// DoMainGridPopopMenuLoaded decide whether the fill items show.
        /// </summary>
        private bool CanSetAll()
        {
            return true;
        }

        /// <summary>
        /// Fills the form from a saved bill. billData must hold ndxData, whose first entry is the
        /// header, and details. It may also hold detailsfoot and serialdata. The header also seeds
        /// BillSourceInfo and BillOldBillInfo, and FormatBillXml later sends back the timestamp
        /// kept there.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            IHashObject ndx = billData.GetValue<IList>("ndxData")[0] as HashObject;
            Form.edtBillDate.Text = ndx.GetValue<string>("date");
            Form.edtBillNumber.Text = ndx.GetValue<string>("number");
            // Each reference editor gets its id only when the matching full name is non-empty. For
            // example, an empty bfullname with a btypeid set gives an empty Value, while a set
            // bfullname gives Value btypeid.
            Form.edtBType.Value = (string.IsNullOrEmpty(ndx.GetValue<string>("bfullname")) ? "" : ndx.GetValue<string>("btypeid"));
            Form.edtBType.Text = ndx.GetValue<string>("bfullname");
            Form.edtSettleBType.Value = (string.IsNullOrEmpty(ndx.GetValue<string>("settlebfullname")) ? "" : ndx.GetValue<string>("settlebtypeid"));
            Form.edtSettleBType.Text = ndx.GetValue<string>("settlebfullname");
            Form.edtEType.Value = (string.IsNullOrEmpty(ndx.GetValue<string>("efullname")) ? "" : ndx.GetValue<string>("etypeid"));
            Form.edtEType.Text = ndx.GetValue<string>("efullname");
            Form.edtDType.Value = (string.IsNullOrEmpty(ndx.GetValue<string>("dfullname")) ? "" : ndx.GetValue<string>("projectid"));
            Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            Form.edtKType.Value = (string.IsNullOrEmpty(ndx.GetValue<string>("kfullname")) ? "" : ndx.GetValue<string>("ktypeid"));
            Form.edtKType.Text = ndx.GetValue<string>("kfullname");
            Form.edtSummary.Text = ndx.GetValue<string>("summary");
            Form.dtpGatheringDate.Text = ndx.GetValue<string>("gatheringdate");
            LoadUserDefineData(ndx);
            FBills.inputno = ndx.GetValue<string>("inputno");
            // The balance label is computed from settlebtypeid, not from btypeid.
            Form.lbArAp.Text = Convert.ToString(GetBtypeCurrentARAP(ndx.GetValue<string>("settlebtypeid")));
            BillSourceInfo.bsiVchtype = ndx.GetValue<int>("sourcevchtype");
            BillSourceInfo.bsiVchCode = ndx.GetValue<int>("sourcevchcode");
            // The source timestamp is reset to 0 on every load. Only the source vchtype and
            // vchcode come from the header.
            BillSourceInfo.bsiTimeStamp = 0;
            BillOldBillInfo.obDate = ndx.GetValue<string>("date");
            BillOldBillInfo.obNumber = ndx.GetValue<string>("number");
            BillOldBillInfo.obInputName = ndx.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = ndx.GetValue<int>("timestamp");
            this.AuditLeveal = ndx.GetValue<int>("auditleveal");
            // ReSetBillState takes the draft flag before the grid is filled, and AfterLoadBill
            // receives the same flag at the very end.
            ReSetBillState(ndx.GetValue<int>("draft"));
            IList details = billData.GetValue<IList>("details");
            FBillXml.SetBackDetailData(new IList[] { details });
            Form.MainGrid.Refresh(details);
            // The settlement list is rebuilt from detailsfoot, one TSettledRecord per row carrying
            // account id, code, names, comment and total. A missing or empty foot leaves the list
            // empty, and LoadFirstSettledData then shows 0, the single account, or the summed
            // multi-account text.
            FMulSettledData.Clear();
            IList foot = billData.GetValue<IList>("detailsfoot");
            if ((foot != null) && (foot.Count > 0))
            {

                for (int i = 0; i < foot.Count; i++)
                {
                    IHashObject r = foot[i] as HashObject;
                    TSettledRecord tsr = new TSettledRecord();
                    tsr.ATypeId = r.GetValue<string>("atypeid");
                    tsr.AUserCode = r.GetValue<string>("ausercode");
                    tsr.AFullName = r.GetValue<string>("afullname");
                    tsr.ANamePy = r.GetValue<string>("anamepy");
                    tsr.AComment = r.GetValue<string>("acomment");
                    tsr.Total = r.GetValue<double>("total");
                    FMulSettledData.Add(tsr);
                }
                
            }

            LoadFirstSettledData();

            // Serial data loads with true before RefreshGridData re-applies ResetUnit to each
            // filled row.
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null), true);
            RefreshGridData();
            AfterLoadBill(ndx.GetValue<int>("draft"));
        }

        /// <summary>
        /// Walks every grid record, skipping null rows and rows whose fldptypeid column is empty.
        /// It runs ResetUnit on each remaining row and writes the row back with ModifyRowData so
        /// the grid shows the adjusted values.
        /// </summary>
        private void RefreshGridData()
        {
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject rowData = Form.MainGrid.GetRowData(i) as IHashObject;
                if ((rowData == null) || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.fldptypeid].szDataBaseName)))
                {
                    continue;
                }

                ResetUnit(Form.MainGrid, rowData);
                Form.MainGrid.ModifyRowData(i, rowData, true);
            }
        }

        /// <summary>
        /// Prepares the XML builder. It passes the current BillState, lets
        /// HookObject.HookBillSettleData produce the settlement data from FMulSettledData and the
        /// draft flag, and sends the loaded bill's timestamp, except for bsForceSave, which sends
        /// 0. FormatAllXml runs last, with serial rows that LoadBillSerialInfo collects from the
        /// same BillData.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            ((BillSaleBackXml)FBillXml).MulSettleData = HookObject.HookBillSettleData( FBills,FMulSettledData, ABillData.draft);
            if (BillState != TBillState.bsForceSave)
            {
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            }
            else
            {
                FBillXml.TimeStamp = 0;
            }
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// Rebuilds the serial rows from scratch by clearing the base result. Each detail is paired
        /// with its entry in FBillSerialNo, keyed by serialguid. A detail is skipped when its
        /// serialguid is empty, its manageserialno is 0 or its qty is within 0.00001 of zero. A
        /// guid with no dictionary entry adds nothing.
        /// </summary>
        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            List<TBillSerialInfo> result = base.LoadBillSerialInfo(billData);
            result.Clear();

            foreach (BillDetail detail in billData.Details)
            {
                if (string.IsNullOrEmpty(detail.serialguid))
                {
                    continue;
                }

                if (detail.manageserialno == 0)
                {
                    continue;
                }

                if (Math.Abs(detail.qty) < 0.00001)
                {
                    continue;
                }

                List<TBillSerialNo> billSerialNoList;
                if (FBillSerialNo.TryGetValue(detail.serialguid, out billSerialNoList))
                {
                    for (int j = 0; j < billSerialNoList.Count; j++)
                    {
                        TBillSerialNo serialNo = billSerialNoList[j];

                        TBillSerialInfo temObj = new TBillSerialInfo();
                        temObj.VchCode = billData.vchcode;
                        temObj.VchType = FBills.vchtype;
                        temObj.DlyOrder = detail.dlyorder;
                        temObj.PtypeId = detail.ptypeid;
                        temObj.KtypeId = detail.ktypeid;
                        temObj.Custom1 = detail.ftypeid;
                        temObj.Custom2 = detail.stypeid;
                        temObj.Custom3 = detail.c3typeid;
                        temObj.Custom4 = detail.c4typeid;
                        temObj.BlockNo = detail.blockno;
                        temObj.ProDate = detail.prodate;
                        temObj.Position = detail.position;
                        temObj.SN = serialNo.SerialNo;
                        temObj.Comment = serialNo.Comment;
                        // InOut follows the sign of qty: 1 when positive, -1 otherwise. A zero qty
                        // never reaches this point. For example, qty -3 with two serial numbers
                        // yields two rows, both with InOut -1.
                        if (detail.qty > 0)
                        {
                            temObj.InOut = 1;
                        }
                        else
                        {
                            temObj.InOut = -1;
                        }
                        temObj.RowNo = detail.rowNo;
                        temObj.UsedType = detail.usedtype;
                        temObj.SourceVchCode = detail.sourcevchcode;
                        temObj.SourceVchType = detail.sourcevchtype;
                        temObj.SourceDlyOrder = detail.sourcedlyorder;
                        result.Add(temObj);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Turns the base-prepared BillData into the data that is saved. period is the month of
        /// billdate. inputno is kept from the loaded bill only when the state is none of bsAdding,
        /// bsModifying and bsForceSave. total is SumTaxTotal, and the source fields come from
        /// BillSourceInfo. DisposeGridData then normalises each detail and returns counters that
        /// decide whether the header ktypeid is filled in.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData newData = base.DisposeBillData(billData);
            newData.period = newData.billdate.Month;
            if (((BillState != TBillState.bsAdding) && (BillState != TBillState.bsModifying)) &&
                (BillState != TBillState.bsForceSave))
            {
                newData.inputno = FBills.inputno;
            }
            newData.total = SumTaxTotal;
            newData.attach = 1;
            newData.sourcevchcode = BillSourceInfo.bsiVchCode;
            newData.sourcevchtype = BillSourceInfo.bsiVchtype;
            newData.sourcetimestamp = BillSourceInfo.bsiTimeStamp;
            string firstKtypeId = "";
            string firstKFullName = "";
            int emptyCount = 0;
            int rowIndex = 0;
            DisposeGridData(billData, newData, ref firstKtypeId, ref firstKFullName, ref emptyCount, ref rowIndex);
            // If the header ktypeid or the edtKType text is empty, no row lacks a ktypeid and some
            // row had one, then the first row's ktypeid and name go into both the editor and the
            // saved header. For example, rows K1, K2, K1 under an empty header give K1. A single
            // blank row leaves the header empty.
            if ((newData.ktypeid.Equals(string.Empty) || string.IsNullOrEmpty(Form.edtKType.Text)) && emptyCount == 0 && !string.IsNullOrEmpty(firstKtypeId))
            {
                Form.edtKType.Value = firstKtypeId;
                Form.edtKType.Text = firstKFullName;
                newData.ktypeid = firstKtypeId;
            }
            return newData;
        }

        /// <summary>
        /// Normalises each detail in place. It numbers custom5 with the 1-based row index, keeps
        /// the entered prices in the grid fields, fills btypeid and a missing ktypeid from the
        /// header, forces usedtype 1 and groupId 0, and clears dlyorder for bsForceSave. Unit 2 and
        /// 3 rows are converted by their rate. Quantities, totals and three freedom fields are then
        /// rounded, prices are rounded per the vchtype config, and prices are zeroed for a zero
        /// qty.
        /// </summary>
        private void DisposeGridData(BillData billData, BillData newData, ref string firstKtypeId, ref string firstKFullName, ref int emptyCount, ref int rowIndex)
        {
            bool isKtypeColExists = BillFunction.CheckKtypeColExists(Form.MainGrid);
            foreach (BillDetail detail in billData.Details)
            {
                rowIndex++;
                detail.custom5 = rowIndex.ToString();
                // The row's own ktypeid is dropped only when the grid has no ktypeid column and
                // the form is not browsing. The header value filled in a few lines down then
                // replaces it.
                detail.ktypeid = !(!isKtypeColExists && (BillModifyState != TBillModifyState.bmBrowsing)) ? detail.ktypeid : "";
                // gridprice, griddiscountprice and gridtaxprice record the prices as entered,
                // before the unit conversion below rewrites the price fields.
                detail.gridprice = detail.price;
                detail.griddiscountprice = detail.discountprice;
                detail.gridtaxprice = detail.taxprice;
                detail.btypeid = newData.btypeid;
                detail.ktypeid = detail.ktypeid.Equals(string.Empty) ? newData.ktypeid : detail.ktypeid;
                detail.usedtype = 1;
                detail.groupId = 0;
                // A unitrate1 of 0 becomes 1, so the unit-2 divisions below do not divide by zero.
                detail.unitrate1 = detail.unitrate1 == 0 ? 1 : detail.unitrate1;
                if (BillState == TBillState.bsForceSave)
                {
                    detail.dlyorder = 0;
                }
                // Unit 2 multiplies qty and divides the prices by unitrate1, and unit 3 does the
                // same with unitrate2. For example, unit 2 with qty 2, unitrate1 12 and price 24
                // gives qty 2 × 12 = 24 and price 2.
                if (detail.unit == 2)
                {
                    detail.qty = Func.ToQty(detail.qty) * detail.unitrate1;
                    detail.price = detail.price / detail.unitrate1;
                    detail.discountprice = detail.discountprice / detail.unitrate1;
                    detail.taxprice = detail.taxprice / detail.unitrate1;
                    detail.costprice = Func.ToPrice(detail.costprice / detail.unitrate1); 
                }
                else if (detail.unit == 3)
                {
                    detail.qty = Func.ToQty(detail.qty) * detail.unitrate2;
                    detail.price = detail.price / detail.unitrate2;
                    detail.discountprice = detail.discountprice / detail.unitrate2;
                    detail.taxprice = detail.taxprice / detail.unitrate2;
                    detail.costprice = Func.ToPrice(detail.costprice / detail.unitrate2); 
                }

                // Counts rows whose ktypeid is still empty after the header fallback. It also
                // remembers the first non-empty ktypeid with its kfullname for DisposeBillData.
                if (detail.ktypeid.Equals(string.Empty))
                {
                    emptyCount++;
                }
                else if (firstKtypeId.Equals(string.Empty))
                {
                    firstKtypeId = detail.ktypeid;
                    firstKFullName = detail.kfullname;
                }

                // The saved qty is the grid's baseqty passed through Func.ToQty, whatever unit the
                // row was entered in.
                detail.qty = Func.ToQty(detail.baseqty);
                detail.fzqty = Func.ToQty(detail.fzqty);
                detail.fzqty2 = Func.ToQty(detail.fzqty2);
                detail.toqty = Func.ToQty(detail.toqty);
                detail.total = Func.ToTotal(detail.total);
                detail.discounttotal = Func.ToTotal(detail.discounttotal);
                detail.taxtotal = Func.ToTotal(detail.taxtotal);
                detail.tax_total = Func.ToTotal(detail.tax_total);
                detail.costtotal = Func.ToTotal(detail.costtotal);
                detail.invoicetotal = Func.ToTotal(detail.invoicetotal);
                detail.vchtotal = Func.ToTotal(detail.vchtotal);
                detail.gatheringtotal = Func.ToTotal(detail.gatheringtotal);
                detail.freedom14 = Func.ToNumFreeDom(detail.freedom14);
                detail.freedom15 = Func.ToNumFreeDom(detail.freedom15);
                detail.freedom16 = Func.ToNumFreeDom(detail.freedom16);

                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    //数量联动单价方式为动态单价，单价精度按扩展单价小数位
                    detail.price = Func.ToTaxPrice(detail.price);
                    detail.discountprice = Func.ToTaxPrice(detail.discountprice);
                    detail.taxprice = Func.ToTaxPrice(detail.taxprice);
                }
                else
                {
                    //数量联动单价方式为基本单价，单价精度按允许单价小数位
                    detail.price = Func.ToPrice(detail.price);
                    detail.discountprice = Func.ToPrice(detail.discountprice);
                    detail.taxprice = Func.ToPrice(detail.taxprice);
                }

                // A quantity within 0.00001 of zero sets all four prices, settleprice included, to
                // 0.
                if (Math.Abs(detail.qty) < 0.00001)
                {
                    detail.price = 0;
                    detail.discountprice = 0;
                    detail.taxprice = 0;
                    detail.settleprice = 0;
                }
            }
        }

        /// <summary>
        /// Passes the selected row's ptypeid to the ktype selector as PTypeID, or an empty string
        /// when no row is selected.
        /// </summary>
        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridKtypeSelectorColumnInit(sender, e);
            SelectorColumn column = sender as SelectorColumn;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            column.SelectorPageParams["PTypeID"] = rowData == null ? string.Empty : rowData.GetValue<string>("ptypeid");
        }

        //存货
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // Hands the ptype column setup to a BillSaleBackGridSelector built on the column's
            // owning grid, FBills and the form.
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            BillSaleBackGridSelector selector = new BillSaleBackGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, Form);
            selector.DoPtypColumnSelected(sender);
        }

        //存货按钮事件
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            // For the code or name column, an empty row allows OrderBy, Where and GroupBy, while a
            // row that already has a ptypeid allows only Where. Both cases then add AttributeEdit
            // and FreeDomEdit. Any other column gets Where only. filterStr carries the typed text
            // only when the editor text changed.
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            var column = sender as SelectorColumn;
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.OrderBy, BaseSelectOption.Where, BaseSelectOption.GroupBy };
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Where };
                ((List<BaseSelectOption>)column.SelectorPageParams["SelectOption"]).Add(BaseSelectOption.AttributeEdit);    
                ((List<BaseSelectOption>)column.SelectorPageParams["SelectOption"]).Add(BaseSelectOption.FreeDomEdit);
            }
            else
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Where };

            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The row's own ktypeid is sent only when the grid has a ktypeid column and the row
            // has a value. Otherwise the header edtKType value is sent.
            column.SelectorPageParams["ktypeid"] = (!BillFunction.CheckKtypeColExists(Form.MainGrid) || (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")))) ? Form.edtKType.Value : rowData.GetValue<string>("ktypeid");
            column.SelectorPageParams["btypeid"] = Form.edtBType.Value;
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            column.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            column.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        //开始编辑
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Cancels the cell edit whenever ColumnCanModify rejects the cell, so editing follows
            // exactly the rules that method encodes.
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid) sender;
            string baseField = ((DataGridCellEventArgsBase) e).Column.DataField;
            IHashObject data = (IHashObject) ((DataGridRowEventArgsBase) e).RowData;
            if (!ColumnCanModify(((DataGridCellEventArgsBase) e).Column, ((DataGridRowEventArgsBase) e).RowIndex, data))
                e.Cancel = true;
        }

        //判断单元格是否可编辑
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // Applies checks in order and returns false at the first one that fails. The checks
            // are: the base rule, a ptypeid on the row, the CheckQtyFuZhu1/2 checks for the two
            // factor-qty columns, locked columns on lines generated from a type 11 source, per-row
            // control flags, and a non-zero qty for prices.
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;
            string baseField = column.DataField;

            // Only the ptype and ktype code and name columns can be edited on a row without a
            // ptypeid. This is how a new row gets started.
            if (baseField != "pusercode" && baseField != "pfullname" && baseField != "kusercode" &&
                baseField != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }
            
            if (baseField.Equals(FBills.BillMainFields[TBillColumnNumField.fldfactorqty].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data))
                    return false;
            }
            if (baseField.Equals(FBills.BillMainFields[TBillColumnNumField.fldfactorqty2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data))
                    return false;
            }
            // On rows generated from a type 11 source (fldrelateddlyorder above 0 while
            // BillSourceInfo.bsiVchtype is 11), the ptype columns, the four custom columns and the
            // blockno and prodate columns are fixed. The ktype columns also need a ptypeid on such
            // rows.
            if (BillSourceInfo.bsiVchtype == 11 && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldrelateddlyorder].szDataBaseName,0)>0)
            { 
                if (baseField == "pusercode" || baseField == "pfullname" || baseField == "ct1fullname" || baseField == "ct2fullname" || baseField == "c3typeid" || baseField == "c4typeid" || baseField == FBills.BillMainFields[TBillColumnNumField.fldblockno].szDataBaseName || baseField == FBills.BillMainFields[TBillColumnNumField.fldprodate].szDataBaseName)
                {
                    return false;
                }
                if ((baseField == "kusercode" || baseField == "kfullname") && (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))))
                {
                    return false;
                }
            }


            // blockno and prodate are editable only when the row's fldManageProdTestno flag is
            // non-zero, and each custom column only when its own control flag is non-zero. A
            // missing flag counts as 0.
            if ((baseField.Equals(FBills.BillMainFields[TBillColumnNumField.fldblockno].szDataBaseName) || baseField.Equals(FBills.BillMainFields[TBillColumnNumField.fldprodate].szDataBaseName)) && 
                data!=null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldManageProdTestno].szDataBaseName,0) == 0) return false;
            else if (baseField.Equals("ct1fullname") && data != null && ((IHashObject)data).GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldct1Control].szDataBaseName, 0) == 0) return false;
            else if (baseField.Equals("ct2fullname") && data != null && ((IHashObject)data).GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldct2Control].szDataBaseName, 0) == 0) return false;
            else if (baseField.Equals("c3typeid") && data != null && ((IHashObject)data).GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldc3Control].szDataBaseName, 0) == 0) return false;
            else if (baseField.Equals("c4typeid") && data != null && ((IHashObject)data).GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldc4Control].szDataBaseName, 0) == 0) return false;
            else if (baseField == FBills.BillMainFields[TBillColumnNumField.fldPrice].szDataBaseName ||
                      baseField == FBills.BillMainFields[TBillColumnNumField.fldDiscountPrice].szDataBaseName || 
                      baseField == FBills.BillMainFields[TBillColumnNumField.fldTaxPrice].szDataBaseName)
            {
                // The three price columns need a quantity further than 0.0000001 from zero, so a
                // zero-qty row keeps its prices locked. DisposeGridData saves such rows with zero
                // prices.
                if (data == null || Math.Abs(Convert.ToDouble(((IHashObject) data).GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldQty].szDataBaseName, 0))) < 0.0000001)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// The change that directly follows a selector pick is ignored, and isSelector is reset.
        /// Otherwise, when the user empties the text of a column that still has an id, the id is
        /// cleared. An emptied ptype column passes null to ModifySelectedRowData. An emptied ktype
        /// column clears the three ktype fields, and passes null instead when the row has no
        /// ptypeid. ct1fullname and ct2fullname clear their own id and name.
        /// </summary>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            if (isSelector)
            {
                isSelector = false;
            }
            else
            {
                SelectorColumn selectorColumn = sender as SelectorColumn;
                XWGrid grid = (XWGrid)((Column)selectorColumn).OwningGrid;
                switch (((Column)selectorColumn).DataField)
                {
                   
                        case "pusercode":
                        case "pfullname":
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                        {
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(((Column)selectorColumn).DataField)))
                                grid.ModifySelectedRowData(null);
                        }
                        break;

                        case "kusercode":
                        case "kfullname":
                        bool isCheckType1 = (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")));
                        if (isCheckType1)
                        {
                            if (((string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(((Column)selectorColumn).DataField)))))
                            {
                                IHashObject data = grid.SelectedRowData;
                                data["ktypeid"] = "";
                                data["kusercode"] = "";
                                data["kfullname"] = "";
                                if (!string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                                    grid.ModifySelectedRowData(data);
                                else
                                    grid.ModifySelectedRowData(null);
                            }
                        }
                        break;

                        case "ct1fullname":
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                        {
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(((Column)selectorColumn).DataField)))
                            {
                                IHashObject data = grid.SelectedRowData;
                                data["ftypeid"] = "";
                                data["ct1fullname"] = "";
                                grid.ModifySelectedRowData(data);
                            }
                        }
                        break;
                        case "ct2fullname":
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                        {
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(((Column)selectorColumn).DataField)))
                            {
                                IHashObject data = grid.SelectedRowData;
                                data["stypeid"] = "";
                                data["ct2fullname"] = "";
                                grid.ModifySelectedRowData(data);
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Pulls lines from type 11 bills in three dialog steps. First a query form is seeded with
        /// the btype and settle btype ids ("00000" when empty) and the mtype id. Next a
        /// SelectBillSaleAction list opens with vchtype 11 and this bill's type as sourcevchtype.
        /// Finally Service.LoadSaleBill loads the chosen SelectList. The result passes through
        /// HookBillBuildBillDataTable before LoadBillSaleData, and the form is left in bmAdding.
        /// </summary>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            TBasicParams basicParams = new TBasicParams();
            basicParams.CTypeId = (String.IsNullOrEmpty(Form.edtBType.Value.ToString()) ? "00000" : Form.edtBType.Value.ToString());
            basicParams.CTypeId2 = (String.IsNullOrEmpty(Form.edtSettleBType.Value.ToString()) ? "00000" : Form.edtSettleBType.Value.ToString());
            basicParams.MTypeId = (String.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString());
            ReportQueryCondition conditionClass = new ReportQueryCondition(basicParams);
            var queryform = new BaseQueryFormAction(conditionClass.CondSaleBackSelectSale());
            queryform.Form.ShowModal();
            queryform.Form.Ok += delegate(object sen, CancelEventArgs ee)
            {
                queryform.Form.PageParams["vchtype"] = 11;
                queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;
                SelectBillSaleAction selectform = new SelectBillSaleAction();
                selectform.PageParams = queryform.Form.PageParams;
                selectform.Form.ShowModal();
                selectform.OnSelected += delegate(HashObject result)
                {
                    string selectlist = result.GetValue<string>( "SelectList");
                    Service.LoadSaleBill(11, selectlist, delegate(IHashObject loadresult)
                    {
                        // SetBillNdx, which runs for the first detail row inside LoadBillSaleData,
                        // then sets bsiVchtype from that row's vchtype. That is the value
                        // SetDetailData stamps into fldsourcevchtype.
                        BillSourceInfo.bsiVchtype = 11;
                        HookObject.HookBillBuildBillDataTable(11, this.FBills.vchtype, 0, null, loadresult.GetValue<IList>("detaildata"));
                        this.LoadBillSaleData(loadresult);
                        BillModifyState = TBillModifyState.bmAdding;
                    });
                };
            };
        }


        /// <summary>
        /// Merges source detail rows into the grid, returning at once when detaildata is missing.
        /// When SelectBillUseAdditional is false for realvchtype, the grid and serial numbers are
        /// cleared first. Otherwise existing rows stay, serial numbers are cleared only when
        /// ClearGridWhenDifferentBtypeAndSettleBtype reports true, and a hook may adjust the grid.
        /// The first row also sets the header through SetBillNdx, and the header ktype from
        /// ndxktypeid.
        /// </summary>
        public void LoadBillSaleData(IHashObject data)
        {
            IList detailData = data.GetValue<IList>("detaildata");
            if (detailData == null)
                return;


            ArrayList tempSerialData = new ArrayList();
            tempSerialData.AddRange(data.GetValue<object[]>("serialdata", null));



            int nRow = -1;
            if (!Service.SelectBillUseAdditional(FBills.realvchtype))
            {
                Form.MainGrid.Clear();
                FBillSerialNo.Clear();
            }
            else 
            {
                if (ClearGridWhenDifferentBtypeAndSettleBtype(billMainGrid,detailData)) FBillSerialNo.Clear();
                HookObject.HookBillClearGridAfterSelectBill(FBills, Form.MainGrid, detailData);
            }


            string saleBillName = GlobalStaticParams.GetBillName(11);
            for (int i = 0; i < detailData.Count; i++)
            {
                HashObject obj = detailData[i] as HashObject;
                if (i == 0)
                {
                    this.SetBillNdx(obj);
                    Form.edtKType.Value = obj.GetValue<string>("ndxktypeid");
                    Form.edtKType.Text = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", obj.GetValue<string>("ndxktypeid"));
                }
                // A detail whose dlyorder already appears in the grid is skipped, and every
                // pending serial record with that dlyorder is removed. The removal loop runs
                // backwards so RemoveAt does not shift entries not yet visited. Selecting the same
                // source bill again therefore adds no duplicate lines.
                if (this.HasSameSourceBillDetail(billMainGrid, obj.GetValue<int>("dlyorder")))
                {
                    for (int j = tempSerialData.Count - 1; j >= 0; j--)
                        if ((tempSerialData[j] as IHashObject).GetValue<int>("dlyorder") == obj.GetValue<int>("dlyorder"))
                            tempSerialData.RemoveAt(j);
                    continue;
                }


                // An empty remark becomes the type 11 bill name, a full-width colon and the source
                // number.
                if (obj.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.fldremark].szDataBaseName).Equals(string.Empty))
                {
                    obj[FBills.BillMainFields[TBillColumnNumField.fldremark].szDataBaseName] = saleBillName + "：" + obj.GetValue<string>("number");
                }
                SetDetailData(obj);
                // GetNextEmptyRow is asked for the next slot after nRow, using the ptypeid;ktypeid
                // field list and starting from -1. Slots before the grid's last row are
                // overwritten, and any other detail is appended.
                nRow = billMainGrid.GetNextEmptyRow(nRow, "ptypeid;ktypeid");
                if (nRow < Form.MainGrid.RowCount - 1)
                {
                    Form.MainGrid.ModifyRowData(nRow, obj, true);
                }
                else
                {
                    Form.MainGrid.AppendRowData(obj);
                }
            }
            // Serial numbers load with false after all rows are placed, whereas LoadBillData and
            // LoadBillDataFromOther pass true. ResetBillFreedomField then runs once for the whole
            // grid.
            LoadSerialInfo(tempSerialData, false);
            ResetBillFreedomField();
        }

        //从其他业务单据生成
        public void LoadBillDataFromOther(IHashObject data)
        {
            // Builds the bill from another bill's data. The header comes from the first ndxData
            // entry through SetBillNdx. The grid is then cleared and refilled with every detail
            // after SetDetailData, and empty remarks default to the type 11 bill name plus the
            // header number. There is no duplicate check here, and when details is missing the
            // method returns after the grid has already been cleared.
            IHashObject ndx = ((IList)data["ndxData"])[0] as HashObject;
            this.SetBillNdx(ndx);
            string billName = GlobalStaticParams.GetBillName(11);
            Form.MainGrid.Clear();
            IList details = data.GetValue<IList>("details");
            if (details == null)
                return;
            foreach (HashObject obj in details)
            {
                if (obj.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.fldremark].szDataBaseName).Equals(string.Empty))
                {
                    obj[FBills.BillMainFields[TBillColumnNumField.fldremark].szDataBaseName] = billName + "：" + ndx.GetValue<string>("number");
                }
                SetDetailData(obj);
                Form.MainGrid.AppendRowData(obj);
            }

            LoadSerialInfo(data.GetValue<IList>("serialdata",  null), true);

            ResetBillFreedomField();
        }

        /// <summary>
        /// Copies a source header into the form and records it as the bill's source. oldBTypeId is
        /// saved first so DoBTypeSelected can detect a btype change. The settle btype comes from
        /// settlebtypeid when present, otherwise from Service.GetSettleBtype for the new btype, and
        /// is empty if those keys are missing. lbArAp is recomputed, and the gathering date changes
        /// only when the service returns a non-empty date.
        /// </summary>
        private void SetBillNdx(IHashObject ndxData)
        {
            oldBTypeId = Form.edtBType.Value.ToString();
            string oldETypeId = Form.edtEType.Value.ToString();
            Form.edtBType.Value = ndxData.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxData.GetValue<string>("bfullname");
            Form.edtEType.Value = ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            Form.edtDType.Value = ndxData.GetValue<string>("projectid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtKType.Value = ndxData.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndxData.GetValue<string>("kfullname");
            LoadUserDefineData(ndxData);
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            if (!string.IsNullOrEmpty(ndxData.GetValue<string>("settlebtypeid")))
            {
                Form.edtSettleBType.Value = ndxData.GetValue<string>("settlebtypeid");
                Form.edtSettleBType.Text = ndxData.GetValue<string>("settlebfullname");
            }
            else
            {
                IHashObject obj = Service.GetSettleBtype(Form.edtBType.Value.ToString());
                Form.edtSettleBType.Value = obj.GetValue<string>("btypeid", "");
                Form.edtSettleBType.Text = obj.GetValue<string>("bfullname", "");
            }
            Form.lbArAp.Text = Convert.ToString(GetBtypeCurrentARAP(Form.edtSettleBType.Value.ToString()));
            string gatheringdate = Service.GetBtypeGatheringDate(Form.edtBType.Value.ToString(), this.billDateEdit.Text);
            if (!string.IsNullOrEmpty(gatheringdate))
                Form.dtpGatheringDate.Text = gatheringdate;
            // The source bill's code marks the bill as coming from another bill. DoBTypeSelected
            // relies on bsiVchCode > 0 to remove the generated lines.
            BillSourceInfo.bsiVchCode = ndxData.GetValue<int>("vchcode");
            BillSourceInfo.bsiVchtype = ndxData.GetValue<int>("vchtype");
            BillSourceInfo.bsiNumber = ndxData.GetValue<string>("number");
            BillSourceInfo.bsiTimeStamp = 0;
        }

        /// <summary>
        /// Reshapes one source detail for this bill. The equal-unit field takes baseunit, the
        /// source vchcode and dlyorder are recorded, fldsourcevchtype takes
        /// BillSourceInfo.bsiVchtype and tifinvoice is reset to 0. The quantity becomes the
        /// outstanding amount, and totals are rebuilt from per-unit values derived from the source
        /// totals.
        /// </summary>
        private void SetDetailData(IHashObject obj)
        {
            obj[FBills.BillMainFields[TBillColumnNumField.fldequalUnit].szDataBaseName] = obj.GetValue<string>("baseunit");
            obj[FBills.BillMainFields[TBillColumnNumField.fldsourceVchCode].szDataBaseName] = obj.GetValue<int>("vchcode");
            obj[FBills.BillMainFields[TBillColumnNumField.fldrelateddlyorder].szDataBaseName] = obj.GetValue<int>("dlyorder"); 
            obj[FBills.BillMainFields[TBillColumnNumField.fldsourcevchtype].szDataBaseName] = BillSourceInfo.bsiVchtype;
            obj[FBills.BillMainFields[TBillColumnNumField.fldtifinvoice].szDataBaseName] = 0;
            double qty = obj.GetValue<double>("qty");
            // The outstanding amount is qty minus toqty. For example, qty 10 with toqty 4 gives 6,
            // which is written to both fldQty and fldToQty.
            double toqty = obj.GetValue<double>("qty") - obj.GetValue<double>("toqty");
            double aQty = toqty;
            double aPrice = obj.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldPrice].szDataBaseName);
            double aDiscount = obj.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldDiscountPrice].szDataBaseName);
            double aTaxRate = obj.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldTaxPrice].szDataBaseName);
            // Per-unit values are the source totals divided by qty, and qty 0 makes all three 0.
            // For example, total 100 on qty 10 gives aPrice 10, and with 6 outstanding fldtotal
            // becomes ToTotal(60).
            if ( Math.Abs(qty) > 0)
            {
                aPrice = obj.GetValue<double>("total") / qty;
                aDiscount = obj.GetValue<double>("discounttotal") / qty;
                aTaxRate = obj.GetValue<double>("tax_total") / qty;
            }
            else
            {
                aPrice = 0;
                aDiscount = 0;
                aTaxRate = 0;
            }
            obj[FBills.BillMainFields[TBillColumnNumField.fldSourceRowNo].szDataBaseName] = 0;
            obj[FBills.BillMainFields[TBillColumnNumField.fldQty].szDataBaseName] = toqty;
            obj[FBills.BillMainFields[TBillColumnNumField.fldToQty].szDataBaseName] = toqty;
            obj[FBills.BillMainFields[TBillColumnNumField.fldtotal].szDataBaseName] = Func.ToTotal(aQty * aPrice);
            obj[FBills.BillMainFields[TBillColumnNumField.flddiscountTotal].szDataBaseName] = Func.ToTotal(aQty * aDiscount);
            // The item tax total is ToTotal of the tax_total share minus ToTotal of the discount
            // share, each taken separately. For example, tax_total 113 and discounttotal 100 on
            // qty 10, with 6 outstanding, give 67.8 minus 60, which is 7.8 before Func.ToTotal is
            // applied.
            obj[FBills.BillMainFields[TBillColumnNumField.flditemTaxTotal].szDataBaseName] = Func.ToTotal(aQty * aTaxRate) - Func.ToTotal(aQty * aDiscount);
            obj[FBills.BillMainFields[TBillColumnNumField.fldtax_total].szDataBaseName] = Func.ToTotal(aQty * aTaxRate);
            // Only unit 2 and 3 rows have their three price fields replaced by the derived
            // per-unit values. Unit 1 rows keep the source prices going into ResetUnit.
            if (obj.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldUnit].szDataBaseName) == 2 || obj.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldUnit].szDataBaseName) == 3)
            {
                obj[FBills.BillMainFields[TBillColumnNumField.fldPrice].szDataBaseName] = aPrice;
                obj[FBills.BillMainFields[TBillColumnNumField.fldDiscountPrice].szDataBaseName] = aDiscount;
                obj[FBills.BillMainFields[TBillColumnNumField.fldTaxPrice].szDataBaseName] = aTaxRate;
            }
            ResetUnit(Form.MainGrid, obj);
        }

        /// <summary>
        /// Supplies selector parameters for a grid selector column. It reuses the column's own
        /// SelectorPageParams object when one exists, so values set here stay on the column.
        /// SelectOption follows the same rule as DoMainGridPtypeColumnButtonClick. The ktypeid is
        /// the row's own when it has one, otherwise the header's; unlike the button handler, this
        /// does not check for a ktypeid column.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            var para = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    para["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.OrderBy, BaseSelectOption.Where, BaseSelectOption.GroupBy };
                else
                    para["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Where };

                ((List<BaseSelectOption>)para["SelectOption"]).Add(BaseSelectOption.AttributeEdit);
                ((List<BaseSelectOption>)para["SelectOption"]).Add(BaseSelectOption.FreeDomEdit);
            }
            else
                para["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Where };

            para["vchtype"] = FBills.vchtype;
            para["ktypeid"] = !(rowData != null && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")))
                                  ? Form.edtKType.Value
                                  : rowData.GetValue<string>("ktypeid");
            para["btypeid"] = Form.edtBType.Value;
            para["filterStr"] = edit.IsTextChanged ? edit.Text : "";

            return para;
        }

        //处理选择完批号触发计算开始
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            // After the base handling, opens StocksGoodsAction with style Serial for the row. It
            // does nothing while browsing, for a row without a ptypeid, when fldManageProdTestno
            // is 0, or for a line generated from a type 11 source. The ktypeid sent is the row's
            // own when a ktypeid column exists and the row has a value, otherwise the header's.
            // After a pick the form is set to bmAdding.
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            if (BillModifyState == TBillModifyState.bmBrowsing) return;
            if (data == null || String.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.fldManageProdTestno].szDataBaseName) == 0) return;
            //如果是销售单生成的行就返回
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.fldrelateddlyorder].szDataBaseName) > 0 && data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.fldsourcevchtype].szDataBaseName) == 11) return;

            int AOldRow = ARow;
            int selectRow = AOldRow;
            bool hasRefreshSelectRow = false;
            string k = Form.edtKType.Value.ToString();
            bool isCheckType = BillFunction.CheckKtypeColExists(AGrid);
            if (isCheckType)
                k = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? k : data.GetValue<string>("ktypeid");
            HashObject param = new HashObject();
            param["style"] = TSelectPStyle.Serial;
            param["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.fldptypeid].szDataBaseName);
            param["ktypeid"] = k;
            param["btypeid"] = "";
            param["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.fldall01].szDataBaseName);
            param["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.fldall02].szDataBaseName);
            param["custom3"] = data.GetValue<string>("c3typeid", "");
            param["custom4"] = data.GetValue<string>("c4typeid", "");
            param["pstypeid"] = "";
            param["vchtype"] = FBills.realvchtype;
            param["billdate"] = billDateEdit.Text;
            param["qty"] = data.GetValue<double>("baseqty", 0);
            StocksGoodsAction selector = new StocksGoodsAction();
            selector.PageParams = param;
            selector.Form.ShowModal();
            selector.OnSelected += delegate(HiddenField result)
            {
                HashObjectList tableData = (HashObjectList)result.Value;
                // A single chosen entry updates the current row in place. It sets ktype when that
                // column exists, each custom column the grid defines, blockno and prodate, and
                // toqty when the entry's inputqty is non-zero. The quantity recalculation and
                // SetPriceByQty run only if toqty actually changed.
                if (tableData.Count == 1)
                {
                    if (BillFunction.CheckKtypeColExists(AGrid))
                    {
                        data["ktypeid"] = tableData[0].GetValue<string>("ktypeid");
                        data["kusercode"] = tableData[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = tableData[0].GetValue<string>("ktypeid_kfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.fldall01].szDataBaseName))
                    {
                        data["ftypeid"] = tableData[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = tableData[0].GetValue<string>("ftypeid_ffullname");
                    }

                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.fldall02].szDataBaseName))
                    {
                        data["stypeid"] = tableData[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = tableData[0].GetValue<string>("stypeid_sfullname");
                    }

                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.fldall03].szDataBaseName))
                        data["c3typeid"] = tableData[0].GetValue<string>("c3typeid");

                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.fldall04].szDataBaseName))
                        data["c4typeid"] = tableData[0].GetValue<string>("c4typeid");

                    data[AGrid.CMVchNumbers[TBillColumnNumField.fldblockno].szDataBaseName] = tableData[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.fldprodate].szDataBaseName] = tableData[0].GetValue<string>("prodate");

                    //批次
                    double oldQty = data.GetValue<double>(AGrid.CMVchNumbers[TBillColumnNumField.fldToQty].szDataBaseName);
                    if (Math.Abs(tableData[0].GetValue<double>("inputqty")) > 0.00001) data[AGrid.CMVchNumbers[TBillColumnNumField.fldToQty].szDataBaseName] = tableData[0].GetValue<double>("inputqty");
                    AGrid.ModifySelectedRowData(data);
                    IHashObject oldData = data.Clone();
                    Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.fldToQty].szDataBaseName);
                    if (data.GetValue<double>(column.DataField) != oldQty)
                    {
                        ColumnChangeEventArgs e = new ColumnChangeEventArgs(data, ARow, column, data.GetValue<double>(column.DataField), oldQty);
                        BillCalc.GridBaseQtyColumnChange(column, e, -1, true, oldData);
                        SetPriceByQty(AGrid, ARow);
                    }

                    if (Math.Abs(tableData[0].GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.fldToQty].szDataBaseName, AGrid.SelectedRowIndex);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.fldblockno].szDataBaseName, AGrid.SelectedRowIndex);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.fldprodate].szDataBaseName, AGrid.SelectedRowIndex);
                }
                else
                {
                    // With several entries, each one is matched against existing rows by ptypeid,
                    // ktypeid (blank rows use the header's), the four custom ids, blockno and
                    // prodate, and a match only updates that row's toqty. The first unmatched
                    // entry fills the row the picker was opened on. Each later unmatched entry is
                    // inserted as a new row with tifinvoice 0 and a fresh serialguid.
                    for (int i = 0; i < tableData.Count; i++)
                    {
                        bool hasFind = false;
                        IHashObject temData = data.Clone();
                        // Each candidate copy starts from the picked row but with dlyorder 0, so
                        // inserted rows do not carry the original row's dlyorder.
                        temData["dlyorder"] = 0;
                        IHashObject tableObj = tableData[i];
                        TBillBlockNoInfo blockInfo = new TBillBlockNoInfo();
                        blockInfo.PtypeId = tableObj.GetValue<string>("ptypeid", "");
                        blockInfo.KtypeId = tableObj.GetValue<string>("ktypeid", "");
                        blockInfo.UserDefined01 = tableObj.GetValue<string>("ftypeid", "");
                        blockInfo.UserDefined02 = tableObj.GetValue<string>("stypeid", "");
                        blockInfo.UserDefined03 = tableObj.GetValue<string>("c3typeid", "");
                        blockInfo.UserDefined04 = tableObj.GetValue<string>("c4typeid", "");
                        for (int j = 0; j <= Form.MainGrid.RecordCount - 1; j++)
                        {
                            IHashObject rowData = Form.MainGrid.GetRowData(j);

                            if (rowData == null)
                            {
                                continue;
                            }
                            string blockInfoPTypeId = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.fldptypeid].szDataBaseName, "");
                            string blockInfoKTypeId = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.fldktypeid].szDataBaseName, "");
                            if (string.IsNullOrEmpty(blockInfoKTypeId))
                                blockInfoKTypeId = Form.edtKType.Value.ToString();
                            string blockInfoBlockNo = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.fldblockno].szDataBaseName, "");
                            string blockInfoProDate = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.fldprodate].szDataBaseName, "");

                            string blockinfoAll01 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.fldall01].szDataBaseName, "");
                            string blockinfoAll02 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.fldall02].szDataBaseName, "");
                            string blockinfoAll03 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.fldall03].szDataBaseName, "");
                            string blockinfoAll04 = rowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.fldall04].szDataBaseName, "");


                            if (blockInfo.PtypeId.Equals(blockInfoPTypeId) && blockInfo.KtypeId.Equals(blockInfoKTypeId) && blockInfo.UserDefined01.Equals(blockinfoAll01) && blockInfo.UserDefined02.Equals(blockinfoAll02) && blockInfo.UserDefined03.Equals(blockinfoAll03)
                                  && blockInfo.UserDefined04.Equals(blockinfoAll04)
                                && tableObj.GetValue<string>("blockno").Equals(blockInfoBlockNo)
                              && tableObj.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(blockInfoProDate) ? "" : (blockInfoProDate))
                                )
                            {
                                IHashObject oldData = rowData.Clone();
                                if (Math.Abs(tableObj.GetValue<double>("inputqty")) > 0.00001) rowData[AGrid.CMVchNumbers[TBillColumnNumField.fldToQty].szDataBaseName] = tableObj.GetValue<double>("inputqty");
                                Form.MainGrid.ModifyRowData(j, rowData, true);
                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.fldToQty].szDataBaseName);
                                if (rowData.GetValue<double>(column.DataField) != oldData.GetValue<double>(column.DataField))
                                {
                                    ColumnChangeEventArgs e = new ColumnChangeEventArgs(rowData, j, column, rowData.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));
                                    BillCalc.GridBaseQtyColumnChange(column, e, j, true, oldData);
                                    SetPriceByQty(AGrid, j);
                                }

                                if (Math.Abs(tableObj.GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.fldToQty].szDataBaseName, j);
                                // Matching the picker's own row counts as having filled it, so
                                // later unmatched entries are inserted rather than overwriting
                                // that row.
                                if (j == selectRow) hasRefreshSelectRow = true;
                                hasFind = true;
                                break;
                            }
                        }
                        if (!hasFind)
                        {
                            if (!hasRefreshSelectRow)
                            {
                                IHashObject selRowData = Form.MainGrid.GetRowData(selectRow);
                                selRowData[AGrid.CMVchNumbers[TBillColumnNumField.fldblockno].szDataBaseName] = tableObj.GetValue<string>("blockno");
                                selRowData[AGrid.CMVchNumbers[TBillColumnNumField.fldprodate].szDataBaseName] = tableObj.GetValue<string>("prodate");
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    selRowData["ktypeid"] = tableObj.GetValue<string>("ktypeid");
                                    selRowData["kusercode"] = tableObj.GetValue<string>("ktypeid_kusercode");
                                    selRowData["kfullname"] = tableObj.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.fldall01].szDataBaseName))
                                {
                                    selRowData["ftypeid"] = tableObj.GetValue<string>("ftypeid");
                                    selRowData["ct1fullname"] = tableObj.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.fldall02].szDataBaseName))
                                {
                                    selRowData["stypeid"] = tableObj.GetValue<string>("stypeid");
                                    selRowData["ct2fullname"] = tableObj.GetValue<string>("stypeid_sfullname");
                                }

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.fldall03].szDataBaseName))
                                    selRowData["c3typeid"] = tableObj.GetValue<string>("c3typeid");

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.fldall04].szDataBaseName))
                                    selRowData["c4typeid"] = tableObj.GetValue<string>("c4typeid");

                                //批次
                                IHashObject oldData = selRowData.Clone();
                                if (Math.Abs(tableObj.GetValue<double>("inputqty")) > 0.00001) selRowData[AGrid.CMVchNumbers[TBillColumnNumField.fldToQty].szDataBaseName] = tableObj.GetValue<double>("inputqty");
                                Form.MainGrid.ModifyRowData(selectRow, selRowData, true);
                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.fldToQty].szDataBaseName);
                                if (selRowData.GetValue<double>(column.DataField) != oldData.GetValue<double>(column.DataField))
                                {
                                    ColumnChangeEventArgs e = new ColumnChangeEventArgs(selRowData, selectRow, column, selRowData.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));
                                    BillCalc.GridBaseQtyColumnChange(column, e, selectRow, true, oldData);
                                    SetPriceByQty(AGrid, selectRow);
                                }

                                if (Math.Abs(tableObj.GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.fldToQty].szDataBaseName, selectRow);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.fldblockno].szDataBaseName, selectRow);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.fldprodate].szDataBaseName, selectRow);
                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    temData["ktypeid"] = tableObj.GetValue<string>("ktypeid");
                                    temData["kusercode"] = tableObj.GetValue<string>("ktypeid_kusercode");
                                    temData["kfullname"] = tableObj.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.fldall01].szDataBaseName))
                                {
                                    temData["ftypeid"] = tableObj.GetValue<string>("ftypeid");
                                    temData["ct1fullname"] = tableObj.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.fldall02].szDataBaseName))
                                {
                                    temData["stypeid"] = tableObj.GetValue<string>("stypeid");
                                    temData["ct2fullname"] = tableObj.GetValue<string>("stypeid_sfullname");
                                }

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.fldall03].szDataBaseName))
                                    temData["c3typeid"] = tableObj.GetValue<string>("c3typeid");

                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.fldall04].szDataBaseName))
                                    temData["c4typeid"] = tableObj.GetValue<string>("c4typeid");



                                temData[AGrid.CMVchNumbers[TBillColumnNumField.fldblockno].szDataBaseName] = tableObj.GetValue<string>("blockno");
                                temData[AGrid.CMVchNumbers[TBillColumnNumField.fldprodate].szDataBaseName] = tableObj.GetValue<string>("prodate");
                                temData[AGrid.CMVchNumbers[TBillColumnNumField.fldtifinvoice].szDataBaseName] = 0;
                                temData[AGrid.CMVchNumbers[TBillColumnNumField.fldserialguid].szDataBaseName] = Guid.NewGuid().ToString();


                                // The new row is inserted at AOldRow, recalculation is addressed
                                // to AOldRow + 1, and AOldRow then advances by one. For example,
                                // starting from row 3, two inserted entries are recalculated at
                                // rows 4 and 5.
                                AGrid.InsertForceRowData(AOldRow, temData);
                                IHashObject oldData = temData.Clone();
                                if (Math.Abs(tableObj.GetValue<double>("inputqty")) > 0.00001) temData[AGrid.CMVchNumbers[TBillColumnNumField.fldToQty].szDataBaseName] = tableObj.GetValue<double>("inputqty");

                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.fldToQty].szDataBaseName);
                                ColumnChangeEventArgs e = new ColumnChangeEventArgs(temData, AOldRow + 1, column, temData.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange(column, e, AOldRow + 1, true, oldData);
                                SetPriceByQty(AGrid, AOldRow + 1);

                                if (Math.Abs(tableObj.GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.fldToQty].szDataBaseName, AOldRow + 1);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.fldblockno].szDataBaseName, AOldRow + 1);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.fldprodate].szDataBaseName, AOldRow + 1);
                                AOldRow++;
                            }

                        }
                    }
                }

                // When ASelectNextCol is set, focus moves to the column BlockNoFindNextEditColumn
                // returns for the focused column, if there is one.
                if (ASelectNextCol)
                {
                    Column column = this.BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (column != null)
                        column.Focus();
                }
                BillModifyState = TBillModifyState.bmAdding;
            };
        }
        //处理选择完批号触发计算结束

        public override void DoMainGridInNumberDblClick(object sender, EventArgs e)
        {
            // Outside browsing, and only for a row with a ptypeid and a non-zero fldbilltrackno,
            // opens GetBookBillByStockNumberAction. The row's ktypeid is used only when a ktypeid
            // column exists and is filled. The chosen entry's vchcode, vchtype, dlyorder and
            // number are written into the row's source-row fields.
            base.DoMainGridInNumberDblClick(sender, e);
            if (BillModifyState == TBillModifyState.bmBrowsing) return;

            IHashObject rowData = Form.MainGrid.SelectedRowData;
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")) || rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldbilltrackno].szDataBaseName, 0) == 0) return;
            bool isCheckType = BillFunction.CheckKtypeColExists(Form.MainGrid);
            HashObject param = new HashObject();
            param["billDate"] = this.billDateEdit.Text;
            param["vchtype"] = FBills.vchtype;
            param["vchcode"] = FBills.vchcode;
            param["PTypeId"] = rowData.GetValue<string>("ptypeid");
            if (isCheckType)
                param["KTypeId"] = string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")) ? Form.edtKType.Value.ToString() : rowData.GetValue<string>("ktypeid");
            else
                param["KTypeId"] = Form.edtKType.Value.ToString();
            GetBookBillByStockNumberAction getbookbillByStockNumberForm = new GetBookBillByStockNumberAction();
            getbookbillByStockNumberForm.PageParams = param;
            getbookbillByStockNumberForm.ShowQueryModal();

            getbookbillByStockNumberForm.OnSelected += delegate(Carpa.Collections.HashObject result)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.fldSoruceRowVchcode].szDataBaseName] = result.GetValue<int>("vchcode");
                rowData[FBills.BillMainFields[TBillColumnNumField.fldSoruceRowVchtype].szDataBaseName] = result.GetValue<int>("vchtype");
                rowData[FBills.BillMainFields[TBillColumnNumField.fldSourceRowDlyorder].szDataBaseName] = result.GetValue<int>("dlyorder");
                rowData[FBills.BillMainFields[TBillColumnNumField.fldSourceRowBillCode].szDataBaseName] = result.GetValue<string>("number");
                Form.MainGrid.ModifySelectedRowData(rowData);
            };
        }

        /// <summary>
        /// Outside browsing, lets the user pick a unit for a row with a ptypeid. The row needs its
        /// equal-unit field set and either a qty unit or a price unit. oldData is cloned before any
        /// change so the recalculation can compare against the previous values. ChangeUnit runs
        /// only when the picked unit differs from the current one, and both default to 1.
        /// </summary>
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            base.DoMainGridBaseUnitDblClick(sender, e);
            if (BillModifyState == TBillModifyState.bmBrowsing) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || String.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;

            string equalqtyunit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.fldequalUnit].szDataBaseName, "");
            string qrtunit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.fldQtyUnit].szDataBaseName, "");
            string pPriceUnit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.fldPriceUnit].szDataBaseName, "");
            if (string.IsNullOrEmpty(equalqtyunit) || (string.IsNullOrEmpty(qrtunit) && string.IsNullOrEmpty(pPriceUnit))) return;

            HashObject param = new HashObject();
            param["ptypeid"] = rowData.GetValue<string>("ptypeid","");
            var selectUnitForm = new SelectUnitAction();
            selectUnitForm.PageParams = param;
            selectUnitForm.Form.ShowModal();
            selectUnitForm.OnSelected += delegate(IHashObject result)
            {
                int oldUnit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldUnit].szDataBaseName, 1);
                int newUnit = result.GetValue<int>("unit", 1);
                if (oldUnit != newUnit)
                {
                    ChangeUnit(rowData, oldData, oldUnit, newUnit, result);
                }
            };
        }
        /// <summary>
        /// Rounds fldQty, sets unit, then lets BillQtyZeroCalc.GridUnitColumnChange recompute from
        /// oldData. AfterChangeUnit runs before the row is written back to the grid.
        /// </summary>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            rowData[FBills.BillMainFields[TBillColumnNumField.fldQty].szDataBaseName] = Func.ToQty(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldQty].szDataBaseName));
            rowData["unit"] = newUnit;
            BillQtyZeroCalc.GridUnitColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fldUnit].szDataBaseName), null, -1, true, oldData);
            AfterChangeUnit(Form.MainGrid, rowData);
            Form.MainGrid.ModifySelectedRowData(rowData);
        }

        //单价双击
        public override void DoMainGridPriceDblClick(object sender, EventArgs e)
        {
            // Opens the price chooser for fldPrice. It returns without a dialog while browsing,
            // without the ShouPayAccount right, for rows without a ptypeid or with fldmodifytag 1,
            // and for zero-qty rows when the vchtype is in CanUseQtyZeroVchTypes. It also returns
            // when the vchtype restricts price changes and FBills.modifyJxcPrice is false. The
            // ktypeid is the row's own or, when that is empty, the header's.
            base.DoMainGridPriceDblClick(sender, e);
            if (BillModifyState == TBillModifyState.bmBrowsing) return;
            if (!PowerDetail.Detail[FuncDetailPowers.ShouPayAccount]) return;

            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || String.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldmodifytag].szDataBaseName, 0) == 1) return;
            string tk = rowData.GetValue<string>("ktypeid");
            if (string.IsNullOrEmpty(tk)) tk = Form.edtKType.Value.ToString();

            //数量为0不允许查价
            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) && Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldQty].szDataBaseName, 0)) < 0.0000001)
                return;
            //不允许修改的单据价格时，判断是否有相应权限
            if (BillBasicConfig.RightModifyPriceVchtypes.Contains(FBills.vchtype) && !FBills.modifyJxcPrice)
                return;
            if (BillBasicConfig.CostViewVchTypes.Contains(FBills.vchtype) && !PowerDetail.Detail[FuncDetailPowers.ShouPayAccount])
                return;

            HashObject param = new HashObject();
            param["cMode"] = "P";
            param["Vchtype"] = FBills.vchtype;
            param["Vchcode"] = FBills.vchcode;
            param["BillDate"] = this.Form.edtBillDate.Text;
            param["BtypeId"] = Form.edtBType.Value.ToString();
            param["PTypeId"] = rowData.GetValue<string>("ptypeid");
            param["KTypeId"] = tk;
            param["Custom1"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.fldall01].szDataBaseName);
            param["Custom2"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.fldall02].szDataBaseName);
            param["Custom3"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.fldall03].szDataBaseName);
            param["Custom4"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.fldall04].szDataBaseName);
            param["BlockNo"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.fldblockno].szDataBaseName);
            param["ProDate"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.fldprodate].szDataBaseName);
            param["Qty"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldQty].szDataBaseName);
            param["Discount"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldDiscount].szDataBaseName);
            param["TaxRate"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldTaxRate].szDataBaseName);
            param["Unit"] = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldUnit].szDataBaseName);
            // PriceCol 1 is the only parameter that differs from the tax-price handler, which
            // sends 0. This dialog is also constructed with FBills.
            param["PriceCol"] = 1;
            param["IsCalc"] = 1;

            SelectPriceAction selectPriceForm = new SelectPriceAction(this.FBills);
            selectPriceForm.PageParams = param;
            selectPriceForm.Form.ShowModal();
            selectPriceForm.Form.Ok += delegate(object sendero, CancelEventArgs eo)
            {
                // A history pick goes to SetHistoryPrice. Otherwise the chosen price passes
                // through HookBillSelectPrice and Func.ToTaxPrice into fldPrice. The price-change
                // calculation then runs against the pre-dialog oldData, the row is written back,
                // the form becomes bmAdding and the column formulas are recalculated.
                if (selectPriceForm.Form.PageParams.GetValue<bool>("isfromhistory", false))    //从历史价格选择
                {
                    this.SetHistoryPrice(rowData, selectPriceForm.Form.PageParams);
                }
                else
                {
                    int unit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldUnit].szDataBaseName);
                    double alowMinPrice = HookObject.HookBillSelectPrice(this.FBills, selectPriceForm.Form.PageParams.GetValue<double>("price"));
                    rowData[FBills.BillMainFields[TBillColumnNumField.fldPrice].szDataBaseName] = Func.ToTaxPrice(alowMinPrice);
                    BillCalc.GridPriceColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fldPrice].szDataBaseName), null, -1, true, oldData);
                    Form.MainGrid.ModifySelectedRowData(rowData);
                    BillModifyState = TBillModifyState.bmAdding;
                    CalcGridFormula(Form.MainGrid, Form.MainGrid.CMVchNumbers[TBillColumnNumField.fldPrice].szDataBaseName, Form.MainGrid.SelectedRowIndex);
                }
            };
        }

        //含税单价双击
        public override void DoMainGridTaxPriceDblClick(object sender, EventArgs e)
        {
            // Same guards and dialog parameters as the price handler, but the pick is written to
            // fldTaxPrice and recalculated through GridTaxPriceColumnChange.
            base.DoMainGridTaxPriceDblClick(sender, e);
            if (BillModifyState == TBillModifyState.bmBrowsing) return;
            if (!PowerDetail.Detail[FuncDetailPowers.ShouPayAccount]) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject oldData = rowData == null ? null : rowData.Clone();

            if (rowData == null || String.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldmodifytag].szDataBaseName, 0) == 1) return;
            string tk = rowData.GetValue<string>("ktypeid");
            if (string.IsNullOrEmpty(tk)) tk = Form.edtKType.Value.ToString();

            //数量为0不允许查价
            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) && Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldQty].szDataBaseName, 0)) < 0.0000001)
                return;
            //不允许修改的单据价格时，判断是否有相应权限
            if (BillBasicConfig.RightModifyPriceVchtypes.Contains(FBills.vchtype) && !FBills.modifyJxcPrice)
                return;
            if (BillBasicConfig.CostViewVchTypes.Contains(FBills.vchtype) && !PowerDetail.Detail[FuncDetailPowers.ShouPayAccount])
                return;

            HashObject param = new HashObject();
            param["cMode"] = "P";
            param["Vchtype"] = FBills.vchtype;
            param["Vchcode"] = FBills.vchcode;
            param["BillDate"] = this.Form.edtBillDate.Text;
            param["BtypeId"] = Form.edtBType.Value.ToString();
            param["PTypeId"] = rowData.GetValue<string>("ptypeid");
            param["KTypeId"] = tk;
            param["Custom1"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.fldall01].szDataBaseName);
            param["Custom2"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.fldall02].szDataBaseName);
            param["Custom3"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.fldall03].szDataBaseName);
            param["Custom4"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.fldall04].szDataBaseName);
            param["BlockNo"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.fldblockno].szDataBaseName);
            param["ProDate"] = rowData.GetValue<string>(Form.MainGrid.CMVchNumbers[TBillColumnNumField.fldprodate].szDataBaseName);
            param["Qty"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldQty].szDataBaseName);
            param["Discount"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldDiscount].szDataBaseName);
            param["TaxRate"] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldTaxRate].szDataBaseName);
            param["Unit"] = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldUnit].szDataBaseName);
            param["PriceCol"] = 0;
            param["IsCalc"] = 1;
            SelectPriceAction selectPriceForm = new SelectPriceAction();
            selectPriceForm.PageParams = param;
            selectPriceForm.Form.ShowModal();
            selectPriceForm.Form.Ok += delegate(object sendero, CancelEventArgs eo)
            {
                if (selectPriceForm.Form.PageParams.GetValue<bool>("isfromhistory", false))    //从历史价格选择
                {
                    this.SetHistoryPrice(rowData, selectPriceForm.Form.PageParams);
                }
                else
                {
                    int unit = rowData.GetValue<int>( FBills.BillMainFields[TBillColumnNumField.fldUnit].szDataBaseName);
                    double alowMinPrice = HookObject.HookBillSelectPrice(this.FBills, selectPriceForm.Form.PageParams.GetValue<double>("price"));
                    rowData[FBills.BillMainFields[TBillColumnNumField.fldTaxPrice].szDataBaseName] = Func.ToTaxPrice(alowMinPrice);
                    BillCalc.GridTaxPriceColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fldTaxPrice].szDataBaseName), null, -1, true, oldData);
                    Form.MainGrid.ModifySelectedRowData(rowData);
                    BillModifyState = TBillModifyState.bmAdding;
                    CalcGridFormula(Form.MainGrid, Form.MainGrid.CMVchNumbers[TBillColumnNumField.fldTaxPrice].szDataBaseName, Form.MainGrid.SelectedRowIndex);
                }
            };
        }

        /// <summary>
        /// Refreshes the gathering date when the btype differs from oldBTypeId, and an empty result
        /// keeps the current date. It then refreshes lbArAp from the settle btype. If the btype
        /// changed on a bill built from a type 11 source with bsiVchCode above 0, the source link
        /// is cleared and every row with fldrelateddlyorder above 0 is deleted, walking from the
        /// last record so deletions do not shift rows still to be visited.
        /// </summary>
        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            base.DoBTypeSelected(sender, e);
            if (!oldBTypeId.Equals(Form.edtBType.Value.ToString()))
            {
                string gatheringdate = Service.GetBtypeGatheringDate(Form.edtBType.Value.ToString(), this.billDateEdit.Text);
                if (!string.IsNullOrEmpty(gatheringdate))
                    Form.dtpGatheringDate.Text = gatheringdate;
            }
            Form.lbArAp.Text = Convert.ToString(GetBtypeCurrentARAP(Form.edtSettleBType.Value.ToString().Trim()));
            if (!oldBTypeId.Equals(Form.edtBType.Value.ToString()) && BillSourceInfo.bsiVchtype == 11 && BillSourceInfo.bsiVchCode > 0)
            {
                BillSourceInfo.bsiVchCode = 0;
                BillSourceInfo.bsiVchtype = 0;
                for (int i = Form.MainGrid.RecordCount - 1; i >= 0; i--)
                {
                    IHashObject rowData = Form.MainGrid.GetRowData(i);
                    if ((rowData == null) || (string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))))
                    {
                        continue;
                    }
                    if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldrelateddlyorder].szDataBaseName) > 0)
                    {
                        Form.MainGrid.DeleteRow(i);
                    }
                }
            }
        }

        /// <summary>
        /// Records the trimmed btype before the selector opens, so DoBTypeSelected can tell whether
        /// the pick changed it.
        /// </summary>
        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            string oldtypeid = Form.edtBType.Value.ToString().Trim();
            if (string.IsNullOrEmpty(oldtypeid))
                oldBTypeId = "";
            else
                oldBTypeId = oldtypeid;
        }

        /// <summary>
        /// Captures the trimmed settle btype before its selector opens.
        /// </summary>
        internal void DoSettleBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            oldSettleBtypeId = Form.edtSettleBType.Value.ToString().Trim();
            oldSettleBtypeId = string.IsNullOrEmpty(oldSettleBtypeId) ? "" : oldSettleBtypeId;
        }

        /// <summary>
        /// Marks the data changed and recomputes lbArAp for the newly chosen settle btype.
        /// </summary>
        internal void DoSettleBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            DoDataChange(sender, e);
            Form.lbArAp.Text = Convert.ToString(GetBtypeCurrentARAP(Form.edtSettleBType.Value.ToString().Trim()));
        }

        
        /// <summary>
        /// Stops with an error when the ShouPayAccount right is missing. Otherwise it opens the
        /// RPProcess page with this bill's vchcode and vchtype, after the hook has had a chance to
        /// add parameters.
        /// </summary>
        internal void DobtnRPProcessClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!PowerDetail.Detail[FuncDetailPowers.ShouPayAccount], string.Format("你没有金额明细权限，不能使用{0}。", Form.meRPProcess.Text));
            HashObject param = new HashObject();
            param["vchcode"] = FBills.vchcode;
            param["vchtype"] = FBills.vchtype;

            HookObject.HookBillRPProcessQueryParams(FBills.vchtype, param);
            PageManager.ShowPage(string.Format("{0}/CAManage/Report/RPProcess.gaml", "IndustryTrade"), param);
        }

        /// <summary>
        /// vchtype and the grid, serial and navigation controls are assigned before
        /// base.DoFormLoading, so the base load already finds them set.
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            FBills.vchtype = 45;
            billMainGrid = Form.MainGrid;
            MainSerialGrid = Form.SerialGrid;
            imgBtnMainSerialNo = Form.imgBtnSerialNo;
            imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }


        /// <summary>
        /// Opens the multi-account dialog with the bill type, both states and the current list. On
        /// settle, FMulSettledData and BillModifyState are replaced by the returned values. When
        /// the dialog closes outside browsing, LoadFirstSettledData shows the list in the
        /// single-account editors.
        /// </summary>
        internal void DobtnAccountClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!PowerDetail.Detail[FuncDetailPowers.ShouPayAccount], "你没有单据金额权限，不能使用该功能。");
            MultiSettledAction mul = new MultiSettledAction();
            mul.PageParams["vchtype"] = FBills.vchtype;
            mul.PageParams["BillState"] = BillState;
            mul.PageParams["BillModifyState"] = BillModifyState;
            mul.PageParams["MulSettledRecord"] = FMulSettledData;
            mul.Form.ShowModal();
            mul.OnSettled += delegate(HashObject result)
            {
                FMulSettledData = result.GetValue<IList>("MulSettledRecord");
                BillModifyState = result.GetValue<TBillModifyState>("BillModifyState");
            };

            mul.Form.Closed += delegate(object s1, EventArgs e1)
            {
                if (BillModifyState != TBillModifyState.bmBrowsing)
                    LoadFirstSettledData();
            };
        }

        /// <summary>
        /// Grid第nRow行的存货为空时 返回true
        /// checkFocusColumn 为true时，焦点在单价列上还要按数量判断是否为空
        /// </summary>
        /// <param name="nRow">第nRow行</param>
        /// <param name="grid">grid</param>
        /// <returns></returns>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            // For example, with focus on fldPrice and qty 0 the row counts as empty even when a
            // ptypeid is set. With checkFocusColumn false, only the ptypeid is checked.
            IHashObject rowData = grid.GetRowData(nRow);
            if (checkFocusColumn)
            {
                if (grid.FocusedColumn != null)
                {
                    string bigType = grid.FocusedColumn.DataField;
                    if (bigType == FBills.BillMainFields[TBillColumnNumField.fldPrice].szDataBaseName || bigType == FBills.BillMainFields[TBillColumnNumField.fldDiscountPrice].szDataBaseName || bigType == FBills.BillMainFields[TBillColumnNumField.fldTaxPrice].szDataBaseName)
                    {
                        if (rowData == null || Math.Abs(AppUtils.ToDouble(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldQty].szDataBaseName, 0))) < 0.0000001)
                            return true;
                    }
                }
            }

            return (rowData == null || String.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.fldptypeid].szDataBaseName)));
        }


        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            BillQtyZeroCalc.CalcBillRow(nRow, column, e, oldData);
        }

        #region 生成其他业务操作
        /// <summary>
        /// Fetches build data from this bill toward type 46 and stamps the source type, the source
        /// code and dvchtype 46. It stops with an error unless at least one detail has a positive
        /// qty. The hook may adjust the data before BillInterFace.AllBuildBill opens the new bill.
        /// </summary>
        internal void DopmiToFactStockInLibClick(object sender, EventArgs e)
        {
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, 46, delegate(IHashObject result)
            {
                IHashObject ndxData = result;
                ndxData["sourcevchtype"] = FBills.vchtype;
                ndxData["sourcevchcode"] = FBills.vchcode;
                ndxData["dvchtype"] = 46;
                IList detailData = result.GetValue<IList>("details");
                bool isV = false;
                foreach (HashObject detail in detailData)
                {
                    if (detail.GetValue<double>("qty") > 0)
                    { isV = true; break; }
                }
                UIUtils.CheckError(!isV, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(46)));
                HookObject.HookBillBuildBillDataTable(FBills.vchtype, 46, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));
                BillInterFace billInterFace = new BillInterFace();
                billInterFace.AllBuildBill(ndxData);
            });
        }

        /// <summary>
        /// Same flow as the type 46 builder, but targeting type 47.
        /// </summary>
        internal void DopmiToFactStockOutLibClick(object sender, EventArgs e)
        {
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, 47, delegate(IHashObject result)
            {
                IHashObject ndxData = result;
                ndxData["sourcevchtype"] = FBills.vchtype;
                ndxData["sourcevchcode"] = FBills.vchcode;
                ndxData["dvchtype"] = 47;
                IList detailData = result.GetValue<IList>("details");
                bool isV = false;
                foreach (HashObject detail in detailData)
                {
                    if (detail.GetValue<double>("qty") > 0)
                    { isV = true; break; }
                }
                UIUtils.CheckError(!isV, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(47)));
                HookObject.HookBillBuildBillDataTable(FBills.vchtype, 47, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));
                BillInterFace billInterFace = new BillInterFace();
                billInterFace.AllBuildBill(ndxData);
            });

        }

        /// <summary>
        /// Requires the user's rights on the settle btype, then asks for one of two modes and
        /// passes the chosen index as result. After CheckBeforeInvoice, HookBillBuildBillGetData
        /// may supply the header data, and Service.LoadSaleInvoiceData is used only when it returns
        /// false. The data is stamped with the source, target type 81 and billtypemode before
        /// AllBuildBill.
        /// </summary>
        internal void DopmiToBillInvoiceClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!Service.CheckUserBRights(Form.edtSettleBType.Value.ToString()), "没有结算单位的基本信息权限，不能生成销售开票。");
            var queryform = new MultiRadioBoxAction(new string[] { "按单据", "按存货" });
            queryform.PageParams["title"] = "请选择开票方式";
            queryform.Form.ShowModal();
            queryform.Form.Ok += delegate(object se, CancelEventArgs sa)
            {
                Service.CheckBeforeInvoice(FBills.vchtype, FBills.vchcode, queryform.Form.PageParams.GetValue<int>("result"));
                IHashObject ndxData;
                if (!HookObject.HookBillBuildBillGetData(FBills.vchtype, FBills.vchcode, 81, queryform.Form.PageParams.GetValue<int>("result"), out ndxData))
                    ndxData = Service.LoadSaleInvoiceData(FBills.vchcode, FBills.vchtype, queryform.Form.PageParams.GetValue<int>("result"));
                ndxData["sourcevchtype"] = FBills.vchtype;
                ndxData["sourcevchcode"] = FBills.vchcode;
                ndxData["dvchtype"] = 81;
                ndxData["billtypemode"] = queryform.Form.PageParams.GetValue<int>("result");
                BillInterFace billInterFace = new BillInterFace();
                billInterFace.AllBuildBill(ndxData);
            };
        }
        #endregion

        /// <summary>
        /// Stores the first selected account as a TSettledRecord in edtAccount.Tag. Nothing enters
        /// FMulSettledData until ModifyFirstMutliSettledData runs when focus leaves an editor.
        /// </summary>
        internal void DoAccountSelected(object sender, SelectorSelectedEventArgs e)
        {
            TSettledRecord cTSettledRecord = new TSettledRecord();
            BaseInfo BaseInfo = ((List<BaseInfo>)((HiddenField)this.Form.edtAccount.Selector.SelectedData).Value)[0];
            cTSettledRecord.ATypeId = BaseInfo.TypeId;
            cTSettledRecord.AFullName = BaseInfo.FullName;
            cTSettledRecord.AComment = BaseInfo.Comment;
            cTSettledRecord.ANamePy = BaseInfo.NamePy;
            cTSettledRecord.AUserCode = BaseInfo.UserCode;
            this.Form.edtAccount.Tag = cTSettledRecord;
        }

        /// <summary>
        /// When enabled, first commits the editors into the list. It then resets the total to 0
        /// when no account is chosen, or redisplays the list when the typed total is 0 or less and
        /// entries exist. For example, one account at 50 edited to 0 keeps 50 in the list, and the
        /// editor shows 50 again.
        /// </summary>
        internal void DoAccountTotalLostFocus(object sender, EventArgs e)
        {
            if (Form.edtAccountTotal.IsEnabled)
            {
                ModifyFirstMutliSettledData();
                double total = Func.StringToTotal(Form.edtAccountTotal.Text);
                if (string.IsNullOrEmpty(Form.edtAccount.Value.ToString()))  Form.edtAccountTotal.Text = "0";
                else if (total <= 0 && FMulSettledData.Count > 0 && BillModifyState != TBillModifyState.bmBrowsing) LoadFirstSettledData();
            }
        }

        /// <summary>
        /// Projects FMulSettledData onto the account editors. One entry shows its account and
        /// total, and no entries show empty and 0; in both cases the editors are enabled outside
        /// browsing. Two or more entries disable the editors and show the fixed multi-account text
        /// with the summed totals, so entries of 30 and 20 show 50. With setvalue false, only the
        /// enabled states change.
        /// </summary>
        private void LoadFirstSettledData(bool setvalue = true)
        {
            if (FMulSettledData.Count == 1)
            {
                if (BillModifyState != TBillModifyState.bmBrowsing)
                {
                    Form.edtAccount.IsEnabled = true;
                    Form.edtAccountTotal.IsEnabled = true;
                }
                if (setvalue)
                {
                    TSettledRecord obj = FMulSettledData[0] as TSettledRecord;
                    Form.edtAccount.Tag = obj;
                    Form.edtAccount.Value = obj.ATypeId;
                    Form.edtAccount.Text = obj.AFullName;
                    Form.edtAccountTotal.Text = obj.Total.ToString();
                }
            }
            else if (FMulSettledData.Count == 0) //若是没有账户
            {
                if (BillModifyState != TBillModifyState.bmBrowsing)
                {
                    Form.edtAccount.IsEnabled = true;
                    Form.edtAccountTotal.IsEnabled = true;
                }
                if (setvalue)
                {
                    Form.edtAccount.Value = "";
                    Form.edtAccount.Text = "";
                    Form.edtAccountTotal.Text = "0";
                }
            }
            else
            {
                Form.edtAccount.IsEnabled = false;
                Form.edtAccountTotal.IsEnabled = false;
                if (setvalue)
                {
                    double count = 0;
                    foreach (TSettledRecord r in this.FMulSettledData) count += r.Total;
                    Form.edtAccount.Text = "多账户付款";
                    Form.edtAccountTotal.Text = count.ToString();
                }
            }
        }

        /// <summary>
        /// Writes the single-account editors back into FMulSettledData, and only when
        /// edtAccount.Tag holds a record. An empty account value clears the Tag record's id. With
        /// one entry, an empty id removes it, a total above 0 overwrites it, and any other total
        /// leaves it as it is. With no entries, a non-empty id and a positive total add a record
        /// with RowNo and DlyOrder 0. Longer lists are left untouched.
        /// </summary>
        private void ModifyFirstMutliSettledData()
        {
            if (this.Form.edtAccount.Tag == null) return;
            TSettledRecord ts;
            double total = Func.StringToTotal(Form.edtAccountTotal.Text);
            TSettledRecord TS = Form.edtAccount.Tag as TSettledRecord;
            if (string.IsNullOrEmpty(Form.edtAccount.Value.ToString()))
                TS.ATypeId = "";
            string key = TS.ATypeId;
            if (FMulSettledData.Count == 1)
            {
                //如果账户类别为空则删除，合计大于0则更新
                if (string.IsNullOrEmpty(key)) FMulSettledData.RemoveAt(0);
                else if (total > 0)
                {
                    ts = FMulSettledData[0] as TSettledRecord;
                    ts.ATypeId = key;
                    ts.AFullName = TS.AFullName;
                    ts.AComment = TS.AComment;
                    ts.ANamePy = TS.ANamePy;
                    ts.AUserCode = TS.AUserCode;
                    ts.Total = total;
                }
            }
            else if (FMulSettledData.Count == 0)
            {
                //如果账户类别为空则返回，合计小于或等于0意味着没有新增
                if (string.IsNullOrEmpty(key) || total <= 0) return;
                ts = new TSettledRecord();
                ts.RowNo = 0;
                ts.Total = total;
                ts.ATypeId = key;
                ts.AFullName = TS.AFullName;
                ts.AComment = TS.AComment;
                ts.ANamePy = TS.ANamePy;
                ts.AUserCode = TS.AUserCode;
                ts.DlyOrder = 0;
                FMulSettledData.Add(ts);
            }
        }




        /// <summary>
        /// Commits the editors when enabled. If the account text was cleared outside browsing, the
        /// list is then redisplayed, so a removed single account shows as empty editors and 0.
        /// </summary>
        internal void DoAccountLostFocus(object sender, EventArgs e)
        {
            if (Form.edtAccount.IsEnabled) ModifyFirstMutliSettledData();
            if (string.IsNullOrEmpty(Form.edtAccount.Text) && BillModifyState != TBillModifyState.bmBrowsing) LoadFirstSettledData();
        }


        //打印相关
        //添加主数据
        protected override void InitPrintMasterData(MasterFieldDataCollection masterFields, IHashObject masterData, Form form, bool isUsingCarpaReport)
        {
            // With limit 1948 on, lbArAp is refreshed before the base collects master fields. With
            // the ShouPayAccount right as well, a numbered name field and amount field are added
            // for each settlement entry, counting from 1. Two entries, for example, add 收付款账户1,
            // 收付款金额1, 收付款账户2 and 收付款金额2 to both masterFields and masterData.
            if (Service.GetLimit(1948)) Form.lbArAp.Text = GetBtypeCurrentARAP(Form.edtSettleBType.Value.ToString()).ToString();
            base.InitPrintMasterData(masterFields, masterData, form, isUsingCarpaReport);
            if (PowerDetail.Detail[FuncDetailPowers.ShouPayAccount] && Service.GetLimit(1948))
            {
                for (int i = 0; i < FMulSettledData.Count; i++)
                {
                    MasterFieldData masterField = new MasterFieldData();
                    masterField.name = "收付款账户" + (i + 1).ToString();
                    masterField.dataField = masterField.name;
                    masterField.value = (FMulSettledData[i] as TSettledRecord).AFullName;
                    masterFields.Add(masterField);
                    masterData.Add(masterField.name, masterField.value);

                    masterField = new MasterFieldData();
                    masterField.name = "收付款金额" + (i + 1).ToString();
                    masterField.dataField = masterField.name;
                    masterField.value = Func.ToTotal((FMulSettledData[i] as TSettledRecord).Total).ToString();
                    masterFields.Add(masterField);
                    masterData.Add(masterField.name, masterField.value);
                }
            }
        }

        /// <summary>
        /// Re-queries the gathering date for the current btype and new bill date. Unlike
        /// SetBillNdx, this writes an empty result too.
        /// </summary>
        protected override void AfterBillDateChange()
        {
            base.AfterBillDateChange();
            Form.dtpGatheringDate.Text = Service.GetBtypeGatheringDate(Form.edtBType.Value.ToString(), this.billDateEdit.Text);

        }
        /// <summary>
        /// After entering modify mode, reloads the account editors so their enabled state and
        /// values match FMulSettledData.
        /// </summary>
        protected override void ModifyClickAfter()
        {
            base.ModifyClickAfter();
            LoadFirstSettledData();
        }

        /// <summary>
        /// Fills a new bill from data shaped like PackageCopyData's output, returning early when
        /// there are no details. The header comes from ndx, with the settle btype falling back to
        /// Service.GetSettleBtype. Each detail gets tifinvoice 0, an empty remark becomes its
        /// number, and a non-zero outstanding qty minus toqty rebuilds qty and totals the way
        /// SetDetailData does. Settlement entries and serial numbers are taken when present.
        /// </summary>
        protected override void LoadCopyData(IHashObject param)
        {
            base.LoadCopyData(param);
            IList details = param.GetValue<IList>("details");
            if (details == null || details.Count == 0) return;
            IHashObject ndxData = param.GetValue<IHashObject>("ndx");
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
            if (!string.IsNullOrEmpty(ndxData.GetValue<string>("settlebtypeid")))
            {
                Form.edtSettleBType.Value = ndxData.GetValue<string>("settlebtypeid");
                Form.edtSettleBType.Text = ndxData.GetValue<string>("settlebfullname");
            }
            else
            {
                IHashObject obj = Service.GetSettleBtype(Form.edtBType.Value.ToString());
                Form.edtSettleBType.Value = obj.GetValue<string>("btypeid", "");
                Form.edtSettleBType.Text = obj.GetValue<string>("bfullname", "");
            }
            Form.dtpGatheringDate.Text = ndxData.GetValue<string>("gatheringdate");
            // oldBTypeId follows the copied btype, so the next DoBTypeSelected compares against
            // it.
            oldBTypeId = Form.edtBType.Value.ToString();
            Form.lbArAp.Text = Convert.ToString(GetBtypeCurrentARAP(Form.edtSettleBType.Value.ToString()));
            Form.dtpGatheringDate.Text = Service.GetBtypeGatheringDate(Form.edtBType.Value.ToString(), this.billDateEdit.Text);
            int nRow = 0;
            Form.MainGrid.Clear();

            foreach (IHashObject obj in details)
            {
                // Without a header btype, btypeothercode is cleared on each copied row.
                if (string.IsNullOrEmpty(Form.edtBType.Value.ToString()))
                    obj["btypeothercode"] = "";
                obj[FBills.BillMainFields[TBillColumnNumField.fldtifinvoice].szDataBaseName] = 0;
                if (obj.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.fldremark].szDataBaseName).Equals(string.Empty))
                {
                    obj[FBills.BillMainFields[TBillColumnNumField.fldremark].szDataBaseName] = obj.GetValue<string>("number");
                }
                double qty = obj.GetValue<double>("qty");
                double toqty = obj.GetValue<double>("qty") - obj.GetValue<double>("toqty");
                double aPrice = obj.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldPrice].szDataBaseName);
                double aDiscount = obj.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldDiscountPrice].szDataBaseName);
                double aTaxRate = obj.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fldTaxPrice].szDataBaseName);
                if (Math.Abs(qty) > 0)
                {
                    aPrice = obj.GetValue<double>("total") / qty;
                    aDiscount = obj.GetValue<double>("discounttotal") / qty;
                    aTaxRate = obj.GetValue<double>("tax_total") / qty;
                }
                else
                {
                    aPrice = 0;
                    aDiscount = 0;
                    aTaxRate = 0;
                }
                // Only a non-zero outstanding qty rewrites qty and totals. Data from
                // PackageCopyData has toqty 0, so the full copied qty is used; for example, qty 5
                // with total 50 keeps qty 5 and total ToTotal(50).
                if (Math.Abs(toqty) > 0.00001)
                {
                    obj[FBills.BillMainFields[TBillColumnNumField.fldSourceRowNo].szDataBaseName] = 0;
                    obj[FBills.BillMainFields[TBillColumnNumField.fldQty].szDataBaseName] = toqty;
                    obj[FBills.BillMainFields[TBillColumnNumField.fldToQty].szDataBaseName] = toqty;
                    obj[FBills.BillMainFields[TBillColumnNumField.fldtotal].szDataBaseName] = Func.ToTotal(toqty * aPrice);
                    obj[FBills.BillMainFields[TBillColumnNumField.flddiscountTotal].szDataBaseName] = Func.ToTotal(toqty * aDiscount);
                    obj[FBills.BillMainFields[TBillColumnNumField.flditemTaxTotal].szDataBaseName] = Func.ToTotal(toqty * aTaxRate) - Func.ToTotal(toqty * aDiscount);
                    obj[FBills.BillMainFields[TBillColumnNumField.fldtax_total].szDataBaseName] = Func.ToTotal(toqty * aTaxRate);
                }

                if (new int[] { 2, 3 }.Contains(obj.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.fldUnit].szDataBaseName)))
                {
                    obj[FBills.BillMainFields[TBillColumnNumField.fldPrice].szDataBaseName] = aPrice;
                    obj[FBills.BillMainFields[TBillColumnNumField.fldDiscountPrice].szDataBaseName] = aDiscount;
                    obj[FBills.BillMainFields[TBillColumnNumField.fldTaxPrice].szDataBaseName] = aTaxRate; 
                }

                ResetUnit(Form.MainGrid, obj);


                // nRow is incremented before use, so the first detail goes to grid row 1, or is
                // appended if that row is past the last.
                nRow++;

                if (nRow < Form.MainGrid.RowCount - 1)
                {
                    Form.MainGrid.ModifyRowData(nRow, obj, true);
                }
                else
                {
                    Form.MainGrid.AppendRowData(obj);
                }
            }
            // settleds entries are appended to FMulSettledData through
            // TSettledRecord.SetDetailData; this method does not clear the list first.
            List<IHashObject> foot = param.GetValue<List<IHashObject>>("settleds");
            if (foot != null)
            {

                foreach (IHashObject dataInfo in foot)
                {
                    TSettledRecord tsr = new TSettledRecord();
                    tsr.SetDetailData(dataInfo);
                    FMulSettledData.Add(tsr);
                }
                LoadFirstSettledData();
            }

            // When serialno is present, the copied dictionary replaces FBillSerialNo as a whole.
            if (param.ContainsKey("serialno"))
                FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>("serialno");
        }

        /// <summary>
        /// Packs the form into ndx, details, settleds and serialno for LoadCopyData. The btype,
        /// settle btype, gathering date and settlement entries are included only when copying to
        /// the same vchtype. Each detail cloned from SaveData takes qty from baseqty, has every
        /// toqty field set to 0, and gets the header ktype when the grid has no ktypeid column.
        /// Prices are converted to base units and rounded, and all source links and dlyorder are
        /// reset to 0.
        /// </summary>
        protected override IHashObject PackageCopyData(int vchtype)
        {
            IHashObject resultData = base.PackageCopyData(vchtype);
            IHashObject ndxData = new HashObject();
            ndxData["date"] = Form.edtBillDate.Text;
            ndxData["summary"] = Form.edtSummary.Text;
            if (vchtype == FBills.vchtype)
            {
                ndxData["btypeid"] = Form.edtBType.Value;
                ndxData["bfullname"] = Form.edtBType.Text;
                ndxData["gatheringdate"] = Form.dtpGatheringDate.Text;
                ndxData["settlebtypeid"] = Form.edtSettleBType.Value;
                ndxData["settlebfullname"] = Form.edtSettleBType.Text;
            }
            ndxData["etypeid"] = Form.edtEType.Value;
            ndxData["efullname"] = Form.edtEType.Text;
            ndxData["ktypeid"] = Form.edtKType.Value;
            ndxData["kfullname"] = Form.edtKType.Text;
            ndxData["dtypeid"] = Form.edtDType.Value;
            ndxData["dfullname"] = Form.edtDType.Text;
            ndxData["userdefined01"] = Form.edtUserDefined01.Text;
            ndxData["userdefined02"] = Form.edtUserDefined02.Text;
            ndxData["userdefined03"] = Form.edtUserDefined03.Text;
            ndxData["userdefined04"] = Form.edtUserDefined04.Text;
            ndxData["userdefined05"] = Form.edtUserDefined05.Text;
            ndxData["userdefined06"] = Form.edtUserDefined06.Text;
            ndxData["userdefined07"] = Form.edtUserDefined07.Text;
            ndxData["userdefined08"] = Form.edtUserDefined08.Text;
            ndxData["userdefined09"] = Form.edtUserDefined09.Text;
            ndxData["userdefined10"] = Form.edtUserDefined10.Text;
            ndxData["userdefined11"] = Form.edtUserDefined11.Text;
            ndxData["userdefined12"] = Form.edtUserDefined12.Text;
            ndxData["userdefined13"] = Form.edtUserDefined13.Text;
            ndxData["userdefined14"] = Form.edtUserDefined14.Text;
            ndxData["userdefined15"] = Form.edtUserDefined15.Text;
            ndxData["userdefined16"] = Form.edtUserDefined16.Text;
            ndxData["mtypeid"] = Form.edtMType.Value;
            ndxData["mfullname"] = Form.edtMType.Text;
            ndxData["total"] = SumTaxTotal;
            ndxData["billtotal"] = ndxData["total"];
            ndxData["vchtype"] = FBills.vchtype;
            resultData["ndx"] = ndxData;

            List<IHashObject> FdataRows = new List<IHashObject>();
            bool isChecktype = BillFunction.CheckKtypeColExists(Form.MainGrid);
            IList details = Form.MainGrid.SaveData();

            foreach (IHashObject obj in details)
            {
                IHashObject rowCopy = obj.Clone();
                rowCopy.Remove("");
                rowCopy["qty"] = Func.ToQty(rowCopy.GetValue<double>("baseqty"));
                rowCopy["toqty"] = 0;
                rowCopy["toqty2"] = 0;
                rowCopy["toqty3"] = 0;
                if (!isChecktype)
                {
                    rowCopy["ktypeid"] = Form.edtKType.Value;
                    rowCopy["kfullname"] = Form.edtKType.Text;
                }
                // Unit 2 prices are divided by unitrate1 and unit 3 prices by unitrate2, and
                // costprice is replaced only when the converted cost exceeds 0.00001. For example,
                // unit 3 with unitrate2 10 and price 50 gives 5.
                if (rowCopy.GetValue<int>("unit") == 2)
                {
                    rowCopy["price"] = Func.ToTaxPrice(rowCopy.GetValue<double>("price") / rowCopy.GetValue<double>("unitrate1"));
                    rowCopy["discountprice"] = Func.ToTaxPrice(rowCopy.GetValue<double>("discountprice") / rowCopy.GetValue<double>("unitrate1"));
                    rowCopy["taxprice"] = Func.ToTaxPrice(rowCopy.GetValue<double>("taxprice") / rowCopy.GetValue<double>("unitrate1"));

                    double tempCost = Func.ToTaxPrice(rowCopy.GetValue<double>("costprice") / rowCopy.GetValue<double>("unitrate1"));
                    if (tempCost > 0.00001) rowCopy["costprice"] = tempCost;
                }
                else if (rowCopy.GetValue<int>("unit") == 3)
                {
                    rowCopy["price"] = Func.ToTaxPrice(rowCopy.GetValue<double>("price") / rowCopy.GetValue<double>("unitrate2"));
                    rowCopy["discountprice"] = Func.ToTaxPrice(rowCopy.GetValue<double>("discountprice") / rowCopy.GetValue<double>("unitrate2"));
                    rowCopy["taxprice"] = Func.ToTaxPrice(rowCopy.GetValue<double>("taxprice") / rowCopy.GetValue<double>("unitrate2"));

                    double tempCost = Func.ToTaxPrice(rowCopy.GetValue<double>("costprice") / rowCopy.GetValue<double>("unitrate2"));
                    if (tempCost > 0.00001) rowCopy["costprice"] = tempCost;
                }


                //单价小数位设置
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    //数量联动单价方式为动态单价，单价精度按扩展单价小数位
                    rowCopy["price"] = Func.ToTaxPrice(rowCopy.GetValue<double>("price"));
                    rowCopy["discountprice"] = Func.ToTaxPrice(rowCopy.GetValue<double>("discountprice"));
                    rowCopy["taxprice"] = Func.ToTaxPrice(rowCopy.GetValue<double>("taxprice"));
                }
                else
                {
                    //数量联动单价方式为基本单价，单价精度按允许单价小数位
                    rowCopy["price"] = Func.ToPrice(rowCopy.GetValue<double>("price"));
                    rowCopy["discountprice"] = Func.ToPrice(rowCopy.GetValue<double>("discountprice"));
                    rowCopy["taxprice"] = Func.ToPrice(rowCopy.GetValue<double>("taxprice"));
                }

                // A copied row with qty within 0.00001 of zero carries zero prices, matching what
                // DisposeGridData saves for such rows.
                if (Math.Abs(rowCopy.GetValue<double>("qty")) < 0.00001)
                {
                    rowCopy["price"] = 0;
                    rowCopy["discountprice"] = 0;
                    rowCopy["taxprice"] = 0;
                }
                rowCopy["sourcevchcode"] = 0;
                rowCopy["sourcevchtype"] = 0;
                rowCopy["sourcedlyorder"] = 0;
                rowCopy["sourcevchcode2"] = 0;
                rowCopy["sourcevchtype2"] = 0;
                rowCopy["sourcedlyorder2"] = 0;
                rowCopy["dlyorder"] = 0;
                FdataRows.Add(rowCopy);
            }
            resultData["details"] = FdataRows;
            List<IHashObject> settleds = new List<IHashObject>();
            // Settlement entries are included only for same-type copies, converted with ToHash.
            // Other target types get an empty list.
            if(vchtype == FBills.vchtype)
            {
                foreach (TSettledRecord tsr in this.FMulSettledData)
                {
                    settleds.Add(tsr.ToHash());
                }
            }
            resultData["settleds"] = settleds;
            // GetSerialNoClone supplies the serialno entry that LoadCopyData assigns to
            // FBillSerialNo.
            resultData["serialno"] = this.GetSerialNoClone();
            return resultData;
        }
    }
}
