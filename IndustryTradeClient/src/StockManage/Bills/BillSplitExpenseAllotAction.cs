/*
 * Runs the expense-allocation bill form with `vchtype` 19. It wires the form's controls and two
 * grids into the shared bill framework and decides which buttons and menu items are usable in each
 * edit state and bill state. The main grid holds fee rows, whose fee totals are summed per fee
 * type. The other grid holds stock records, which receive those fees in four fee columns plus a
 * fee-total column. The allot handlers split each fee type across the eligible stock rows in
 * proportion to a chosen base column, and the reset command zeroes them again. On save,
 * `DisposeBillData` keeps the main grid's fee rows and turns every nonzero fee cell of the other
 * grid into its own detail row, so the fee list built in `Initialize` must exist before allotting
 * or saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.StockManage;
using CommonClient.Common;
using CommonClient.CommonBox;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.StockManage.Bills.BillCheck;
using IndustryTradeServer.StockManage.Bills.Proxy;
using IndustryTradeClient.StockManage.Bills.BillSelector;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;

// ReSharper disable RedundantAssignment

namespace IndustryTradeClient.StockManage.Bills
{
    //一次分摊单
    public class BillSplitExpenseAllotAction : BillParentAction<BillSplitExpenseAllotForm, BillSplitExpenseAllotServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        #region 构造函数...

        /// <summary>
        /// Passes an already loaded form to the base action instead of loading the layout through
        /// `CreateForm`.
        /// </summary>
        public BillSplitExpenseAllotAction(BillSplitExpenseAllotForm form)
            : base(form)
        {
        }

        public BillSplitExpenseAllotAction()
        {
        }

        protected override BillSplitExpenseAllotForm CreateForm()
        {
            // Builds the form from its GAML layout file; the relative path is resolved by
            // `GamlReader`.
            return GamlReader.LoadForm<BillSplitExpenseAllotForm>("StockManage/Bills/BillSplitExpenseAllot.gaml");
        }

        #endregion

        #region 变量定义...

        /// <summary>
        /// Department id recorded when the department selector initialises; it stays empty when the
        /// field is blank.
        /// </summary>
        private string oldDtypeId = "";
        /// <summary>
        /// Set by the reset command and read by `SetButtonEnable`, so the reset menu stays disabled
        /// after one use. `ClearBillData` clears it again.
        /// </summary>
        private bool reSettled = false;
        /// <summary>
        /// Holds the four fee types, each with its name, type id, other-grid column and running
        /// totals. `GetFeeTotal`, `Allot` and `DisposeBillData` all iterate it, and `Allot` stores
        /// per-run scale and allotted sums on the entries themselves.
        /// </summary>
        private readonly List<TFeeProperty> feePropertyList = new List<TFeeProperty>();

        #endregion

        #region 公共事件...

        #region 初始化单据...

        //每个单据都必须实现的函数
        public override void Initialize()
        {
            // The bill type is set before the base initialisation, so the base code and the title
            // lookup below see this bill type rather than a default.
            FBills.vchtype = 19;
            base.Initialize();

            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.lwcBillName;
            BillModifyState = TBillModifyState.bmsInitState;

            // Each of the four fee columns in the other grid gets the shared calc handler, so
            // editing any fee amount by hand triggers the allocation calc. The cast assumes each
            // column exists and is a number column; a missing column would fail here.
            XWNumberColumn myColumn = Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.bn40直接人工].szDataBaseName) as XWNumberColumn;
            myColumn.Change += BillSplitExpenseAllotCalc.GridAllotTotalColumnChange;
            myColumn = Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.bn41辅助生产].szDataBaseName) as XWNumberColumn;
            myColumn.Change += BillSplitExpenseAllotCalc.GridAllotTotalColumnChange;
            myColumn = Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.bn42制造费用].szDataBaseName) as XWNumberColumn;
            myColumn.Change += BillSplitExpenseAllotCalc.GridAllotTotalColumnChange;
            myColumn = Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.bn43其他直接].szDataBaseName) as XWNumberColumn;
            myColumn.Change += BillSplitExpenseAllotCalc.GridAllotTotalColumnChange;
            // Built after the base initialisation because it reads column names from
            // `FBills.BillOtherFields`.
            SetIniFeeProperty();

            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);

            // 处理单据打开方式(以确定新增、编辑和审核)...
            ProcessBillOpenType();
        }

        #endregion

        #region 启动过程...

        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The bill type and grid and menu references are assigned before the base loading
            // runs, so they are already set when it executes.
            FBills.vchtype = 19;
            billMainGrid = Form.MainGrid;
            billOtherGrid = Form.OtherGrid;
            menuViewPrevBill = Form.meViewPrevBill;
            base.DoFormLoading(sender, e);
        }

        protected override void ClearBillData()
        {
            base.ClearBillData();
            // A freshly cleared bill may be reset again, so the flag that disables the reset menu
            // is dropped here.
            reSettled = false;
        }

        protected override void SetBillClass()
        {
            base.SetBillClass();

            // The XML formatter and checker are created for the bill type already in
            // `FBills.vchtype`. The checker gets both the bill definition and the form.
            FBillXml = new BillSplitExpenseAllotXml(FBills.vchtype);
            FBillChecker = new BillSplitExpenseAllotChecker(FBills, Form);
        }

        //赋值初始化分摊费用列
        private void SetIniFeeProperty()
        {
            // Cleared first so that a repeated initialisation does not append a second set of four
            // entries.
            feePropertyList.Clear();
            TFeeProperty feeProperty = new TFeeProperty();
            feeProperty.fpName = "直接人工";
            // The type ids "00001" to "00004" are the link between the grids. `GetFeeTotal`
            // matches them against the main grid's fee-type field, and `DisposeBillData` writes
            // them to `feetypeid` and `projectid` of each allocation detail.
            feeProperty.fpTypeID = "00001";
            feeProperty.fpCOLDBName = FBills.BillOtherFields[TBillColumnNumField.bn40直接人工].szDataBaseName;
            feePropertyList.Add(feeProperty);
            feeProperty = new TFeeProperty();
            feeProperty.fpName = "辅助生产";
            feeProperty.fpTypeID = "00002";
            feeProperty.fpCOLDBName = FBills.BillOtherFields[TBillColumnNumField.bn41辅助生产].szDataBaseName;
            feePropertyList.Add(feeProperty);
            feeProperty = new TFeeProperty();
            feeProperty.fpName = "制造费用";
            feeProperty.fpTypeID = "00003";
            feeProperty.fpCOLDBName = FBills.BillOtherFields[TBillColumnNumField.bn42制造费用].szDataBaseName;
            feePropertyList.Add(feeProperty);
            feeProperty = new TFeeProperty();
            feeProperty.fpName = "其他直接费用";
            feeProperty.fpTypeID = "00004";
            feeProperty.fpCOLDBName = FBills.BillOtherFields[TBillColumnNumField.bn43其他直接].szDataBaseName;
            feePropertyList.Add(feeProperty);
        }

        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            // Hands this form's editors and labels to the base fields, which the shared bill logic
            // uses for number, date, audit image and print count.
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

            #region 保存按钮..

            // `&&` binds tighter than `||`. Save is on for any new bill, or for a bill being
            // modified whose state is saved, draft or modified.
            Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.bmsAddNew || BillModifyState == TBillModifyState.bmsModify && (BillState == TBillState.bsSave || BillState == TBillState.bsDraft || BillState == TBillState.bsModifyed);
            // The menu entry mirrors the button, but only until the power check further down
            // narrows both again.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;

            #endregion 保存按钮..

            #region 取消按钮...

            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.bmsModify || BillModifyState == TBillModifyState.bmsAddNew;

            #endregion 取消按钮...

            #region 暂存按键..

            if (BillUseAuditing)
            {
                // In the auditing mode this simplifies to: save-to-draft is allowed when saving is
                // enabled, or when the state is saved, modified, audited or draft. It reads the
                // save state before the save-power check, so a missing save power does not disable
                // it.
                Form.meSaveToDraft.IsEnabled = !(!Form.meSaveBill.IsEnabled && BillState != TBillState.bsSave && BillState != TBillState.bsModifyed && BillState != TBillState.bsAudit) || BillState == TBillState.bsDraft;
                // Modify starts as "draft with save-to-draft power" or "saved with modify power".
                // The next lines narrow it step by step: no cancel pending, not in end state,
                // browsing, and state draft or saved.
                Form.btnModify.IsEnabled = !(BillState != TBillState.bsDraft || !PowerDetail.Detail[FuncDetailPowers.BILLSAVETODRAFTPOWER]) || BillState == TBillState.bsSave && PowerDetail.Detail[FuncDetailPowers.BILLMODIFYPOWER];
                Form.btnModify.IsEnabled = Form.btnCancel.IsEnabled == false && Form.btnModify.IsEnabled && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsDraft || BillState == TBillState.bsSave) && BillModifyState == TBillModifyState.bmsBrowse;
                if (BillState == TBillState.bsModifyed) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                // Without auditing, save-to-draft is on when saving is enabled and the bill is not
                // audited, or when the state is saved or modified.
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled || BillState == TBillState.bsAudit) && BillState != TBillState.bsSave) || BillState == TBillState.bsModifyed;
                // Without auditing, modify starts as "draft or modified with save-to-draft power"
                // or "saved with modify power". It then needs at least one of the two powers, no
                // pending cancel, a non-end state, browse mode and a modified or saved state.
                Form.btnModify.IsEnabled = !(BillState != TBillState.bsDraft && BillState != TBillState.bsModifyed || !PowerDetail.Detail[FuncDetailPowers.BILLSAVETODRAFTPOWER]) || BillState == TBillState.bsSave && PowerDetail.Detail[FuncDetailPowers.BILLMODIFYPOWER];
                Form.btnModify.IsEnabled = Form.btnCancel.IsEnabled == false && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.BILLSAVETODRAFTPOWER] || PowerDetail.Detail[FuncDetailPowers.BILLMODIFYPOWER]) && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsModifyed || BillState == TBillState.bsSave) && BillModifyState == TBillModifyState.bmsBrowse;
                if (BillState == TBillState.bsModifyed) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }

            #endregion

            #region 删除按键..
            // The save-power check is applied only here, after the save-to-draft flags above have
            // already read `meSaveBill.IsEnabled`. Moving it earlier would change those flags.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.BILLSAVEPOWER];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Delete requires that no edit is pending (cancel disabled), a stored state from the
            // listed set, and the delete power.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && BillState.In(TBillState.bsDraft, TBillState.bsSave, TBillState.bsAudit, TBillState.bsModifyed, TBillState.bsCannel) && PowerDetail.Detail[FuncDetailPowers.BILLDELETEPOWER];

            // Loading source records is possible while adding or modifying, and also in the
            // initial state before any bill is open.
            Form.btnLoadFromOther.IsEnabled = !(BillModifyState != TBillModifyState.bmsModify && BillModifyState != TBillModifyState.bmsAddNew) || BillModifyState == TBillModifyState.bmsInitState;

            #endregion

            #region 预览按键..
            // Printing needs the print power and an opened bill; the initial and none edit states
            // count as no bill.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.BILLPRINTPOWER] && BillModifyState != TBillModifyState.bmsInitState && BillModifyState != TBillModifyState.bmsNone && PowerDetail.Detail[FuncDetailPowers.BILLPRINTPOWER];
            #endregion

            #region 按量分摊跟按重量分摊按照时间段生效按键
            // Simplified: the two allocation menus are enabled when the bill state is new or none,
            // or the bill is being modified or added. The second menu copies this value.
            Form.meQtyApportion.IsEnabled = !(BillState != TBillState.bsNew && BillState != TBillState.bsNone && BillModifyState != TBillModifyState.bmsModify) || BillModifyState == TBillModifyState.bmsAddNew;

            Form.meStuffApportion.IsEnabled = Form.meQtyApportion.IsEnabled;

            #endregion 按量分摊及按重量分摊按键..

            #region 重算按键
            // Reset is offered once per edit session: only for draft or modified bills that are
            // being edited, and only until `reSettled` is set by the reset command.
            Form.meReJie.IsEnabled = (BillState == TBillState.bsDraft || BillState == TBillState.bsModifyed) && !reSettled && (BillModifyState == TBillModifyState.bmsModify || BillModifyState == TBillModifyState.bmsAddNew);
            #endregion ..重算按键

            #region  查看凭证按键
            // Viewing the voucher needs the power, browse mode, and a bill state of modified,
            // carried, reckoned settlement, written-off-over or end.
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.BILLEDITVIEWVOCHER] && BillModifyState == TBillModifyState.bmsBrowse && (!(BillState != TBillState.bsModifyed && BillState != TBillState.bsCarried && BillState != TBillState.bsRecksettlement && BillState != TBillState.bsWritedOffOver) || BillState == TBillState.bsEnd);
            #endregion

            if (BillUseAuditing)
            {
                #region 审核按键..

                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                // The audit button's main part works only in browse mode on draft or audited bills
                // that are not in the end state. `IsEnabled` is forced true just above so the
                // drop-down stays usable.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.bmsBrowse && (BillState == TBillState.bsDraft || BillState == TBillState.bsAudit) && !FBills.isEndState;

                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.bmsBrowse && (BillState == TBillState.bsAudit || BillState == TBillState.bsModifyed) && !FBills.isEndState;
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.bmsBrowse && BillState.In(TBillState.bsDraft, TBillState.bsAudit, TBillState.bsModifyed) && !FBills.isEndState;
                #endregion
            }
            else
            {
                Form.btnAuditing.IsVisible = false;
            }

            // These final overrides apply in both modes: bills of the last year never allow modify
            // or audit actions, and rejected bills never allow the audit actions.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }

        protected override void IniSetControl()
        {
            base.IniSetControl();

            userDefinedBlock = Form.blkUserDefined;
            // Each title property is tied to its editor control so the shared title code can read
            // and write the header values. The department title uses `edtDType` and the print-item
            // title uses `edtEType`.
            FBills.BillTitles[TBillTitleProperty.bt21日期].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.bt22单据编号].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.bt23领用部门].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.bt27打印项目].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.bt29摘要].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.bt204自定义项01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.bt205自定义项02].Controls = Form.edtUserDefined02;

            FBills.BillTitles[TBillTitleProperty.bt206自定义项03].Controls = Form.edtUserDefined03;

            FBills.BillTitles[TBillTitleProperty.bt222自定义项04].Controls = Form.edtUserDefined04;

            FBills.BillTitles[TBillTitleProperty.bt223自定义项05].Controls = Form.edtUserDefined05;

            FBills.BillTitles[TBillTitleProperty.bt224自定义项06].Controls = Form.edtUserDefined06;


            FBills.BillTitles[TBillTitleProperty.bt225自定义项07].Controls = Form.edtUserDefined07;

            FBills.BillTitles[TBillTitleProperty.bt226自定义项08].Controls = Form.edtUserDefined08;

            FBills.BillTitles[TBillTitleProperty.bt227自定义项09].Controls = Form.edtUserDefined09;

            FBills.BillTitles[TBillTitleProperty.bt228自定义项10].Controls = Form.edtUserDefined10;

            FBills.BillTitles[TBillTitleProperty.bt229自定义项11].Controls = Form.edtUserDefined11;

            FBills.BillTitles[TBillTitleProperty.bt230自定义项12].Controls = Form.edtUserDefined12;

            FBills.BillTitles[TBillTitleProperty.bt231自定义项13].Controls = Form.edtUserDefined13;

            FBills.BillTitles[TBillTitleProperty.bt232自定义项14].Controls = Form.edtUserDefined14;

            FBills.BillTitles[TBillTitleProperty.bt233自定义项15].Controls = Form.edtUserDefined15;

            FBills.BillTitles[TBillTitleProperty.bt234自定义项16].Controls = Form.edtUserDefined16;
        }

        protected override void SetImageButton()
        {
            base.SetImageButton();
            // The image buttons go into the user-defined panel when one exists and otherwise into
            // the form's own image button bar.
            if (userDefinedPanel != null)
            {
                userDefinedPanel.Items.Add(topImageBtnPanel);
            }
            else
            {
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
            }
        }

        protected override void SetBillTitle()
        {
            base.SetBillTitle();

            // The sixteen user-defined editors take their captions from the display names
            // configured for the matching title properties.
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.bt204自定义项01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.bt205自定义项02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.bt206自定义项03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.bt222自定义项04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.bt223自定义项05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.bt224自定义项06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.bt225自定义项07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.bt226自定义项08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.bt227自定义项09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.bt228自定义项10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.bt229自定义项11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.bt230自定义项12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.bt231自定义项13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.bt232自定义项14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.bt233自定义项15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.bt234自定义项16].displayName;
        }

        #endregion 启动过程..

        #region 单据内部事件(已经知道业务用户的单元网格内部事件)...

        //加载单据DataGrid右键菜单
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // The main grid menu offers insert above/below and delete, then a separate group of
            // three fill actions. Each item is tagged with its `TBillPopupItem` so
            // `DoMainGridPopopMenuLoaded` can enable or hide it by tag.
            MenuItem addMenuItem = new MenuItem();
            addMenuItem.Text = "前插一行";
            addMenuItem.Tag = TBillPopupItem.bppInsertRecord;
            addMenuItem.BeginGroup = true;
            addMenuItem.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(addMenuItem);

            addMenuItem = new MenuItem();
            addMenuItem.Text = "后插一行";
            addMenuItem.Tag = TBillPopupItem.bppInsertTail;
            addMenuItem.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(addMenuItem);

            //删除一行菜单
            MenuItem delMenuItem = new MenuItem();
            delMenuItem.Text = "删除一行";
            delMenuItem.Tag = TBillPopupItem.bppDeleteoneRecord;
            delMenuItem.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(delMenuItem);

            MenuItem fillFullRecordMenuItem = new MenuItem();
            fillFullRecordMenuItem.Text = "整列填充";
            fillFullRecordMenuItem.BeginGroup = true;
            fillFullRecordMenuItem.Tag = TBillPopupItem.bppFillFullRecord;
            fillFullRecordMenuItem.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(fillFullRecordMenuItem);

            MenuItem fillEmptyRecordMenuItem = new MenuItem();
            fillEmptyRecordMenuItem.Text = "空白填充";
            fillEmptyRecordMenuItem.Tag = TBillPopupItem.bppFillEmptyRecord;
            fillEmptyRecordMenuItem.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(fillEmptyRecordMenuItem);

            MenuItem fillClearRecordMenuItem = new MenuItem();
            fillClearRecordMenuItem.Text = "整列清空";
            fillClearRecordMenuItem.Tag = TBillPopupItem.bppClearAllRecord;
            fillClearRecordMenuItem.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(fillClearRecordMenuItem);
        }

        //右键菜单展开以后
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // Runs after the base has adjusted the menu, so the settings below win for the tagged
            // items handled here.
            base.DoMainGridPopopMenuLoaded(sender, e);

            foreach (MenuItem itm in e.PopupMenu.Items)
            {
                // Untagged items and the add, append and copy tags are left as the base set them.
                if (itm.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)itm.Tag)
                    {
                        case TBillPopupItem.bppAddRecord:
                            break;
                        case TBillPopupItem.bppAppendRecord:
                            break;
                        case TBillPopupItem.bppCopyDownRecord:
                            break;
                        case TBillPopupItem.bppCopyUpRecord:
                            break;
                        case TBillPopupItem.bppDeleteoneRecord:
                        case TBillPopupItem.bppInsertRecord:
                        case TBillPopupItem.bppInsertTail:
                            // Row insert and delete are allowed in any edit state except browse.
                            itm.IsEnabled = BillModifyState != TBillModifyState.bmsBrowse;
                            break;
                        case TBillPopupItem.bppFillEmptyRecord:
                        case TBillPopupItem.bppFillFullRecord:
                        case TBillPopupItem.bppClearAllRecord:
                            itm.IsVisible = true;
                            itm.IsEnabled = true;
                            // Fill and clear are hidden as well as disabled when the focused
                            // column is read-only, is a basic column or is excluded from filling,
                            // and in browse mode. The cast assumes a focused column exists.
                            if ((((DataGrid)Form.MainGrid).FocusedColumn.IsReadOnly) || BillModifyState == TBillModifyState.bmsBrowse || ((DataGrid)Form.MainGrid).FocusedColumn.IsBasicColumn() || ((DataGrid)Form.MainGrid).FocusedColumn.AllHideFillColumn())
                            {
                                itm.IsVisible = false;
                                itm.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }

        //加载单据DataGrid右键菜单
        protected override void DoOtherGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            //删除一行菜单
            MenuItem delMenuItem = new MenuItem();
            // The other grid's rows come from loaded source records, so its menu offers only
            // delete and the three fill actions, with no insert items.
            delMenuItem.Text = "删除一行";
            delMenuItem.Tag = TBillPopupItem.bppDeleteoneRecord;
            delMenuItem.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(delMenuItem);

            MenuItem fillFullRecordMenuItem = new MenuItem();
            fillFullRecordMenuItem.Text = "整列填充";
            fillFullRecordMenuItem.BeginGroup = true;
            fillFullRecordMenuItem.Tag = TBillPopupItem.bppFillFullRecord;
            fillFullRecordMenuItem.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(fillFullRecordMenuItem);

            MenuItem fillEmptyRecordMenuItem = new MenuItem();
            fillEmptyRecordMenuItem.Text = "空白填充";
            fillEmptyRecordMenuItem.Tag = TBillPopupItem.bppFillEmptyRecord;
            fillEmptyRecordMenuItem.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(fillEmptyRecordMenuItem);

            MenuItem fillClearRecordMenuItem = new MenuItem();
            fillClearRecordMenuItem.Text = "整列清空";
            fillClearRecordMenuItem.Tag = TBillPopupItem.bppClearAllRecord;
            fillClearRecordMenuItem.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(fillClearRecordMenuItem);
        }

        //右键菜单展开以后
        protected override void DoOtherGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // Same rules as the main grid menu, but the fill checks look at the other grid's
            // focused column. `bppInsertRecord1` is also handled so any such base item follows the
            // browse rule.
            base.DoMainGridPopopMenuLoaded(sender, e);

            foreach (MenuItem itm in e.PopupMenu.Items)
            {
                if (itm.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)itm.Tag)
                    {
                        case TBillPopupItem.bppAddRecord:
                            break;
                        case TBillPopupItem.bppAppendRecord:
                            break;
                        case TBillPopupItem.bppCopyDownRecord:
                            break;
                        case TBillPopupItem.bppCopyUpRecord:
                            break;
                        case TBillPopupItem.bppDeleteoneRecord:
                        case TBillPopupItem.bppInsertRecord:
                        case TBillPopupItem.bppInsertTail:
                        case TBillPopupItem.bppInsertRecord1:
                            itm.IsEnabled = BillModifyState != TBillModifyState.bmsBrowse;
                            break;
                        case TBillPopupItem.bppFillEmptyRecord:
                        case TBillPopupItem.bppFillFullRecord:
                        case TBillPopupItem.bppClearAllRecord:
                            itm.IsVisible = true;
                            itm.IsEnabled = true;
                            if ((((DataGrid)Form.OtherGrid).FocusedColumn.IsReadOnly) || BillModifyState == TBillModifyState.bmsBrowse || ((DataGrid)Form.OtherGrid).FocusedColumn.IsBasicColumn() || ((DataGrid)Form.OtherGrid).FocusedColumn.AllHideFillColumn())
                            {
                                itm.IsVisible = false;
                                itm.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }

        #endregion

        #region 按钮处理事件...

        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            // After the base formatting, the bill state and the concurrency timestamp are placed
            // on the XML formatter before the full XML is built.
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            // A saved state sends timestamp 0. Other states send the timestamp remembered when the
            // bill was loaded, e.g. a loaded draft with timestamp 57 sends 57.
            if (BillState != TBillState.bsSave) FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp; else FBillXml.TimeStamp = 0;

            // Serial information is loaded from the same bill data and passed in with it.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);

            // The header is the first element of the `ndxData` list; an empty list would fail
            // here.
            var billHead = (HashObject)billData.GetValue<System.Collections.IList>("ndxData")[0];

            Form.edtBillDate.Text = billHead.GetValue<string>("date");
            Form.edtBillNumber.Text = billHead.GetValue<string>("number");
            // The department id is taken from `projectid` only when a department name is present.
            // A blank name clears the id so the value and text stay consistent. The employee
            // editor follows the same rule with `etypeid`.
            Form.edtDType.Value = String.IsNullOrEmpty(billHead.GetValue<string>("dfullname")) ? "" : billHead.GetValue<string>("projectid");
            Form.edtDType.Text = billHead.GetValue<string>("dfullname");
            Form.edtEType.Value = String.IsNullOrEmpty(billHead.GetValue<string>("efullname")) ? "" : billHead.GetValue<string>("etypeid");
            Form.edtEType.Text = billHead.GetValue<string>("efullname");
            Form.edtSummary.Text = billHead.GetValue<string>("summary");

            LoadUserDefineData(billHead);

            FBills.inputno = billHead.GetValue<string>("inputno");

            // Date, number, input name and timestamp of the loaded bill are kept; `FormatBillXml`
            // later sends the timestamp back.
            BillOldBillInfo.obDate = billHead.GetValue<string>("date");
            BillOldBillInfo.obNumber = billHead.GetValue<string>("number");
            BillOldBillInfo.obInputName = billHead.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = billHead.GetValue<int>("timestamp");

            AuditLeveal = billHead.GetValue<int>("auditleveal");

            // The bill state is set from the draft flag before the grids are refreshed.
            // `AfterLoadBill` receives the same flag only after both grids hold their detail
            // lists.
            ReSetBillState(billHead.GetValue<int>("draft"));
            Form.MainGrid.Refresh(billData.GetValue<System.Collections.IList>("details"));

            Form.OtherGrid.Refresh(billData.GetValue<System.Collections.IList>("details2"));

            AfterLoadBill(billHead.GetValue<int>("draft"));
        }

        protected override BillData DisposeBillData(BillData billData)
        {
            var nBilldata = base.DisposeBillData(billData);
            // The accounting period is the month number of the bill date, 1 to 12.
            nBilldata.period = nBilldata.billdate.Month;

            // New, unsaved or saved-state bills keep the input number produced by the base. Other
            // states reuse the number loaded with the bill.
            if (BillState != TBillState.bsNew && BillState != TBillState.bsNone && BillState != TBillState.bsSave) nBilldata.inputno = FBills.inputno;
            nBilldata.attach = 1;//证明是单据
            // The header's `projectid` carries the department id chosen in `edtDType`; each
            // allocation detail below gets the same id in `dtypeid`.
            nBilldata.projectid = Form.edtDType.Value.ToString();//记录生产部门


            // Walks backwards so that removing a row does not shift the rows still to be visited
            // if the removal shortens the list being walked.
            for (int i = billData.Details.Count - 1; i >= 0; i--)
            {
                BillDetail bd = billData.Details[i];
                // `usedtype` 1 rows are the fee rows and are kept with their total rounded.
                // `usedtype` 2 rows are allocation rows; they are dropped here because the loop
                // below rebuilds them from the other grid.
                if (bd.usedtype == 1)
                {
                    bd.total = bd.total.ToTotal();
                }
                else if (bd.usedtype == 2)
                {
                    nBilldata.Details.Remove(bd);
                }
                bd.groupId = 0;//将分组ID统一改为0
            }
            // The bill total is the sum of the rounded fee-row totals only, e.g. fee rows of 100
            // and 50.25 give 150.25 whatever has been allotted. The bill total copies it.
            nBilldata.total = billData.Details.Where(s => s.usedtype == 1).Sum(s => s.total.ToTotal()).ToTotal();
            nBilldata.billtotal = nBilldata.total;

            // Each eligible stock row becomes up to four details, one per nonzero fee column. For
            // example, a row with direct labour 10, manufacturing overhead 5 and the others 0
            // yields two details, with fee type ids "00001" and "00003".
            for (int i = 0; i < Form.OtherGrid.RecordCount; i++)  //将分摊费用拆分成一行一行
            {
                IHashObject otherDetai = Form.OtherGrid.GetRowData(i);
                if (otherDetai == null) continue;
                // Rows without a positive value in the first-in-first-out number field carry no
                // stock record and are skipped, as in `Allot`.
                if (otherDetai.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.bn48先进先出号].szDataBaseName, 0) <= 0)
                {
                    continue;
                }
                foreach (TFeeProperty fp in feePropertyList)
                {
                    double total = otherDetai.GetValue<double>(fp.fpCOLDBName).ToTotal();
                    // Amounts whose absolute value is below 1e-7 count as zero, so no detail is
                    // written for an empty fee column.
                    if (Math.Abs(total) >= 0.0000001)  //排除为0的情况
                    {
                        BillDetail nBillDetail = new BillDetail();
                        // `rowNo` is the 1-based grid position, so skipped rows leave gaps in the
                        // numbering.
                        nBillDetail.rowNo = i + 1;
                        nBillDetail.svchcode = otherDetai.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.bn48先进先出号].szDataBaseName, 0);
                        nBillDetail.svchtype = otherDetai.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.bn47库存交易类型].szDataBaseName, 0);
                        nBillDetail.jvchcode = 0;                              //记录本单存货的记录操作编码
                        nBillDetail.dtypeid = Form.edtDType.Value.ToString();  //记录生产部门
                        nBillDetail.number = otherDetai.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.bn空].szDataBaseName, "");
                        nBillDetail.total = total;
                        nBillDetail.gatheringtype = 0;
                        // A modified bill writes its allocation details with draft 1 and leaves
                        // `jsdetail` unset; any other state writes draft 0 and `jsdetail` 1.
                        if (BillState == TBillState.bsModifyed) nBillDetail.draft = 1; else nBillDetail.draft = 0;
                        nBillDetail.feetypeid = fp.fpTypeID;//费用类型的编码
                        nBillDetail.usedtype = 2;           //分摊费用 2
                        if (BillState != TBillState.bsModifyed) nBillDetail.jsdetail = 1;
                        nBillDetail.projectid = fp.fpTypeID;
                        // The source code repeats the first-in-first-out number. The source type
                        // comes from the `bnfisstock` field, and the source order repeats the
                        // stock trade type.
                        nBillDetail.sourcevchcode = nBillDetail.svchcode;
                        nBillDetail.sourcevchtype = otherDetai.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.bnfisstock].szDataBaseName, 0);
                        nBillDetail.sourcedlyorder = nBillDetail.svchtype;
                        nBilldata.Details.Add(nBillDetail);
                    }
                }
            }
            return nBilldata;
        }

        //按生产数量（按重）分摊按照时间段分摊
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            TBasicParams basicParams = new TBasicParams();

            // The current `edtMType` value is passed to the query conditions as the type filter,
            // or an empty string when blank.
            basicParams.MTypeId = String.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
            ReportQueryCondition condition = new ReportQueryCondition(basicParams);
            BaseQueryFormAction queryform = new BaseQueryFormAction(condition.CondBillBuildSplit());
            queryform.Form.ShowModal();
            // The handlers are chained: after the query dialog's Ok, a selector for bills of type
            // 16 opens with this bill's type as the source type and the department as a filter.
            // After a selection, the chosen records are loaded into the other grid.
            queryform.Form.Ok += (sen, ee) =>
            {
                queryform.Form.PageParams["vchtype"] = 16;
                queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;
                queryform.Form.PageParams["IsCostViewRight"] = Service.GetDetailLimit(GlobalStaticParams.GetBillFunctionNo(16), 62);
                ExpAllotGetBuildSplitAction selector = new ExpAllotGetBuildSplitAction();
                selector.PageParams = queryform.Form.PageParams;
                selector.PageParams["DTypeId"] = Form.edtDType.Value.ToString();
                selector.Form.ShowModal();
                selector.OnSelected += result =>
                {
                    string VchCodeList = result.GetValue<string>("VchCodeList"); string OrderList = result.GetValue<string>("OrderList");
                    // Nothing is loaded when the selection returned an empty bill-code list.
                    if (VchCodeList.Trim().Equals(string.Empty)) return;

                    Service.LoadProduceCheckAcceptVchType(VchCodeList, OrderList, (loadresult) =>
                    {
                        // The service callback replaces the whole other grid and marks the bill as
                        // newly added, so earlier allocations in that grid are discarded.
                        Form.OtherGrid.Refresh(loadresult);
                        ResetBillFreedomField();
                        BillModifyState = TBillModifyState.bmsAddNew;
                    });
                };
            };
        }

        #endregion 按钮处理事件...

        #region 分摊功能处理..

        //单元网格编辑项开始编辑,判断是否能进行编辑.
        internal void DoMainGridCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Only the fee-name column may be edited on a row without a fee type id. Every other
            // column stays locked until a fee row has been chosen, and a null row also blocks
            // them.
            base.DoCellBeginEdit(sender, e);

            XWGrid grid = (XWGrid)sender;
            string columnField = e.Column.DataField;
            IHashObject rowData = (IHashObject)e.RowData;
            if (columnField != "ofullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("feetypeid")))
                    e.Cancel = true;
            }
        }

        //单元网格编辑项开始编辑,判断是否能进行编辑.
        internal void DoOtherGridCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // A stock row can only be edited when it has a positive stock trade type. `pusercode`
            // and `pfullname` are never editable, which matches `ColumnCanModify`.
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            string columnField = e.Column.DataField;
            IHashObject rowData = (IHashObject)e.RowData;
            if (rowData == null || rowData.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.bn47库存交易类型].szDataBaseName, 0) <= 0)
                e.Cancel = true;
            if (columnField == "pusercode" || columnField == "pfullname")
                e.Cancel = true;
        }

        //选择器列初始化
        public override void DoMainGridSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // Delegates to the grid selector built for this bill, which sets up the fee-name
            // selector column of the owning grid.
            BillSplitExpenseAllotGridSelector selector = new BillSplitExpenseAllotGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills);
            selector.DoOtypeColumnSelected(sender);
        }

        //列变化开始选择默认进销类型选择器值
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);

            // `isSelector` skips exactly one change event and is cleared, so a value just set by
            // the selector is not treated as a manual edit.
            if (isSelector)
            {
                isSelector = false;
                return;
            }

            SelectorColumn cmSelector = sender as SelectorColumn;
            XWGrid grid = ((Column)sender).OwningGrid as XWGrid;
            string field = ((Column)cmSelector).DataField;

            switch (field)
            {
                case "ofullname":
                    {
                        // If the fee name is emptied on a row that already has an `orec` value,
                        // the selected row data is modified with null.
                        if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("orec")))
                        {
                            if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(((Column)cmSelector).DataField)))
                                grid.ModifySelectedRowData(null);
                        }

                        break;
                    }
            }
        }

        //列单击,打开相应的进销类型选择页..
        public override void DoMainGridColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;
            // The fee selector opens with multi-select and unfiltered data, using the fixed
            // selector bill type 175 rather than this bill's type. It is filtered by bill date and
            // department, and it receives the typed text only when the user changed it.
            column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.bsoMultiSelect, BaseSelectOption.bsoNone, BaseSelectOption.bsoNoUseFilterData };
            column.SelectorPageParams["vchtype"] = 175;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            column.SelectorPageParams["dtypeid"] = Form.edtDType.Value;
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
        }

        //列单击,打开相应的进销类型选择页..
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // When the column already has a parameter object, that same object is changed and
            // returned, so these settings persist on the column.
            IHashObject p = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                // For the product code and name columns, a row without a product id gets group,
                // multi-select and stick options; a row with one gets multi-select only. Both then
                // add root selection and the option for selecting the item itself. Other columns
                // get multi-select only.
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) p["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.bsoAllowGroup, BaseSelectOption.bsoMultiSelect, BaseSelectOption.bsoStick };
                else p["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.bsoMultiSelect };
                ((List<BaseSelectOption>)p["SelectOption"]).Add(BaseSelectOption.bsoRootSelected);
                ((List<BaseSelectOption>)p["SelectOption"]).Add(BaseSelectOption.bsoNoneRedStrokenEnable); //加上可以选择本身这个选项 
            }
            else p["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.bsoMultiSelect };
            p["vchtype"] = FBills.vchtype;
            p["dtypeid"] = Form.edtDType.Value;
            p["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return p;
        }


        //重算，清空已分摊的费用
        internal void DobtnReJieClick(object sender, EventArgs e)
        {
            // Clears the four fee columns and the fee total on every row of the other grid, but
            // not the base columns used for allotting.
            for (int i = 0; i < Form.OtherGrid.RecordCount; i++)
            {
                IHashObject rowData = Form.OtherGrid.GetRowData(i);
                if (rowData == null) continue;
                rowData[FBills.BillOtherFields[TBillColumnNumField.bn40直接人工].szDataBaseName] = 0;
                rowData[FBills.BillOtherFields[TBillColumnNumField.bn41辅助生产].szDataBaseName] = 0;
                rowData[FBills.BillOtherFields[TBillColumnNumField.bn42制造费用].szDataBaseName] = 0;
                rowData[FBills.BillOtherFields[TBillColumnNumField.bn43其他直接].szDataBaseName] = 0;
                rowData[FBills.BillOtherFields[TBillColumnNumField.bn24费用合计].szDataBaseName] = 0;
                Form.OtherGrid.ModifyRowData(i, rowData, true);
            }
            // Setting the flag and disabling the menu directly means the reset stays unavailable
            // even before `SetButtonEnable` runs again.
            reSettled = true;
            Form.meReJie.IsEnabled = false;
            return;
        }

        //按指定字段分摊的实现
        private void Allot(string dbName)                  //AllotValue，被分配的字段
        {
            // Nothing happens for an empty column name or a read-only grid.
            if (dbName.Equals(string.Empty)) return;
            if (Form.OtherGrid.IsReadOnly) return;
            // Fee totals are recomputed from the main grid first, because the scales below depend
            // on them.
            GetFeeTotal();
            Column colAllot = null;
            colAllot = Form.OtherGrid.FindColumn(dbName);
            double summaryValue = 0;
            // The base total is the column's summary value, rounded as a quantity for the quantity
            // column and as an amount otherwise. A missing column counts as 0.
            if (dbName.Equals(FBills.BillOtherFields[TBillColumnNumField.bn22数量].szDataBaseName))
                summaryValue = colAllot == null ? 0 : colAllot.SummaryValue.ToQty();
            else summaryValue = colAllot == null ? 0 : colAllot.SummaryValue.ToTotal();

            // A zero base total ends the run, leaving existing allocations unchanged and avoiding
            // division by zero.
            if (Math.Abs(summaryValue) < 0.0000001) return;
            // Each fee type's scale is its total divided by the base total, e.g. 100 spread over a
            // base of 3 gives 33.333…; a zero fee keeps scale 0.
            foreach (TFeeProperty fp in feePropertyList)  //求出每个费用类型的系数
            {
                fp.fpScale = 0;
                fp.fpAllotTotal = 0;
                if (Math.Abs(fp.fpTotal) > 0.0000001) fp.fpScale = fp.fpTotal / summaryValue;
            }
            // `recordIndex` trails one eligible row behind the loop. Before a row is overwritten,
            // the previously processed row's rounded amounts are added to `fpAllotTotal`, so after
            // the loop it holds every eligible row except the last.
            int recordIndex = -1;
            double ftotal = 0;
            for (int i = 0; i < Form.OtherGrid.RecordCount; i++)
            {
                IHashObject otherDetail = Form.OtherGrid.GetRowData(i);
                if (otherDetail == null) continue;
                if (otherDetail.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.bn48先进先出号].szDataBaseName, 0) <= 0)
                {
                    continue;
                }
                foreach (TFeeProperty fp in feePropertyList)
                {
                    // Skipped for the first eligible row, when nothing has been processed yet.
                    if (recordIndex < 0) continue;
                    ftotal = Form.OtherGrid.GetRowData(recordIndex).GetValue<double>(fp.fpCOLDBName).ToTotal();
                    fp.fpAllotTotal = fp.fpAllotTotal + ftotal;
                }

                recordIndex = i;
                foreach (TFeeProperty fp in feePropertyList)
                {
                    // Each fee amount is scale × the row's base value, rounded. With a scale of
                    // 33.333… and base values 1, 1, 1, every row first gets 33.33.
                    otherDetail[fp.fpCOLDBName] = (fp.fpScale * otherDetail.GetValue<double>(dbName)).ToTotal();
                }
                // The fee total is recomputed as the sum of the four rounded fee columns.
                otherDetail[FBills.BillOtherFields[TBillColumnNumField.bn24费用合计].szDataBaseName] = otherDetail.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bn40直接人工].szDataBaseName, 0).ToTotal() +
                    otherDetail.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bn41辅助生产].szDataBaseName, 0).ToTotal() +
                    otherDetail.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bn42制造费用].szDataBaseName, 0).ToTotal() +
                    otherDetail.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bn43其他直接].szDataBaseName, 0).ToTotal();
                Form.OtherGrid.ModifyRowData(i, otherDetail, true);
            }
            // The last eligible row is overwritten with the remainder, so rounding differences
            // land there and each fee type adds up to its total. In the example, 100 − 66.66 gives
            // 33.34.
            if (recordIndex >= 0)  //最后一行计算（最后一行，不算是分摊）
            {
                IHashObject rowData = Form.OtherGrid.GetRowData(recordIndex);
                foreach (TFeeProperty fp in feePropertyList)
                {
                    rowData[fp.fpCOLDBName] = fp.fpTotal - fp.fpAllotTotal;
                }
                rowData[FBills.BillOtherFields[TBillColumnNumField.bn24费用合计].szDataBaseName] = rowData.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bn40直接人工].szDataBaseName, 0).ToTotal() +
                    rowData.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bn41辅助生产].szDataBaseName, 0).ToTotal() +
                    rowData.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bn42制造费用].szDataBaseName, 0).ToTotal() +
                    rowData.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.bn43其他直接].szDataBaseName, 0).ToTotal();
                Form.OtherGrid.ModifyRowData(recordIndex, rowData, true);
            }

            // Marking the bill as newly added makes the save path treat the allocation result as
            // changed data.
            BillModifyState = TBillModifyState.bmsAddNew;
        }

        //获取各费用的总额
        private void GetFeeTotal()
        {
            // Totals are reset first, so every call starts from zero.
            foreach (TFeeProperty fp in feePropertyList)
            {
                fp.fpTotal = 0;
            }


            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject mainDetail = Form.MainGrid.GetRowData(i);
                // Rows with no or non-positive first-in-first-out numbers are skipped.
                if (mainDetail == null || string.IsNullOrEmpty(mainDetail.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bn先进先出号].szDataBaseName)))
                {
                    continue;
                }
                if (mainDetail.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.bn先进先出号].szDataBaseName) > 0)
                {
                    // The row's fee-type value is compared with each fee type id, and the rounded
                    // fee total is added to the matching entry. Rows whose value matches none of
                    // the four ids add nothing.
                    string feeTypeId = mainDetail.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bn空].szDataBaseName);
                    foreach (TFeeProperty fp in feePropertyList)    //按费用类型汇总
                    {
                        if (fp.fpTypeID.Equals(feeTypeId))
                            fp.fpTotal = fp.fpTotal + mainDetail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.bn24费用合计].szDataBaseName).ToTotal();
                    }
                }
            }
        }


        internal void DoDtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // Remembers the department id in force when the selector opens, or an empty string
            // when none is set.
            oldDtypeId = "";
            string curDtypeId = Form.edtDType.Value.ToString().Trim();
            if (!curDtypeId.Equals(string.Empty)) oldDtypeId = curDtypeId;
        }

        //打印时将明细行展开为表头字段
        protected override void InitPrintMasterData(MasterFieldDataCollection masterFields, IHashObject masterData, Galbenia.Windows.Controls.Form form, bool isUsingCarpaReport)
        {
            base.InitPrintMasterData(masterFields, masterData, form, isUsingCarpaReport);
            // The Carpa report path keeps the base master data unchanged.
            if (isUsingCarpaReport) return;

            // For the other print path, each fee row's report-visible columns are flattened into
            // numbered master fields. For example, the caption "Total" on grid row index 2 becomes
            // field "Total3".
            PrintGridMode = 2;
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject rowData = Form.MainGrid.GetRowData(i);
                // Rows without a fee type are skipped but still use up their number, so gaps can
                // appear in the field suffixes.
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bn62费用类型].szDataBaseName)))
                    continue;
                foreach (Column column in Form.MainGrid.Columns)
                {
                    if (!column.ReportVisible) continue;
                    MasterFieldData fieldData = new MasterFieldData();
                    fieldData.name = column.ReportCaption + (i + 1).ToString();
                    fieldData.value = rowData.GetValue<string>(column.DataField);
                    fieldData.dataField = fieldData.name;
                    masterFields.Add(fieldData);
                    masterData.Add(fieldData.name, fieldData.value);
                }
            }
        }

        //判断是否空行
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            // A row counts as empty when it is null or its first-in-first-out number is not
            // positive. The field is taken from the main or other definitions depending on which
            // grid's name matches.
            IHashObject rowData = grid.GetRowData(nRow);
            if (rowData == null) return true;
            if (grid.Name == Form.MainGrid.Name)
                return AppUtils.ToInt32(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.bn先进先出号].szDataBaseName)) <= 0;
            return AppUtils.ToInt32(rowData.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.bn48先进先出号].szDataBaseName)) <= 0;
        }

        //计算一行
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // The row calculation is delegated wholly to the static allocation calc class.
            BillSplitExpenseAllotCalc.CalcBillRow(nRow, column, e, oldData);
        }

        //按人工分摊
        internal void DoWorkAllot(object sender, EventArgs e)
        {
            // Allots the fees by the labour-allocation column.
            Allot(FBills.BillOtherFields[TBillColumnNumField.bn58分配人工].szDataBaseName);
        }

        //按料(烧煤)分摊
        internal void DoRationAllot(object sender, EventArgs e)
        {
            // Allots the fees by the ration-allocation column.
            Allot(FBills.BillOtherFields[TBillColumnNumField.bn59分配配额].szDataBaseName);
        }

        //按数量分摊
        internal void DoQtyAllot(object sender, EventArgs e)
        {
            // Allots the fees by quantity. `Allot` rounds this base as a quantity instead of an
            // amount.
            Allot(FBills.BillOtherFields[TBillColumnNumField.bn22数量].szDataBaseName);
        }

        //按材料(碱)分摊
        internal void DoStuffAllot(object sender, EventArgs e)
        {
            // Allots the fees by the material-allocation column.
            Allot(FBills.BillOtherFields[TBillColumnNumField.bn57分配材料].szDataBaseName);
        }

        protected override void SetGridBillNumberColumnTextAndCursor()
        {
            base.SetGridBillNumberColumnTextAndCursor();
            // The other grid's `number` column is shown in blue with a hand cursor, to mark it as
            // clickable.
            if (billOtherGrid != null)
            {
                Column col = billOtherGrid.FindColumn("number", false);
                if (col != null) billOtherGrid.SetColumnTextColorAndCursor(col, "Blue", System.Windows.Input.Cursors.Hand);
            }
        }

        protected override void billOtherGrid_CellClick(object sender, DataGridCellClickEventArgs e)
        {
            // Clicking a non-empty `number` cell opens the source bill whose type and code are
            // stored on the row.
            base.billMainGrid_CellClick(sender, e);
            HashObject rowData = e.RowData as HashObject;
            if (rowData == null) return;
            if (String.Equals(e.Column.DataField, "number", StringComparison.CurrentCultureIgnoreCase))
            {
                if (String.IsNullOrEmpty(rowData.GetValue<string>("number"))) return;
                FunParams bfparams = new FunParams();
                bfparams.vchtype = rowData.GetValue<int>("sourcevchtype");
                bfparams.vchcode = rowData.GetValue<int>("sourcevchcode");
                BillInterFace openbill = new BillInterFace();
                openbill.AllLoadBill(bfparams);
            }
        }
        #endregion 分摊功能处理...

        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // Base restrictions apply first; the other grid then also locks its product code and
            // name columns.
            if (!base.ColumnCanModify(column, rowIndex, data)) return false;
            //辅助生产关键项设计为只读
            if (column.OwningGrid == Form.OtherGrid)
            {
                string dbname = column.DataField;
                if (dbname == "pusercode" || dbname == "pfullname")
                    return false;
            }
            return true;
        }

        #endregion
        #region 网格计算公式..

        protected override void SetGridCalcGroup(CMXWGrid grid)
        {
            // The group list is cleared before rebuilding so that repeated calls do not add
            // duplicate groups.
            grid.GridSelfCalcColumnGroup.Clear();
            List<string> groupField = new List<string>();
            // Each of the four fee columns is grouped with the fee-total column, giving four
            // two-column groups for the grid's own calculation.
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bn40直接人工].szDataBaseName, ref groupField);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bn24费用合计].szDataBaseName, ref groupField);
            grid.GridSelfCalcColumnGroup.Add(groupField);

            groupField = new List<string>();
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bn41辅助生产].szDataBaseName, ref groupField);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bn24费用合计].szDataBaseName, ref groupField);
            grid.GridSelfCalcColumnGroup.Add(groupField);

            groupField = new List<string>();
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bn42制造费用].szDataBaseName, ref groupField);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bn24费用合计].szDataBaseName, ref groupField);
            grid.GridSelfCalcColumnGroup.Add(groupField);

            groupField = new List<string>();
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bn43其他直接].szDataBaseName, ref groupField);
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.bn24费用合计].szDataBaseName, ref groupField);
            grid.GridSelfCalcColumnGroup.Add(groupField);
        }

        #endregion 网格计算公式..
    }
}
