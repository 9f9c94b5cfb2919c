/*
 * Runs the form for bills of vchtype 4. The main grid holds account rows whose sum is SumTotal,
 * and the other grid lists source bills whose outstanding balances are settled against that sum.
 * Bills reach the grids in four ways: LoadBillData for a stored bill, LoadCopyData for a copy,
 * LoadAutoBuildData for a bill built from page parameters, and a chain for picking source bills
 * (LoadFormOther, then DoQueryFormOk, then DoBillsSelected). DobtnAutoClick spreads SumTotal over
 * the source rows, CalcTotal shows the part left unallocated, and DisposeBillData turns both grids
 * into BillDetail records for saving. BillState, BillModifyState, FReSettle, FCanModifyOther and
 * reSettled together decide what SetButtonEnable and the popup-menu handlers allow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Bills.BillsXml.CAManage;
using CommonClient.CommonBox;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.CAManage.Bills.BillCheck;
using IndustryTradeClient.CAManage.Bills.BillSelector;
using IndustryTradeServer.CAManage.Bills.Proxy;

namespace IndustryTradeClient.CAManage.Bills
{
    /// <summary>
    /// Besides driving the form, the class also implements ColumnSelectorPageParams and
    /// BillFillFuncs. Grid selectors and fill helpers therefore call back into SelectorPageParams,
    /// IsRowEmpty, CalcOneRow and GetBills on this instance.
    /// </summary>
    public class BillGatheringAction : BillParentAction<BillGatheringForm, BillGatheringServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Becomes true once DobtnReJieClick has reloaded the source bills for the current bill.
        /// SetButtonEnable then keeps meReJie disabled. ClearBillData resets it to false, so the
        /// next bill can be re-settled again.
        /// </summary>
        private bool reSettled = false;

        public BillGatheringAction(BillGatheringForm form) : base(form)
        {
        }

        public BillGatheringAction()
        {
        }

        /// <summary>
        /// Builds the form from the gaml layout resource. The Form property used everywhere else in
        /// this class refers to this layout's named controls.
        /// </summary>
        protected override BillGatheringForm CreateForm()
        {
            return GamlReader.LoadForm<BillGatheringForm>("CAManage/Bills/BillGathering.gaml");
        }

        /// <summary>
        /// Explicit interface member. It exposes the base class's GetBills to callers that only
        /// hold a BillFillFuncs reference.
        /// </summary>
        TBills BillFillFuncs.GetBills()
        {
            return base.GetBills();
        }

        public RoutedEventHandler billMainGrid_Loaded { get; set; }

        public override void Initialize()
        {
            // The bill type is set before base.Initialize runs. GetBillName below then uses the
            // same value to build the title.
            FBills.vchtype = 4;
            base.Initialize();
            // These four columns of the settlement grid are made read-only by name. Users cannot
            // type into them, although selectors and code can still write their values.
            Form.OtherGrid.FindColumn("ct1fullname").IsReadOnly = true;
            Form.OtherGrid.FindColumn("ct2fullname").IsReadOnly = true;
            Form.OtherGrid.FindColumn("c3typeid").IsReadOnly = true;
            Form.OtherGrid.FindColumn("c4typeid").IsReadOnly = true;
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.lwcRed;
            BillModifyState = TBillModifyState.bmsInit;
            // The initial direction comes from a preference stored by the service. DoSetDir writes
            // the user's choice back through SetUnSettledTotalIntoAR, so the last choice carries
            // over to the next new bill.
            Form.chkSetDir.IsChecked = Service.GetUnSettledTotalIntoAR();
            // The label for lbTotal follows chkSetDir. The same if/else appears in ClearBillData,
            // LoadBillData, LoadCopyData and DoSetDir, and the label text must stay identical in
            // all five places.
            if (Form.chkSetDir.IsChecked)
                Form.lbTotal.Label = "应收账款：";
            else
                Form.lbTotal.Label = "预收账款：";
            // The settle-total column's field name comes from BillOtherFields.
            // BillGatherPayCalc.GridTotalColumnChange is attached to its Change event. The result
            // of the as cast is used without a check, so the column must exist and be an
            // XWNumberColumn, or the next line throws a NullReferenceException.
            XWNumberColumn totalColumn = Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.cnfSettleTotal].szDataBaseName) as XWNumberColumn;
            totalColumn.Change += new EventHandler<ColumnChangeEventArgs>(BillGatherPayCalc.GridTotalColumnChange);
            CreateBillCopyMenu(Form.pmCopyBill);
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            // lbArAp is shown only when Service.GetLimit(1948) returns true. The same check guards
            // the AR/AP lookup at the end of this method, in InitPrintMasterData and in the extra
            // print field.
            Form.lbArAp.IsVisible = Service.GetLimit(1948);
            // Optional page parameters from the caller fill the header: an order number goes into
            // the summary, and a btypeid preselects the business unit.
            if (!string.IsNullOrEmpty(PageParams.GetValue<string>("ordernumber")))
                Form.edtSummary.Value = "销售订单号：" + PageParams.GetValue<string>("ordernumber");
            if (!string.IsNullOrEmpty(PageParams.GetValue<string>("btypeid")))
            {
                Form.edtBType.Value = PageParams.GetValue<string>("btypeid");
                // The display name is queued through Dispatcher.BeginInvoke. It is therefore
                // applied after the current work on the UI thread, including the Value assignment
                // just above, has finished.
                Form.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Form.edtBType.Text = PageParams.GetValue<string>("bfullname");
                }));
            }
            // The order matters here. ProcessBillOpenType runs first, then AutoBuildSelf and
            // AutoCopySelf, and each of these branches on FBills.openType.
            ProcessBillOpenType();
            AutoBuildSelf();
            AutoCopySelf();
            if (Form.IsModal)
                Form.OtherGrid.Height = System.Windows.Application.Current.Host.Content.ActualHeight - 400d;
            // AutoBuildSelf has already switched an auto-build open to botNormal, so this AR/AP
            // lookup also applies to auto-built bills that were passed a btypeid.
            if (FBills.openType == TBillOpenType.botNormal && !string.IsNullOrEmpty(PageParams.GetValue<string>("btypeid", "")) && Service.GetLimit(1948))
                Form.lbArAp.Text = GetBtypeCurrentARAP(PageParams.GetValue<string>("btypeid", "")).ToString();
        }

        private void AutoBuildSelf()
        {
            // Only runs for an auto-build open. It resets openType first, so later code treats the
            // bill as a normal one.
            if (FBills.openType == TBillOpenType.botAutoBuild)
            {
                FBills.openType = TBillOpenType.botNormal;
                IList ndxData = PageParams.GetValue<IList>("ndxData");
                IList details = PageParams.GetValue<IList>("details");
                // Loading the rows is deferred to the dispatcher. BillModifyState is set to
                // bmsModified right away, before the rows actually appear in the grid.
                Form.Dispatcher.BeginInvoke(new Action(() => LoadAutoBuildData(ndxData, details)));
                BillModifyState = TBillModifyState.bmsModified;
            }
        }

        /// <summary>
        /// Fills the header from the first ndxData row and puts details into the settlement grid
        /// (OtherGrid), not the main grid. If ndxData is empty, only the grid refresh and the hook
        /// run.
        /// </summary>
        private void LoadAutoBuildData(IList ndxData, IList details)
        {
            if (ndxData.Count > 0)
            {
                HashObject ndx = (HashObject)PageParams.GetValue<IList>("ndxData")[0];
                // A settlement business unit takes precedence. For example, if settlebtypeid holds
                // a value, that id and settlebfullname are shown. Otherwise btypeid and bfullname
                // are used.
                if (string.IsNullOrEmpty(ndx.GetValue<string>("settlebtypeid")))
                {
                    Form.edtBType.Value = ndx.GetValue<string>("btypeid");
                    Form.edtBType.Text = ndx.GetValue<string>("bfullname");
                }
                else
                {
                    Form.edtBType.Value = ndx.GetValue<string>("settlebtypeid");
                    Form.edtBType.Text = ndx.GetValue<string>("settlebfullname");
                }
                LoadUserDefineData(ndx);
                // The AR/AP figure is looked up for whichever unit was chosen above. This path
                // does not check limit 1948.
                Form.lbArAp.Text = Convert.ToString(GetBtypeCurrentARAP(Form.edtBType.Value.ToString()));
            }
            Form.OtherGrid.Refresh(details);
            // The hook runs after the grid holds the data, so a hook can adjust the rows that were
            // just loaded.
            HookObject.HookBillAfterLoadOrBuildBill(FBills);
        }

        /// <summary>
        /// Clears the bill for a fresh entry. It re-arms re-settlement, goes back to the stored
        /// direction preference, and blanks the total and AR/AP labels.
        /// </summary>
        protected override void ClearBillData()
        {
            base.ClearBillData();
            reSettled = false;
            Form.chkSetDir.IsChecked = Service.GetUnSettledTotalIntoAR();
            if (Form.chkSetDir.IsChecked)
                Form.lbTotal.Label = "应收账款：";
            else
                Form.lbTotal.Label = "预收账款：";
            Form.lbTotal.Text = "0";
            Form.lbArAp.Text = "";
        }

        /// <summary>
        /// Replaces the base XML formatter and checker with versions built for this bill type and
        /// form. FormatBillXml later calls FBillXml.FormatAllXml on the object created here.
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            FBillXml = new BillGatheringXml(FBills.vchtype);
            FBillChecker = new BillGatheringChecker(FBills, Form);
        }

        /// <summary>
        /// Hands the form's header controls to the base class fields. The base logic then reads the
        /// bill number, date, audit image, mark image, auditor, print count and pop-tip checkbox
        /// through these references.
        /// </summary>
        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            ckShowPopTip = Form.ckbShowPopTip;
        }

        /// <summary>
        /// Recomputes every button and menu state from BillState, BillModifyState, the power
        /// details and the period flags. Many assignments build on an earlier value, so the order
        /// of the statements decides the result.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.bmsModified
                || BillModifyState == TBillModifyState.bmsEdit && (BillState == TBillState.bsNew || BillState == TBillState.bsDraft || BillState == TBillState.bsSaved);
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.bmsEdit || BillModifyState == TBillModifyState.bmsModified;
            // Copying needs browse mode, one of five finished states and the fdpCopyBill power.
            Form.btnCopyBill.IsEnabled = ExtendFuc.In(BillState, new TBillState[] { TBillState.bsSaved, TBillState.bsDraft, TBillState.bsAuditing, TBillState.bsPostedDraft, TBillState.bsRejected })
                && BillModifyState == TBillModifyState.bmsBrowse
                && PowerDetail.Detail[FuncDetailPowers.fdpCopyBill];
            if (BillUseAuditing)
            {
                // With auditing on, three successive assignments narrow Modify. It needs the draft
                // or new state with the matching power, no Cancel available, no end state, and
                // browse mode.
                Form.meSaveToDraft.IsEnabled = Form.meSaveBill.IsEnabled || BillState == TBillState.bsNew || BillState == TBillState.bsSaved || BillState == TBillState.bsAuditing || BillState == TBillState.bsDraft;
                Form.btnModify.IsEnabled = (BillState == TBillState.bsDraft && PowerDetail.Detail[FuncDetailPowers.fdpModifySaved])
                    || (BillState == TBillState.bsNew && PowerDetail.Detail[FuncDetailPowers.fdpModifyNew]);
                // Cancel is enabled exactly in edit or modified mode, so !btnCancel.IsEnabled
                // keeps Modify off while a change is in progress.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsDraft || BillState == TBillState.bsNew) && BillModifyState == TBillModifyState.bmsBrowse;
            }
            else
            {
                // Without auditing, saved bills take the place of drafts. Here Modify is allowed
                // for saved or new bills, given either modify power.
                Form.meSaveToDraft.IsEnabled = (Form.meSaveBill.IsEnabled && BillState != TBillState.bsAuditing) || BillState == TBillState.bsNew || BillState == TBillState.bsSaved;
                Form.btnModify.IsEnabled = ((BillState == TBillState.bsDraft || BillState == TBillState.bsSaved) && PowerDetail.Detail[FuncDetailPowers.fdpModifySaved])
                    || (BillState == TBillState.bsNew && PowerDetail.Detail[FuncDetailPowers.fdpModifyNew]);
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled
                    && (PowerDetail.Detail[FuncDetailPowers.fdpModifySaved] || PowerDetail.Detail[FuncDetailPowers.fdpModifyNew]) && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsSaved || BillState == TBillState.bsNew) && BillModifyState == TBillModifyState.bmsBrowse;
            }
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.fdpSave];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled
                && ExtendFuc.In(BillState, new TBillState[] { TBillState.bsDraft, TBillState.bsNew, TBillState.bsAuditing, TBillState.bsSaved, TBillState.bsRejected })
                && PowerDetail.Detail[FuncDetailPowers.fdpDelete];
            // Loading source bills is possible while the bill is initialised, being edited or
            // modified.
            Form.btnLoadFromOther.IsEnabled = BillModifyState == TBillModifyState.bmsEdit || BillModifyState == TBillModifyState.bmsModified || BillModifyState == TBillModifyState.bmsInit;
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdpPrint] && BillModifyState != TBillModifyState.bmsInit && BillModifyState != TBillModifyState.bmsNone;
            Form.meAuto.IsEnabled = BillState == TBillState.bsEmpty || BillState == TBillState.bsNone || BillModifyState == TBillModifyState.bmsEdit || BillModifyState == TBillModifyState.bmsModified;
            // Re-settlement is offered once per bill, only for a draft or saved bill that is
            // currently being edited. Once DobtnReJieClick sets reSettled, this stays false until
            // ClearBillData.
            Form.meReJie.IsEnabled = (BillState == TBillState.bsDraft || BillState == TBillState.bsSaved) && !reSettled
                && (BillModifyState == TBillModifyState.bmsEdit || BillModifyState == TBillModifyState.bmsModified);
            // The voucher can be viewed only in browse mode, for saved, red, redded or settled
            // bills, with the fdpViewVoucher power.
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdpViewVoucher] && BillModifyState == TBillModifyState.bmsBrowse
                && (BillState == TBillState.bsSaved || BillState == TBillState.bsRed || BillState == TBillState.bsRedded || BillState == TBillState.bsSettled || BillState == TBillState.bsSettledRed);
            // Audit buttons appear only when the bill uses auditing. Audit, unaudit and re-audit
            // each need browse mode, a suitable state and a bill that is not in its end state.
            if (BillUseAuditing)
            {
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.bmsBrowse && (BillState == TBillState.bsDraft || BillState == TBillState.bsAuditing) && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.bmsBrowse && (BillState == TBillState.bsSaved || BillState == TBillState.bsAuditing) && !FBills.isEndState;
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.bmsBrowse
                    && ExtendFuc.In(BillState, new TBillState[] { TBillState.bsDraft, TBillState.bsSaved, TBillState.bsAuditing })
                    && !FBills.isEndState;
            }
            else
                Form.btnAuditing.IsVisible = false;
            // The business unit of a saved bill can never be edited. For other bills it is locked
            // only in browse mode.
            if (BillState == TBillState.bsSaved)
                Form.edtBType.IsReadOnly = true;
            else
                Form.edtBType.IsReadOnly = BillModifyState == TBillModifyState.bmsBrowse;
            // FReSettle is recomputed on every call. It is true only for a saved bill in an end
            // period with chkSetDir checked. The popup-menu handlers then use it to block row
            // editing.
            FReSettle = false;
            // Trace for a saved bill in an end period. With chkSetDir unchecked, Modify is off.
            // With it checked, Modify follows fdpModifySaved and browse mode, and FReSettle is
            // true. In both cases all audit actions are switched off.
            if (BillState == TBillState.bsSaved && isEndPeriod)
            {
                if (!Form.chkSetDir.IsChecked)
                    Form.btnModify.IsEnabled = false;
                else
                {
                    FReSettle = true;
                    Form.btnModify.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdpModifySaved] && BillModifyState == TBillModifyState.bmsBrowse;
                }
                Form.btnAuditing.IsEnabled = false;
                Form.meAuditBill.IsEnabled = false;
                Form.meUnAuditBill.IsEnabled = false;
                Form.meReAuditBill.IsEnabled = false;
            }
            // The last-year and rejected flags are applied last, so they override any enable set
            // above.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            billMainGrid.IsReadOnly = false;
            // When other users' bills may not be changed, or a saved bill lies in an end period,
            // the grid becomes read-only and this loop disables the header editors.
            if (!FCanModifyOther || BillState == TBillState.bsSaved && isEndPeriod)
            {
                billMainGrid.IsReadOnly = true;
                for (int i = 0; i < Form.Controls.Count; i++)
                {
                    IControl control = Form.Controls[i];
                    if (control is ButtonEdit)
                        (control as ButtonEdit).IsEnabled = false;
                    if (control is DateEdit)
                        (control as DateEdit).IsEnabled = false;
                    if (control is TextEdit)
                        (control as TextEdit).IsEnabled = false;
                    if (control is NumberEdit)
                        (control as NumberEdit).IsEnabled = false;
                    // A checkbox without a TCheckBoxReadOnly tag is always disabled here. A tagged
                    // one stays as it is only when the tag is cbrAlwaysEnabled.
                    if (control is CheckBox)
                    {
                        object tag = (control as CheckBox).Tag;
                        if (tag is TCheckBoxReadOnly)
                        {
                            if ((TCheckBoxReadOnly)tag != TCheckBoxReadOnly.cbrAlwaysEnabled)
                                (control as CheckBox).IsEnabled = false;
                        }
                        else
                            (control as CheckBox).IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Binds each bill title property to the editor that shows it, including all sixteen
        /// user-defined fields. Code that works through FBills.BillTitles then reaches these
        /// controls.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;
            FBills.BillTitles[TBillTitleProperty.btpDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.btpNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.btpBType].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.btpDType].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.btpEType].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.btpSummary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.btpUserDefined16].Controls = Form.edtUserDefined16;
        }

        /// <summary>
        /// The top image-button panel goes into the user-defined panel when there is one, and into
        /// hbImgBtn1 otherwise.
        /// </summary>
        protected override void SetImageButton()
        {
            base.SetImageButton();
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        /// <summary>
        /// After the base sets the standard titles, each user-defined editor gets the display name
        /// stored in its BillTitles entry.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.btpUserDefined16].displayName;
        }

        /// <summary>
        /// Builds the main grid's context menu: insert above, insert below, delete row, then the
        /// fill-column, fill-blanks and clear-column group. Each item's Tag is a TBillPopupItem,
        /// which DoMainGridPopopMenuLoaded uses to decide whether the item is enabled and visible.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem item = new MenuItem();
            item.Text = "前插一行";
            item.Tag = TBillPopupItem.bpiAddRowUp;
            item.BeginGroup = true;
            item.Click += new EventHandler(this.DoAddOneRowUp);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "后插一行";
            item.Tag = TBillPopupItem.bpiAddRowDown;
            item.Click += new EventHandler(this.DoAddOneRowDown);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.bpiDeleteRow;
            item.Click += new EventHandler(this.DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "整列填充";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.bpiFillAll;
            item.Click += new EventHandler(this.DoFillAllRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.bpiFillEmpty;
            item.Click += new EventHandler(this.DoFillEmptyRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.bpiClearAll;
            item.Click += new EventHandler(this.DoClearAllRow);
            e.PopupMenu.Items.Add(item);
        }

        /// <summary>
        /// Items whose Tag is not a TBillPopupItem are skipped, so menu items added by the base
        /// keep their own state.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (!(item.Tag is TBillPopupItem))
                    continue;
                switch ((TBillPopupItem)item.Tag)
                {
                    case TBillPopupItem.bpiAddRowUp:
                    case TBillPopupItem.bpiAddRowDown:
                    case TBillPopupItem.bpiDeleteRow:
                        // Inserting or deleting rows needs a mode other than browse, no FReSettle
                        // lock, and FCanModifyOther.
                        item.IsEnabled = BillModifyState != TBillModifyState.bmsBrowse && !FReSettle && FCanModifyOther;
                        break;
                    case TBillPopupItem.bpiFillAll:
                    case TBillPopupItem.bpiFillEmpty:
                    case TBillPopupItem.bpiClearAll:
                        item.IsVisible = !FReSettle && FCanModifyOther;
                        item.IsEnabled = !FReSettle && FCanModifyOther;
                        // The fill items are hidden and disabled when no column is focused, or the
                        // column is read-only, a basic column or one marked by AllHideFillColumn,
                        // or the bill is only being browsed.
                        if (Form.MainGrid.FocusedColumn == null || Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.bmsBrowse
                            || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                        {
                            item.IsVisible = false;
                            item.IsEnabled = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The settlement grid's menu has no insert items. It offers delete row, delete all and the
        /// three column-fill items.
        /// </summary>
        protected override void DoOtherGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.bpiDeleteRow;
            item.Click += new EventHandler(this.DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "全部删除";
            item.Tag = TBillPopupItem.bpiDeleteAll;
            item.Click += new EventHandler(this.DoDeleteAll);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "整列填充";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.bpiFillAll;
            item.Click += new EventHandler(this.DoFillAllRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.bpiFillEmpty;
            item.Click += new EventHandler(this.DoFillEmptyRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.bpiClearAll;
            item.Click += new EventHandler(this.DoClearAllRow);
            e.PopupMenu.Items.Add(item);
        }

        protected override void DoOtherGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (!(item.Tag is TBillPopupItem))
                    continue;
                switch ((TBillPopupItem)item.Tag)
                {
                    case TBillPopupItem.bpiAddRowUp:
                    case TBillPopupItem.bpiAddRowDown:
                    case TBillPopupItem.bpiDeleteRow:
                    case TBillPopupItem.bpiDeleteAll:
                        // In the settlement grid, row deletion depends only on leaving browse
                        // mode. FReSettle and FCanModifyOther are not checked here.
                        item.IsEnabled = BillModifyState != TBillModifyState.bmsBrowse;
                        break;
                    case TBillPopupItem.bpiFillAll:
                    case TBillPopupItem.bpiFillEmpty:
                    case TBillPopupItem.bpiClearAll:
                        // The fill items start visible and enabled, and then use the same
                        // focused-column and browse checks as the main grid.
                        item.IsVisible = true;
                        item.IsEnabled = true;
                        if (Form.OtherGrid.FocusedColumn == null || Form.OtherGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.bmsBrowse
                            || BillFunction.IsBasicColumn(Form.OtherGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.OtherGrid.FocusedColumn))
                        {
                            item.IsVisible = false;
                            item.IsEnabled = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Fills the form from a stored bill. The header comes from the first ndxData row, details
        /// go to the main grid and details2 to the settlement grid.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            HashObject ndx = (HashObject)billData.GetValue<IList>("ndxData")[0];
            Form.edtBillDate.Text = ndx.GetValue<string>("date");
            Form.edtBillNumber.Text = ndx.GetValue<string>("number");
            // An id is kept only when its full name is present. For example, if bfullname is
            // empty, edtBType.Value becomes "" even when btypeid holds a value. The employee and
            // project editors follow the same rule.
            Form.edtBType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("bfullname")) ? "" : ndx.GetValue<string>("btypeid");
            Form.edtBType.Text = ndx.GetValue<string>("bfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("efullname")) ? "" : ndx.GetValue<string>("etypeid");
            Form.edtEType.Text = ndx.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("dfullname")) ? "" : ndx.GetValue<string>("projectid");
            Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            Form.edtSummary.Text = ndx.GetValue<string>("summary");
            LoadUserDefineData(ndx);
            // Here the direction comes from the stored bill (isprearap equal to 1), not from the
            // service preference that ClearBillData and Initialize use.
            Form.chkSetDir.IsChecked = ndx.GetValue<int>("isprearap") == 1;
            FBills.inputno = ndx.GetValue<string>("inputno");
            // These values identify the bill as loaded. FormatBillXml sends the stored timestamp
            // back for any bill that is not new.
            BillOldBillInfo.obDate = ndx.GetValue<string>("date");
            BillOldBillInfo.obNumber = ndx.GetValue<string>("number");
            BillOldBillInfo.obInputName = ndx.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = ndx.GetValue<int>("timestamp");
            Form.lbArAp.Text = Convert.ToString(GetBtypeCurrentARAP(ndx.GetValue<string>("btypeid")));
            // The source vchtype and vchcode are kept so that DisposeBillData can write them back
            // on save.
            BillSourceInfo.bsiVchtype = ndx.GetValue<int>("sourcevchtype");
            BillSourceInfo.bsiVchCode = ndx.GetValue<int>("sourcevchcode");
            AuditLeveal = ndx.GetValue<int>("auditleveal");
            // The bill state is set from the draft flag before the grids are refreshed, and
            // AfterLoadBill runs last with the same flag.
            ReSetBillState(ndx.GetValue<int>("draft"));
            Form.MainGrid.Refresh(billData.GetValue<IList>("details"));
            Form.OtherGrid.Refresh(billData.GetValue<IList>("details2"));
            if (Form.chkSetDir.IsChecked)
                Form.lbTotal.Label = "应收账款：";
            else
                Form.lbTotal.Label = "预收账款：";
            AfterLoadBill(ndx.GetValue<int>("draft"));
        }

        /// <summary>
        /// Passes the current state to the XML builder. New bills send timestamp 0, and all others
        /// send the timestamp read in LoadBillData.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            if (BillState != TBillState.bsNew)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// Converts the form into the BillData for saving. The header is filled, settlement rows
        /// are converted or dropped, all amounts are rounded, and one extra row is added for any
        /// unallocated amount.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData result = base.DisposeBillData(billData);
            // The period is the month of the bill date. For example, a bill dated in March gets
            // period 3.
            result.period = result.billdate.Month;
            // The original entrant is kept only for bills that already exist. Empty, none and new
            // bills keep whatever the base produced.
            if (BillState != TBillState.bsEmpty && BillState != TBillState.bsNone && BillState != TBillState.bsNew)
                result.inputno = FBills.inputno;
            result.total = SumTotal;
            result.attach = 1;
            result.prearap = Form.chkSetDir.IsChecked ? 1 : 0;
            result.sourcevchtype = BillSourceInfo.bsiVchtype;
            result.sourcevchcode = BillSourceInfo.bsiVchCode;
            // Every detail row takes the header's business unit and group 0. Rows of a new bill
            // also get dlyorder 0.
            for (int i = result.Details.Count - 1; i >= 0; i--)
            {
                BillDetail detail = result.Details[i];
                detail.btypeid = result.btypeid;
                detail.groupId = 0;
                if (BillState == TBillState.bsNew)
                    detail.dlyorder = 0;
                // Rows with usedtype 2 are converted to settlement rows (usedtype 3, jsdetail 1).
                // A row is dropped from billData.Details when it has no positive sourcevchcode or
                // when its total rounds to zero within 1e-07.
                if (detail.usedtype == 2)
                {
                    detail.usedtype = 3;
                    detail.jsdetail = 1;
                    if (detail.sourcevchcode <= 0)
                    {
                        billData.Details.Remove(detail);
                        continue;
                    }
                    if (Math.Abs(detail.total) < 1e-07)
                    {
                        billData.Details.Remove(detail);
                        continue;
                    }
                    // A kept settlement row carries its total as gatheringtotal, its source code
                    // in svchcode, the business unit from the editor and gatheringtype 1. It is
                    // flagged draft only when the bill is saved.
                    detail.gatheringtotal = detail.total;
                    detail.sourcevchcode = detail.sourcevchcode < 0 ? 0 : detail.sourcevchcode;
                    detail.svchcode = detail.sourcevchcode;
                    detail.btypeid = Form.edtBType.Value.ToString();
                    detail.gatheringtype = 1;
                    if (BillState == TBillState.bsSaved)
                        detail.draft = 1;
                    else
                        detail.draft = 0;
                }
                // Every row's four amounts pass through Func.ToTotal, so the values sent to the
                // server are already rounded.
                detail.total = Func.ToTotal(detail.total);
                detail.gatheringtotal = Func.ToTotal(detail.gatheringtotal);
                detail.billbalancetotal = Func.ToTotal(detail.billbalancetotal);
                detail.billbalanceedtotal = Func.ToTotal(detail.billbalanceedtotal);
            }
            // An unallocated remainder becomes one extra usedtype 2 row with an empty account.
            // Trace: SumTotal 1000 and settled 850 give lbTotal -150 when checked, which is
            // negated back to 150. Unchecked, the label shows 150 and that value is kept. Both
            // cases store SumTotal minus the settled sum.
            if (Math.Abs(Func.ToTotal(Form.lbTotal.Text)) > 1e-07)
            {
                BillDetail unsettledDetail = new BillDetail();
                unsettledDetail.atypeid = "";
                unsettledDetail.projectid = Form.edtDType.Value.ToString();
                unsettledDetail.btypeid = Form.edtBType.Value.ToString();
                unsettledDetail.total = Func.ToTotal(Form.lbTotal.Text);
                if (result.prearap == 1)
                    unsettledDetail.total = -1d * unsettledDetail.total;
                unsettledDetail.usedtype = 2;
                result.Details.Add(unsettledDetail);
            }
            return result;
        }

        /// <summary>
        /// Column selection in the main grid is delegated to a BillGatheringGridSelector built for
        /// the owning grid and this bill.
        /// </summary>
        public override void DoMainGridSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            BillGatheringGridSelector selector = new BillGatheringGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills);
            selector.DoPtypColumnSelected(sender);
        }

        /// <summary>
        /// Prepares the selector page before it opens. Product columns on a row with no product yet
        /// allow class view, normal choice and add-new. With a product already chosen, only normal
        /// choice is allowed. Both cases also show stopped items and serials. All other columns get
        /// normal choice only.
        /// </summary>
        public override void DoMainGridColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.bsoShowClass, BaseSelectOption.bsoNormal, BaseSelectOption.bsoAddNew };
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.bsoNormal };
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.bsoShowStop);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.bsoShowSerial);
            }
            else
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.bsoNormal };
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            column.SelectorPageParams["btypeid"] = Form.edtBType.Value;
            // The filter is passed on only when the user has typed in the editor. Otherwise the
            // selector opens unfiltered.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
        }

        /// <summary>
        /// Handles edits to type columns. A set isSelector flag is used up here and stops further
        /// work. Otherwise, clearing a code or name cell on a row that still has the matching id
        /// resets that row's type data.
        /// </summary>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = column.OwningGrid as XWGrid;
            IHashObject rowData;
            switch (column.DataField)
            {
                case "ausercode":
                case "afullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("atypeid")))
                    {
                        // For account and product columns, ModifySelectedRowData(null) is called.
                        // For the store and the two ct columns, only that type's id, code and name
                        // fields are blanked.
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    break;
                case "pusercode":
                case "pfullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    break;
                case "kusercode":
                case "kfullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            rowData = grid.SelectedRowData;
                            rowData["ktypeid"] = "";
                            rowData["kusercode"] = "";
                            rowData["kfullname"] = "";
                            grid.ModifySelectedRowData(rowData);
                        }
                    }
                    break;
                case "ct1fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            rowData = grid.SelectedRowData;
                            rowData["ftypeid"] = "";
                            rowData["ct1fullname"] = "";
                            grid.ModifySelectedRowData(rowData);
                        }
                    }
                    break;
                case "ct2fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            rowData = grid.SelectedRowData;
                            rowData["stypeid"] = "";
                            rowData["ct2fullname"] = "";
                            grid.ModifySelectedRowData(rowData);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Spreads SumTotal over the source bills when the auto button is pressed. If the hook
        /// returns true, distribution is skipped, but the bill is still marked modified.
        /// </summary>
        internal void DobtnAutoClick(object sender, EventArgs e)
        {
            if (!HookObject.HookBillAutoButtonClick(FBills))
            {
                double remain = SumTotal;
                string vchCodeField = FBills.BillOtherFields[TBillColumnNumField.cnfSourceVchCode].szDataBaseName;
                string balanceField = FBills.BillOtherFields[TBillColumnNumField.cnfBillBalanceTotal].szDataBaseName;
                string settleField = FBills.BillOtherFields[TBillColumnNumField.cnfSettleTotal].szDataBaseName;
                string curBalanceField = FBills.BillOtherFields[TBillColumnNumField.cnfBillCurBalanceTotal].szDataBaseName;
                IHashObject rowData;
                int vchCode;
                double balance;
                // The first pass only settles rows with negative balances. Rows with a positive
                // balance get 0 here and are filled in the second pass. Rows with no positive
                // source code are never touched.
                for (int row = 0; row < Form.OtherGrid.RecordCount; row++)
                {
                    rowData = Form.OtherGrid.GetRowData(row);
                    if (rowData == null)
                        continue;
                    vchCode = rowData.GetValue<int>(vchCodeField);
                    if (vchCode <= 0)
                        continue;
                    balance = rowData.GetValue<double>(balanceField);
                    if (balance < 0d)
                    {
                        if (Math.Abs(remain) > 1e-07)
                        {
                            // Trace for a negative remain: remain -30 and balance -50 settle -30
                            // and leave remain 0. Remain -80 and balance -50 settle -50 and leave
                            // remain -30. A positive remain settles the whole negative balance,
                            // which increases remain.
                            if (remain < 0d)
                            {
                                if (remain > balance)
                                {
                                    rowData[settleField] = remain;
                                    remain = 0d;
                                }
                                else
                                {
                                    rowData[settleField] = balance;
                                    remain -= balance;
                                }
                            }
                            else
                            {
                                rowData[settleField] = balance;
                                remain -= balance;
                            }
                        }
                        else
                            rowData[settleField] = 0;
                    }
                    else
                        rowData[settleField] = 0;
                    // After each row the current balance is balance minus settled, the row is
                    // written back, and the grid formula for the settle column is run for that
                    // row.
                    rowData[curBalanceField] = balance - rowData.GetValue<double>(settleField);
                    Form.OtherGrid.ModifyRowData(row, rowData, true);
                    CalcGridFormula(Form.OtherGrid, Form.OtherGrid.CMVchNumbers[TBillColumnNumField.cnfSettleTotal].szDataBaseName, row, false);
                }
                // Second pass over positive balances, in grid order. Trace: remain 120 and
                // balances 50 and 200 settle 50 and then 70, leaving remain 0. Every later row
                // settles 0.
                for (int row = 0; row < Form.OtherGrid.RecordCount; row++)
                {
                    rowData = Form.OtherGrid.GetRowData(row);
                    if (rowData == null)
                        continue;
                    vchCode = rowData.GetValue<int>(vchCodeField);
                    if (vchCode <= 0)
                        continue;
                    balance = rowData.GetValue<double>(balanceField);
                    if (balance < 0d)
                        continue;
                    if (remain > balance)
                    {
                        rowData[settleField] = balance;
                        remain -= balance;
                    }
                    else
                    {
                        rowData[settleField] = remain;
                        remain = 0d;
                    }
                    rowData[curBalanceField] = balance - rowData.GetValue<double>(settleField);
                    Form.OtherGrid.ModifyRowData(row, rowData, true);
                    CalcGridFormula(Form.OtherGrid, Form.OtherGrid.CMVchNumbers[TBillColumnNumField.cnfSettleTotal].szDataBaseName, row, false);
                }
            }
            BillModifyState = TBillModifyState.bmsModified;
        }

        /// <summary>
        /// Reloads the source bills for this bill's own vchcode. LoadBtypeData(true) makes
        /// DoQueryFormOk pass FBills.vchcode, not 0. UIUtils.CheckError guards bills in the bsRed
        /// state, and the menu is disabled once the reload has started.
        /// </summary>
        internal void DobtnReJieClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(BillState == TBillState.bsRed, "红冲单据不能重新结算。");
            LoadBtypeData(true);
            reSettled = true;
            Form.meReJie.IsEnabled = false;
        }

        /// <summary>
        /// Builds the selector parameters for the grid selectors. The options match
        /// DoMainGridColumnButtonClick, but this method reuses the column's existing hash or
        /// creates a new one, sends no billDate and adds Mode cstGathering. Changes to the options
        /// should be made in both places.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject pageParams = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    pageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.bsoShowClass, BaseSelectOption.bsoNormal, BaseSelectOption.bsoAddNew };
                else
                    pageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.bsoNormal };
                (pageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.bsoShowStop);
                (pageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.bsoShowSerial);
            }
            else
                pageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.bsoNormal };
            pageParams["vchtype"] = FBills.vchtype;
            pageParams["btypeid"] = Form.edtBType.Value;
            pageParams["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            pageParams["Mode"] = TCMSubjectType.cstGathering;
            return pageParams;
        }

        /// <summary>
        /// In the main grid, an account must be chosen first. Editing any column other than the
        /// account code or name is cancelled while the row has no atypeid.
        /// </summary>
        internal void DoMainGridCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            DoCellBeginEdit(sender, e);
            string dataField = e.Column.DataField;
            IHashObject rowData = (IHashObject)e.RowData;
            if (dataField != "ausercode" && dataField != "afullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("atypeid")))
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// A settlement row can be edited only when it has a positive source vchcode or a bill
        /// number. This is the same test that IsRowEmpty uses for this grid.
        /// </summary>
        internal void DoOtherGridCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            DoCellBeginEdit(sender, e);
            IHashObject rowData = (IHashObject)e.RowData;
            if (rowData == null
                || rowData.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.cnfSourceVchCode].szDataBaseName, 0) <= 0
                && string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.cnfBillNumber].szDataBaseName)))
                e.Cancel = true;
        }

        /// <summary>
        /// The settled amount is the rounded summary of the settle-total column. It is 0 if that
        /// column is not in the grid.
        /// </summary>
        protected double SumOtherTotal
        {
            get
            {
                Column column = Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.cnfSettleTotal].szDataBaseName);
                return column == null ? 0d : Func.ToTotal(column.SummaryValue);
            }
        }

        /// <summary>
        /// lbTotal shows the amount not yet allocated, negated when chkSetDir is checked. Trace:
        /// SumTotal 500 and settled 300 show 200, or -200 when checked. A hook can supply the
        /// difference instead.
        /// </summary>
        private void CalcTotal()
        {
            int direction = Form.chkSetDir.IsChecked ? -1 : 1;
            double diffTotal = 0d;
            if (HookObject.HookBillGetDiffTotalBetweenGrids(FBills, ref diffTotal))
                Form.lbTotal.Text = Func.ToTotal(direction * diffTotal).ToString();
            else
                Form.lbTotal.Text = Func.ToTotal(direction * (SumTotal - SumOtherTotal)).ToString();
        }

        /// <summary>
        /// Flipping the direction marks the bill modified, changes the label, stores the choice for
        /// new bills and recalculates lbTotal.
        /// </summary>
        internal void DoSetDir(object sender, EventArgs e)
        {
            BillModifyState = TBillModifyState.bmsModified;
            if (Form.chkSetDir.IsChecked)
                Form.lbTotal.Label = "应收账款：";
            else
                Form.lbTotal.Label = "预收账款：";
            Service.SetUnSettledTotalIntoAR(Form.chkSetDir.IsChecked);
            CalcTotal();
        }

        /// <summary>
        /// A new business unit empties the settlement grid and starts the source-bill query before
        /// the base handler runs.
        /// </summary>
        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            LoadBtypeData(false);
            base.DoBTypeSelected(sender, e);
        }

        /// <summary>
        /// Starts the query-and-select chain. reLoad decides whether the bill's own vchcode goes to
        /// the balance query. isLoad false means the selection later replaces the grid.
        /// </summary>
        private void LoadBtypeData(bool reLoad)
        {
            Form.OtherGrid.Clear();
            LoadFormOther(reLoad, false);
            BillModifyState = TBillModifyState.bmsModified;
        }

        /// <summary>
        /// Recalculates lbTotal every time this handler fires.
        /// </summary>
        internal void DoSummaryChanged(object sender, EventArgs e)
        {
            CalcTotal();
        }

        /// <summary>
        /// The bill type and the grid and menu references are set before base.DoFormLoading, so the
        /// base code already has them.
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            FBills.vchtype = 4;
            billMainGrid = Form.MainGrid;
            billOtherGrid = Form.OtherGrid;
            menuViewPrevBill = Form.meViewPrevBill;
            base.DoFormLoading(sender, e);
        }

        /// <summary>
        /// Adds print fields. The AR/AP label is refreshed first, when limit 1948 allows it.
        /// </summary>
        protected override void InitPrintMasterData(MasterFieldDataCollection masterFields, IHashObject masterData, Galbenia.Windows.Controls.Form form, bool isUsingCarpaReport)
        {
            if (Service.GetLimit(1948))
                Form.lbArAp.Text = GetBtypeCurrentARAP(Form.edtBType.Value.ToString()).ToString();
            base.InitPrintMasterData(masterFields, masterData, form, isUsingCarpaReport);
            MasterFieldData field;
            if (!isUsingCarpaReport)
            {
                // Without the Carpa report, each main row with an account becomes one field per
                // report-visible column. Its name is the caption plus the 1-based row number, so
                // caption "A" on row 0 gives "A1". Three fixed fields then follow: SumTotal, the
                // lbTotal label and the lbTotal text.
                PrintGridMode = 2;
                for (int row = 0; row < Form.MainGrid.RecordCount; row++)
                {
                    IHashObject rowData = Form.MainGrid.GetRowData(row);
                    if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("atypeid")))
                        continue;
                    for (int col = 0; col < Form.MainGrid.Columns.Count; col++)
                    {
                        Column column = Form.MainGrid.Columns[col];
                        if (!column.ReportVisible)
                            continue;
                        field = new MasterFieldData();
                        field.name = column.ReportCaption + (row + 1).ToString();
                        field.value = rowData.GetValue<string>(column.DataField);
                        field.dataField = field.name;
                        masterFields.Add(field);
                        masterData.Add(field.name, field.value);
                    }
                }
                field = new MasterFieldData();
                field.name = "账户金额合计";
                field.value = SumTotal.ToString();
                field.dataField = field.name;
                masterFields.Add(field);
                masterData.Add(field.name, field.value);
                field = new MasterFieldData();
                field.name = "账户名称";
                field.value = Form.lbTotal.Label;
                field.dataField = field.name;
                masterFields.Add(field);
                masterData.Add(field.name, field.value);
                field = new MasterFieldData();
                field.name = "未分配金额";
                field.value = Form.lbTotal.Text;
                field.dataField = field.name;
                masterFields.Add(field);
                masterData.Add(field.name, field.value);
            }
            if (Service.GetLimit(1948))
            {
                MasterFieldData arField = new MasterFieldData();
                arField.name = "此前应收款";
                arField.dataField = arField.name;
                // For a saved bill, the AR/AP label is added back to GetTotal before printing.
                // Other bills print the label as it is.
                if (BillState != TBillState.bsSaved)
                    arField.value = Form.lbArAp.Text;
                else
                    arField.value = Func.ToTotal(Func.ToTotal(Form.lbArAp.Text) + GetTotal()).ToString();
                masterFields.Add(arField);
                masterData.Add(arField.name, arField.value);
            }
        }

        /// <summary>
        /// Sums the main grid rows that affect AR. Rows with no account, and rows on the AR or
        /// pre-AR accounts returned by Service.GetARAtypeid, are skipped. A hook can supply each
        /// row's total, and otherwise the row's total field is used.
        /// </summary>
        private double GetTotal()
        {
            double rowTotal = 0d;
            IHashObject arTypes = Service.GetARAtypeid();
            string preArTypeId = arTypes["preAR"].ToString();
            string arTypeId = arTypes["AR"].ToString();
            double total = 0d;
            for (int row = 0; row <= billMainGrid.RecordCount - 1; row++)
            {
                IHashObject rowData = billMainGrid.GetRowData(row);
                if (rowData == null)
                    continue;
                string atypeid = rowData["atypeid"].ToString();
                if (string.IsNullOrEmpty(atypeid) || atypeid == preArTypeId || atypeid == arTypeId)
                    continue;
                if (HookObject.HookBillGetOneRowTotal(FBills.vchtype, billMainGrid, rowData, ref rowTotal))
                    total += rowTotal;
                else
                    total += rowData.GetValue<double>("total");
            }
            return total;
        }

        /// <summary>
        /// Main rows count as empty without a type id. Settlement rows count as empty when they
        /// have neither a bill number nor a positive source vchcode.
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject rowData = grid.GetRowData(nRow);
            if (grid.Name == Form.MainGrid.Name)
                return rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cnfTypeId].szDataBaseName));
            else
                return rowData == null
                    || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.cnfBillNumber].szDataBaseName))
                    && AppUtils.ToInt32(rowData.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.cnfSourceVchCode].szDataBaseName)) <= 0;
        }

        /// <summary>
        /// Edits to the settle column of the settlement grid use BillGatherPayCalc. Every other
        /// cell uses BillNotCalcGridCalc when this vchtype is in AllNoCalcVchTypes, and BillCalc
        /// otherwise.
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            if (column.OwningGrid.Name == Form.OtherGrid.Name && column.DataField == FBills.BillOtherFields[TBillColumnNumField.cnfSettleTotal].szDataBaseName)
                BillGatherPayCalc.CalcBillRow(nRow, column, e, oldData);
            else
            {
                if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                    BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
                else
                    BillCalc.CalcBillRow(nRow, column, e, oldData);
            }
        }

        /// <summary>
        /// Opens the query form for source bills of the current business unit and money type.
        /// FBills.arSettleType 0 selects a date-range condition, and any other value selects a
        /// product-range condition. The current BillState is captured for later use in
        /// DoQueryFormOk.
        /// </summary>
        private void LoadFormOther(bool reLoad, bool isLoad)
        {
            TBasicParams basicParams = new TBasicParams();
            basicParams.FromHash(Form.PageParams);
            basicParams.CTypeId = Form.edtBType.Value.ToString();
            basicParams.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
            Form.lbArAp.Text = GetBtypeCurrentARAP(Form.edtBType.Value.ToString()).ToString();
            ReportQueryCondition queryCondition = new ReportQueryCondition(basicParams);
            TBillState tempBillState = BillState;
            Condition condition;
            if (FBills.arSettleType == 0)
                condition = queryCondition.CondSelectBillDateRanges(true, tempBillState, false);
            else
                condition = queryCondition.CondSelectBillPtypeRanges(true, tempBillState, false);
            BaseQueryFormAction queryForm = new BaseQueryFormAction(condition);
            queryForm.Form.ShowModal();
            queryForm.Form.Ok += (sender, e) => DoQueryFormOk(queryForm, tempBillState, reLoad, isLoad);
        }

        /// <summary>
        /// Turns the query form's values into balance parameters and selector page params, opens
        /// the bill selector, and passes the selection to DoBillsSelected with the same isLoad
        /// flag.
        /// </summary>
        private void DoQueryFormOk(BaseQueryFormAction queryForm, TBillState tempBillState, bool reLoad, bool isLoad)
        {
            TBillBalanceParams balanceParams = new TBillBalanceParams();
            if (reLoad)
                balanceParams.VchCode = FBills.vchcode;
            else
                balanceParams.VchCode = 0;
            balanceParams.VchType = FBills.vchtype;
            balanceParams.ArSettleType = FBills.arSettleType;
            balanceParams.ApSettleType = FBills.apSettleType;
            balanceParams.BtypeId = queryForm.Form.PageParams.GetValue<string>("CTypeId");
            balanceParams.BeginDate = queryForm.Form.PageParams.GetValue<string>("BeginDate");
            balanceParams.EndDate = queryForm.Form.PageParams.GetValue<string>("EndDate");
            balanceParams.PtypeId = queryForm.Form.PageParams.GetValue<string>("PTypeId");
            balanceParams.MtypeId = queryForm.Form.PageParams.GetValue<string>("MTypeId");
            GatheringGetBillByVchTypeAction selectAction = new GatheringGetBillByVchTypeAction();
            selectAction.FBills = FBills;
            selectAction.PageParams = balanceParams.ToHash();
            selectAction.PageParams["sourcevchtype"] = FBills.vchtype;
            selectAction.PageParams["CTypeId"] = balanceParams.BtypeId;
            selectAction.PageParams["CTypeId2"] = queryForm.Form.PageParams.GetValue<string>("CTypeId2");
            selectAction.PageParams["PTypeId"] = balanceParams.PtypeId;
            selectAction.PageParams["MTypeId"] = balanceParams.MtypeId;
            selectAction.PageParams["QueryParamStr"] = queryForm.Form.PageParams.GetValue<string>("QueryParamStr");
            selectAction.PageParams["BillModifyState"] = tempBillState;
            selectAction.PageParams["BillNumber1"] = queryForm.Form.PageParams.GetValue<string>("BillNumber1");
            selectAction.ExecuteModal();
            selectAction.OnSelected += new BillSelectedEventHandler(result => DoBillsSelected(result, isLoad));
        }

        /// <summary>
        /// Applies the selected source bills. The business unit becomes the one returned by the
        /// selector. User-defined fields come from the first selected row unless the bill is in an
        /// end period.
        /// </summary>
        private void DoBillsSelected(HashObject result, bool isLoad)
        {
            string oldBTypeId = Form.edtBType.Value.ToString();
            Form.edtBType.Value = result.GetValue<string>("CTypeId");
            Form.edtBType.Text = result.GetValue<string>("CFullName");
            if (!isEndPeriod)
            {
                LoadUserDefineData(result.GetValue<IList>("SelectList")[0] as IHashObject);
            }
            Form.lbArAp.Text = GetBtypeCurrentARAP(Form.edtBType.Value.ToString()).ToString();
            IList selectList = result.GetValue<IList>("SelectList");
            // The grid is replaced when this is not a load-more, when SelectBillUseAdditional is
            // off, or when the business unit changed. Otherwise rows already present (same source
            // vchtype, vchcode and dlyorder) are skipped, and new rows fill the next row with an
            // empty number or are appended.
            if (!isLoad || !Service.SelectBillUseAdditional(FBills.realvchtype) || oldBTypeId != Form.edtBType.Value.ToString())
                Form.OtherGrid.Refresh(selectList);
            else
            {
                int row = -1;
                foreach (IHashObject rowData in selectList)
                {
                    if (HasSameSourceBillDetail(Form.OtherGrid, rowData.GetValue<int>("sourcevchtype"), rowData.GetValue<int>("sourcevchcode"), rowData.GetValue<int>("sourcedlyorder")))
                        continue;
                    row = Form.OtherGrid.GetNextEmptyRow(row, "number");
                    if (row < Form.OtherGrid.RowCount - 1)
                        Form.OtherGrid.ModifyRowData(row, rowData, true);
                    else
                        Form.OtherGrid.AppendRowData(rowData);
                }
            }
            HookObject.HookBillAfterLoadOrBuildBill(FBills);
            BillModifyState = TBillModifyState.bmsModified;
        }

        /// <summary>
        /// The load button uses reLoad false and isLoad true, so its selection can be merged into
        /// the rows already in the grid.
        /// </summary>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            LoadFormOther(false, true);
        }

        /// <summary>
        /// Rebuilds a copied bill. If there are no details, it returns after the base step and
        /// leaves the header untouched.
        /// </summary>
        protected override void LoadCopyData(IHashObject param)
        {
            base.LoadCopyData(param);
            IList details = param.GetValue<IList>("details");
            if (details == null || details.Count == 0)
                return;
            IHashObject ndx = param.GetValue<IHashObject>("ndx");
            Form.edtEType.Value = ndx.GetValue<string>("etypeid");
            Form.edtEType.Text = ndx.GetValue<string>("efullname");
            Form.edtDType.Value = ndx.GetValue<string>("dtypeid");
            Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            Form.edtBType.Value = ndx.GetValue<string>("btypeid");
            Form.edtBType.Text = ndx.GetValue<string>("bfullname");
            Form.edtSummary.Text = ndx.GetValue<string>("summary");
            LoadUserDefineData(ndx);
            // The direction is read as a bool here, matching what PackageCopyData stores, while
            // LoadBillData reads an int.
            Form.chkSetDir.IsChecked = ndx.GetValue<bool>("isprearap");
            Form.lbArAp.Text = Convert.ToString(GetBtypeCurrentARAP(ndx.GetValue<string>("btypeid")));
            if (Form.chkSetDir.IsChecked)
                Form.lbTotal.Label = "应收账款：";
            else
                Form.lbTotal.Label = "预收账款：";
            int mainRow = 0;
            int otherRow = 0;
            Form.MainGrid.Clear();
            Form.OtherGrid.Clear();
            // Details are routed by usedtype. Type 1 goes to the main grid with dlyorder reset,
            // type 3 goes to the settlement grid, and any other type is not shown.
            foreach (IHashObject detail in details)
            {
                if (detail.GetValue<int>("usedtype") == 1)
                {
                    detail[FBills.BillMainFields[TBillColumnNumField.cnfDlyOrder].szDataBaseName] = 0;
                    mainRow++;
                    if (mainRow < Form.MainGrid.RowCount - 1)
                        Form.MainGrid.ModifyRowData(mainRow, detail, true);
                    else
                        Form.MainGrid.AppendRowData(detail);
                }
                else if (detail.GetValue<int>("usedtype") == 3)
                {
                    otherRow++;
                    if (otherRow < Form.OtherGrid.RowCount - 1)
                        Form.OtherGrid.ModifyRowData(otherRow, detail, true);
                    else
                        Form.OtherGrid.AppendRowData(detail);
                }
            }
            if (param.ContainsKey("serialno"))
                FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>("serialno");
        }

        /// <summary>
        /// Packs the form for copying. It builds a header hash and a details list, with main rows
        /// as usedtype 1 and settlement rows as usedtype 3, plus a copy of the serial numbers.
        /// </summary>
        protected override IHashObject PackageCopyData(int vchtype)
        {
            IHashObject copyData = base.PackageCopyData(vchtype);
            IHashObject ndx = new HashObject();
            ndx["date"] = billDateEdit.Text;
            ndx["summary"] = Form.edtSummary.Text;
            ndx["btypeid"] = Form.edtBType.Value;
            ndx["bfullname"] = Form.edtBType.Text;
            ndx["etypeid"] = Form.edtEType.Value;
            ndx["efullname"] = Form.edtEType.Text;
            ndx["dtypeid"] = Form.edtDType.Value;
            ndx["dfullname"] = Form.edtDType.Text;
            ndx["userdefined01"] = Form.edtUserDefined01.Text;
            ndx["userdefined02"] = Form.edtUserDefined02.Text;
            ndx["userdefined03"] = Form.edtUserDefined03.Text;
            ndx["userdefined04"] = Form.edtUserDefined04.Text;
            ndx["userdefined05"] = Form.edtUserDefined05.Text;
            ndx["userdefined06"] = Form.edtUserDefined06.Text;
            ndx["userdefined07"] = Form.edtUserDefined07.Text;
            ndx["userdefined08"] = Form.edtUserDefined08.Text;
            ndx["userdefined09"] = Form.edtUserDefined09.Text;
            ndx["userdefined10"] = Form.edtUserDefined10.Text;
            ndx["userdefined11"] = Form.edtUserDefined11.Text;
            ndx["userdefined12"] = Form.edtUserDefined12.Text;
            ndx["userdefined13"] = Form.edtUserDefined13.Text;
            ndx["userdefined14"] = Form.edtUserDefined14.Text;
            ndx["userdefined15"] = Form.edtUserDefined15.Text;
            ndx["userdefined16"] = Form.edtUserDefined16.Text;
            ndx["mtypeid"] = Form.edtMType.Value;
            ndx["mfullname"] = Form.edtMType.Text;
            ndx["total"] = SumTaxTotal;
            ndx["billtotal"] = ndx["total"];
            ndx["vchtype"] = FBills.vchtype;
            ndx["isprearap"] = Form.chkSetDir.IsChecked;
            copyData["ndx"] = ndx;
            List<IHashObject> details = new List<IHashObject>();
            IList mainData = Form.MainGrid.SaveData();
            IHashObject rowData, detail;
            foreach (object item in mainData)
            {
                rowData = (IHashObject)item;
                // Main rows are cloned, and their source links and dlyorder are cleared, so the
                // copy does not point back to the original source bills.
                detail = rowData.Clone();
                detail.Remove("");
                detail["sourcevchcode"] = 0;
                detail["sourcevchtype"] = 0;
                detail["sourcedlyorder"] = 0;
                detail["dlyorder"] = 0;
                detail["usedtype"] = 1;
                details.Add(detail);
            }
            IList otherData = Form.OtherGrid.SaveData();
            foreach (object item in otherData)
            {
                rowData = (IHashObject)item;
                detail = rowData.Clone();
                detail["dlyorder"] = 0;
                detail["usedtype"] = 3;
                // For a saved bill, the row total is moved from outstanding to settled. Example:
                // settled 300, balance 500 and total 200 become 500 and 300, and the current
                // balance also drops by 200.
                if (BillState == TBillState.bsSaved)
                {
                    detail["billbalanceedtotal"] = detail.GetValue<double>("billbalanceedtotal") + detail.GetValue<double>("total");
                    detail["billbalancetotal"] = detail.GetValue<double>("billbalancetotal") - detail.GetValue<double>("total");
                    detail["billcurbalancetotal"] = detail.GetValue<double>("billcurbalancetotal") - detail.GetValue<double>("total");
                }
                details.Add(detail);
            }
            copyData["details"] = details;
            copyData["serialno"] = GetSerialNoClone();
            return copyData;
        }

        /// <summary>
        /// Shows the settlement grid's number column in blue with a hand cursor. This matches the
        /// cell click below, which opens that source bill.
        /// </summary>
        protected override void SetGridBillNumberColumnTextAndCursor()
        {
            base.SetGridBillNumberColumnTextAndCursor();
            if (billOtherGrid != null)
            {
                Column column = billOtherGrid.FindColumn("number", false);
                if (column != null)
                    billOtherGrid.SetColumnTextColorAndCursor(column, "Blue", System.Windows.Input.Cursors.Hand);
            }
        }

        /// <summary>
        /// Clicking a non-empty number cell opens the source bill through
        /// BillInterFace.AllLoadBill, using the row's source vchtype and vchcode. The field name is
        /// compared without regard to case.
        /// </summary>
        protected override void billOtherGrid_CellClick(object sender, DataGridCellClickEventArgs e)
        {
            base.billOtherGrid_CellClick(sender, e);
            IHashObject rowData = e.RowData as HashObject;
            if (rowData == null)
                return;
            if (string.Equals(e.Column.DataField, "number", StringComparison.CurrentCultureIgnoreCase))
            {
                if (string.IsNullOrEmpty(rowData.GetValue<string>("number")))
                    return;
                FunParams funParams = new FunParams();
                funParams.vchtype = rowData.GetValue<int>("sourcevchtype");
                funParams.vchcode = rowData.GetValue<int>("sourcevchcode");
                BillInterFace billInterFace = new BillInterFace();
                billInterFace.AllLoadBill(funParams);
            }
        }

        /// <summary>
        /// Always returns true, so the base logic treats the settlement rows as editable.
        /// </summary>
        protected override bool GetCanModifyOtherBill()
        {
            return true;
        }

        /// <summary>
        /// After Modify, a bill that is not new and was entered by another operator becomes
        /// read-only unless limit 2215 is granted. FCanModifyOther is cleared, then the buttons are
        /// recomputed and the grid state is re-applied.
        /// </summary>
        protected override void ModifyClickAfter()
        {
            base.ModifyClickAfter();
            if (BillState != TBillState.bsNew && FBills.inputno != GlobalStaticParams.CurrOperatorName && !Service.GetLimit(2215))
            {
                FCanModifyOther = false;
                SetButtonEnable();
                billMainGrid.ApplyGridState();
            }
        }

        /// <summary>
        /// Every grid loses its self-calculation groups. Only the settlement grid gets them back:
        /// one group linking outstanding balance, settled amount and current balance.
        /// </summary>
        protected override void SetGridCalcGroup(CMXWGrid grid)
        {
            grid.GridSelfCalcColumnGroup.Clear();
            if (grid == Form.OtherGrid)
            {
                List<string> fields = new List<string>();
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.cnfBillBalanceTotal].szDataBaseName, ref fields);
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.cnfSettleTotal].szDataBaseName, ref fields);
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.cnfBillCurBalanceTotal].szDataBaseName, ref fields);
                grid.GridSelfCalcColumnGroup.Add(fields);
            }
        }
    }
}
