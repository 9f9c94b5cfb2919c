/*
 * Runs a stock price-change bill screen. It loads the form layout, binds the header editors and
 * grid columns to the shared bill model, and decides which toolbar buttons and grid menu items are
 * enabled from the edit state, the workflow state and the user's powers. LoadBillData fills the
 * header and grid from a server hash object. Saving goes through DisposeBillData, which rewrites
 * every detail row to carry plan price and no quantity or tax, and then FormatBillXml, which
 * stamps state and timestamp into the XML builder. Grid editing rules depend mostly on whether a
 * row already has a ptypeid, and picking batch numbers opens a modal picker that can fill the
 * current row or insert more rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonClient.Bills;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.StockManage.Bills.Proxy;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Selector;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using System.Windows.Controls;
using ClientCommonLibrary.Bills.BillsCalc;
using CommonClient.Bills.BillsXml;
using CommonClient.Bills.BillsXml.StockManage;
using IndustryTradeClient.StockManage.Bills.BillSelector;

namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// Implements ColumnSelectorPageParams, BillFillFuncs and IPrintSetReportName through
    /// SelectorPageParams, IsRowEmpty, CalcOneRow and SetReportName at the end of the class, so
    /// shared selector, fill and print code can call back into this bill.
    /// </summary>
    public class BillChangePriceAction : BillParentAction<BillChangePriceForm, BillChangePriceServiceProxy>, ColumnSelectorPageParams, BillFillFuncs, IPrintSetReportName
    {
        /// <summary>
        /// True when the loaded bill's "isautobuild" field equals 1. SetButtonEnable then forces
        /// Modify off as its last step. ClearBillData resets it so a fresh blank bill is not left
        /// locked.
        /// </summary>
        private bool isAutoBuild = false;
        /// <summary>
        /// Wraps a form built elsewhere; all setup is left to the base class.
        /// </summary>
        public BillChangePriceAction(BillChangePriceForm form)
            : base(form)
        {
           
        }
        public BillChangePriceAction()
        {
        }

        protected override BillChangePriceForm CreateForm()
        {
            // Loads the form definition from the gaml layout path; the control names used
            // throughout this class (edtBillDate, MainGrid, btnSave and so on) must exist in that
            // layout.
            return GamlReader.LoadForm<BillChangePriceForm>("StockManage/Bills/BillChangePrice.gaml");
        }

        public override void Initialize()
        {
            // The bill type code is set before base.Initialize, so any base setup that reads
            // FBills.vchtype sees this value. DoFormLoading sets the same code again.
            FBills.vchtype = 57;
            base.Initialize();
            // The window title comes from the bill-name lookup for the type code, and the large
            // title label mirrors it in black.
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.LWC_Black;
            // Starts in blank-view state. SetButtonEnable disables Print in this state, and Cancel
            // stays off because it is neither an add nor an add-refer state.
            BillModifyState = TBillModifyState.MS_ViewBlank;
            // The organization selector gets the bill type plus three options that restrict it to
            // leaf nodes and limited otypes, while still including bad otypes.
            Form.edtOType.SelectorPageParams["vchtype"] = FBills.vchtype;
            Form.edtOType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.SL_IsOnlyLeafNode, BaseSelectOption.SL_IsLimitOType, BaseSelectOption.SL_ContiansBadOType };
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            // Runs last, after the title, selector params and interface menu exist, so open-type
            // handling can rely on them.
            ProcessBillOpenType();
        }

        protected override void ClearBillData()
        {
            // Cleared before the base clear so that a bill opened after an auto-built one is not
            // still blocked from Modify.
            isAutoBuild = false;
            base.ClearBillData();
        }

        protected override void SetBillClass()
        {
            // The base runs first, so the price-change XML builder and checker assigned next
            // replace anything the base set in FBillXml and FBillChecker.
            base.SetBillClass();
            FBillXml = new BillChangePriceXml(FBills.vchtype);
            FBillChecker = new IndustryTradeClient.StockManage.Bills.BillCheck.BillChangePriceChecker(FBills, Form);
        }

        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            // Maps this form's header controls into the base fields used by shared bill code. For
            // example, billDateEdit is read later when building selector params and the batch
            // picker's billdate.
            this.billNumberEdit = Form.edtBillNumber;
            this.billDateEdit = Form.edtBillDate;
            this.imageAudit = Form.imgAudit;
            this.imageBillMark = Form.imgBillMark;
            this.lbAuditor = Form.lbAuditor;
            this.lbPrintCount = Form.lbPrintCount;
            this.ckShowPopTip = Form.ckbShowPopTip;
        }

        protected override void SetButtonEnable()
        {
            // The base sets defaults first and each button below overrides them. Save needs add
            // power and either a new bill or a referenced bill. Because && binds tighter than ||,
            // the temp-saved, need-check and audited states qualify only MS_AddReferBill, not
            // MS_AddBill.
            base.SetButtonEnable();
            // 保存
            Form.btnSave.IsEnabled = PowerDetail.Detail[FuncDetailPowers.MPD_AddBill] &&
                (BillModifyState == TBillModifyState.MS_AddBill
                || BillModifyState == TBillModifyState.MS_AddReferBill && (BillState == TBillState.BS_TempSaved
                || BillState == TBillState.BS_NeedCheck || BillState == TBillState.BS_AuditAndCheck));
            // The main part of the split Save button follows the button's overall enabled state.
            Form.btnSave.MainBtnEnable = Form.btnSave.IsEnabled;
            // 取消
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.MS_AddReferBill || BillModifyState == TBillModifyState.MS_AddBill;
            // 修改
            if (BillUseAuditing)
            {
                // With auditing on, Modify starts true for a bill awaiting check when the user has
                // modify-others power, or for a temp-saved bill when the user has modify-self
                // power.
                Form.btnModify.IsEnabled = BillState == TBillState.BS_NeedCheck
                    && PowerDetail.Detail[FuncDetailPowers.MPD_ModifyOthersBill] ||
                    BillState == TBillState.BS_TempSaved && PowerDetail.Detail[FuncDetailPowers.MPD_ModifySelfBill];
                // Then it is cleared while Cancel is enabled, which means an add is in progress,
                // or when the bill is in an end state.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                // Finally Modify requires a searched bill in view mode that is still awaiting
                // check or temp-saved.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled
                    && (BillState == TBillState.BS_NeedCheck || BillState == TBillState.BS_TempSaved)
                    && BillModifyState == TBillModifyState.MS_ViewSearch;
                if (BillState == TBillState.BS_AuditAndCheck)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                // Without auditing, an audited bill is treated like one awaiting check, so it
                // needs modify-others power. A temp-saved bill still needs modify-self power.
                Form.btnModify.IsEnabled = (BillState == TBillState.BS_NeedCheck || BillState == TBillState.BS_AuditAndCheck)
                    && PowerDetail.Detail[FuncDetailPowers.MPD_ModifyOthersBill] ||
                    BillState == TBillState.BS_TempSaved && PowerDetail.Detail[FuncDetailPowers.MPD_ModifySelfBill];
                // Requires at least one of the two modify powers, no add in progress and no end
                // state.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled
                    && (PowerDetail.Detail[FuncDetailPowers.MPD_ModifyOthersBill] || PowerDetail.Detail[FuncDetailPowers.MPD_ModifySelfBill]) && !FBills.isEndState;
                // Narrows to audited or temp-saved bills in view mode. A bill awaiting check
                // passes the two steps above but fails here, so Modify ends up false for it in
                // this branch.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled
                    && (BillState == TBillState.BS_AuditAndCheck
                    || BillState == TBillState.BS_TempSaved)
                    && BillModifyState == TBillModifyState.MS_ViewSearch;
                // An audited bill also stays read-only once the period is closed (isEndPeriod).
                if (BillState == TBillState.BS_AuditAndCheck)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            // 删除
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && ExtendFuc.In(BillState, new TBillState[] { TBillState.BS_NeedCheck, TBillState.BS_TempSaved, TBillState.BS_NotPassed, TBillState.BS_AuditAndCheck, TBillState.BS_ViewBlank })
                && PowerDetail.Detail[FuncDetailPowers.MPD_DelBill];
            // 打印
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.MPD_PrintBill]
                && BillModifyState != TBillModifyState.MS_ViewBlank && BillModifyState != TBillModifyState.MS_None
                && PowerDetail.Detail[FuncDetailPowers.MPD_PrintBill];
            // 查凭证
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.MPD_LookVch] && BillModifyState == TBillModifyState.MS_ViewSearch
                && (BillState == TBillState.BS_AuditAndCheck || BillState == TBillState.BS_AuditAndCheckAndBegin || BillState == TBillState.BS_AuditAndCheckAndBeginAndVch 
                || BillState == TBillState.BS_AuditCheckAndVch || BillState == TBillState.BS_AuditCheckAndVchAndChecked);
            // 单据审核
            if (BillUseAuditing)
            {
                // With auditing on, the audit button is always shown and enabled, and its main
                // part and menu items decide what can actually be done.
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                // Audit is offered only for a searched bill that is awaiting check or was not
                // passed, and never for an end-state bill.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.MS_ViewSearch && (BillState == TBillState.BS_NeedCheck || BillState == TBillState.BS_NotPassed) && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Un-audit applies to audited or not-passed bills; re-audit applies to those two
                // states plus awaiting check.
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.MS_ViewSearch && (BillState == TBillState.BS_AuditAndCheck || BillState == TBillState.BS_NotPassed) && !FBills.isEndState;
                Form.meReAuditBill.IsEnabled = (BillModifyState == TBillModifyState.MS_ViewSearch && (BillState == TBillState.BS_AuditAndCheck || BillState == TBillState.BS_NeedCheck || BillState == TBillState.BS_NotPassed)) && !FBills.isEndState;
            }
            else
                Form.btnAuditing.IsVisible = false;
            // These overrides apply after both branches: bills from the previous year cannot be
            // modified or audited, and rejected bills cannot be audited, un-audited or re-audited.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            // Placed last so that nothing above can re-enable Modify for an auto-built bill.
            if(isAutoBuild)
                Form.btnModify.IsEnabled = false;
        }

        protected override void IniSetControl()
        {
            // After the base setup, each header title property is linked to its editor, so code
            // that walks FBills.BillTitles can reach the control for a given title.
            base.IniSetControl();
            // The user-defined block is exposed to the base class through userDefinedBlock.
            userDefinedBlock = Form.blkUserDefined;
            FBills.BillTitles[TBillTitleProperty.BTP_Date].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.BTP_Number].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.BTP_DType].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.BTP_EType].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.BTP_Sumamry].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.BTP_Otype].Controls = Form.edtOType;
            // All sixteen user-defined header fields are linked one to one, from BTP_UserDefined01
            // to edtUserDefined01 through BTP_UserDefined16 to edtUserDefined16.
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.BTP_UserDefined16].Controls = Form.edtUserDefined16;
        }

        protected override void SetImageButton()
        {
            base.SetImageButton();
            // The image button panel goes into the user-defined panel when one exists; otherwise
            // it goes into the first image-button strip on the form.
            if (userDefinedPanel != null)
                userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        protected override void SetBillTitle()
        {
            // The base sets the standard titles first. The sixteen user-defined editors then take
            // their labels from the configured display names.
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.BTP_UserDefined16].displayName;
        }

        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Builds the grid context menu. Each item's Tag holds a TBillPopupItem that
            // DoMainGridPopopMenuLoaded switches on to enable or hide it, so a new item needs a
            // tag to be managed there.
            MenuItem item = new MenuItem();
            item.Text = "\u5b58\u8d27";//存货
            item.Tag = TBillPopupItem.PUI_ParentTypeSelect;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoPtypeMenuClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            // This item shares the PUI_ParentTypeSelect tag with the inventory item above, so the
            // loaded handler treats both alike.
            item.Text = "\u5b58\u8d27\u56fe\u7247";//存货图片
            item.Tag = TBillPopupItem.PUI_ParentTypeSelect;
            item.Click += new EventHandler(DoPtypePictureMenuClick);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "\u524d\u63d2\u4e00\u884c";//前插一行
            item.Tag = TBillPopupItem.PUI_OneAddUp;
            // BeginGroup starts a new group at the inventory, insert-row and fill entries.
            item.BeginGroup = true;
            item.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "\u540e\u63d2\u4e00\u884c";//后插一行
            item.Tag = TBillPopupItem.PUI_OneAddDown;
            item.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "\u5220\u9664\u4e00\u884c";//删除一行
            item.Tag = TBillPopupItem.PUI_DelOneRow;
            item.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "\u6574\u5217\u586b\u5145";//整列填充
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.PUI_FillAllRow;
            item.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "\u7a7a\u767d\u586b\u5145";//空白填充
            item.Tag = TBillPopupItem.PUI_FillBlankRow;
            item.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "\u6574\u5217\u6e05\u7a7a";//整列清空
            item.Tag = TBillPopupItem.PUI_ClearAllRow;
            item.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(item);
        }

        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // Runs after the base handler, so the states set here win for the tagged items.
            base.DoMainGridPopopMenuLoaded(sender, e);
            foreach (MenuItem menu in e.PopupMenu.Items)
            {
                // Only items whose Tag is a TBillPopupItem are touched; other menu items keep
                // whatever the base left.
                if (menu.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)menu.Tag)
                    {
                            //存货/存货图片
                        case TBillPopupItem.PUI_ParentTypeSelect:
                            // The inventory, class, freedom and custom selection items are left as
                            // they are.
                            break;
                        case TBillPopupItem.PUI_ClassTypeSelect:
                            break;
                        case TBillPopupItem.PUI_FreedomSelect:
                            break;
                        case TBillPopupItem.PUI_Custom:
                            break;
                            //前插一行/后插一行/删除一行
                        case TBillPopupItem.PUI_OneAddUp:
                        case TBillPopupItem.PUI_OneAddDown:
                        case TBillPopupItem.PUI_DelOneRow:
                            // Row insert and delete are disabled while a searched bill is in view
                            // mode.
                            menu.IsEnabled = BillModifyState != TBillModifyState.MS_ViewSearch;
                            break;
                            //整列填充/空白填充/整列清空
                        case TBillPopupItem.PUI_FillAllRow:
                        case TBillPopupItem.PUI_FillBlankRow:
                        case TBillPopupItem.PUI_ClearAllRow:
                            // Each time the menu opens, the fill items are reset to visible and
                            // enabled first, so the decision below is made afresh for the
                            // currently focused column.
                            menu.IsVisible = true;
                            menu.IsEnabled = true;
                            // The fill items are hidden when the focused column is read-only, the
                            // bill is in view mode, or BillFunction marks the column as basic or
                            // as one whose fill items are hidden. The grid must have a focused
                            // column here.
                            if ((Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.MS_ViewSearch
                            || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn)))
                            {
                                menu.IsVisible = false;
                                menu.IsEnabled = false;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        protected override void LoadBillData(IHashObject billData)
        {
            // The first entry of "ndxData" is the header row. The details list is loaded
            // separately below.
            base.LoadBillData(billData);
            HashObject main = (HashObject)billData.GetValue<System.Collections.IList>("ndxData")[0];
            this.Form.edtBillDate.Text = main.GetValue<string>("date");
            this.Form.edtBillNumber.Text = main.GetValue<string>("number");
            // An ID is kept only when its display name is non-empty, so a bill with an employee ID
            // but no name shows an empty selection with an empty value.
            this.Form.edtEType.Value = string.IsNullOrEmpty(main.GetValue<string>("efullname")) ? "" : main.GetValue<string>("etypeid");
            this.Form.edtEType.Text = main.GetValue<string>("efullname");
            this.Form.edtDType.Value = string.IsNullOrEmpty(main.GetValue<string>("dfullname")) ? "" : main.GetValue<string>("projectid");
            this.Form.edtDType.Text = main.GetValue<string>("dfullname");
            this.Form.edtSummary.Text = main.GetValue<string>("summary");
            this.LoadUserDefineData(main);
            this.Form.edtOType.Value = string.IsNullOrEmpty(main.GetValue<string>("ofullname")) ? "" : main.GetValue<string>("otypeid");
            this.Form.edtOType.Text = main.GetValue<string>("ofullname");
            // The organization's difatype is kept in the editor's Tag, or "0" when there is no
            // organization. DisposeBillData reads it back with AppUtils.ToInt32 when saving.
            this.Form.edtOType.Tag = string.IsNullOrEmpty(main.GetValue<string>("ofullname")) ? "0" : main.GetValue<string>("difatype");
            FBills.inputno = main.GetValue<string>("inputno");
            // The original date, number, input name and timestamp are kept in BillOldBillInfo.
            // FormatBillXml sends this timestamp back for every state except temp-saved.
            BillOldBillInfo.obDate = main.GetValue<string>("date");
            BillOldBillInfo.obNumber = main.GetValue<string>("number");
            BillOldBillInfo.obInputName = main.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = main.GetValue<int>("timestamp");
            // Only the value 1 marks an auto-built bill; any other value, including a missing one
            // read as 0, leaves Modify available.
            isAutoBuild = main.GetValue<int>("isautobuild") == 1;
            AuditLeveal = main.GetValue<int>("auditleveal");
            // The bill state is set from the draft flag before the details are loaded, so the
            // later steps see the loaded bill's state.
            ReSetBillState(main.GetValue<int>("draft"));
            System.Collections.IList details = billData.GetValue<System.Collections.IList>("details");
            // The details go to the XML builder wrapped as a one-element array, and the same list
            // is shown in the grid.
            FBillXml.SetBackDetailData(new System.Collections.IList[] { details });
            Form.MainGrid.Refresh(details);
            AfterLoadBill(main.GetValue<int>("draft"));
        }

        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            // The base formats first. Then the current state is copied into the builder before the
            // XML is produced.
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            // A temp-saved bill sends timestamp 0, and any other state sends the timestamp read at
            // load. For example, a bill loaded with timestamp 42 and saved while audited sends 42.
            if (BillState != TBillState.BS_TempSaved)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;
            // Produces all the XML from the process type, the bill data and the serial info loaded
            // for it.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        protected override BillData DisposeBillData(BillData billData)
        {
            // Starts from the base result, then sets header totals and rewrites every detail row.
            BillData data = base.DisposeBillData(billData);
            // The period is the month of the bill date; a date in March gives period 3.
            data.period = data.billdate.Month;
            // The input number from the loaded bill is kept except for new, refer-new and
            // temp-saved states.
            if (BillState != TBillState.BS_AddReferBill && BillState != TBillState.BS_AddBill && BillState != TBillState.BS_TempSaved)
                data.inputno = FBills.inputno;
            // The header total is the base class's SumTotal over the grid.
            data.total = base.SumTotal;
            data.attach = 1;
            data.appoint = 1;
            // The organization is written only when its editor has a value. Value must not be
            // null, because ToString is called on it.
            if (!Form.edtOType.Value.ToString().Equals(string.Empty))
            {
                data.difatype = AppUtils.ToInt32(Form.edtOType.Tag);
                data.atypeid = Form.edtOType.Value.ToString();
            }
            // custom5 receives each detail's 1-based position as text: the first detail gets "1",
            // the second "2", and so on.
            int count = 0;
            foreach (BillDetail detail in billData.Details)
            {
                count++;
                detail.custom5 = count.ToString();
                // The prices as entered are copied into the grid* fields before price and discount
                // price are replaced with planprice below.
                detail.gridprice = detail.price;
                detail.griddiscountprice = detail.discountprice;
                detail.gridtaxprice = detail.taxprice;
                // Temp-saved rows get dlyorder 0.
                if (BillState == TBillState.BS_TempSaved)
                    detail.dlyorder = 0;
                detail.btypeid = data.btypeid;
                detail.usedtype = 1;
                detail.groupId = 0;
                // A unitrate1 of 0 becomes 1; any other value is kept.
                detail.unitrate1 = detail.unitrate1 == 0 ? 1 : detail.unitrate1;
                // Each saved row carries the plan price with every quantity zeroed. Discount 1
                // makes discounttotal equal total, and with tax 0, tax_total also equals total.
                detail.price = detail.planprice;
                detail.discountprice = detail.planprice;
                detail.qty = 0;
                detail.fzqty = 0;
                detail.toqty = 0;
                // Totals are normalized with Func.ToTotal, and the freedom fields with
                // Func.ToNumFreeDom.
                detail.total = Func.ToTotal(detail.total);
                detail.discount = 1; 
                detail.discounttotal = detail.total;
                detail.tax = 0;
                detail.taxtotal = 0;
                detail.tax_total = detail.total;
                detail.costtotal = Func.ToTotal(detail.costtotal);
                detail.invoicetotal = Func.ToTotal(detail.invoicetotal);
                detail.vchtotal = Func.ToTotal(detail.vchtotal);
                detail.gatheringtotal = Func.ToTotal(detail.gatheringtotal);
                detail.freedom14 = Func.ToNumFreeDom(detail.freedom14);
                detail.freedom15 = Func.ToNumFreeDom(detail.freedom15);
                detail.freedom16 = Func.ToNumFreeDom(detail.freedom16);
                // Bill types listed in DynamicPriceBitVchtypes round the price with
                // Func.ToTaxPrice; all others use Func.ToPrice. In both cases price, discount
                // price and tax price end up equal.
                if(BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    detail.price = Func.ToTaxPrice(detail.price);
                    detail.discountprice = detail.price;
                    detail.taxprice = detail.price;
                }
                else
                {
                    detail.price = Func.ToPrice(detail.price);
                    detail.discountprice = detail.price;
                    detail.taxprice = detail.price;
                }
            }
            return data;
        }

        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            // A price-change grid selector is built over the owning grid, the bill model and the
            // form, and it handles the product just chosen in the sender column.
            BillChangePriceGridSelector selector = new BillChangePriceGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, this.Form);
            selector.DoPtypColumnSelected(sender);
        }

        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject data = Form.MainGrid.SelectedRowData;
            SelectorColumn scolumn = sender as SelectorColumn;
            // For product code or name columns on a row without a product, the selector is limited
            // by user, restricted to leaf nodes and includes bad items. Once a product is set,
            // only the leaf-node rule applies. Both cases add the without-stop and show-child
            // options.
            if (scolumn.DataField == "pusercode" || scolumn.DataField == "pfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    scolumn.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.SL_IsLimitUser, BaseSelectOption.SL_IsOnlyLeafNode, BaseSelectOption.SL_ContiansBad };
                else
                    scolumn.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.SL_IsOnlyLeafNode };
                (scolumn.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.SL_WithOutStop);
                (scolumn.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.SL_ShowChildInvent);
            }
            else
                scolumn.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.SL_IsOnlyLeafNode };
            scolumn.SelectorPageParams["vchtype"] = FBills.vchtype;
            // The bill date is passed under both "billDate" and "billdate" with the same text.
            scolumn.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The warehouse ID is passed only when the grid has a warehouse column. It is an empty
            // string when there is no selected row or the row has no warehouse.
            bool ktypeColExists = BillFunction.CheckKtypeColExists(Form.MainGrid);
            if (ktypeColExists)
            {
                string ktypeid = data == null ? "" : data.GetValue<string>("ktypeid");
                scolumn.SelectorPageParams["ktypeid"] = string.IsNullOrEmpty(ktypeid) ? "" : ktypeid;
            }
            // The filter text is sent only when the user has typed in the editor; otherwise the
            // filter is empty.
            scolumn.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            scolumn.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            scolumn.SelectorPageParams["billdate"] = billDateEdit.Text;
        }


        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // After the base check, the edit is cancelled whenever ColumnCanModify refuses the
            // column for this row.
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            string dataField = e.Column.DataField;
            IHashObject data = (IHashObject)e.RowData;
            if (!ColumnCanModify(e.Column, e.RowIndex, data))
                e.Cancel = true;
        }

        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // A refusal from the base is final. Each check below can only refuse further.
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;
            string dataField = column.DataField;
            // Until a row has a product ID, only the product and warehouse columns can be edited,
            // so the product must be picked first. Null row data is refused here for every other
            // column.
            if (dataField != "pusercode" && dataField != "pfullname" && dataField != "kusercode" && dataField != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }
            // The first and second auxiliary quantity columns defer to the BillFunction checks for
            // their row.
            if (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.CNF_Sqty2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data))
                    return false;
            }
            if (dataField.Equals(FBills.BillMainFields[TBillColumnNumField.CNF_Sqty2_1].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data))
                    return false;
            }
            // Batch number and production date are editable only when the row's CNF_Astype field
            // is 3; a missing value reads as 0 and is refused.
            if ((dataField.Equals(FBills.BillMainFields[TBillColumnNumField.CNF_BlockNo].szDataBaseName) || dataField.Equals(FBills.BillMainFields[TBillColumnNumField.CNF_ProDate].szDataBaseName))
                && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.CNF_Astype].szDataBaseName, 0) != 3)
                return false;
            else if (dataField.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.CNF_Isfuncfree].szDataBaseName, 0) == 0)
                return false;
            else if (dataField.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.CNF_Isfuncfree2].szDataBaseName, 0) == 0)
                return false;
            else if (dataField.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.CNF_IsClass3].szDataBaseName, 0) == 0)
                return false;
            else if (dataField.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.CNF_IsClass4].szDataBaseName, 0) == 0)
                return false;
            else
                return true;
        }

        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            // A set isSelector flag is used up here: it is cleared and this change event is
            // skipped once.
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = column.OwningGrid as XWGrid;
            switch (column.DataField)
            {
                case "pusercode":
                case "pfullname":
                    // When the user empties the product code or name on a row that has a product,
                    // the whole selected row is cleared.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);
                    }
                    
                    break;
                case "kusercode":
                case "kfullname":
                    // When the warehouse is emptied, its ID, code and name are blanked. The row is
                    // kept if it still has a product and cleared otherwise.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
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
                case "ct1fullname"://自定义1
                    // Emptying custom field 1 blanks its ID and name, but the row is kept.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            IHashObject data = grid.SelectedRowData;
                            data["ftypeid"] = "";
                            data["ct1fullname"] = "";
                            grid.ModifySelectedRowData(data);
                        }
                    }
                    break;
                case "ct2fullname"://自定义2
                    // Emptying custom field 2 blanks its ID and name in the same way.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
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

        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            // After the base handling, this runs only in edit mode, for a row with a product whose
            // batch flag is set and whose CNF_Astype is 3.
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            if (BillModifyState == TBillModifyState.MS_ViewSearch) return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            //库存商品\商品
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.CNF_IsBatch].szDataBaseName) == 0 || data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.CNF_Astype].szDataBaseName) != 3)
                return;
            //行号
            int AOldRow = ARow;
            // selectRow stays at the row the user started on. AOldRow moves down as extra rows are
            // inserted below it.
            int selectRow = AOldRow;
            // Records whether the starting row has already received a picked batch, either by
            // matching or by being filled.
            bool hasRefreshSelectRow = false;
            //仓库
            string ktypeid = "";
            // The picker is filtered by warehouse only when the grid has a warehouse column and
            // the row has a warehouse.
            bool ktypeColExists = BillFunction.CheckKtypeColExists(AGrid);
            if (ktypeColExists)
                ktypeid = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? ktypeid : data.GetValue<string>("ktypeid");
            //调用选仓库存货界面
            IHashObject param = new HashObject();
            // The picker is opened in batch style for this product. The other filters are empty
            // and quantity input is hidden.
            param["style"] = TSelectPStyle.PS_Block;
            param["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.CNF_Ptypeid].szDataBaseName);
            param["ktypeid"] = ktypeid;
            param["btypeid"] = "";
            param["custom1"] = "";
            param["custom2"] = "";
            param["custom3"] = "";
            param["custom4"] = "";
            param["pstypeid"] = "";
            param["ShowInputQty"] = false;
            //关联单据的真实单据类型
            param["vchtype"] = FBills.realvchtype;
            param["billdate"] = billDateEdit.Text;
            StocksGoodsAction action = new StocksGoodsAction();
            action.PageParams = param;
            action.Form.ShowModal();
            // The result handler writes the picked batches back into the grid.
            action.OnSelected += delegate(HiddenField result)
            {
                HashObjectList list = (HashObjectList)result.Value;
                // With a single pick, the selected row takes the warehouse, custom fields, class
                // IDs and batch number, and formulas are recalculated from the batch column for
                // that row.
                if (list.Count == 1)
                {
                    if (BillFunction.CheckKtypeColExists(AGrid))
                    {
                        data["ktypeid"] = list[0].GetValue<string>("ktypeid");
                        data["kusercode"] = list[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = list[0].GetValue<string>("ktypeid_kfullname");
                    }

                    // Each optional field is copied only when its column field name is configured
                    // for the grid.
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CNF_ChiDiff1].szDataBaseName))
                    {
                        data["ftypeid"] = list[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = list[0].GetValue<string>("ftypeid_ffullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CNF_ChiDiff2].szDataBaseName))
                    {
                        data["stypeid"] = list[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = list[0].GetValue<string>("stypeid_sfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CNF_ClassPTypeId3].szDataBaseName))
                        data["c3typeid"] = list[0].GetValue<string>("c3typeid");
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CNF_ClassPTypeId4].szDataBaseName))
                        data["c4typeid"] = list[0].GetValue<string>("c4typeid");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.CNF_BlockNo].szDataBaseName] = list[0].GetValue<string>("blockno");
                    AGrid.ModifySelectedRowData(data);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.CNF_BlockNo].szDataBaseName, AGrid.SelectedRowIndex);
                }
                else
                {
                    // With several picks, each one either matches an existing row, fills the
                    // starting row if that row is still unfilled, or is inserted as a copy of the
                    // starting row.
                    for (int i = 0; i < list.Count; i++)
                    {
                        bool isInNdx = false;
                        // The copy of the starting row's data, with dlyorder reset to 0, is the
                        // template for any inserted row.
                        IHashObject newList = data.Clone();
                        newList["dlyorder"] = 0;
                        IHashObject nmap = list[i];
                        TBillBlockNoInfo info = new TBillBlockNoInfo();
                        info.PtypeId = nmap.GetValue<string>("ptypeid", "");
                        info.KtypeId = nmap.GetValue<string>("ktypeid", "");
                        info.UserDefined01 = "";
                        info.UserDefined02 = "";
                        info.UserDefined03 = "";
                        info.UserDefined04 = "";
                        // Without a warehouse column the pick's warehouse is compared as "", so
                        // matching relies on the product and batch number.
                        if (!BillFunction.CheckKtypeColExists(AGrid))
                            info.KtypeId = "";
                        for (int AInt = 0; AInt <= AGrid.RecordCount - 1; AInt++)
                        {
                            IHashObject gridData = AGrid.GetRowData(AInt);
                            if (gridData == null) continue;
                            string ptypeId = gridData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.CNF_Ptypeid].szDataBaseName, "");
                            string ktypeId = gridData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.CNF_Ktypeid].szDataBaseName, "");
                            string blockNo = gridData.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.CNF_BlockNo].szDataBaseName, "");
                            // A row matches when its product ID, warehouse ID and batch number all
                            // equal the pick's. The first match ends the scan.
                            if (info.PtypeId.Equals(ptypeId) && info.KtypeId.Equals(ktypeId)
                                && nmap.GetValue<string>("blockno").Equals(blockNo))
                            {
                                // The matching row is rewritten with its own data and the pick is
                                // marked as found. If the match is the starting row, that row
                                // counts as filled.
                                AGrid.ModifyRowData(AInt, gridData, true);
                                isInNdx = true;
                                if (AInt == selectRow)
                                    hasRefreshSelectRow = true;
                                break;
                            }
                        }
                        if (!isInNdx)
                        {
                            // The first pick that matches no row is written into the starting row.
                            if (!hasRefreshSelectRow)
                            {
                                IHashObject select = AGrid.GetRowData(selectRow);
                                select[AGrid.CMVchNumbers[TBillColumnNumField.CNF_BlockNo].szDataBaseName] = nmap.GetValue<string>("blockno");
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    select["ktypeid"] = nmap.GetValue<string>("ktypeid");
                                    select["kusercode"] = nmap.GetValue<string>("ktypeid_kusercode");
                                    select["kfullname"] = nmap.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CNF_ChiDiff1].szDataBaseName))
                                {
                                    select["ftypeid"] = nmap.GetValue<string>("ftypeid");
                                    select["ct1fullname"] = nmap.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CNF_ChiDiff2].szDataBaseName))
                                {
                                    select["stypeid"] = nmap.GetValue<string>("stypeid");
                                    select["ct2fullname"] = nmap.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CNF_ClassPTypeId3].szDataBaseName))
                                    select["c3typeid"] = nmap.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CNF_ClassPTypeId4].szDataBaseName))
                                    select["c4typeid"] = nmap.GetValue<string>("c4typeid");
                                AGrid.ModifyRowData(selectRow, select, true);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.CNF_BlockNo].szDataBaseName, selectRow);
                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    newList["ktypeid"] = nmap.GetValue<string>("ktypeid");
                                    newList["kusercode"] = nmap.GetValue<string>("ktypeid_kusercode");
                                    newList["kfullname"] = nmap.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CNF_ChiDiff1].szDataBaseName))
                                {
                                    newList["ftypeid"] = nmap.GetValue<string>("ftypeid");
                                    newList["ct1fullname"] = nmap.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CNF_ChiDiff2].szDataBaseName))
                                {
                                    newList["stypeid"] = nmap.GetValue<string>("stypeid");
                                    newList["ct2fullname"] = nmap.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CNF_ClassPTypeId3].szDataBaseName))
                                    newList["c3typeid"] = nmap.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.CNF_ClassPTypeId4].szDataBaseName))
                                    newList["c4typeid"] = nmap.GetValue<string>("c4typeid");
                                newList[AGrid.CMVchNumbers[TBillColumnNumField.CNF_BlockNo].szDataBaseName] = nmap.GetValue<string>("blockno");
                                // Later unmatched picks are inserted at AOldRow, formulas are
                                // recalculated at AOldRow + 1, and AOldRow advances. For a start
                                // at row 4 with picks A, B and C matching nothing: A fills row 4,
                                // B is inserted at 4 and recalculated at 5, then C is inserted at
                                // 5 and recalculated at 6.
                                AGrid.InsertForceRowData(AOldRow, newList);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.CNF_BlockNo].szDataBaseName, AOldRow + 1);
                                AOldRow++;
                            }

                        }
                    }
                }
                // When asked, focus moves to the next editable column after the batch column, if
                // there is one.
                if (ASelectNextCol)
                {
                    Column column = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (column != null)
                        column.Focus();
                }
                // Any pick puts the bill back into add state.
                BillModifyState = TBillModifyState.MS_AddBill;
            };
        }

        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject data = Form.MainGrid.SelectedRowData;
            // The column's existing params object is reused when present, so the options written
            // here stay on the column after this call.
            IHashObject param = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            // Same option rules as the product selector button handler, but only vchtype and the
            // typed filter are added here, with no dates or warehouse.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    param["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.SL_IsLimitUser, BaseSelectOption.SL_IsOnlyLeafNode, BaseSelectOption.SL_ContiansBad };
                else
                    param["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.SL_IsOnlyLeafNode };
                (param["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.SL_WithOutStop);
                (param["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.SL_ShowChildInvent);
            }
            else
                param["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.SL_IsOnlyLeafNode };
            param["vchtype"] = FBills.vchtype;
            param["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return param;
        }

        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The type code and main grid are set before base.DoFormLoading, so the base loading
            // sees this bill's grid and type.
            FBills.vchtype = 57;
            billMainGrid = this.Form.MainGrid;
            base.DoFormLoading(sender, e);
        }

        public void SetReportName(CMReportAction action)
        {
            // Print and report code receive a fixed report name for this bill.
            action.CMReportName = "\u8c03\u4ef7\u5355";
        }

        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject data = grid.GetRowData(nRow);
            // A row counts as empty when it has no data or its product ID field is empty, whatever
            // the other columns hold.
            return data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.CNF_Ptypeid].szDataBaseName));
        }

        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Row calculation is handed entirely to BillNotCalcGridCalc.CalcBillRow with the same
            // arguments.
            BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
        }


    }
}
