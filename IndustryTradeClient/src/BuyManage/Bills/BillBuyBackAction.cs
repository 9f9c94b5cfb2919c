/*
 * Runs a bill form for vchtype 6. It binds header controls to bill title fields, enables buttons
 * and menus from the bill state, modify state and power table, and turns grid rows into BillData
 * for saving. Rows come from four places: a stored bill (LoadBillData), selected vchtype 34 bills
 * (LoadBillBuyData and LoadBillDataFromOther, both through SetBillNdx and SetDetailData), a copy
 * package (LoadCopyData), or the batch picker, which can split one row into several. Settlement
 * accounts are held in FMulSettledData. LoadFirstSettledData mirrors that list into the account
 * fields, and ModifyFirstMutliSettledData writes the fields back into it when they lose focus.
 * Serial numbers in FBillSerialNo become TBillSerialInfo records on save. PackageCopyData packs
 * header, rows, accounts and serials for copying.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.BuyManage;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Selector;
using CommonServer.Bills.Proxy;
using CommonServer.Selector.Proxy;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BuyManage.Bills.BillCheck;
using IndustryTradeClient.BuyManage.Bills.BillSelector;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonClient.Bills.BillByStockNumberSelecor;
using CommonServer.Bills.BillByStockNumberSelecor.Proxy;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using CommonClient.Bills.Subject;

namespace IndustryTradeClient.BuyManage.Bills
{
    /// <summary>
    /// The class serves ColumnSelectorPageParams through SelectorPageParams, and BillFillFuncs
    /// through IsRowEmpty and CalcOneRow. The remaining members override hooks of BillParentAction
    /// or handle events of BillBuyBackForm. Most state lives on FBills, BillSourceInfo,
    /// BillOldBillInfo and the form controls, plus two private fields: FMulSettledData and
    /// oldBTypeId.
    /// </summary>
    public class BillBuyBackAction : BillParentAction<BillBuyBackForm, BillBuyBackServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Passes an already built form to the base class, so CreateForm is not used for this
        /// instance.
        /// </summary>
        public BillBuyBackAction(BillBuyBackForm form)
            : base(form)
        {

        }
        /// <summary>
        /// Leaves the form to the base class, which can obtain one through CreateForm.
        /// </summary>
        public BillBuyBackAction() { }

        /// <summary>
        /// Builds the form from the gaml layout at this relative path. The generic argument fixes
        /// the form type that every Form reference in this class relies on.
        /// </summary>
        protected override BillBuyBackForm CreateForm()
        {
            return GamlReader.LoadForm<BillBuyBackForm>("BuyManage/Bills/BillBuyBack.gaml");
        }

        #region 初始化方法
        /// <summary>
        /// Initializes the form in a fixed order. The title and the header control setup come
        /// first, then the copy and interface menus are built, then ProcessBillOpenType handles the
        /// open mode. AutoBuildSelf and AutoCopySelf run last, once every control exists.
        /// </summary>
        public override void Initialize()
        {
            // vchtype must be set before the base initialization, which reads it.
            FBills.vchtype = 6;
            base.Initialize();
            // The title and the large title label both show the bill name looked up for the
            // vchtype set above.
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.Black;
            Form.dtpGatheringDate.Tag = TLabelWordColor.Black;
            BillModifyState = TBillModifyState.New;
            // The gathering date is blanked here and given the logon default a few lines further
            // down, so the later value is the one left on the form.
            Form.dtpGatheringDate.Text = "";
            // The account total accepts values from -100000000 to 100000000. Entries outside that
            // range are handled by the edit control itself.
            Form.edtAccountTotal.MaxValue = 100000000;
            Form.edtAccountTotal.MinValue = -100000000;
            // The account selector is opened in InOut subject mode.
            Form.edtAccount.SelectorPageParams["Mode"] = TCMSubjectType.InOut;
            Form.dtpGatheringDate.Text = FBills.defaultLogOnDate;
            // Both menus are built before ProcessBillOpenType runs, so they are in place whatever
            // open mode follows.
            CreateBillCopyMenu(Form.pmCopyBill);

            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);

            ProcessBillOpenType();
            AutoBuildSelf();
            AutoCopySelf();
        }
        /// <summary>
        /// Takes over a bill build requested by another page. PageParams must carry ndxData and
        /// details in the shape LoadBillDataFromOther reads. Any other open type returns without
        /// doing anything.
        /// </summary>
        private void AutoBuildSelf()
        {

            if (FBills.openType == TBillOpenType.BillBuild)
            {
                FBills.openType = TBillOpenType.NewBill;
                Form.Dispatcher.BeginInvoke(() =>
                {
                    LoadBillDataFromOther(PageParams);
                    // The bill build runs once only, because openType is reset first. The load is
                    // queued on the dispatcher so it runs after Initialize has finished. The
                    // summary is then taken from the first ndx record.
                    IHashObject ndx = (HashObject)((IList)PageParams["ndxData"])[0];
                    // SetBillNdx has already copied this record's summary. The assignment writes
                    // it again with an empty-string default, so a missing summary shows as blank.
                    if (ndx != null)
                    {
                        Form.edtSummary.Text = ndx.GetValue("summary", "");
                    }
                });
            }
        }

        /// <summary>
        /// Runs when the stock column selector in the grid is set up. The base setup runs first, so
        /// the PTypeID written below replaces any value the base placed there.
        /// </summary>
        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridKtypeSelectorColumnInit(sender, e);
            SelectorColumn column = sender as SelectorColumn;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // The stock selector is filtered by the product of the selected row, or by an empty id
            // when no row is selected.
            column.SelectorPageParams["PTypeID"] = rowData == null ? string.Empty : rowData.GetValue<string>("ptypeid");
        }

        /// <summary>
        /// Resetting the bill also drops every settlement account and restores the logon default
        /// gathering date. Because the list is empty at that point, LoadFirstSettledData shows the
        /// zero-record state: an empty account and a total of 0.
        /// </summary>
        protected override void ClearBillData()
        {
            base.ClearBillData();
            FMulSettledData.Clear();
            Form.dtpGatheringDate.Text = FBills.defaultLogOnDate;
            LoadFirstSettledData();
        }

        /// <summary>
        /// Replaces the XML builder and the checker for this bill. FormatBillXml later casts
        /// FBillXml to BillBuyBackXml, which only works because of the assignment below.
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            // The XML builder takes the vchtype current at this moment, so vchtype must already be
            // set when this runs.
            FBillXml = new BillBuyBackXml(FBills.vchtype);
            FBillChecker = new BillBuyBackChecker(FBills, this.Form);
        }
        /// <summary>
        /// Gives the base class the concrete controls for bill number, bill date, audit image, mark
        /// image, auditor label, print count label and pop-tip check box. The base code reaches
        /// these controls through the fields set here.
        /// </summary>
        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            billNumberEdit = this.Form.edtBillNumber;
            billDateEdit = this.Form.edtBillDate;
            imageAudit = this.Form.imgAudit;
            imageBillMark = this.Form.imgBillMark;
            lbAuditor = this.Form.lbAuditor;
            lbPrintCount = this.Form.lbPrintCount;
            ckShowPopTip = this.Form.ckbShowPopTip;
        }
        /// <summary>
        /// Recomputes every button and menu state from BillModifyState, BillState, BillUseAuditing,
        /// the power table and the last-year and rejected flags. Each control is first derived from
        /// the states. Later lines mostly AND in further limits, so moving a later line above an
        /// earlier assignment can widen what is enabled.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // Save is allowed only while editing, or in check mode for PrepaidWithAdditional,
            // Verify and Verifying bills. The save power is applied further down.
            Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.Modify || (BillModifyState == TBillModifyState.Check && (BillState == TBillState.PrepaidWithAdditional || BillState == TBillState.Verify || BillState == TBillState.Verifying));
            // The save menu item mirrors the save button. It is copied again after the save power
            // is applied further down.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Cancel is enabled in modify and check modes. Modify and delete require it to be off,
            // so an enabled cancel also blocks those two buttons.
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.Modify || BillModifyState == TBillModifyState.Check;
            if (BillUseAuditing)
            {
                // By De Morgan, with auditing on, save-to-draft is enabled when save is enabled or
                // the state is PrepaidWithAdditional, Verifying, UnVerify or Verify. For example,
                // a Verifying bill in browse mode, with save disabled, still gets the menu. The
                // check reads the save state before the save power is applied, so a missing save
                // power alone does not disable it.
                Form.meSaveToDraft.IsEnabled = !(!Form.meSaveBill.IsEnabled && BillState != TBillState.PrepaidWithAdditional && (BillState != TBillState.Verifying && BillState != TBillState.UnVerify)) || BillState == TBillState.Verify;
                // With auditing on, modifying needs a Verify bill and the add-over power, or a
                // PrepaidWithAdditional bill and the over power. It is further limited to browse
                // mode, no cancel available, and a bill not in its end state.
                Form.btnModify.IsEnabled = !(BillState != TBillState.Verify || !PowerDetail.Detail[FuncDetailPowers.FDP_BillModify_AddOver_CannotModify]) || BillState == TBillState.PrepaidWithAdditional && PowerDetail.Detail[FuncDetailPowers.FDP_BillModify_Over_CannotModify];
                // Here the cancel check, the first-pass power result and the end state are
                // combined. The next line then limits the result to browse mode.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.Verify || BillState == TBillState.PrepaidWithAdditional) && BillModifyState == TBillModifyState.Browse;
                if (BillState == TBillState.Verifying) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                // Without auditing, save-to-draft is enabled when save is enabled and the state is
                // not UnVerify, or when the state is PrepaidWithAdditional or Verifying. For
                // example, an UnVerify bill in modify mode gets no draft menu, even though save is
                // enabled.
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled || BillState == TBillState.UnVerify) && BillState != TBillState.PrepaidWithAdditional) || BillState == TBillState.Verifying;
                // Without auditing, the same rule applies to Verifying instead of Verify, and at
                // least one of the two modify powers must be granted.
                Form.btnModify.IsEnabled = !(BillState != TBillState.Verify && BillState != TBillState.Verifying || !PowerDetail.Detail[FuncDetailPowers.FDP_BillModify_AddOver_CannotModify]) || (BillState == TBillState.PrepaidWithAdditional) && PowerDetail.Detail[FuncDetailPowers.FDP_BillModify_Over_CannotModify];
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.FDP_BillModify_AddOver_CannotModify] || PowerDetail.Detail[FuncDetailPowers.FDP_BillModify_Over_CannotModify]) && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.Verifying || BillState == TBillState.PrepaidWithAdditional) && BillModifyState == TBillModifyState.Browse;
                // A Verifying bill in a closed period (isEndPeriod) cannot be modified. A
                // PrepaidWithAdditional bill is not affected by this check.
                if (BillState == TBillState.Verifying) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }

            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.FDP_BillSave];
            // The menu item is copied once more so it matches the power-checked button.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;

            // Delete is offered only when there is nothing to cancel, the state is one of those
            // listed, and the delete power is granted.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && BillState.In(new TBillState[] { TBillState.Verify, TBillState.PrepaidWithAdditional, TBillState.UnVerify, TBillState.Verifying, TBillState.Intf }) && PowerDetail.Detail[FuncDetailPowers.FDP_BillDelete];
            // Loading from other bills is allowed in New, Modify and Check modes, so it is off in
            // Browse and Unknown.
            Form.btnLoadFromOther.IsEnabled = ((BillModifyState == TBillModifyState.Modify || BillModifyState == TBillModifyState.Check) || BillModifyState == TBillModifyState.New);
            // Printing needs the print power and any modify state other than New and Unknown.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.FDP_BillPrint] && BillModifyState != TBillModifyState.New && BillModifyState != TBillModifyState.Unknown;
            // Building another bill needs a Verifying bill shown in browse mode. The three build
            // handlers do not check this themselves.
            Form.btnBuildBill.IsEnabled = BillState == TBillState.Verifying && BillModifyState == TBillModifyState.Browse;
            // Copying needs the new-bill power, browse mode and one of the five listed states.
            Form.btnCopyBill.IsEnabled = BillState.In(new TBillState[] { TBillState.Verifying, TBillState.Verify, TBillState.UnVerify, TBillState.Imported, TBillState.Intf }) && BillModifyState==TBillModifyState.Browse && PowerDetail.Detail[FuncDetailPowers.FDP_BillNew];
            // The RPProcess menu depends on the state only, with no modify-state check.
            // DobtnRPProcessClick separately demands the money power.
            Form.meRPProcess.IsEnabled = BillState == TBillState.Verifying || BillState == TBillState.NotApproved || BillState == TBillState.Settled;
            // Viewing the voucher needs its power, browse mode and one of the five listed states.
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.FDP_CheckVoucherOfBill] && BillModifyState == TBillModifyState.Browse && (BillState == TBillState.Verifying || BillState == TBillState.NotApproved || BillState == TBillState.Settled || BillState == TBillState.Accounted || BillState == TBillState.Be_Deleted);
            // Without the money power, the account fields are hidden along with the menu.
            // DobtnAccountClick and InitPrintMasterData check the same power.
            Form.meAccount.IsEnabled = PowerDetail.Detail[FuncDetailPowers.FDP_BillUseMoney];
            Form.edtAccount.IsVisible = Form.meAccount.IsEnabled;
            Form.edtAccountTotal.IsVisible = Form.meAccount.IsEnabled;

            // With auditing on, the audit button is always shown and enabled. Its main action and
            // the three audit menu items are then limited by state, and the last-year and rejected
            // checks below narrow them further.
            if (BillUseAuditing)
            {
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                // The main audit action needs browse mode, a Verify or UnVerify bill, and a bill
                // not in its end state. The audit menu item follows it.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.Browse && (BillState == TBillState.Verify || BillState == TBillState.UnVerify) && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Unauditing needs browse mode, a Verifying or UnVerify bill, and a bill not in
                // its end state.
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.Browse && (BillState == TBillState.Verifying || BillState == TBillState.UnVerify) && !FBills.isEndState;
                // Re-auditing accepts Verify, Verifying and UnVerify bills in browse mode that are
                // not in their end state.
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.Browse && BillState.In(TBillState.Verify, TBillState.Verifying, TBillState.UnVerify) && !FBills.isEndState;
            }
            else
            {
                // Without auditing only visibility is changed. The enabled flags keep their
                // earlier values and are still ANDed with the last-year and rejected checks below.
                Form.btnAuditing.IsVisible = false;
            }
            // Bills of the previous year can never be modified or audited. Rejected bills also
            // cannot be audited, unaudited or re-audited.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;

            // Outside browse mode, the account fields are re-enabled to match the settlement
            // count, without overwriting their values.
            if (BillModifyState != TBillModifyState.Browse)
                LoadFirstSettledData(false);
        }

        /// <summary>
        /// Links each bill title property to the control that edits it, including the sixteen
        /// user-defined header fields. SetBillTitle later reads displayName from the same entries
        /// to label these controls.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;
            // Each Controls assignment links a title entry to its control, so code working through
            // FBills.BillTitles reaches that field. A property left unassigned has no control
            // linked here.
            FBills.BillTitles[TBillTitleProperty.BillDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.Number].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.SupplyKey].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.SettleBType].Controls = Form.edtSettleBType;
            FBills.BillTitles[TBillTitleProperty.DepKey].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.EmpKey].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.StockKey].Controls = Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.Summary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.GatheringDate].Controls = Form.dtpGatheringDate;
            FBills.BillTitles[TBillTitleProperty.AccountTypeID].Controls = Form.edtAccount;
            FBills.BillTitles[TBillTitleProperty.AccountTotal].Controls = Form.edtAccountTotal;

            // The sixteen user-defined entries map one to one onto edtUserDefined01 to
            // edtUserDefined16, matching the labels set in SetBillTitle.
            FBills.BillTitles[TBillTitleProperty.BillUserDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.BillUserDefined16].Controls = Form.edtUserDefined16;
        }

        /// <summary>
        /// The base call runs first. The top image button panel then goes into userDefinedPanel
        /// when that exists and into hbImgBtn2 otherwise, never into both.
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
        /// After the base titles are set, each of the sixteen user-defined header fields takes the
        /// displayName of its title entry as its label.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.BillUserDefined16].displayName;
        }
        /// <summary>
        /// Builds the grid context menu from scratch. Each item carries a TBillPopupItem tag, which
        /// DoMainGridPopopMenuLoaded switches on to enable or hide the item. BeginGroup starts a
        /// new group at the first product item, the first row item, the first fill item and the
        /// stock item.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, Galbenia.Windows.Controls.XWGridPopopMenuEventArgs e)
        {
            MenuItem item;
            item = new MenuItem();
            item.Text = "存货";
            item.Tag = TBillPopupItem.TBillPopupItem_Basic;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "存货图片";
            item.Tag = TBillPopupItem.TBillPopupItem_Basic;
            item.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(item);

            // The SerialNo tag has no case in DoMainGridPopopMenuLoaded, so this item keeps its
            // default enabled and visible state in every mode.
            item = new MenuItem();
            item.Text = "序列号";
            item.Tag = TBillPopupItem.TBillPopupItem_SerialNo;
            item.Click += new EventHandler(DobtnSerialNoClick);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "前插一行";
            item.Tag = TBillPopupItem.TBillPopupItem_AddOneRowUp;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "后插一行";
            item.Tag = TBillPopupItem.TBillPopupItem_AddOneRowDown;
            item.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.TBillPopupItem_DeleteOneRow;
            item.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "整列填充";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.TBillPopupItem_FillAllRow;
            item.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.TBillPopupItem_FillEmptyRow;
            item.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.TBillPopupItem_ClearAllRow;
            item.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(item);

            // CurrGoodsStock also has no case in the loaded handler, so the stock item stays
            // available in browse mode too.
            item = new MenuItem();
            item.Text = "当前库存";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.TBillPopupItem_CurrGoodsStock;
            item.Click += new EventHandler(DoCurrGoodsStockMenuClick);
            e.PopupMenu.Items.Add(item);
        }

        /// <summary>
        /// Adjusts the items after the base handler. Items whose Tag is not a TBillPopupItem are
        /// skipped. Basic, Award, BatAddDeductGift and BatSetTotalDiscRatio fall through with no
        /// change, and tags with no case are also left as they are.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, Galbenia.Windows.Controls.XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            MenuItem item;
            foreach (object obj in e.PopupMenu.Items)
            {
                item = (MenuItem)obj;
                // The type check guards the cast in the switch, because menu items may carry tags
                // of other types.
                if (item.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)item.Tag)
                    {
                        case TBillPopupItem.TBillPopupItem_Basic:
                            break;
                        case TBillPopupItem.TBillPopupItem_Award:
                            break;
                        case TBillPopupItem.TBillPopupItem_BatAddDeductGift:
                            break;
                        case TBillPopupItem.TBillPopupItem_BatSetTotalDiscRatio:
                            break;
                        case TBillPopupItem.TBillPopupItem_AddOneRowUp:
                        case TBillPopupItem.TBillPopupItem_AddOneRowDown:
                        case TBillPopupItem.TBillPopupItem_DeleteOneRow:
                            // Row insert and delete are disabled while browsing.
                            item.IsEnabled = !(BillModifyState == TBillModifyState.Browse);
                            break;
                        case TBillPopupItem.TBillPopupItem_FillAllRow:
                        case TBillPopupItem.TBillPopupItem_FillEmptyRow:
                        case TBillPopupItem.TBillPopupItem_ClearAllRow:
                            // Each fill item is first made visible and enabled, and only the check
                            // below can turn it off again.
                            item.IsVisible = true;
                            item.IsEnabled = true;
                            // Fill and clear are hidden for read-only, basic or hidden-fill
                            // columns and in browse mode. The focused column must therefore be set
                            // whenever this menu opens.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.Browse || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                item.IsVisible = false;
                                item.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the form from a stored bill. The header comes from the first ndxData record, rows
        /// from details, settlement accounts from detailsfoot, and then serial numbers. The bill
        /// state is reset from the draft field before the grid is filled, and AfterLoadBill runs
        /// last with the same draft value.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            // Only the first ndxData record is read, and the list must hold at least one.
            HashObject ndxData = (HashObject)billData.GetValue<IList>("ndxData")[0];
            Form.edtBillDate.Text = ndxData.GetValue<string>("date");
            Form.edtBillNumber.Text = ndxData.GetValue<string>("number");
            // Each header id is taken only when its display name is present. A missing name leaves
            // the id empty, so no dangling id is shown.
            Form.edtBType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("bfullname")) ? "" : ndxData.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxData.GetValue<string>("bfullname");
            Form.edtSettleBType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("settlebfullname")) ? "" : ndxData.GetValue<string>("settlebtypeid");
            Form.edtSettleBType.Text = ndxData.GetValue<string>("settlebfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("efullname")) ? "" : ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            // The DType value comes from projectid here and in SetBillNdx, while the copy package
            // carries it as dtypeid.
            Form.edtDType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("dfullname")) ? "" : ndxData.GetValue<string>("projectid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtKType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("kfullname")) ? "" : ndxData.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndxData.GetValue<string>("kfullname");
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            Form.dtpGatheringDate.Text = ndxData.GetValue<string>("gatheringdate");
            LoadUserDefineData(ndxData);
            // inputno is kept on FBills so DisposeBillData can send it back when a stored bill is
            // saved again.
            FBills.inputno = ndxData.GetValue<string>("inputno");
            // AuditLeveal is read as an int from auditleveal.
            AuditLeveal = ndxData.GetValue<int>("auditleveal");
            // The source vchtype and vchcode are restored, so source rules apply to the loaded
            // bill, such as the vchtype 34 locks in ColumnCanModify and the clean-up in
            // DoBTypeSelected.
            BillSourceInfo.bsiVchtype = ndxData.GetValue<int>("sourcevchtype");
            BillSourceInfo.bsiVchCode = ndxData.GetValue<int>("sourcevchcode");
            // The source timestamp is not kept when a stored bill is loaded.
            BillSourceInfo.bsiTimeStamp = 0;
            // BillOldBillInfo keeps the stored date, number, input name and timestamp.
            // FormatBillXml sends obTimeStamp back with the save for every state except
            // PrepaidWithAdditional.
            BillOldBillInfo.obDate = ndxData.GetValue<string>("date");
            BillOldBillInfo.obNumber = ndxData.GetValue<string>("number");
            BillOldBillInfo.obInputName = ndxData.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = ndxData.GetValue<int>("timestamp");
            // The draft value sets the bill state before the rows are refreshed, and AfterLoadBill
            // reads the same value again at the end.
            ReSetBillState(ndxData.GetValue<int>("draft"));
            IList details = billData.GetValue<IList>("details");
            // The raw details pass through SetBackDetailData before they are shown in the grid.
            FBillXml.SetBackDetailData(details);
            Form.MainGrid.Refresh(details);
            // Accounts left from a previous bill are dropped before the new list is read.
            FMulSettledData.Clear();
            IList mulSettledDatas = billData.GetValue<IList>("detailsfoot");
            // The settlement accounts ("detailsfoot") are rebuilt here, one TSettledRecord per
            // row. An absent or empty list leaves no accounts.
            if (mulSettledDatas != null && mulSettledDatas.Count > 0)
            {
                for (int i = 0; i < mulSettledDatas.Count; i++)
                {
                    // Each entry is read as a HashObject. Its six fields become one
                    // TSettledRecord, appended in list order, so the first record is the one
                    // LoadFirstSettledData shows when there is only one.
                    IHashObject detailsFootRecord = mulSettledDatas[i] as HashObject;
                    TSettledRecord settledRecord = new TSettledRecord();
                    settledRecord.ATypeId = detailsFootRecord.GetValue<string>("atypeid");
                    settledRecord.AUserCode = detailsFootRecord.GetValue<string>("ausercode");
                    settledRecord.AFullName = detailsFootRecord.GetValue<string>("afullname");
                    settledRecord.ANamePy = detailsFootRecord.GetValue<string>("anamepy");
                    settledRecord.AComment = detailsFootRecord.GetValue<string>("acomment");
                    settledRecord.Total = detailsFootRecord.GetValue<double>("total");
                    FMulSettledData.Add(settledRecord);
                }
            }
            // One account fills the fields, none clears them, and several show the combined total.
            LoadFirstSettledData();
            // The serial list is read with a null default, so a bill without serialdata still
            // loads.
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null), true);
            // Units are reapplied only after the grid has been filled from details.
            RefreshGridData();
            AfterLoadBill(ndxData.GetValue<int>("draft"));
        }
        /// <summary>
        /// Walks every grid record. Each row with a product goes through ResetUnit and is written
        /// back with ModifyRowData, so unit-dependent values match the unit stored on the row.
        /// </summary>
        private void RefreshGridData()
        {
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject rowData = Form.MainGrid.GetRowData(i);
                // Rows without a product are skipped when units are reapplied, including a
                // trailing blank row.
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcfPtypeid].szDataBaseName)))
                {
                    continue;
                }
                ResetUnit(Form.MainGrid, rowData);
                Form.MainGrid.ModifyRowData(i, rowData, true);
            }
        }

        /// <summary>
        /// Prepares FBillXml and produces the XML for the given process type. State, settlement
        /// data and timestamp must be set before FormatAllXml runs, and FormatAllXml also receives
        /// the serial list built by LoadBillSerialInfo for the same data.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            // The settlement list passes through HookBillSettleData together with FBills and the
            // draft flag, and the hook's result is what is sent.
            FBillXml.BillState = BillState;
            ((BillBuyBackXml)FBillXml).MulSettleData = ClientCommonLibrary.Common.HookObject.HookBillSettleData(FBills, this.FMulSettledData, ABillData.draft);
            // A PrepaidWithAdditional bill is sent with timestamp 0. Every other state sends the
            // timestamp read when the bill was loaded.
            if (BillState != TBillState.PrepaidWithAdditional)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;
            // LoadBillSerialInfo is called here with the data being formatted, so the serials
            // match the lines as they stand at save time.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// Builds one TBillSerialInfo for each serial number of each qualifying detail line.
        /// Serials are looked up in FBillSerialNo by the line's serialguid. For example, a line
        /// with qty 3 and three stored serials gives three records, each with InOut -1.
        /// </summary>
        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            List<TBillSerialInfo> result = base.LoadBillSerialInfo(billData);
            // The base result is discarded. The list is rebuilt from lines that have a serial
            // guid, serial management enabled, a non-zero quantity and an entry in FBillSerialNo.
            result.Clear();
            foreach (BillDetail detail in billData.Details)
            {
                if (string.IsNullOrEmpty(detail.serialguid))
                    continue;
                if (detail.manageserialno == 0)
                    continue;
                // A quantity within 0.00001 of zero counts as zero, so its serials are not sent.
                if (Math.Abs(detail.qty) < 0.00001)
                    continue;
                List<TBillSerialNo> list;
                if (!FBillSerialNo.TryGetValue(detail.serialguid, out list))
                    continue;
                for (int i = 0; i < list.Count; i++)
                {
                    TBillSerialNo serialNo = list[i];
                    TBillSerialInfo info = new TBillSerialInfo();
                    // Bill, line, product, stock, custom, batch, date and position values come
                    // from the detail line, while SN and Comment come from the serial entry.
                    info.VchCode = billData.vchcode;
                    info.VchType = FBills.vchtype;
                    info.DlyOrder = detail.dlyorder;
                    info.PtypeId = detail.ptypeid;
                    info.KtypeId = detail.ktypeid;
                    info.Custom1 = detail.ftypeid;
                    info.Custom2 = detail.stypeid;
                    info.Custom3 = detail.c3typeid;
                    info.Custom4 = detail.c4typeid;
                    info.BlockNo = detail.blockno;
                    info.ProDate = detail.prodate;
                    info.Position = detail.position;
                    info.SN = serialNo.SerialNo;
                    info.Comment = serialNo.Comment;
                    // The serial direction follows the sign of the quantity. A positive return
                    // quantity gives InOut -1, and a negative one gives +1.
                    if (detail.qty > 0)
                        info.InOut = -1;
                    else
                        info.InOut = 1;
                    info.RowNo = detail.rowNo;
                    info.UsedType = detail.usedtype;
                    info.SourceVchCode = detail.sourcevchcode;
                    info.SourceVchType = detail.sourcevchtype;
                    info.SourceDlyOrder = detail.sourcedlyorder;
                    result.Add(info);
                }
            }
            return result;
        }
        /// <summary>
        /// Turns the base BillData into the data sent for saving. Header values are set first, then
        /// DisposeGridData converts each line to base units and rounds it, and last the header
        /// stock may be filled from the rows. The same object is returned and saved.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            // The base result is edited in place and returned.
            BillData newData = base.DisposeBillData(billData);

            #region 设置初始化参数
            // The accounting period is the month number of the bill date (1 to 12).
            newData.period = newData.billdate.Month;
            // The existing input number is kept only for bills already stored as real bills. New,
            // draft and PrepaidWithAdditional bills are sent without it.
            if (BillState != TBillState.Draft && BillState != TBillState.New && BillState != TBillState.PrepaidWithAdditional)
                newData.inputno = FBills.inputno;
            // The header total is SumTaxTotal.
            newData.total = SumTaxTotal;
            // appoint and attach are set to 1 for every save of this bill.
            newData.appoint = 1;
            newData.attach = 1;
            #region 源单代码，类型，从属性中获取，解决先选择源单，再点击生成单据的问题
            //需求改为，采购订单生成业务单据时，源单代码，类型，直接覆盖原单据的源单参数
            newData.sourcevchcode = BillSourceInfo.bsiVchCode;
            newData.sourcevchtype = BillSourceInfo.bsiVchtype;
            newData.sourcetimestamp = BillSourceInfo.bsiTimeStamp;
            #endregion
            #endregion
            // DisposeGridData returns, through these references, the first non-empty row stock
            // with its name and the count of rows left without a stock. rowIndex only numbers the
            // lines.
            string firstKtypeId = "";
            string firstKFullName = "";
            int emptyCount = 0;
            int rowIndex = 0;
            // Example: rows with stocks A, A and B under a blank header give a header stock of A.
            // If one row has no stock, emptyCount is 1 and the header stays blank.
            DisposeGridData(billData, newData, ref firstKtypeId, ref firstKFullName, ref emptyCount, ref rowIndex);

            // The header stock is taken from the first row stock only when every row has a stock
            // and the header has none.
            if ((newData.ktypeid.Equals(string.Empty) || string.IsNullOrEmpty(Form.edtKType.Text)) && emptyCount == 0 && !string.IsNullOrEmpty(firstKtypeId))
            {
                Form.edtKType.Value = firstKtypeId;
                Form.edtKType.Text = firstKFullName;
                newData.ktypeid = firstKtypeId;
            }
            return newData;
        }
        /// <summary>
        /// 数据集处理部分【采购退货（单据基础类型?）】
        /// </summary>
        /// <remarks>其他没有传入的数据，为默认值或不设置</remarks>
        /// <param name="billData">待处理的数据集</param>
        private void DisposeGridData(BillData billData, BillData newData, ref string firstKtypeId, ref string firstKFullName, ref int emptyCount, ref int rowIndex)
        {
            // The stock column check runs once for all rows.
            bool ktypeColCanEdit = BillFunction.CheckKtypeColExists(Form.MainGrid);
            foreach (BillDetail detail in billData.Details)
            {
                // rowIndex counts every submitted detail, including rows that are later cleared to
                // zero prices.
                rowIndex++;
                // custom5 receives the 1-based position of the line in the submitted details.
                detail.custom5 = rowIndex.ToString();
                // With no editable stock column, a row's stock is blanked outside browse mode, and
                // the next fallback then replaces it with the header stock.
                detail.ktypeid = !ktypeColCanEdit && BillModifyState != TBillModifyState.Browse ? "" : detail.ktypeid;
                // The grid price fields keep the prices as entered. The unit conversion below
                // changes only price, discountprice and taxprice.
                detail.gridprice = detail.price;
                detail.griddiscountprice = detail.discountprice;
                detail.gridtaxprice = detail.taxprice;
                // Every line takes the header supplier.
                detail.btypeid = newData.btypeid;
                // Rows without their own stock inherit the header stock id.
                detail.ktypeid = detail.ktypeid.Equals(string.Empty) ? newData.ktypeid : detail.ktypeid;
                // usedtype 1 and groupId 0 are set on every saved line.
                detail.usedtype = 1;
                detail.groupId = 0;
                // A zero unit rate is treated as 1, so the unit divisions below never divide by
                // zero.
                detail.unitrate1 = detail.unitrate1 == 0 ? 1 : detail.unitrate1;

                // Lines of a bill in the PrepaidWithAdditional state are sent with dlyorder 0, so
                // they are saved as fresh lines.
                if (BillState == TBillState.PrepaidWithAdditional)
                    detail.dlyorder = 0;

                // Unit 2 converts through unitrate1 and unit 3 through unitrate2. For example,
                // unit 2 with rate 12 and price 120 gives a base price of 10. Cost price is also
                // rounded at this step.
                if (detail.unit == 2)
                {
                    detail.qty = detail.qty.ToQty() * detail.unitrate1;
                    detail.price = detail.price / detail.unitrate1;
                    detail.discountprice = detail.discountprice / detail.unitrate1;
                    detail.taxprice = detail.taxprice / detail.unitrate1;
                    detail.costprice = (detail.costprice / detail.unitrate1).ToPrice();
                }
                else if (detail.unit == 3)
                {
                    // Unit 3 follows the same steps with unitrate2. For example, rate 100 and
                    // price 500 give a base price of 5.
                    detail.qty = detail.qty.ToQty() * detail.unitrate2;
                    detail.price = detail.price / detail.unitrate2;
                    detail.discountprice = detail.discountprice / detail.unitrate2;
                    detail.taxprice = detail.taxprice / detail.unitrate2;
                    detail.costprice = (detail.costprice / detail.unitrate2).ToPrice();
                }

                // Blank stocks are counted after the header fallback, so a row counts as empty
                // only when the header stock is blank too.
                if (detail.ktypeid.Equals(string.Empty))
                    emptyCount++;
                else
                {
                    if (firstKtypeId.Equals(string.Empty))
                    {
                        firstKtypeId = detail.ktypeid;
                        firstKFullName = detail.kfullname;
                    }
                }
                // The saved quantity is the rounded base quantity taken from baseqty.
                detail.qty = detail.baseqty.ToQty();
                // Auxiliary, done and amount fields are rounded with ToQty and ToTotal, and
                // freedom14 to 16 with ToNumFreeDom, so the values saved match their display
                // precision.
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

                // Bill types listed in DynamicPriceBitVchtypes round prices with tax-price
                // precision. All others use normal price precision.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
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
                //数量为0的单价清0
                if (Math.Abs(detail.qty) < 0.00001)
                {
                    detail.price = 0;
                    detail.discountprice = 0;
                    detail.taxprice = 0;
                    detail.settleprice = 0;
                }
            }
        }

        #region 单元格项目选择
        /// <summary>
        /// A new BillBuyBackGridSelector is built for the owning grid, FBills and the form on each
        /// call, and the product column selection is handed to it.
        /// </summary>
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            BillBuyBackGridSelector ptypeColumnSelector = new BillBuyBackGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, this.Form);
            ptypeColumnSelector.DoPtypColumnSelected(sender);
        }

        /// <summary>
        /// Fills the selector parameters when the selector button of a grid column is clicked. The
        /// product columns get their own SelectOption list, and every column then receives vchtype,
        /// dates, stock, supplier, filter text and realvchtype.
        /// </summary>
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;

            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                // A row with no product yet gets the wider option set. Both cases then add AddCond
                // and PopOrder.
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = (new List<BaseSelectOption>() { BaseSelectOption.FixupVchClause, BaseSelectOption.PageByCondition, BaseSelectOption.AttDefined02 });
                else
                    column.SelectorPageParams["SelectOption"] = (new List<BaseSelectOption>() { BaseSelectOption.PageByCondition });

                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.AddCond);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.PopOrder);
            }
            else
                column.SelectorPageParams["SelectOption"] = (new List<BaseSelectOption>() { BaseSelectOption.PageByCondition });

            // Both billDate and billdate are set to the same bill date text.
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The row stock wins only when the grid has a stock column and the row has a stock
            // set. Otherwise the header stock is used.
            column.SelectorPageParams["ktypeid"] = BillFunction.CheckKtypeColExists(Form.MainGrid) //列可以编辑
                && rowData != null
                && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")) ? rowData.GetValue<string>("ktypeid") : this.Form.edtKType.Value;
            column.SelectorPageParams["btypeid"] = Form.edtBType.Value;
            // Typed text is passed as the filter only when it was changed, and otherwise the
            // filter is empty.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            // realvchtype is sent next to vchtype.
            column.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            column.SelectorPageParams["billdate"] = billDateEdit.Text;
        }
        #endregion

        #region 单元格各种验证,除了业务代码完成的， 每个单据特有的有特有的业务需要特有对待
        /// <summary>
        /// Cancels the edit whenever ColumnCanModify returns false for that column, row index and
        /// row data.
        /// </summary>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            string columnName = e.Column.DataField;
            IHashObject rowData = (IHashObject)e.RowData;

            // The same rule is public as ColumnCanModify, so code outside the grid event can ask
            // before it writes a cell.
            if (!ColumnCanModify(e.Column, e.RowIndex, rowData))
                e.Cancel = true;
        }

        /// <summary>
        /// 检测某个列是不可编辑。主要根据从界面上获取的列名称，对某个公式的计算结果进行检测，
        /// 得出该列是否可编辑
        /// </summary>
        /// <param name="column">列</param>
        /// <param name="rowIndex"></param>
        /// <param name="data">row的数据</param>
        /// <returns>返回true说明该列可以被编辑</returns>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            //不满足基本条件不编辑
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;
            //存货
            string columnName = column.DataField;
            // Every column other than product and stock code or name needs a product on the row
            // before it can be edited.
            if (columnName != "pusercode" && columnName != "pfullname" && columnName != "kusercode" && columnName != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }

            //辅助单位数量
            if (columnName.Equals(FBills.BillMainFields[TBillColumnNumField.bcfFuZhuQty].szDataBaseName))
            {
                // For the first auxiliary quantity the final word lies with
                // BillFunction.CheckQtyFuZhu1CanModify, and for the second with
                // CheckQtyFuZhu2CanModify.
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data))
                    return false;
            }
            //第二辅助单位数量
            if (columnName.Equals(FBills.BillMainFields[TBillColumnNumField.bcfFuZhuQty2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data))
                    return false;
            }
            // Batch number, production date and valid date are editable only on batch-managed rows
            // (group id not 0). Each custom column is editable only when its control flag is
            // non-zero.
            if ((columnName.Equals(FBills.BillMainFields[TBillColumnNumField.bcfBlockNo].szDataBaseName) ||
                    columnName.Equals(FBills.BillMainFields[TBillColumnNumField.bcfProDate].szDataBaseName) ||
                        columnName.Equals(FBills.BillMainFields[TBillColumnNumField.bcfValidDate].szDataBaseName)) &&
                            data != null &&
                           (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcfGroupId].szDataBaseName, 0) == 0))
                return false;
            else if (columnName.Equals("ct1fullname") && data != null &&
                           (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcfUserDefinedCtl01].szDataBaseName, 0) == 0))
                return false;
            else if (columnName.Equals("ct2fullname") && data != null &&
                           (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcfUserDefinedCtl02].szDataBaseName, 0) == 0))
                return false;
            else if (columnName.Equals("c3typeid") && data != null &&
                           (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcfUserDefinedCtl03].szDataBaseName, 0) == 0))
                return false;
            else if (columnName.Equals("c4typeid") && data != null &&
                           (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcfUserDefinedCtl04].szDataBaseName, 0) == 0))
                return false;
            else
            {
                // On rows linked to a vchtype 34 source line, product, custom fields, batch number
                // and production date are locked, so the row stays tied to its source line.
                if (((BillSourceInfo.bsiVchtype == 34) && (data != null) && (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcfSourceDlyOrder].szDataBaseName, 0) > 0)))
                {
                    if ((columnName == "pusercode") || (columnName == "pfullname") || (columnName == "ct1fullname") ||
                         (columnName == "ct2fullname") || (columnName == "c3typeid") || (columnName == "c4typeid") ||
                            (columnName == FBills.BillMainFields[TBillColumnNumField.bcfBlockNo].szDataBaseName) || (columnName == FBills.BillMainFields[TBillColumnNumField.bcfProDate].szDataBaseName))
                        return false;
                }
                //判断是否可以修改单价金额
                if (columnName == FBills.BillMainFields[TBillColumnNumField.bcfPrice].szDataBaseName || columnName == FBills.BillMainFields[TBillColumnNumField.bcfDiscountPrice].szDataBaseName || columnName == FBills.BillMainFields[TBillColumnNumField.bcfTaxPrice].szDataBaseName)
                {
                    // Price columns are read-only while the quantity is zero (within 1e-7).
                    // DisposeGridData clears those prices on save anyway.
                    if (data == null || Math.Abs(AppUtils.ToDouble(data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcfQty].szDataBaseName, 0.0))) < 0.0000001)
                        return false;
                }
                // Reaching this line means no rule rejected the column.
                return true;
            }

        }
        #endregion

        #region 单元格的各种变化的方法
        /// <summary>
        /// Reacts to a selector column changed by typing. Each case acts only when the row had an
        /// id and the edited text is now empty, that is, when the user cleared a chosen value.
        /// </summary>
        public override void DoSelectionColumnChange(object sender, Galbenia.Windows.Controls.ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            //如果是选择器回传的值，直接退出，不进行任何操作
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = column.OwningGrid as XWGrid;
            // Columns with no case, such as prices and quantities, need nothing here after the
            // base handler.
            switch (column.DataField)
            {
                case "pusercode":
                case "pfullname":
                    if (!String.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        // Clearing the product text on a row that had a product empties the whole
                        // row.
                        if (String.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    break;

                case "kusercode":
                case "kfullname":
                    if (!String.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid"))) //有值
                    {
                        if (String.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField))) //选择器清空时
                        {
                            IHashObject selectRowData = grid.SelectedRowData;
                            selectRowData["ktypeid"] = "";
                            selectRowData["kusercode"] = "";
                            selectRowData["kfullname"] = "";
                            // Clearing the stock keeps the row when it has a product, so the stock
                            // can be chosen again. A row without a product is emptied.
                            if (!String.IsNullOrEmpty(selectRowData.GetValue<string>("ptypeid")))//之前选中存货之后修改仓库选择器为空，此时如果出现验证则使仓库重新可以编辑
                            {
                                grid.ModifySelectedRowData(selectRowData);
                            }
                            else
                            {
                                grid.ModifySelectedRowData(null);
                            }
                        }
                    }
                    break;
                // Clearing the first custom column empties ftypeid and its name and keeps the rest
                // of the row.
                case "ct1fullname":
                    if (!String.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid"))) //有值
                    {
                        if (String.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField))) //选择器清空时
                        {
                            IHashObject selectRowData = grid.SelectedRowData;
                            selectRowData["ftypeid"] = "";
                            selectRowData["ct1fullname"] = "";
                            grid.ModifySelectedRowData(selectRowData);
                        }
                    }
                    break;
                // Clearing the second custom column empties stypeid and its name in the same way.
                case "ct2fullname":
                    if (!String.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid"))) //有值
                    {
                        if (String.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField))) //选择器清空时
                        {
                            IHashObject selectRowData = grid.SelectedRowData;
                            selectRowData["stypeid"] = "";
                            selectRowData["ct2fullname"] = "";
                            grid.ModifySelectedRowData(selectRowData);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
        #endregion

        #region 生成，下查，复制
        #region 採购开票
        /// <summary>
        /// Asks the service for data to build a vchtype 46 bill from this one, then opens the new
        /// bill through BillInterFace.AllBuildBill. The result object itself serves as the new
        /// bill's parameters, with source type, source code and dvchtype added.
        /// </summary>
        internal void DopmiToFactStockInLibClick(object sender, EventArgs e)
        {
            // The service answers through the callback, so everything below runs when the data
            // arrives, not when the menu is clicked.
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, 46, 0, delegate(IHashObject result)
            {
                IHashObject newBillParam = result;
                newBillParam["sourcevchtype"] = FBills.vchtype;
                newBillParam["sourcevchcode"] = FBills.vchcode;
                newBillParam["dvchtype"] = 46;
                // Only the qty field is checked. A list with every quantity at 0 or below is
                // refused, even when other quantities are set.
                IList details = result.GetValue<IList>("details");
                // Building stops with an error unless at least one detail has a quantity above 0.
                bool hasAvailableQty = false;
                foreach (HashObject data in details)
                {
                    if (data.GetValue<double>("qty") > 0)
                    {
                        hasAvailableQty = true;
                        break;
                    }
                }
                UIUtils.CheckError(!hasAvailableQty, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(46)));
                // The hook may adjust the build data before the new bill is opened.
                HookObject.HookBillBuildBillDataTable(FBills.vchtype, 46, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));
                // A new BillInterFace is created for each build.
                BillInterFace allInterface = new BillInterFace();
                allInterface.AllBuildBill(newBillParam);
            });
        }

        /// <summary>
        /// The vchtype 47 build follows the same steps as the vchtype 46 build: load, check for a
        /// positive quantity, hook, then open.
        /// </summary>
        internal void DopmiToFactStockOutLibClick(object sender, EventArgs e)
        {
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, 47, 0, delegate(IHashObject result)
            {
                IHashObject newBillParam = result;
                newBillParam["sourcevchtype"] = FBills.vchtype;
                newBillParam["sourcevchcode"] = FBills.vchcode;
                //内部字段
                newBillParam["dvchtype"] = 47;

                IList details = result.GetValue<IList>("details");
                bool hasAvailableQty = false;
                foreach (HashObject data in details)
                {
                    if (data.GetValue<double>("qty") > 0)
                    {
                        hasAvailableQty = true;
                        break;
                    }
                }
                UIUtils.CheckError(!hasAvailableQty, string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(47)));
                HookObject.HookBillBuildBillDataTable(FBills.vchtype, 47, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));
                BillInterFace allInterface = new BillInterFace();
                allInterface.AllBuildBill(newBillParam);
            });
        }

        /// <summary>
        /// Builds a vchtype 82 bill. The dialog offers two labelled choices, by bill and by
        /// product, and its numeric result becomes billtypemode. That result goes to the hook, to
        /// LoadBuildData and to CheckBeforeInvoice, and is stored on the new bill.
        /// </summary>
        internal void DopmiToBillInvoiceClick(object sender, EventArgs e)
        {
            // An invoice cannot be built without basic-info rights on the settle supplier.
            UIUtils.CheckError(!Service.CheckUserBRights(Form.edtSettleBType.Value.ToString()), "没有结算单位的基本信息权限，不能生成采购开票。");
            // The two labels are passed in this order, and the result read below is the page's
            // numeric result value.
            MultiRadioBoxAction queryform = new MultiRadioBoxAction(new string[] { "按单据", "按存货" });
            queryform.PageParams["title"] = "请选择开票方式";
            queryform.Form.ShowModal();
            queryform.Form.Ok += delegate(object se, CancelEventArgs sa)
            {
                IHashObject billData;
                // Hook data takes precedence. The service load runs only when the hook supplies
                // nothing.
                if (!HookObject.HookBillBuildBillGetData(FBills.vchtype, FBills.vchcode, 82, queryform.Form.PageParams.GetValue<int>("result"), out billData))
                    billData = Service.LoadBuildData(FBills.vchcode, FBills.vchtype, 82, queryform.Form.PageParams.GetValue<int>("result"));
                // CheckBeforeInvoice runs after the data is loaded and before the new bill is
                // opened, so a failed check stops the build.
                Service.CheckBeforeInvoice(FBills.vchtype, FBills.vchcode, queryform.Form.PageParams.GetValue<int>("result"));
                IHashObject newBillParam = billData;
                newBillParam["sourcevchtype"] = FBills.vchtype;
                newBillParam["sourcevchcode"] = FBills.vchcode;
                //内部字段
                newBillParam["dvchtype"] = 82;
                // billtypemode carries the dialog choice into the new bill.
                newBillParam["billtypemode"] = queryform.Form.PageParams.GetValue<int>("result");
                BillInterFace allInterface = new BillInterFace();
                allInterface.AllBuildBill(newBillParam);
            };
        }
        #endregion


        /// <summary>
        /// Chains three steps: a query form built by CondBuyBackSelectBuy, a selection list of
        /// vchtype 34 bills, and then LoadBuyBill for the chosen SelectList. The loaded data goes
        /// through the hook and LoadBillBuyData, and the form ends in modify mode.
        /// </summary>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            // Supplier, settle supplier and MType from the header become the preset query
            // conditions.
            TBasicParams pararms = new TBasicParams();
            // An empty supplier or settle supplier is sent as "00000", and an empty mtype as "".
            pararms.STypeId = string.IsNullOrEmpty(Form.edtBType.Value.ToString()) ? "00000" : Form.edtBType.Value.ToString();
            pararms.STypeId2 = string.IsNullOrEmpty(Form.edtSettleBType.Value.ToString()) ? "00000" : Form.edtSettleBType.Value.ToString();
            pararms.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
            ReportQueryCondition q = new ReportQueryCondition(pararms);
            BaseQueryFormAction queryform = new BaseQueryFormAction(q.CondBuyBackSelectBuy());
            queryform.Form.ShowModal();
            queryform.Form.Ok += delegate(object sen, CancelEventArgs ee)
            {
                // The query page parameters are reused as the selection page parameters, with
                // vchtype 34 and this bill's own type added.
                queryform.Form.PageParams["vchtype"] = 34;
                queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;
                SelectBillBuyAction selectbillaction = new SelectBillBuyAction();
                selectbillaction.PageParams = queryform.Form.PageParams;
                selectbillaction.Form.ShowModal();
                // SelectList holds the chosen bills as the selection page returns them, and
                // LoadBuyBill reads them as given.
                selectbillaction.OnSelected += delegate(HashObject result)
                {
                    string SelectList = result.GetValue<string>("SelectList");
                    Service.LoadBuyBill(34, SelectList, delegate(IHashObject loadresult)
                    {
                        // The source type is recorded before loading, because SetDetailData stamps
                        // it onto every row.
                        BillSourceInfo.bsiVchtype = 34;
                        HookObject.HookBillBuildBillDataTable(34, FBills.vchtype, 0, null, loadresult.GetValue<IList>("detaildata"));
                        LoadBillBuyData(loadresult);
                        // Loading from another bill always puts the form into modify mode.
                        BillModifyState = TBillModifyState.Modify;
                    });
                };
            };
        }

        /// <summary>
        /// Merges selected vchtype 34 lines into the grid. Without detaildata nothing changes. The
        /// header comes from the first detail, lines already in the grid are skipped together with
        /// their serials, each new line is reshaped by SetDetailData and put in the next blank row,
        /// and serials and freedom fields are refreshed at the end.
        /// </summary>
        public void LoadBillBuyData(IHashObject data)
        {
            IList detailData = data.GetValue<IList>("detaildata");
            if (detailData == null)
                return;

            // The serial entries are copied into a separate list, so entries for skipped lines can
            // be removed without touching the loaded result.
            Carpa.Collections.ArrayList serialData = new Carpa.Collections.ArrayList();
            serialData.AddRange(data.GetValue<object[]>("serialdata", null));

            // -1 is the start handed to GetNextEmptyRow, and each index it returns becomes the
            // start of the next search.
            int tmpReowIndex = -1;
            // When the bill type does not allow adding to an existing selection, the grid and
            // serial numbers are wiped first. Otherwise only rows that conflict on supplier or
            // settle supplier are cleared. Serial numbers are reset only if that clearing
            // happened.
            if (!Service.SelectBillUseAdditional(FBills.realvchtype))
            {
                Form.MainGrid.Clear();
                FBillSerialNo.Clear();
            }
            else
            {
                //清空不一致的行
                if(ClearGridWhenDifferentBtypeAndSettleBtype(Form.MainGrid, detailData))
                    FBillSerialNo.Clear();
                HookObject.HookBillClearGridAfterSelectBill(FBills, Form.MainGrid, detailData);
            }

            // The name of vchtype 34 is the prefix of generated source bill numbers.
            string apply = GlobalStaticParams.GetBillName(34);
            for (int i = 0; i < detailData.Count; i++)
            {
                HashObject detailObj = detailData[i] as HashObject;
                // The header (supplier, staff, stock and so on) comes from the first detail only.
                // The header stock is then overridden with that detail's ndxktypeid.
                if (i == 0)
                {
                    SetBillNdx(detailObj);
                    Form.edtKType.Value = detailObj.GetValue<string>("ndxktypeid");
                    Form.edtKType.Text = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", detailObj.GetValue<string>("ndxktypeid"));
                }
                // A source line already present in the grid is skipped. Its serial numbers are
                // dropped from serialData so they are not loaded twice. That removal loop runs
                // backward so RemoveAt does not skip entries.
                if (HasSameSourceBillDetail(billMainGrid, detailObj.GetValue<int>("dlyorder")))
                {
                    for (int j = serialData.Count - 1; j >= 0; j--)
                    {
                        if ((serialData[j] as IHashObject).GetValue<int>("dlyorder") == detailObj.GetValue<int>("dlyorder"))
                            serialData.RemoveAt(j);
                    }
                    continue;
                }
                // The source bill number is filled only when empty, as "<name of vchtype
                // 34>：<number>".
                if (detailObj.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcfSourceBillNo].szDataBaseName).Equals(string.Empty))
                    detailObj[FBills.BillMainFields[TBillColumnNumField.bcfSourceBillNo].szDataBaseName] = apply + "：" + detailObj.GetValue<string>("number");
                SetDetailData(detailObj);
                // Blank rows (no ptypeid or ktypeid) are reused in order. A new row is appended
                // only once the search reaches the last grid row.
                tmpReowIndex = billMainGrid.GetNextEmptyRow(tmpReowIndex, "ptypeid;ktypeid");
                if (tmpReowIndex < Form.MainGrid.RowCount - 1)
                    Form.MainGrid.ModifyRowData(tmpReowIndex, detailObj, true);
                else
                    Form.MainGrid.AppendRowData(detailObj);
            }

            // Serials are loaded with false here, while LoadBillData and LoadBillDataFromOther
            // pass true.
            LoadSerialInfo(serialData, false);
            // Freedom fields are reset after all rows are in place.
            ResetBillFreedomField();
        }

        /// <summary>
        /// Replaces the grid with every detail of one source bill. SetBillNdx fills the header from
        /// the first ndxData record and sets BillSourceInfo before SetDetailData, which stamps that
        /// source type on each line. Unlike LoadBillBuyData, the grid is always cleared, no lines
        /// are skipped, and the source number comes from the header record.
        /// </summary>
        public void LoadBillDataFromOther(IHashObject data)
        {
            HashObject ndx = (HashObject)((IList)data["ndxData"])[0];
            SetBillNdx(ndx);
            string apply = GlobalStaticParams.GetBillName(34);
            // The grid is cleared before the null check, so a source with no details leaves the
            // header set and the grid empty.
            Form.MainGrid.Clear();
            IList detailData = data.GetValue<IList>("details");
            if (detailData == null)
                return;
            foreach (HashObject item in detailData)
            {
                if (item.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcfSourceBillNo].szDataBaseName).Equals(string.Empty))
                    item[FBills.BillMainFields[TBillColumnNumField.bcfSourceBillNo].szDataBaseName] = apply + "：" + ndx.GetValue<string>("number");
                SetDetailData(item);
                Form.MainGrid.AppendRowData(item);
            }
            LoadSerialInfo(data.GetValue<IList>("serialdata", null), true);
            LoadFirstSettledData();
            ResetBillFreedomField();
        }

        /// <summary>
        /// Copies header values from a source record, fills the settle supplier and gathering date
        /// when needed, and records the source bill in BillSourceInfo.
        /// </summary>
        private void SetBillNdx(IHashObject ndxData)
        {
            // The current supplier is recorded before it is overwritten, so a later supplier
            // selection can tell whether it actually changed.
            oldBTypeId = Form.edtBType.Value.ToString();
            string oldEmpKey = Form.edtEType.Value.ToString();
            //设置单据的各种类型,包括往来单位 职员 部门 仓库
            Form.edtBType.Value = ndxData.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxData.GetValue<string>("bfullname");

            // Staff, department, stock, the user-defined fields and summary are copied as given,
            // blanks included, unlike LoadBillData, which blanks an id whose name is missing.
            Form.edtEType.Value = ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            Form.edtDType.Value = ndxData.GetValue<string>("projectid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtKType.Value = ndxData.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndxData.GetValue<string>("kfullname");
            LoadUserDefineData(ndxData);
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            // When the source has no settle supplier, the supplier's default settle supplier is
            // fetched from the service.
            if (!string.IsNullOrEmpty(ndxData.GetValue<string>("settlebtypeid")))
            {
                Form.edtSettleBType.Value = ndxData.GetValue<string>("settlebtypeid");
                Form.edtSettleBType.Text = ndxData.GetValue<string>("settlebfullname");
            }
            else
            {
                IHashObject settleBData = Service.GetSettleBtype(Form.edtBType.Value.ToString());
                Form.edtSettleBType.Value = settleBData.GetValue<string>("btypeid", "");
                Form.edtSettleBType.Text = settleBData.GetValue<string>("bfullname", "");
            }

            //结算日期
            string gatheringdate = Service.GetBtypeGatheringDate(Form.edtBType.Value.ToString(), billDateEdit.Text);
            // The gathering date is replaced only when the service returns one.
            if (!string.IsNullOrEmpty(gatheringdate)) Form.dtpGatheringDate.Text = gatheringdate;

            //更改源单信息
            BillSourceInfo.bsiVchCode = ndxData.GetValue<int>("vchcode");
            // Setting the source type here lets SetDetailData, called afterwards for each line,
            // stamp bcfSourceVchType. In LoadBillBuyData this replaces the 34 set just before,
            // with the first detail's vchtype.
            BillSourceInfo.bsiVchtype = ndxData.GetValue<int>("vchtype");
            BillSourceInfo.bsiNumber = ndxData.GetValue<string>("number");
            BillSourceInfo.bsiTimeStamp = 0;
        }

        /// <summary>
        /// Rewrites one source line into a line of this bill. Base unit, vchcode, source dlyorder
        /// and source type are set, applyqty is 0, and quantity and amounts are cut down to what is
        /// still open on the source line.
        /// </summary>
        private void SetDetailData(IHashObject obj)
        {
            //设置基本单位
            obj[FBills.BillMainFields[TBillColumnNumField.bcfBaseUnit].szDataBaseName] = obj.GetValue<string>("baseunit");
            //单据基本信息
            obj[FBills.BillMainFields[TBillColumnNumField.bcfVchCode].szDataBaseName] = obj.GetValue<int>("vchcode");
            //源单分录ID
            obj[FBills.BillMainFields[TBillColumnNumField.bcfSourceDlyOrder].szDataBaseName] = obj.GetValue<int>("dlyorder");
            // The line's own dlyorder becomes its source dlyorder. ColumnCanModify and
            // SelectGridBlockNo read that value to lock lines tied to a vchtype 34 source.
            obj[FBills.BillMainFields[TBillColumnNumField.bcfSourceVchType].szDataBaseName] = BillSourceInfo.bsiVchtype;
            obj[FBills.BillMainFields[TBillColumnNumField.bcfApplyQty].szDataBaseName] = 0;

            // oldQty is the full source quantity. Prices are divided by it and the remaining
            // useQty is multiplied back in.
            double oldQty = obj.GetValue<double>("qty");
            // The quantity still open on the source line is qty minus toqty. It becomes the row's
            // qty and useqty, and toqty is reset to 0 below.
            double useQty = obj.GetValue<double>("qty") - obj.GetValue<double>("toqty");

            double price = obj.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcfPrice].szDataBaseName);
            double discountPrice = obj.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcfDiscountPrice].szDataBaseName);
            double taxPrice = obj.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcfTaxPrice].szDataBaseName);
            // Unit prices are rebuilt from the source line totals divided by the source quantity,
            // not taken from the stored price fields. Each amount is then re-derived for the
            // remaining quantity. For example, qty 10, toqty 4 and total 100 give price 10, useQty
            // 6 and a new total of 60. A zero source quantity forces all three prices to 0, which
            // avoids a division by zero.
            if (Math.Abs(oldQty) > 0)
            {
                //使用金额重新算单价
                price = obj.GetValue<double>("total") / oldQty;
                discountPrice = obj.GetValue<double>("discounttotal") / oldQty;
                taxPrice = obj.GetValue<double>("tax_total") / oldQty;
            }
            else
            {
                price = 0;
                discountPrice = 0;
                taxPrice = 0;
            }
            // toqty is reset, so on this bill the whole remaining quantity counts as open.
            obj[FBills.BillMainFields[TBillColumnNumField.bcfToQty].szDataBaseName] = 0;
            obj[FBills.BillMainFields[TBillColumnNumField.bcfQty].szDataBaseName] = useQty;
            obj[FBills.BillMainFields[TBillColumnNumField.bcfUseQty].szDataBaseName] = useQty;
            obj[FBills.BillMainFields[TBillColumnNumField.bcfTotal].szDataBaseName] = (useQty * price).ToTotal();
            obj[FBills.BillMainFields[TBillColumnNumField.bcfDiscountTotal].szDataBaseName] = (useQty * discountPrice).ToTotal();
            obj[FBills.BillMainFields[TBillColumnNumField.bcfTaxTotal].szDataBaseName] = (useQty * taxPrice).ToTotal();
            // This reads the two totals written just above, so it must stay after them. Tax total
            // 2 is tax-inclusive total minus discounted total. For example, 113.00 - 100.00 =
            // 13.00.
            obj[FBills.BillMainFields[TBillColumnNumField.bcfTaxTotal2].szDataBaseName] = (obj.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcfTaxTotal].szDataBaseName) - obj.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcfDiscountTotal].szDataBaseName)).ToTotal();

            // The recomputed prices are written back only for unit 2 or 3. Base-unit rows keep the
            // prices they arrived with.
            if (obj.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcfUnit].szDataBaseName).In(2, 3))
            {
                obj[FBills.BillMainFields[TBillColumnNumField.bcfPrice].szDataBaseName] = price;
                obj[FBills.BillMainFields[TBillColumnNumField.bcfDiscountPrice].szDataBaseName] = discountPrice;
                obj[FBills.BillMainFields[TBillColumnNumField.bcfTaxPrice].szDataBaseName] = taxPrice;
            }
            // ResetUnit runs last, after quantity, prices and totals are final.
            ResetUnit(Form.MainGrid, obj);
        }
        /// <summary>
        /// 采购退货选择批次
        /// </summary>
        /// <param name="AGrid"></param>
        /// <param name="ARow"></param>
        /// <param name="data"></param>
        /// <param name="ASelectNextCol"></param>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            // Opens the stock batch picker for one row and writes the chosen batches back. Browse
            // mode, rows without a product, rows with group id 0 and locked source rows return
            // before the picker opens. The base handler runs first in every case.
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            if (BillModifyState == TBillModifyState.Browse)
                return;

            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                return;
            // Rows whose group id is 0 are not batch-managed, so no batch picker is shown.
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.bcfGroupId].szDataBaseName) == 0)
                return;
            // Lines pulled from a vchtype 34 source line keep their batch. The picker is not
            // offered for them.
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.bcfSourceDlyOrder].szDataBaseName) > 0 && data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.bcfSourceVchType].szDataBaseName) == 34)
                return;
            // fbModifyAOldRow is where the next new batch row is inserted, and selectRow stays at
            // the row the picker was opened from. Example from row 5 with three unmatched batches:
            // the first rewrites row 5, the second goes in as row 6, and the third as row 7.
            int fbModifyAOldRow = ARow; //上行Test所在的数据行
            int selectRow = fbModifyAOldRow;
            // hasRefreshSelectRow turns true once the selected row has taken a batch, either by
            // matching or by being overwritten.
            bool hasRefreshSelectRow = false;



            // The row's own stock is used when the grid has a stock column and the row has one
            // set. Otherwise the header stock is used.
            string ktypeId = Form.edtKType.Value.ToString();
            // The stock column check runs here, before the picker opens. The single-batch branch
            // checks it again inside the callback.
            bool ktypeColCanEdit = BillFunction.CheckKtypeColExists(AGrid);
            if (ktypeColCanEdit)
                ktypeId = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? ktypeId : data.GetValue<string>("ktypeid");
            IHashObject pageParam = new HashObject();
            // The picker is asked for one product in one stock, with the row's custom fields, base
            // quantity, realvchtype and bill date. Supplier and pstypeid are sent empty.
            pageParam["style"] = TSelectPStyle.SinglePtypeSingleKtype;
            pageParam["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcfPtypeid].szDataBaseName);
            pageParam["ktypeid"] = ktypeId;
            pageParam["btypeid"] = "";
            pageParam["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined01].szDataBaseName);
            pageParam["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined02].szDataBaseName);
            pageParam["custom3"] = data.GetValue("c3typeid", "");
            pageParam["custom4"] = data.GetValue("c4typeid", "");
            pageParam["pstypeid"] = "";
            pageParam["isAuto"] = isAuto;
            pageParam["qty"] = data.GetValue<double>("baseqty", 0.0);
            pageParam["vchtype"] = FBills.realvchtype;
            pageParam["billdate"] = billDateEdit.Text;
            StocksGoodsAction stockAction = new StocksGoodsAction();
            stockAction.PageParams = pageParam;
            stockAction.Form.ShowModal();
            stockAction.OnSelected += delegate(HiddenField result)
            {
                // The picker returns its selection as a HashObjectList in the hidden field's
                // Value.
                HashObjectList srcVchInfos = (HashObjectList)((EditControl)result).Value;
                // With exactly one batch picked, the current row is updated in place. With several
                // batches, each is first matched against existing rows. The first unmatched batch
                // overwrites the selected row, and every later unmatched batch is inserted as a
                // new row.
                if (srcVchInfos.Count == 1)
                {
                    if (BillFunction.CheckKtypeColExists(AGrid))
                    {
                        data["ktypeid"] = srcVchInfos[0].GetValue<string>("ktypeid");
                        data["kusercode"] = srcVchInfos[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = srcVchInfos[0].GetValue<string>("ktypeid_kfullname");
                    }
                    // Each custom field is copied only when the grid maps that field to a database
                    // column.
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined01].szDataBaseName))
                    {
                        data["ftypeid"] = srcVchInfos[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = srcVchInfos[0].GetValue<string>("ftypeid_ffullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined02].szDataBaseName))
                    {
                        data["stypeid"] = srcVchInfos[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = srcVchInfos[0].GetValue<string>("stypeid_sfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined03].szDataBaseName))
                        data["c3typeid"] = srcVchInfos[0].GetValue<string>("c3typeid");
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined04].szDataBaseName))
                        data["c4typeid"] = srcVchInfos[0].GetValue<string>("c4typeid");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.bcfBlockNo].szDataBaseName] = srcVchInfos[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.bcfProDate].szDataBaseName] = srcVchInfos[0].GetValue<string>("prodate");
                    // SetProduceDate runs once batch number and production date are both written.
                    SetProduceDate(AGrid, data);
                    // The row is stored before the quantity step, so the batch is kept even when
                    // no quantity was entered.
                    AGrid.ModifyRowData(ARow, data, true);
                    // An inputqty within 0.00001 of zero counts as "no quantity entered", and the
                    // row's quantity is left as it was.
                    if (Math.Abs(srcVchInfos[0].GetValue<double>("inputqty")) > 0.00001)
                    {
                        // A snapshot taken before the quantity is written lets
                        // GridBaseQtyColumnChange see the old value. The recalculation runs only
                        // when useqty really changed.
                        IHashObject oldDataClone = data.Clone();
                        data[AGrid.CMVchNumbers[TBillColumnNumField.bcfUseQty].szDataBaseName] = srcVchInfos[0].GetValue<double>("inputqty");
                        Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.bcfUseQty].szDataBaseName);
                        if (data.GetValue<double>(column.DataField) != oldDataClone.GetValue<double>(column.DataField))
                        {
                            ColumnChangeEventArgs columnChangeEventArgs = new ColumnChangeEventArgs(data, ARow, column, data.GetValue<double>(column.DataField), oldDataClone.GetValue<double>(column.DataField));
                            BillCalc.GridBaseQtyColumnChange(column, columnChangeEventArgs, ARow, true, oldDataClone);
                        }
                    }
                    if (Math.Abs(srcVchInfos[0].GetValue<double>("inputqty")) > 0.00001)
                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcfUseQty].szDataBaseName, AGrid.SelectedRowIndex, false);
                    // The batch number and production date formulas run on every single pick,
                    // while the quantity formula runs only when inputqty was given.
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcfBlockNo].szDataBaseName, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcfProDate].szDataBaseName, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    for (int i = 0; i < srcVchInfos.Count; i++) //遍历所有选择的批次
                    {
                        bool isMatchRow = false;//是否当前选择的批次是在grid中能找到的批次
                        IHashObject testData = data.Clone(); //将当前选择的存货数据克隆一份方便赋不同批次的值；早先版本从后往前赋值会导致最后一个值覆盖了前面所有选择值的情况
                        // Inserted batch rows start with dlyorder 0, so they are saved as new
                        // detail lines rather than updates of the copied row.
                        testData["dlyorder"] = 0;
                        IHashObject srcData = srcVchInfos[i];
                        TBillBlockNoInfo billBlockNoInfo = new TBillBlockNoInfo();
                        // The match keys come from the picked batch, with empty strings for
                        // missing fields.
                        billBlockNoInfo.PtypeId = srcData.GetValue<string>("ptypeid", "");
                        billBlockNoInfo.KtypeId = srcData.GetValue<string>("ktypeid", "");
                        billBlockNoInfo.UserDefined01 = srcData.GetValue<string>("ftypeid", "");
                        billBlockNoInfo.UserDefined02 = srcData.GetValue<string>("stypeid", "");
                        billBlockNoInfo.UserDefined03 = srcData.GetValue<string>("c3typeid", "");
                        billBlockNoInfo.UserDefined04 = srcData.GetValue<string>("c4typeid", "");
                        //循环查找Grid，找到与选择的批次匹配的行
                        for (int j = 0; j <= AGrid.RecordCount - 1; j++)
                        {
                            IHashObject rowData = AGrid.GetRowData(j);
                            // Null rows are skipped.
                            if (rowData == null) continue;
                            string ptypeid = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.bcfPtypeid].szDataBaseName, "");
                            string ktypeid = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.bcfKtypeid1].szDataBaseName, "");
                            if (string.IsNullOrEmpty(ktypeid))
                                ktypeid = Form.edtKType.Value.ToString();
                            string blockNo = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.bcfBlockNo].szDataBaseName, "");
                            string proDate = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.bcfProDate].szDataBaseName, "");
                            string userDefined01 = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined01].szDataBaseName, "");
                            string userDefined02 = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined02].szDataBaseName, "");
                            string userDefined03 = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined03].szDataBaseName, "");
                            string userDefined04 = rowData.GetValue(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined04].szDataBaseName, "");
                            // A grid row matches a picked batch only when product, stock, the four
                            // custom fields, batch number and production date all agree. An empty
                            // row stock is compared as the header stock.
                            if (billBlockNoInfo.PtypeId.Equals(ptypeid) && billBlockNoInfo.KtypeId.Equals(ktypeid) &&
                                billBlockNoInfo.UserDefined01.Equals(userDefined01) && billBlockNoInfo.UserDefined02.Equals(userDefined02) && billBlockNoInfo.UserDefined03.Equals(userDefined03) && billBlockNoInfo.UserDefined04.Equals(userDefined04) &&
                                srcData.GetValue<string>("blockno").Equals(blockNo) && srcData.GetValue<string>("prodate").Equals(String.IsNullOrEmpty(proDate) ? "" : proDate))
                            {
                                #region Copy of origin code
                                IHashObject oldDataClone = rowData.Clone();//此处copy了一份原来的数据
                                // A matched row only takes the quantity, because its batch fields
                                // already agree.
                                if (Math.Abs(srcData.GetValue<double>("inputqty")) > 0.00001)
                                    rowData[AGrid.CMVchNumbers[TBillColumnNumField.bcfUseQty].szDataBaseName] = srcData.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(j, rowData, true);
                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.bcfUseQty].szDataBaseName);
                                if (rowData.GetValue<double>(column.DataField) != oldDataClone.GetValue<double>(column.DataField))
                                {
                                    ColumnChangeEventArgs columnChangeEventArgs = new ColumnChangeEventArgs(rowData, j, column, rowData.GetValue<double>(column.DataField), oldDataClone.GetValue<double>(column.DataField));
                                    BillCalc.GridBaseQtyColumnChange(column, columnChangeEventArgs, j, true, oldDataClone);
                                }
                                if (Math.Abs(srcData.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcfUseQty].szDataBaseName, j, false);
                                isMatchRow = true;
                                #endregion
                                // Once the originally selected row has taken a batch, later
                                // unmatched batches must be inserted instead of overwriting it
                                // again.
                                if (j == selectRow) //记录匹配到的行中有在原selectRow的下面存在的行，避免后面select的批次无法插到Grid中
                                    hasRefreshSelectRow = true;
                                // Only the first matching row is used for each batch.
                                break;
                            }
                        }
                        if (!isMatchRow)  //没有匹配到批次的行，新增行
                        {
                            // The first unmatched batch reuses the selected row, so choosing
                            // batches for one line does not leave that line behind with no batch.
                            if (!hasRefreshSelectRow)
                            {
                                //将原来选中的行重置掉，变成选择的第一个批次
                                IHashObject rowData = AGrid.GetRowData(selectRow);
                                rowData[AGrid.CMVchNumbers[TBillColumnNumField.bcfBlockNo].szDataBaseName] = srcData.GetValue<string>("blockno");
                                rowData[AGrid.CMVchNumbers[TBillColumnNumField.bcfProDate].szDataBaseName] = srcData.GetValue<string>("prodate");
                                SetProduceDate(AGrid, rowData);
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    rowData["ktypeid"] = srcData.GetValue<string>("ktypeid");
                                    rowData["kusercode"] = srcData.GetValue<string>("ktypeid_kusercode");
                                    rowData["kfullname"] = srcData.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined01].szDataBaseName))
                                {
                                    rowData["ftypeid"] = srcData.GetValue<string>("ftypeid");
                                    rowData["ct1fullname"] = srcData.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined02].szDataBaseName))
                                {
                                    rowData["stypeid"] = srcData.GetValue<string>("stypeid");
                                    rowData["ct2fullname"] = srcData.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined03].szDataBaseName))
                                    rowData["c3typeid"] = srcData.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined04].szDataBaseName))
                                    rowData["c4typeid"] = srcData.GetValue<string>("c4typeid");
                                // The clone is taken after the batch fields change and before the
                                // quantity changes, so only the quantity counts as changed for the
                                // recalculation.
                                IHashObject oldDataClone = rowData.Clone();
                                if (Math.Abs(srcData.GetValue<double>("inputqty")) > 0.00001)
                                    rowData[AGrid.CMVchNumbers[TBillColumnNumField.bcfUseQty].szDataBaseName] = srcData.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(selectRow, rowData, true);
                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.bcfUseQty].szDataBaseName);
                                if (rowData.GetValue<double>(column.DataField) != oldDataClone.GetValue<double>(column.DataField))
                                {
                                    ColumnChangeEventArgs columnChangeEventArgs = new ColumnChangeEventArgs(rowData, selectRow, column, rowData.GetValue<double>(column.DataField), oldDataClone.GetValue<double>(column.DataField));
                                    BillCalc.GridBaseQtyColumnChange(column, columnChangeEventArgs, selectRow, true, oldDataClone);
                                }
                                if (Math.Abs(srcData.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcfUseQty].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcfBlockNo].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcfProDate].szDataBaseName, selectRow, false);
                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    testData["ktypeid"] = srcData.GetValue<string>("ktypeid");
                                    testData["kusercode"] = srcData.GetValue<string>("ktypeid_kusercode");
                                    testData["kfullname"] = srcData.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined01].szDataBaseName))
                                {
                                    testData["ftypeid"] = srcData.GetValue<string>("ftypeid");
                                    testData["ct1fullname"] = srcData.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined02].szDataBaseName))
                                {
                                    testData["stypeid"] = srcData.GetValue<string>("stypeid");
                                    testData["ct2fullname"] = srcData.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined03].szDataBaseName))
                                    testData["c3typeid"] = srcData.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.bcfUserDefined04].szDataBaseName))
                                    testData["c4typeid"] = srcData.GetValue<string>("c4typeid");
                                testData[AGrid.CMVchNumbers[TBillColumnNumField.bcfBlockNo].szDataBaseName] = srcData.GetValue<string>("blockno");
                                testData[AGrid.CMVchNumbers[TBillColumnNumField.bcfProDate].szDataBaseName] = srcData.GetValue<string>("prodate");
                                SetProduceDate(AGrid, testData);
                                // Inserted rows start with applyqty 0.
                                testData[AGrid.CMVchNumbers[TBillColumnNumField.bcfApplyQty].szDataBaseName] = 0;
                                // A new row guid is generated so serial numbers of the inserted
                                // row are kept apart from those of the row it was cloned from.
                                testData[AGrid.CMVchNumbers[TBillColumnNumField.bcfBillRowNoGuid].szDataBaseName] = System.Guid.NewGuid().ToString(); //新增行时重新生成序列号的guid
                                // The inserted row is then addressed as fbModifyAOldRow + 1 for
                                // the recalculation calls below. The counter is advanced
                                // afterwards so further batches stack beneath in selection order.
                                AGrid.InsertForceRowData(fbModifyAOldRow, testData);
                                IHashObject oldDataClone = testData.Clone();
                                if (Math.Abs(srcData.GetValue<double>("inputqty")) > 0.00001)
                                    testData[AGrid.CMVchNumbers[TBillColumnNumField.bcfUseQty].szDataBaseName] = srcData.GetValue<double>("inputqty");
                                Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.bcfUseQty].szDataBaseName);
                                ColumnChangeEventArgs columnChangeEventArgs = new ColumnChangeEventArgs(testData, fbModifyAOldRow + 1, column, testData.GetValue<double>(column.DataField), oldDataClone.GetValue<double>(column.DataField));
                                // Unlike the update paths, the inserted row always runs the
                                // quantity-change calculation, even when the quantity did not
                                // change.
                                BillCalc.GridBaseQtyColumnChange(column, columnChangeEventArgs, fbModifyAOldRow + 1, true, oldDataClone);
                                if (Math.Abs(srcData.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcfUseQty].szDataBaseName, fbModifyAOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcfBlockNo].szDataBaseName, fbModifyAOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.bcfProDate].szDataBaseName, fbModifyAOldRow + 1, false);

                                fbModifyAOldRow++;
                            }
                        }
                    }
                }
                // When asked to, the handler moves focus to the next editable column after the
                // batch column, if there is one.
                if (ASelectNextCol)
                {
                    Column column = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (column != null)
                        column.Focus();
                }
                // Any batch selection marks the bill as modified, even when the result equals what
                // was there.
                BillModifyState = TBillModifyState.Modify;
            };
        }
        #endregion

        /// <summary>
        /// Lets the user link a row to another bill found by GetBookBillByStockNumberAction. The
        /// picked bill's vchcode, vchtype, dlyorder and number go into the third set of source
        /// fields.
        /// </summary>
        public override void DoMainGridInNumberDblClick(object sender, EventArgs e)
        {
            base.DoMainGridInNumberDblClick(sender, e);
            if (BillModifyState == TBillModifyState.Browse)
                return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // The source bill lookup is offered only for rows with a product and a non-zero batch
            // control flag.
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")) || rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcfBlockNoCtl].szDataBaseName, 0) == 0)
                return;
            bool ktypeColCanEdit = BillFunction.CheckKtypeColExists(Form.MainGrid);
            IHashObject data = new HashObject();
            data["billDate"] = billDateEdit.Text;
            data["vchtype"] = FBills.vchtype;
            data["vchcode"] = FBills.vchcode;
            data["PTypeId"] = rowData.GetValue<string>("ptypeid");
            // The stock follows the same rule as the batch picker: the row stock when the grid has
            // a stock column and the row has one set, otherwise the header stock.
            data["KTypeId"] = ktypeColCanEdit ? (string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")) ? Form.edtKType.Value.ToString() : rowData.GetValue<string>("ktypeid")) : Form.edtKType.Value.ToString();
            GetBookBillByStockNumberAction action = new GetBookBillByStockNumberAction();
            action.PageParams = data;
            action.ShowQueryModal();
            action.OnSelected += delegate(HashObject result)
            {
                // The picked values are written into rowData and only stored when
                // ModifySelectedRowData runs.
                rowData[FBills.BillMainFields[TBillColumnNumField.bcfSourceVchCode3].szDataBaseName] = result.GetValue<int>("vchcode");
                rowData[FBills.BillMainFields[TBillColumnNumField.bcfSourceVchType3].szDataBaseName] = result.GetValue<int>("vchtype");
                rowData[FBills.BillMainFields[TBillColumnNumField.bcfSourcesDlyorder3].szDataBaseName] = result.GetValue<int>("dlyorder");
                rowData[FBills.BillMainFields[TBillColumnNumField.bcfSourceVchNumber3].szDataBaseName] = result.GetValue<string>("number");
                Form.MainGrid.ModifySelectedRowData(rowData);
            };
        }

        /// <summary>
        /// Double-clicking the base unit opens a unit chooser for the row's product, and ChangeUnit
        /// applies the choice.
        /// </summary>
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            base.DoMainGridBaseUnitDblClick(sender, e);
            if (BillModifyState == TBillModifyState.Browse)
                return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // The old row is cloned before any check, so the unit change can compare against the
            // prior values.
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                return;
            string baseUnit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcfBaseUnit].szDataBaseName, "");
            string fzUnit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcfFzUnit].szDataBaseName, "");
            string fzUnit2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcfFzUnit2].szDataBaseName, "");
            // A unit choice needs a base unit and at least one auxiliary unit.
            if (baseUnit.Equals(string.Empty) || (fzUnit.Equals(string.Empty) && fzUnit2.Equals(string.Empty)))
                return;
            HashObject pageParam = new HashObject();
            pageParam["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            SelectUnitAction action = new SelectUnitAction();
            action.PageParams = pageParam;
            action.Form.ShowModal();
            action.OnSelected += delegate(IHashObject result)
            {
                // A missing unit is read as 1, on both the old and the new side.
                int oldUnit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcfUnit].szDataBaseName, 1);
                int newUnit = result.GetValue<int>("unit", 1);
                // Picking the unit already in use does nothing.
                if (oldUnit == newUnit)
                    return;
                else
                {
                    ChangeUnit(rowData, oldData, oldUnit, newUnit, result);
                }
            };
        }

        /// <summary>
        /// Switches a row to a new unit in a fixed order. The quantity is rounded and the unit set,
        /// then GridUnitColumnChange recalculates against the old row clone, AfterChangeUnit runs,
        /// and last the row is written to the grid.
        /// </summary>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            // The quantity is rounded before the unit switch, so the conversion starts from the
            // stored precision.
            rowData[FBills.BillMainFields[TBillColumnNumField.bcfQty].szDataBaseName] = rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcfQty].szDataBaseName, 0.0).ToQty();
            rowData["unit"] = newUnit;
            // The unit column change is called with null event args and row -1, and the clone of
            // the row before the change is passed as the old values.
            BillQtyZeroCalc.GridUnitColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcfUnit].szDataBaseName), null, -1, true, oldData);
            AfterChangeUnit(Form.MainGrid, rowData, false);
            Form.MainGrid.ModifySelectedRowData(rowData);
        }

        /// <summary>
        /// Opens the RPProcess report page for this bill's vchcode and vchtype. The money power is
        /// required first.
        /// </summary>
        internal void DobtnRPProcessClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!PowerDetail.Detail[FuncDetailPowers.FDP_BillUseMoney], string.Format("你没有金额明细权限，不能使用{0}。", Form.meRPProcess.Text));
            IHashObject queryParams = new HashObject();
            queryParams["vchcode"] = FBills.vchcode;
            queryParams["vchtype"] = FBills.vchtype;
            // The hook may add to or change the query before the page opens.
            HookObject.HookBillRPProcessQueryParams(FBills.vchtype, queryParams);
            PageManager.ShowPage(string.Format("{0}/CAManage/Report/RPProcess.gaml", "IndustryTrade"), queryParams);
        }
        #region IColumnSelectorPageParams 成员

        /// <summary>
        /// Returns the parameters for a selector opened from an editor. The column's own
        /// SelectorPageParams object is reused when present, so the values written here also stay
        /// on the column.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;

            // A column with no parameters gets a fresh HashObject, which is not stored on the
            // column.
            IHashObject columnPageParam = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    columnPageParam["SelectOption"] = (new List<BaseSelectOption>() { BaseSelectOption.FixupVchClause, BaseSelectOption.PageByCondition, BaseSelectOption.AttDefined02 });
                else
                    columnPageParam["SelectOption"] = (new List<BaseSelectOption>() { BaseSelectOption.PageByCondition });
                (columnPageParam["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.AddCond);
                (columnPageParam["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.PopOrder);
            }
            else
                columnPageParam["SelectOption"] = (new List<BaseSelectOption>() { BaseSelectOption.PageByCondition });
            // Unlike the column button path, this one sets neither billDate, billdate nor
            // realvchtype.
            columnPageParam["vchtype"] = FBills.vchtype;
            // Unlike the column button path, the row stock is used whenever it is set, whether or
            // not a stock column exists.
            columnPageParam["ktypeid"] = (rowData != null && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")) ? rowData.GetValue<string>("ktypeid") : this.Form.edtKType.Value);
            columnPageParam["btypeid"] = Form.edtBType.Value;
            columnPageParam["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return columnPageParam;
        }

        #endregion

        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The vchtype and grid references must be set before base.DoFormLoading uses them.
            FBills.vchtype = 6;
            // billMainGrid refers to Form.MainGrid, and LoadBillBuyData uses both names for the
            // same grid.
            billMainGrid = this.Form.MainGrid;
            MainSerialGrid = this.Form.SerialGrid;
            imgBtnMainSerialNo = this.Form.imgBtnSerialNo;
            imgBtnMainSerialNoAdd = this.Form.imgBtnSerialNoAdd;
            menuViewPrevBill = this.Form.meViewPrevBill;
            menuViewNextBill = this.Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }

        /// <summary>
        /// Opens the multi-account dialog with vchtype, both states and the current list object
        /// itself. OnSettled replaces FMulSettledData with the list the dialog returns.
        /// </summary>
        internal void DobtnAccountClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!PowerDetail.Detail[FuncDetailPowers.FDP_BillUseMoney], "你没有单据金额权限，不能使用该功能。");
            MultiSettledAction acion = new MultiSettledAction();
            acion.PageParams["vchtype"] = FBills.vchtype;
            acion.PageParams["BillState"] = BillState;
            acion.PageParams["BillModifyState"] = BillModifyState;
            // The dialog receives the list object, not a copy.
            acion.PageParams["MulSettledRecord"] = FMulSettledData;
            acion.Form.ShowModal();
            acion.OnSettled += delegate(HashObject result)
            {
                // The dialog returns both the new record list and the modify state, which may
                // switch the bill into edit mode.
                FMulSettledData = result.GetValue<IList>("MulSettledRecord");
                BillModifyState = result.GetValue<TBillModifyState>("BillModifyState");
            };
            acion.Form.Closed += delegate(object s1, EventArgs e1)
            {
                // Closing the dialog re-syncs the single-account fields, whether or not it was
                // confirmed.
                if (BillModifyState != TBillModifyState.Browse)
                    LoadFirstSettledData();
            };
        }

        /// <summary>
        /// A row is empty when it has no product. When checkFocusColumn is true and the focus is on
        /// a price column, a row with zero quantity also counts as empty. With checkFocusColumn
        /// false, only the product check applies.
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject rowData = grid.GetRowData(nRow);
            if (checkFocusColumn && (grid.FocusedColumn != null))
            {
                string dataField = grid.FocusedColumn.DataField;
                // On price columns, a row with zero quantity counts as empty. Otherwise a row is
                // empty only when it has no product.
                if ((((dataField == FBills.BillMainFields[TBillColumnNumField.bcfPrice].szDataBaseName) ||
                        (dataField == FBills.BillMainFields[TBillColumnNumField.bcfDiscountPrice].szDataBaseName)) ||
                    (dataField == FBills.BillMainFields[TBillColumnNumField.bcfTaxPrice].szDataBaseName)) && ((rowData == null) ||
                    (Math.Abs(AppUtils.ToDouble(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcfQty].szDataBaseName, 0.0))) < 0.0000001)))
                {
                    return true;
                }
            }

            return ((rowData == null) || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcfPtypeid].szDataBaseName)));
        }


        /// <summary>
        /// Recalculates a single row with BillQtyZeroCalc.CalcBillRow, passing the column, the
        /// change arguments and the earlier row values.
        /// </summary>
        public void CalcOneRow(int nRow, Galbenia.Windows.Controls.Column column, Galbenia.Windows.Controls.ColumnChangeEventArgs e, IHashObject oldData) {
            ClientCommonLibrary.Bills.BillsCalc.BillQtyZeroCalc.CalcBillRow(nRow, column, e, oldData);
        }
        #region 行业钩子特有方法
        protected override void InitPrintMasterData(Galbenia.Windows.Common.MasterFieldDataCollection masterFields, IHashObject masterData, Form form, bool isUsingCarpaReport)
        {
            base.InitPrintMasterData(masterFields, masterData, form, isUsingCarpaReport);
            // One pair of print fields is added per settlement account, numbered from 1, such as
            // "收付款账户1" and "收付款金额1". They are added only with the money power and the limit check.
            if (PowerDetail.Detail[FuncDetailPowers.FDP_BillUseMoney] && Service.GetLimit(1948))
            {
                for (int i = 0; i < FMulSettledData.Count; i++)
                {
                    // Each record adds two fields, and each field's name also serves as its data
                    // field and master data key. The amount is rounded with ToTotal before it
                    // becomes text.
                    Galbenia.Windows.Common.MasterFieldData field = new Galbenia.Windows.Common.MasterFieldData();
                    field.name = "收付款账户" + (i + 1).ToString();
                    field.dataField = field.name;
                    field.value = (FMulSettledData[i] as TSettledRecord).AFullName;
                    masterFields.Add(field);
                    masterData.Add(field.name, field.value);
                    field = new Galbenia.Windows.Common.MasterFieldData();
                    field.name = "收付款金额" + (i + 1).ToString();
                    field.dataField = field.name;
                    field.value = (FMulSettledData[i] as TSettledRecord).Total.ToTotal().ToString();
                    masterFields.Add(field);
                    masterData.Add(field.name, field.value);
                }
            }
        }
        #endregion

        #region 上一次单据的往来单位等信息的判断

        /// <summary>
        /// The supplier id seen before the latest change. DoBtypeSelectorInit, SetBillNdx and
        /// LoadCopyData set it, and DoBTypeSelected compares against it.
        /// </summary>
        private string oldBTypeId = "";      //单据的旧往来单位代码
        /// <summary>
        /// A new bill date recalculates the gathering date from the supplier. The date is
        /// overwritten even with an empty result, unlike SetBillNdx and DoBTypeSelected, which only
        /// write a non-empty date.
        /// </summary>
        protected override void AfterBillDateChange()
        {
            base.AfterBillDateChange();
            this.Form.dtpGatheringDate.Text = Service.GetBtypeGatheringDate(Form.edtBType.Value.ToString(), billDateEdit.Text);
        }

        #endregion
        #region 往来结算账户
        #region 定义

        /// <summary>
        /// Settlement accounts follow three rules. With 0 records the account fields are empty and
        /// editable. With 1 record they show and edit that record. With 2 or more they are
        /// read-only and show the summed total.
        /// </summary>
        IList FMulSettledData = (IList)(new Carpa.Collections.ArrayList());//多结算方式

        #endregion

        /// <summary>
        /// Entering modify mode re-enables the account fields and refills them from
        /// FMulSettledData.
        /// </summary>
        protected override void ModifyClickAfter()
        {
            base.ModifyClickAfter();
            LoadFirstSettledData();
        }
        /// <summary>
        /// setvalue false only refreshes enabled states. Example with several records: totals 30
        /// and 70 display "多账户收款" and 100.
        /// </summary>
        private void LoadFirstSettledData(bool setvalue = true)
        {
            // This method enables the fields outside browse mode only, and only the branch for
            // several records disables them.
            if (FMulSettledData.Count == 1)
            {
                if (BillModifyState != TBillModifyState.Browse)
                {
                    Form.edtAccount.IsEnabled = true;
                    Form.edtAccountTotal.IsEnabled = true;
                }
                if (setvalue)
                {
                    TSettledRecord settledRecord = FMulSettledData[0] as TSettledRecord;
                    // The record is kept in Tag, so ModifyFirstMutliSettledData can read the
                    // account details back from it.
                    Form.edtAccount.Tag = settledRecord;
                    Form.edtAccount.Value = settledRecord.ATypeId;
                    Form.edtAccount.Text = settledRecord.AFullName;
                    Form.edtAccountTotal.Text = settledRecord.Total.ToString();
                }
            }
            else if (FMulSettledData.Count == 0)
            {
                if (BillModifyState != TBillModifyState.Browse)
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
                // Several records cannot be edited through the single fields, so only the dialog
                // can change them.
                Form.edtAccount.IsEnabled = false;
                Form.edtAccountTotal.IsEnabled = false;
                if (setvalue)
                {
                    double total = 0;
                    foreach (TSettledRecord record in FMulSettledData)
                        total += record.Total;
                    Form.edtAccount.Text = "多账户收款";
                    Form.edtAccountTotal.Text = total.ToString();
                }
            }
        }

        /// <summary>
        /// This does nothing until an account has been chosen (Tag set). With one record, an empty
        /// account removes it, and a total above 0 updates it, while a total of 0 or less leaves it
        /// unchanged. With no records, one is added only when both account and positive total
        /// exist. With several records it does nothing.
        /// </summary>
        private void ModifyFirstMutliSettledData()
        {
            if (Form.edtAccount.Tag == null)
                return;
            TSettledRecord settledRecord;
            double total = Func.StringToTotal(Form.edtAccountTotal.Text);
            // tempRecord is the record placed in Tag by DoAccountSelected or LoadFirstSettledData.
            TSettledRecord tempRecord = Form.edtAccount.Tag as TSettledRecord;
            // An account box emptied by the user clears the id on the cached record, so the single
            // settlement is removed.
            if (string.IsNullOrEmpty(Form.edtAccount.Value.ToString()))
                tempRecord.ATypeId = "";
            string id = tempRecord.ATypeId;
            if (FMulSettledData.Count == 1)
            {
                if (string.IsNullOrEmpty(id))
                    FMulSettledData.RemoveAt(0);
                else
                {
                    if (total > 0)
                    {
                        settledRecord = FMulSettledData[0] as TSettledRecord;
                        settledRecord.ATypeId = id;
                        settledRecord.AFullName = tempRecord.AFullName;
                        settledRecord.AComment = tempRecord.AComment;
                        settledRecord.ANamePy = tempRecord.ANamePy;
                        settledRecord.AUserCode = tempRecord.AUserCode;
                        settledRecord.Total = total;
                    }
                }
            }
            else if (FMulSettledData.Count == 0)
            {
                if (string.IsNullOrEmpty(id) || total <= 0)
                    return;
                // A new record starts with RowNo and DlyOrder 0.
                settledRecord = new TSettledRecord();
                settledRecord.RowNo = 0;
                settledRecord.Total = total;
                settledRecord.ATypeId = id;
                settledRecord.AFullName = tempRecord.AFullName;
                settledRecord.AComment = tempRecord.AComment;
                settledRecord.ANamePy = tempRecord.ANamePy;
                settledRecord.AUserCode = tempRecord.AUserCode;
                settledRecord.DlyOrder = 0;
                FMulSettledData.Add(settledRecord);
            }
        }

        /// <summary>
        /// Caches the first selected account as a TSettledRecord in Tag without touching
        /// FMulSettledData. The list only changes when a lost-focus handler calls
        /// ModifyFirstMutliSettledData.
        /// </summary>
        internal void DoAccountSelected(object sender, SelectorSelectedEventArgs e)
        {
            TSettledRecord settledRecord = new TSettledRecord();
            // Only the first BaseInfo of the selection is used.
            BaseInfo baseInfo = ((Form.edtAccount.Selector.SelectedData as HiddenField).Value as List<BaseInfo>)[0];
            settledRecord.ATypeId = baseInfo.TypeId;
            settledRecord.AFullName = baseInfo.FullName;
            settledRecord.AComment = baseInfo.Comment;
            settledRecord.ANamePy = baseInfo.NamePy;
            settledRecord.AUserCode = baseInfo.UserCode;
            Form.edtAccount.Tag = settledRecord;
        }

        internal void DoAccountTotalLostFocus(object sender, EventArgs e)
        {
            // Example with one record of total 50: typing 80 updates the record to 80. Typing 0
            // leaves the record at 50, and the field is then reloaded to show 50 again.
            if (Form.edtAccountTotal.IsEnabled)
            {
                ModifyFirstMutliSettledData();
                double total = Func.StringToTotal(Form.edtAccountTotal.Text);
                // A total without an account is reset to 0. A non-positive total with existing
                // records restores the stored values outside browse mode.
                if (string.IsNullOrEmpty(Form.edtAccount.Value.ToString()))
                    Form.edtAccountTotal.Text = "0";
                else if (total <= 0 && FMulSettledData.Count > 0 && BillModifyState != TBillModifyState.Browse)
                    LoadFirstSettledData();
            }
        }

        /// <summary>
        /// An enabled account field pushes its value into the list. Afterwards, a blank account
        /// text outside browse mode reloads the fields from the list.
        /// </summary>
        internal void DoAccountLostFocus(object sender, EventArgs e)
        {
            if (Form.edtAccount.IsEnabled)
                ModifyFirstMutliSettledData();
            if (string.IsNullOrEmpty(Form.edtAccount.Text) && BillModifyState != TBillModifyState.Browse)
                LoadFirstSettledData();
        }
        #endregion
        #region 获取上一单的业务类型和往来单位
        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // oldBTypeId is captured by DoBtypeSelectorInit and SetBillNdx. This block runs only
            // when the selected supplier differs from that value, so picking the same supplier
            // again keeps the rows.
            if (!oldBTypeId.Equals(Form.edtBType.Value.ToString()))
            {
                //结算日期
                string gatheringdate = Service.GetBtypeGatheringDate(Form.edtBType.Value.ToString(), billDateEdit.Text);
                if (!string.IsNullOrEmpty(gatheringdate)) Form.dtpGatheringDate.Text = gatheringdate;
                //清除下查订单的部分信息；
                if (BillSourceInfo.bsiVchtype == 34 && BillSourceInfo.bsiVchCode > 0)
                {
                    // Source links are cleared before rows are deleted, so the bill no longer
                    // points at the old source.
                    BillSourceInfo.bsiVchCode = 0;
                    BillSourceInfo.bsiVchtype = 0;
                    // Rows are deleted from the bottom up, so a deletion does not shift rows still
                    // to be checked.
                    for (int i = Form.MainGrid.RecordCount - 1; i >= 0; i--)
                    {
                        IHashObject rowData = Form.MainGrid.GetRowData(i);
                        //有可能最后一行是空数据行
                        if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                            continue;
                        if (rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcfSourceDlyOrder].szDataBaseName) > 0)
                            this.Form.MainGrid.DeleteRow(i);
                    }
                }
            }
            // The base supplier handling runs after the clean-up, in every case.
            base.DoBTypeSelected(sender, e);
        }

        /// <summary>
        /// Runs when the supplier selector opens, so oldBTypeId holds the value from before the
        /// pick.
        /// </summary>
        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            string tempStr = Form.edtBType.Value.ToString().Trim();
            // A blank supplier does not overwrite the remembered previous supplier.
            if (!tempStr.Equals(string.Empty))
                this.oldBTypeId = tempStr;
        }
        #endregion

        #region 复制单据
        /// <summary>
        /// Applies a copy package made by PackageCopyData. The header comes from ndx, rows are
        /// recomputed for the quantity still open, and settlement accounts and serial numbers are
        /// added. Example row: qty 10, toqty 3 and total 50 give price 5, useQty 7 and total 35.
        /// </summary>
        protected override void LoadCopyData(IHashObject param)
        {
            base.LoadCopyData(param);
            // The base copy handling runs before the detail check, so it runs even when the
            // package has no rows.
            IList details = param.GetValue<IList>("details");
            // A copy with no detail rows changes nothing on the form, header included.
            if (details == null || details.Count == 0)
                return;
            // The header is read from the ndx key that PackageCopyData writes.
            IHashObject ndx = param.GetValue<IHashObject>("ndx");
            Form.edtBType.Value = ndx.GetValue<string>("btypeid");
            Form.edtBType.Text = ndx.GetValue<string>("bfullname");
            Form.edtEType.Value = ndx.GetValue<string>("etypeid");
            Form.edtEType.Text = ndx.GetValue<string>("efullname");
            Form.edtDType.Value = ndx.GetValue<string>("dtypeid");
            Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            Form.edtKType.Value = ndx.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndx.GetValue<string>("kfullname");
            Form.edtSummary.Text = ndx.GetValue<string>("summary");
            LoadUserDefineData(ndx);
            if (!string.IsNullOrEmpty(ndx.GetValue<string>("settlebtypeid")))
            {
                Form.edtSettleBType.Value = ndx.GetValue<string>("settlebtypeid");
                Form.edtSettleBType.Text = ndx.GetValue<string>("settlebfullname");
            }
            else
            {
                IHashObject settleBData = Service.GetSettleBtype(Form.edtBType.Value.ToString());
                Form.edtSettleBType.Value = settleBData.GetValue<string>("btypeid", "");
                Form.edtSettleBType.Text = settleBData.GetValue<string>("bfullname", "");
            }
            Form.dtpGatheringDate.Text = ndx.GetValue<string>("gatheringdate");
            oldBTypeId = Form.edtBType.Value.ToString();
            // The copied gathering date is overwritten by the date the service derives from
            // supplier and bill date, even when that is empty.
            Form.dtpGatheringDate.Text = Service.GetBtypeGatheringDate(Form.edtBType.Value.ToString(), billDateEdit.Text);

            // rowIndex is raised before each row is placed. Rows beyond the grid's existing rows
            // are appended.
            int rowIndex = 0;
            // The grid is cleared before copied rows are added, so no earlier rows remain.
            Form.MainGrid.Clear();
            foreach (IHashObject row in details)
            {
                // With no supplier on the form, the supplier's other code on each row is blanked.
                if (string.IsNullOrEmpty(Form.edtBType.Value.ToString()))
                    row["btypeothercode"] = "";
                // applyqty is reset on every copied row.
                row[FBills.BillMainFields[TBillColumnNumField.bcfApplyQty].szDataBaseName] = 0;
                // On copy, the source bill number falls back to the bare number, without the
                // bill-name prefix used when loading.
                if (row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bcfSourceBillNo].szDataBaseName).Equals(string.Empty))
                    row[FBills.BillMainFields[TBillColumnNumField.bcfSourceBillNo].szDataBaseName] = row.GetValue<string>("number");

                double oldQty = row.GetValue<double>("qty");
                double useQty = row.GetValue<double>("qty") - row.GetValue<double>("toqty");
                double price = row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcfPrice].szDataBaseName);
                double discountPrice = row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcfDiscountPrice].szDataBaseName);
                double taxPrice = row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bcfTaxPrice].szDataBaseName);
                // Prices come from totals divided by quantity, as in SetDetailData, and a zero
                // quantity forces them to 0.
                if (Math.Abs(oldQty) > 0)
                {
                    price = row.GetValue<double>("total") / oldQty;
                    discountPrice = row.GetValue<double>("discounttotal") / oldQty;
                    taxPrice = row.GetValue<double>("tax_total") / oldQty;
                }
                else
                {
                    price = 0;
                    discountPrice = 0;
                    taxPrice = 0;
                }
                // A copied row whose remaining quantity (qty - toqty) is within 0.00001 of zero
                // keeps its original quantities and totals. The other rows are resized to the
                // remainder, with totals at the per-unit price from totals / qty.
                if (Math.Abs(useQty) > 0.00001)
                {
                    row[FBills.BillMainFields[TBillColumnNumField.bcfToQty].szDataBaseName] = 0;
                    row[FBills.BillMainFields[TBillColumnNumField.bcfQty].szDataBaseName] = useQty;
                    row[FBills.BillMainFields[TBillColumnNumField.bcfUseQty].szDataBaseName] = useQty;
                    row[FBills.BillMainFields[TBillColumnNumField.bcfTotal].szDataBaseName] = (useQty * price).ToTotal();
                    row[FBills.BillMainFields[TBillColumnNumField.bcfDiscountTotal].szDataBaseName] = (useQty * discountPrice).ToTotal();
                    // Here tax total 2 is computed directly from the two rounded products, not
                    // read back from the row.
                    row[FBills.BillMainFields[TBillColumnNumField.bcfTaxTotal2].szDataBaseName] = (useQty * taxPrice).ToTotal() - (useQty * discountPrice).ToTotal();
                    row[FBills.BillMainFields[TBillColumnNumField.bcfTaxTotal].szDataBaseName] = (useQty * taxPrice).ToTotal();
                }
                // As in SetDetailData, the recomputed prices are written back only for unit 2 and
                // unit 3 rows.
                if (row.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bcfUnit].szDataBaseName).In(2, 3))
                {
                    row[FBills.BillMainFields[TBillColumnNumField.bcfPrice].szDataBaseName] = price;
                    row[FBills.BillMainFields[TBillColumnNumField.bcfDiscountPrice].szDataBaseName] = discountPrice;
                    row[FBills.BillMainFields[TBillColumnNumField.bcfTaxPrice].szDataBaseName] = taxPrice;
                }
                ResetUnit(Form.MainGrid, row);
                rowIndex++;
                if (rowIndex < Form.MainGrid.RowCount - 1)
                    Form.MainGrid.ModifyRowData(rowIndex, row, true);
                else
                    Form.MainGrid.AppendRowData(row);
            }

            // The records are added to the current FMulSettledData, and the fields are refreshed
            // only when the package carries a list.
            List<IHashObject> settleds = param.GetValue<List<IHashObject>>("settleds");
            if (settleds != null)
            {
                foreach (IHashObject settled in settleds)
                {
                    TSettledRecord settledRecord = new TSettledRecord();
                    settledRecord.SetDetailData(settled);
                    FMulSettledData.Add(settledRecord);
                }
                LoadFirstSettledData();
            }
            // Serial numbers are replaced only when the copy package carries them.
            if (param.ContainsKey("serialno"))
                FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>("serialno");
        }

        /// <summary>
        /// Packs the form for copying into a bill of the given vchtype. The ndx key gets the
        /// header, details get one adjusted clone per grid row, settleds get the accounts only when
        /// the type matches, and serialno gets a clone of the serial numbers.
        /// </summary>
        protected override IHashObject PackageCopyData(int vchtype)
        {
            IHashObject result = base.PackageCopyData(vchtype);
            // Date, summary, staff, stock, department, the sixteen user-defined fields and MType
            // are copied for any target type.
            IHashObject ndx = new HashObject();
            ndx["date"] = billDateEdit.Text;
            ndx["summary"] = Form.edtSummary.Text;
            // Supplier, gathering date and settle supplier are copied only into a bill of this
            // same type. The settlement accounts follow the same rule further down.
            if (vchtype == FBills.vchtype)
            {
                ndx["btypeid"] = Form.edtBType.Value;
                ndx["bfullname"] = Form.edtBType.Text;
                ndx["gatheringdate"] = Form.dtpGatheringDate.Text;
                ndx["settlebtypeid"] = Form.edtSettleBType.Value;
                ndx["settlebfullname"] = Form.edtSettleBType.Text;
            }
            ndx["etypeid"] = Form.edtEType.Value;
            ndx["efullname"] = Form.edtEType.Text;
            ndx["ktypeid"] = Form.edtKType.Value;
            ndx["kfullname"] = Form.edtKType.Text;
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
            // total and billtotal both carry SumTaxTotal.
            ndx["total"] = SumTaxTotal;
            ndx["billtotal"] = ndx["total"];
            ndx["vchtype"] = FBills.vchtype;
            result["ndx"] = ndx;

            List<IHashObject> details = new List<IHashObject>();
            bool ktypeColCanEdit = BillFunction.CheckKtypeColExists(Form.MainGrid);
            // SaveData returns the grid rows. Each one is cloned and only the clone is changed.
            IList gridData = Form.MainGrid.SaveData();
            foreach (IHashObject rowData in gridData)
            {
                IHashObject detail = rowData.Clone();
                // The empty-string key is dropped from the copied row.
                detail.Remove("");
                // The copied quantity is the base quantity, and all "done" quantities are reset,
                // so the copy starts fully open.
                detail["qty"] = detail.GetValue<double>("baseqty").ToQty();
                detail["toqty"] = 0;
                detail["toqty2"] = 0;
                detail["toqty3"] = 0;
                // Without an editable stock column, every copied row carries the header stock.
                if (!ktypeColCanEdit)
                {
                    detail["ktypeid"] = Form.edtKType.Value;
                    detail["kfullname"] = Form.edtKType.Text;
                }
                // Prices of unit 2 and unit 3 rows are converted to base-unit prices. Cost price
                // is replaced only when the converted value is above 0.00001.
                if (detail.GetValue<int>("unit") == 2)
                {
                    // For example, unitrate1 12 and price 120 give a base price of 10 after
                    // ToTaxPrice.
                    detail["price"] = (detail.GetValue<double>("price") / detail.GetValue<double>("unitrate1")).ToTaxPrice();
                    detail["discountprice"] = (detail.GetValue<double>("discountprice") / detail.GetValue<double>("unitrate1")).ToTaxPrice();
                    detail["taxprice"] = (detail.GetValue<double>("taxprice") / detail.GetValue<double>("unitrate1")).ToTaxPrice();
                    double costPrice = (detail.GetValue<double>("costprice") / detail.GetValue<double>("unitrate1")).ToTaxPrice();
                    if (costPrice > 0.00001)
                        detail["costprice"] = costPrice;
                }
                else if (detail.GetValue<int>("unit") == 3)
                {
                    // Unit 3 divides by unitrate2 instead. For example, rate 100 and price 250
                    // give 2.5.
                    detail["price"] = (detail.GetValue<double>("price") / detail.GetValue<double>("unitrate2")).ToTaxPrice();
                    detail["discountprice"] = (detail.GetValue<double>("discountprice") / detail.GetValue<double>("unitrate2")).ToTaxPrice();
                    detail["taxprice"] = (detail.GetValue<double>("taxprice") / detail.GetValue<double>("unitrate2")).ToTaxPrice();
                    double costPrice = (detail.GetValue<double>("costprice") / detail.GetValue<double>("unitrate2")).ToTaxPrice();
                    if (costPrice > 0.00001)
                        detail["costprice"] = costPrice;
                }
                // The base-unit prices are then rounded by the same rule as in DisposeGridData.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    detail["price"] = detail.GetValue<double>("price").ToTaxPrice();
                    detail["discountprice"] = detail.GetValue<double>("discountprice").ToTaxPrice();
                    detail["taxprice"] = detail.GetValue<double>("taxprice").ToTaxPrice();
                }
                else
                {
                    detail["price"] = detail.GetValue<double>("price").ToPrice();
                    detail["discountprice"] = detail.GetValue<double>("discountprice").ToPrice();
                    detail["taxprice"] = detail.GetValue<double>("taxprice").ToPrice();
                }
                //数量为0的单价清0
                if (Math.Abs(detail.GetValue<double>("qty")) < 0.00001)
                {
                    detail["price"] = 0;
                    detail["discountprice"] = 0;
                    detail["taxprice"] = 0;
                }
                // All source and dly-order links are zeroed, so the copy is saved as an
                // independent bill with new lines.
                detail["sourcevchcode"] = 0;
                detail["sourcevchtype"] = 0;
                detail["sourcedlyorder"] = 0;
                detail["sourcevchcode2"] = 0;
                detail["sourcevchtype2"] = 0;
                detail["sourcedlyorder2"] = 0;
                detail["dlyorder"] = 0;
                details.Add(detail);
            }
            result["details"] = details;

            List<IHashObject> settleds = new List<IHashObject>();
            // Accounts are copied only into a bill of this same type, and any other target gets an
            // empty list.
            if (vchtype == FBills.vchtype)
            {
                foreach (TSettledRecord record in FMulSettledData)
                    settleds.Add(record.ToHash());
            }
            result["settleds"] = settleds;
            // GetSerialNoClone supplies the serials. LoadCopyData puts them back into
            // FBillSerialNo from the serialno key.
            result["serialno"] = GetSerialNoClone();
            return result;
        }
        #endregion
    }
}
