/*
 * Drives a bill screen of type 16 whose main grid and other grid are saved together as one bill,
 * with rows told apart by usedtype. Header edits, grids, menus and button states are tied to the
 * shared FBills state and the base action. Loading fills the header and both grids from server
 * data. Saving runs DisposeBillData, which fills the header through DisposeNdxData and each detail
 * through DisposeGridData, and FormatBillXml then adds the serial records built by
 * LoadBillSerialInfo. Batch picking, unit changes, template loading, copying and building
 * follow-on bills all depend on the two header store edits, edtKType and edtKType2.
 */
using System;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.BillsCalc;
using IndustryTradeClient.StockManage.Bills.BillCheck;
using CommonClient.Selector;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.StockManage;
using CommonServer.Selector;
using IndustryTradeServer.StockManage.Bills;
using IndustryTradeServer.StockManage.Bills.Proxy;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.StockManage.Bills.BillSelector;
namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// Screen logic for assembly/disassembly bills. The main grid holds consumed items (usedtype 1)
    /// and the other grid holds produced items (usedtype 2).
    /// </summary>
    public class BillBuildSplitAction : BillParentAction<BillBuildSplitForm, BillBuildSplitServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// Takes a form that was built elsewhere and hands it to the base class.
        /// </summary>
        public BillBuildSplitAction(BillBuildSplitForm form)
            : base(form)
        {
        }
        public BillBuildSplitAction()
        {
        }
        /// <summary>
        /// Loads this screen's form from the GAML layout file at the given relative path.
        /// </summary>
        protected override BillBuildSplitForm CreateForm()
        {
            return GamlReader.LoadForm<BillBuildSplitForm>("StockManage/Bills/BillBuildSplit.gaml");
        }
        /// <summary>
        /// Startup sequence for a new screen. After the fixed bill type and the base setup, it
        /// names the screen from that type, puts it in AddNew mode with print mode 0, and prepares
        /// the account selector before the copy and interface menus are built.
        /// </summary>
        public override void Initialize()
        {
            // The bill type must be set before base.Initialize, which builds its state from
            // FBills.vchtype.
            FBills.vchtype = 16;
            base.Initialize();
            // The window title and the title label both show the bill name looked up for the
            // current type, and the label's Tag holds the lwOrange word colour value.
            base.Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            base.Form.LbTitle.Text = base.Form.Title;
            base.Form.LbTitle.Tag = TLabelWordColor.lwOrange;
            // Starting in AddNew affects later checks. SetButtonEnable keeps Print off in this
            // mode, and the popup row commands are enabled because the mode is not Browse.
            base.BillModifyState = TBillModifyState.AddNew;
            base.PrintGridMode = 0;
            // When printing, the other grid is labelled with this caption.
            base.PrintOtherGridName = "入库存货";
            base.Form.edtOType.SelectorPageParams["vchtype"] = FBills.vchtype;
            // The account selector also lists disabled entries and those marked WX and WW.
            base.Form.edtOType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.IncludeDisable, BaseSelectOption.IncludeWX, BaseSelectOption.IncludeWW };
            // The copy menu is built on the form's pmCopyBill popup, and the interface menu on
            // pmIntfBillMenu, tied to its button.
            CreateBillCopyMenu(base.Form.pmCopyBill);
            CreateBillIntfCommonMenu(base.Form.pmIntfBillMenu, base.Form.btnIntfCommon);
            // Opening mode and self-copy are handled last, after the menus and selectors are set
            // up.
            ProcessBillOpenType();
            AutoCopySelf();
        }
        /// <summary>
        /// Empties both header store edits after the base clears the common bill data: Value and
        /// Text become empty and Tag becomes 0. With an empty Value, DisposeGridData gives rows
        /// that lack their own store an empty store. Those rows count toward the empty-row totals,
        /// which block the header fallback in DisposeBillData.
        /// </summary>
        protected override void ClearBillData()
        {
            base.ClearBillData();
            base.Form.edtKType.Value = "";
            base.Form.edtKType.Text = "";
            base.Form.edtKType.Tag = 0;
            base.Form.edtKType2.Value = "";
            base.Form.edtKType2.Text = "";
            base.Form.edtKType2.Tag = 0;
        }
        /// <summary>
        /// Installs the XML builder and the checker for this bill type. The builder is created with
        /// whatever FBills.vchtype holds at this point, and Initialize and DoFormLoading both set
        /// it to 16. The checker is given FBills and the form.
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            FBillXml = new BillBuildSplitXml(FBills.vchtype);
            FBillChecker = new BillBuildSplitChecker(FBills, base.Form);
        }
        /// <summary>
        /// Points the base class's shared control fields at this form's header controls. Base code
        /// that works with the bill number, bill date, audit and mark images, auditor label, print
        /// count label and pop-tip checkbox then uses this layout.
        /// </summary>
        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            billNumberEdit = base.Form.edtBillNumber;
            billDateEdit = base.Form.edtBillDate;
            imageAudit = base.Form.imgAudit;
            imageBillMark = base.Form.imgBillMark;
            lbAuditor = base.Form.lbAuditor;
            lbPrintCount = base.Form.lbPrintCount;
            ckShowPopTip = base.Form.ckbShowPopTip;
        }
        /// <summary>
        /// Recomputes which buttons and menu entries are available from BillModifyState, BillState,
        /// the user's detail rights, whether auditing is in use, the end-state and end-period
        /// flags, and the last-year and rejected flags. Several controls are assigned more than
        /// once. After a control's first assignment in a branch, each later one ANDs in its current
        /// value, so later rules can only narrow what earlier ones allowed.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // Save is available while modifying, or while in Draft mode when the bill state is
            // auditing, draft or bsAditing.
            base.Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.Modify || (BillModifyState == TBillModifyState.Draft && (!(BillState != TBillState.bsAuditing && BillState != TBillState.bsDraft) || BillState == TBillState.bsAditing));
            // The save menu entry mirrors the save button's main action, here and again after the
            // Save right is applied further down.
            base.Form.meSaveBill.IsEnabled = base.Form.btnSave.MainBtnEnable;
            // Cancel is on only in Draft or Modify mode. Modify and Delete below both require
            // Cancel to be off, so neither is available while an edit is in progress.
            base.Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.Draft || BillModifyState == TBillModifyState.Modify;
            // Copy needs browse mode, the CopyBill right and one of five states: bsAditing,
            // bsDraft, bsEditAfterAudit, bsEditAfterLean or bsNotDraft.
            base.Form.btnCopyBill.IsEnabled = ExtendFuc.In(BillState, TBillState.bsAditing, TBillState.bsDraft, TBillState.bsEditAfterAudit, TBillState.bsEditAfterLean, TBillState.bsNotDraft) && BillModifyState == TBillModifyState.Browse && PowerDetail.Detail[FuncDetailPowers.CopyBill];
            // With auditing in use, Modify needs the matching right: drafts need UpdateDraft and
            // bsAuditing bills need UpdateBill. It is off while Cancel is active or the bill is in
            // its end state.
            if (BillUseAuditing)
            {
                // Under auditing this works out to: on when Save is enabled, or when the state is
                // bsDraft, bsAuditing, bsAditing or bsEditAfterAudit. Example: a bsAudited bill in
                // Browse mode has Save off and none of those states, so the entry is off.
                base.Form.meSaveToDraft.IsEnabled = !(!base.Form.meSaveBill.IsEnabled && BillState != TBillState.bsAuditing && BillState != TBillState.bsAditing && BillState != TBillState.bsEditAfterAudit) || BillState == TBillState.bsDraft;
                // Modify starts from state plus right: bsDraft needs UpdateDraft and bsAuditing
                // needs UpdateBill. Any other state gives false here, and the following lines
                // cannot turn it back on.
                base.Form.btnModify.IsEnabled = (BillState == TBillState.bsDraft && PowerDetail.Detail[FuncDetailPowers.UpdateDraft]) || (BillState == TBillState.bsAuditing && PowerDetail.Detail[FuncDetailPowers.UpdateBill]);
                base.Form.btnModify.IsEnabled = !base.Form.btnCancel.IsEnabled && base.Form.btnModify.IsEnabled && !(FBills.isEndState);
                base.Form.btnModify.IsEnabled = base.Form.btnModify.IsEnabled && (BillState == TBillState.bsDraft || BillState == TBillState.bsAuditing) && BillModifyState == TBillModifyState.Browse;
                // Bills in bsAditing cannot be modified once the period is closed.
                if (BillState == TBillState.bsAditing)
                    base.Form.btnModify.IsEnabled = base.Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                // Without auditing the rule becomes: on when the state is bsAuditing or bsAditing,
                // or when Save is enabled and the state is not bsEditAfterAudit.
                base.Form.meSaveToDraft.IsEnabled = !((!base.Form.meSaveBill.IsEnabled || BillState == TBillState.bsEditAfterAudit) && BillState != TBillState.bsAuditing) || BillState == TBillState.bsAditing;
                // Without auditing, bsDraft and bsAditing need UpdateDraft while bsAuditing needs
                // UpdateBill. Two lines down, only bsAditing and bsAuditing in browse mode are
                // kept, so a bsDraft bill ends with Modify off in this branch.
                base.Form.btnModify.IsEnabled = (BillState == TBillState.bsDraft || BillState == TBillState.bsAditing) && PowerDetail.Detail[FuncDetailPowers.UpdateDraft] || BillState == TBillState.bsAuditing && PowerDetail.Detail[FuncDetailPowers.UpdateBill];
                // The right check is repeated here in a looser form, where either UpdateDraft or
                // UpdateBill keeps Modify on, together with Cancel off and the bill not in its end
                // state.
                base.Form.btnModify.IsEnabled = !base.Form.btnCancel.IsEnabled && base.Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.UpdateDraft] || PowerDetail.Detail[FuncDetailPowers.UpdateBill]) && !(FBills.isEndState);
                base.Form.btnModify.IsEnabled = base.Form.btnModify.IsEnabled && (BillState == TBillState.bsAditing || BillState == TBillState.bsAuditing) && BillModifyState == TBillModifyState.Browse;
                if (BillState == TBillState.bsAditing)
                    base.Form.btnModify.IsEnabled = base.Form.btnModify.IsEnabled && !isEndPeriod;
            }
            // Every save path also needs the Save right.
            base.Form.btnSave.MainBtnEnable = base.Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.Save];
            base.Form.meSaveBill.IsEnabled = base.Form.btnSave.MainBtnEnable;
            // Delete needs Cancel off, the Delete right and one of five states: bsDraft,
            // bsAuditing, bsEditAfterAudit, bsAditing or bsNotDraft. It reads BillModifyState only
            // through the Cancel button derived from it.
            base.Form.btnDelete.IsEnabled = (!base.Form.btnCancel.IsEnabled && ExtendFuc.In(BillState, TBillState.bsDraft, TBillState.bsAuditing, TBillState.bsEditAfterAudit, TBillState.bsAditing, TBillState.bsNotDraft) && PowerDetail.Detail[FuncDetailPowers.Delete]);
            // Print needs the Print right and a modify state that is neither Nil nor AddNew, so a
            // bill that is still being added cannot be printed.
            base.Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.Print] && BillModifyState != TBillModifyState.Nil && BillModifyState != TBillModifyState.AddNew && PowerDetail.Detail[FuncDetailPowers.Print];
            // Building is only offered for a bsAditing bill in browse mode.
            base.Form.btnBuildBill.IsEnabled = BillState == TBillState.bsAditing && BillModifyState == TBillModifyState.Browse && BillState == TBillState.bsAditing;
            // Templates can only be loaded while the bill is being edited.
            base.Form.meLoadTemplate.IsEnabled = BillModifyState != TBillModifyState.Browse;
            // Viewing the voucher needs the ViewVoucher right, browse mode and one of five states:
            // bsAditing, bsAuditFail, bsAdditionalAuditFail, bsAdditionalAuditing or bsAudited.
            base.Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.ViewVoucher] && BillModifyState == TBillModifyState.Browse && (BillState == TBillState.bsAditing || BillState == TBillState.bsAuditFail || BillState == TBillState.bsAdditionalAuditFail || BillState == TBillState.bsAdditionalAuditing || BillState == TBillState.bsAudited);
            if (BillUseAuditing)
            {
                // With auditing in use, the audit button is shown and its IsEnabled is forced on.
                // Its main action is controlled separately by MainBtnEnable, and IsEnabled is
                // narrowed again further down for last-year and rejected bills.
                base.Form.btnAuditing.IsVisible = true;
                base.Form.btnAuditing.IsEnabled = true;
                // Auditing is only offered in browse mode, for draft or edited-after-audit bills
                // that are not in their end state.
                base.Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.Browse && (BillState == TBillState.bsDraft || BillState == TBillState.bsEditAfterAudit) && !FBills.isEndState;
                // The audit menu entry follows the audit button's main action.
                base.Form.meAuditBill.IsEnabled = base.Form.btnAuditing.MainBtnEnable;
                // Unaudit covers bsAditing and bsEditAfterAudit, and reaudit adds bsDraft to
                // those. Both need browse mode and a bill that is not in its end state. Without
                // auditing these entries keep whatever value they already had, and they are still
                // narrowed for last-year and rejected bills below.
                base.Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.Browse && (BillState == TBillState.bsAditing || BillState == TBillState.bsEditAfterAudit) && !FBills.isEndState;
                base.Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.Browse && ExtendFuc.In(BillState, TBillState.bsDraft, TBillState.bsAditing, TBillState.bsEditAfterAudit) && !FBills.isEndState;
            }
            else
                base.Form.btnAuditing.IsVisible = false;
            // Bills from last year cannot be modified or audited. Rejected bills cannot be
            // audited, unaudited or reaudited.
            base.Form.btnModify.IsEnabled = base.Form.btnModify.IsEnabled && !FIsLastYear;
            base.Form.btnAuditing.IsEnabled = base.Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            base.Form.meUnAuditBill.IsEnabled = base.Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            base.Form.meReAuditBill.IsEnabled = base.Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }
        /// <summary>
        /// Binds each header title entry in FBills.BillTitles to the edit that shows it: date,
        /// number, the DType, EType, KType, KType2 and OType edits, the summary, and sixteen
        /// user-defined edits. tpKType goes to edtKType and tpKType2 to edtKType2. SetBillTitle
        /// later reads display names from these same entries.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            userDefinedBlock = base.Form.blkUserDefined;
            FBills.BillTitles[TBillTitleProperty.tpBillDate].Controls = base.Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.tpBillNo].Controls = base.Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.tpDType].Controls = base.Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.tpEType].Controls = base.Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.tpKType].Controls = base.Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.tpKType2].Controls = base.Form.edtKType2;
            FBills.BillTitles[TBillTitleProperty.tpSummary].Controls = base.Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.tpOType].Controls = base.Form.edtOType;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol1].Controls = base.Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol2].Controls = base.Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol3].Controls = base.Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol4].Controls = base.Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol5].Controls = base.Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol6].Controls = base.Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol7].Controls = base.Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol8].Controls = base.Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol9].Controls = base.Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol10].Controls = base.Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol11].Controls = base.Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol12].Controls = base.Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol13].Controls = base.Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol14].Controls = base.Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol15].Controls = base.Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol16].Controls = base.Form.edtUserDefined16;
        }
        /// <summary>
        /// Adds topImageBtnPanel to the user-defined panel when that panel is set, and to the
        /// form's hbImgBtn1 strip otherwise, so it lands in exactly one container.
        /// </summary>
        protected override void SetImageButton()
        {
            base.SetImageButton();
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                base.Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }
        /// <summary>
        /// Labels the sixteen user-defined edits with the display names held in FBills.BillTitles.
        /// These are the same entries IniSetControl bound to the edits, so each label and its
        /// control come from one title entry.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            base.Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol1].displayName;
            base.Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol2].displayName;
            base.Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol3].displayName;
            base.Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol4].displayName;
            base.Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol5].displayName;
            base.Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol6].displayName;
            base.Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol7].displayName;
            base.Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol8].displayName;
            base.Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol9].displayName;
            base.Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol10].displayName;
            base.Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol11].displayName;
            base.Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol12].displayName;
            base.Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol13].displayName;
            base.Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol14].displayName;
            base.Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol15].displayName;
            base.Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.tpUserDefinedCol16].displayName;
        }
        /// <summary>
        /// Builds the main grid's right-click menu in five groups: product, product picture and
        /// serial number; insert above, insert below and delete row; fill column, fill empty cells
        /// and clear column; current stock; cost calculation. Each item's Tag holds a
        /// TBillPopupItem value, which DoMainGridPopopMenuLoaded switches on to enable or hide it.
        /// BeginGroup marks the first item of each group.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem mi = new MenuItem();
            mi.Text = "存货";
            mi.Tag = TBillPopupItem.bsPtype;
            mi.BeginGroup = true;
            mi.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "存货图片";
            mi.Tag = TBillPopupItem.bsPtype;
            mi.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "序列号";
            mi.Tag = TBillPopupItem.bsSerialNo;
            mi.Click += new EventHandler(DobtnSerialNoClick);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "前插一行";
            mi.Tag = TBillPopupItem.bsAddOneRowUp;
            mi.BeginGroup = true;
            mi.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "后插一行";
            mi.Tag = TBillPopupItem.bsAddOneRowDown;
            mi.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "删除一行";
            mi.Tag = TBillPopupItem.bsDeleteOneRow;
            mi.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "整列填充";
            mi.BeginGroup = true;
            mi.Tag = TBillPopupItem.bsFillAllRow;
            mi.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "空白填充";
            mi.Tag = TBillPopupItem.bsFillEmptyRow;
            mi.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "整列清空";
            mi.Tag = TBillPopupItem.bsFillClear;
            mi.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "当前库存";
            mi.BeginGroup = true;
            mi.Tag = TBillPopupItem.bsCurrGoodsStock;
            mi.Click += new EventHandler(DoCurrGoodsStockMenuClick);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "成本计算并导入";
            mi.Tag = TBillPopupItem.bsCalculateCost;
            mi.BeginGroup = true;
            mi.Click += new EventHandler(DoCostCalculate);
            e.PopupMenu.Items.Add(mi);
        }
        /// <summary>
        /// Sets each menu item's state from the current mode and the focused column every time the
        /// main grid's menu is about to show. Items whose Tag is not a TBillPopupItem are left
        /// alone, and the product, picture and serial items keep their defaults.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem mi in e.PopupMenu.Items)
            {
                if (mi.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)mi.Tag)
                    {
                        case TBillPopupItem.bsPtype:
                            break;
                        case TBillPopupItem.bsPtypePicture:
                            break;
                        case TBillPopupItem.bsSerialNo:
                            break;
                        case TBillPopupItem.bsAddOneRowUp:
                        case TBillPopupItem.bsAddOneRowDown:
                        case TBillPopupItem.bsDeleteOneRow:
                            // Inserting and deleting rows is disabled in browse mode.
                            mi.IsEnabled = !(BillModifyState == TBillModifyState.Browse);
                            break;
                        case TBillPopupItem.bsFillAllRow:
                        case TBillPopupItem.bsFillEmptyRow:
                        case TBillPopupItem.bsFillClear:
                            // Fill commands are first made visible and enabled, then hidden again
                            // if any condition below holds, so each showing of the menu starts
                            // from visible.
                            mi.IsVisible = true;
                            mi.IsEnabled = true;
                            // The fill commands are hidden for read-only or basic columns, for
                            // columns excluded from filling, and in browse mode.
                            if (base.Form.MainGrid.FocusedColumn.IsReadOnly || (BillModifyState == TBillModifyState.Browse || BillFunction.IsBasicColumn(base.Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(base.Form.MainGrid.FocusedColumn)))
                            {
                                mi.IsVisible = false;
                                mi.IsEnabled = false;
                            }
                            break;
                        case TBillPopupItem.bsCalculateCost:
                            mi.IsVisible = true;
                            // Cost calculation needs edit mode and the DetailFillCost right.
                            mi.IsEnabled = BillModifyState != TBillModifyState.Browse && CheckDetailLimit(FuncDetailPowers.DetailFillCost);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Builds the other grid's menu with the same product, row and fill items as the main grid,
        /// but without the current-stock item. The cost group also carries two price imports
        /// handled by the base handlers DoImportRefPrice and DoImportRecPrice.
        /// </summary>
        protected override void DoOtherGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem mi = new MenuItem();
            mi.Text = "存货";
            mi.Tag = TBillPopupItem.bsPtype;
            mi.BeginGroup = true;
            mi.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "存货图片";
            mi.Tag = TBillPopupItem.bsPtype;
            mi.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "序列号";
            mi.Tag = TBillPopupItem.bsSerialNo;
            mi.Click += new EventHandler(DobtnSerialNoClick);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "前插一行";
            mi.Tag = TBillPopupItem.bsAddOneRowUp;
            mi.BeginGroup = true;
            mi.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "后插一行";
            mi.Tag = TBillPopupItem.bsAddOneRowDown;
            mi.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "删除一行";
            mi.Tag = TBillPopupItem.bsDeleteOneRow;
            mi.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "整列填充";
            mi.BeginGroup = true;
            mi.Tag = TBillPopupItem.bsFillAllRow;
            mi.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "空白填充";
            mi.Tag = TBillPopupItem.bsFillEmptyRow;
            mi.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "整列清空";
            mi.Tag = TBillPopupItem.bsFillClear;
            mi.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "成本计算并导入";
            mi.Tag = TBillPopupItem.bsCalculateCost;
            mi.Click += new EventHandler(DoCostCalculate);
            mi.BeginGroup = true;
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "导入参考成本";
            mi.Tag = TBillPopupItem.bsRefPrice;
            mi.Click += new EventHandler(base.DoImportRefPrice);
            e.PopupMenu.Items.Add(mi);
            mi = new MenuItem();
            mi.Text = "导入最近采购价";
            mi.Tag = TBillPopupItem.bsRecPrice;
            mi.Click += new EventHandler(base.DoImportRecPrice);
            e.PopupMenu.Items.Add(mi);
        }
        /// <summary>
        /// Sets the other grid's menu items the same way as the main grid's, but reads the other
        /// grid's focused column for the fill commands.
        /// </summary>
        protected override void DoOtherGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem mi in e.PopupMenu.Items)
            {
                if (mi.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)mi.Tag)
                    {
                        case TBillPopupItem.bsPtype:
                            break;
                        case TBillPopupItem.bsPtypePicture:
                            break;
                        case TBillPopupItem.bsSerialNo:
                            break;
                        case TBillPopupItem.bsAddOneRowUp:
                        case TBillPopupItem.bsAddOneRowDown:
                        case TBillPopupItem.bsDeleteOneRow:
                            mi.IsEnabled = !(BillModifyState == TBillModifyState.Browse);
                            break;
                        case TBillPopupItem.bsFillAllRow:
                        case TBillPopupItem.bsFillEmptyRow:
                        case TBillPopupItem.bsFillClear:
                            mi.IsVisible = true;
                            mi.IsEnabled = true;
                            if (base.Form.OtherGrid.FocusedColumn.IsReadOnly || (BillModifyState == TBillModifyState.Browse || BillFunction.IsBasicColumn(base.Form.OtherGrid.FocusedColumn) || BillFunction.AllHideFillColumn(base.Form.OtherGrid.FocusedColumn)))
                            {
                                mi.IsVisible = false;
                                mi.IsEnabled = false;
                            }
                            break;
                        case TBillPopupItem.bsCalculateCost:
                        case TBillPopupItem.bsRefPrice:
                        case TBillPopupItem.bsRecPrice:
                            // Cost calculation and price imports in this grid need edit mode and
                            // the Import right.
                            mi.IsEnabled = BillModifyState != TBillModifyState.Browse && CheckDetailLimit(FuncDetailPowers.Import);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Fills the screen from a loaded bill in this order: header edits from the first ndxData
        /// record, the loaded-bill info used when saving, the bill state, both grids, serial
        /// numbers and unit display. It finishes with AfterLoadBill. billData must carry ndxData,
        /// details and details2.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            // Expects at least one header record in ndxData and reads only the first one.
            HashObject ndx = (HashObject)(billData.GetValue<IList>("ndxData")[0]);
            base.Form.edtBillDate.Text = ndx.GetValue<string>("date");
            base.Form.edtBillNumber.Text = ndx.GetValue<string>("number");
            // An id is only kept when its name is present, so a stale id with no name loads as
            // empty.
            base.Form.edtEType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("efullname")) ? "" : ndx.GetValue<string>("etypeid");
            base.Form.edtEType.Text = ndx.GetValue<string>("efullname");
            // The DType edit takes its id from the projectid field, paired with dfullname.
            base.Form.edtDType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("dfullname")) ? "" : ndx.GetValue<string>("projectid");
            base.Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            // edtKType is loaded from ktypeid2/kfullname2 and edtKType2 from ktypeid/kfullname.
            // Saving and the grid defaults use the same pairing.
            base.Form.edtKType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("kfullname2")) ? "" : ndx.GetValue<string>("ktypeid2");
            base.Form.edtKType.Text = ndx.GetValue<string>("kfullname2");
            base.Form.edtKType2.Value = string.IsNullOrEmpty(ndx.GetValue<string>("kfullname")) ? "" : ndx.GetValue<string>("ktypeid");
            base.Form.edtKType2.Text = ndx.GetValue<string>("kfullname");
            base.Form.edtSummary.Text = ndx.GetValue<string>("summary");
            LoadUserDefineData(ndx);
            base.Form.edtOType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("ofullname")) ? "" : ndx.GetValue<string>("otypeid");
            base.Form.edtOType.Text = ndx.GetValue<string>("ofullname");
            // With no account name, the account tag is "0".
            base.Form.edtOType.Tag = string.IsNullOrEmpty(ndx.GetValue<string>("ofullname")) ? "0" : ndx.GetValue<string>("difatype");
            // inputno is kept on FBills. DisposeNdxData sends it back unless the bill is being
            // drafted, is being added or is in bsAuditing.
            FBills.inputno = ndx.GetValue<string>("inputno");
            // The loaded date, number and input name are kept as the bill's old info, next to the
            // timestamp.
            base.BillOldBillInfo.obDate = ndx.GetValue<string>("date");
            base.BillOldBillInfo.obNumber = ndx.GetValue<string>("number");
            base.BillOldBillInfo.obInputName = ndx.GetValue<string>("inputname");
            // The timestamp is sent back when saving (see FormatBillXml), so the saved bill can be
            // matched to the version that was loaded.
            base.BillOldBillInfo.obTimeStamp = ndx.GetValue<int>("timestamp");
            base.AuditLeveal = ndx.GetValue<int>("auditleveal");
            // The draft flag sets the bill state before the grids are filled, and AfterLoadBill
            // receives the same flag once everything else is loaded.
            ReSetBillState(ndx.GetValue<int>("draft"));
            IList Details = billData.GetValue<IList>("details");
            IList Details2 = billData.GetValue<IList>("details2");
            // The loaded detail is handed to the XML builder before the grids are filled, so it
            // can compare against it when saving.
            FBillXml.SetBackDetailData(new IList[] { Details, Details2 });
            // The main grid takes details and the other grid takes details2. The template service
            // results use the same two keys.
            base.Form.MainGrid.Refresh(Details);
            base.Form.OtherGrid.Refresh(Details2);
            // serialdata is read with a null default, so a bill without serial data passes null
            // here.
            LoadSerialInfo(billData.GetValue<IList>("serialdata",null), true);
            // Unit display is rebuilt after loading so rows show their chosen unit.
            RefreshMainGridData();
            RefreshOtherGridData();
            AfterLoadBill(ndx.GetValue<int>("draft"));
        }
        /// <summary>
        /// Rebuilds unit display for every other-grid row that has a product. ResetUnit adjusts the
        /// row data, and ModifyRowData stores it back at the same index. RecordCount is read on
        /// every pass.
        /// </summary>
        private void RefreshOtherGridData()
        {
            for (int i = 0; i < base.Form.OtherGrid.RecordCount; i++)
            {
                IHashObject data = base.Form.OtherGrid.GetRowData(i);
                // Rows with no product are skipped.
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.colPtypeId].szDataBaseName)))
                    continue;
                base.ResetUnit(base.Form.OtherGrid, data);
                base.Form.OtherGrid.ModifyRowData(i, data, true);
            }
        }
        /// <summary>
        /// Same pass over the main grid, checking the product id column named in BillMainFields.
        /// </summary>
        private void RefreshMainGridData()
        {
            for (int i = 0; i < base.Form.MainGrid.RecordCount; i++)
            {
                IHashObject data = base.Form.MainGrid.GetRowData(i);
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.colPtypeId].szDataBaseName)))
                    continue;
                base.ResetUnit(base.Form.MainGrid, data);
                base.Form.MainGrid.ModifyRowData(i, data, true);
            }
        }
        /// <summary>
        /// Prepares the XML builder for saving. After the base call, the builder gets the current
        /// state and a timestamp, and FormatAllXml then builds the XML from the same BillData
        /// together with the serial records that LoadBillSerialInfo derives from it.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            // Bills in bsAuditing send timestamp 0, and every other state sends the loaded one.
            if (BillState != TBillState.bsAuditing)
                FBillXml.TimeStamp = base.BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }
        /// <summary>
        /// Builds the serial records that are sent with the bill: one record per serial number for
        /// each qualifying detail row. FBillSerialNo maps a row's serial guid to its list of serial
        /// numbers.
        /// </summary>
        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            List<TBillSerialInfo> fBillSerialsInfo = base.LoadBillSerialInfo(billData);
            // The list the base class builds is discarded. Serial info is rebuilt only from detail
            // rows that have a serial guid, have manageserialno set, and have an entry in
            // FBillSerialNo.
            fBillSerialsInfo.Clear();
            // billData.Details holds rows of both usedtypes, so serial records for both grids are
            // built in one pass, in list order.
            foreach (BillDetail item in billData.Details)
            {
                // A row without a serial guid cannot be looked up in FBillSerialNo.
                if (string.IsNullOrEmpty(item.serialguid))
                    continue;
                // Products that do not manage serial numbers get no serial records, even if a guid
                // is present.
                if (item.manageserialno == 0)
                    continue;
                // A guid with no entry in FBillSerialNo adds nothing, and neither does an entry
                // whose list is empty.
                List<TBillSerialNo> serialNoList;
                if (FBillSerialNo.TryGetValue(item.serialguid, out serialNoList))
                {
                    for (int i = 0; i < serialNoList.Count; i++)
                    {
                        TBillSerialNo data = serialNoList[i];
                        TBillSerialInfo serialInfo = new TBillSerialInfo();
                        // Each record carries the detail row's identity: bill code and type,
                        // detail order, product, store, the four custom ids, batch, production
                        // date and position. The serial number and comment come from the list
                        // entry.
                        serialInfo.VchCode = billData.vchcode;
                        serialInfo.VchType = FBills.vchtype;
                        serialInfo.DlyOrder = item.dlyorder;
                        serialInfo.PtypeId = item.ptypeid;
                        serialInfo.KtypeId = item.ktypeid;
                        serialInfo.Custom1 = item.ftypeid;
                        serialInfo.Custom2 = item.stypeid;
                        serialInfo.Custom3 = item.c3typeid;
                        serialInfo.Custom4 = item.c4typeid;
                        serialInfo.BlockNo = item.blockno;
                        serialInfo.ProDate = item.prodate;
                        serialInfo.Position = item.position;
                        serialInfo.SN = data.SerialNo;
                        serialInfo.Comment = data.Comment;
                        // Sets the serial number direction. Rows with usedtype 1 go out of stock
                        // when the quantity is positive (-1) and come in when it is negative. All
                        // other rows work the opposite way.
                        if (item.usedtype == 1)
                        {
                            // Example: usedtype 1 with qty 3 gives -1, and with qty -2 gives 1. A
                            // qty of exactly 0 is not greater than 0, so it gets 1 for usedtype 1
                            // and -1 for any other usedtype.
                            if (item.qty > 0)
                                serialInfo.InOut = -1;
                            else
                                serialInfo.InOut = 1;
                        }
                        else
                        {
                            if (item.qty > 0)
                                serialInfo.InOut = 1;
                            else
                                serialInfo.InOut = -1;
                        }
                        // Row number, usedtype and the source bill fields tie each serial record
                        // back to its detail row and to the bill it came from, if any.
                        serialInfo.RowNo = item.rowNo;
                        serialInfo.UsedType = item.usedtype;
                        serialInfo.SourceVchCode = item.sourcevchcode;
                        serialInfo.SourceVchType = item.sourcevchtype;
                        serialInfo.SourceDlyOrder = item.sourcedlyorder;
                        fBillSerialsInfo.Add(serialInfo);
                    }
                }
            }
            return fBillSerialsInfo;
        }
        /// <summary>
        /// Turns screen data into the BillData that is saved. The base conversion runs first, then
        /// DisposeNdxData fills header fields, then DisposeGridData adjusts each detail. Through
        /// ref arguments, DisposeGridData also reports the first store found on each side and how
        /// many rows still lack a store. Those results decide whether the header stores are filled
        /// from the rows.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData newData = base.DisposeBillData(billData);
            DisposeNdxData(newData);
            // firstKtypeId, firstKFullName and emptyCount track usedtype 1 rows, and the names
            // ending in 2 track usedtype 2 rows. Both row counters start at 0, so custom5
            // numbering begins at 1 on each side.
            String firstKtypeId = "";
            String firstKFullName = "";
            int emptyCount = 0;
            String firstKtypeId2 = "";
            String firstKFullName2 = "";
            int emptyCount2 = 0;
            int rowMainIndex = 0;
            int rowOtherIndex = 0;
            // Flags the saved data as carrying both grids' details.
            newData.attach = 1;
            DisposeGridData(billData, newData,
                ref firstKtypeId, ref firstKFullName, ref emptyCount, ref rowMainIndex, ref rowOtherIndex,
                ref firstKtypeId2, ref firstKFullName2, ref emptyCount2);
            // When the header store is not set and every consumed row has its own store, the
            // header is filled from the first consumed row, and the value is written into the
            // saved data as well.
            if ((newData.ktypeid.Equals(string.Empty) || string.IsNullOrEmpty(base.Form.edtKType2.Text)) && emptyCount == 0 && !string.IsNullOrEmpty(firstKtypeId))
            {
                // Example: the header store is empty and the consumed rows carry stores A, B and
                // A, none empty. emptyCount is 0 and firstKtypeId is A, so edtKType2 and
                // newData.ktypeid become A. A row can only be left empty when the header value was
                // also empty, because DisposeGridData defaults empty rows from it.
                base.Form.edtKType2.Value = firstKtypeId;
                base.Form.edtKType2.Text = firstKFullName;
                newData.ktypeid = firstKtypeId;
            }
            // Same fallback for the produced side, taken from the first row with usedtype 2.
            if ((newData.ktypeid2.Equals(string.Empty) || string.IsNullOrEmpty(base.Form.edtKType2.Text)) && emptyCount2 == 0 && !string.IsNullOrEmpty(firstKtypeId2))
            {
                base.Form.edtKType.Value = firstKtypeId2;
                base.Form.edtKType.Text = firstKFullName2;
                newData.ktypeid2 = firstKtypeId2;
            }
            return newData;
        }
        /// <summary>
        /// Adjusts every detail row in place for saving. For each row it copies the header btypeid,
        /// keeps the entered prices, numbers the row within its side, and fills its two store ids
        /// from the header edits. It then converts second- and third-unit rows to the base unit,
        /// tallies stores for the caller, and rounds quantities, totals and prices.
        /// </summary>
        private void DisposeGridData(BillData billData, BillData newData, ref String firstKtypeId, ref String firstKFullName, ref int emptyCount, ref int rowMainIndex, ref int rowOtherIndex,
                ref String firstKtypeId2, ref String firstKFullName2, ref int emptyCount2)
        {
            // Store-column visibility is checked once per grid before the loop. The main grid's
            // result applies to usedtype 1 rows and the other grid's result to every other row.
            bool ktypeColumnVisible = BillFunction.CheckKtypeColExists(base.Form.MainGrid);
            bool ktypeColumnVisible2 = BillFunction.CheckKtypeColExists(base.Form.OtherGrid);
            foreach (BillDetail detail in billData.Details)
            {
                // Every detail row takes the header's btypeid. The grid* fields keep the prices as
                // entered, before the unit conversion below.
                detail.btypeid = newData.btypeid;
                // Example: a unit 2 row entered at 24.00 with unitrate1 = 12 keeps gridprice
                // 24.00, while price becomes 2.00 after the conversion below.
                detail.gridprice = detail.price;
                detail.griddiscountprice = detail.discountprice;
                detail.gridtaxprice = detail.taxprice;
                // While the bill is in bsAuditing, detail order numbers are reset to 0 before
                // saving.
                if (base.BillState == TBillState.bsAuditing)
                    detail.dlyorder = 0;
                // usedtype 1 rows are numbered in custom5 from 1 upwards, separately from the
                // other rows. Their store defaults to edtKType2 and their second store comes from
                // edtKType.
                if (detail.usedtype == 1)
                {
                    // Example: with three usedtype 1 rows and two other rows mixed in Details,
                    // custom5 becomes 1, 2, 3 on the first side and 1, 2 on the other, in list
                    // order.
                    rowMainIndex++;
                    detail.custom5 = rowMainIndex.ToString();
                    // When the grid has no store column and the bill is being edited, the row's
                    // own store is dropped so the header store is used.
                    detail.ktypeid = !ktypeColumnVisible && BillModifyState != TBillModifyState.Browse ? "" : detail.ktypeid;
                    // Example: a consumed row with no store, while edtKType2 holds K1, is saved
                    // with ktypeid K1. Its ktypeid2 is always taken from edtKType.
                    detail.ktypeid = detail.ktypeid.Equals(string.Empty) ? ((string)base.Form.edtKType2.Value).ToString() : detail.ktypeid;
                    detail.ktypeid2 = ((string)base.Form.edtKType.Value).ToString();
                }
                else
                {
                    // Rows of any usedtype other than 1 take this branch. They are numbered in the
                    // second sequence, default their store from edtKType, and take edtKType2 as
                    // their second store.
                    rowOtherIndex++;
                    detail.custom5 = rowOtherIndex.ToString();
                    detail.ktypeid = !ktypeColumnVisible2 && BillModifyState != TBillModifyState.Browse ? "" : detail.ktypeid;
                    detail.ktypeid = detail.ktypeid.Equals(string.Empty) ? ((string)base.Form.edtKType.Value).ToString() : detail.ktypeid;
                    detail.ktypeid2 = ((string)base.Form.edtKType2.Value).ToString();
                }
                detail.groupId = 0;
                // A zero rate is replaced by 1 so the divisions below never divide by zero.
                detail.unitrate1 = detail.unitrate1 == 0 ? 1 : detail.unitrate1;
                // Converts a row entered in the second unit to the base unit: quantity is
                // multiplied by unitrate1 and the prices are divided by it. Example: 3 cartons at
                // 24.00 with unitrate1 = 12 give 36 base units at 2.00.
                if (detail.unit == 2)
                {
                    // The quantity is rounded with ToQty before it is multiplied. Prices are
                    // divided without rounding here and are rounded at the end of the loop.
                    detail.qty = ClientCommonLibrary.Common.Func.ToQty(detail.qty) * detail.unitrate1;
                    detail.price = detail.price / detail.unitrate1;
                    detail.discountprice = detail.discountprice / detail.unitrate1;
                    detail.taxprice = detail.taxprice / detail.unitrate1;
                    double temp = detail.costprice / detail.unitrate1;
                    // The cost price is only overwritten when the converted value is above
                    // 0.00001, so a zero or near-zero result keeps the cost price that was
                    // entered.
                    if (temp > 0.00001)
                        detail.costprice = temp;
                }
                else if (detail.unit == 3)
                {
                    // Example: 2 boxes at 120.00 with unitrate2 = 60 give 120 base units at 2.00.
                    detail.qty = ClientCommonLibrary.Common.Func.ToQty(detail.qty) * detail.unitrate2;
                    detail.price = detail.price / detail.unitrate2;
                    detail.discountprice = detail.discountprice / detail.unitrate2;
                    detail.taxprice = detail.taxprice / detail.unitrate2;
                    double temp = detail.costprice / detail.unitrate2;
                    if (temp > 0.00001)
                        detail.costprice = temp;
                }
                // Counts rows that still have no store after the defaults were applied. Any such
                // row stops the header store from being filled automatically in DisposeBillData.
                if (detail.usedtype == 1 && detail.ktypeid.Equals(string.Empty))
                    emptyCount++;
                else if (detail.usedtype == 2 && detail.ktypeid.Equals(string.Empty))
                    emptyCount2++;
                if (detail.usedtype == 1)
                {
                    // Only the first row of each side that has a store is remembered, because the
                    // fill condition only looks at that row.
                    if (firstKtypeId.Equals(string.Empty))
                    {
                        firstKtypeId = detail.ktypeid;
                        firstKFullName = detail.kfullname;
                    }
                }
                else if (detail.usedtype == 2)
                {
                    if (firstKtypeId2.Equals(string.Empty))
                    {
                        firstKtypeId2 = detail.ktypeid;
                        firstKFullName2 = detail.kfullname;
                    }
                }
                // The saved quantity is finally taken from baseqty, which replaces the quantity
                // converted above. Every quantity and amount below is rounded to the system
                // precision before it is sent.
                detail.qty = ClientCommonLibrary.Common.Func.ToQty(detail.baseqty);
                detail.fzqty = ClientCommonLibrary.Common.Func.ToQty(detail.fzqty);
                detail.fzqty2 = ClientCommonLibrary.Common.Func.ToQty(detail.fzqty2);
                detail.toqty = ClientCommonLibrary.Common.Func.ToQty(detail.toqty);
                detail.total = ClientCommonLibrary.Common.Func.ToTotal(detail.total);
                // This bill carries no discount or tax: discount is 1, tax is 0, and the
                // discounted and tax-inclusive totals equal the plain total.
                detail.discount = 1;
                detail.discounttotal = detail.total;
                detail.tax = 0;
                detail.taxtotal = 0;
                detail.tax_total = detail.total;
                // costtotal, invoicetotal, vchtotal and gatheringtotal are rounded but otherwise
                // kept as entered, unlike the discount and tax fields just above, which are
                // overwritten.
                detail.costtotal = ClientCommonLibrary.Common.Func.ToTotal(detail.costtotal);
                detail.invoicetotal = ClientCommonLibrary.Common.Func.ToTotal(detail.invoicetotal);
                detail.vchtotal = ClientCommonLibrary.Common.Func.ToTotal(detail.vchtotal);
                detail.gatheringtotal = ClientCommonLibrary.Common.Func.ToTotal(detail.gatheringtotal);
                // freedom14 to freedom16 are rounded with ToNumFreeDom rather than ToQty or
                // ToTotal.
                detail.freedom14 = ClientCommonLibrary.Common.Func.ToNumFreeDom(detail.freedom14);
                detail.freedom15 = ClientCommonLibrary.Common.Func.ToNumFreeDom(detail.freedom15);
                detail.freedom16 = ClientCommonLibrary.Common.Func.ToNumFreeDom(detail.freedom16);
                // Prices are rounded with the tax-price precision for bill types in
                // DynamicPriceBitVchtypes, and with the normal price precision otherwise. All
                // three price fields end up equal.
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    detail.price = ClientCommonLibrary.Common.Func.ToTaxPrice(detail.price);
                    detail.discountprice = detail.price;
                    detail.taxprice = detail.price;
                }
                else
                {
                    detail.price = ClientCommonLibrary.Common.Func.ToPrice(detail.price);
                    detail.discountprice = detail.price;
                    detail.taxprice = detail.price;
                }
            }
        }
        /// <summary>
        /// Fills the header fields of the outgoing BillData that come from form state: accounting
        /// period, input number, bill total and account. DisposeBillData calls it before the
        /// details are processed.
        /// </summary>
        private void DisposeNdxData(BillData newData)
        {
            // The accounting period is the month number of the bill date, from 1 to 12.
            newData.period = newData.billdate.Month;
            // While the bill is being drafted, added or is in bsAuditing, the input number from
            // the loaded bill is not carried over.
            if (base.BillState != TBillState.bsDrafting && base.BillState != TBillState.bsAdding && base.BillState != TBillState.bsAuditing)
                newData.inputno = FBills.inputno;
            // The bill total is the summary of the total column in the other grid only.
            newData.total = ClientCommonLibrary.Common.Func.ToTotal(base.Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.colTotal].szDataBaseName).SummaryValue);
            // The account and its difatype tag are only written when an account is selected. The
            // tag is parsed as an integer.
            if (!((string)base.Form.edtOType.Value).ToString().Equals(string.Empty))
            {
                // The account edit's Tag holds the difatype that LoadBillData put there, or "0"
                // when no account name was loaded. AppUtils.ToInt32 turns the tag into the integer
                // field.
                newData.difatype = ClientCommonLibrary.Common.AppUtils.ToInt32(base.Form.edtOType.Tag);
                newData.atypeid = ((string)base.Form.edtOType.Value).ToString();
            }
        }
        /// <summary>
        /// When the main grid's store selector column initialises, the selected row's product id is
        /// passed as PTypeID on top of the base settings. When no row is selected, an empty string
        /// is passed.
        /// </summary>
        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridKtypeSelectorColumnInit(sender, e);
            SelectorColumn col = sender as SelectorColumn;
            IHashObject data = base.Form.MainGrid.SelectedRowData;
            col.SelectorPageParams["PTypeID"] = data == null ? String.Empty : data.GetValue<string>("ptypeid");
        }
        /// <summary>
        /// Sets up the main grid's product selector column. FAssistant1 is "0" here and an empty
        /// string in the other grid's version. A BillBuildSplitGridSelector is built over the
        /// owning grid with FBills, the form and a true flag (false in the other grid), and its
        /// DoPtypColumnSelected receives the column.
        /// </summary>
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            (sender as SelectorColumn).SelectorPageParams["FAssistant1"] = "0";
            BillBuildSplitGridSelector helper = new BillBuildSplitGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, base.Form, true);
            helper.DoPtypColumnSelected(sender);
        }
        /// <summary>
        /// Same product id hand-off for the other grid's store selector, taken from the other
        /// grid's selected row.
        /// </summary>
        public override void DoOtherGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoOtherGridKtypeSelectorColumnInit(sender, e);
            SelectorColumn col = sender as SelectorColumn;
            IHashObject data = base.Form.OtherGrid.SelectedRowData;
            col.SelectorPageParams["PTypeID"] = data == null ? String.Empty : data.GetValue<string>("ptypeid");
        }
        /// <summary>
        /// The other grid's product selector column is set up with the helper flag false and
        /// FAssistant1 empty.
        /// </summary>
        public override void DoOtherGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            BillBuildSplitGridSelector helper = new BillBuildSplitGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, base.Form, false);
            (sender as SelectorColumn).SelectorPageParams["FAssistant1"] = "";
            helper.DoPtypColumnSelected(sender);
        }
        /// <summary>
        /// Prepares the main grid's product selector parameters when its button is clicked. Only
        /// the product code and name columns get the wider option list; every other selector column
        /// in this grid gets just IncludeDisable.
        /// </summary>
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject row = base.Form.MainGrid.SelectedRowData;
            SelectorColumn col = sender as SelectorColumn;
            if (col.DataField == "pusercode" || col.DataField == "pfullname")
            {
                // A row with no product yet can also pick stopped and forbidden products. Every
                // row can pick deleted products.
                if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid")))
                    col.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.IncludeStopProduct, BaseSelectOption.IncludeDisable, BaseSelectOption.IncludeForbidProduct };
                else
                    col.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.IncludeDisable };
                (col.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.IncludeDelPtypeG);
                (col.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.IncludeDelPtypeX);
            }
            else
                col.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.IncludeDisable };
            // The bill date is passed under both the billDate and billdate keys, and the real bill
            // type goes under realvchtype next to vchtype.
            col.SelectorPageParams["vchtype"] = FBills.vchtype;
            col.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The product selector filters by the row's store when the grid shows a store column.
            // Otherwise it uses edtKType2.
            col.SelectorPageParams["ktypeid"] = (BillFunction.CheckKtypeColExists(base.Form.MainGrid) && row != null && !string.IsNullOrEmpty(row.GetValue<string>("ktypeid"))) ? row.GetValue<string>("ktypeid") : base.Form.edtKType2.Value;
            // Typed text is only used as a filter when the user actually changed it.
            col.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            // isMainGrid is set only by this main-grid handler. The other grid's handler leaves
            // that key as it was.
            col.SelectorPageParams["isMainGrid"] = true;
            col.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            col.SelectorPageParams["billdate"] = billDateEdit.Text;
        }
        /// <summary>
        /// The other grid's version of the product selector parameters uses the same option rules.
        /// It differs in the fallback store and in not setting isMainGrid.
        /// </summary>
        public override void DoOtherGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoOtherGridPtypeColumnButtonClick(sender, e);
            IHashObject row = base.Form.OtherGrid.SelectedRowData;
            SelectorColumn col = sender as SelectorColumn;
            if (col.DataField == "pusercode" || col.DataField == "pfullname")
            {
                if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid")))
                    col.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.IncludeStopProduct, BaseSelectOption.IncludeDisable, BaseSelectOption.IncludeForbidProduct };
                else
                    col.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.IncludeDisable };
                (col.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.IncludeDelPtypeG);
                (col.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.IncludeDelPtypeX);
            }
            else
                col.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.IncludeDisable };
            col.SelectorPageParams["vchtype"] = FBills.vchtype;
            col.SelectorPageParams["billDate"] = billDateEdit.Text;
            // In the other grid, the fallback store is edtKType.
            col.SelectorPageParams["ktypeid"] = (BillFunction.CheckKtypeColExists(base.Form.OtherGrid) && row != null && !string.IsNullOrEmpty(row.GetValue<string>("ktypeid"))) ? row.GetValue<string>("ktypeid") : base.Form.edtKType.Value;
            col.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            col.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            col.SelectorPageParams["billdate"] = billDateEdit.Text;
        }
        /// <summary>
        /// When a cell starts editing, the base handler runs first and then the row data from the
        /// event is checked with ColumnCanModify.
        /// </summary>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid AGrid = (XWGrid)sender;
            string szFieldName = e.Column.DataField;
            IHashObject AData = (IHashObject)e.RowData;
            // Cancels the edit when the column cannot be changed for this row.
            if (!ColumnCanModify(e.Column, e.RowIndex, AData))
                e.Cancel = true;
        }
        /// <summary>
        /// Decides whether a cell may be edited. The base rules run first and can only refuse. The
        /// remaining rules depend on which grid owns the column, found by comparing grid names with
        /// the main grid's, and each rule returns false as soon as it applies. Example: a main grid
        /// row with no product allows kfullname but refuses the price column, and a product without
        /// batch management refuses the batch number column.
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;
            String szFieldName = column.DataField;
            if (column.OwningGrid.Name.Equals((base.Form.MainGrid).Name))
            {
                // Until a product is chosen, only the product and store columns can be edited.
                if (szFieldName != "pusercode" && szFieldName != "pfullname" && szFieldName != "kusercode" && szFieldName != "kfullname")
                    if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                        return false;
                // Auxiliary quantity columns defer to BillFunction checks against the main grid:
                // the first uses CheckQtyFuZhu1CanModify and the second CheckQtyFuZhu2CanModify.
                if (szFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.colQtyFz].szDataBaseName))
                {
                    if (!BillFunction.CheckQtyFuZhu1CanModify(base.Form.MainGrid, data))
                        return false;
                }
                if (szFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.colQtyFz2].szDataBaseName))
                {
                    if (!BillFunction.CheckQtyFuZhu2CanModify(base.Form.MainGrid, data))
                        return false;
                }
                // Batch number, production date and position are only editable for products that
                // manage batches.
                if ((szFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.colBlockNo].szDataBaseName)
                    || szFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.colProDate].szDataBaseName)
                    || szFieldName.Equals(FBills.BillMainFields[TBillColumnNumField.colPosition].szDataBaseName))
                    && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.colSupportBatch].szDataBaseName, 0) == 0)
                    return false;
                // Each custom column is only editable when the product manages that custom field.
                if (szFieldName.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.colSupportCustom1].szDataBaseName, 0) == 0)
                    return false;
                // Flags are read with a default of 0, so a row without a flag counts as not
                // managing that field, and a null row skips these checks. ct1fullname and
                // ct2fullname are name columns, while c3typeid and c4typeid are id columns, all
                // matched by literal field name.
                if (szFieldName.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.colSupportCustom2].szDataBaseName, 0) == 0)
                    return false;
                if (szFieldName.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.colSupportCustom3].szDataBaseName, 0) == 0)
                    return false;
                if (szFieldName.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.colSupportCustom4].szDataBaseName, 0) == 0)
                    return false;
            }
            else
            {
                // The other grid's rules mirror the main grid's, reading field names from
                // BillOtherFields and checking auxiliary quantities against the other grid.
                if (szFieldName != "pusercode" && szFieldName != "pfullname" && szFieldName != "kusercode" && szFieldName != "kfullname")
                    if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                        return false;
                if (szFieldName.Equals(FBills.BillOtherFields[TBillColumnNumField.colQtyFz].szDataBaseName))
                {
                    if (!BillFunction.CheckQtyFuZhu2CanModify(base.Form.OtherGrid, data))
                        return false;
                }
                if (szFieldName.Equals(FBills.BillOtherFields[TBillColumnNumField.colQtyFz2].szDataBaseName))
                {
                    if (!BillFunction.CheckQtyFuZhu2CanModify(base.Form.OtherGrid, data))
                        return false;
                }
                if ((szFieldName.Equals(FBills.BillOtherFields[TBillColumnNumField.colBlockNo].szDataBaseName)
                    || szFieldName.Equals(FBills.BillOtherFields[TBillColumnNumField.colProDate].szDataBaseName)
                    || szFieldName.Equals(FBills.BillOtherFields[TBillColumnNumField.colPosition].szDataBaseName))
                    && data != null && data.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.colSupportBatch].szDataBaseName, 0) == 0)
                    return false;
                if (szFieldName.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.colSupportCustom1].szDataBaseName, 0) == 0)
                    return false;
                if (szFieldName.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.colSupportCustom2].szDataBaseName, 0) == 0)
                    return false;
                if (szFieldName.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.colSupportCustom3].szDataBaseName, 0) == 0)
                    return false;
                if (szFieldName.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.colSupportCustom4].szDataBaseName, 0) == 0)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Begin-edit handler for the other grid, with the same base call and ColumnCanModify check
        /// as DoCellBeginEdit. ColumnCanModify picks the other grid's rules from the owning grid's
        /// name.
        /// </summary>
        internal void DoOtherGridCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid AGrid = (XWGrid)sender;
            string szFieldName = e.Column.DataField;
            IHashObject AData = (IHashObject)e.RowData;
            if (!ColumnCanModify(e.Column, e.RowIndex, AData))
                e.Cancel = true;
        }
        /// <summary>
        /// Reacts when a selector column's text changes in either grid. If a selector set
        /// isSelector, that one change is consumed here. Otherwise, a column whose text was cleared
        /// while its id is still set has its ids and names removed. Clearing the product clears the
        /// row, clearing the store clears the store or the whole row, and clearing custom 1 or 2
        /// clears only that field.
        /// </summary>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            // One change that a selector caused itself is skipped, and the flag is cleared.
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            SelectorColumn col = sender as SelectorColumn;
            XWGrid grid = col.OwningGrid as XWGrid;
            switch (col.DataField)
            {
                case "pusercode":
                case "pfullname":
                    // Nothing happens unless the row already has a product, so clearing text on an
                    // empty row leaves it as it is.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        // Clearing the product text clears the whole row.
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(col.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    break;
                case "kusercode":
                case "kfullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                    {
                        // Example: a row with product P and store K whose store name is erased
                        // ends with empty ktypeid, kusercode and kfullname but keeps P.
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(col.DataField)))
                        {
                            IHashObject data = grid.SelectedRowData;
                            data["ktypeid"] = "";
                            data["kusercode"] = "";
                            data["kfullname"] = "";
                            // Clearing the store clears only the store fields when the row has a
                            // product, and clears the whole row otherwise.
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
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(col.DataField)))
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
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(col.DataField)))
                        {
                            IHashObject data = grid.SelectedRowData;
                            data["stypeid"] = "";
                            data["ct2fullname"] = "";
                            grid.ModifySelectedRowData(data);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Lets the user pick stock batches for a row and writes the choice into the grid. After
        /// the base handler and three guards, it builds page parameters for StocksGoodsAction and
        /// shows it modally. Its OnSelected callback either fills the row from a single batch or
        /// spreads several batches over matching rows, the selected row and newly inserted rows.
        /// isAuto is passed through to the picker unchanged.
        /// </summary>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            // Batch picking is ignored in browse mode, on rows without a product, and for products
            // that do not manage batches.
            if (base.BillModifyState == TBillModifyState.Browse)
                return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.colSupportBatch].szDataBaseName) == 0)
                return;
            // AOldRow is the insert point and moves down as rows are inserted. selectRow keeps the
            // original row index. hasRefreshSelectRow records whether the original row has already
            // taken a batch. The callback captures all three.
            int AOldRow = ARow;
            int selectRow = AOldRow;
            bool hasRefreshSelectRow = false;
            String KTypeId;
            // The stock search uses the header store for this grid, and the row's own store when
            // the grid has a store column and the row has one.
            if (AGrid.Name.Equals((base.Form.MainGrid).Name))
                KTypeId = ((string)base.Form.edtKType2.Value).ToString();
            else
                KTypeId = ((string)base.Form.edtKType.Value).ToString();
            // Example: in the main grid with a store column, a row with store K5 is searched in K5
            // whatever edtKType2 holds, and a row with no store uses edtKType2.
            bool ktypeColVisible = BillFunction.CheckKtypeColExists(AGrid);
            if (ktypeColVisible)
                KTypeId = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? KTypeId : data.GetValue<string>("ktypeid");
            // Page parameters for the picker: the product and four custom ids from the row, the
            // chosen store, isAuto, the base quantity, the real bill type and the bill date.
            // btypeid and pstypeid are sent empty.
            HashObject th = new HashObject();
            th["style"] = TSelectPStyle.psShowStockBlockNoAll;
            th["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.colPtypeId].szDataBaseName);
            th["ktypeid"] = KTypeId;
            th["btypeid"] = "";
            th["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.colCustom1].szDataBaseName);
            th["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.colCustom2].szDataBaseName);
            th["custom3"] = data.GetValue<string>("c3typeid","");
            th["custom4"] = data.GetValue<string>("c4typeid","");
            th["pstypeid"] = "";
            th["isAuto"] = isAuto;
            // The row's base quantity is passed so the selector can suggest how much to take from
            // each batch.
            th["qty"] = data.GetValue<double>("baseqty", 0);
            th["vchtype"] = this.FBills.realvchtype;
            th["billdate"] = this.billDateEdit.Text;
            th["qty"] = data.GetValue<double>("baseqty", 0);
            // The picker form is shown modally, and the selection is applied by the OnSelected
            // handler attached below.
            StocksGoodsAction GoodsInfo = new StocksGoodsAction();
            GoodsInfo.PageParams = th;
            GoodsInfo.Form.ShowModal();
            GoodsInfo.OnSelected += (result) =>
            {
                // result.Value is read as a list of selected batch rows. Each row carries ids,
                // display names under keys such as ktypeid_kfullname, blockno, prodate and
                // inputqty.
                HashObjectList SelList = (HashObjectList)result.Value;
                // With a single batch selected, the current row is filled in place. With several,
                // each batch is merged into a matching row or placed in a new row.
                if (SelList.Count == 1)
                {
                    // The store, custom fields and user-defined fields are only copied when the
                    // grid has the matching columns.
                    if (ClientCommonLibrary.Bills.Common.BillFunction.CheckKtypeColExists(AGrid))
                    {
                        data["ktypeid"] = SelList[0].GetValue<string>("ktypeid");
                        data["kusercode"] = SelList[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = SelList[0].GetValue<string>("ktypeid_kfullname");
                    }
                    // A grid has a custom column when its CMVchNumbers entry has a non-empty
                    // database name. The store check uses CheckKtypeColExists instead.
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.colCustom1].szDataBaseName))
                    {
                        data["ftypeid"] = SelList[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = SelList[0].GetValue<string>("ftypeid_ffullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.colCustom2].szDataBaseName))
                    {
                        data["stypeid"] = SelList[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = SelList[0].GetValue<string>("stypeid_sfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.colUserDefined02].szDataBaseName))
                        data["c3typeid"] = SelList[0].GetValue<string>("c3typeid");
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.colUserDefined03].szDataBaseName))
                        data["c4typeid"] = SelList[0].GetValue<string>("c4typeid");
                    // The batch number and production date are written whatever optional columns
                    // the grid shows, and SetProduceDate is called with the row once both are set.
                    data[AGrid.CMVchNumbers[TBillColumnNumField.colBlockNo].szDataBaseName] = SelList[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.colProDate].szDataBaseName] = SelList[0].GetValue<string>("prodate");
                    SetProduceDate(AGrid, data);
                    // The row is written back before the quantity recalculation, so the grid
                    // already holds the new batch fields when the calculators run.
                    AGrid.ModifyRowData(ARow, data, true);
                    // An input quantity within 0.00001 of zero counts as no quantity, and the row
                    // keeps its own quantity.
                    if (Math.Abs(SelList[0].GetValue<double>("inputqty")) > 0.00001)
                    {
                        // Cloned before the base quantity changes, so the change calculation gets
                        // the old value as its reference.
                        IHashObject row = data.Clone();
                        // Example: a row with baseqty 10 and an inputqty of 4 gets baseqty 4. The
                        // change event carries 4 as the new value and 10 as the old one.
                        data[AGrid.CMVchNumbers[TBillColumnNumField.colBaseQty].szDataBaseName] = SelList[0].GetValue<double>("inputqty");
                        Column col = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.colBaseQty].szDataBaseName);
                        ColumnChangeEventArgs baseQtyArgs = new ColumnChangeEventArgs(data, ARow, col, data.GetValue<double>(col.DataField), row.GetValue<double>(col.DataField));
                        BillCalc.GridBaseQtyColumnChange(col, baseQtyArgs, ARow, true, row);
                    }
                    if (Math.Abs(SelList[0].GetValue<double>("inputqty")) > 0.00001)
                        CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.colBaseQty].szDataBaseName, AGrid.SelectedRowIndex, false);
                    // The batch number and production date formulas always run, even when the
                    // quantity did not change.
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.colBlockNo].szDataBaseName, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.colProDate].szDataBaseName, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    // Each selected batch is handled on its own. It either updates a matching row,
                    // fills the originally selected row, or is inserted as a new row below.
                    for (int i = 0; i < SelList.Count; i++)
                    {
                        // hasChange is reset for each batch and records whether that batch was
                        // merged into an existing row.
                        bool hasChange = false;
                        // Each extra batch starts from a copy of the picked row, with detail order
                        // 0 so it is saved as a new detail.
                        IHashObject rowData = data.Clone();
                        rowData["dlyorder"] = 0;
                        IHashObject srcRowData = SelList[i];
                        // The batch's product, store and four custom ids go into a
                        // TBillBlockNoInfo that is used only for the comparison below. Missing
                        // values read as empty strings.
                        TBillBlockNoInfo blockNo = new TBillBlockNoInfo();
                        blockNo.PtypeId = srcRowData.GetValue<string>("ptypeid", "");
                        blockNo.KtypeId = srcRowData.GetValue<string>("ktypeid", "");
                        blockNo.UserDefined01 = srcRowData.GetValue<string>("ftypeid", "");
                        blockNo.UserDefined02 = srcRowData.GetValue<string>("stypeid", "");
                        blockNo.UserDefined03 = srcRowData.GetValue<string>("c3typeid", "");
                        blockNo.UserDefined04 = srcRowData.GetValue<string>("c4typeid", "");
                        // Looks for an existing row with the same product, store, four custom
                        // fields, batch number and production date. A match only gets its quantity
                        // updated, and no row is added.
                        for (int row = 0; row <= AGrid.RecordCount - 1; row++)
                        {
                            IHashObject otherRowData = AGrid.GetRowData(row);
                            if (otherRowData == null)
                                continue;
                            // The product, store and custom reads default to empty strings, so a
                            // row without a value matches a batch without one.
                            String ptypeId = otherRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.colPtypeId].szDataBaseName, "");
                            String ktypeId = otherRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.colKtypeId].szDataBaseName, "");
                            // A row without its own store is compared using the header store for
                            // its grid, the same default that is used when saving.
                            if (string.IsNullOrEmpty(ktypeId))
                            {
                                if (AGrid.Name.Equals((base.Form.MainGrid).Name))
                                    ktypeId = ((string)base.Form.edtKType2.Value).ToString();
                                else
                                    ktypeId = ((string)base.Form.edtKType.Value).ToString();
                            }
                            String blockno = otherRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.colBlockNo].szDataBaseName, "");
                            String prodate = otherRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.colProDate].szDataBaseName, "");
                            // January1 and Ffullname hold the row's custom 1 and custom 2 ids.
                            // S3typeid and S4typeid hold the values mapped by colUserDefined02 and
                            // colUserDefined03. An empty production date is compared as an empty
                            // string.
                            String January1 = otherRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.colCustom1].szDataBaseName, "");
                            String Ffullname = otherRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.colCustom2].szDataBaseName, "");
                            String S3typeid = otherRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.colUserDefined02].szDataBaseName, "");
                            String S4typeid = otherRowData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.colUserDefined03].szDataBaseName, "");
                            if (blockNo.PtypeId.Equals(ptypeId) && blockNo.KtypeId.Equals(ktypeId)
                                && blockNo.UserDefined01.Equals(January1) && blockNo.UserDefined02.Equals(Ffullname)
                                && blockNo.UserDefined03.Equals(S3typeid) && blockNo.UserDefined04.Equals(S4typeid)
                                && srcRowData.GetValue<string>("blockno").Equals(blockno) && srcRowData.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(prodate) ? "" : prodate))
                            {
                                // On a match, a clone of the row is taken before any change. The
                                // quantity is replaced only for a non-zero inputqty, but the row
                                // is written and the base-quantity change event runs either way,
                                // with the clone as the old data.
                                IHashObject row1 = otherRowData.Clone();
                                if (Math.Abs(srcRowData.GetValue<double>("inputqty")) > 0.00001)
                                    otherRowData[AGrid.CMVchNumbers[TBillColumnNumField.colBaseQty].szDataBaseName] = srcRowData.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(row, otherRowData, true);
                                Column col = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.colBaseQty].szDataBaseName);
                                ColumnChangeEventArgs baseQtyArgs = new ColumnChangeEventArgs(otherRowData, row, col, otherRowData.GetValue<double>(col.DataField), row1.GetValue<double>(col.DataField));
                                BillCalc.GridBaseQtyColumnChange(col, baseQtyArgs, row, true, row1);
                                if (Math.Abs(srcRowData.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.colBaseQty].szDataBaseName, row, false);
                                hasChange = true;
                                // Remembers that the selected row itself was reused, so no later
                                // batch overwrites it.
                                if (row == selectRow)
                                    hasRefreshSelectRow = true;
                                // Only the first matching row is updated, and the search stops
                                // there.
                                break;
                            }
                        }
                        // An unmatched batch goes either into the selected row or into a new row,
                        // depending on hasRefreshSelectRow.
                        if (!hasChange)
                        {
                            // The first batch with no matching row goes into the selected row.
                            // Later ones are inserted as new rows.
                            if (!hasRefreshSelectRow)
                            {
                                // The selected row is re-read from the grid at selectRow. It then
                                // gets the same batch, store, custom and quantity handling as a
                                // single selection.
                                IHashObject row = AGrid.GetRowData(selectRow);
                                row[AGrid.CMVchNumbers[TBillColumnNumField.colBlockNo].szDataBaseName] = srcRowData.GetValue<string>("blockno");
                                row[AGrid.CMVchNumbers[TBillColumnNumField.colProDate].szDataBaseName] = srcRowData.GetValue<string>("prodate");
                                SetProduceDate(AGrid, row);
                                if (ClientCommonLibrary.Bills.Common.BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    row["ktypeid"] = srcRowData.GetValue<string>("ktypeid");
                                    row["kusercode"] = srcRowData.GetValue<string>("ktypeid_kusercode");
                                    row["kfullname"] = srcRowData.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.colCustom1].szDataBaseName))
                                {
                                    row["ftypeid"] = srcRowData.GetValue<string>("ftypeid");
                                    row["ct1fullname"] = srcRowData.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.colCustom2].szDataBaseName))
                                {
                                    row["stypeid"] = srcRowData.GetValue<string>("stypeid");
                                    row["ct2fullname"] = srcRowData.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.colUserDefined02].szDataBaseName))
                                    row["c3typeid"] = srcRowData.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.colUserDefined03].szDataBaseName))
                                    row["c4typeid"] = srcRowData.GetValue<string>("c4typeid");
                                // The clone keeps the selected row's old quantity for the change
                                // event, as in the single-batch case.
                                IHashObject row1 = row.Clone();
                                if (Math.Abs(srcRowData.GetValue<double>("inputqty")) > 0.00001)
                                    row[AGrid.CMVchNumbers[TBillColumnNumField.colBaseQty].szDataBaseName] = srcRowData.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(selectRow, row, true);
                                Column col = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.colBaseQty].szDataBaseName);
                                ColumnChangeEventArgs baseQtyArgs = new ColumnChangeEventArgs(row, selectRow, col, row.GetValue<double>(col.DataField), row1.GetValue<double>(col.DataField));
                                BillCalc.GridBaseQtyColumnChange(col, baseQtyArgs, selectRow, true, row1);
                                if (Math.Abs(srcRowData.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.colBaseQty].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.colBlockNo].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.colProDate].szDataBaseName, selectRow, false);
                                // From here on, later unmatched batches are inserted instead of
                                // overwriting this row.
                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                // Inserted rows start from the clone of the picked row made at the
                                // top of this iteration, so they keep its product and other fields
                                // but have detail order 0.
                                if (ClientCommonLibrary.Bills.Common.BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    rowData["ktypeid"] = srcRowData.GetValue<string>("ktypeid");
                                    rowData["kusercode"] = srcRowData.GetValue<string>("ktypeid_kusercode");
                                    rowData["kfullname"] = srcRowData.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.colCustom1].szDataBaseName))
                                {
                                    rowData["ftypeid"] = srcRowData.GetValue<string>("ftypeid");
                                    rowData["ct1fullname"] = srcRowData.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.colCustom2].szDataBaseName))
                                {
                                    rowData["stypeid"] = srcRowData.GetValue<string>("stypeid");
                                    rowData["ct2fullname"] = srcRowData.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.colUserDefined02].szDataBaseName))
                                    rowData["c3typeid"] = srcRowData.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.colUserDefined03].szDataBaseName))
                                    rowData["c4typeid"] = srcRowData.GetValue<string>("c4typeid");
                                rowData[AGrid.CMVchNumbers[TBillColumnNumField.colBlockNo].szDataBaseName] = srcRowData.GetValue<string>("blockno");
                                rowData[AGrid.CMVchNumbers[TBillColumnNumField.colProDate].szDataBaseName] = srcRowData.GetValue<string>("prodate");
                                SetProduceDate(AGrid, rowData);
                                // Inserted rows have no source bill.
                                rowData[AGrid.CMVchNumbers[TBillColumnNumField.colSourceVchType].szDataBaseName] = 0;
                                // A new row number keeps the inserted row apart from the row it
                                // was cloned from.
                                rowData[AGrid.CMVchNumbers[TBillColumnNumField.colRowNo].szDataBaseName] = Guid.NewGuid().ToString();
                                // Example: with the picked row at index 2 and three unmatched
                                // batches, the first batch fills row 2, the second is inserted at
                                // row 3, and after AOldRow moves to 3 the third is inserted at row
                                // 4.
                                AGrid.InsertForceRowData(AOldRow, rowData);
                                IHashObject row1 = rowData.Clone();
                                if (Math.Abs(srcRowData.GetValue<double>("inputqty")) > 0.00001)
                                    rowData[AGrid.CMVchNumbers[TBillColumnNumField.colBaseQty].szDataBaseName] = srcRowData.GetValue<double>("inputqty");
                                Column col = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.colBaseQty].szDataBaseName);
                                // After the insert at AOldRow, the new row sits at AOldRow + 1, so
                                // the calculations use that index.
                                ColumnChangeEventArgs baseQtyArgs = new ColumnChangeEventArgs(rowData, AOldRow + 1, col, rowData.GetValue<double>(col.DataField), row1.GetValue<double>(col.DataField));
                                BillCalc.GridBaseQtyColumnChange(col, baseQtyArgs, AOldRow + 1, true, row1);
                                if (Math.Abs(srcRowData.GetValue<double>("inputqty")) > 0.00001)
                                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.colBaseQty].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.colBlockNo].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.colProDate].szDataBaseName, AOldRow + 1, false);
                                // Moving the insert point down keeps several inserted batches in
                                // the order they were selected.
                                AOldRow++;
                            }
                        }
                    }
                }
                // Moves focus to the next editable column after the batch columns, when the caller
                // asks for it.
                if (ASelectNextCol)
                {
                    Column column = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (column != null)
                        column.Focus();
                }
                // Any accepted batch choice marks the bill as modified.
                base.BillModifyState = TBillModifyState.Modify;
            };
        }
        /// <summary>
        /// Handles the main grid's InNumber double-click. After the guards, it opens
        /// GetBookBillByStockNumberAction with the bill date, type and code, the row's product and
        /// a store, and writes the chosen bill's reference into the selected row.
        /// </summary>
        public override void DoMainGridInNumberDblClick(object sender, EventArgs e)
        {
            base.DoMainGridInNumberDblClick(sender, e);
            if (base.BillModifyState == TBillModifyState.Browse)
                return;
            IHashObject rowData = base.Form.MainGrid.SelectedRowData;
            // Linking a stock-in bill needs edit mode, a product, and a product with a non-zero
            // cost mode.
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")) || rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.colCostMode].szDataBaseName, 0) == 0)
                return;
            Boolean ktypeColVisible = BillFunction.CheckKtypeColExists(base.Form.MainGrid);
            HashObject para = new HashObject();
            para["billDate"] = billDateEdit.Text;
            para["vchtype"] = FBills.vchtype;
            para["vchcode"] = FBills.vchcode;
            para["PTypeId"] = rowData.GetValue<string>("ptypeid");
            // The lookup uses the row's store when the grid has a store column, and edtKType2
            // otherwise.
            if(ktypeColVisible)
                para["KTypeId"] = string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid")) ? ((string)base.Form.edtKType2.Value).ToString() : rowData.GetValue<string>("ktypeid");
            else
                para["KTypeId"] =((string)base.Form.edtKType2.Value).ToString();
            CommonClient.Bills.BillByStockNumberSelecor.GetBookBillByStockNumberAction action =
                new CommonClient.Bills.BillByStockNumberSelecor.GetBookBillByStockNumberAction();
            action.PageParams = para;
            // The query form is shown modally, and the selection is applied by the OnSelected
            // handler attached next.
            action.ShowQueryModal();
            action.OnSelected += new BillSelectedEventHandler((result) =>
                {
                    // The chosen bill's code, type, detail order and number are written into the
                    // selected row.
                    rowData[this.FBills.BillMainFields[TBillColumnNumField.colVchCode].szDataBaseName] = result.GetValue<int>("vchcode");
                    rowData[this.FBills.BillMainFields[TBillColumnNumField.colVchType].szDataBaseName] = result.GetValue<int>("vchtype");
                    rowData[this.FBills.BillMainFields[TBillColumnNumField.colDlyOrder].szDataBaseName] = result.GetValue<int>("dlyorder");
                    rowData[this.FBills.BillMainFields[TBillColumnNumField.colMiNumber].szDataBaseName] = result.GetValue<string>("number");
                    this.Form.MainGrid.ModifySelectedRowData(rowData);
                });
        }
        /// <summary>
        /// Lets the user switch a main grid row's unit by double-click. It only works while
        /// editing, on a row with a product that has a base unit plus a second or third unit. For
        /// bill types that allow zero quantities, the row must also have a non-zero quantity. The
        /// picked unit is applied through ChangeUnit.
        /// </summary>
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            base.DoMainGridBaseUnitDblClick(sender, e);
            if (base.BillModifyState == TBillModifyState.Browse)
                return;
            IHashObject rowData = base.Form.MainGrid.SelectedRowData;
            // A clone is taken before any change, so the recalculation can compare against the
            // original values.
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                return;
            // Example: a base unit with the second unit empty and the third set passes the check.
            // A base unit with both others empty returns, because && binds tighter than ||.
            String unit = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.colPtypeUnit].szDataBaseName, "");
            String unit2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.colPtypeUnit2].szDataBaseName, "");
            String unit3 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.colPtypeUnit3].szDataBaseName, "");
            // A unit can only be picked when the product has a base unit and at least one of the
            // second and third units.
            if (unit.Equals(String.Empty) || unit2.Equals(String.Empty) && unit3.Equals(String.Empty))
                return;
            // For bill types that allow zero quantities, rows with zero quantity are left alone.
            if (ClientCommonLibrary.Bills.Common.BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) && Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.colQty].szDataBaseName, 0)) < 0.0000001)
                return;
            // The unit picker receives only the product id.
            HashObject data = new HashObject();
            data["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            SelectUnitAction action = new SelectUnitAction();
            action.PageParams = data;
            action.Form.ShowModal();
            action.OnSelected += (SelectorEventHander)((result) =>
            {
                // Both units default to the base unit when missing, so a row without a unit value
                // counts as base-unit.
                int unitBefor = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.colUnit].szDataBaseName, (int)TUnitType.utBase);
                int unitAfter = result.GetValue<int>("unit", (int)TUnitType.utBase);
                // Picking the unit that is already set does nothing.
                if (unitBefor != unitAfter)
                {
                    ChangeUnit(rowData, oldData, unitBefor, unitAfter, result);
                }
            });
        }
        /// <summary>
        /// Applies a new unit to the selected main grid row. Only DoMainGridBaseUnitDblClick calls
        /// it; the other grid repeats the same steps inline. The calculators are given a null event
        /// and row index -1 together with oldData, the row as it was before the picker opened.
        /// </summary>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            // The order matters: set the unit, recalculate for the unit change, let the base class
            // adjust, recalculate the price against the old data, then write the row and run the
            // price formulas.
            rowData["unit"] = newUnit;
            ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridUnitColumnChange(this.Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.colUnit].szDataBaseName), null, -1, true, oldData);
            base.AfterChangeUnit(base.Form.MainGrid, rowData, false);
            ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridPriceColumnChange(this.Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.colPrice].szDataBaseName), null, -1, true, oldData);
            base.Form.MainGrid.ModifySelectedRowData(rowData);
            base.CalcGridFormula(base.Form.MainGrid, base.Form.MainGrid.CMVchNumbers[TBillColumnNumField.colPrice].szDataBaseName, base.Form.MainGrid.SelectedRowIndex, false);
        }
        /// <summary>
        /// The other grid's version of the unit double-click, with the same guards, picker and
        /// steps, reading field names from BillOtherFields.
        /// </summary>
        public override void DoOtherGridBaseUnitDblClick(object sender, EventArgs e)
        {
            base.DoOtherGridBaseUnitDblClick(sender, e);
            if (base.BillModifyState == TBillModifyState.Browse)
                return;
            IHashObject rowData = base.Form.OtherGrid.SelectedRowData;
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                return;
            String unit = rowData.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.colPtypeUnit].szDataBaseName, "");
            String unit2 = rowData.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.colPtypeUnit2].szDataBaseName, "");
            String unit3 = rowData.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.colPtypeUnit3].szDataBaseName, "");
            if (unit.Equals(String.Empty) || unit2.Equals(String.Empty) && unit3.Equals(String.Empty))
                return;
            if (ClientCommonLibrary.Bills.Common.BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) && Math.Abs(rowData.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.colQty].szDataBaseName, 0)) < 0.0000001)
                return;
            HashObject data = new HashObject();
            data["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            SelectUnitAction action = new SelectUnitAction();
            action.PageParams = data;
            action.Form.ShowModal();
            action.OnSelected += (SelectorEventHander)((result) =>
            {
                int unitBefor = rowData.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.colUnit].szDataBaseName, (int)TUnitType.utBase);
                int unitAfter = result.GetValue<int>("unit", (int)TUnitType.utBase);
                if (unitBefor != unitAfter)
                {
                    // Same steps as ChangeUnit, run against the other grid.
                    rowData["unit"] = unitAfter;
                    ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridUnitColumnChange(this.Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.colUnit].szDataBaseName), null, -1, true, oldData);
                    base.AfterChangeUnit(base.Form.OtherGrid, rowData, false);
                    ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridPriceColumnChange(this.Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.colPrice].szDataBaseName), null, -1, true, oldData);
                    base.Form.OtherGrid.ModifySelectedRowData(rowData);
                    base.CalcGridFormula(base.Form.OtherGrid, base.Form.OtherGrid.CMVchNumbers[TBillColumnNumField.colPrice].szDataBaseName, base.Form.OtherGrid.SelectedRowIndex, false);
                }
            });
        }
        /// <summary>
        /// Loads production templates into both grids. GetPtypeProdureListAction lists templates
        /// for this bill type. On selection, both grids are cleared and the service expands each
        /// chosen template into consumed rows for the main grid and produced rows for the other
        /// grid. typeId decides how quantities and amounts are derived. For typeId other than 1,
        /// the produced rows share out a total by percentage.
        /// </summary>
        internal void DobtnLoadTemplateClick(object sender, EventArgs e)
        {
            BusinessManage.GetPtypeProdureListAction action = new BusinessManage.GetPtypeProdureListAction();
            action.PageParams["VchType"] = this.FBills.vchtype;
            action.Form.ShowModal();
            action.OnSelected += (resultList) =>
            {
                // Loading a template replaces everything in both grids.
                base.Form.MainGrid.Clear();
                base.Form.OtherGrid.Clear();
                // These working values are declared once and reset at the start of each template,
                // so no value carries from one template to the next.
                double tempQty;
                int typeId;
                double qty;
                double qty2;
                double total;
                double total2;
                double price;
                double unitrate1;
                foreach (IHashObject temp in resultList)
                {
                    // tempQty is the quantity chosen for the template, rounded with ToQty, and
                    // typeId selects how rows are scaled.
                    tempQty = ClientCommonLibrary.Common.Func.ToQty(temp.GetValue<double>("qty"));
                    typeId = ClientCommonLibrary.Common.AppUtils.ToInt32(temp.GetValue<int>("typeId"));
                    qty = 0;
                    qty2 = 0;
                    total = 0;
                    total2 = 0;
                    price = 0;
                    unitrate1 = 1;
                    // The service is called synchronously once per selected template. The header
                    // dates and both header stores are passed to it.
                    IHashObject result = base.Service.GetTemplateList(FBills.vchtype, base.Form.edtBillDate.Text, ((string)base.Form.edtKType.Value).ToString(), ((string)base.Form.edtKType2.Value).ToString(), tempQty, temp.GetValue<int>("tempId"), typeId);
                    // The service result holds details for the consumed rows and details2 for the
                    // produced rows, the same keys LoadBillData reads.
                    IList resultMainList = result.GetValue<IList>("details");
                    IList resultOtherList = result.GetValue<IList>("details2");
                    foreach (HashObject token1 in resultMainList)
                    {
                        HashObject rowMain = token1 as HashObject;
                        IHashObject appendMainData = new HashObject();
                        price = ClientCommonLibrary.Common.Func.ToPrice(rowMain.GetValue<double>("price"));
                        unitrate1 = rowMain.GetValue<double>("unitrate1");
                        // For templates whose typeId is not 1, each consumed row takes the
                        // template quantity as its own. Its amount is checked against
                        // ±100,000,000, and the grid is cleared before the error is raised.
                        if (typeId != 1)
                        {
                            qty = Math.Abs(tempQty);
                            total = ClientCommonLibrary.Common.Func.ToTotal(qty * price);
                            // Example: a template quantity of 1,000 at a price of 200,000.00 gives
                            // 200,000,000.00, above the limit, so the main grid is emptied before
                            // the error message.
                            if (total < -100000000.00 || total > 100000000.00)
                            {
                                base.Form.MainGrid.Clear();
                                base.Form.MainGrid.SelectedRowIndex = 0;
                                CommonFunc.ThrowErrorMsg("模板生成后的金额超过系统允许的值，请重新设置生成数量后再调用该模板。");
                            }
                        }
                        else
                        {
                            // For typeId 1, the consumed quantity is the template quantity times
                            // the row's per-unit quantity. Example: 5 units times 2.5 gives 12.5.
                            qty = Math.Abs(ClientCommonLibrary.Common.Func.ToQty(tempQty * rowMain.GetValue<double>("qty")));
                            // A quantity outside ±100,000,000 clears the grid and stops with an
                            // error.
                            if (qty < -100000000.00 || qty > 100000000.00)
                            {
                                base.Form.MainGrid.Clear();
                                base.Form.MainGrid.SelectedRowIndex = 0;
                                CommonFunc.ThrowErrorMsg("模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");
                            }
                        }
                        appendMainData["ptypeid"] = rowMain.GetValue<string>("ptypeid");
                        // The template's store id is trimmed before it is stored under the grid's
                        // store field.
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colKtypeId].szDataBaseName] = rowMain.GetValue<string>("ktypeid").Trim();
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colQtyUnit].szDataBaseName] = rowMain.GetValue<string>("unit");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colPtypeUnit].szDataBaseName] = rowMain.GetValue<string>("unit");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colQtyUnitFz].szDataBaseName] = rowMain.GetValue<string>("unitfz");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colPtypeUnit2].szDataBaseName] = rowMain.GetValue<string>("unit2");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colPtypeUnit3].szDataBaseName] = rowMain.GetValue<string>("unit3");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colUnitRate1].szDataBaseName] = unitrate1;
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colUnitRate2].szDataBaseName] = rowMain.GetValue<double>("unitrate2");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colCostMode].szDataBaseName] = rowMain.GetValue<int>("costmode");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colStandard].szDataBaseName] = rowMain.GetValue<string>("standard");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colType].szDataBaseName] = rowMain.GetValue<string>("type");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colBarCode].szDataBaseName] = rowMain.GetValue<string>("barcode");
                        // Every template row starts in unit 1. DisposeGridData and SaveGridData
                        // treat only 2 and 3 as the second and third units.
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colUnit].szDataBaseName] = 1;
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colSupportBatch].szDataBaseName] = rowMain.GetValue<int>("manageblockno");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colSupportCustom1].szDataBaseName] = rowMain.GetValue<int>("managecustom1");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colSupportCustom2].szDataBaseName] = rowMain.GetValue<int>("managecustom2");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colSupportCustom3].szDataBaseName] = rowMain.GetValue<int>("managecustom3");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colSupportCustom4].szDataBaseName] = rowMain.GetValue<int>("managecustom4");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colSupportSerialNo].szDataBaseName] = rowMain.GetValue<int>("manageserialno");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colRowNo].szDataBaseName] = Guid.NewGuid().ToString();
                        appendMainData["pusercode"] = rowMain.GetValue<string>("usercode");
                        appendMainData["pfullname"] = rowMain.GetValue<string>("fullname");
                        // The store comes from the automatic default for the product, with
                        // edtKType2 as the fallback. Code and name are read from the local cache.
                        appendMainData["ktypeid"] = base.GetAutoDefaultKtype("", rowMain.GetValue<string>("ptypeid"), ((string)base.Form.edtKType2.Value).ToString(), "");
                        appendMainData["kusercode"] = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", appendMainData.GetValue<string>("ktypeid"));
                        appendMainData["kfullname"] = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", appendMainData.GetValue<string>("ktypeid"));
                        appendMainData["parea"] = rowMain.GetValue<string>("area");
                        appendMainData["pname"] = rowMain.GetValue<string>("pname");
                        appendMainData["pnamepy"] = rowMain.GetValue<string>("pnamepy");
                        appendMainData["psafedaycount"] = rowMain.GetValue<string>("safedaycount");
                        appendMainData["pcomment"] = rowMain.GetValue<string>("pcomment");
                        appendMainData["punitother"] = rowMain.GetValue<string>("unitother");
                        appendMainData["pbrandtypename"] = rowMain.GetValue<string>("pbrandtypename");
                        appendMainData["pcostmode"] = rowMain.GetValue<string>("pcostmode");
                        // Quantities below 0.0000001 are stored as exactly 0.
                        if (Math.Abs(qty) < 0.0000001) qty = 0;
                        // The retail price is read as a decimal, and the unit price is the rounded
                        // price computed above.
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colSalesPrice].szDataBaseName] = rowMain.GetValue<decimal>("retailprice");
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colPrice].szDataBaseName] = price;
                        // The clone is taken before the quantity is set, so the quantity change
                        // calculation gets the old value.
                        IHashObject beforData = appendMainData.Clone();
                        appendMainData[FBills.BillMainFields[TBillColumnNumField.colQty].szDataBaseName] = qty;

                        // The row is appended before the quantity calculation. GridQtyColumnChange
                        // then receives the quantity column, a null event, row -1, true and
                        // beforData, the row without its quantity.
                        base.Form.MainGrid.AppendRowData(appendMainData);

                        ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridQtyColumnChange(base.Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.colQty].szDataBaseName), null, -1, true, beforData);
                        // The formulas run twice on the selected row, once with true and once with
                        // false.
                        base.CalcGridFormula(base.Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.colQty].szDataBaseName, base.Form.MainGrid.SelectedRowIndex, true);
                        base.CalcGridFormula(base.Form.MainGrid, FBills.BillMainFields[TBillColumnNumField.colQty].szDataBaseName, base.Form.MainGrid.SelectedRowIndex, false);
                    }
                    // Reset because price is reused below as the running sum of the split shares.
                    // Without the reset, the unit price of the last main-grid row would leak into
                    // the sum.
                    price = 0;
                    // Produced rows follow. For typeId 1, some rows take their price from a
                    // lookup. For other types, each row gets a quantity scaled from the template
                    // and a share of the total.
                    for (int i = 0; i < resultOtherList.Count; i++)
                    {
                        // For typeId 1, produced rows whose cmode is 0 take their price from a
                        // price lookup with the template quantity. There is no discount and no
                        // tax.
                        if (typeId == 1 && (resultOtherList[i] as HashObject).GetValue<int>("cmode") == 0)
                        {
                            // The lookup parameters carry the bill type and date, an empty
                            // BtypeId, no custom ids, batch or production date, discount 1, tax
                            // rate 0 and the template quantity. The returned price is written into
                            // the service row and read again further down.
                            TBillPtypePriceParam param = new TBillPtypePriceParam();
                            param.VchType = FBills.vchtype;
                            param.BillDate = base.Form.edtBillDate.Text;
                            param.BtypeId = "";
                            // The lookup uses the row's store, or edtKType when the row has none.
                            param.KtypeId = string.IsNullOrEmpty((resultOtherList[i] as HashObject).GetValue<string>("ktypeid")) ? ((string)base.Form.edtKType.Value).ToString() : (resultOtherList[i] as HashObject).GetValue<string>("ktypeid");
                            param.PtypeId = (resultOtherList[i] as HashObject).GetValue<string>("ptypeid");
                            param.Custom1 = "";
                            param.Custom2 = "";
                            param.Custom3 = "";
                            param.Custom4 = "";
                            param.BlockNo = "";
                            param.ProDate = "";
                            param.Discount = 1;
                            param.TaxRate = 0;
                            param.Qty = tempQty;
                            TBillPtypePriceInfo priceInfo = new CommonClient.Bills.BillSelector.DataBaseSelector().GetBillPtypePrice(FBills, param);
                            (resultOtherList[i] as HashObject)["price"] = priceInfo.Price;
                        }
                        unitrate1 = (resultOtherList[i] as HashObject).GetValue<double>("unitrate1");
                        HashObject rowOther = resultOtherList[i] as HashObject;
                        IHashObject appendOtherData = new HashObject();
                        appendOtherData["ptypeid"] = rowOther.GetValue<string>("ptypeid");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colQtyUnit].szDataBaseName] = rowOther.GetValue<string>("unit");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colPtypeUnit].szDataBaseName] = rowOther.GetValue<string>("unit");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colQtyUnitFz].szDataBaseName] = rowOther.GetValue<string>("unitfz");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colPtypeUnit2].szDataBaseName] = rowOther.GetValue<string>("unit2");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colPtypeUnit3].szDataBaseName] = rowOther.GetValue<string>("unit3");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colUnitRate1].szDataBaseName] = rowOther.GetValue<double>("unitrate1");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colUnitRate2].szDataBaseName] = rowOther.GetValue<double>("unitrate2");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colCostMode].szDataBaseName] = rowOther.GetValue<int>("costmode");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colStandard].szDataBaseName] = rowOther.GetValue<string>("standard");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colType].szDataBaseName] = rowOther.GetValue<string>("type");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colBarCode].szDataBaseName] = rowOther.GetValue<string>("barcode");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colUnit].szDataBaseName] = 1;
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colCostMode].szDataBaseName] = rowOther.GetValue<int>("costmode");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colSupportBatch].szDataBaseName] = rowOther.GetValue<int>("manageblockno");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colSupportCustom1].szDataBaseName] = rowOther.GetValue<int>("managecustom1");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colSupportCustom2].szDataBaseName] = rowOther.GetValue<int>("managecustom2");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colSupportCustom3].szDataBaseName] = rowOther.GetValue<int>("managecustom3");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colSupportCustom4].szDataBaseName] = rowOther.GetValue<int>("managecustom4");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colSupportSerialNo].szDataBaseName] = rowOther.GetValue<int>("manageserialno");
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colRowNo].szDataBaseName] = Guid.NewGuid().ToString();
                        // Custom values are only copied when the product manages that custom field
                        // (flag 1).
                        if (rowOther.GetValue<int>("managecustom1") == 1)
                        {
                            appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colCustom1].szDataBaseName] = rowOther.GetValue<string>("ftypeid");
                            appendOtherData["ct1fullname"] = rowOther.GetValue<string>("ct1fullname");
                        }
                        if (rowOther.GetValue<int>("managecustom2") == 1)
                        {
                            appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colCustom2].szDataBaseName] = rowOther.GetValue<string>("stypeid");
                            appendOtherData["ct2fullname"] = rowOther.GetValue<string>("ct2fullname");
                        }
                        if (rowOther.GetValue<int>("managecustom3") == 1)
                            appendOtherData["c3typeid"] = rowOther.GetValue<string>("c3typeid");
                        if (rowOther.GetValue<int>("managecustom4") == 1)
                            appendOtherData["c4typeid"] = rowOther.GetValue<string>("c4typeid");

                        appendOtherData["pusercode"] = rowOther.GetValue<string>("usercode");
                        appendOtherData["pfullname"] = rowOther.GetValue<string>("fullname");
                        // Produced rows default their store from edtKType, the opposite header
                        // from the consumed rows.
                        appendOtherData["ktypeid"] = base.GetAutoDefaultKtype("", rowOther.GetValue<string>("ptypeid"), ((string)base.Form.edtKType.Value).ToString(), "");
                        appendOtherData["kusercode"] = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", appendOtherData.GetValue<string>("ktypeid"));
                        appendOtherData["kfullname"] = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", appendOtherData.GetValue<string>("ktypeid"));

                        appendOtherData["parea"] = rowOther.GetValue<string>("area");
                        appendOtherData["pname"] = rowOther.GetValue<string>("pname");
                        appendOtherData["pnamepy"] = rowOther.GetValue<string>("pnamepy");
                        appendOtherData["psafedaycount"] = rowOther.GetValue<string>("safedaycount");
                        appendOtherData["pcomment"] = rowOther.GetValue<string>("pcomment");
                        appendOtherData["punitother"] = rowOther.GetValue<string>("unitother");
                        appendOtherData["pbrandtypename"] = rowOther.GetValue<string>("pbrandtypename");
                        appendOtherData["pcostmode"] = rowOther.GetValue<string>("pcostmode");
                        // typeId 1: each produced row gets the template quantity, and its total is
                        // that quantity times the price.
                        if (typeId == 1)
                        {
                            // Example: a template quantity of 5 and a looked-up price of 3.20 give
                            // quantity and base quantity 5 and a total of 16.00. The total is not
                            // rounded here.
                            appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colQty].szDataBaseName] = tempQty;
                            appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colBaseQty].szDataBaseName] = tempQty;
                            appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colPrice].szDataBaseName] = rowOther.GetValue<double>("price");
                            appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colTotal].szDataBaseName] = tempQty * rowOther.GetValue<double>("price");
                        }
                        else
                        {
                            // Other template types scale each produced row by its own quantity,
                            // and the same ±100,000,000 limit clears both grids.
                            qty = ClientCommonLibrary.Common.Func.ToQty(tempQty * rowOther.GetValue<double>("qty"));

                            // Example: a template quantity of 2,000,000 with a per-unit quantity
                            // of 60 gives 120,000,000, over the limit, so both grids are emptied
                            // before the error message.
                            if (qty < -100000000.00 || qty > 100000000.00)
                            {
                                base.Form.MainGrid.Clear();
                                base.Form.OtherGrid.Clear();
                                base.Form.MainGrid.SelectedRowIndex = 0;
                                base.Form.OtherGrid.SelectedRowIndex = 0;
                                CommonFunc.ThrowErrorMsg("模板生成后的数量超过系统允许的值，请重新设置生成数量后再调用该模板。");
                            }

                            // Here total still holds the value computed for the last main-grid row
                            // of this template. It is only set in the typeId != 1 branch, and it
                            // starts at zero for each template.
                            if (i < resultOtherList.Count - 1)
                            {
                                // Splits the cost total across the consumed rows by each row's
                                // "rate" percent, rounded to 2 decimals. The last row takes
                                // whatever is left, so the rows always add up to the total
                                // exactly. Example: a total of 100.00 with three rows at 33.33%
                                // each gives 33.33 and 33.33, and the last row gets 100.00 - 66.66
                                // = 33.34.
                                total2 = ClientCommonLibrary.Common.Func.FormatFloat(total * rowOther.GetValue<double>("rate") / 100, 2);
                                // Here price is not a price: it is the running sum of the shares
                                // given so far, which the last row subtracts from the total.
                                price = price + total2;
                            }
                            else
                                total2 = total - price;
                            // A zero-quantity row carries its share as both total and price.
                            if (Math.Abs(qty) < 0.0000001)
                            {
                                appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colQty].szDataBaseName] = 0;
                                appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colBaseQty].szDataBaseName] = 0;
                                appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colTotal].szDataBaseName] = total2;
                                appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colPrice].szDataBaseName] = total2;

                            }
                            else
                            {
                                appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colQty].szDataBaseName] = qty;
                                appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colBaseQty].szDataBaseName] = qty;

                                // ResetUnit runs on the row before its total and price are
                                // written, and again below for every produced row before it is
                                // appended.
                                ResetUnit(base.Form.OtherGrid, appendOtherData);
                                appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colTotal].szDataBaseName] = total2;
                                // Price is the share divided by the quantity. The quantity is not
                                // zero in this branch. Example: a share of 33.34 over 2 units
                                // gives 16.67.
                                appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colPrice].szDataBaseName] = total2 / qty;
                            }
                        }
                        // The retail price, unit reset, append and the two formula passes apply to
                        // produced rows of every template type.
                        appendOtherData[FBills.BillOtherFields[TBillColumnNumField.colSalesPrice].szDataBaseName] = rowOther.GetValue<decimal>("retailprice");
                        ResetUnit(base.Form.OtherGrid, appendOtherData);
                        base.Form.OtherGrid.AppendRowData(appendOtherData);
                        base.CalcGridFormula(base.Form.OtherGrid, FBills.BillOtherFields[TBillColumnNumField.colQty].szDataBaseName, base.Form.OtherGrid.SelectedRowIndex, true);
                        base.CalcGridFormula(base.Form.OtherGrid, FBills.BillOtherFields[TBillColumnNumField.colQty].szDataBaseName, base.Form.OtherGrid.SelectedRowIndex, false);
                    }
                }
            };
        }
        /// <summary>
        /// Supplies selector page parameters through the ColumnSelectorPageParams interface. It
        /// reads the main grid's selected row whichever grid owns the column, and builds the option
        /// list with the same rules as the button-click handlers. For main grid columns it passes
        /// the row's store, or else edtKType; columns of other grids get an empty store.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject row = base.Form.MainGrid.SelectedRowData;
            // Reuses the column's own parameter set when it has one, so its settings are updated
            // in place.
            IHashObject pms = ((SelectorColumn)column).SelectorPageParams != null ? ((SelectorColumn)column).SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid")))
                    pms["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.IncludeStopProduct, BaseSelectOption.IncludeDisable, BaseSelectOption.IncludeForbidProduct };
                else
                    pms["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.IncludeDisable };
                (pms["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.IncludeDelPtypeG);
                (pms["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.IncludeDelPtypeX);
            }
            else
                pms["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.IncludeDisable };
            pms["vchtype"] = FBills.vchtype;
            if (((Column)column).OwningGrid.Name == (base.Form.MainGrid).Name)
                pms["ktypeid"] = (row != null && !string.IsNullOrEmpty(row.GetValue<string>("ktypeid"))) ? row.GetValue<string>("ktypeid") : base.Form.edtKType.Value;
            else
                pms["ktypeid"] = "";

            pms["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return pms;
        }
        /// <summary>
        /// Points the base class's grid, serial grid, serial button and next-bill menu fields at
        /// this form's controls before the base loading code runs.
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            // Set again before the base loading code runs, so loading sees the same bill type.
            FBills.vchtype = 16;
            billMainGrid = base.Form.MainGrid;
            billOtherGrid = base.Form.OtherGrid;
            MainSerialGrid = base.Form.MainSerialGrid;
            OtherSerialGrid = base.Form.OtherSerialGrid;
            imgBtnMainSerialNo = base.Form.imgBtnMainSerialNo;
            imgBtnMainSerialNoAdd = base.Form.imgBtnMainSerialNoAdd;
            imgBtnOtherSerialNo = base.Form.imgBtnOtherSerialNo;
            imgBtnOtherSerialNoAdd = base.Form.imgBtnOtherSerialNoAdd;
            menuViewNextBill = base.Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }
        /// <summary>
        /// Result of a production check: whether to continue, and the mark it produced.
        /// </summary>
        public class TProduceChecker
        {
            public bool canContinue = false;
            public TResultMark resultMark = TResultMark.mrTrue;
        }
        private delegate void ProduceCheckHandler(TProduceChecker result);
        /// <summary>
        /// Reports whether a row is empty by looking at the product id column of the grid it
        /// belongs to, found by grid name. Example: a row whose product id is an empty string
        /// counts as empty even if other cells hold values.
        /// </summary>
        public Boolean IsRowEmpty(int nRow, CMXWGrid grid, Boolean checkFocusColumn = true)
        {
            IHashObject rowData = grid.GetRowData(nRow);
            // A row counts as empty when it is missing or has no product id.
            if (grid.Name == (base.Form.MainGrid).Name)
                return rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.colPtypeId].szDataBaseName));
            else
                return rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.colPtypeId].szDataBaseName));
        }
        /// <summary>
        /// Recalculates one row for a column change by handing the same arguments to one of two
        /// static calculators, chosen only by FBills.vchtype.
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Bill types in AllNoCalcVchTypes use the calculator that does not recalculate
            // amounts.
            if (ClientCommonLibrary.Bills.Common.BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                ClientCommonLibrary.Bills.BillsCalc.BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                ClientCommonLibrary.Bills.BillsCalc.BillCalc.CalcBillRow(nRow, column, e, oldData);
        }
        /// <summary>
        /// Builds a bill of type 46 from the bill on screen. The service loads build data for the
        /// current code and type, and the callback tags it with this bill as the source and 46 as
        /// the target type. UIUtils.CheckError receives true when no detail row has a positive qty,
        /// and the data is then passed to BillInterFace.AllBuildBill.
        /// </summary>
        internal void DopmiToFactStockInLibClick(object sender, EventArgs e)
        {
            // Builds a bill of type 46 from the saved bill, linked back to it through the source
            // fields.
            base.Service.LoadBuildData(this.FBills.vchcode, this.FBills.vchtype, 46, delegate(IHashObject result)
            {
                IHashObject data = result;
                data["sourcevchtype"] = this.FBills.vchtype;
                data["sourcevchcode"] = this.FBills.vchcode;
                data["dvchtype"] = 46;
                IList Details = result.GetValue<IList>("details");
                bool tempck = false;
                // Scans until the first row with qty above 0. Example: quantities 0 and -2 leave
                // tempck false.
                foreach (HashObject row in Details)
                {
                    if (row.GetValue<double>("qty") > 0)
                    {
                        tempck = true;
                        break;
                    }
                }
                // Stops with an error when no detail row has a positive quantity left to carry
                // over.
                UIUtils.CheckError(!tempck, String.Format("没有可以生成{0}的明细数据。", ClientCommonLibrary.Common.GlobalStaticParams.GetBillName(46)));

                CommonClient.Bills.BillInterFace _Int = new CommonClient.Bills.BillInterFace();
                _Int.AllBuildBill(data);
            });

        }

        internal void DopmiToFactStockOutLibClick(object sender, EventArgs e)
        {
            // Same as the bill above, but builds a bill of type 47.
            base.Service.LoadBuildData(this.FBills.vchcode, this.FBills.vchtype, 47, delegate(IHashObject result)
            {
                IHashObject data = result;
                data["sourcevchtype"] = this.FBills.vchtype;
                data["sourcevchcode"] = this.FBills.vchcode;
                data["dvchtype"] = 47;
                IList Details = result.GetValue<IList>("details");
                bool tempck = false;
                foreach (HashObject row in Details)
                {
                    if (row.GetValue<double>("qty") > 0)
                    {
                        tempck = true;
                        break;
                    }
                }
                UIUtils.CheckError(!tempck, String.Format("没有可以生成{0}的明细数据。", ClientCommonLibrary.Common.GlobalStaticParams.GetBillName(47)));

                CommonClient.Bills.BillInterFace _Int = new CommonClient.Bills.BillInterFace();
                _Int.AllBuildBill(data);
            });
        }

        /// <summary>
        /// Fills the screen from copy data produced by PackageCopyData: header edits from ndx, and
        /// through SetGridVaule the main grid from details and the other grid from othergrid.
        /// </summary>
        protected override void LoadCopyData(IHashObject param)
        {
            base.LoadCopyData(param);
            IHashObject ndx = param.GetValue<IHashObject>("ndx");
            // Ids are copied without the name check LoadBillData applies, so an id whose name is
            // empty is still kept.
            base.Form.edtEType.Value = ndx.GetValue<string>("etypeid");
            base.Form.edtEType.Text = ndx.GetValue<string>("efullname");
            base.Form.edtDType.Value = ndx.GetValue<string>("dtypeid");
            base.Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            // Here ktypeid goes to edtKType and ktypeid2 to edtKType2, the same keys
            // PackageCopyData writes from those edits. LoadBillData reads server data with the
            // opposite pairing.
            base.Form.edtKType.Value = ndx.GetValue<string>("ktypeid");
            base.Form.edtKType.Text = ndx.GetValue<string>("kfullname");
            base.Form.edtKType2.Value = ndx.GetValue<string>("ktypeid2");
            base.Form.edtKType2.Text = ndx.GetValue<string>("kfullname2");
            base.Form.edtSummary.Text = ndx.GetValue<string>("summary");
            base.Form.edtOType.Value = ndx.GetValue<string>("otypeid");
            base.Form.edtOType.Text = ndx.GetValue<string>("ofullname");
            LoadUserDefineData(ndx);
            IList detailList = param.GetValue<IList>("details");
            SetGridVaule(base.Form.MainGrid, detailList, FBills.BillMainFields);
            SetGridVaule(base.Form.OtherGrid, param.GetValue<IList>("othergrid"), FBills.BillOtherFields);
            // Serial numbers are only replaced when the copy data includes them.
            if (param.ContainsKey("serialno"))
                FBillSerialNo = param.GetValue<Dictionary<String, List<TBillSerialNo>>>("serialno");
        }
        /// <summary>
        /// Rebuilds grid rows from copied detail data. Each row is cut off from its source bill,
        /// its quantity becomes the part not yet carried over, and its totals are recomputed from
        /// unit prices derived from the old totals before it is written into the grid.
        /// </summary>
        private void SetGridVaule(CMXWGrid grid, IList data, Dictionary<TBillColumnNumField, BillColumn> BillFields)
        {
            int row = 0;
            // The grid is always cleared first, so null or empty data leaves it empty.
            grid.Clear();
            if (data == null || data.Count == 0)
                return;
            foreach (IHashObject token in data)
            {
                // A copied row is not linked to any source bill. The source number falls back to
                // the row's own number when it is empty.
                token[BillFields[TBillColumnNumField.colSourceVchType].szDataBaseName] = 0;
                if (token.GetValue<string>(BillFields[TBillColumnNumField.colSourceNumber].szDataBaseName).Equals(String.Empty))
                    token[BillFields[TBillColumnNumField.colSourceNumber].szDataBaseName] = token.GetValue<string>("number");
                double qty = token.GetValue<double>("qty");
                // Copies only the quantity not yet carried over: qty minus toqty. Example: qty 10
                // with toqty 4 puts 6 on the new row.
                double toqty = token.GetValue<double>("qty") - token.GetValue<double>("toqty");
                double newqty = toqty;
                double price = token.GetValue<double>(BillFields[TBillColumnNumField.colPrice].szDataBaseName);
                double salePrice = token.GetValue<double>(BillFields[TBillColumnNumField.colDiscountPrice].szDataBaseName);
                double costPrice = token.GetValue<double>(BillFields[TBillColumnNumField.colCostPrice].szDataBaseName);
                // Unit prices are rebuilt from the totals divided by the quantity. A zero quantity
                // gives zero prices, so there is no division by zero.
                if (Math.Abs(qty) > 0.0)
                {
                    // Example: qty 10, toqty 4 and total 50.00 give price 5.00 and a new total of
                    // 6 × 5.00 = 30.00.
                    price = token.GetValue<double>("total") / qty;
                    salePrice = token.GetValue<double>("discounttotal") / qty;
                    costPrice = token.GetValue<double>("tax_total") / qty;
                }
                else
                {
                    price = 0;
                    salePrice = 0;
                    costPrice = 0;
                }
                // fromqty restarts at 0, and both quantity fields take the remaining amount.
                token[BillFields[TBillColumnNumField.colFromQty].szDataBaseName] = 0;
                token[BillFields[TBillColumnNumField.colQty].szDataBaseName] = toqty;
                token[BillFields[TBillColumnNumField.colBaseQty].szDataBaseName] = toqty;
                token[BillFields[TBillColumnNumField.colTotal].szDataBaseName] = ClientCommonLibrary.Common.Func.ToTotal(toqty * price);
                token[BillFields[TBillColumnNumField.colDiscountTotal].szDataBaseName] = ClientCommonLibrary.Common.Func.ToTotal(toqty * salePrice);
                // The tax total is stored as the cost-based total minus the discounted total, and
                // tax holds the cost-based total itself.
                token[BillFields[TBillColumnNumField.colTaxTotal].szDataBaseName] = ClientCommonLibrary.Common.Func.ToTotal(toqty * costPrice) - ClientCommonLibrary.Common.Func.ToTotal(toqty * salePrice);
                // Example: a remaining 6 with costPrice 5.50 and salePrice 5.00 gives tax 33.00
                // and a tax total of 33.00 - 30.00 = 3.00.
                token[BillFields[TBillColumnNumField.colTax].szDataBaseName] = ClientCommonLibrary.Common.Func.ToTotal(toqty * costPrice);
                // Explicit unit prices are only written back for rows in the second or third unit
                // (2 or 3). Base-unit rows rely on the totals.
                if (ClientCommonLibrary.Common.ExtendFuc.In(token.GetValue<int>(BillFields[TBillColumnNumField.colUnit].szDataBaseName), 2, 3))
                {
                    token[BillFields[TBillColumnNumField.colPrice].szDataBaseName] = price;
                    token[BillFields[TBillColumnNumField.colDiscountPrice].szDataBaseName] = salePrice;
                    token[BillFields[TBillColumnNumField.colCostPrice].szDataBaseName] = costPrice;
                }
                // ResetUnit adjusts the row's unit fields before the row is written to the grid.
                ResetUnit(grid, token);
                row++;
                // Rows already present in the grid are overwritten, and rows beyond them are
                // appended.
                if (row < grid.RowCount - 1)
                    grid.ModifyRowData(row, token, true);
                else
                    grid.AppendRowData(token);
            }
        }
        /// <summary>
        /// Packages this bill for copying. Header values go into ndx, SaveGridData converts each
        /// grid's rows into details and othergrid, and a clone of the serial numbers goes into
        /// serialno. LoadCopyData reads the same keys back.
        /// </summary>
        protected override IHashObject PackageCopyData(int vchtype)
        {
            IHashObject copyData = base.PackageCopyData(vchtype);
            IHashObject ndxData = new HashObject();
            // Header values are taken as the edits show them: ids from Value and names from Text.
            ndxData["date"] = base.Form.edtBillDate.Text;
            ndxData["summary"] = base.Form.edtSummary.Text;
            ndxData["etypeid"] = base.Form.edtEType.Value;
            ndxData["efullname"] = base.Form.edtEType.Text;
            ndxData["ktypeid"] = base.Form.edtKType.Value;
            ndxData["kfullname"] = base.Form.edtKType.Text;
            ndxData["ktypeid2"] = base.Form.edtKType2.Value;
            ndxData["kfullname2"] = base.Form.edtKType2.Text;
            ndxData["dtypeid"] = base.Form.edtDType.Value;
            ndxData["dfullname"] = base.Form.edtDType.Text;
            ndxData["userdefined01"] = base.Form.edtUserDefined01.Text;
            ndxData["userdefined02"] = base.Form.edtUserDefined02.Text;
            ndxData["userdefined03"] = base.Form.edtUserDefined03.Text;
            ndxData["userdefined04"] = base.Form.edtUserDefined04.Text;
            ndxData["userdefined05"] = base.Form.edtUserDefined05.Text;
            ndxData["userdefined06"] = base.Form.edtUserDefined06.Text;
            ndxData["userdefined07"] = base.Form.edtUserDefined07.Text;
            ndxData["userdefined08"] = base.Form.edtUserDefined08.Text;
            ndxData["userdefined09"] = base.Form.edtUserDefined09.Text;
            ndxData["userdefined10"] = base.Form.edtUserDefined10.Text;
            ndxData["userdefined11"] = base.Form.edtUserDefined11.Text;
            ndxData["userdefined12"] = base.Form.edtUserDefined12.Text;
            ndxData["userdefined13"] = base.Form.edtUserDefined13.Text;
            ndxData["userdefined14"] = base.Form.edtUserDefined14.Text;
            ndxData["userdefined15"] = base.Form.edtUserDefined15.Text;
            ndxData["userdefined16"] = base.Form.edtUserDefined16.Text;
            ndxData["mtypeid"] = base.Form.edtMType.Value;
            ndxData["mfullname"] = base.Form.edtMType.Text;
            ndxData["otypeid"] = base.Form.edtOType.Value;
            ndxData["ofullname"] = base.Form.edtOType.Text;
            // The copy's total is the sum the base class keeps, and billtotal is set to the same
            // value.
            ndxData["total"] = base.SumTaxTotal;
            ndxData["billtotal"] = ndxData["total"];
            // ndx carries this bill's own type from FBills, while the vchtype argument goes to the
            // base call and to SaveGridData.
            ndxData["vchtype"] = FBills.vchtype;
            copyData["ndx"] = ndxData;
            Boolean ktypeColVisible = BillFunction.CheckKtypeColExists(base.Form.MainGrid);
            List<IHashObject> detailList = new List<IHashObject>();
            // The main grid passes whether it shows a store column, so when it has none, its rows
            // take edtKType's store in SaveGridData.
            SaveGridData(vchtype, detailList, ktypeColVisible, base.Form.MainGrid.SaveData());
            List<IHashObject> otherDetailList = new List<IHashObject>();
            // The other grid always passes true, so its rows keep their own store when copied.
            SaveGridData(vchtype, otherDetailList, true, base.Form.OtherGrid.SaveData());
            copyData["details"] = detailList;
            copyData["othergrid"] = otherDetailList;
            // Serial numbers are packaged as a clone, so changes in the new bill do not touch this
            // bill's lists.
            copyData["serialno"] = base.GetSerialNoClone();
            return copyData;
        }
        /// <summary>
        /// Converts grid rows into copy rows. Each row is cloned, then its quantity, store and
        /// prices are adjusted and its links to source bills cleared before it is added to
        /// fBillDetailData.
        /// </summary>
        private void SaveGridData(int vchtype, List<IHashObject> fBillDetailData, Boolean ktypeColumnVisible, IList gridData)
        {
            foreach (IHashObject gridRow in gridData)
            {
                IHashObject row = gridRow.Clone();
                // Removes any entry stored under an empty key before the row is copied.
                row.Remove("");
                // The copied quantity is taken from the base quantity.
                row["qty"] = ClientCommonLibrary.Common.Func.ToQty(row.GetValue<double>("baseqty"));
                // When the grid has no store column, each row takes the store from edtKType.
                if (!ktypeColumnVisible)
                {
                    row["ktypeid"] = base.Form.edtKType.Value;
                    row["kfullname"] = base.Form.edtKType.Text;
                }
                // Prices in the second or third unit are converted to base-unit prices and
                // rounded. A cost price is only replaced when the converted value is above
                // 0.00001.
                if (row.GetValue<int>("unit") == 2)
                {
                    // Example: unit 2 with price 24.00 and unitrate1 12 gives 2.00, rounded with
                    // ToTaxPrice.
                    row["price"] = ClientCommonLibrary.Common.Func.ToTaxPrice(row.GetValue<double>("price") / row.GetValue<double>("unitrate1"));
                    row["discountprice"] = ClientCommonLibrary.Common.Func.ToTaxPrice(row.GetValue<double>("discountprice") / row.GetValue<double>("unitrate1"));
                    row["taxprice"] = ClientCommonLibrary.Common.Func.ToTaxPrice(row.GetValue<double>("taxprice") / row.GetValue<double>("unitrate1"));
                    double temp = ClientCommonLibrary.Common.Func.ToTaxPrice(row.GetValue<double>("costprice") / row.GetValue<double>("unitrate1"));
                    if (temp > 0.00001)
                        row["costprice"] = temp;
                }
                else if (row.GetValue<int>("unit") == 3)
                {
                    row["price"] = ClientCommonLibrary.Common.Func.ToTaxPrice(row.GetValue<double>("price") / row.GetValue<double>("unitrate2"));
                    row["discountprice"] = ClientCommonLibrary.Common.Func.ToTaxPrice(row.GetValue<double>("discountprice") / row.GetValue<double>("unitrate2"));
                    row["taxprice"] = ClientCommonLibrary.Common.Func.ToTaxPrice(row.GetValue<double>("taxprice") / row.GetValue<double>("unitrate2"));
                    double temp = ClientCommonLibrary.Common.Func.ToTaxPrice(row.GetValue<double>("costprice") / row.GetValue<double>("unitrate2"));
                    if (temp > 0.00001)
                        row["costprice"] = temp;
                }
                // The prices are rounded again with the precision for this bill type, as in
                // DisposeGridData.
                if (ClientCommonLibrary.Bills.Common.BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    row["price"] = ClientCommonLibrary.Common.Func.ToTaxPrice(row.GetValue<double>("price"));
                    row["discountprice"] = ClientCommonLibrary.Common.Func.ToTaxPrice(row.GetValue<double>("discountprice"));
                    row["taxprice"] = ClientCommonLibrary.Common.Func.ToTaxPrice(row.GetValue<double>("taxprice"));
                }
                else
                {
                    row["price"] = ClientCommonLibrary.Common.Func.ToPrice(row.GetValue<double>("price"));
                    row["discountprice"] = ClientCommonLibrary.Common.Func.ToPrice(row.GetValue<double>("discountprice"));
                    row["taxprice"] = ClientCommonLibrary.Common.Func.ToPrice(row.GetValue<double>("taxprice"));
                }
                // The copy is cut off from source bills and gets new detail order numbers.
                row["sourcevchcode"] = 0;
                row["sourcevchtype"] = 0;
                row["sourcedlyorder"] = 0;
                row["dlyorder"] = 0;
                // bomtype is set to the same fixed label on every copied row.
                row["bomtype"] = "标准BOM";
                fBillDetailData.Add(row);
            }
        }
    }
}
