/*
 * Drives a two-sided write-off bill: the user picks one or two business units, loads their open
 * source bills into grids, sets per-row deduct amounts by hand or through automatic matching, and
 * the rows are then packed into BillData for saving. The detail-type combobox chooses the mode.
 * "00001" and "00002" use only MainGrid, while "00003" also shows OtherGrid, one grid per side.
 * The base BillParentAction lifecycle calls the overrides here, and they share Form, FBills,
 * BillState, BillModifyState and a few private fields (grid height, last applied detail type,
 * picker snapshots). Bill type 83 is set before base.Initialize and base.DoFormLoading so the base
 * logic runs with it already in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using CommonClient.Bills;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.CAManage;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.CAManage.Bills.BillCheck;
using IndustryTradeServer.CAManage.Bills.Proxy;
using CommonClient.Common;
using CommonClient.CommonBox;

namespace IndustryTradeClient.CAManage.Bills
{
    /// <summary>
    /// Specialises BillParentAction for this form and service proxy. BillFillFuncs supplies the
    /// row-emptiness and per-row calculation hooks (IsRowEmpty, CalcOneRow). The two print
    /// interfaces let the action pick the report name and the grids to print.
    /// </summary>
    public class BillWlhxAction : BillParentAction<BillWlhxForm, BillWlhxServiceProxy>, BillFillFuncs, IPrintBeforeExecuteInterceptor, IPrintSetReportName
    {
        /// <summary>
        /// Wraps an already created form, which is handed straight to the base action.
        /// </summary>
        public BillWlhxAction(BillWlhxForm form)
            : base(form)
        {
        }

        public BillWlhxAction()
        {
        }

        protected override BillWlhxForm CreateForm()
        {
            // Builds the form from its layout resource under CAManage/Bills.
            return GamlReader.LoadForm<BillWlhxForm>("CAManage/Bills/BillWlhx.gaml");
        }

        /// <summary>
        /// vchtype is assigned before base.Initialize so that base setup, and the title lookup
        /// after it, work with this bill type.
        /// </summary>
        public override void Initialize()
        {
            //public该行不能删除

            FBills.vchtype = 83;
            base.Initialize();

            // The window title comes from the configured name for vchtype 83, and the header label
            // copies it.
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.Color_Orange;

            // The bill starts in the created modify state before any handlers are wired.
            BillModifyState = TBillModifyState.msCreated;

            // Finds the deduct-total column by its database name and hooks the write-off total
            // handler to it. The column must exist and be an XWNumberColumn, otherwise the cast
            // yields null and the subscription throws.
            var columnPositions = (Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.deductTotal].szDataBaseName)) as XWNumberColumn;
            columnPositions.Change += BillWlhxCalc.GridTotalColumnChange;

            columnPositions = new XWNumberColumn();
            // Same hook for the deduct-total column of the second grid, whose name comes from
            // BillOtherFields.
            columnPositions = (Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.deductTotal].szDataBaseName)) as XWNumberColumn;
            columnPositions.Change += BillWlhxCalc.GridTotalColumnChange;

            // Selecting the first detail type and converting at once puts labels, selector types
            // and grid layout in step with the combobox before any bill is opened.
            Form.cbxDetailType.SelectedIndex = 0;
            DetailTypeConversion();
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);

            // Opening an existing bill (show, modify or view) goes through ProcessBillOpenType,
            // which loads data. Every other open type just re-applies the detail-type layout.
            if (FBills.openType == TBillOpenType.ctShowForm || FBills.openType == TBillOpenType.ctModify || FBills.openType == TBillOpenType.ctView)
                ProcessBillOpenType();
            else
                DetailTypeConversion();
            //public
        }

        /// <summary>
        /// Resets the bill and blanks both balance labels. The combobox is forced back to its first
        /// item only when reSetDropList is true.
        /// </summary>
        protected override void ClearBillData()
        {
            base.ClearBillData();

            Form.lbOutBtypeTotal.Text = "";
            Form.lbInBtypeTotal.Text = "";
            if (reSetDropList)
            {
                // In "00003" mode both grids are laid out, so the layout is re-applied only when
                // both are initialized. Other modes need only MainGrid.
                if (Form.cbxDetailType.Value.Equals("00003"))
                {
                    Form.cbxDetailType.SelectedIndex = 0;
                    if (Form.OtherGrid.IsInitialized && Form.MainGrid.IsInitialized)
                        DetailTypeConversion();
                }
                else
                {
                    Form.cbxDetailType.SelectedIndex = 0;
                    if (Form.MainGrid.IsInitialized)
                        DetailTypeConversion();
                }
            }
            // DoDetailTypeDataChange clears this flag just before calling here so the user's new
            // choice is kept. Setting it back here makes the next ordinary clear reset the
            // combobox again.
            reSetDropList = true;
        }

        /// <summary>
        /// Puts the write-off XML builder and checker in place of the base ones. The product
        /// columns of MainGrid are then shown only when apSettleType is 1.
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            FBillXml = new BillWlhxXml(FBills.vchtype);
            FBillChecker = new BillWlhxChecker(FBills, Form);
            SetMainPtypeColumnVisible(FBills.apSettleType == 1);
        }

        /// <summary>
        /// Hands the form's number, date, audit image, mark image, auditor, print-count and pop-tip
        /// controls to the base fields that the shared bill logic reads and updates.
        /// </summary>
        protected override void SetControlRelation()
        {
            //public 该行不能删除

            base.SetControlRelation();

            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;

            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;

            ckShowPopTip = Form.ckbShowPopTip;

            //public
        }

        /// <summary>
        /// Recomputes every button and menu state from the power set, BillState and
        /// BillModifyState. The base runs first and the checks here override its values.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();

            //public 该行不能删除

            Form.btnSave.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdSave] && (BillModifyState == TBillModifyState.msModify || BillModifyState == TBillModifyState.msNew && (!(BillState != TBillState.bsAlreadyChecked && BillState != TBillState.bsAlreadyAudited) || BillState == TBillState.bsUncheck));
            // The split button's main part follows the button's own enabled state.
            Form.btnSave.MainBtnEnable = Form.btnSave.IsEnabled;
            // Cancel is only meaningful while a new or modified bill is being edited.
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.msNew || BillModifyState == TBillModifyState.msModify;

            //审核功能
            if (BillUseAuditing)
            {
                // With auditing on, Modify first needs the power that matches the state:
                // cancel-audit power for audited bills, modify-checked power for checked bills.
                Form.btnModify.IsEnabled = (BillState == TBillState.bsAlreadyAudited && PowerDetail.Detail[FuncDetailPowers.fdCancelAudited])
                    || (BillState == TBillState.bsAlreadyChecked && PowerDetail.Detail[FuncDetailPowers.fdModifyChecked]);
                // The bill must also not be in edit (Cancel disabled) and not in an end state.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                // The bill must be in browse mode and audited or checked.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsAlreadyAudited || BillState == TBillState.bsAlreadyChecked)
                    && BillModifyState == TBillModifyState.msBrowse;

                // An unchecked bill is blocked from Modify once the period has ended.
                if (BillState == TBillState.bsUncheck)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                // Without auditing, Modify starts from false, and each following && keeps it
                // false.
                Form.btnModify.IsEnabled = false;

                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.fdCancelAudited] || PowerDetail.Detail[FuncDetailPowers.fdModifyChecked]) && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsUncheck || BillState == TBillState.bsAlreadyChecked)
                    && BillModifyState == TBillModifyState.msBrowse;

                if (BillState == TBillState.bsUncheck)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            // Whatever the branch above produced, Modify stays enabled only for an audited bill.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && BillState == TBillState.bsAlreadyAudited;

            // Delete needs delete power, no edit in progress and one of the listed saved states.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled
                && (BillState == TBillState.bsAlreadyAudited || BillState == TBillState.bsAlreadyChecked || BillState == TBillState.bsAlreadyPart || BillState == TBillState.bsUncheck || BillState == TBillState.bsBillInit) && PowerDetail.Detail[FuncDetailPowers.fdDelete];

            // Loading from other bills is allowed outside new/modify editing.
            Form.btnLoadFromOther.IsEnabled = !(BillModifyState == TBillModifyState.msNew || BillModifyState == TBillModifyState.msModify) || BillModifyState == TBillModifyState.msCreated;

            // Printing needs print power and a bill that is past the created or from-init state.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdPrintBill] && BillModifyState != TBillModifyState.msCreated && BillModifyState != TBillModifyState.msFromInit && PowerDetail.Detail[FuncDetailPowers.fdPrintBill];
            // Automatic write-off works only in "00003" mode, where both grids exist, and only on
            // a bill being created or edited. The null check guards Equals before the combobox has
            // a value.
            Form.btnAuto.IsEnabled = (BillState == TBillState.bsCreated || BillState == TBillState.bsNew
                || BillModifyState == TBillModifyState.msNew || BillModifyState == TBillModifyState.msModify) && Form.cbxDetailType.Value != null
                && Form.cbxDetailType.Value.Equals("00003");

            //相关单据
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdReferBill] && BillModifyState == TBillModifyState.msBrowse && (BillState == TBillState.bsUncheck || BillState == TBillState.bsAlreadyFinished || BillState == TBillState.bsAlreadyPosted || BillState == TBillState.bsAlreadyShortPay || BillState == TBillState.bsAlreadyClose);

            // The audit controls are shown only when auditing is on, and hidden otherwise.
            if (BillUseAuditing)
            {
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                // Auditing can be triggered only while browsing an audited or partly audited bill
                // that is not in an end state, and the audit menu item follows the same rule.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.msBrowse && (BillState == TBillState.bsAlreadyAudited || BillState == TBillState.bsAlreadyPart) && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Un-audit is offered for unchecked or partly audited bills in browse mode that
                // are not in an end state.
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.msBrowse && (BillState == TBillState.bsUncheck || BillState == TBillState.bsAlreadyPart) && !FBills.isEndState;
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.msBrowse && (BillState == TBillState.bsAlreadyAudited || BillState == TBillState.bsUncheck || BillState == TBillState.bsAlreadyPart) &&
                                               !FBills.isEndState;
            }
            else
                Form.btnAuditing.IsVisible = false;

            // The two balance labels are display-only.
            Form.lbInBtypeTotal.IsReadOnly = true;
            Form.lbOutBtypeTotal.IsReadOnly = true;

            //是否是上年单据
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            // Bills from the previous year or rejected bills lose the audit, un-audit and re-audit
            // actions, whatever was set above.
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;

            //public
        }

        /// <summary>
        /// Binds each header title property to its editor so the base title, validation and save
        /// code can read and write the header through FBills.BillTitles.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();

            //public 该行不能删除

            userDefinedBlock = Form.blkUserDefined;
            // Fixed header fields come first, then the sixteen user-defined editors in order 01 to
            // 16.
            FBills.BillTitles[TBillTitleProperty.btpDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.btpNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.btpBType].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.btpBType2].Controls = Form.edtBType2;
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
            //public
        }

        /// <summary>
        /// Places the top image-button panel in the user-defined panel when one exists, otherwise
        /// in the form's first image-button bar.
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
        /// After the base sets the standard titles, each of the sixteen user-defined editors takes
        /// its label from the configured display name of the matching title property.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();

            //public 该行不能删除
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

            //public
        }

        /// <summary>
        /// Builds the MainGrid context menu: delete row, fill whole column, fill empty cells, clear
        /// column. Each item is tagged with its TBillPopupItem so that DoMainGridPopopMenuLoaded
        /// can enable or hide it by tag, and one variable is reused for all four items.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(Object sender, XWGridPopopMenuEventArgs e)
        {
            var miDeleteRow = new MenuItem();
            miDeleteRow.Text = "删除一行";
            miDeleteRow.Tag = TBillPopupItem.bpDeleteOneRow;
            miDeleteRow.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(miDeleteRow);

            miDeleteRow = new MenuItem();
            miDeleteRow.Text = "整列填充";
            // BeginGroup separates the three column-fill actions from the row action.
            miDeleteRow.BeginGroup = true;
            miDeleteRow.Tag = TBillPopupItem.bpFillAllRow;
            miDeleteRow.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(miDeleteRow);

            miDeleteRow = new MenuItem();
            miDeleteRow.Text = "空白填充";
            miDeleteRow.Tag = TBillPopupItem.bpFillEmptyRow;
            miDeleteRow.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(miDeleteRow);

            miDeleteRow = new MenuItem();
            miDeleteRow.Text = "整列清空";
            miDeleteRow.Tag = TBillPopupItem.bpClearAllRow;
            miDeleteRow.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(miDeleteRow);
        }

        /// <summary>
        /// Runs after the menu is built and adjusts each tagged item for the current state and
        /// focused column.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(Object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);

            foreach (MenuItem mi in e.PopupMenu.Items)
            {
                // Items without a TBillPopupItem tag are left as they are.
                if(!(mi.Tag is TBillPopupItem))
                    continue;
                switch ((TBillPopupItem)mi.Tag)
                {
                    // The "new" entries fall through to break and keep whatever state the base
                    // gave them.
                    case TBillPopupItem.bpNewGoods:
                    case TBillPopupItem.bpNewWarehouse:
                    case TBillPopupItem.bpNewUnit:
                    case TBillPopupItem.bpNewBatchNo:
                        break;
                    case TBillPopupItem.bpDeleteOneRow:
                    case TBillPopupItem.bpDeleteAllRow:
                    case TBillPopupItem.bpInsertOneRow:
                        // Row insertion and deletion are allowed only outside browse mode.
                        mi.IsEnabled = (BillModifyState != TBillModifyState.msBrowse);
                        break;

                    case TBillPopupItem.bpFillAllRow:
                    case TBillPopupItem.bpFillEmptyRow:
                    case TBillPopupItem.bpClearAllRow:
                        mi.IsVisible = true;
                        mi.IsEnabled = true;

                        // The fill and clear actions are hidden and disabled for a read-only
                        // column, in browse mode, for basic columns, or for columns that
                        // BillFunction marks to hide fill. FocusedColumn is dereferenced directly,
                        // so a focused column is assumed.
                        if ((Form.MainGrid.FocusedColumn).IsReadOnly || BillModifyState == TBillModifyState.msBrowse || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn)
                            || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                        {
                            mi.IsVisible = false;
                            mi.IsEnabled = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Same four menu items for OtherGrid, tagged the same way for DoOtherGridPopopMenuLoaded.
        /// </summary>
        protected override void DoOtherGridPopopMenuLoading(Object sender, XWGridPopopMenuEventArgs e)
        {
            var miDeleteRow = new MenuItem();
            miDeleteRow.Text = "删除一行";
            miDeleteRow.Tag = TBillPopupItem.bpDeleteOneRow;
            miDeleteRow.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(miDeleteRow);

            miDeleteRow = new MenuItem();
            miDeleteRow.Text = "整列填充";
            miDeleteRow.BeginGroup = true;
            miDeleteRow.Tag = TBillPopupItem.bpFillAllRow;
            miDeleteRow.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(miDeleteRow);

            miDeleteRow = new MenuItem();
            miDeleteRow.Text = "空白填充";
            miDeleteRow.Tag = TBillPopupItem.bpFillEmptyRow;
            miDeleteRow.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(miDeleteRow);

            miDeleteRow = new MenuItem();
            miDeleteRow.Text = "整列清空";
            miDeleteRow.Tag = TBillPopupItem.bpClearAllRow;
            miDeleteRow.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(miDeleteRow);
        }

        /// <summary>
        /// Mirrors the MainGrid rules, using OtherGrid's focused column.
        /// </summary>
        protected override void DoOtherGridPopopMenuLoaded(Object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoOtherGridPopopMenuLoaded(sender, e);

            foreach (MenuItem mi in e.PopupMenu.Items)
            {
                if (!(mi.Tag is TBillPopupItem))
                    continue;
                switch ((TBillPopupItem)mi.Tag)
                {
                    case TBillPopupItem.bpNewGoods:
                    case TBillPopupItem.bpNewWarehouse:
                    case TBillPopupItem.bpNewUnit:
                    case TBillPopupItem.bpNewBatchNo:
                        break;
                    case TBillPopupItem.bpDeleteOneRow:
                    case TBillPopupItem.bpDeleteAllRow:
                    case TBillPopupItem.bpInsertOneRow:
                        mi.IsEnabled = (BillModifyState != TBillModifyState.msBrowse);
                        break;

                    case TBillPopupItem.bpFillAllRow:
                    case TBillPopupItem.bpFillEmptyRow:
                    case TBillPopupItem.bpClearAllRow:
                        mi.IsVisible = true;
                        mi.IsEnabled = true;

                        if ((Form.OtherGrid.FocusedColumn).IsReadOnly || BillModifyState == TBillModifyState.msBrowse || BillFunction.IsBasicColumn(Form.OtherGrid.FocusedColumn)
                            || BillFunction.AllHideFillColumn(Form.OtherGrid.FocusedColumn))
                        {
                            mi.IsVisible = false;
                            mi.IsEnabled = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Selects the first combobox item whose Value equals itemValue. When no item matches, the
        /// current selection is left unchanged.
        /// </summary>
        private void SetDetailTypeSelect(string itemValue)
        {
            for (var i = 0; i < Form.cbxDetailType.ItemCount; i++)
            {
                if (Form.cbxDetailType.Items[i].Value.Equals(itemValue))
                {
                    Form.cbxDetailType.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Fills the form from a saved bill: header fields from the first entry of "ndxData", the
        /// two detail lists into the two grids, and the balance texts from "retHash".
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);

            // public
            var ndxdata = (HashObject)billData.GetValue<IList>("ndxData")[0];

            // The stored canceltype number becomes the combobox value by prefixing "0000", so 3
            // gives "00003". A two-digit value such as 10 would give "000010", match nothing, and
            // leave the selection as it was.
            var detailtype = "0000" + ndxdata.GetValue<int>("canceltype");
            SetDetailTypeSelect(detailtype);
            // The layout is switched before grids and labels are filled, so "00003" bills have
            // OtherGrid visible when details2 arrives.
            DetailTypeConversion();

            Form.edtBillDate.Text = ndxdata.GetValue<string>("date");
            Form.edtBillNumber.Text = ndxdata.GetValue<string>("number");
            // The id is kept only when the matching full name is non-empty, so an editor never
            // holds an id with no visible name. The same rule applies to BType2, EType and DType.
            Form.edtBType.Value = string.IsNullOrEmpty(ndxdata.GetValue<string>("bfullname")) ? "" : ndxdata.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxdata.GetValue<string>("bfullname");
            Form.edtBType2.Value = string.IsNullOrEmpty(ndxdata.GetValue<string>("bfullname2")) ? "" : ndxdata.GetValue<string>("btypeid2");
            Form.edtBType2.Text = ndxdata.GetValue<string>("bfullname2");
            Form.edtEType.Value = string.IsNullOrEmpty(ndxdata.GetValue<string>("efullname")) ? "" : ndxdata.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxdata.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(ndxdata.GetValue<string>("dfullname")) ? "" : ndxdata.GetValue<string>("projectid");
            Form.edtDType.Text = ndxdata.GetValue<string>("dfullname");
            Form.edtSummary.Text = ndxdata.GetValue<string>("summary");

            LoadUserDefineData(ndxdata);

            FBills.inputno = ndxdata.GetValue<string>("inputno");

            // BillOldBillInfo records the loaded date, number, input name and timestamp.
            // FormatBillXml later sends this timestamp back when saving.
            BillOldBillInfo.obDate = ndxdata.GetValue<string>("date");
            BillOldBillInfo.obNumber = ndxdata.GetValue<string>("number");
            BillOldBillInfo.obInputName = ndxdata.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = ndxdata.GetValue<int>("timestamp");

            // Audit level and bill state come from the header before the grids load, so
            // AfterLoadBill sees the right state.
            AuditLeveal = ndxdata.GetValue<int>("auditleveal");
            ReSetBillState(ndxdata.GetValue<int>("draft"));

            // "details" holds MainGrid rows and "details2" holds OtherGrid rows.
            var dtChild = billData.GetValue<IList>("details");
            var dtChild2 = billData.GetValue<IList>("details2");
            Form.MainGrid.Refresh(dtChild);
            Form.OtherGrid.Refresh(dtChild2);
            var hashChild = billData.GetValue<IHashObject>("retHash");
            // Missing balance entries show as empty text rather than failing.
            Form.lbOutBtypeTotal.Text = hashChild.GetValue<string>("btypearap", "");
            Form.lbInBtypeTotal.Text = hashChild.GetValue<string>("btypearap2", "");

            // Runs the base post-load steps with the same draft flag used for ReSetBillState.
            AfterLoadBill(ndxdata.GetValue<int>("draft"));

            //public
        }

        /// <summary>
        /// Adds the bill state and a timestamp to the XML before the full XML is built. The
        /// timestamp is the loaded one for every state except bsAlreadyChecked, which sends 0.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;

            if (BillState != TBillState.bsAlreadyChecked)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;
            // Serial information for the bill is loaded from the same BillData and passed to the
            // XML builder.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// Turns the base BillData into what this bill saves: the period, the cancel type taken
        /// from the combobox, the total, and only the detail rows that really write something off.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            var retData = base.DisposeBillData(billData);
            // The period is the month number of the bill date, for example 2 for a February date.
            retData.period = retData.billdate.Month;
            //从单据中获得期间数据
            if (BillState != TBillState.bsCreated && BillState != TBillState.bsNew && BillState != TBillState.bsAlreadyChecked)
                retData.inputno = FBills.inputno;

            retData.attach = 1;
            // The combobox value is stored as custom2 and mapped to canceltype: "00001" gives 1,
            // "00002" gives 2, and any other value gives 3.
            retData.custom2 = Form.cbxDetailType.Value.ToString();

            if (retData.custom2.Equals("00001"))
                retData.canceltype = 1;
            else if (retData.custom2.Equals("00002"))
                retData.canceltype = 2;
            else
                retData.canceltype = 3;

            // The bill total is the summary of MainGrid's deduct column, or 0 when that column is
            // absent.
            var column = Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.deductTotal].szDataBaseName);
            retData.total = column == null ? 0 : (column.SummaryValue).ToTotal();

            // Iterating backwards lets Remove drop rows without skipping the next one.
            for (var i = retData.Details.Count - 1; i >= 0; i--)
            {
                var detailData = retData.Details[i];
                // Rows without a positive source voucher code, or whose total is within 1e-7 of
                // zero, are dropped. A row with total 0.00000005 is removed, while 0.01 is kept.
                if (detailData.sourcevchcode <= 0 || Math.Abs(detailData.total) <= Math.Abs(0.0000001))
                {
                    retData.Details.Remove(detailData);
                    continue;
                }
                // Rows with usedtype 1 are tied to the first header unit and all others to the
                // second. Both kinds copy total into discounttotal and the source voucher code
                // into svchcode.
                if (detailData.usedtype == 1)
                {
                    detailData.discounttotal = detailData.total;
                    detailData.svchcode = detailData.sourcevchcode;
                    detailData.btypeid = retData.btypeid;
                }
                else
                {
                    detailData.discounttotal = detailData.total;
                    detailData.svchcode = detailData.sourcevchcode;
                    detailData.btypeid = retData.btypeid2;
                }
            }
            return retData;
        }

        /// <summary>
        /// Shows or hides MainGrid's cutPType and RetailIsNull columns in the grid, the report and
        /// the designer together. Both columns must exist, because FindColumn's result is used
        /// without a check.
        /// </summary>
        private void SetMainPtypeColumnVisible(bool AVisible)
        {
            var tempColumn = (Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cutPType].szDataBaseName));
            tempColumn.IsVisible = AVisible;
            tempColumn.ReportVisible = AVisible;
            tempColumn.DesignVisible = AVisible;

            tempColumn = (Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.RetailIsNull].szDataBaseName));
            tempColumn.IsVisible = AVisible;
            tempColumn.ReportVisible = AVisible;
            tempColumn.DesignVisible = AVisible;
        }

        /// <summary>
        /// Same as SetMainPtypeColumnVisible for OtherGrid's columns, looked up through
        /// BillOtherFields.
        /// </summary>
        private void SetOtherPtypeColumnVisible(bool AVisible)
        {
            var tempColumn = (Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.cutPType].szDataBaseName));
            tempColumn.IsVisible = AVisible;
            tempColumn.ReportVisible = AVisible;
            tempColumn.DesignVisible = AVisible;

            tempColumn = (Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.RetailIsNull].szDataBaseName));
            tempColumn.IsVisible = AVisible;
            tempColumn.ReportVisible = AVisible;
            tempColumn.DesignVisible = AVisible;
        }

        /// <summary>
        /// After the bill configuration is reset, records the full grid height and re-applies
        /// product-column visibility.
        /// </summary>
        protected override void AfterResetBillConfig()
        {
            base.AfterResetBillConfig();

            // In "00003" MainGrid holds half of the space minus 2, so its height is doubled to
            // approximate the full height. For example, a default of 600 makes MainGrid 298, which
            // doubles back to 596.
            if (!Form.cbxDetailType.Value.Equals("00003"))
                defaultGridHeight = Form.MainGrid.Height;
            else
                defaultGridHeight = Form.MainGrid.Height * 2;

            // In this path MainGrid follows arSettleType and OtherGrid follows apSettleType.
            SetMainPtypeColumnVisible(FBills.arSettleType == 1);
            SetOtherPtypeColumnVisible(FBills.apSettleType == 1);
        }

        /// <summary>
        /// Starts as NaN so that DetailTypeConversion and DoFormLoaded can tell that the full grid
        /// height has not been measured yet.
        /// </summary>
        private double defaultGridHeight = double.NaN;
        /// <summary>
        /// Detail type last applied to the layout. DoDetailTypeDataChange compares against it to
        /// ignore change events that leave the value the same.
        /// </summary>
        private string detailType = "";
        /// <summary>
        /// When false, the next ClearBillData keeps the combobox selection. It switches back to
        /// true after that call.
        /// </summary>
        private bool reSetDropList = true;
        /// <summary>
        /// Applies the current detail type to labels, selector types, balance-label visibility,
        /// grid visibility and heights, and product columns, then records the type and updates the
        /// auto button.
        /// </summary>
        private void DetailTypeConversion()
        {
            // For a modal form whose height is not yet known, the default height becomes twice
            // MainGrid's current height and caps both grids, so a later split has room.
            if (Form.IsModal && Double.IsNaN(defaultGridHeight) && !Double.IsNaN(Form.MainGrid.Height))
            {
                defaultGridHeight = Form.MainGrid.Height * 2;
                Form.MainGrid.MaxHeight = defaultGridHeight;
                Form.OtherGrid.MaxHeight = defaultGridHeight;
            }

            //public
            if (Form.cbxDetailType.Value.Equals("00001"))
            //供应商
            {
                // Supplier-to-supplier mode: both pickers use the "bstype" selector, both balance
                // labels follow GetLimit(1949), OtherGrid is hidden, MainGrid gets the full
                // height, and product columns follow apSettleType.
                Form.lbOutBtypeTotal.Label = "转出供应商应付账款";
                Form.lbInBtypeTotal.Label = "转入供应商应付账款";
                Form.edtBType.Label = "转出供应商";
                Form.edtBType.TypeName = "bstype";

                Form.edtBType2.Label = "转入供应商";
                Form.edtBType2.TypeName = "bstype";

                Form.lbInBtypeTotal.IsVisible = Service.GetLimit(1949);
                Form.lbOutBtypeTotal.IsVisible = Form.lbInBtypeTotal.IsVisible;

                Form.OtherGrid.IsVisible = false;
                Form.MainGrid.Height = defaultGridHeight;
                SetMainPtypeColumnVisible(FBills.apSettleType == 1);
            }
            else if (Form.cbxDetailType.Value.Equals("00002"))
            //客户
            {
                // Customer-to-customer mode: both pickers use "bctype", balance labels follow
                // GetLimit(1948), and product columns follow arSettleType.
                Form.lbOutBtypeTotal.Label = "转出客户应收账款";
                Form.lbInBtypeTotal.Label = "转入客户应收账款";
                Form.edtBType.Label = "转出客户";
                Form.edtBType.TypeName = "bctype";

                Form.edtBType2.Label = "转入客户";
                Form.edtBType2.TypeName = "bctype";

                Form.lbInBtypeTotal.IsVisible = Service.GetLimit(1948);
                Form.lbOutBtypeTotal.IsVisible = Form.lbInBtypeTotal.IsVisible;

                Form.OtherGrid.IsVisible = false;
                Form.MainGrid.Height = defaultGridHeight;
                SetMainPtypeColumnVisible(FBills.arSettleType == 1);
            }
            else if (Form.cbxDetailType.Value.Equals("00003"))
            {
                // Customer-against-supplier mode: the first picker is a customer and the second a
                // supplier, and each balance label has its own GetLimit check.
                Form.lbOutBtypeTotal.Label = "转出客户应收账款";
                Form.lbInBtypeTotal.Label = "转出供应商应付账款";
                Form.edtBType.Label = "转出客户";
                Form.edtBType.TypeName = "bctype";

                Form.edtBType2.Label = "转出供应商";
                Form.edtBType2.TypeName = "bstype";

                Form.lbInBtypeTotal.IsVisible = Service.GetLimit(1949);
                Form.lbOutBtypeTotal.IsVisible = Service.GetLimit(1948);

                // The split happens only when OtherGrid is still hidden, so repeated calls do not
                // halve the heights again. With a default of 600, each grid becomes 298.
                if (!Form.OtherGrid.IsVisible)
                {
                    Form.OtherGrid.IsVisible = true;
                    Form.MainGrid.Height = (defaultGridHeight / 2.0 - 2.0);
                    Form.OtherGrid.Height = (defaultGridHeight / 2.0 - 2.0);
                }
                SetMainPtypeColumnVisible(FBills.arSettleType == 1);
                SetOtherPtypeColumnVisible(FBills.apSettleType == 1);
            }

            //public
            detailType = Form.cbxDetailType.Value.ToString();

            // Uses the same condition as the auto button in SetButtonEnable, so a mode change
            // updates it without a full button refresh.
            Form.btnAuto.IsEnabled = (BillState == TBillState.bsCreated || BillState == TBillState.bsNew
                || BillModifyState == TBillModifyState.msNew || BillModifyState == TBillModifyState.msModify) && Form.cbxDetailType.Value.Equals("00003");
        }

        /// <summary>
        /// Cancels editing of any cell that ColumnCanModify rejects for its row.
        /// </summary>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            //public 此行不要删除
            base.DoCellBeginEdit(sender, e);

            var grid = (XWGrid)sender;
            var column = e.Column.DataField;
            var data = (IHashObject)e.RowData;

            if (!ColumnCanModify(e.Column, e.RowIndex, data))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Adds one rule to the base check: a row is editable only when it has data and a positive
        /// cutVchSource value, read with default 0. Rows that do not come from a source bill stay
        /// read-only.
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;

            if (data == null || data.GetValue(FBills.BillOtherFields[TBillColumnNumField.cutVchSource].szDataBaseName, 0) <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// Automatic write-off across both grids. It sums each grid's balance column and applies
        /// the smaller absolute sum to both grids through DoHX.
        /// </summary>
        internal void DobtnAutoClick(object sender, EventArgs e)
        {
            //自动核销[2010-8-5]
            var balanceTotal1 = (Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.balanceTotal].szDataBaseName).SummaryValue).ToTotal();
            var balanceTotal2 = (Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.balanceTotal].szDataBaseName).SummaryValue).ToTotal();

            // It goes on only when both sums are strictly positive or both strictly negative. A
            // zero on either side, or opposite signs, returns without changes.
            if ((balanceTotal1 >= 0 && balanceTotal2 <= 0) || (balanceTotal1 <= 0 && balanceTotal2 >= 0))
                return;
            // With sums 500 and 800, 500 is applied to both grids, so each side writes off the
            // same amount.
            if (Math.Abs(balanceTotal1) <= Math.Abs(balanceTotal2))
            {
                DoHX(Form.MainGrid, balanceTotal1);
                DoHX(Form.OtherGrid, balanceTotal1);
            }
            else
            {
                DoHX(Form.MainGrid, balanceTotal2);
                DoHX(Form.OtherGrid, balanceTotal2);
            }
            // The automatic fill counts as an edit.
            BillModifyState = TBillModifyState.msModify;
        }

        /// <summary>
        /// Spreads total over a grid's rows by setting each row's deduct and undeduct amounts. Rows
        /// with no number and no voucher code, and null rows, are skipped in both passes.
        /// </summary>
        private void DoHX(CMXWGrid grid, double total)
        {
            var hxlist = new List<int>();
            var newTotal = total;
            //先扣尾数
            for (int i = 0; i < grid.RecordCount; i++)
            {
                var rowData = grid.GetRowData(i);
                if (rowData == null || (string.IsNullOrEmpty(rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName))
                    && string.IsNullOrEmpty(rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.vchcode].szDataBaseName))))
                    continue;
                // First pass: every row whose balance has the opposite sign to the running total
                // is fully deducted. Its amount is subtracted, which enlarges the total, so total
                // 500 with a row of -100 leaves 600 to spread. hxlist keeps these rows out of the
                // second pass.
                var jeTotal = rowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.balanceTotal].szDataBaseName).ToTotal();
                if ((newTotal > 0 && jeTotal < 0) || (newTotal < 0 && jeTotal > 0))
                {
                    hxlist.Add(i);
                    rowData[grid.CMVchNumbers[TBillColumnNumField.deductTotal].szDataBaseName] = jeTotal;
                    rowData[grid.CMVchNumbers[TBillColumnNumField.unDeductTotal].szDataBaseName] = 0;
                    newTotal -= jeTotal;

                    grid.ModifyRowData(i, rowData, true);
                    // Each modified row has its formula columns recalculated from the deduct
                    // column.
                    CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.deductTotal].szDataBaseName, i, false);
                }
            }

            //正向扣除
            for (int i = 0; i < grid.RecordCount; i++)
            {
                var rowData = grid.GetRowData(i);
                if (rowData == null || (string.IsNullOrEmpty(rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName))
                    && string.IsNullOrEmpty(rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.vchcode].szDataBaseName))))
                    continue;
                if (hxlist.Contains(i))
                    continue;

                // Second pass in row order: a row is fully deducted while the remainder exceeds
                // it, and otherwise takes the remainder and keeps the rest as undeducted. With 600
                // left and rows 400, 300, 200: 400 in full, then 200 with 100 undeducted, then 0
                // with 200 undeducted.
                var jeTotal = rowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.balanceTotal].szDataBaseName).ToTotal();
                if (Math.Abs(newTotal) > Math.Abs(jeTotal))
                {
                    rowData[grid.CMVchNumbers[TBillColumnNumField.deductTotal].szDataBaseName] = jeTotal;
                    rowData[grid.CMVchNumbers[TBillColumnNumField.unDeductTotal].szDataBaseName] = 0;
                    newTotal -= jeTotal;
                }
                else
                {
                    rowData[grid.CMVchNumbers[TBillColumnNumField.deductTotal].szDataBaseName] = newTotal;
                    rowData[grid.CMVchNumbers[TBillColumnNumField.unDeductTotal].szDataBaseName] = (jeTotal - newTotal);
                    newTotal = 0;
                }
                grid.ModifyRowData(i, rowData, true);
                CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.deductTotal].szDataBaseName, i, false);

            }

        }

        /// <summary>
        /// Handles a combobox change. The bill is cleared and the new layout applied, while its
        /// identity (input number, date, number, input name, period, timestamp) and state are kept.
        /// </summary>
        internal void DoDetailTypeDataChange(object sender, EventArgs e)
        {
            if (!Form.cbxDetailType.Value.Equals(detailType))
            {
                var oldbillModify = BillModifyState;
                // Stops ClearBillData from resetting the combobox back to the first item.
                reSetDropList = false;

                detailType = Form.cbxDetailType.Value.ToString();
                var oldBillState = BillState;
                // BillState is set to created only for the duration of the clear and restored
                // afterwards.
                BillState = TBillState.bsCreated;

                // The old-bill info and input number are copied aside and written back after
                // ClearBillData, so switching type does not lose the loaded bill's identity.
                var oldBillOldInfo = new TBillOldBillInfo();
                oldBillOldInfo.obDate = BillOldBillInfo.obDate;
                oldBillOldInfo.obNumber = BillOldBillInfo.obNumber;
                oldBillOldInfo.obInputName = BillOldBillInfo.obInputName;
                oldBillOldInfo.obPeriod = BillOldBillInfo.obPeriod;
                oldBillOldInfo.obTimeStamp = BillOldBillInfo.obTimeStamp;
                var oldInputNo = FBills.inputno;
                ClearBillData();
                FBills.inputno = oldInputNo;
                BillOldBillInfo.obDate = oldBillOldInfo.obDate;
                BillOldBillInfo.obNumber = oldBillOldInfo.obNumber;
                BillOldBillInfo.obInputName = oldBillOldInfo.obInputName;
                BillOldBillInfo.obPeriod = oldBillOldInfo.obPeriod;
                BillOldBillInfo.obTimeStamp = oldBillOldInfo.obTimeStamp;
                BillState = oldBillState;
                // The layout is switched for the new type, then the data-change handling runs and
                // the bill is marked modified.
                DetailTypeConversion();
                DoDataChange(sender, e);
                BillModifyState = TBillModifyState.msModify;
            }
        }

        /// <summary>
        /// Value and name of the picker as they were before the current pick. The two pickers share
        /// these fields, so they hold whichever picker's selector last initialised or accepted a
        /// selection, and they are used to roll back a rejected pick.
        /// </summary>
        private string selfBtypeId = "";
        private string selfBtypeName = "";



        /// <summary>
        /// Snapshot of the first picker before its selector opens.
        /// </summary>
        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            selfBtypeId = Form.edtBType.Value.ToString();
            selfBtypeName = Form.edtBType.Text;
        }



        /// <summary>
        /// After a unit is picked in the first picker, rejects a choice equal to the second picker,
        /// refreshes the balance, then asks for a query range and loads that unit's open bills into
        /// MainGrid.
        /// </summary>
        internal void DoBtypeSelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            // An empty value is allowed on both sides. Only a real duplicate shows the message,
            // and closing it restores the snapshot and refocuses the picker.
            if (Form.edtBType.Value.Equals(Form.edtBType2.Value) && !Form.edtBType.Value.Equals(string.Empty))
            {
                var text = string.Format("【{0}】和【{1}】不能选择同一个往来单位。", Form.edtBType.Label,
                                         Form.edtBType2.Label);
                Galbenia.Windows.Common.MessageBoxShowClosedHandler dialogResult = () =>
                    {
                        Form.edtBType.Value = selfBtypeId;
                        Form.edtBType.Text = selfBtypeName;
                        Form.edtBType.Focus();
                    };
                Galbenia.Windows.Common.MessageBox.Show((text), dialogResult);
                return;
            }
            //获取当前单位累计应退款
            Form.lbOutBtypeTotal.Text = GetBtypeCurrentARAP(Form.edtBType.Value.ToString()).ToString();

            // The accepted pick becomes the new rollback snapshot.
            selfBtypeId = Form.edtBType.Value.ToString();
            selfBtypeName = Form.edtBType.Text;

            // MainGrid is emptied before the query so it never mixes rows from two units.
            Form.MainGrid.Clear();
            var basicParams = new ClientCommonLibrary.Common.TBasicParams();
            basicParams.FromHash(Form.PageParams);
            basicParams.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
            int nCancelType = 1;
            int nSettleType = 0;
            string sBtypeKey = "CTypeId";
            // "00001" queries supplier bills with apSettleType, and every other mode, "00003"
            // included, queries customer bills with arSettleType. sBtypeKey names the page
            // parameter that carries the unit id.
            if (Form.cbxDetailType.Value.ToString().Equals("00001"))
            {
                nCancelType = 1;
                nSettleType = FBills.apSettleType;
                sBtypeKey = "STypeId";
                basicParams.STypeId = Form.edtBType.Value.ToString();
            }
            else
            {
                nCancelType = 2;
                nSettleType = FBills.arSettleType;
                sBtypeKey = "CTypeId";
                basicParams.CTypeId = Form.edtBType.Value.ToString();
            }
            var reportQueryCondition = new ReportQueryCondition(basicParams);
            Condition querycondition;
            // Settle type 0 uses the date-range query condition, and any other value uses the
            // product-range condition.
            if (nSettleType == 0)
                querycondition = reportQueryCondition.CondSelectBillDateRanges(nCancelType != 1, BillState, true);
            else
                querycondition = reportQueryCondition.CondSelectBillPtypeRanges(nCancelType != 1, BillState, true);

            // Focus is not advanced on pick, because the dialogs move it themselves when they
            // close or are cancelled.
            e.FocusNext = false;
            var queryForm = new BaseQueryFormAction(querycondition);
            queryForm.Form.ShowModal();
            queryForm.Form.Ok += (senderq, ee) =>
            {
                // On Ok, the query page's parameters plus bill type and settle types are turned
                // into the parameter set for the bill selection list.
                var param = new TBillBalanceParams();
                param.CancelType = AppUtils.ToInt32(Form.cbxDetailType.Value);
                param.VchCode = 0;
                param.VchType = FBills.vchtype;
                param.ArSettleType = FBills.arSettleType;
                param.ApSettleType = FBills.apSettleType;
                param.BtypeId = queryForm.Form.PageParams.GetValue<string>(sBtypeKey);
                param.BeginDate = queryForm.Form.PageParams.GetValue<string>("BeginDate");
                param.EndDate = queryForm.Form.PageParams.GetValue<string>("EndDate");
                param.PtypeId = queryForm.Form.PageParams.GetValue<string>("PTypeId");
                param.MtypeId = queryForm.Form.PageParams.GetValue<string>("MTypeId");

                var billByvchType = new WlhxGetBillByVchTypeAction();
                billByvchType.FBills = FBills;

                billByvchType.PageParams = param.ToHash();
                // Source voucher type, cancel type, unit id and the second unit id (CTypeId2 or
                // STypeId2, matching the cancel type) are set or overwritten on top of the hashed
                // parameters.
                billByvchType.PageParams["sourcevchtype"] = FBills.vchtype;
                billByvchType.PageParams["CancelType"] = nCancelType;
                billByvchType.PageParams[sBtypeKey] = param.BtypeId;
                if (nCancelType == 2)
                {
                    billByvchType.PageParams["CTypeId2"] = queryForm.Form.PageParams.GetValue<string>("CTypeId2");
                }
                else
                {
                    billByvchType.PageParams["STypeId2"] = queryForm.Form.PageParams.GetValue<string>("STypeId2");
                }
                billByvchType.PageParams["PTypeId"] = param.PtypeId;
                billByvchType.PageParams["MTypeId"] = param.MtypeId;
                billByvchType.PageParams["BillModifyState"] = BillState;
                billByvchType.PageParams["QueryParamStr"] = queryForm.Form.PageParams.GetValue<string>("QueryParamStr");
                billByvchType.ExecuteModal();
                billByvchType.OnSelected += result =>
                {
                    // The list can return a different unit than the one picked, so the duplicate
                    // check runs again on its result.
                    Form.edtBType.Value = result.GetValue<string>("BTypeId");
                    Form.edtBType.Text = result.GetValue<string>("BFullName");
                    if (Form.edtBType.Value.Equals(Form.edtBType2.Value) && !Form.edtBType.Value.Equals(string.Empty))
                    {
                        var text = string.Format("【{0}】和【{1}】不能选择同一个往来单位。", Form.edtBType.Label,
                                                 Form.edtBType2.Label);
                        Galbenia.Windows.Common.MessageBoxShowClosedHandler dialogResult = () =>
                            {
                                Form.edtBType.Value = selfBtypeId;
                                Form.edtBType.Text = selfBtypeName;
                                Form.edtBType.Focus();
                            };
                        Galbenia.Windows.Common.MessageBox.Show((text), dialogResult);
                        return;
                    }
                    // The first selected row supplies the user-defined header values, which needs
                    // at least one row in SelectList.
                    var dt = result.GetValue<IList>("SelectList");
                    LoadUserDefineData((IHashObject)dt[0]);
                    Form.edtEType.Value = result.GetValue<string>("etypeid");
                    Form.edtEType.Text = result.GetValue<string>("efullname");
                    Form.edtDType.Value = result.GetValue<string>("projectid");
                    Form.edtDType.Text = result.GetValue<string>("dfullname");
                    Form.edtSummary.Text = result.GetValue<string>("summary");
                    Form.edtMType.Value = result.GetValue<string>("mtypeid");
                    Form.edtMType.Text = result.GetValue<string>("mfullname");
                    // In "00003" mode, and only when VersionSystem.PubVersion2 is above 2680, each
                    // row's total starts at its bill balance and its current balance total is
                    // zeroed before the grid is filled.
                    if (Form.cbxDetailType.Value.ToString().Equals("00003") && VersionSystem.PubVersion2 > 2680)
                    {
                        foreach (IHashObject var in dt)
                        {
                            var["total"] = var.GetValue<double>("billbalancetotal");
                            var["billcurbalancetotal"] = 0;
                        }
                    }
                    Form.MainGrid.Refresh(dt);
                    // The bill hook runs after the grid is filled, and the balance label is
                    // refreshed from the unit finally chosen.
                    HookObject.HookBillAfterLoadOrBuildBill(FBills);
                    //获取当前单位累计应退款
                    Form.lbOutBtypeTotal.Text = GetBtypeCurrentARAP(Form.edtBType.Value.ToString()).ToString();
                };
                billByvchType.Form.Closed += (o2, e2) =>
                {
                    Form.edtBType.FocusNext();
                };
            };
            queryForm.Form.Cancel += (object o1, System.ComponentModel.CancelEventArgs e1) =>
            {
                Form.edtBType.FocusNext();
            };
            // Runs the base unit-selected handling and marks the bill modified.
            DoBTypeSelected(sender, e);
            BillModifyState = TBillModifyState.msModify;
        }



        /// <summary>
        /// Snapshot of the second picker before its selector opens.
        /// </summary>
        internal void DoBtype2SelectorInit(object sender, SelectorInitEventArgs e)
        {
            selfBtypeId = Form.edtBType2.Value.ToString();
            selfBtypeName = Form.edtBType2.Text;
        }



        /// <summary>
        /// Second picker. The duplicate check and balance refresh match the first picker. Only in
        /// "00003" mode does the pick open the query and reload OtherGrid with that supplier's
        /// bills.
        /// </summary>
        internal void DoBtype2SelectorSelected(object sender, SelectorSelectedEventArgs e)
        {
            if (Form.edtBType.Value.Equals(Form.edtBType2.Value) && !Form.edtBType.Value.Equals(string.Empty))
            {
                var text = string.Format("【{0}】和【{1}】不能选择同一个往来单位。", Form.edtBType.Label,
                                         Form.edtBType2.Label);
                Galbenia.Windows.Common.MessageBoxShowClosedHandler dialogResult = () =>
                {
                    Form.edtBType2.Value = selfBtypeId;
                    Form.edtBType2.Text = selfBtypeName;
                    Form.edtBType2.Focus();
                };
                Galbenia.Windows.Common.MessageBox.Show((text), dialogResult);
                return;
            }
            //获取当前单位累计应退款
            Form.lbInBtypeTotal.Text = GetBtypeCurrentARAP(Form.edtBType2.Value.ToString()).ToString();

            selfBtypeId = Form.edtBType2.Value.ToString();
            selfBtypeName = Form.edtBType2.Text;

            // The supplier side always uses cancel type 1, the STypeId key and apSettleType to
            // choose the query condition.
            if (Form.cbxDetailType.Value.Equals("00003"))
            {
                e.FocusNext = false;
                Form.OtherGrid.Clear();
                var basicParams = new ClientCommonLibrary.Common.TBasicParams();
                basicParams.FromHash(Form.PageParams);
                basicParams.STypeId = Form.edtBType2.Value.ToString();
                basicParams.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
                var reportQueryCondition = new ReportQueryCondition(basicParams);
                Condition querycondition;
                if (FBills.apSettleType == 0)
                    querycondition = reportQueryCondition.CondSelectBillDateRanges(false, BillState, true);
                else
                    querycondition = reportQueryCondition.CondSelectBillPtypeRanges(false, BillState, true);
                var queryForm = new BaseQueryFormAction(querycondition);
                queryForm.Form.ShowModal();
                queryForm.Form.Ok += (senderq, ee) =>
                {
                    var param = new TBillBalanceParams();
                    param.CancelType = AppUtils.ToInt32(Form.cbxDetailType.Value);
                    param.VchCode = 0;
                    param.VchType = FBills.vchtype;
                    param.ArSettleType = FBills.arSettleType;
                    param.ApSettleType = FBills.apSettleType;
                    param.BtypeId = queryForm.Form.PageParams.GetValue<string>("STypeId");
                    param.BeginDate = queryForm.Form.PageParams.GetValue<string>("BeginDate");
                    param.EndDate = queryForm.Form.PageParams.GetValue<string>("EndDate");
                    param.PtypeId = queryForm.Form.PageParams.GetValue<string>("PTypeId");
                    param.MtypeId = queryForm.Form.PageParams.GetValue<string>("MTypeId");

                    var billByvchType = new WlhxGetBillByVchTypeAction();
                    billByvchType.FBills = FBills;
                    billByvchType.PageParams = param.ToHash();
                    billByvchType.PageParams["sourcevchtype"] = FBills.vchtype;
                    billByvchType.PageParams["CancelType"] = 1;
                    billByvchType.PageParams["STypeId"] = param.BtypeId;
                    billByvchType.PageParams["PTypeId"] = param.PtypeId;
                    billByvchType.PageParams["MTypeId"] = param.MtypeId;
                    billByvchType.PageParams["QueryParamStr"] = queryForm.Form.PageParams.GetValue<string>("QueryParamStr");
                    billByvchType.PageParams["BillModifyState"] = BillState;
                    billByvchType.ExecuteModal();
                    billByvchType.OnSelected += result =>
                    {
                        Form.edtBType2.Value = result.GetValue<string>("BTypeId");
                        Form.edtBType2.Text = result.GetValue<string>("BFullName");
                        // The list result is checked again for a duplicate, and a duplicate rolls
                        // back the second picker.
                        if (Form.edtBType.Value.Equals(Form.edtBType2.Value) && !Form.edtBType.Value.Equals(string.Empty))
                        {
                            var text = string.Format("【{0}】和【{1}】不能选择同一个往来单位。", Form.edtBType.Label,
                                                     Form.edtBType2.Label);
                            Galbenia.Windows.Common.MessageBoxShowClosedHandler dialogResult = () =>
                            {
                                Form.edtBType2.Value = selfBtypeId;
                                Form.edtBType2.Text = selfBtypeName;
                                Form.edtBType2.Focus();
                            };
                            Galbenia.Windows.Common.MessageBox.Show((text), dialogResult);
                            return;
                        }
                        // As for the first picker, the first selected row fills the user-defined
                        // header fields before OtherGrid is refreshed.
                        var dt = result.GetValue<IList>("SelectList");
                        LoadUserDefineData((IHashObject)dt[0]);
                        Form.edtEType.Value = result.GetValue<string>("etypeid");
                        Form.edtEType.Text = result.GetValue<string>("efullname");
                        Form.edtDType.Value = result.GetValue<string>("projectid");
                        Form.edtDType.Text = result.GetValue<string>("dfullname");
                        Form.edtSummary.Text = result.GetValue<string>("summary");
                        Form.edtMType.Value = result.GetValue<string>("mtypeid");
                        Form.edtMType.Text = result.GetValue<string>("mfullname");
                        HookObject.HookBillAfterLoadOrBuildBill(FBills);
                        Form.OtherGrid.Refresh(dt);
                        //获取当前单位累计应退款
                        Form.lbInBtypeTotal.Text = GetBtypeCurrentARAP(Form.edtBType2.Value.ToString()).ToString();
                    };
                    billByvchType.Form.Closed += (o2, e2) =>
                    {
                        Form.edtBType2.FocusNext();
                    };
                };
                queryForm.Form.Cancel += (object o1, System.ComponentModel.CancelEventArgs e1) =>
                {
                    Form.edtBType2.FocusNext();
                };
            }
            else
                Form.lbInBtypeTotal.Text = GetBtypeCurrentARAP(Form.edtBType2.Value.ToString()).ToString();
            // Runs the base unit-selected handling and marks the bill modified in every mode.
            DoBTypeSelected(sender, e);
            BillModifyState = TBillModifyState.msModify;
        }


        internal void DoBtypeGotFocus(object sender, EventArgs e)
        {

        }



        internal void DoBtype2GotFocus(object sender, EventArgs e)
        {

        }




        /// <summary>
        /// Sets the bill type and gives the base its grid and previous/next menu references before
        /// base.DoFormLoading, which relies on them.
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            FBills.vchtype = 83;
            billMainGrid = Form.MainGrid;//往来核销表头grid
            billOtherGrid = Form.OtherGrid;//往来核销表体grid
            menuViewPrevBill = Form.meViewPrevBill; //单据-查看上一张
            menuViewNextBill = Form.meViewNextBill; //单据-查看下一张
            base.DoFormLoading(sender, e);

        }

        #region IPrintBeforeExecuteInterceptor 成员

        /// <summary>
        /// Before printing, sets the report name from the combobox text and chooses the grids to
        /// print.
        /// </summary>
        public void DoBeforePrintExecute(ReportInterceptorBeforeExecuteEventArgs e)
        {
            (e.Sender as CMReportAction).CMReportName = "往来核销单" + Form.cbxDetailType.Text;//往来核销单
            // "00003" prints both grids with the second titled as payable bills, and other modes
            // print MainGrid only, using grid mode 1.
            if (Form.cbxDetailType.Value.Equals("00003"))
            {
                PrintGridMode = 0;
                PrintOtherGridName = "应付单据";
                (e.Sender as CMReportAction).CarpaGrid = "MainGrid,OtherGrid";
            }
            else
            {
                PrintGridMode = 1;
                (e.Sender as CMReportAction).CarpaGrid = "MainGrid";
            }
            // With IsUsingCarpaReport set, the report's Grid also takes the chosen grid list.
            if (e.Sender.IsUsingCarpaReport)
                e.Sender.Grid = (e.Sender as CMReportAction).CarpaGrid;
        }


        /// <summary>
        /// Refreshes the balance labels from current data before the base builds the print header,
        /// so the printed balances are current. Each label is refreshed only under the same
        /// GetLimit check that controls its visibility.
        /// </summary>
        protected override void InitPrintMasterData(MasterFieldDataCollection masterFields, IHashObject masterData, Form form, bool isUsingCarpaReport)
        {
            //往来单位累计应收款
            if (Form.cbxDetailType.Value.Equals("00001"))
            {
                //供应商
                if (Service.GetLimit(1949))
                {
                    Form.lbOutBtypeTotal.Text = GetBtypeCurrentARAP(Form.edtBType.Value.ToString()).ToString();
                    Form.lbInBtypeTotal.Text = GetBtypeCurrentARAP(Form.edtBType2.Value.ToString()).ToString();
                }
            }
            else if (Form.cbxDetailType.Value.Equals("00002"))
            {
                //客户
                if (Service.GetLimit(1948))
                {
                    Form.lbOutBtypeTotal.Text = GetBtypeCurrentARAP(Form.edtBType.Value.ToString()).ToString();
                    Form.lbInBtypeTotal.Text = GetBtypeCurrentARAP(Form.edtBType2.Value.ToString()).ToString();
                }
            }
            else if (Form.cbxDetailType.Value.Equals("00003"))
            {
                //客户-供应商
                if (Service.GetLimit(1948))
                    Form.lbOutBtypeTotal.Text = GetBtypeCurrentARAP(Form.edtBType.Value.ToString()).ToString();
                if (Service.GetLimit(1949))
                    Form.lbInBtypeTotal.Text = GetBtypeCurrentARAP(Form.edtBType2.Value.ToString()).ToString();
            }
            base.InitPrintMasterData(masterFields, masterData, form, isUsingCarpaReport);
        }

        /// <summary>
        /// The name joins the prefix and the combobox text directly when IsUsingCarpaReport is set,
        /// and with a hyphen otherwise.
        /// </summary>
        public void SetReportName(CMReportAction action)
        {
            if (action.IsUsingCarpaReport)
                action.CMReportName = "往来核销单" + Form.cbxDetailType.Text;
            else
                action.CMReportName = "往来核销单-" + Form.cbxDetailType.Text;
        }
        /// <summary>
        /// A row counts as empty when it has no data or its cutVchSource value, converted to int,
        /// is not positive. The field name is taken from the main or other field table depending on
        /// the grid's name.
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            var data = grid.GetRowData(nRow);
            if (grid.Name == Form.MainGrid.Name)
                return data == null || !(AppUtils.ToInt32(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cutVchSource].szDataBaseName)) > 0);
            else
                return data == null || !(AppUtils.ToInt32(data.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.cutVchSource].szDataBaseName)) > 0);
        }

        /// <summary>
        /// Edits to either grid's deduct column go through the write-off calculator. Other columns
        /// use the no-calc calculator when this bill type is listed in AllNoCalcVchTypes, and the
        /// standard calculator otherwise.
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            if ((column.OwningGrid.Name == Form.MainGrid.Name && column.DataField == FBills.BillMainFields[TBillColumnNumField.deductTotal].szDataBaseName) || (column.OwningGrid.Name == Form.OtherGrid.Name && column.DataField == FBills.BillOtherFields[TBillColumnNumField.deductTotal].szDataBaseName))//本次核销特殊处理
                BillWlhxCalc.CalcBillRow(nRow, column, e, oldData);
            else
            {
                if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                    BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
                else
                    BillCalc.CalcBillRow(nRow, column, e, oldData);
            }
        }

        #endregion

        #region 页面加载完成结束

        /// <summary>
        /// 从其他单据装入数据
        /// </summary>
        /// <param name="nSettleType"></param>
        /// <param name="nCancelType"></param>
        /// <param name="basicParams"></param>
        /// <param name="tempEdit"></param>
        /// <param name="tempGrid"></param>
        /// <param name="tempTextEdit"></param>
        private void LoadFromOther(int nSettleType, int nCancelType, ClientCommonLibrary.Common.TBasicParams basicParams, XWSelectorEdit tempEdit, CMXWGrid tempGrid, TextEdit tempTextEdit)
        {
            // Shared load routine for the load-from-other button. tempEdit, tempGrid and
            // tempTextEdit decide which picker, grid and balance label take the result, and the
            // cancel type decides whether supplier or customer keys are used.
            var reportQueryCondition = new ReportQueryCondition(basicParams);
            Condition querycondition;
            string sBtypeKey = nCancelType == 1 ? "STypeId" : "CTypeId";
            if (nSettleType == 0)
                querycondition = reportQueryCondition.CondSelectBillDateRanges(nCancelType != 1, BillState, true);
            else
                querycondition = reportQueryCondition.CondSelectBillPtypeRanges(nCancelType != 1, BillState, true);
            var queryForm = new BaseQueryFormAction(querycondition);
            queryForm.Form.ShowModal();
            queryForm.Form.Ok += (senderq, ee) =>
            {
                var param = new TBillBalanceParams();
                param.CancelType = AppUtils.ToInt32(Form.cbxDetailType.Value);
                param.VchCode = 0;
                param.VchType = FBills.vchtype;
                param.ArSettleType = FBills.arSettleType;
                param.ApSettleType = FBills.apSettleType;
                param.BtypeId = queryForm.Form.PageParams.GetValue<string>(sBtypeKey);
                param.BeginDate = queryForm.Form.PageParams.GetValue<string>("BeginDate");
                param.EndDate = queryForm.Form.PageParams.GetValue<string>("EndDate");
                param.PtypeId = queryForm.Form.PageParams.GetValue<string>("PTypeId");
                param.MtypeId = queryForm.Form.PageParams.GetValue<string>("MTypeId");

                var billByvchType = new WlhxGetBillByVchTypeAction();
                billByvchType.FBills = FBills;

                billByvchType.PageParams = param.ToHash();
                billByvchType.PageParams["sourcevchtype"] = FBills.vchtype;
                billByvchType.PageParams["CancelType"] = nCancelType;
                billByvchType.PageParams[sBtypeKey] = param.BtypeId;
                if (nCancelType == 2)
                {
                    billByvchType.PageParams["CTypeId2"] = queryForm.Form.PageParams.GetValue<string>("CTypeId2");
                }
                else
                {
                    billByvchType.PageParams["STypeId2"] = queryForm.Form.PageParams.GetValue<string>("STypeId2");
                }
                billByvchType.PageParams["PTypeId"] = param.PtypeId;
                billByvchType.PageParams["MTypeId"] = param.MtypeId;
                billByvchType.PageParams["QueryParamStr"] = queryForm.Form.PageParams.GetValue<string>("QueryParamStr");
                billByvchType.PageParams["BillModifyState"] = BillState;
                billByvchType.ExecuteModal();
                billByvchType.OnSelected += result =>
                {
                    // The previous unit is kept to roll back a duplicate pick and to tell whether
                    // the unit changed.
                    var oldBtypeid = tempEdit.Value.ToString();
                    var oldBFullName = tempEdit.Text;
                    tempEdit.Value = result.GetValue<string>("BTypeId");
                    tempEdit.Text = result.GetValue<string>("BFullName");
                    if (Form.edtBType.Value.Equals(Form.edtBType2.Value) && !Form.edtBType.Value.Equals(string.Empty))
                    {
                        // The picker is refocused before the message, and closing the message only
                        // restores the old value and name.
                        tempEdit.Focus();
                        var text = string.Format("【{0}】和【{1}】不能选择同一个往来单位。", Form.edtBType.Label,
                                                 Form.edtBType2.Label);
                        Galbenia.Windows.Common.MessageBoxShowClosedHandler dialogResult = () =>
                        {
                            tempEdit.Value = oldBtypeid;
                            tempEdit.Text = oldBFullName;
                        };
                        Galbenia.Windows.Common.MessageBox.Show((text), dialogResult);
                        return;
                    }
                    var dt = result.GetValue<IList>("SelectList");
                    LoadUserDefineData((IHashObject)dt[0]);
                    Form.edtMType.Value = result.GetValue<string>("mtypeid");
                    Form.edtMType.Text = result.GetValue<string>("mfullname");
                    // The grid is replaced when additional selection is off for this bill type or
                    // the unit changed. Otherwise rows are merged, skipping any with the same
                    // source type, code and line order already in the grid.
                    if (!Service.SelectBillUseAdditional(FBills.realvchtype) || oldBtypeid != tempEdit.Value.ToString())
                        tempGrid.Refresh(dt);
                    else
                    {
                        var nextRow = -1;
                        foreach (IHashObject hashObject in dt)
                        {
                            //加载出来的数据已存在,记录不重复加载
                            if (HasSameSourceBillDetail(tempGrid, hashObject.GetValue<int>("sourcevchtype"),
                                                        hashObject.GetValue<int>("sourcevchcode"),
                                                        hashObject.GetValue<int>("sourcedlyorder")))
                                continue;

                            // Each new row goes into the next row whose number is empty, unless
                            // that is the last row or beyond, when it is appended. With 10 rows
                            // and next empty row 9, the row is appended.
                            nextRow = tempGrid.GetNextEmptyRow(nextRow, "number");
                            if (nextRow < (tempGrid.RowCount - 1))
                                tempGrid.ModifyRowData(nextRow, hashObject, true);
                            else
                                tempGrid.AppendRowData(hashObject);
                        }
                    }
                    // The balance label is refreshed for the final unit, then the hook runs and
                    // the bill is marked modified.
                    tempTextEdit.Text = GetBtypeCurrentARAP(tempEdit.Value.ToString()).ToString();
                    HookObject.HookBillAfterLoadOrBuildBill(FBills);
                    BillModifyState = TBillModifyState.msModify;
                };
            };
        }
        /// <summary>
        /// 从其他装入
        /// </summary>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            //load from other 
            var basicParams = new ClientCommonLibrary.Common.TBasicParams();
            // Defaults are the first picker, MainGrid and the outgoing balance label. "00001" uses
            // the supplier cancel type with apSettleType, and other modes use the customer type
            // with arSettleType.
            basicParams.FromHash(Form.PageParams);
            basicParams.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
            var nCancelType = 1;
            var nSettleType = 0;
            var tempEdit = Form.edtBType;
            var tempGrid = Form.MainGrid;
            var tempTextEdit = Form.lbOutBtypeTotal;

            if (Form.cbxDetailType.Value.ToString().Equals("00001"))
            {
                nCancelType = 1;
                nSettleType = FBills.apSettleType;
                basicParams.STypeId = Form.edtBType.Value.ToString();
            }
            else
            {
                nCancelType = 2;
                nSettleType = FBills.arSettleType;
                basicParams.CTypeId = Form.edtBType.Value.ToString();
            }
            // In "00003" a choice dialog asks which side to load. Result 1 switches to the second
            // picker, OtherGrid, the incoming label and the supplier settings, and any other
            // result keeps the customer defaults.
            if (Form.cbxDetailType.Value.ToString().Equals("00003"))
            {
                var queryform = new MultiRadioBoxAction(new[] { "转出客户", "转出供应商" });
                queryform.PageParams["title"] = "往来单位选择";
                queryform.Form.ShowModal();
                queryform.Form.Ok += (se, sa) =>
                {
                    if (queryform.Form.PageParams.GetValue<int>("result") == 1)
                    {
                        nCancelType = 1;
                        nSettleType = FBills.apSettleType;
                        basicParams.STypeId = Form.edtBType2.Value.ToString();
                        tempEdit = Form.edtBType2;
                        tempGrid = Form.OtherGrid;
                        tempTextEdit = Form.lbInBtypeTotal;
                    }
                    LoadFromOther(nSettleType, nCancelType, basicParams, tempEdit, tempGrid, tempTextEdit);
                };
                // The load runs only from the dialog's Ok handler, so the direct call below is
                // skipped in this mode.
                return;
            }
            LoadFromOther(nSettleType, nCancelType, basicParams, tempEdit, tempGrid, tempTextEdit);
        }

        /// <summary>
        /// Colours the number column blue with a hand cursor in each grid that has one, marking it
        /// as a link that the cell-click handlers open.
        /// </summary>
        protected override void SetGridBillNumberColumnTextAndCursor()
        {
            base.SetGridBillNumberColumnTextAndCursor();
            Column tempColumn;
            if (billMainGrid != null)
            {
                tempColumn = billMainGrid.FindColumn("number", false);
                if (tempColumn != null)
                    billMainGrid.SetColumnTextColorAndCursor(tempColumn, "Blue", System.Windows.Input.Cursors.Hand);
            }
            if (billOtherGrid != null)
            {
                tempColumn = billOtherGrid.FindColumn("number", false);
                if (tempColumn != null)
                    billOtherGrid.SetColumnTextColorAndCursor(tempColumn, "Blue", System.Windows.Input.Cursors.Hand);
            }
        }

        /// <summary>
        /// Clicking a non-empty number cell opens the source bill named by the row's sourcevchtype
        /// and sourcevchcode.
        /// </summary>
        protected override void billMainGrid_CellClick(Object sender, DataGridCellClickEventArgs e)
        {
            base.billMainGrid_CellClick(sender, e);
            var data = e.RowData as HashObject;
            if (data == null)
                return;
            else
            {
                if (string.Equals(e.Column.DataField, "number", StringComparison.CurrentCultureIgnoreCase))//单据编号
                {
                    if (string.IsNullOrEmpty(data.GetValue<string>("number")))//若为空，则暂不打开
                        return;
                    var param = new FunParams();
                    param.vchtype = data.GetValue<int>("sourcevchtype");
                    param.vchcode = data.GetValue<int>("sourcevchcode");
                    //打开来源单据
                    var inter = new CommonClient.Bills.BillInterFace();//这里需要强制转换为BillInterFace类，方法AllLoadBill和LoadBill有区别（AllLoadBill是所有的单据，但是LoadBill只是已经有注册信息（RegData）的方法，单据很多都没有注册信息，入《订货会差粒》）
                    inter.AllLoadBill(param);
                }
            }
        }

        /// <summary>
        /// Same source-bill opening for OtherGrid rows.
        /// </summary>
        protected override void billOtherGrid_CellClick(Object sender, DataGridCellClickEventArgs e)
        {
            base.billOtherGrid_CellClick(sender, e);
            var data = e.RowData as HashObject;
            if (data == null)
                return;
            else
            {
                if (string.Equals(e.Column.DataField, "number", StringComparison.CurrentCultureIgnoreCase))//单据编号
                {
                    if (string.IsNullOrEmpty(data.GetValue<string>("number")))//若为空，则暂不打开
                        return;
                    var param = new FunParams();
                    param.vchtype = data.GetValue<int>("sourcevchtype");
                    param.vchcode = data.GetValue<int>("sourcevchcode");
                    //打开来源单据
                    var inter = new CommonClient.Bills.BillInterFace();//这里需要强制转换为BillInterFace类，方法AllLoadBill和LoadBill有区别（AllLoadBill是所有的单据，但是LoadBill只是已经有注册信息（RegData）的方法，单据很多都没有注册信息，入《订货会差粒》）
                    inter.AllLoadBill(param);
                }
            }
        }
        /// <summary>
        /// Replaces the grid's self-calculation groups with one group of the balance, deduct and
        /// undeduct columns, so the grid recalculates them together.
        /// </summary>
        protected override void SetGridCalcGroup(CMXWGrid grid)
        {
            grid.GridSelfCalcColumnGroup.Clear();

            var list = new List<string>();
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.balanceTotal].szDataBaseName, ref list);//核销金额
            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.deductTotal].szDataBaseName, ref list);//冲应收金额

            AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.unDeductTotal].szDataBaseName, ref list);//扣余额

            grid.GridSelfCalcColumnGroup.Add(list);
        }

        /// <summary>
        /// The full grid height is taken after base loading and overwrites any earlier value.
        /// </summary>
        public override void DoFormLoaded(Object sender, EventArgs e)
        {
            base.DoFormLoaded(sender, e);
            defaultGridHeight = Form.MainGrid.Height;
        }
        #endregion
    }
}
