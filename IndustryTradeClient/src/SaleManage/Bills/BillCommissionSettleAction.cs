/*
 * Runs one bill form: it loads a saved bill from server data into header fields, goods rows and a
 * list of settlement-account records, and turns the form back into save data with rows converted
 * to the base unit and rounded. It can also build a bill from earlier source bills, where each
 * source row brings only its still-open quantity. Other tasks it handles are picking batches for a
 * row, changing a row's unit, enabling buttons and menus by bill state and user rights, and adding
 * receivable and account figures to the print header. The account list FMulSettledData is the
 * state most of this code shares: LoadBillData, the account dialog and the account fields all
 * write it, and LoadFirstSettledData shows it on the form. The old customer, settlement-unit and
 * total fields record values from load time or from when a selector opened, so later handlers can
 * tell what changed and printing can back out the bill's own effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Bills.BillByStockNumberSelecor;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Bills.BillsXml.SaleManage;
using CommonClient.Bills.Subject;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonClient.Selector;
using CommonServer.Bills.BillByStockNumberSelecor.Proxy;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using CommonServer.Bills.Proxy;
using CommonServer.Selector.Proxy;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.SaleManage.Bills.BillCheck;
using IndustryTradeClient.SaleManage.Bills.BillSelector;
using IndustryTradeServer.SaleManage.Bills.Proxy;


namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>委托结算单</summary>
    public class BillCommissionSettleAction : BillParentAction<BillCommissionSettleForm, BillCommissionSettleServiceProxy>, ColumnSelectorPageParams,BillFillFuncs
    {
        #region 构造函数
        public BillCommissionSettleAction(BillCommissionSettleForm form)
            : base(form)
        {
        }

        public BillCommissionSettleAction()
        {
        }
        #endregion

        #region 创建窗体
        protected override BillCommissionSettleForm CreateForm()
        {
            // The layout comes from the GAML resource at this relative path. Every Form member
            // used in this class, such as edtBType, MainGrid and lbArAp, must exist in that
            // layout, or the access fails at run time.
            return GamlReader.LoadForm<BillCommissionSettleForm>("SaleManage/Bills/BillCommissionSettle.gaml");
        }
        #endregion

        #region 单据初始化
        /// <summary>
        /// vchtype must be 26 before base.Initialize runs, because the base code reads it. The
        /// title then uses realvchtype, which is set from it.
        /// </summary>
        public override void Initialize()
        {
            FBills.vchtype = 26;
            base.Initialize();

            // realvchtype is read only after base.Initialize has run. The header label then copies
            // the window title, so both show the same bill name.
            Form.Title = GlobalStaticParams.GetBillName(FBills.realvchtype);
            Form.LbTitle.Text = Form.Title;
            // The Tag of these controls holds a label colour value; the title and the
            // gathering-date field are both marked blue.
            Form.LbTitle.Tag = TLabelWordColor.blue;
            Form.dtpGatheringDate.Tag = TLabelWordColor.blue;
            // The form starts in pre-modify state. SetButtonEnable reads this state, and in it the
            // load-from-other button stays enabled while print stays disabled.
            BillModifyState = TBillModifyState.BillPreModify;

            // The account total accepts values from −100,000,000 to 100,000,000. The rasure field
            // below is given the same range, so either amount may be negative.
            Form.edtAccountTotal.MaxValue = 100000000;
            Form.edtAccountTotal.MinValue = -100000000;
            (Form.edtAccount.SelectorPageParams)["Mode"] = TCMSubjectType.commissionSettle;
            // The gathering date starts blank. SetBillNdx, DoBTypeSelected and AfterBillDateChange
            // fill it later from the server for the chosen customer and bill date.
            Form.dtpGatheringDate.Text = "";
            Form.edtRasureTotal.MaxValue = 100000000;
            Form.edtRasureTotal.MinValue = -100000000;
            (Form.edtOType.SelectorPageParams)["vchtype"] = 11;
            (Form.edtOType.SelectorPageParams)["realvchtype"] = FBills.realvchtype;
            (Form.edtOType.SelectorPageParams)["SelectOption"] = new List<BaseSelectOption>()
                                                                     {
                                                                         BaseSelectOption.AllOption,
                                                                         BaseSelectOption.Certification,
                                                                         BaseSelectOption.InvalType
                                                                     };
            // The receivable label needs both limit 1948 and the bill-amount right.
            // InitPrintMasterData checks the same pair before it prints the receivable figure.
            Form.lbArAp.IsVisible = Service.GetLimit(1948) &&
                                    PowerDetail.Detail[FuncDetailPowers.allowviewbillsubj];

            // The interface menu is attached to the common interface button before visibility
            // rules and the open mode are applied.
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);

            // When system setting 70 is off, or the user may not see amounts, the rasure,
            // difference-account and real-total fields are hidden.
            if (!GlobalStaticParams.CheckSysCon(70) ||
                !PowerDetail.Detail[FuncDetailPowers.allowviewbillsubj])
            {
                Form.edtOType.IsVisible = false;
                Form.edtRealTotal.IsVisible = false;
                Form.edtRasureTotal.IsVisible = false;
            }

            // Open-type handling runs first, and AutoBuildSelf comes last. AutoBuildSelf then
            // reads FBills.openType as it stands after that handling and resets it to AddNew.
            ProcessBillOpenType();
            AutoBuildSelf();
        }

        /// <summary>
        /// On auto-build, the mode is switched to AddNew at once so this runs only once. Loading is
        /// deferred through the dispatcher until initialization has finished. The header is taken
        /// from the first entry of ndxData.
        /// </summary>
        private void AutoBuildSelf()
        {
            if (FBills.openType == TBillOpenType.AutoBuild)
            {
                FBills.openType = TBillOpenType.AddNew;
                Form.Dispatcher.BeginInvoke(() =>
                {
                    // PageParams must hold an ndxData list with at least one element. Indexing an
                    // empty list throws before the null check below is reached.
                    var obj = (Carpa.Collections.HashObject)((IList)PageParams["ndxData"])[0];
                    if (obj != null)
                    {
                        SetBillNdx(obj);
                        // The summary is written here too, with an empty-string default, so a
                        // missing summary key leaves the field blank instead of unset.
                        Form.edtSummary.Text = obj.GetValue<string>("summary","");
                    }

                    // isBuild is true here because the header was already filled from ndxData.
                    LoadBillDataFromOther(PageParams, true);
                });
            }
        }

        #endregion

        #region 清空单据
        protected override void ClearBillData()
        {
            // The base clears its own data first. This override then resets the state kept by this
            // class: the gathering date, the settlement-account list with its fields, and the
            // receivable label.
            base.ClearBillData();
            Form.dtpGatheringDate.Text = "";
            FMulSettledData.Clear();
            // Clearing the account list and then reloading shows empty account fields with a total
            // of 0.
            LoadFirstSettledData();
            // The receivable label is blanked because it belonged to the settlement unit of the
            // bill that was cleared.
            Form.lbArAp.Text = "";
        }
        #endregion

        #region 单据公共相关
        protected override void SetBillClass()
        {
            base.SetBillClass();
            // The XML builder and checker are made for the current vchtype and bound to FBills and
            // Form. FormatBillXml later casts FBillXml back to BillCommissionSettleXml, so the
            // type created here must stay that class.
            FBillXml = new BillCommissionSettleXml(FBills.vchtype);
            FBillChecker = new BillCommissionSettleChecker(FBills, Form);
        }
        
        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            // The form's bill number, date, audit image, mark image, auditor label, print-count
            // label and pop-tip checkbox are handed to base-class fields before the base logic
            // uses them.
            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            ckShowPopTip = Form.ckbShowPopTip;
        }
        
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // && binds tighter than ||. Save is therefore enabled whenever a bill is being added.
            // While modifying, it is enabled only in audit, drafted or checked state.
            Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.BillInAdd || BillModifyState == TBillModifyState.BillInModify
                && (BillState == TBillState.Audit || BillState == TBillState.Drafted || BillState == TBillState.Checked);
            // The save menu item follows the save button. Both are recalculated again further
            // down, after the add-right check.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Cancel is enabled only while a bill is being added or modified. Later rules use
            // !btnCancel.IsEnabled to mean the form is in neither of those states.
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.BillInModify ||
                                       BillModifyState == TBillModifyState.BillInAdd;
            // Building another bill needs a checked bill that is being viewed in browse mode.
            Form.btnBuildBill.IsEnabled = BillState == TBillState.Checked && 
                                    (BillModifyState == TBillModifyState.BillBrowse) && BillState == TBillState.Checked;
            // Two rule sets follow. One applies when this bill type uses auditing and one when it
            // does not, and they differ in which states allow draft saving and modifying.
            if (BillUseAuditing)
            {
                // Draft saving is blocked only when save is disabled and the state is none of
                // audit, checked or charge-off. A drafted bill always allows it. For example, a
                // Drafted bill in browse mode with save disabled gets true from the final clause.
                Form.meSaveToDraft.IsEnabled = !(!Form.meSaveBill.IsEnabled && BillState != TBillState.Audit &&
                                                 BillState != TBillState.Checked && BillState != TBillState.ChargeOff) ||
                                             BillState == TBillState.Drafted;
                // Modify starts from rights. A drafted bill needs the draft-delete right, and an
                // audit bill needs the editing right.
                Form.btnModify.IsEnabled = BillState == TBillState.Drafted && PowerDetail.Detail[FuncDetailPowers.allowdraftdelete] ||
                                           (BillState == TBillState.Audit && PowerDetail.Detail[FuncDetailPowers.allowediting]);
                // The result is then narrowed. It is false while cancel is enabled, which means
                // adding or modifying, and false when the bill is in an end state.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                // Finally, modify is kept only in browse mode and only for drafted or audit bills.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.Drafted || BillState == TBillState.Audit)
                                           && BillModifyState == TBillModifyState.BillBrowse;

                // Checked bills also lose modify once their period has ended.
                if (BillState == TBillState.Checked)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                // Without auditing, draft saving is blocked when save is disabled or the bill is
                // charged off, unless the state is audit. A checked bill always allows it,
                // whatever else is true.
                Form.meSaveToDraft.IsEnabled =
                    !((!Form.meSaveBill.IsEnabled || BillState == TBillState.ChargeOff) && BillState != TBillState.Audit)
                    || BillState == TBillState.Checked;
                // Without auditing, checked bills are treated like drafts here: they need the
                // draft-delete right. Audit bills still need the editing right.
                Form.btnModify.IsEnabled = (BillState == TBillState.Drafted || BillState == TBillState.Checked) &&
                                           PowerDetail.Detail[FuncDetailPowers.allowdraftdelete] ||
                                           (BillState == TBillState.Audit && PowerDetail.Detail[FuncDetailPowers.allowediting]);
                // The result then needs cancel to be disabled, at least one of the two rights, and
                // a bill that is not in an end state.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled &&
                                           (PowerDetail.Detail[FuncDetailPowers.allowdraftdelete] || PowerDetail.Detail[FuncDetailPowers.allowediting]) && !FBills.isEndState;
                // Last, only checked or audit bills viewed in browse mode keep modify enabled.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled &&
                                           (BillState == TBillState.Checked || BillState == TBillState.Audit)
                                           && BillModifyState == TBillModifyState.BillBrowse;

                // As in the auditing branch, an ended period blocks modifying a checked bill.
                if (BillState == TBillState.Checked)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }

            // The add right is applied last. Without it neither the save button nor the save menu
            // is enabled, whatever the state rules above decided.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.allowadd];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Delete needs the form not to be adding or modifying, one of the five listed states
            // and the delete right. States outside the list, such as New and Add, never allow it.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled &&
                                         (BillState == TBillState.Drafted || BillState == TBillState.ChargeOff
                                          || BillState == TBillState.Audit || BillState == TBillState.Checked ||
                                          BillState == TBillState.NotChecked) && PowerDetail.Detail[FuncDetailPowers.allowdelete];
            // The load button is enabled while adding, modifying or in pre-modify state.
            Form.btnLoadFromOther.IsEnabled = !(BillModifyState != TBillModifyState.BillInModify &&
                                              BillModifyState != TBillModifyState.BillInAdd) ||
                                              BillModifyState == TBillModifyState.BillPreModify;
            // Without the print right, print is hidden altogether. With it, print is disabled in
            // pre-modify and none states, so an empty form cannot be printed.
            Form.btnPrint.IsVisible = PowerDetail.Detail[FuncDetailPowers.allowprintdocuments];
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.allowprintdocuments] &&
                                      (BillModifyState != TBillModifyState.BillPreModify && BillModifyState != TBillModifyState.BillNone) &&
                                       PowerDetail.Detail[FuncDetailPowers.allowprintdocuments];
            // Viewing the voucher needs its own right, browse mode, and a bill that is checked,
            // posted, struck, struck against, or invalid.
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.allowviewvoucher] &&
                                           BillModifyState == TBillModifyState.BillBrowse &&
                                           (BillState == TBillState.Checked || BillState == TBillState.Posted ||
                                            BillState == TBillState.StrikeaBalance || BillState == TBillState.BeStrikeaBalance ||
                                            BillState == TBillState.Invalid);
            // The account menu and both account fields follow the bill-amount right. Without that
            // right the menu is disabled and both fields are hidden.
            Form.meAccount.IsEnabled = PowerDetail.Detail[FuncDetailPowers.allowviewbillsubj];
            Form.edtAccount.IsVisible = Form.meAccount.IsEnabled;
            Form.edtAccountTotal.IsVisible = Form.meAccount.IsEnabled;
            // With auditing, the audit button is always shown and enabled here, and state only
            // decides its main part and the three menu entries. The last-year and rejected checks
            // below can still disable the whole button.
            if (BillUseAuditing)
            {
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                // Auditing is offered from browse mode for drafted or charge-off bills that are
                // not in an end state. The audit menu item mirrors this.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.BillBrowse &&
                                                 (BillState == TBillState.Drafted ||
                                                  BillState == TBillState.ChargeOff)
                                                 && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Unauditing is offered for checked or charge-off bills in browse mode that are
                // not in an end state.
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.BillBrowse &&
                                               (BillState == TBillState.Checked ||
                                                BillState == TBillState.ChargeOff)
                                               && !FBills.isEndState;
                // Re-auditing covers drafted, checked and charge-off bills under the same browse
                // and end-state conditions.
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.BillBrowse &&
                                               (BillState == TBillState.Drafted || BillState == TBillState.Checked ||
                                                BillState == TBillState.ChargeOff) && !FBills.isEndState;
            }
            else
                Form.btnAuditing.IsVisible = false;

            //单位只读
            if (BillState == TBillState.Checked)
                Form.edtBType.IsReadOnly = true;
            else
                Form.edtBType.IsReadOnly = BillModifyState == TBillModifyState.BillBrowse;

            // Bills from last year can never be modified. Bills from last year and rejected bills
            // cannot be audited, unaudited or re-audited.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            // The audit button and the unaudit and re-audit menu items are each disabled for bills
            // from last year and for rejected bills.
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;

            // Outside browse mode, only whether the account fields are enabled is refreshed. Their
            // values are kept.
            if (BillModifyState != TBillModifyState.BillBrowse)
                LoadFirstSettledData(false);
        }

        /// <summary>
        /// Binds header title properties to form controls, so code that works through
        /// FBills.BillTitles reaches the matching field on this form.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            // The user-defined block is handed to the base field after base initialisation.
            userDefinedBlock = Form.blkUserDefined;

            // Each standard header property, from bill date through real total, is bound to its
            // control. The header customer (colBTypeId) and the settlement unit (colBTypeId1) are
            // two separate controls.
            FBills.BillTitles[TBillTitleProperty.colBillDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.colBillNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.colBTypeId].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.colBTypeId1].Controls = Form.edtSettleBType;
            FBills.BillTitles[TBillTitleProperty.colDTypeId].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.colETypeId].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.colSummary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.colAccountId].Controls = Form.edtAccount;
            FBills.BillTitles[TBillTitleProperty.colAccountTotal].Controls = Form.edtAccountTotal;
            FBills.BillTitles[TBillTitleProperty.colGatheringDate].Controls = Form.dtpGatheringDate;
            FBills.BillTitles[TBillTitleProperty.colRasureTotal].Controls = Form.edtRasureTotal;
            FBills.BillTitles[TBillTitleProperty.colOTypeId].Controls = Form.edtOType;
            FBills.BillTitles[TBillTitleProperty.colRealTotal].Controls = Form.edtRealTotal;
            // The sixteen user-defined header fields are bound the same way. SetBillTitle later
            // gives each one its label from the same BillTitles entry.
            FBills.BillTitles[TBillTitleProperty.colUserDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.colUserDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.colUserDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.colUserDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.colUserDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.colUserDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.colUserDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.colUserDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.colUserDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.colUserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.colUserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.colUserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.colUserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.colUserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.colUserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.colUserDefined16].Controls = Form.edtUserDefined16;
        }
        
        /// <summary>
        /// The image buttons go into the user-defined panel when there is one. Otherwise they go
        /// into the row that matches which amount fields are visible.
        /// </summary>
        protected override void SetImageButton()
        {
            base.SetImageButton();
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else if (PowerDetail.Detail[FuncDetailPowers.allowviewbillsubj])
            {
                // When amounts may be seen, setting 70 chooses the third button row and otherwise
                // the second. Users without the amount right get the first row.
                if (GlobalStaticParams.CheckSysCon(70))
                    Form.hbImgBtn3.Items.Add(topImageBtnPanel);
                else
                    Form.hbImgBtn2.Items.Add(topImageBtnPanel);
            }
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            // Each user-defined field takes the display name of the BillTitles entry bound to it
            // in IniSetControl. All sixteen are set after base.SetBillTitle has run.
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.colUserDefined16].displayName;
        }
         
        /// <summary>
        /// Builds the grid's right-click menu without calling base. Every item carries a
        /// TBillPopupItem tag, which DoMainGridPopopMenuLoaded uses to enable or hide it each time
        /// the menu opens.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // The goods item ("存货") starts the first group and has the Pulldownmenu tag, which the
            // loaded handler leaves unchanged.
            var ptypeItem = new MenuItem ();
            ptypeItem.Text = "存货";
            ptypeItem.Tag = TBillPopupItem.Pulldownmenu;
            ptypeItem.BeginGroup = true;
            ptypeItem.Click += DoPtypeMenuClick;
            e.PopupMenu.Items.Add(ptypeItem);

            // The goods-picture item ("存货图片") shares that tag and group.
            var ptypePictureItem = new MenuItem();
            ptypePictureItem.Text = "存货图片";
            ptypePictureItem.Tag = TBillPopupItem.Pulldownmenu;
            ptypePictureItem.Click += DoPtypePictureMenuClick;
            e.PopupMenu.Items.Add(ptypePictureItem);

            // Insert-above, insert-below and delete-row start the second group. The loaded handler
            // disables all three in browse mode.
            var addRowUpItem = new MenuItem();
            addRowUpItem.Text = "前插一行";
            addRowUpItem.Tag = TBillPopupItem.AddupRow;
            addRowUpItem.BeginGroup = true;
            addRowUpItem.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(addRowUpItem);
            var addRowDownItem = new MenuItem();
            addRowDownItem.Text = "后插一行";
            addRowDownItem.Tag = TBillPopupItem.AddDowmRow;
            addRowDownItem.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(addRowDownItem);
            var deleteRowItem = new MenuItem();
            deleteRowItem.Text = "删除一行";
            deleteRowItem.Tag = TBillPopupItem.DeleteRow;
            deleteRowItem.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(deleteRowItem);

            // Whole-column fill, blank fill and whole-column clear make the third group. The
            // loaded handler shows or hides them for the focused column.
            var fillAllItem = new MenuItem();
            fillAllItem.Text = "整列填充";
            fillAllItem.BeginGroup = true;
            fillAllItem.Tag = TBillPopupItem.allfill;
            fillAllItem.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(fillAllItem);
            var fillEmptyItem = new MenuItem();
            fillEmptyItem.Text = "空白填充";
            fillEmptyItem.Tag = TBillPopupItem.blackfill;
            fillEmptyItem.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(fillEmptyItem);
            var clearAllItem = new MenuItem();
            clearAllItem.Text = "整列清空";
            clearAllItem.Tag = TBillPopupItem.emptyattackedfolder ;
            clearAllItem.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(clearAllItem);
        }

        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // Base adjustments run first. Then each item is adjusted by its tag, and items without
            // a TBillPopupItem tag keep whatever base set.
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (item.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)item.Tag)
                    {
                        // Goods, warehouse-limit, stock-limit and zero-inventory tags are left
                        // exactly as they are.
                        case TBillPopupItem.Pulldownmenu: break;
                        case TBillPopupItem.WarehouseLimit: break;
                        case TBillPopupItem.Stocklimitvoucher: break;
                        case TBillPopupItem.Zeroinventory: break;
                        case TBillPopupItem.AddupRow:
                        case TBillPopupItem.AddDowmRow:
                        case TBillPopupItem.DeleteRow:
                            // Row insert and delete work in every mode except browse.
                            item.IsEnabled = BillModifyState != TBillModifyState.BillBrowse;
                            break;
                        case TBillPopupItem.allfill:
                        case TBillPopupItem.blackfill:
                        case TBillPopupItem.emptyattackedfolder:
                            // Fill items are first made visible and enabled, so an item hidden at
                            // an earlier opening becomes usable again when the current column
                            // allows it.
                            item.IsVisible = true;
                            item.IsEnabled = true;
                            // Fill and clear items are hidden on read-only, basic or no-fill
                            // columns, and in browse mode.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.BillBrowse
                                || Form.MainGrid.FocusedColumn.IsBasicColumn() || Form.MainGrid.FocusedColumn.AllHideFillColumn())
                            {
                                item.IsVisible = false;
                                item.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }
        #endregion

        #region 装载单据
        /// <summary>
        /// Loads a saved bill. Header fields come from ndxData, rows from details, and settlement
        /// accounts from detailsfoot. When system setting 70 is on, rasure = total − billtotal and
        /// the real total = the grid tax total − rasure. Otherwise rasure is 0.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            // Base loading runs first. Then the header is filled field by field from the first
            // ndxData entry.
            base.LoadBillData(billData);

            // billData must carry an ndxData list with at least one entry. Index 0 throws when the
            // list is empty.
            var ndxData = (HashObject)billData.GetValue<IList>("ndxData")[0];

            Form.edtBillDate.Text = ndxData.GetValue<string>("date");
            Form.edtBillNumber.Text = ndxData.GetValue<string>("number");
            // An id is kept only when its display name is present. Otherwise the value is cleared,
            // so an id left on its own with no name is not shown.
            Form.edtBType.Value = String.IsNullOrEmpty(ndxData.GetValue<string>("bfullname")) ? "" : ndxData.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxData.GetValue<string>("bfullname");
            Form.edtSettleBType.Value = String.IsNullOrEmpty(ndxData.GetValue<string>("settlebfullname")) ? "" : ndxData.GetValue<string>("settlebtypeid");
            Form.edtSettleBType.Text = ndxData.GetValue<string>("settlebfullname");
            Form.edtEType.Value = String.IsNullOrEmpty(ndxData.GetValue<string>("efullname")) ? "" : ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            Form.edtDType.Value = String.IsNullOrEmpty(ndxData.GetValue<string>("dfullname")) ? "" : ndxData.GetValue<string>("projectid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            // User-defined header fields are filled from the same ndxData entry.
            LoadUserDefineData(ndxData);
            Form.edtOType.Value = String.IsNullOrEmpty(ndxData.GetValue<string>("ofullname")) ? "" : ndxData.GetValue<string>("otypeid");
            Form.edtOType.Text = ndxData.GetValue<string>("ofullname");
            // The difference account type defaults to "0" when no account name is present.
            // DisposeBillData treats 0 as "no rasure account".
            Form.edtOType.Tag = String.IsNullOrEmpty(ndxData.GetValue<string>("ofullname")) ? "0" : ndxData.GetValue<string>("difatype");
            // The gathering date is taken as stored, with no server lookup.
            Form.dtpGatheringDate.Text = ndxData.GetValue<string>("gatheringdate");

            // inputno is kept so that DisposeBillData can send it back when a bill in a state
            // other than New, Add or Audit is saved.
            FBills.inputno = ndxData.GetValue<string>("inputno");

            // The receivable label is read for the settlement unit, not the header customer.
            Form.lbArAp.Text = Convert.ToString(GetBtypeCurrentARAP(ndxData.GetValue<string>("settlebtypeid")));

            // The source type and code go back into the save data through DisposeBillData.
            BillSourceInfo.bsiVchtype = ndxData.GetValue<int>("sourcevchtype");
            BillSourceInfo.bsiVchCode = ndxData.GetValue<int>("sourcevchcode");

            // The loaded date, number, inputter and timestamp are kept. FormatBillXml sends
            // obTimeStamp for every bill that is not in audit state.
            BillOldBillInfo.obDate = ndxData.GetValue<string>("date");
            BillOldBillInfo.obNumber = ndxData.GetValue<string>("number");
            BillOldBillInfo.obInputName = ndxData.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = ndxData.GetValue<int>("timestamp");
            // oldBTypeId is compared with the new customer in DoBTypeSelected to decide whether
            // the gathering date must be looked up again.
            oldBTypeId = ndxData.GetValue<string>("btypeid");
            // The audit level is taken from the header as loaded.
            AuditLeveal = ndxData.GetValue<int>("auditleveal");

            if (GlobalStaticParams.CheckSysCon(70))
            {
                // Worked example: total 1000 and billtotal 980 give a rasure of 20. With a grid
                // tax total of 1000 the real total is then 980.
                Form.edtRasureTotal.Text = (ndxData.GetValue<double>("total") -
                                            ndxData.GetValue<double>("billtotal")).ToString();

                Form.edtRealTotal.Text = (SumTaxTotal - AppUtils.ToDouble(Form.edtRasureTotal.Text)).ToString();
            }
            else
            {
                Form.edtRasureTotal.Text = "0";
                Form.edtRealTotal.Text = SumTaxTotal.ToString();
            }

            // The draft flag from the header is applied before the BillState checks that follow.
            ReSetBillState(ndxData.GetValue<int>("draft"));

            // The same details list is given to the XML builder and shown in the grid.
            var loadDetailsData = billData.GetValue<IList>("details");
            FBillXml.SetBackDetailData(new[] { loadDetailsData });
            Form.MainGrid.Refresh(loadDetailsData);

            // The account list and its old total are rebuilt from detailsfoot. When that list is
            // missing or empty, the account list stays empty and oldAccountTotal stays 0.
            oldAccountTotal = 0;
            FMulSettledData.Clear();
            var loadDetailsFoot = billData.GetValue<IList>("detailsfoot");
            if (loadDetailsFoot != null && loadDetailsFoot.Count > 0)
            {
                for (int i = 0; i < loadDetailsFoot.Count; i++)
                {
                    // Each footer entry becomes one TSettledRecord holding the account id, code,
                    // full name, pinyin name, comment and amount.
                    var item = loadDetailsFoot[i] as HashObject;
                    var tempSettled = new TSettledRecord();
                    tempSettled.ATypeId = item.GetValue<string>("atypeid");
                    tempSettled.AUserCode = item.GetValue<string>("ausercode");
                    tempSettled.AFullName = item.GetValue<string>("afullname");
                    tempSettled.ANamePy = item.GetValue<string>("anamepy");
                    tempSettled.AComment = item.GetValue<string>("acomment");
                    tempSettled.Total = item.GetValue<double>("total");
                    FMulSettledData.Add(tempSettled);

                    // Accounts matching the row's ar_id or pre_ar_id are left out of
                    // oldAccountTotal. The sum therefore holds only real receipts, which are used
                    // when printing the receivable from before this bill.
                    if (tempSettled.ATypeId != item.GetValue<string>("ar_id") && tempSettled.ATypeId != item.GetValue<string>("pre_ar_id"))
                        oldAccountTotal += HookObject.HookBillGetSettleRecordTotal(FBills.vchtype, 
                            tempSettled, item);
                }
            }

            // A draft has not posted yet, so its old receipt and real totals count as 0 and no old
            // settlement unit is remembered.
            if (BillState == TBillState.Drafted)
            {
                oldAccountTotal = 0;
                oldRealTotal = 0;
                oldSettleBtypeId2 = "";
            }
            else
            {
                // For bills that are not drafts, the loaded settlement unit is remembered.
                // InitPrintMasterData compares it with the current unit before it adjusts the
                // printed receivable.
                oldSettleBtypeId2 = Form.edtSettleBType.Value.ToString();
            }

            // The account fields are filled from the rebuilt list. One record is shown directly,
            // and several show "多账户收款" with their summed amount.
            LoadFirstSettledData(true);

            // For bills that are not audited, the rasure amount is read again from detailsfoot2.
            // This replaces the value derived from the header above.
            if (BillState != TBillState.Audit)
            {
                var loadDetailsFoot2 = billData.GetValue<IList>("detailsfoot2");
                if (loadDetailsFoot2 != null && loadDetailsFoot2.Count > 0&&GlobalStaticParams.CheckSysCon(70))
                {
                    // Worked example: a detailsfoot2 total of "15" with a grid tax total of 1000
                    // gives a real total of 985.
                    Form.edtRasureTotal.Text = (loadDetailsFoot2[0] as HashObject).GetValue<string>("total");
                    Form.edtRealTotal.Text = (SumTaxTotal - AppUtils.ToDouble(Form.edtRasureTotal.Text)).ToString();
                }
                else
                {
                    Form.edtRasureTotal.Text = "0";
                    Form.edtRealTotal.Text = SumTaxTotal.ToString();
                }
            }

            // The hook may supply the old real total. If it does not, the value is the grid tax
            // total minus rasure.
            if (!HookObject.HookBillGetBillTotal(FBills, Form.edtRasureTotal.Value.ToTotal(), ref oldRealTotal))
                oldRealTotal = Form.MainGrid.FindColumn("tax_total").SummaryValue.ToTotal() -
                                Form.edtRasureTotal.Value.ToTotal();

            // Unit display is re-applied to the loaded goods rows before the after-load step.
            RefreshGridData();
            // The same draft flag is passed on to AfterLoadBill.
            AfterLoadBill(ndxData.GetValue<int>("draft"));
        }

        /// <summary>
        /// Re-applies unit display to every row that has goods. Empty rows and rows with no goods
        /// id are skipped.
        /// </summary>
        private void RefreshGridData()
        {
            // Each row is read, adjusted and written back at the same index, so the loop walks the
            // grid once in order.
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                var recData = Form.MainGrid.GetRowData(i);
                if (recData == null ||
                    string.IsNullOrEmpty(recData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName)))
                    continue;
                // The unit columns are reset on the row data, then the row is written back with
                // ModifyRowData.
                ResetUnit(Form.MainGrid,recData);
                Form.MainGrid.ModifyRowData(i, recData, true);
            }
        }

        #endregion

        #region 格式化单据Xml
        /// <summary>
        /// Audited bills are saved with timestamp 0. All other states send the loaded timestamp.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            // The builder is given the bill state before it formats.
            FBillXml.BillState = BillState;
            ((BillCommissionSettleXml)FBillXml).MulSettleData = HookObject.HookBillSettleData(FBills, FMulSettledData, ABillData.draft);
            if (BillState != TBillState.Audit)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;
            // Serial information is loaded for this bill data and passed with the process type
            // into full formatting.
            FBillXml.FormatAllXml(FBillProcessType, ABillData,LoadBillSerialInfo(ABillData));
        }
        #endregion

        #region 单据明细

        /// <summary>
        /// Prepares the bill for saving. Row quantities and prices are converted to the base unit,
        /// rounded to the configured decimals, and the header totals are derived. billtotal = total
        /// − rasure total. For example, 1000 − 5.5 gives 994.5. When no valid difference type is
        /// set (difatype ≤ 0), billtotal falls back to total, so the rasure amount is dropped.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            // Base prepares the header. This override then fills the period, totals, rasure
            // account and source, and rewrites every detail row.
            BillData res = base.DisposeBillData(billData);

            // The period is the month number of the bill date, from 1 to 12.
            res.period = res.billdate.Month;
			// inputno is sent back only for bills already in a state other than New, Add or Audit.
			// In those three states the value stays as base produced it.
			if (BillState != TBillState.New && BillState != TBillState.Add && BillState != TBillState.Audit)
                res.inputno = FBills.inputno;

            // total is the grid tax total. billtotal subtracts the rasure text, converted with
            // ToTotal.
            res.total = SumTaxTotal;
            res.billtotal = SumTaxTotal - Form.edtRasureTotal.Text.ToTotal();
            // attach is set to 1 on every save.
            res.attach = 1;

            // The rasure account is written only when the rasure amount is not zero (at least 1e-7
            // in size) and an account is chosen.
            if (Math.Abs(AppUtils.ToDouble(Form.edtRasureTotal.Text)) >= 0.0000001 &&
                !String.IsNullOrEmpty(Form.edtOType.Value.ToString()))
            {
                // difatype comes from the difference-account Tag. LoadBillData sets that Tag to
                // "0" when no account name was loaded, and the check below then resets billtotal
                // to total.
                res.difatype = AppUtils.ToInt32(Form.edtOType.Tag);
                res.atypeid = Form.edtOType.Value.ToString();
            }
            if(res.difatype <= 0)
                res.billtotal =res.total;

            // Source code and type recorded at load or build time go back with the bill.
            res.sourcevchcode = BillSourceInfo.bsiVchCode;
            res.sourcevchtype = BillSourceInfo.bsiVchtype;

            var dlyOrder = 0;
            foreach (var detail in billData.Details)
            {
                // custom5 numbers the rows 1, 2, 3 … in grid order each time the bill is saved.
                dlyOrder += 1;
                detail.custom5 = dlyOrder.ToString();
                // The grid prices are saved as entered, before the unit conversion below changes
                // the price fields.
                detail.gridprice = detail.price;
                detail.griddiscountprice = detail.discountprice;
                detail.gridtaxprice = detail.taxprice;
                // Every row takes the header customer and warehouse from the prepared header.
                detail.btypeid = res.btypeid;
                detail.ktypeid = res.ktypeid;
                // usedtype 1, pdetail 2 and groupId 0 are the same on every row of this bill.
                detail.usedtype = 1;

                detail.pdetail = 2;
                detail.groupId = 0;
                // A unit rate of 0 is treated as 1, so the unit-2 division below never divides by
                // zero.
                detail.unitrate1 = detail.unitrate1 == 0 ? 1 : detail.unitrate1;

                // Audited bills are saved with a dlyorder of 0 on every row.
                if(BillState==TBillState.Audit)
                    detail.dlyorder = 0;

                //折算为基本单位
                if (detail.unit == 2) //辅单位
                {
                    // Unit 2 converts to the base unit with unitrate1. For example, rate 12 and
                    // price 24 give 2 per base unit. The qty product is overwritten from baseqty
                    // below.
                    detail.qty = detail.qty.ToQty() * detail.unitrate1;
                    detail.price = detail.price / detail.unitrate1;
                    detail.discountprice = detail.discountprice / detail.unitrate1;
                    detail.taxprice = detail.taxprice / detail.unitrate1;
                    // costprice is replaced only when the converted value is above 0.00001, so a
                    // zero or negative result keeps the stored cost.
                    var costPrice = detail.costprice / detail.unitrate1;
                    if (costPrice > 0.00001)
                        detail.costprice = costPrice;
                }
                else if (detail.unit == 3)
                {
                    // Unit 3 applies the same conversion with unitrate2.
                    detail.qty = detail.qty.ToQty() * detail.unitrate2;
                    detail.price = detail.price / detail.unitrate2;
                    detail.discountprice = detail.discountprice / detail.unitrate2;
                    detail.taxprice = detail.taxprice / detail.unitrate2;
                    var costPrice = detail.costprice / detail.unitrate2;
                    if (costPrice > 0.00001)
                        detail.costprice = costPrice;
                }

                // qty is finally taken from baseqty, which overrides the converted value computed
                // above. The conversion above still matters for the price fields.
                detail.qty = detail.baseqty.ToQty();
                // Auxiliary quantities are rounded to the quantity precision and all totals to the
                // total precision. The three freedom fields use their own numeric rounding.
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
                detail.freedom14 = detail.freedom14.ToNumFreeDom();
                detail.freedom15 = detail.freedom15.ToNumFreeDom();
                detail.freedom16 = detail.freedom16.ToNumFreeDom();

                // Bill types listed in DynamicPriceBitVchtypes round prices with the tax-price
                // precision. All other types use the ordinary price precision.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    // Prices are rounded after the unit conversion, so the rounding applies to
                    // base-unit prices.
                    detail.price = detail.price.ToTaxPrice();
                    detail.discountprice = detail.discountprice.ToTaxPrice();
                    detail.taxprice = detail.taxprice.ToTaxPrice();
                }
                else
                {
                    detail.price = detail.price.ToPrice();
                    detail.discountprice = detail.discountprice.ToPrice();
                    detail.taxprice = detail.taxprice.ToPrice();
                }

            }

            // The prepared header carries the rewritten rows through billData.Details.
            return res;
        }

        #region 明细行的方法
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);

            // After the base init, a grid selector bound to the column's owning grid, FBills and
            // Form (named issalerefund) handles the chosen goods column.
            var issalerefund = new BillCommissionSettleGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills,
                                                                    Form);
            issalerefund.DoPtypColumnSelected(sender);
        }

        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            
            // The selected row decides the goods option list, with the same rule as
            // SelectorPageParams.
            var rowData = Form.MainGrid.SelectedRowData;
            var column = sender as SelectorColumn;
            // For a goods column, an empty row may also search stopped and service goods. Every
            // goods search also adds ReadTime and AntFalg.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                column.SelectorPageParams["SelectOption"] = rowData == null ||
                                                         String.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))
                                                             ? new List<BaseSelectOption>() 
                                                                   { BaseSelectOption.AllOption, BaseSelectOption.Stop, BaseSelectOption.Service }
                                                             : new List<BaseSelectOption>() { BaseSelectOption.AllOption };
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.ReadTime);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.AntFalg);
            }
            else
            {
                // Other columns start from AllOption only.
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.AllOption };
            }
            (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.Report);
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            // The bill date is sent under both billDate and billdate keys.
            column.SelectorPageParams["billDate"] =  (billDateEdit.Text);
            // The warehouse filter is always blank, and the customer comes from the header.
            column.SelectorPageParams["ktypeid"] = "";
            column.SelectorPageParams["btypeid"] = Form.edtBType.Value;
            // Typed text becomes the filter only when the edit's text changed, so reopening the
            // selector does not filter by old text.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            column.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            column.SelectorPageParams["billdate"] = (billDateEdit.Text);
        }

        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);

            // The event args are read through their base type to get the row data.
            DataGridRowEventArgsBase rowargs = e;
            IHashObject rowData = (IHashObject)rowargs.RowData;

            // Editing is cancelled whenever ColumnCanModify rejects this column on this row.
            if (!ColumnCanModify(e.Column, e.RowIndex, rowData))
                e.Cancel = true;
        }

        /// <summary>
        /// Only the goods and warehouse columns may be edited on a row with no goods. Batch, date
        /// and attribute columns are locked once the row has a dlyorder above 0. Batch and
        /// production date are also locked when usedtype is 0. Each attribute column is locked when
        /// its own enabling flag is 0.
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // Base rules are checked first, so this override can only add restrictions.
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;

            var szFieldName = column.DataField;
            if (szFieldName != "pusercode" && szFieldName != "pfullname" && szFieldName != "kusercode" &&
                szFieldName != "kfullname")
            { 
                // For example, on a blank row only pusercode, pfullname, kusercode and kfullname
                // can be edited.
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }

            //辅单位数量不能编辑
            if (szFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.fzqty].szDataBaseName))
            {
                // Auxiliary quantity columns defer to the shared BillFunction checks for each
                // auxiliary unit.
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data)) return false;
            }
            if (szFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.fzqty2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data)) return false;
            }

            // For example, a row loaded with dlyorder 3 has its batch, production date, expiry
            // date and four attribute columns locked.
            if ((szFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName) ||
                 szFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName) ||
                 szFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.validate].szDataBaseName) ||
                 szFieldName.Equals("ct1fullname") || szFieldName.Equals("ct2fullname") || szFieldName.Equals("c3typeid") ||
                 szFieldName.Equals("c4typeid")) && data != null &&
                // 已核销的折扣不允许编辑
                data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.dlyorder].szDataBaseName, 0) > 0)
            {
                return false;
            }
            // Batch and production date also need a non-zero usedtype. A missing usedtype counts
            // as 0.
            if ((szFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName) ||
                 szFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName)) &&
                 data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.usedtype].szDataBaseName, 0) == 0)
            {
                return false;
            }
            // The pairs are: ct1fullname needs useder01, ct2fullname needs useder02, c3typeid
            // needs setdisit16 and c4typeid needs setdisit17. A missing flag counts as 0.
            if (szFieldName.Equals("ct1fullname") && data != null &&
                data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.useder01].szDataBaseName, 0) == 0)
            {
                return false;
            }
            if (szFieldName.Equals("ct2fullname") && data != null &&
                data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.useder02].szDataBaseName, 0) == 0)
            { 
                return false;
            }
            if ((szFieldName.Equals("c3typeid")) && data != null &&
                data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.setdisit16].szDataBaseName, 0) == 0)
            {
                return false;
            }
            if ((szFieldName.Equals("c4typeid")) && data != null &&
                data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.setdisit17].szDataBaseName, 0) == 0)
            {
                return false;
            }

            // Any column that passes every check can be edited.
            return true;
        }

        /// <summary>
        /// A change that comes from the selector only clears the isSelector flag. Otherwise,
        /// clearing the goods text clears the whole row. Clearing a warehouse or attribute text
        /// also clears its id.
        /// </summary>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            if (isSelector)
            {
                isSelector = false;
                return;
            }

            var column = sender as SelectorColumn;
            var grid = column.OwningGrid as XWGrid;
            switch (column.DataField)
            {
                case "pusercode":
                case "pfullname":
                    // Goods: only when the row has a goods id and the edited text is now empty is
                    // the whole row replaced with null.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")) &&
                        string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        grid.ModifySelectedRowData(null);
                    break;
                case "kusercode":
                case "kfullname":
                    // Warehouse: nothing happens unless the row has a warehouse id and the edited
                    // text was emptied.
                    if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")) ||
                        !string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        break;
                    var kRowData = grid.SelectedRowData;
                    kRowData["ktypeid"] = "";
                    kRowData["kusercode"] = "";
                    kRowData["kfullname"] = "";
                    // A row with no goods is cleared completely instead of keeping empty warehouse
                    // fields.
                    if (string.IsNullOrEmpty(kRowData.GetValue<string>("ptypeid")))
                        grid.ModifySelectedRowData(null);
                    else
                        grid.ModifySelectedRowData(kRowData);
                    break;
                case "ct1fullname":
                    // The ct1fullname attribute pairs with ftypeid, and both are cleared together
                    // when the text is emptied.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")) &&
                        string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                    {
                        var fRowData = grid.SelectedRowData;
                        fRowData["ftypeid"] = "";
                        fRowData["ct1fullname"] = "";
                        grid.ModifySelectedRowData(fRowData);
                    }
                    break;
                case "ct2fullname":
                    // ct2fullname pairs with stypeid in the same way.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")) &&
                        string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                    {
                        var sRowData = grid.SelectedRowData;
                        sRowData["stypeid"] = "";
                        sRowData["ct2fullname"] = "";
                        grid.ModifySelectedRowData(sRowData);
                    }
                    break;
            }
        }
 
        #endregion

        #endregion

        /// <summary>
        /// 从其他单据生成
        /// </summary>
        public virtual void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            // Empty customer or staff ids are sent as "00000". The query is limited to commission
            // bills for this bill type and state.
            var baseParam = new TBasicParams();
            baseParam.CTypeId = string.IsNullOrEmpty(Form.edtBType.Value.ToString()) ? "00000" : Form.edtBType.Value.ToString();
            baseParam.ETypeId = string.IsNullOrEmpty(Form.edtEType.Value.ToString()) ? "00000" : Form.edtEType.Value.ToString();
            // The first three user-defined header texts are sent trimmed.
            baseParam.UserDefined01 = Form.edtUserDefined01.Text.Trim();
            baseParam.UserDefined02 = Form.edtUserDefined02.Text.Trim();
            baseParam.UserDefined03 = Form.edtUserDefined03.Text.Trim();
            // The MType id is sent blank when empty, unlike the "00000" used for customer and
            // staff.
            baseParam.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();

            // The state is captured now, and the handlers below use this copy rather than
            // BillState at the time they run.
            TBillState tempBillState = BillState;
            var report = new ReportQueryCondition(baseParam);
            // The query condition selects commission bills for this vchtype and the captured
            // state.
            var cond = report.CondSelectCommission(tempBillState, FBills.vchtype);

            var queryform = new BaseQueryFormAction(cond);
            queryform.Form.ShowModal();
            queryform.Form.Ok += (sen, ee) =>
                {
                    // The source type is 25, and the loaded rows are tagged with it before being
                    // added.
                    queryform.Form.PageParams["vchtype"] = 25;
                    queryform.Form.PageParams["isbuysalevchtype"] = 50;
                    queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;

                    // The department filter is reset to "00000" with a blank name for every query.
                    queryform.Form.PageParams["DTypeId"] = "00000";
                    queryform.Form.PageParams["DFullName"] = "";
                    // Only for checked bills is the query limited to the current customer.
                    if (tempBillState == TBillState.Checked)
                    {
                        queryform.Form.PageParams["CTypeId"] = baseParam.CTypeId;
                        queryform.Form.PageParams["CFullName"] = string.IsNullOrEmpty(Form.edtBType.Text) ? "00000" :
                                                            Form.edtBType.Text;
                    }

                    // The picker opens with all results checked.
                    queryform.Form.PageParams["resulttype"] = ResultType.allchecked;
                    // The commission picker is given the query form's PageParams object, so the
                    // keys set above and BillModifyState reach it.
                    var loadLocalObject = new CommissionJSSelectCommissionAction();
                    loadLocalObject.PageParams = queryform.Form.PageParams;
                    loadLocalObject.PageParams["BillModifyState"] = tempBillState;

                    loadLocalObject.Form.ShowModal();
                    loadLocalObject.OnSelected += (result) =>
                    {
                        // The chosen voucher codes and selection list are loaded from the server.
                        // The hook may adjust the details for source type 25 before they reach the
                        // grid.
                        Service.LoadOtherBillData(result.GetValue<string>("VchCode"), result.GetValue<string>("SelectList"),
                                                 loadresult =>
                                                 {
                                                     HookObject.HookBillBuildBillDataTable(25, FBills.vchtype, 0, null, loadresult.GetValue<IList>("details"));

                                                     loadresult["sourcevchtype"] = 25;
                                                     LoadBillDataFromOther(loadresult,false);
                                                     // Loading from another bill puts the form into
                                                     // modify state.
                                                     BillModifyState = TBillModifyState.BillInModify;
                                                 });
                    };
                };
        }

        /// <summary>
        /// Builds grid rows from the details of earlier consignment bills. Each source row gets
        /// only the quantity still open, which is qty minus toqty minus backqty. Prices are worked
        /// out from the source totals divided by the source's full qty. For example, qty 10, toqty
        /// 3 and backqty 2 leave 5 open. With a source total of 100 the price is 10, so the new
        /// total is 50. When isBuild is false, the header is filled from the first row. Returns
        /// without touching the grid when there are no details.
        /// </summary>
        public void LoadBillDataFromOther(IHashObject data,bool isBuild)
        {
            // The current customer and settlement unit are recorded first. SetBillNdx overwrites
            // both when it fills the header.
            oldBTypeId = Form.edtBType.Value.ToString();
            oldSettleBtypeId = Form.edtSettleBType.Value.ToString();

            var loadDetailsData = data.GetValue<IList>("details");
            // With no details list, the method returns before the grid is cleared, so existing
            // rows remain.
            if (loadDetailsData == null)
                return;
            int tempIndex = -1;
            // The grid is emptied before rows are appended, so the bill holds only the loaded
            // rows.
            Form.MainGrid.Clear();
            foreach (var obj in loadDetailsData)
            {
                var billDetail = obj as Carpa.Collections.HashObject;
                // tempIndex only moves past -1 after the first row, so the header is taken from
                // the first detail row only.
                if (!isBuild&&tempIndex == -1)
                {
                    SetBillNdx(billDetail);
                }

                // Each value is stored under the column name FBills maps it to, so the grid sees
                // it whatever that mapping is.
                billDetail[FBills.BillMainFields[TBillColumnNumField.baseunit].szDataBaseName] = billDetail.GetValue<string>("baseunit");

                //表体设置来源
                billDetail[FBills.BillMainFields[TBillColumnNumField.vchcode].szDataBaseName] = billDetail.GetValue<int>("vchcode");
                // vchcode, dlyorder and vchtype link each new row to its source line. A dlyorder
                // above 0 later locks batch and attribute columns in ColumnCanModify.
                billDetail[FBills.BillMainFields[TBillColumnNumField.dlyorder].szDataBaseName] = billDetail.GetValue<int>("dlyorder");
                billDetail[FBills.BillMainFields[TBillColumnNumField.vchtype].szDataBaseName] = billDetail.GetValue<int>("vchtype");

                //清空获取的换票标识
                billDetail[FBills.BillMainFields[TBillColumnNumField.custom5].szDataBaseName] = 0;
                //如果备注为空
                if (billDetail.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName).Equals(String.Empty))
                    billDetail[FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName] =
                        GlobalStaticParams.GetBillName(billDetail.GetValue<int>("vchtype")) +
                        "：" + billDetail.GetValue<string>("number");
                // For real bill type 260000 the tax rate comes from the source row. Otherwise it
                // is read again from the goods record, so a rate changed since the source bill
                // takes effect here.
                if(FBills.realvchtype==260000)
                    billDetail[FBills.BillMainFields[TBillColumnNumField.tax].szDataBaseName] = billDetail.GetValue<double>("tax");
                else
                    billDetail[FBills.BillMainFields[TBillColumnNumField.tax].szDataBaseName] = Service.GetPtypeTaxRate(billDetail.GetValue<string>("ptypeid"));

                // The full source qty is kept as the divisor for the price calculation below.
                var baseQty = billDetail.GetValue<double>("qty");
                // The open quantity, not the source qty, becomes baseqty and qty for the new row.
                // If it comes out as zero or negative, the row is still appended with zero or
                // negative totals.
                var qty = billDetail.GetValue<double>("qty") - billDetail.GetValue<double>("toqty") - billDetail.GetValue<double>("backqty");
                var price = billDetail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName);
                var discountprice = billDetail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName);
                var taxprice = billDetail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName);

                // Unit prices come from totals over the full source qty, so rounding in the stored
                // source price does not carry over. Example: discounttotal 90, qty 10 and tax 13
                // give discountprice 9 and taxprice 9 × 1.13 = 10.17. A zero source qty sets all
                // three prices to 0 instead of dividing by zero.
                if (Math.Abs(baseQty) > 0)
                {
                    price = billDetail.GetValue<double>("total") / baseQty;
                    discountprice = billDetail.GetValue<double>("discounttotal") / baseQty;
                    taxprice = (billDetail.GetValue<double>("discounttotal") *
                                (1 + billDetail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.tax].szDataBaseName) / 100)) / baseQty;
                }
                else
                {
                    price = 0;
                    discountprice = 0;
                    taxprice = 0;
                }
                // edittax is set to 0 on every loaded row.
                billDetail[FBills.BillMainFields[TBillColumnNumField.edittax].szDataBaseName] = 0;
                billDetail[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = qty;
                billDetail[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = qty;
                // Each total is the open quantity times the derived price, rounded by ToTotal. For
                // example, 5 × 10 gives 50.
                billDetail[FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName] =
                    (qty * price).ToTotal();
                billDetail[FBills.BillMainFields[TBillColumnNumField.discounttotal].szDataBaseName] =
                    (qty * discountprice).ToTotal();
                // The tax amount is the rounded tax-inclusive total minus the rounded discount
                // total, so the two totals always differ by exactly the tax amount. Example: 5 ×
                // 10.17 = 50.85 and 5 × 9 = 45 give a tax of 5.85.
                billDetail[FBills.BillMainFields[TBillColumnNumField.taxtotal].szDataBaseName] =
                    ((qty * taxprice).ToTotal() - (qty * discountprice).ToTotal());
                // The tax-inclusive total is the rounded open qty × taxprice, the same term used
                // in the tax line above.
                billDetail[FBills.BillMainFields[TBillColumnNumField.tax_total].szDataBaseName] = (qty * taxprice).ToTotal();
                // Only rows kept in unit 2 or 3 get all three derived prices written back. Rows in
                // other units keep their stored price and discountprice and only get the new
                // taxprice.
                if (new[] { 2, 3 }.Contains(billDetail.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName)))
                {
                    billDetail[FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName] = price;
                    billDetail[FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName] = discountprice;
                    billDetail[FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName] = taxprice;
                }
                else
                    billDetail[FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName] = taxprice;
                // If the tax rate or the tax amount is zero, the tax-inclusive price and total are
                // forced to equal the pre-tax ones. This stops a rounding remainder from showing
                // up as tax.
                if (billDetail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.tax].szDataBaseName).IsZero() ||
                    billDetail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.taxtotal].szDataBaseName).IsZero())
                {
                    // Both values are copied from the row's current discount fields. For units
                    // other than 2 and 3, those are the stored values, not the derived ones.
                    billDetail[FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName] = billDetail[FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName];
                    billDetail[FBills.BillMainFields[TBillColumnNumField.tax_total].szDataBaseName] = billDetail[FBills.BillMainFields[TBillColumnNumField.discounttotal].szDataBaseName];
                }

                // The unit display is reset before each append, and the freedom fields are
                // refreshed after each one.
                ResetUnit(Form.MainGrid,billDetail);
                Form.MainGrid.AppendRowData(billDetail);
                ResetBillFreedomField();

                // Advancing the index is what limits the header fill to the first row.
                tempIndex++;
            }
        }

        /// <summary>
        /// Fills the header from a source bill. If the source has a settlement unit, it is used as
        /// both the customer and the settlement unit. If not, the customer is taken from btypeid
        /// and the settlement unit is looked up from that customer. The receivable label and the
        /// gathering date are then refreshed from the server for that pair of units and the bill
        /// date.
        /// </summary>
        private void SetBillNdx(Carpa.Collections.HashObject obj)
        {
            // The gathering date is cleared first and read again from the server at the end of
            // this method.
            Form.dtpGatheringDate.Value = "";
            if (String.IsNullOrEmpty(obj.GetValue<string>("settlebtypeid")))
            {
                // Without a source settlement unit, the customer is the source btypeid and its
                // name.
                Form.edtBType.Value = obj.GetValue<string>("btypeid");
                Form.edtBType.Text = obj.GetValue<string>("bfullname");
            }
            else
            {
                Form.edtBType.Value = obj.GetValue<string>("settlebtypeid");
                Form.edtBType.Text = obj.GetValue<string>("settlebfullname");
            }
            // Staff, department, summary and user-defined fields are copied straight from the
            // source.
            Form.edtEType.Value = obj.GetValue<string>("etypeid");
            Form.edtEType.Text = obj.GetValue<string>("efullname");
            Form.edtDType.Value = obj.GetValue<string>("projectid");
            Form.edtDType.Text = obj.GetValue<string>("dfullname");
            Form.edtSummary.Text = obj.GetValue<string>("summary");
            LoadUserDefineData(obj);

            if (String.IsNullOrEmpty(obj.GetValue<string>("settlebtypeid")))
            {
                // The settlement unit is looked up from the server for the customer. Missing keys
                // give blank values through the "" defaults.
                IHashObject blok =
                    Service.GetSettleBtype( Form.edtBType.Value.ToString());
                Form.edtSettleBType.Value = blok.GetValue<string>("btypeid", "");
                Form.edtSettleBType.Text = blok.GetValue<string>("bfullname", "");
            }
            else
            {
                Form.edtSettleBType.Value = obj.GetValue<string>("settlebtypeid");
                Form.edtSettleBType.Text = obj.GetValue<string>("settlebfullname");
            }

            // Source code and type are recorded to go back with the saved bill.
            BillSourceInfo.bsiVchCode = obj.GetValue<int>("vchcode");
            BillSourceInfo.bsiVchtype = obj.GetValue<int>("vchtype");
            // Both old ids are set to the new values, so the selector-change handlers do not treat
            // this load as a user change.
            oldBTypeId = Form.edtBType.Value.ToString();
            oldSettleBtypeId = Form.edtSettleBType.Value.ToString();

            // The hook supplies the SQL text used for the receivable query. The result gives both
            // the receivable label and the gathering date.
            IHashObject result = Service.GetBtypeRaRpDateLimit(Form.edtBType.Value.ToString(),

                                  Form.edtSettleBType.Value.ToString(), Form.edtBillDate.Text,HookObject.HookBillGetBtypeCurrentArapSQL(FBills));
            Form.lbArAp.Text = result.GetValue<string>("artotal");
            Form.dtpGatheringDate.Text = result.GetValue<string>("gatheringdate");

        }

        /// <summary>
        /// Opens the source-bill picker only when editing a row that has goods and a non-zero
        /// custom6. The chosen bill's code, type, line order and number are written into the row.
        /// </summary>
        public override void DoMainGridInNumberDblClick(object sender, EventArgs e)
        {
            base.DoMainGridInNumberDblClick(sender, e);

            if (BillModifyState == TBillModifyState.BillBrowse)
                return;

            var rowData = Form.MainGrid.SelectedRowData;
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")) || rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.custom6].szDataBaseName, 0) == 0)
                return;

            // The picker searches by bill date, this bill's type and code, the row's goods and the
            // header customer.
            var pageParam = new HashObject();
            pageParam["billDate"] = billDateEdit.Text;
            pageParam["vchtype"] = FBills.vchtype;
            pageParam["vchcode"] = FBills.vchcode;
            pageParam["PTypeId"] = rowData.GetValue<string>("ptypeid");
            pageParam["CTypeId"] = Form.edtBType.Value.ToString();

            var loadFrom = new GetWeiTuoBillByStockNumberAction();
            loadFrom.PageParams = pageParam;
            loadFrom.ShowQueryModal();
            // The chosen source line's code, type, order and number are written into the row
            // object, which is then written back as the selected row.
            loadFrom.OnSelected += (result) =>
                {
                    rowData[FBills.BillMainFields[TBillColumnNumField.vchcode].szDataBaseName] = result.GetValue<int>("vchcode");
                    rowData[FBills.BillMainFields[TBillColumnNumField.vchtype].szDataBaseName] = result.GetValue<int>("vchtype");
                    rowData[FBills.BillMainFields[TBillColumnNumField.dlyorder].szDataBaseName] = result.GetValue<int>("dlyorder");
                    rowData[FBills.BillMainFields[TBillColumnNumField.number].szDataBaseName] = result.GetValue<string>("number");
                    Form.MainGrid.ModifySelectedRowData(rowData);
                };

        }

        #region 表体事件

        /// <summary>
        /// 库存查询
        /// </summary>
        /// <param name="AGrid"></param>
        /// <param name="ARow"></param>
        /// <param name="data"></param>
        /// <param name="ASelectNextCol"></param>
        /// <param name="isAuto">自动生成,不弹出</param>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto = false)
        {
            // Base runs first. This override then opens the batch picker unless the form is
            // browsing or the row is empty.
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto); 
            if (BillModifyState == TBillModifyState.BillBrowse) return;
           
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            // Rows with a unit value of 0 are skipped because no batch can be chosen for them.
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.unit].szDataBaseName) == 0) return;

            // AOldRow is the insertion point and moves down as rows are inserted, while selectRow
            // stays at the row the user started from. hasRefreshSelectRow records whether that
            // starting row has been used yet.
            var AOldRow = ARow;
            var selectRow = AOldRow;
            bool hasRefreshSelectRow = false;
            var obj = new HashObject();
            // The picker query carries the row's goods, its four attribute values, the header
            // customer, the real bill type and the bill date. The warehouse and pstype filters are
            // blank.
            obj["style"] = TSelectPStyle.Commission;
            obj["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName);
            obj["ktypeid"] = "";
            obj["btypeid"] = Form.edtBType.Value.ToString();
            obj["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName);
            obj["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName);
            obj["custom3"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.setdisit16].szDataBaseName, "");
            obj["custom4"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.setdisit17].szDataBaseName, "");
            obj["pstypeid"] = "";

            obj["vchtype"] = FBills.realvchtype;
            
            obj["billdate"] = (billDateEdit.Text);
            // The current base quantity is passed along so the picker can suggest it.
            obj["qty"] = data.GetValue<double>("baseqty", 0);


            // The picker is shown before its OnSelected handler is attached.
            var ACD_Sel = new CommissionGoodsAction();
            ACD_Sel.PageParams = obj;
            ACD_Sel.Form.ShowModal();
            ACD_Sel.OnSelected += 
                (result) =>
                {

                    // result.Value is the list of picked batches. A single pick updates the
                    // current row, and several picks are spread over matching rows, the starting
                    // row and new rows.
                    HashObjectList AResult = (HashObjectList)result.Value;
                    if (AResult.Count == 1)
                    {
                        // Warehouse and each attribute are copied only when the grid has a column
                        // mapping for them.
                        if (BillFunction.CheckKtypeColExists(AGrid))
                        {
                            //库存存货数据
                            data["ktypeid"] = AResult[0].GetValue<string>("ktypeid");
                            data["kusercode"] = AResult[0].GetValue<string>("ktypeid_kusercode");
                            data["kfullname"] = AResult[0].GetValue<string>("ktypeid_kfullname");
                        }

                        if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName))
                        {
                            //分仓
                            data["ftypeid"] = AResult[0].GetValue<string>("ftypeid");
                            data["ct1fullname"] = AResult[0].GetValue<string>("ftypeid_ffullname");
                        }

                        if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName))
                        {
                            data["stypeid"] = AResult[0].GetValue<string>("stypeid");
                            data["ct2fullname"] = AResult[0].GetValue<string>("stypeid_sfullname");
                        }

                        if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.setdisit16].szDataBaseName))
                            data["c3typeid"] = AResult[0].GetValue<string>("c3typeid");

                        if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.setdisit17].szDataBaseName))
                            data["c4typeid"] = AResult[0].GetValue<string>("c4typeid");

                        // The batch number and production date are always copied from the single
                        // pick.
                        data[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = AResult[0].GetValue<string>("blockno");
                        data[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = AResult[0].GetValue<string>("prodate");
                        // Base quantity as it was before the pick, used for the change test below.
                        var oldqty = data.GetValue<double>(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                        // An inputqty of 0.00001 or less is taken as "no quantity entered", and
                        // the existing baseqty is kept.
                        if (Math.Abs(AResult[0].GetValue<double>("inputqty")) > 0.00001)
                            data[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = AResult[0].GetValue<double>("inputqty");
                        AGrid.ModifySelectedRowData(data);
                        var olddata = data.Clone();
                        var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                        // Quantity-driven recalculation runs only when the quantity really
                        // changed, so reselecting the same batch leaves prices alone.
                        if (data.GetValue<double>(column.DataField) != oldqty)
                        {
                            var qyt =
                                new ColumnChangeEventArgs(data, ARow, column, data.GetValue<double>(column.DataField),
                                                          olddata.GetValue<double>(column.DataField));
                            BillCalc.GridBaseQtyColumnChange(column, qyt, -1, true, olddata);
                            SetPriceByQty(AGrid,ARow);
                        }
                        // Quantity formulas run only when the picker gave a quantity, while batch
                        // and production-date formulas always run.
                        if (Math.Abs(AResult[0].GetValue<double>("inputqty")) > 0.00001)
                            CalcGridFormula(AGrid,AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName,AGrid.SelectedRowIndex, false);
                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, AGrid.SelectedRowIndex );
                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, AGrid.SelectedRowIndex);
                    }
                    else
                    {
                        // For each picked batch, an existing row with the same goods, attributes,
                        // batch number and production date is searched for first.
                        for (int j = 0; j < AResult.Count; j++)
                        {
                            var FindRow = false;
                            // NewData is a fresh clone of the original row for each pick, used
                            // only if that batch needs a new row.
                            var NewData = data.Clone();
                            // Rows cloned for extra batches start with dlyorder 0, which is the
                            // value ColumnCanModify needs to allow batch and attribute edits.
                            NewData["dlyorder"] = 0;
                            var old = AResult[j];
                            // Compare holds the pick's goods and attribute ids. Its four
                            // UserDefined slots hold ftypeid, stypeid, c3typeid and c4typeid.
                            var Compare = new TBillBlockNoInfo();
                            Compare.PtypeId = old.GetValue<string>("ptypeid", "");
                            Compare.UserDefined01 = old.GetValue<string>("ftypeid", "");
                            Compare.UserDefined02 = old.GetValue<string>("stypeid", "");
                            Compare.UserDefined03 = old.GetValue<string>("c3typeid", "");
                            Compare.UserDefined04 = old.GetValue<string>("c4typeid", "");
                            
                            // Every pass scans the whole grid, including rows inserted or filled
                            // for earlier picks.
                            for (int i = 0; i <= (AGrid.RecordCount - 1); i++)
                            {
                                var data1 = AGrid.GetRowData(i);
                                if (data1 == null) continue; //过滤自动删除的空白行 

                                // The variable blockno holds the row's goods id, and the row's
                                // batch number is in ablockno.
                                string blockno = data1.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName, "");
                                string ablockno = data1.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, "");
                                string prodate = data1.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, "");
                                // The row's attribute values are read under the useder01,
                                // useder02, setdisit16 and setdisit17 mappings and compared with
                                // the pick's ftypeid, stypeid, c3typeid and c4typeid.
                                string useder01 = data1.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.useder01].szDataBaseName, "");
                                string useder02 = data1.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.useder02].szDataBaseName, "");
                                string setdisit16 = data1.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.setdisit16].szDataBaseName, "");
                                string setdisit17 = data1.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.setdisit17].szDataBaseName, "");
                                // A match needs all seven values to be equal as strings, and the
                                // first matching row in grid order wins.
                                if (Compare.PtypeId.Equals(blockno) && Compare.UserDefined01.Equals(useder01) && Compare.UserDefined02.Equals(useder02)
                                    && Compare.UserDefined03.Equals(setdisit16) && Compare.UserDefined04.Equals(setdisit17)
                                    && old.GetValue<string>("blockno").Equals(ablockno)
                                    && old.GetValue<string>("prodate").Equals(prodate == string.Empty ? "" : prodate))
                                {
                                    // On a match, the existing row takes the picked quantity and
                                    // is recalculated the same way as the single-pick path.
                                    var olddata = data1.Clone();
                                    if (Math.Abs(old.GetValue<double>("inputqty")) > 0.00001)
                                        data1[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = old.GetValue<double>("inputqty");
                                    AGrid.ModifyRowData(i, data1, true);
                                    var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                    if (data1.GetValue<double>(column.DataField) != olddata.GetValue<double>(column.DataField))
                                    {
                                        var qyt =
                                            new ColumnChangeEventArgs(data1, i, column, data1.GetValue<double>(column.DataField),
                                                                      olddata.GetValue<double>(column.DataField));
                                        BillCalc.GridBaseQtyColumnChange(column, qyt, i, true, olddata);
                                        SetPriceByQty(AGrid,i);   
                                    }
                                    if (Math.Abs(old.GetValue<double>("inputqty")) > 0.00001)
                                        CalcGridFormula(AGrid,AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName,i, false);
                                    FindRow = true;
                                    // Once a match lands on the selected row, that row counts as
                                    // used, and later unmatched picks are inserted instead of
                                    // overwriting it.
                                    if (i == selectRow) hasRefreshSelectRow = true;
                                    break;
                                }
                            }

                            // An unmatched pick fills the starting row the first time. After that,
                            // each unmatched pick gets a newly inserted row.
                            if (FindRow == false)
                            {
                                if (hasRefreshSelectRow == false)
                                {
                                    // The starting row gets the pick's batch, date, warehouse and
                                    // attributes.
                                    var data1 = AGrid.GetRowData(selectRow);
                                    data1[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = old.GetValue<string>("blockno");
                                    data1[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = old.GetValue<string>("prodate");
                                    if (BillFunction.CheckKtypeColExists(AGrid))
                                    {
                                        data1["ktypeid"] = old.GetValue<string>("ktypeid");
                                        data1["kusercode"] = old.GetValue<string>("ktypeid_kusercode");
                                        data1["kfullname"] = old.GetValue<string>("ktypeid_kfullname");
                                    }
                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName))
                                    {
                                        data1["ftypeid"] = old.GetValue<string>("ftypeid");
                                        data1["ct1fullname"] = old.GetValue<string>("ftypeid_ffullname");
                                    }

                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName))
                                    {
                                        data1["stypeid"] = old.GetValue<string>("stypeid");
                                        data1["ct2fullname"] = old.GetValue<string>("stypeid_sfullname");
                                    }

                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.setdisit16].szDataBaseName))
                                        data1["c3typeid"] = old.GetValue<string>("c3typeid");

                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.setdisit17].szDataBaseName))
                                        data1["c4typeid"] = old.GetValue<string>("c4typeid");
                                    // The clone is taken before the quantity is written, so the
                                    // change test compares the pre-pick and picked quantities.
                                    var olddata = data1.Clone();
                                    if (Math.Abs(old.GetValue<double>("inputqty")) > 0.00001)
                                        data1[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = old.GetValue<double>("inputqty");
                                    AGrid.ModifyRowData(selectRow, data1, true);
                                    var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                    if (data1.GetValue<double>(column.DataField) != olddata.GetValue<double>(column.DataField))
                                    {
                                        var qyt =
                                            new ColumnChangeEventArgs(data1, selectRow, column, data1.GetValue<double>(column.DataField),
                                                                      olddata.GetValue<double>(column.DataField));
                                        BillCalc.GridBaseQtyColumnChange(column, qyt, selectRow, true, olddata);
                                        SetPriceByQty(AGrid, selectRow);
                                    } 
                                    if (Math.Abs(old.GetValue<double>("inputqty")) > 0.00001)
                                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName,selectRow, false);
                                     // Batch and production-date formulas always run for the
                                     // starting row.
                                     CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, selectRow, false);
                                     CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, selectRow, false);
                                    // From now on, later unmatched picks insert rows instead of
                                    // overwriting the starting row.
                                    hasRefreshSelectRow = true;
                                }
                                else
                                {
                                    // NewData gets the pick's warehouse, attributes, batch and
                                    // date before it is inserted.
                                    if (BillFunction.CheckKtypeColExists(AGrid))
                                    {
                                        NewData["ktypeid"] = old.GetValue<string>("ktypeid");
                                        NewData["kusercode"] = old.GetValue<string>("ktypeid_kusercode");
                                        NewData["kfullname"] = old.GetValue<string>("ktypeid_kfullname");
                                    }
                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ftypeid].szDataBaseName))
                                    {
                                        NewData["ftypeid"] = old.GetValue<string>("ftypeid");
                                        NewData["ct1fullname"] = old.GetValue<string>("ftypeid_ffullname");
                                    }

                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.stypeid].szDataBaseName))
                                    {
                                        NewData["stypeid"] = old.GetValue<string>("stypeid");
                                        NewData["ct2fullname"] = old.GetValue<string>("stypeid_sfullname");
                                    }

                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.setdisit16].szDataBaseName))
                                        NewData["c3typeid"] = old.GetValue<string>("c3typeid");

                                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.setdisit17].szDataBaseName))
                                        NewData["c4typeid"] = old.GetValue<string>("c4typeid");

                                    NewData[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = old.GetValue<string>("blockno");
                                    NewData[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = old.GetValue<string>("prodate");
                                    // The inserted row goes after AOldRow, so its index is AOldRow
                                    // + 1. AOldRow is then moved forward, so later picks are
                                    // inserted below it in the order they were chosen.
                                    AGrid.InsertForceRowData(AOldRow, NewData);
                                    // This clone is also taken before the quantity is set, so the
                                    // recalculation sees the old and new base quantities.
                                    var olddata = NewData.Clone();
                                    if (Math.Abs(old.GetValue<double>("inputqty")) > 0.00001)
                                        NewData[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = old.GetValue<double>("inputqty");
                                    var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                    // Unlike updates to existing rows, an inserted row is always
                                    // recalculated, even when its quantity did not change.
                                    var qyt =
                                        new ColumnChangeEventArgs(NewData, AOldRow + 1, column, NewData.GetValue<double>(column.DataField),
                                                                  olddata.GetValue<double>(column.DataField));
                                    BillCalc.GridBaseQtyColumnChange(column, qyt, AOldRow + 1, true, olddata);
                                    SetPriceByQty(AGrid, AOldRow + 1);
                                    if (Math.Abs(old.GetValue<double>("inputqty")) > 0.00001)
                                        CalcGridFormula(AGrid,AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName,AOldRow + 1, false);
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, AOldRow + 1, false);
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, AOldRow + 1, false);
                                    AOldRow++;
                                }
                            }
                        }
                    }

                    // When asked, focus moves to the next editable column after the batch column.
                    if (ASelectNextCol)
                    {
                        var findColumn = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                        if (findColumn != null)
                            findColumn.Focus();
                    }

                    // Any batch selection leaves the bill in modify state, even when nothing
                    // changed.
                    BillModifyState = TBillModifyState.BillInModify;
                };
        }
        
        /// <summary>
        /// 更改辅计量和单位
        /// </summary>
        public override void DoMainGridBaseUnitDblClick(object sender, System.EventArgs e)
        {
            base.DoMainGridBaseUnitDblClick(sender, e);

            if (BillModifyState == TBillModifyState.BillBrowse)
                return;

            var rowData = Form.MainGrid.SelectedRowData;
            // A copy of the row is taken before any change and is passed to the unit calculation
            // as the previous values.
            var oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                return;

            // The base unit and the two auxiliary units are read with blank defaults.
            var sbase = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.baseunit].szDataBaseName, "");
            var aBase = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.funit].szDataBaseName, "");
            var sbase1 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.sfunit].szDataBaseName, "");

            // && binds tighter than ||, so the dialog is skipped when there is no base unit or
            // when both auxiliary units are empty. One auxiliary unit is enough to open it.
            if (sbase.Equals(string.Empty) || aBase.Equals(string.Empty) && sbase1.Equals(string.Empty))
                return;
            var sendparams = new HashObject();
            sendparams["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            // The unit dialog is given only the goods id.
            var frm = new SelectUnitAction();
            frm.PageParams = sendparams;
            frm.Form.ShowModal();
            frm.OnSelected += (result) =>
            {
                // The picked unit defaults to 1 and is compared with the row's calcutemode, which
                // also defaults to 1. Nothing happens when they match.
                var resultunit = result.GetValue<int>("unit", 1);
                var unit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.calcutemode].szDataBaseName, 1);
                if (unit != resultunit)
                {
                    // calcutemode is passed as the old unit and the pick as the new one.
                    ChangeUnit(rowData,oldData,unit,resultunit,result);
                }
            };
        } 

        /// <summary>
        /// 修改单位
        /// </summary>
        /// <param name="rowData">数据</param>
        /// <param name="oldUnit">原单位</param>
        /// <param name="newUnit">修后单位</param>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            // A base qty with a size below 1e-7 is set to exactly 0 before the unit calculation
            // runs.
            if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName, 0)) < 0.0000001)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 0;
            }

            // The new unit is written into the row before the unit-column change is calculated.
            rowData["unit"] = newUnit;

            // The calculation gets no event args, row −1 and oldData as the previous values.
            BillCalc.GridUnitColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName), null, -1, true, oldData);

            // After-change handling runs, then the row is written back to the selected grid row.
            AfterChangeUnit(Form.MainGrid, rowData);
            Form.MainGrid.ModifySelectedRowData(rowData);
        }
        #endregion

        #region  列选择器的参数

        /// <summary>
        /// Selector options depend on the row. A new goods row can also search stopped and service
        /// goods. A row that already has goods gets only the plain option list.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            var rowData = Form.MainGrid.SelectedRowData;
            // The column's own params object is reused when present, so the values set here stay
            // on that object.
            IHashObject pageParams = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            //存货需要所有选项
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                pageParams["SelectOption"] = rowData == null || String.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))
                                                 ? new List<BaseSelectOption>() { BaseSelectOption.AllOption, BaseSelectOption.Stop, BaseSelectOption.Service }
                                                 : new List<BaseSelectOption>() { BaseSelectOption.AllOption };
                (pageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.ReadTime);
                (pageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.AntFalg);
            }
            else
                pageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.AllOption };

            // Unlike DoMainGridPtypeColumnButtonClick, this adds no Report option, no bill dates
            // and no realvchtype.
            pageParams["vchtype"] = FBills.vchtype;
            pageParams["ktypeid"] = "";
            pageParams["btypeid"] = Form.edtBType.Value;
            pageParams["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return pageParams;
        }

        #endregion

        #region 表头事件

        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // Before the selector opens, the current customer and settlement unit are stored
            // trimmed, or blank when empty, so DoBTypeSelected can tell what changed.
            string recStr = Form.edtBType.Value.ToString().Trim();
            if (!recStr.Equals(String.Empty))
                oldBTypeId = recStr;
            else
                oldBTypeId = "";

            oldSettleBtypeId = Form.edtSettleBType.Value.ToString().Trim();
            oldSettleBtypeId = string.IsNullOrEmpty(oldSettleBtypeId) ? "" : oldSettleBtypeId;
        }

        /// <summary>
        /// The receivable is refreshed only when the settlement unit changed. The gathering date is
        /// looked up again only when the customer changed.
        /// </summary>
        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            base.DoBTypeSelected(sender, e);
            // The new customer is trimmed for the comparison below.
            string recString = Form.edtBType.Value.ToString().Trim();

            //获取应收款
            var tempSettleBtypeid = Form.edtSettleBType.Value.ToString().Trim();
            // DoDataChange and the receivable refresh run only when a non-blank settlement unit
            // differs from the one stored when the selector opened.
            if (!tempSettleBtypeid.Equals(String.Empty) && (!tempSettleBtypeid.Equals(oldSettleBtypeId)))
            {
                DoDataChange(sender, e);
                Form.lbArAp.Text = GetBtypeCurrentARAP(tempSettleBtypeid).ToString();
            }

            // For example, a customer change from one id to another fetches a new gathering date
            // for the new customer and the current bill date.
            if (!oldBTypeId.Equals(recString))
            {
                string result = Service.GetBtypeRpDate(recString, Form.edtBillDate.Text);
                Form.dtpGatheringDate.Text = result;
            }
        }

        internal void DoSettleBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // Records the settlement unit, trimmed or blank, before its selector opens.
            oldSettleBtypeId = Form.edtSettleBType.Value.ToString().Trim();
            oldSettleBtypeId = string.IsNullOrEmpty(oldSettleBtypeId) ? "" : oldSettleBtypeId;
        }

        internal void DoSettleBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Unlike the customer handler, every settlement-unit selection flags a data change.
            DoDataChange(sender, e);

            var tempSettleBtypeid = Form.edtSettleBType.Value.ToString().Trim();
            // The receivable is refreshed automatically only for a new bill, or while adding one.
            if ((BillState == TBillState.New || BillModifyState == TBillModifyState.BillInAdd) && (!tempSettleBtypeid.Equals(oldSettleBtypeId)))
            {
                Form.lbArAp.Text = GetBtypeCurrentARAP(tempSettleBtypeid).ToString();
            }
        }

        /// <summary>
        /// vchtype is set again here because form loading can run before Initialize.
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            FBills.vchtype = 26;
            // The grid and the previous- and next-bill menus are handed to base fields before base
            // loading runs.
            billMainGrid = Form.MainGrid;
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }

        #endregion

        /// <summary>
        /// 收款账户选择 
        /// </summary>
        internal void DobtnAccountClick(object sender, EventArgs e)
        {
            // The check uses the bill-amount right, the same right that hides the account fields
            // in SetButtonEnable.
            UIUtils.CheckError(!PowerDetail.Detail[FuncDetailPowers.allowviewbillsubj],"你没有单据金额权限，不能使用该功能。");

            // The dialog gets the real bill type, both states and the current account list.
            var act = new MultiSettledAction();
            act.PageParams["vchtype"] = FBills.realvchtype;
            act.PageParams["BillState"] = BillState;
            act.PageParams["BillModifyState"] = BillModifyState;
            act.PageParams["MulSettledRecord"] = FMulSettledData;
            act.Form.ShowModal();
            // The dialog's result replaces the whole account list and the edit state. When the
            // dialog closes, the header fields are refreshed unless the bill is being browsed.
            act.OnSettled += result =>
            {
                FMulSettledData = result.GetValue<IList>("MulSettledRecord");
                BillModifyState = result.GetValue<TBillModifyState>("BillModifyState");
            };
            // The refresh runs on close, after any OnSettled result, and uses the modify state the
            // dialog may have set.
            act.Form.Closed += (s1, e1) =>
                {
                    if (BillModifyState != TBillModifyState.BillBrowse)
                        LoadFirstSettledData();
                };
        }

        public bool IsRowEmpty(int nRow, CMXWGrid grid,bool checkFocusColumn = true)
        {
            // A missing row, or one with no goods id, counts as empty.
            IHashObject CurRow = grid.GetRowData(nRow);
            return (CurRow == null || string.IsNullOrEmpty(CurRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName)));
        }
         
        /// <summary>
        /// Bill types in AllNoCalcVchTypes use the non-calculating row logic. All others use the
        /// normal calculation.
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }

        /// <summary>
        /// 形成销售开票单据
        /// </summary>
        public virtual void DopmiToBillSaleInvoiceClick(object sender, EventArgs e)
        {
            // The settlement unit's base-information right is checked before the choice dialog
            // opens.
            UIUtils.CheckError(!Service.CheckUserBRights(Form.edtSettleBType.Value.ToString()), "没有结算单位的基本信息权限，不能生成销售开票。");

            // The user chooses between "按单据" (by bill) and "按存货" (by goods). The choice is read
            // back as the integer "result".
            var queryform = new MultiRadioBoxAction(new[] { "按单据", "按存货" });
            queryform.PageParams["title"] = "请选择开票方式";
            queryform.Form.ShowModal();
            queryform.Form.Ok += (se, sa) =>
                {
                    // The server check, the hook, the loader and billtypemode all receive the same
                    // choice value.
                    Service.CheckBeforeInvoice(FBills.vchtype, FBills.vchcode, queryform.Form.PageParams.GetValue<int>("result"));

                    IHashObject buildData;
                    // The hook may supply the build data. If it does not, the data is loaded from
                    // the server.
                    if (!HookObject.HookBillBuildBillGetData(FBills.vchtype, FBills.vchcode, 81, queryform.Form.PageParams.GetValue<int>("result"), out buildData))
                        buildData = Service.LoadBuildData(FBills.vchcode, FBills.vchtype,
                                                          queryform.Form.PageParams.GetValue<int>("result"));

                    // The build data is tagged with this bill as source and 81 as the target type
                    // before AllBuildBill runs.
                    var hashData = buildData;
                    hashData["sourcevchtype"] = FBills.vchtype;
                	hashData["sourcevchcode"] = FBills.vchcode;
                	hashData["dvchtype"] = 81;
                    hashData["billtypemode"] = queryform.Form.PageParams.GetValue<int>("result");

                    var temInterFace = new BillInterFace();
                    temInterFace.AllBuildBill(hashData);
                };

        }

        /// <summary>
        /// Adds the earlier-receivable figure and one name/amount pair for each settlement account,
        /// numbered from 1, to the print header. For a checked bill whose settlement unit is
        /// unchanged, this bill's own effect is backed out: label + oldAccountTotal − oldRealTotal.
        /// For example, 5000 + 300 − 1000 prints 4300.
        /// </summary>
        protected override void InitPrintMasterData(MasterFieldDataCollection masterFields, IHashObject masterData,
                                                    Form form, bool isUsingCarpaReport)
        {
            // Limit 1948 controls whether the receivable label is refreshed and whether it is
            // printed.
            if (Service.GetLimit(1948))
                Form.lbArAp.Text = GetBtypeCurrentARAP(Form.edtSettleBType.Value.ToString()).ToString();
            // Base master fields are added first, and this bill's own fields are appended after
            // them.
            base.InitPrintMasterData(masterFields, masterData, form, isUsingCarpaReport);
           
            if (PowerDetail.Detail[FuncDetailPowers.allowviewbillsubj]&& Service.GetLimit(1948))
            {
                //表头内容设置
                var tempData = new MasterFieldData();
                // "此前应收款" is used as both the field name and the data key.
                tempData.name = "此前应收款";
                tempData.dataField = tempData.name;
                if (BillState != TBillState.Checked)
                    tempData.value = Form.lbArAp.Text;
                else
                {
                    // oldSettleBtypeId2 is set in LoadBillData. When the unit has changed since
                    // loading, the current label is printed without adjustment.
                    if (oldSettleBtypeId2 == Form.edtSettleBType.Value.ToString() && oldSettleBtypeId2 != "")
                        tempData.value = (Form.lbArAp.Text.ToTotal() + oldAccountTotal - oldRealTotal).ToString();
                    else
                        tempData.value = Form.lbArAp.Text;
                }
                masterFields.Add(tempData);
                masterData.Add(tempData.name, tempData.value);
            }
            // For example, two accounts print 收付款账户1, 收付款金额1, 收付款账户2 and 收付款金额2, with amounts
            // rounded by ToTotal.
            for (int i = 0; i < FMulSettledData.Count; i++)
            {
                //表头内容设置
                var tempName = new MasterFieldData();
                tempName.name = "收付款账户" + (i + 1);
                tempName.dataField = tempName.name;
                tempName.value = (FMulSettledData[i] as TSettledRecord).AFullName;
                masterFields.Add(tempName);
                masterData.Add(tempName.name, tempName.value);

                var tempTotal = new MasterFieldData();
                tempTotal.name = "收付款金额" + (i + 1);
                tempTotal.dataField = tempTotal.name;
                tempTotal.value = ((FMulSettledData[i] as TSettledRecord).Total).ToTotal().ToString();
                masterFields.Add(tempTotal);
                masterData.Add(tempTotal.name, tempTotal.value);
            }
        }

        protected override void AfterBillDateChange()
        {
            base.AfterBillDateChange();
            // A new bill date fetches the gathering date again for the current customer.
            Form.dtpGatheringDate.Text = Service.GetBtypeRpDate(Form.edtBType.Value.ToString(), Form.edtBillDate.Text);
        }

        protected override void ModifyClickAfter()
        {
            base.ModifyClickAfter();
            // Entering modify refills the account fields from the list and unlocks them when there
            // are 0 or 1 records.
            LoadFirstSettledData(true);
        }

        /// <summary>
        /// Keeps real total + rasure = grid tax total. For example, 1000 with a rasure of 20 gives
        /// 980.
        /// </summary>
        internal void DoLostRasureTotal(object sender, EventArgs e)
        {
            Form.edtRealTotal.Text = (SumTaxTotal - AppUtils.ToDouble(Form.edtRasureTotal.Text)).ToString();
        }

        /// <summary>
        /// The same rule in the other direction: 1000 with a real total of 980 gives a rasure of
        /// 20.
        /// </summary>
        internal void DoLostRealTotal(object sender, EventArgs e)
        {
            Form.edtRasureTotal.Text = (SumTaxTotal - AppUtils.ToDouble(Form.edtRealTotal.Text)).ToString();
        }

        internal void DoSummaryChanged(object sender, EventArgs e)
        {
            // Recomputes the real total from the rasure field, in the same way as
            // DoLostRasureTotal.
            Form.edtRealTotal.Text = (SumTaxTotal - AppUtils.ToDouble(Form.edtRasureTotal.Text)).ToString();
        }
        
        #region 收款账户
        /// <summary>
        /// Customer id from when the selector opened or the bill was loaded. DoBTypeSelected
        /// compares the new customer with it.
        /// </summary>
        private string oldBTypeId = "";

        /// <summary>
        /// 多账户收款数组
        /// </summary>
        IList FMulSettledData = new Carpa.Collections.ArrayList();

        /// <summary>
        /// Settlement unit of a loaded bill that is not a draft, and blank for drafts. Only the
        /// printed receivable adjustment reads it.
        /// </summary>
        private string oldSettleBtypeId2 = "";
        /// <summary>
        /// 结算单位
        /// </summary>
        private string oldSettleBtypeId = "";

        /// <summary>
        /// The loaded bill's real total and its non-receivable account receipts. Both are 0 for
        /// drafts, and printing backs them out of the receivable.
        /// </summary>
        private double oldRealTotal = 0;
        private double oldAccountTotal=0;
        /// <summary>
        /// Stores the first selected account as a record on the Tag. ModifyFirstMutliSettledData
        /// later copies it into the account list.
        /// </summary>
        internal void DoAccountSelected(object sender, SelectorSelectedEventArgs e)
        {
            var tempSettledData = new TSettledRecord();
            // The selector returns a HiddenField whose Value is a list of BaseInfo. Only the first
            // entry is used, and an empty list throws on index 0.
            var tempBaseInfo = (Form.edtAccount.Selector.SelectedData as HiddenField).Value as List<BaseInfo>;

            var tempInfo = tempBaseInfo[0];
            tempSettledData.ATypeId = tempInfo.TypeId;
            tempSettledData.AFullName = tempInfo.FullName;
            tempSettledData.AComment = tempInfo.Comment;
            tempSettledData.ANamePy = tempInfo.NamePy;
            tempSettledData.AUserCode = tempInfo.UserCode;
            Form.edtAccount.Tag = tempSettledData;
        }

        /// <summary>
        /// Runs only while the total field is enabled, which means there are 0 or 1 account
        /// records.
        /// </summary>
        internal void DoAccountTotalLostFocus(object sender, EventArgs e)
        {
            if (Form.edtAccountTotal.IsEnabled) 
             {
                // The fields are written back first, so the reload below sees the updated list.
                ModifyFirstMutliSettledData();

                // Example: with an account chosen, one record in the list and the total cleared to
                // 0, the write-back skips the zero total, and the reload puts the record's old
                // amount back.
                var total = Form.edtAccountTotal.Text.StringToTotal();
                // With no account chosen, the total is forced to 0.
                if (String.IsNullOrEmpty(Form.edtAccount.Value.ToString()))
                    Form.edtAccountTotal.Text = "0";
                else if (total == 0 && FMulSettledData.Count > 0 && BillModifyState != TBillModifyState.BillBrowse)
                    LoadFirstSettledData();
            }
        }

        //若没有mulSetledData,用户无法编辑单据...
        //当单据收款记录为一条时，那么界面的收款账户设置为可修改  并设置为收款记录的内容  总额可修改
        //当收款账户为0条时，那么界面的收款账户设置为可修改 内容为空  总额为0  总额能修改
        //当单据收款记录为多条时，那么收款账户不能修改 并设置为"多账户收款" ,总额不能修改,总额设置为收款记录金额之和
        //只有当界面从一条或者零条变成多条时候才能用到。
        private void LoadFirstSettledData(bool setvalue = true)
        {
            if (FMulSettledData.Count == 1)
            {
                // Fields are only unlocked outside browse mode. In browse mode their current
                // enabled state is left as it is.
                if (BillModifyState != TBillModifyState.BillBrowse)
                {
                    Form.edtAccount.IsEnabled = true;
                    Form.edtAccountTotal.IsEnabled = true;
                }
                if (setvalue)
                {
                    // The Tag is set to the list's first record, so later edits through the Tag
                    // change that record.
                    var tempSettleData = FMulSettledData[0] as TSettledRecord;
                    Form.edtAccount.Tag = tempSettleData;
                    Form.edtAccount.Value = tempSettleData.ATypeId;
                    Form.edtAccount.Text = tempSettleData.AFullName;
                    Form.edtAccountTotal.Text = tempSettleData.Total.ToString();
                }
            }
            else if (FMulSettledData.Count == 0)
            {
                if (BillModifyState != TBillModifyState.BillBrowse)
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
                // With several records both fields are locked in every mode.
                Form.edtAccount.IsEnabled = false;
                Form.edtAccountTotal.IsEnabled = false;
                if (setvalue)
                {
                    // For example, records of 300 and 200 show "多账户收款" with 500.
                    double total = 0;
                    foreach (TSettledRecord fr in FMulSettledData)
                        total += fr.Total;
                    Form.edtAccount.Text = "多账户收款";
                    Form.edtAccountTotal.Text = total.ToString();
                }
            }
        }
        // 当收款账号不为空时，修改totalrecord的值
        private void ModifyFirstMutliSettledData()
        {
            // The Tag holds the last selected account record. Without one there is nothing to
            // write back.
            if (Form.edtAccount.Tag == null)
                return;

            // The typed total is parsed before the list is touched.
            double total = Form.edtAccountTotal.Text.StringToTotal();
            var result = Form.edtAccount.Tag as TSettledRecord;
            // A cleared account field blanks the id on the Tag record itself. After
            // LoadFirstSettledData, that record can be the list's first entry.
            if (String.IsNullOrEmpty(Form.edtAccount.Value.ToString()))
                result.ATypeId = "";
            var typeId = result.ATypeId;

            if (FMulSettledData.Count == 1)
            {
                // With one record, a blank account removes it, a non-zero total updates it in
                // place, and a zero total changes nothing.
                if (String.IsNullOrEmpty(typeId))
                    FMulSettledData.RemoveAt(0);
                else if (total != 0)
                {
                    var tempSettleData = FMulSettledData[0] as TSettledRecord;
                    tempSettleData.ATypeId = typeId;
                    tempSettleData.AFullName = result.AFullName;
                    tempSettleData.AComment = result.AComment;
                    tempSettleData.ANamePy = result.ANamePy;
                    tempSettleData.AUserCode = result.AUserCode;
                    tempSettleData.Total = total;
                }
            }
            else if (FMulSettledData.Count == 0)
            {
                // With no records, a new one is added only when there is both an account and a
                // non-zero total. With two or more records nothing is written back.
                if (String.IsNullOrEmpty(typeId) || total == 0)
                    return;
                var temp = new TSettledRecord();
                temp.RowNo = 0;
                temp.Total = total;
                temp.ATypeId = typeId;
                temp.AFullName = result.AFullName;
                temp.AComment = result.AComment;
                temp.ANamePy = result.ANamePy;
                temp.AUserCode = result.AUserCode;
                temp.DlyOrder = 0;
                FMulSettledData.Add(temp);
            }
        }

        internal void DoAccountLostFocus(object sender, EventArgs e)
        {
            // Writes back only while the account field is enabled, which needs 0 or 1 records.
            if (Form.edtAccount.IsEnabled)
                ModifyFirstMutliSettledData();
            // A cleared account name is filled back in from the stored records.
            if (string.IsNullOrEmpty(Form.edtAccount.Text) && BillModifyState != TBillModifyState.BillBrowse)
                LoadFirstSettledData();
        }
        #endregion
    }
}
