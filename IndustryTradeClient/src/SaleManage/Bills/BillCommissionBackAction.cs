/*
 * Drives the commission-return bill form. It sets the bill type, binds the form's controls into
 * the bill machinery inherited from BillParentAction, loads saved bills or rows pulled from sales
 * bills, and prepares grid data for saving. Data enters Form.MainGrid through LoadBillData or
 * LoadBillDataFromOther. On save, DisposeBillData normalises every detail row, and FormatBillXml
 * passes the result and the rebuilt serial-number records to FBillXml. SetButtonEnable recomputes
 * button and menu availability from BillModifyState, BillState, the audit setting and the user's
 * rights, while grid event handlers keep each row's ids, batches, units and quantities consistent
 * through BillCalc.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Bills;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills;
using Carpa.Collections;
using IndustryTradeServer.SaleManage.Bills.Proxy;
using Carpa.Net;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using CommonClient.Selector;
using Galbenia.Windows.Gaml;
using CommonClient.CommonBox;
using CommonClient.Common;
using ClientCommonLibrary.Bills.Common;
using IndustryTradeClient.SaleManage.Bills.BillCheck;
using CommonClient.Bills.BillByVchTypeSelecor;
using IndustryTradeClient.SaleManage.Bills.BillSelector;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// The generic arguments tie this action to BillCommissionBackForm, which CreateForm builds,
    /// and to BillCommissionBackServiceProxy. It also serves as the ColumnSelectorPageParams and
    /// BillFillFuncs provider for the grid.
    /// </summary>
    public class BillCommissionBackAction : BillParentAction<BillCommissionBackForm, BillCommissionBackServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        #region override function

        /// <summary>
        /// The bill type is set before base.Initialize runs. The title and its label then come from
        /// FBills.realvchtype. AutoBuildSelf is called last, so it sees whatever FBills.openType is
        /// in effect after ProcessBillOpenType.
        /// </summary>
        public override void Initialize()
        {
            FBills.vchtype = (Int32)ClientCommonLibrary.Bills.Common.TBillVchType.BillCommissionBack;
            base.Initialize();
            Form.Title = GlobalStaticParams.GetBillName(FBills.realvchtype);
            Form.LbTitle.Text = Form.Title;
            // The label's Tag holds a TLabelWordColor value rather than text.
            Form.LbTitle.Tag = TLabelWordColor.blue;

            // The bill starts in the New edit state. SetButtonEnable, the popup menu and the cell
            // editors all branch on BillModifyState, so this value decides what the empty form
            // allows.
            BillModifyState = TBillModifyState.New;
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);

            ProcessBillOpenType();
            AutoBuildSelf();
        }

        /// <summary>
        /// Opening the form with BuildOthersBill pre-fills it from the record passed in
        /// PageParams["ndxData"]. Any other open type leaves the form empty.
        /// </summary>
        private void AutoBuildSelf()
        {
            if (FBills.openType == TBillOpenType.BuildOthersBill)
            {
                // openType is reset to None first, so this automatic load happens once even if the
                // method is reached again.
                FBills.openType = TBillOpenType.None;
                // The load is queued on the form's dispatcher rather than run inline, so it
                // executes after Initialize and the current UI work have finished and the grid
                // exists.
                Form.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Only the first element of the ndxData list is read. Its vchtype becomes the
                    // source bill type for remarks and BillSourceInfo, and its summary, defaulting
                    // to "", fills the summary box after the rows are loaded.
                    var ndxData = (HashObject)((IList)PageParams["ndxData"])[0];
                    LoadBillDataFromOther(PageParams, ndxData.GetValue<int>("vchtype"));
                    if (ndxData != null)
                    {
                        Form.edtSummary.Text = ndxData.GetValue<string>("summary", "");
                    }
                }));
            }
        }

        /// <summary>
        /// Adds nothing to the base clearing. It is kept as the override point for this bill.
        /// </summary>
        protected override void ClearBillData()
        {
            base.ClearBillData();
        }

        /// <summary>
        /// Creates the XML formatter and the checker for this bill after the base classes are set.
        /// LoadBillData and FormatBillXml rely on FBillXml, so it must exist before any bill is
        /// loaded or saved.
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            FBillXml = new CommonClient.Bills.BillsXml.SaleManage.BillCommissionBackXml(this.FBills.vchtype);
            FBillChecker = new IndustryTradeClient.SaleManage.Bills.BillCheck.BillCommissionBackChecker(FBills,Form);
        }

        /// <summary>
        /// Points the shared base fields at this form's controls. Later code reads them directly,
        /// for example billDateEdit.Text in the selector parameters.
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
        /// Recomputes every button and menu state from BillModifyState (what the user is doing),
        /// BillState (where the saved bill stands), BillUseAuditing, PowerDetail rights,
        /// FBills.isEndState, isEndPeriod, FIsLastYear and FIsRejected. Later assignments narrow
        /// earlier ones, so the order of the statements is part of the rules.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();

            // Save is allowed while modifying, or in Tempory mode when the stored bill is Tempory,
            // Examine or Audited. The SaveBill right is applied further down.
            Form.btnSave.MainBtnEnable = ((BillModifyState == TBillModifyState.Modify) || (BillModifyState == TBillModifyState.Tempory &&
                (BillState == TBillState.Tempory || BillState == TBillState.Examine || BillState == TBillState.Audited)));
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Cancel is the marker for an edit in progress. Modify and Delete below both require
            // it to be disabled.
            Form.btnCancel.IsEnabled = (BillModifyState == TBillModifyState.Tempory || BillModifyState == TBillModifyState.Modify);
            if (BillUseAuditing)
            {
                // By De Morgan's law this reads: save-to-draft is on when Save is on, or the state
                // is Tempory, Audited, NewAudit or Examine. For example, a Tempory bill with Save
                // disabled still allows saving to draft.
                Form.meSaveToDraft.IsEnabled = !(!Form.meSaveBill.IsEnabled && BillState != TBillState.Tempory && BillState != TBillState.Audited && BillState != TBillState.NewAudit) || BillState == TBillState.Examine;
                // The Modify button is built in three steps. The first step needs Examine plus the
                // Auditing right, or Tempory plus the CancelAuditing right.
                Form.btnModify.IsEnabled = (BillState == TBillState.Examine && PowerDetail.Detail[FuncDetailPowers.Auditing]) || (BillState == TBillState.Tempory && PowerDetail.Detail[FuncDetailPowers.CancelAuditing]);
                // The second step also requires that no edit is in progress and that the bill is
                // not in an end state.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                // The third step also requires that the form is in Auditing mode and the state is
                // still Examine or Tempory.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.Examine || BillState == TBillState.Tempory) && BillModifyState == TBillModifyState.Auditing;
            }
            else
            {
                // Without auditing this reduces to: draft is on when (Save is on and the state is
                // not NewAudit), or the state is Tempory or Audited.
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled || BillState == TBillState.NewAudit) && BillState != TBillState.Tempory) || BillState == TBillState.Audited;
                // Without auditing, Examine and Audited bills need the Auditing right to be
                // reopened, and Tempory bills need CancelAuditing.
                Form.btnModify.IsEnabled = (BillState == TBillState.Examine || BillState == TBillState.Audited) && PowerDetail.Detail[FuncDetailPowers.Auditing] ||
                                            BillState == TBillState.Tempory && PowerDetail.Detail[FuncDetailPowers.CancelAuditing];
                // Besides the state rules, Modify also needs no edit in progress, one of the two
                // audit rights, and no end state.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.Auditing] || PowerDetail.Detail[FuncDetailPowers.CancelAuditing]) && !FBills.isEndState;
                // Finally, Modify is limited to Audited or Tempory bills viewed in Auditing mode.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.Audited || BillState == TBillState.Tempory) && BillModifyState == TBillModifyState.Auditing;
            }

            // An audited bill that is not an opening (initial) bill cannot be reopened once
            // isEndPeriod is set. Initial bills skip this check.
            if (BillState == TBillState.Audited && !IsIniBill()) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            // Building a follow-up bill needs an audited bill viewed in Auditing mode.
            Form.btnBuildBill.IsEnabled = BillState == TBillState.Audited && BillModifyState == TBillModifyState.Auditing && BillState == TBillState.Audited;

            // Whatever the state rules allowed, saving also needs the SaveBill right. The menu
            // item is re-synced with the button afterwards.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.SaveBill];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;

            // Delete needs no edit in progress, one of the listed saved states and the DeleteBill
            // right. A New bill never qualifies, because New is not in the list.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && (BillState == TBillState.Examine || BillState == TBillState.Tempory || BillState == TBillState.NewAudit || BillState == TBillState.Audited || BillState == TBillState.ProcessAudit) && PowerDetail.Detail[FuncDetailPowers.DeleteBill];

            // Loading rows from another bill is possible in every editing mode (New, Tempory,
            // Modify) but not while only viewing in Auditing mode.
            Form.btnLoadFromOther.IsEnabled = (BillModifyState == TBillModifyState.Tempory || BillModifyState == TBillModifyState.Modify) || BillModifyState == TBillModifyState.New;

            // Printing needs the Printing right and a bill that has been loaded, meaning any mode
            // other than New or None.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.Printing] && BillModifyState != TBillModifyState.New && BillModifyState != TBillModifyState.None && PowerDetail.Detail[FuncDetailPowers.Printing];

            // Viewing the voucher needs the PrintVoucher right, Auditing mode and one of the
            // posted-like states listed.
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.PrintVoucher] && BillModifyState == TBillModifyState.Auditing && (BillState == TBillState.Audited || BillState == TBillState.RollBack || BillState == TBillState.PricingAudited || BillState == TBillState.Intf || BillState == TBillState.NotVoucher);

            if (BillUseAuditing)
            {
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                // Audit is available for Examine or NewAudit bills in Auditing mode. Un-audit
                // applies to Audited or NewAudit bills, and re-audit to Examine, Audited or
                // NewAudit bills. None of them applies once the bill is in an end state.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.Auditing && (BillState == TBillState.Examine || BillState == TBillState.NewAudit) && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.Auditing && (BillState == TBillState.Audited || BillState == TBillState.NewAudit) && !FBills.isEndState;
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.Auditing && (BillState == TBillState.Examine || BillState == TBillState.Audited || BillState == TBillState.NewAudit) && !FBills.isEndState;
            }
            else Form.btnAuditing.IsVisible = false;
            // The customer edit stays locked on an audited bill even after it is reopened for
            // modification. Otherwise it is locked only while viewing. The warehouse edit simply
            // follows the viewing mode.
            if (BillState == TBillState.Audited) Form.edtBType.IsReadOnly = true;
            else
            Form.edtBType.IsReadOnly = BillModifyState == TBillModifyState.Auditing;
            Form.edtKType.IsReadOnly = BillModifyState == TBillModifyState.Auditing;

            //去年数据不能修改
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            // Rejected bills additionally lose the audit button and both audit menu entries,
            // although Modify stays governed by the last-year check alone.
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }

        /// <summary>
        /// Binds each bill title property to its edit control through Controls, so the shared title
        /// logic can read and fill the date, number, header type ids, summary and the sixteen
        /// user-defined fields.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;
            FBills.BillTitles[TBillTitleProperty.Date].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.Number].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.BTypeId].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.DTypeId].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.ETypeId].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.KTypeId].Controls = Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.Summary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.UserDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.UserDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.UserDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.UserDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.UserDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.UserDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.UserDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.UserDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.UserDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.UserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.UserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.UserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.UserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.UserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.UserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.UserDefined16].Controls = Form.edtUserDefined16;
        }

        /// <summary>
        /// The top image-button panel goes into the user-defined panel when one was built, and into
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
        /// Copies the configured displayName of each user-defined title onto its edit's label after
        /// the base titles are set. The label text therefore comes from bill configuration, not
        /// from the form file.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.UserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.UserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.UserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.UserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.UserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.UserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.UserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.UserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.UserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.UserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.UserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.UserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.UserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.UserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.UserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.UserDefined16].displayName;
        }

        /// <summary>
        /// Builds the main grid's context menu from scratch without calling the base. The Tag on
        /// each item is the TBillPopupItem value that DoMainGridPopopMenuLoaded switches on.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            var pt = new MenuItem();
            pt.Text = "存货";
            pt.Tag = TBillPopupItem.SelectPtype;
            pt.BeginGroup = true;
            pt.Click += DoPtypeMenuClick;
            e.PopupMenu.Items.Add(pt);
            pt = new MenuItem();
            pt.Text = "存货图片";
            // The picture item reuses the SelectPtype tag, so the enabling switch in
            // DoMainGridPopopMenuLoaded leaves it alone, as it does the plain product item.
            pt.Tag = TBillPopupItem.SelectPtype;
            pt.Click += (o, deleventargs) =>
            {
                DoPtypePictureMenuClick(o, deleventargs);
            };
            e.PopupMenu.Items.Add(pt);
            // The serial-number item is added only for serial-number bills. IsSerialNoBill returns
            // true here but is virtual.
            if (IsSerialNoBill())
            {
                pt = new MenuItem();
                pt.Text = "序列号";
                pt.Tag = TBillPopupItem.SerialNo;
                pt.Click += DobtnSerialNoClick;
                e.PopupMenu.Items.Add(pt);
            }
            pt = new MenuItem();
            pt.Text = "前插一行";
            pt.Tag = TBillPopupItem.InsertRow;
            pt.BeginGroup = true;
            pt.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(pt);
            pt = new MenuItem();
            pt.Text = "后插一行";
            pt.Tag = TBillPopupItem.AddRow;
            pt.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(pt);
            pt = new MenuItem();
            pt.Text = "删除一行";
            pt.Tag = TBillPopupItem.DeleteRow;
            pt.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(pt);

            pt = new MenuItem();
            pt.Text = "整列填充";
            pt.BeginGroup = true;
            pt.Tag = TBillPopupItem.AllRowFill;
            pt.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(pt);
            pt = new MenuItem();
            pt.Text = "空白填充";
            pt.Tag = TBillPopupItem.EmptyRowFill;
            pt.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(pt);
            pt = new MenuItem();
            pt.Text = "整列清空";
            pt.Tag = TBillPopupItem.AllRowClear;
            pt.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(pt);
        }

        /// <summary>
        /// Runs after the menu is built and adjusts the items by tag. Items whose Tag is not a
        /// TBillPopupItem, or whose tag is not listed in the switch, keep their current state.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);

            foreach (MenuItem menuitem in e.PopupMenu.Items)
            {
                if (menuitem.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)menuitem.Tag)
                    {
                        case TBillPopupItem.InsertRow:
                        case TBillPopupItem.AddRow:
                        case TBillPopupItem.DeleteRow:
                            // While viewing in Auditing mode, rows cannot be inserted or deleted.
                            menuitem.IsEnabled = BillModifyState != TBillModifyState.Auditing;
                            break;
                        case TBillPopupItem.AllRowFill:
                        case TBillPopupItem.EmptyRowFill:
                        case TBillPopupItem.AllRowClear:
                            menuitem.IsVisible = true;
                            menuitem.IsEnabled = true;
                            // The fill and clear items are hidden, not just disabled, when the
                            // focused column is read-only, the bill is being viewed, the column is
                            // a basic column, or BillFunction.AllHideFillColumn reports it as
                            // excluded from filling.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.Auditing
                                || ClientCommonLibrary.Bills.Common.BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn)
                                || ClientCommonLibrary.Bills.Common.BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                menuitem.IsVisible = false;
                                menuitem.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the header from the first ndxData record, records the source and old-bill
        /// information used later by saving, then loads the details and serial numbers into the
        /// grid. The ordering matters: FBillXml receives the detail list before the grid shows it,
        /// and AfterLoadBill runs last with the draft flag.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            var masterData = billData.GetValue<IList>("ndxData")[0] as HashObject;
            Form.edtBillDate.Text = masterData.GetValue<string>("date");
            Form.edtBillNumber.Text = masterData.GetValue<string>("number");
            // Each header id is kept only when its full name came back non-empty. For example,
            // bfullname "" gives an empty Value even if btypeid is set, so the edit never holds an
            // id without a visible name. Projects use projectid as their id.
            Form.edtBType.Value = string.IsNullOrEmpty(masterData.GetValue<string>("bfullname"))? "": masterData.GetValue<string>("btypeid");
            Form.edtBType.Text = masterData.GetValue<string>("bfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(masterData.GetValue<string>("efullname"))?"": masterData.GetValue<string>("etypeid");
            Form.edtEType.Text = masterData.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(masterData.GetValue<string>("dfullname"))? "": masterData.GetValue<string>("projectid");
            Form.edtDType.Text = masterData.GetValue<string>("dfullname");
            Form.edtKType.Value = string.IsNullOrEmpty(masterData.GetValue<string>("kfullname"))? "" : masterData.GetValue<string>("ktypeid");
            Form.edtKType.Text = masterData.GetValue<string>("kfullname");
            Form.edtSummary.Text = masterData.GetValue<string>("summary");
            LoadUserDefineData(masterData);

            // inputno is kept on FBills because DisposeBillData writes it back only for bills past
            // the New, Tempory and Modify states.
            FBills.inputno = masterData.GetValue<string>("inputno");
            BillSourceInfo.bsiVchtype = masterData.GetValue<int>("sourcevchtype");
            BillSourceInfo.bsiVchCode = masterData.GetValue<int>("sourcevchcode");
            BillOldBillInfo.obDate = masterData.GetValue<string>("date");
            BillOldBillInfo.obNumber = masterData.GetValue<string>("number");
            BillOldBillInfo.obInputName = masterData.GetValue<string>("inputname");
            // The stored timestamp becomes FBillXml.TimeStamp on the next save of a non-Tempory
            // bill, tying the save to the version that was loaded.
            BillOldBillInfo.obTimeStamp = masterData.GetValue<int>("timestamp");
            AuditLeveal = masterData.GetValue<int>("auditleveal");
            // The draft value decides BillState. The same value is passed to AfterLoadBill at the
            // end.
            ReSetBillState(masterData.GetValue<int>("draft"));

            var detailData = billData.GetValue<IList>("details");
            FBillXml.SetBackDetailData(new IList[] { detailData });
            Form.MainGrid.Refresh(detailData);
            // serialdata may be missing, so it defaults to null. The second argument is passed as
            // true, as in LoadBillDataFromOther.
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null), true);
            // RefreshGridData runs after the grid is filled, so every loaded product row gets its
            // unit fields reset.
            RefreshGridData();
            AfterLoadBill(masterData.GetValue<int>("draft"));
        }

        /// <summary>
        /// Walks every grid row and re-applies ResetUnit followed by ModifyRowData, which writes
        /// the row back. Rows that are missing or have no product id are skipped, so blank trailing
        /// rows stay untouched.
        /// </summary>
        private void RefreshGridData()
        {
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject data = Form.MainGrid.GetRowData(i);
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName)))
                    continue;
                ResetUnit(Form.MainGrid, data);
                Form.MainGrid.ModifyRowData(i, data, true);
            }
        }

        /// <summary>
        /// FBillXml gets the current state and a timestamp. Tempory bills send 0; other states send
        /// the timestamp remembered from LoadBillData. The serial list is rebuilt from ABillData
        /// right before formatting.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            if (BillState != TBillState.Tempory)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// The base list is reused but emptied, then refilled with one TBillSerialInfo per serial
        /// number per detail row. Rows without a serialguid, rows whose manageserialno is 0, and
        /// guids absent from FBillSerialNo contribute nothing.
        /// </summary>
        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            List<TBillSerialInfo> SerialInfos = base.LoadBillSerialInfo(billData);
            SerialInfos.Clear();
            foreach (var detail in billData.Details)
            {
                // An empty serialguid means the row carries no serial numbers, so nothing is added
                // for it.
                if (string.IsNullOrEmpty(detail.serialguid))
                { }
                else
                {
                    if (detail.manageserialno == 0)
                    {
                        continue;
                    }
                    List<TBillSerialNo> guidSerialNos;
                    // FBillSerialNo maps a row's serialguid to the serial numbers entered for it.
                    // The row's ids, batch and source fields are copied onto each record.
                    if (FBillSerialNo.TryGetValue(detail.serialguid, out guidSerialNos))
                    {
                        for (int i = 0; i < guidSerialNos.Count; i++)
                        {
                            TBillSerialNo serialNo = guidSerialNos[i];
                            TBillSerialInfo serialInfo = new TBillSerialInfo();
                            serialInfo.VchCode = billData.vchcode;
                            serialInfo.VchType = FBills.realvchtype;
                            serialInfo.DlyOrder = detail.dlyorder;
                            serialInfo.PtypeId = detail.ptypeid;
                            serialInfo.KtypeId = detail.ktypeid;
                            serialInfo.Custom1 = detail.ftypeid;
                            serialInfo.Custom2 = detail.stypeid;
                            serialInfo.Custom3 = detail.c3typeid;
                            serialInfo.Custom4 = detail.c4typeid;
                            serialInfo.BlockNo = detail.blockno;
                            serialInfo.ProDate = detail.prodate;
                            serialInfo.Position = detail.position;
                            serialInfo.SN = serialNo.SerialNo;
                            serialInfo.Comment = serialNo.Comment;
                            // The direction follows the sign of the row quantity. For example, qty
                            // 5 gives InOut 1, while qty 0 or −3 gives −1.
                            if (detail.qty > 0) serialInfo.InOut = 1;
                            else serialInfo.InOut = -1;
                            serialInfo.RowNo = detail.rowNo;
                            serialInfo.UsedType = detail.usedtype;
                            serialInfo.SourceVchCode = detail.sourcevchcode;
                            serialInfo.SourceVchType = detail.sourcevchtype;
                            serialInfo.SourceDlyOrder = detail.sourcedlyorder;
                            SerialInfos.Add(serialInfo);
                        }
                    }
                }
            }
            return SerialInfos;
        }

        /// <summary>
        /// Turns the base BillData into what is saved. It sets the header period, source links and
        /// total, then normalises every detail row: sequence number, warehouse, prices copied for
        /// the grid, unit conversion to base units, and rounding. Afterwards it may copy a common
        /// row warehouse back into the header.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            var result = base.DisposeBillData(billData);
            // The period is the month number of the bill date, for example 3 for a March date.
            result.period = result.billdate.Month;
            // New, Tempory and Modify bills leave inputno as the base produced it. Other states
            // restore the value loaded with the bill.
            if (BillState != TBillState.New && BillState != TBillState.Tempory && BillState != TBillState.Modify)
                result.inputno = FBills.inputno;
            result.attach = 1;
            // The header total is SumTaxTotal, and the source links come from BillSourceInfo,
            // which LoadBillData or LoadBillDataFromOther filled.
            result.total = SumTaxTotal;
            result.sourcevchcode = BillSourceInfo.bsiVchCode;
            result.sourcevchtype = BillSourceInfo.bsiVchtype;

            int i = 0;
            string ktypeid = "";
            string kfullname = "";
            int rowktypenull = 0;
            bool isKeytype = ClientCommonLibrary.Bills.Common.BillFunction.CheckKtypeColExists(Form.MainGrid);
            foreach (var detail in billData.Details)
            {
                i++;
                // custom5 receives the 1-based position of the row in Details as text: "1", "2",
                // and so on.
                detail.custom5 = i.ToString();

                // Row warehouses are kept only when the grid has a warehouse column or the bill is
                // being viewed. Otherwise they are blanked and replaced by the header warehouse
                // two lines below.
                detail.ktypeid = (isKeytype || BillModifyState == TBillModifyState.Auditing) ? detail.ktypeid : "";
                // The grid prices are copied before any unit conversion, so the grid* fields keep
                // the prices as entered in the row's own unit.
                detail.gridprice = detail.price;
                detail.griddiscountprice = detail.discountprice;
                detail.gridtaxprice = detail.taxprice;
                detail.btypeid = result.btypeid;
                // An empty row warehouse falls back to the header's. rowktypenull therefore counts
                // rows that are still empty after this fallback.
                detail.ktypeid = detail.ktypeid.Equals(string.Empty) ? result.ktypeid : detail.ktypeid;
                detail.usedtype = 1;
                detail.groupId = 0;
                // A missing first conversion rate of 0 becomes 1 before it is used as a divisor
                // below.
                detail.unitrate1 = detail.unitrate1 == 0.0 ? 1.0 : detail.unitrate1;
                // Tempory bills save their rows with dlyorder 0.
                if (BillState == TBillState.Tempory)
                    detail.dlyorder = 0;

                // Tracks the first non-empty row warehouse together with its name, for the header
                // fill after the loop.
                if (detail.ktypeid.Equals(string.Empty))
                    rowktypenull++;
                else if (ktypeid.Equals(string.Empty))
                {
                    ktypeid = detail.ktypeid;
                    kfullname = detail.kfullname;
                }

                // Rows entered in the first auxiliary unit are converted to base units. For
                // example, unitrate1 12, qty 2 and price 24 give qty 24 and price 2. The discount
                // and tax prices are divided the same way.
                if (detail.unit == (int)ClientCommonLibrary.Bills.Common.BillUnitType.Fuzhu1)
                {
                    detail.qty = ClientCommonLibrary.Common.Func.ToQty(detail.qty) * detail.unitrate1;
                    detail.price = detail.price / detail.unitrate1;
                    detail.discountprice = detail.discountprice / detail.unitrate1;
                    detail.taxprice = detail.taxprice / detail.unitrate1;
                    var _costprice = detail.costprice / detail.unitrate1;
                    // Cost price is replaced only when the converted value exceeds 0.00001, so a
                    // zero or tiny cost keeps its original value.
                    if (_costprice > 0.00001) detail.costprice = _costprice;
                }
                else if (detail.unit == (int)ClientCommonLibrary.Bills.Common.BillUnitType.Fuzhu2)
                {
                    detail.qty = ClientCommonLibrary.Common.Func.ToQty(detail.qty) * detail.unitrate2;
                    detail.price = detail.price / detail.unitrate2;
                    detail.discountprice = detail.discountprice / detail.unitrate2;
                    detail.taxprice = detail.taxprice / detail.unitrate2;
                    var _costprice = detail.costprice / detail.unitrate2;
                    if (_costprice > 0.00001) detail.costprice = _costprice;
                }
                // The saved qty is finally taken from baseqty, rounded by Func.ToQty. The
                // auxiliary quantities and toqty are rounded the same way.
                detail.qty = ClientCommonLibrary.Common.Func.ToQty(detail.baseqty);
                detail.fzqty = ClientCommonLibrary.Common.Func.ToQty(detail.fzqty);
                detail.fzqty2 = ClientCommonLibrary.Common.Func.ToQty(detail.fzqty2);
                detail.toqty = ClientCommonLibrary.Common.Func.ToQty(detail.toqty);

                // Money fields are rounded with Func.ToTotal. The three numeric freedom fields use
                // Func.ToNumFreeDom.
                detail.total = ClientCommonLibrary.Common.Func.ToTotal(detail.total);
                detail.discounttotal = ClientCommonLibrary.Common.Func.ToTotal(detail.discounttotal);
                detail.taxtotal = ClientCommonLibrary.Common.Func.ToTotal(detail.taxtotal);
                detail.tax_total = ClientCommonLibrary.Common.Func.ToTotal(detail.tax_total);
                detail.costtotal = ClientCommonLibrary.Common.Func.ToTotal(detail.costtotal);
                detail.invoicetotal = ClientCommonLibrary.Common.Func.ToTotal(detail.invoicetotal);
                detail.vchtotal = ClientCommonLibrary.Common.Func.ToTotal(detail.vchtotal);
                detail.gatheringtotal = ClientCommonLibrary.Common.Func.ToTotal(detail.gatheringtotal);
                detail.freedom14 = ClientCommonLibrary.Common.Func.ToNumFreeDom(detail.freedom14);
                detail.freedom15 = ClientCommonLibrary.Common.Func.ToNumFreeDom(detail.freedom15);
                detail.freedom16 = ClientCommonLibrary.Common.Func.ToNumFreeDom(detail.freedom16);

                // Bill types listed in DynamicPriceBitVchtypes round prices with the tax-price
                // precision (ToTaxPrice). All others use ToPrice.
                if (ClientCommonLibrary.Bills.Common.BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    detail.price = ClientCommonLibrary.Common.Func.ToTaxPrice(detail.price);
                    detail.discountprice = ClientCommonLibrary.Common.Func.ToTaxPrice(detail.discountprice);
                    detail.taxprice = ClientCommonLibrary.Common.Func.ToTaxPrice(detail.taxprice);
                }
                else
                {
                    detail.price = ClientCommonLibrary.Common.Func.ToPrice(detail.price);
                    detail.discountprice = ClientCommonLibrary.Common.Func.ToPrice(detail.discountprice);
                    detail.taxprice = ClientCommonLibrary.Common.Func.ToPrice(detail.taxprice);
                }
            }
            // When the header warehouse is empty or its edit shows no text, and every row ended up
            // with a warehouse, the header takes the first row's warehouse on both the form and
            // the result. For example, rows with K1 and K2 leave the header K1, while a single
            // empty row prevents the fill.
            if ((result.ktypeid.Equals(string.Empty)
                || string.IsNullOrEmpty(Form.edtKType.Text)) && rowktypenull == 0 && !string.IsNullOrEmpty(ktypeid))
            {
                Form.edtKType.Value = ktypeid;
                Form.edtKType.Text = kfullname;
                result.ktypeid = ktypeid;
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Holds the customer id taken from the first source row in LoadBillDataFromOther.
        /// </summary>
        private string oldBTypeId = "";

        public BillCommissionBackAction(BillCommissionBackForm form)
            : base(form)
        {
        }

        public BillCommissionBackAction()
            : base()
        {
        }

        /// <summary>
        /// The form is read from the GAML layout file at the given path.
        /// </summary>
        protected override BillCommissionBackForm CreateForm()
        {
            return GamlReader.LoadForm<BillCommissionBackForm>("SaleManage/Bills/BillCommissionBack.gaml");
        }

        /// <summary>
        /// After the base initialisation, a BillCommissionBackGridSelector for the owning grid
        /// applies this bill's handling of the selected product column.
        /// </summary>
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            BillCommissionBackGridSelector selector = new BillCommissionBackGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, Form);
            selector.DoPtypColumnSelected(sender);
        }

        /// <summary>
        /// Fills the selector's page parameters before the product or other selector column opens.
        /// This includes the option list, which changes with the column and with whether the row
        /// already has a product.
        /// </summary>
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            SelectorColumn CurrentColumn = sender as SelectorColumn;
            if (CurrentColumn.DataField == "pusercode" || CurrentColumn.DataField == "pfullname")
            {
                // On a row without a product, the product picker offers sale cost price, the last
                // five records and date checking. On a row that already has one, only recent
                // records are offered. Both cases add ptypeRows and intf.
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    CurrentColumn.SelectorPageParams["SelectOption"] = new List<ClientCommonLibrary.Common.BaseSelectOption>()
                                { ClientCommonLibrary.Common.BaseSelectOption.SaleCostPrice, ClientCommonLibrary.Common.BaseSelectOption.Recent5Records, 
                                  ClientCommonLibrary.Common.BaseSelectOption.CheckDate };
                else
                    CurrentColumn.SelectorPageParams["SelectOption"] = new List<ClientCommonLibrary.Common.BaseSelectOption>()
                                { ClientCommonLibrary.Common.BaseSelectOption.Recent5Records };
                (CurrentColumn.SelectorPageParams["SelectOption"] as List<ClientCommonLibrary.Common.BaseSelectOption>).Add(ClientCommonLibrary.Common.BaseSelectOption.ptypeRows);
                (CurrentColumn.SelectorPageParams["SelectOption"] as List<ClientCommonLibrary.Common.BaseSelectOption>).Add(ClientCommonLibrary.Common.BaseSelectOption.intf);
            }
            else
                CurrentColumn.SelectorPageParams["SelectOption"] = new List<ClientCommonLibrary.Common.BaseSelectOption>()
                                { ClientCommonLibrary.Common.BaseSelectOption.Recent5Records };
            (CurrentColumn.SelectorPageParams["SelectOption"] as List<ClientCommonLibrary.Common.BaseSelectOption>).Add(ClientCommonLibrary.Common.BaseSelectOption.FuZhu);
            // Every column's option list gets FuZhu appended after the column-specific options.
            // SelectorPageParams, which is otherwise similar, does not add it.
            CurrentColumn.SelectorPageParams["vchtype"] = FBills.vchtype;
            CurrentColumn.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The row's warehouse is used only when the grid has a warehouse column and the
            // selected row has one. Otherwise the header warehouse edit's Value is passed.
            CurrentColumn.SelectorPageParams["ktypeid"] = !(ClientCommonLibrary.Bills.Common.BillFunction.CheckKtypeColExists(Form.MainGrid) && rowData != null && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid"))) ? Form.edtKType.Value : rowData.GetValue<string>("ktypeid");
            CurrentColumn.SelectorPageParams["btypeid"] = Form.edtBType.Value;
            // The filter is the typed text only when the edit's text changed, so opening the
            // picker without typing passes an empty filter.
            CurrentColumn.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            CurrentColumn.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            // The bill date is passed under both "billDate" and "billdate".
            CurrentColumn.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        /// <summary>
        /// Cancels the edit whenever ColumnCanModify rejects the column for this row. The grid and
        /// field-name locals are not used afterwards.
        /// </summary>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            string currFieldName = e.Column.DataField;
            IHashObject data = (IHashObject)e.RowData;

            if (!ColumnCanModify(e.Column, e.RowIndex, data))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns false as soon as a rule rejects the column. The rules are: the base check;
        /// columns other than product and warehouse code/name need a product on the row; auxiliary
        /// quantities need the BillFunction checks; batch, date, position and custom columns are
        /// locked on rows with a positive sourcedlyorder; and each of those columns is locked when
        /// its enabling freedom flag is 0.
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data)) return false;
            string temp_DataField = column.DataField;
            // A row without a product id accepts input only in the product and warehouse code or
            // name columns, so the user must pick a product first. A null row is treated the same
            // way.
            if (temp_DataField != "pusercode" && temp_DataField != "pfullname" && temp_DataField != "kusercode" &&
                temp_DataField != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    return false;
            }
            if (temp_DataField.Equals(FBills.BillMainFields[TBillColumnNumField.qtyFuZhu1].szDataBaseName))
            {
                if (!ClientCommonLibrary.Bills.Common.BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data)) return false;
            }
            if (temp_DataField.Equals(FBills.BillMainFields[TBillColumnNumField.qtyFuZhu2].szDataBaseName))
            {
                if (!ClientCommonLibrary.Bills.Common.BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data)) return false;
            }
            // Rows carrying a source detail reference (sourcedlyorder > 0) keep their batch,
            // production date, position and custom values. Only rows without a source go on to the
            // flag checks below.
            if ((temp_DataField.Equals(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName)
                    || temp_DataField.Equals(FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName)
                    || temp_DataField.Equals(FBills.BillMainFields[TBillColumnNumField.position].szDataBaseName)
                    || temp_DataField.Equals("ct1fullname")
                    || temp_DataField.Equals("ct2fullname")
                    || temp_DataField.Equals("c3typeid")
                    || temp_DataField.Equals("c4typeid"))
                    && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.sourcedlyorder].szDataBaseName, 0) > 0)
                return false;
            else if ((temp_DataField.Equals(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName)
                    || temp_DataField.Equals(FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName)
                    || temp_DataField.Equals(FBills.BillMainFields[TBillColumnNumField.position].szDataBaseName))
                    && data != null && (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.freedom1].szDataBaseName, 0)) == 0) return false;
            else if (temp_DataField.Equals("ct1fullname") && data != null && (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.freedom6].szDataBaseName, 0)) == 0) return false;
            else if (temp_DataField.Equals("ct2fullname") && data != null && (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.freedom9].szDataBaseName, 0)) == 0) return false;
            else if (temp_DataField.Equals("c3typeid") && data != null && (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.freedom25].szDataBaseName, 0)) == 0) return false;
            else if (temp_DataField.Equals("c4typeid") && data != null && (data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.freedom26].szDataBaseName, 0)) == 0) return false;
            // A null row passes every flag check, because each one requires data != null before it
            // can reject.
            return true;
        }

        /// <summary>
        /// Reacts to edits in selector columns of the grid. Clearing a product name or code empties
        /// the row. Clearing a warehouse, ct1 or ct2 name also clears the matching id so no orphan
        /// id stays behind.
        /// </summary>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            // When isSelector is set, the flag is consumed and this change is ignored, so only the
            // next change is handled normally.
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
                    // The row is blanked only when it had a product and the edited product column
                    // is now empty. Editing a product column on a row without a product does
                    // nothing here.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            grid.ModifySelectedRowData(null);
                        }
                    }
                    break;
                case "kusercode":
                case "kfullname":
                    // Clearing the warehouse text removes the id, code and name. The row is
                    // written back if it still has a product, and emptied completely otherwise.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")) && string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                    {
                        IHashObject rowData = grid.SelectedRowData;
                        rowData["ktypeid"] = "";
                        rowData["kusercode"] = "";
                        rowData["kfullname"] = "";
                        if(!string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                        {
                            grid.ModifySelectedRowData(rowData);
                        }
                        else
                        {
                            grid.ModifySelectedRowData(null);
                        }
                    }
                    break;
                // The ct1 and ct2 columns clear their ids ftypeid and stypeid together with the
                // name, leaving the rest of the row as it is.
                case "ct1fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")) && string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                    {
                        IHashObject rowData = grid.SelectedRowData;
                        rowData["ftypeid"] = "";
                        rowData["ct1fullname"] = "";
                        grid.ModifySelectedRowData(rowData);
                    }
                    break;
                case "ct2fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")) && string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                    {
                        IHashObject rowData = grid.SelectedRowData;
                        rowData["stypeid"] = "";
                        rowData["ct2fullname"] = "";
                        grid.ModifySelectedRowData(rowData);
                    }
                    break;
            }
        }
        /// <summary>
        /// Opens a query form built from the header values. Its Ok opens a commission selector, and
        /// each selection loads the chosen source lines through Service.LoadOtherBillData, runs the
        /// build hook, and fills the grid with BillXs as the source type.
        /// </summary>
        public virtual void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            // The literal "00000" is substituted for empty customer, warehouse and employee ids,
            // while an empty MTypeId stays "". The first three user-defined texts are trimmed.
            TBasicParams baseParam = new TBasicParams()
            {
                CTypeId = String.IsNullOrEmpty(this.Form.edtBType.Value.ToString()) ? "00000" : this.Form.edtBType.Value.ToString(),
                KTypeId = string.IsNullOrEmpty(Form.edtKType.Value.ToString()) ? "00000" : Form.edtKType.Value.ToString(),
                ETypeId = String.IsNullOrEmpty(this.Form.edtEType.Value.ToString()) ? "00000" : this.Form.edtEType.Value.ToString(),
                UserDefined01 = this.Form.edtUserDefined01.Text.Trim(),
                UserDefined02 = this.Form.edtUserDefined02.Text.Trim(),
                UserDefined03 = this.Form.edtUserDefined03.Text.Trim(),
                MTypeId = String.IsNullOrEmpty(this.Form.edtMType.Value.ToString()) ? "" : this.Form.edtMType.Value.ToString()
            };
            // The bill state is captured when the click happens. The nested handlers use that
            // value even if BillState changes before they run.
            TBillState tempBillState = BillState;
            CommonClient.Common.ReportQueryCondition temp = new CommonClient.Common.ReportQueryCondition(baseParam);
            // CondSelectCommission builds the query condition from the header parameters, the
            // captured state and this bill's vchtype.
            ClientCommonLibrary.Common.Condition baseQueryParams = temp.CondSelectCommission(tempBillState, FBills.vchtype);
            BaseQueryFormAction queryform = new BaseQueryFormAction(baseQueryParams);
            queryform.Form.ShowModal();
            queryform.Form.Ok += (sen, ee) =>
            {
                queryform.Form.PageParams["vchtype"] = 25;
                queryform.Form.PageParams["isbuysalevchtype"] = (int)ClientCommonLibrary.Bills.Common.TBillVchType.BillXs;
                queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;
                queryform.Form.PageParams["DTypeId"] = "00000";
                queryform.Form.PageParams["DFullName"] = "";
                // Only when the captured state is Audited are the customer and warehouse passed on
                // to the selector. Their names fall back to the literal "00000" when the edits
                // show no text.
                if (tempBillState == TBillState.Audited)
                {
                    queryform.Form.PageParams["CTypeId"] = baseParam.CTypeId;
                    queryform.Form.PageParams["CFullName"] = String.IsNullOrEmpty(this.Form.edtBType.Text) ? "00000" : this.Form.edtBType.Text;
                    queryform.Form.PageParams["KTypeId"] = baseParam.KTypeId;
                    queryform.Form.PageParams["KFullName"] = String.IsNullOrEmpty(this.Form.edtKType.Text) ? "00000" : this.Form.edtKType.Text;
                }

                queryform.Form.PageParams["resulttype"] = ClientCommonLibrary.Common.ResultType.Detail;
                var billselectoraction = new CommonClient.Bills.BillByVchTypeSelecor.CommissionJSSelectCommissionAction();
                billselectoraction.PageParams = queryform.Form.PageParams;
                // The selector receives the captured state under "BillModifyState", although the
                // value comes from BillState.
                billselectoraction.PageParams["BillModifyState"] = tempBillState;
                billselectoraction.Form.ShowModal();
                billselectoraction.OnSelected += fdnew =>
                {
                    // VchCode and SelectList from the selector identify which source lines to
                    // load. The callback runs the build hook on the returned details before they
                    // are loaded.
                    Service.LoadOtherBillData(fdnew.GetValue<string>("VchCode"), fdnew.GetValue<string>("SelectList"),
                                              loadresult =>
                                              {
                                                  ClientCommonLibrary.Common.HookObject.HookBillBuildBillDataTable((Int32)TBillVchType.BillXs, FBills.vchtype, 0, null, loadresult.GetValue<IList>("details"));
                                                  LoadBillDataFromOther(loadresult, (int)TBillVchType.BillXs);
                                                  // Loading source rows leaves the form in Modify, so
                                                  // Save and Cancel follow the editing rules in
                                                  // SetButtonEnable.
                                                  BillModifyState = TBillModifyState.Modify;

                                              });
                };
            };
        }
        /// <summary>
        /// Replaces the grid with the open quantity of each source line. The header and
        /// BillSourceInfo come from the first detail, and each line with something left gets
        /// quantities, totals and prices recomputed for that remainder before it is appended. A
        /// null details list returns before the grid is cleared, so the current rows survive.
        /// </summary>
        public void LoadBillDataFromOther(IHashObject data, int sourceVchtype)
        {
            string strTemp = GlobalStaticParams.GetBillName(sourceVchtype);
            int iRow = 0;
            var detailData = data.GetValue<IList>("details");
            if (detailData == null) return;
            Form.MainGrid.Clear();
            foreach (object o in detailData)
            {
                iRow++;
                var detail = o as HashObject;
                // Header values come from the first detail record. The warehouse uses the
                // ndxktypeid and ndxkfullname keys, not the row's own warehouse fields.
                if (iRow == 1)
                {
                    Form.edtBType.Value = detail.GetValue<string>("btypeid");
                    Form.edtBType.Text = detail.GetValue<string>("bfullname");
                    Form.edtEType.Value = detail.GetValue<string>("etypeid");
                    Form.edtEType.Text = detail.GetValue<string>("efullname");
                    Form.edtDType.Value = detail.GetValue<string>("projectid");
                    Form.edtDType.Text = detail.GetValue<string>("dfullname");
                    Form.edtKType.Value = detail.GetValue<string>("ndxktypeid");
                    Form.edtKType.Text = detail.GetValue<string>("ndxkfullname");
                    LoadUserDefineData(detail);
                    BillSourceInfo.bsiVchCode = detail.GetValue<int>("vchcode");
                    BillSourceInfo.bsiVchtype = sourceVchtype;
                    // The customer id is read back from the edit after it is set, as a string.
                    oldBTypeId = Form.edtBType.Value.ToString();
                }

                // Lines whose remaining quantity (qty − toqty − settleqty) is zero or negative are
                // skipped. For example, qty 10, toqty 6 and settleqty 4 leaves 0, and the line is
                // not loaded.
                if (detail.GetValue<double>("qty") - detail.GetValue<double>("toqty") - detail.GetValue<double>("settleqty") <= 0)
                { }
                else
                {
                    // Each loaded row points back to its source line through the source vchcode,
                    // dlyorder and type. Its own dlyorder starts at 0.
                    detail[FBills.BillMainFields[TBillColumnNumField.baseunit].szDataBaseName] = detail.GetValue<string>("baseunit");
                    detail[FBills.BillMainFields[TBillColumnNumField.sourcevchcode].szDataBaseName] = detail.GetValue<int>("vchcode");
                    detail[FBills.BillMainFields[TBillColumnNumField.sourcedlyorder].szDataBaseName] = detail.GetValue<int>("dlyorder");
                    detail[FBills.BillMainFields[TBillColumnNumField.sourcevchtype].szDataBaseName] = BillSourceInfo.bsiVchtype;
                    detail[FBills.BillMainFields[TBillColumnNumField.dlyorder].szDataBaseName] = 0;
                    // An empty remark is replaced by the source bill's name, a full-width colon
                    // and the source number.
                    if (detail.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.remark].szDataBaseName).Equals(string.Empty))
                        detail[FBills.BillMainFields[TBillColumnNumField.remark].szDataBaseName] = strTemp + "：" + detail.GetValue<string>("number");
                    var temp_QtyTotal = detail.GetValue<double>("qty");
                    // The row gets only the remaining quantity. For example, qty 10, toqty 3 and
                    // settleqty 2 give 5 for both qty and baseqty.
                    var detailQty = detail.GetValue<double>("qty") - detail.GetValue<double>("toqty") - detail.GetValue<double>("settleqty");
                    var temp_qty = detailQty;
                    double temp_price = detail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName);
                    double temp_discountprice = detail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName);
                    double temp_taxprice = detail.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName);
                    // Unit prices are derived from the source totals over the full source
                    // quantity. With total 100, discounttotal 90 and tax_total 113 over qty 10,
                    // the prices are 10, 9 and 11.3. A zero source quantity sets all three to 0,
                    // avoiding a division by zero.
                    if (Math.Abs(temp_QtyTotal) > 0)
                    {
                        temp_price = detail.GetValue<double>("total") / temp_QtyTotal;
                        temp_discountprice = detail.GetValue<double>("discounttotal") / temp_QtyTotal;
                        temp_taxprice = detail.GetValue<double>("tax_total") / temp_QtyTotal;
                    }
                    else
                    {
                        temp_price = 0;
                        temp_discountprice = 0;
                        temp_taxprice = 0;
                    }
                    detail[FBills.BillMainFields[TBillColumnNumField.discount].szDataBaseName] = 0;
                    detail[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = detailQty;
                    detail[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = detailQty;

                    detail[FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName] = ClientCommonLibrary.Common.Func.ToTotal(detailQty * temp_price);
                    detail[FBills.BillMainFields[TBillColumnNumField.discounttotal].szDataBaseName] = ClientCommonLibrary.Common.Func.ToTotal(detailQty * temp_discountprice);
                    // The totals are recomputed for the remaining quantity, and taxtotal is the
                    // difference of the two rounded totals. Continuing the example with 5 left:
                    // total 50, discounttotal 45, tax_total 56.5 and taxtotal 11.5.
                    detail[FBills.BillMainFields[TBillColumnNumField.taxtotal].szDataBaseName] = ClientCommonLibrary.Common.Func.ToTotal(detailQty * temp_taxprice) - ClientCommonLibrary.Common.Func.ToTotal(detailQty * temp_discountprice);
                    detail[FBills.BillMainFields[TBillColumnNumField.tax_total].szDataBaseName] = ClientCommonLibrary.Common.Func.ToTotal(detailQty * temp_taxprice);

                    // The derived prices overwrite the row prices only when the unit field is 2 or
                    // 3. For any other unit, the row keeps the prices it arrived with.
                    if (ClientCommonLibrary.Common.ExtendFuc.In(detail.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName), new[] { 2, 3 }))
                    {
                        detail[FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName] = temp_price;
                        detail[FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName] = temp_discountprice;
                        detail[FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName] = temp_taxprice;
                    }

                    // When the tax rate column is hidden, the tax is dropped: rate and tax total
                    // become 0, and the tax price and tax-inclusive total copy the discounted
                    // values.
                    if (FBills.BillMainFields[TBillColumnNumField.taxrate].IsHiddenField)
                    {
                        detail[FBills.BillMainFields[TBillColumnNumField.taxrate].szDataBaseName] = 0;
                        detail[FBills.BillMainFields[TBillColumnNumField.taxtotal].szDataBaseName] = 0;
                        detail[FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName] = detail[FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName];
                        detail[FBills.BillMainFields[TBillColumnNumField.tax_total].szDataBaseName] = detail[FBills.BillMainFields[TBillColumnNumField.discounttotal].szDataBaseName];
                    }
                    // ResetUnit runs before the row is appended, so it is added with its unit
                    // fields already set.
                    ResetUnit(Form.MainGrid, detail);
                    Form.MainGrid.AppendRowData(detail);
                }
            }
            // After all rows are added, the freedom fields are reset and the source serial numbers
            // are loaded.
            ResetBillFreedomField();
            LoadSerialInfo(data.GetValue<IList>("serialdata", null), true);
        }
        /// <summary>
        /// Double-clicking the in-number column lets the user link the row to a parent bill line.
        /// This is skipped while viewing, on rows without a product, or when the row's freedom7
        /// flag is 0.
        /// </summary>
        public override void DoMainGridInNumberDblClick(object sender, EventArgs e)
        {
            base.DoMainGridInNumberDblClick(sender, e);
            if (BillModifyState == TBillModifyState.Auditing) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")) || rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.freedom7].szDataBaseName, 0) == 0) return;
            IHashObject Param = new HashObject();
            // The selector is filtered by bill date, this bill's type and code, the row's product,
            // and the header customer under "CTypeId".
            Param["billDate"] = billDateEdit.Text;
            Param["vchtype"] = FBills.vchtype;
            Param["vchcode"] = FBills.vchcode;
            Param["PTypeId"] = rowData.GetValue<string>("ptypeid");
            Param["CTypeId"] = (Form.edtBType.Value).ToString();

            var selector = new CommonClient.Bills.BillByStockNumberSelecor.GetWeiTuoBillByStockNumberAction();
            selector.PageParams = Param;

            selector.ShowQueryModal();
            selector.OnSelected += result =>
            {
                // The chosen line's vchcode, vchtype, dlyorder and number are stored in the row's
                // dlyparent fields, then the row is written back to the grid.
                rowData[FBills.BillMainFields[TBillColumnNumField.dlyparent].szDataBaseName] = result.GetValue<int>("vchcode");
                rowData[FBills.BillMainFields[TBillColumnNumField.dlyparenttype].szDataBaseName] = result.GetValue<int>("vchtype");
                rowData[FBills.BillMainFields[TBillColumnNumField.dlyparentdlyorder].szDataBaseName] = result.GetValue<int>("dlyorder");
                rowData[FBills.BillMainFields[TBillColumnNumField.dlyparentnumber].szDataBaseName] = result.GetValue<string>("number");
                Form.MainGrid.ModifySelectedRowData(rowData);
            };
        }

        /// <summary>
        /// Opens the batch selector for a row and writes the chosen batches back. With one batch,
        /// the current row is filled. With several, matching rows are updated, the first unmatched
        /// batch goes into the current row and the rest become new rows. Quantity changes are
        /// pushed through BillCalc, SetPriceByQty and CalcGridFormula.
        /// </summary>
        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow,
            IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            // Batch selection is skipped while viewing, on rows without a product, when batch
            // management (freedom1) is 0 for the row, and on rows generated from a source line.
            if (BillModifyState == TBillModifyState.Auditing) return;
            if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.freedom1].szDataBaseName) == 0) return;
            //修改生成的行不自动填充
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.sourcedlyorder].szDataBaseName, 0) > 0) return;

            // AOldRow advances as rows are inserted, while selectRow stays the originally selected
            // row. hasRefreshSelectRow records whether that row has already received a batch.
            int AOldRow = ARow;
            int selectRow = AOldRow;
            var hasRefreshSelectRow = false;

            IHashObject Param = new HashObject();
            Param["style"] = TSelectPStyle.BlockNo;
            Param["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName);
            // The warehouse and pstypeid are sent empty. The customer comes from the header, and
            // the custom values and quantity come from the row.
            Param["ktypeid"] = "";
            Param["btypeid"] = (Form.edtBType.Value).ToString();
            Param["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.custom1].szDataBaseName);
            Param["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.custom2].szDataBaseName);
            Param["custom3"] = data.GetValue<string>("c3typeid", "");
            Param["custom4"] = data.GetValue<string>("c4typeid", "");
            Param["pstypeid"] = "";
            Param["vchtype"] = FBills.realvchtype;
            Param["billdate"] = billDateEdit.Text;
            Param["qty"] = data.GetValue<double>("baseqty", 0);
            var selector = new CommonClient.Selector.CommissionGoodsAction();
            selector.PageParams = Param;
            selector.Form.ShowModal();
            selector.OnSelected += result =>
            {
                // The selection arrives as a HiddenField whose Value is the HashObjectList of
                // chosen batches.
                HashObjectList dss = (HashObjectList)((HiddenField)result).Value;
                // Exactly one batch fills the current row in place: warehouse if the grid has that
                // column, custom ids for configured custom columns, then batch number and
                // production date.
                if (dss.Count == 1)
                {
                    if (ClientCommonLibrary.Bills.Common.BillFunction.CheckKtypeColExists(AGrid))
                    {
                        data["ktypeid"] = dss[0].GetValue<string>("ktypeid");
                        data["kusercode"] = dss[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = dss[0].GetValue<string>("ktypeid_kfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.custom1].szDataBaseName))
                    {
                        data["ftypeid"] = dss[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = dss[0].GetValue<string>("ftypeid_ffullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.custom2].szDataBaseName))
                    {
                        data["stypeid"] = dss[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = dss[0].GetValue<string>("stypeid_sfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.custom3].szDataBaseName))
                        data["c3typeid"] = dss[0].GetValue<string>("c3typeid");
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.custom4].szDataBaseName))
                        data["c4typeid"] = dss[0].GetValue<string>("c4typeid");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = dss[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = dss[0].GetValue<string>("prodate");
                    SetProduceDate(AGrid, data);
                    // The old baseqty is kept so that a changed inputqty can be passed to
                    // GridBaseQtyColumnChange as a column change from the old value to the new
                    // one.
                    var temp_FormulaValue = data.GetValue<double>(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                    // inputqty replaces baseqty only when its magnitude exceeds 0.00001, so a
                    // batch picked without a quantity leaves the row quantity unchanged.
                    if (Math.Abs(dss[0].GetValue<double>("inputqty")) > 0.00001) data[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = dss[0].GetValue<double>("inputqty");
                    AGrid.ModifySelectedRowData(data);
                    // The clone is taken after the batch fields are written and is passed as the
                    // old row data to GridBaseQtyColumnChange.
                    IHashObject temp = data.Clone();

                    var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                    if (data.GetValue<double>(column.DataField) != temp_FormulaValue)
                    {
                        var args = new ColumnChangeEventArgs(data, ARow, column, data.GetValue<double>(column.DataField), temp_FormulaValue);
                        ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, args, -1, true, temp);
                        SetPriceByQty(AGrid, ARow);
                    }
                    if (Math.Abs(dss[0].GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, AGrid.SelectedRowIndex, false);
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    // Several batches are handled one by one. An empty list runs no iterations, so
                    // only the focus move and the Modify state below take effect.
                    for (int index = 0; index < dss.Count; index++)
                    {
                        bool isFind = false;
                        // NewData starts as a copy of the selected row with dlyorder 0. It is
                        // inserted only when the batch matches no row and the selected row has
                        // already been used.
                        IHashObject NewData = data.Clone();
                        NewData["dlyorder"] = 0;
                        IHashObject ndxData = dss[index];
                        TBillBlockNoInfo blockInfo = new TBillBlockNoInfo();
                        blockInfo.PtypeId = ndxData.GetValue<string>("ptypeid", "");
                        blockInfo.UserDefined01 = ndxData.GetValue<string>("ftypeid", "");
                        blockInfo.UserDefined02 = ndxData.GetValue<string>("stypeid", "");
                        blockInfo.UserDefined03 = ndxData.GetValue<string>("c3typeid", "");
                        blockInfo.UserDefined04 = ndxData.GetValue<string>("c4typeid", "");
                        // A batch matches a grid row when the product, all four custom values, the
                        // batch number and the production date are equal. An empty production date
                        // on the row is compared as "".
                        for (int loop_i = 0; loop_i <= AGrid.RecordCount - 1; loop_i++)
                        {
                            IHashObject temp = AGrid.GetRowData(loop_i);
                            if (temp == null) continue;
                            var temp_PtypeId = temp.GetValue<String>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName, "");
                            var temp_BlockNo = temp.GetValue<String>(AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, "");
                            var temp_ProDate = temp.GetValue<String>(AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, "");
                            var temp_UserDefined01 = temp.GetValue<String>(AGrid.CMVchNumbers[TBillColumnNumField.custom1].szDataBaseName, "");
                            var temp_UserDefined02 = temp.GetValue<String>(AGrid.CMVchNumbers[TBillColumnNumField.custom2].szDataBaseName, "");
                            var temp_UserDefined03 = temp.GetValue<String>(AGrid.CMVchNumbers[TBillColumnNumField.custom3].szDataBaseName, "");
                            var temp_UserDefined04 = temp.GetValue<String>(AGrid.CMVchNumbers[TBillColumnNumField.custom4].szDataBaseName, "");
                            if (blockInfo.PtypeId.Equals(temp_PtypeId)
                                && blockInfo.UserDefined01.Equals(temp_UserDefined01)
                                && blockInfo.UserDefined02.Equals(temp_UserDefined02)
                                && blockInfo.UserDefined03.Equals(temp_UserDefined03)
                                && blockInfo.UserDefined04.Equals(temp_UserDefined04)
                                && ndxData.GetValue<string>("blockno").Equals(temp_BlockNo)
                                && ndxData.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(temp_ProDate) ? "" : temp_ProDate))
                            {
                                // On a match, only the quantity of the existing row is updated,
                                // and the old copy lets BillCalc see the previous baseqty.
                                IHashObject oldData = temp.Clone();
                                if (Math.Abs(ndxData.GetValue<double>("inputqty")) > 0.00001) temp[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = ndxData.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(loop_i, temp, true);
                                var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                if (temp.GetValue<double>(column.DataField) != oldData.GetValue<double>(column.DataField))
                                {
                                    var args = new ColumnChangeEventArgs(temp, loop_i, column, temp.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));
                                    ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, args, loop_i, true, oldData);
                                    SetPriceByQty(AGrid, loop_i);
                                }
                                if (Math.Abs(ndxData.GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, loop_i, false);
                                isFind = true;
                                // Matching the originally selected row counts as filling it, so a
                                // later unmatched batch is inserted as a new row instead of
                                // overwriting that row.
                                if (loop_i == selectRow) hasRefreshSelectRow = true;
                                break;
                            }
                        }
                        if (!isFind)
                        {
                            // The first unmatched batch reuses the selected row, setting its
                            // batch, date, warehouse and custom fields before the quantity update.
                            if (!hasRefreshSelectRow)
                            {
                                var lastdata = AGrid.GetRowData(selectRow);
                                lastdata[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = ndxData.GetValue<string>("blockno");
                                lastdata[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = ndxData.GetValue<string>("prodate");
                                SetProduceDate(AGrid, lastdata);
                                if (ClientCommonLibrary.Bills.Common.BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    lastdata["ktypeid"] = ndxData.GetValue<string>("ktypeid");
                                    lastdata["kusercode"] = ndxData.GetValue<string>("ktypeid_kusercode");
                                    lastdata["kfullname"] = ndxData.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.custom1].szDataBaseName))
                                {
                                    lastdata["ftypeid"] = ndxData.GetValue<string>("ftypeid");
                                    lastdata["ct1fullname"] = ndxData.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.custom2].szDataBaseName))
                                {
                                    lastdata["stypeid"] = ndxData.GetValue<string>("stypeid");
                                    lastdata["ct2fullname"] = ndxData.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.custom3].szDataBaseName))
                                    lastdata["c3typeid"] = ndxData.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.custom4].szDataBaseName))
                                    lastdata["c4typeid"] = ndxData.GetValue<string>("c4typeid");
                                IHashObject data1 = lastdata.Clone();
                                if (Math.Abs(ndxData.GetValue<double>("inputqty")) > 0.00001) lastdata[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = ndxData.GetValue<double>("inputqty");
                                AGrid.ModifyRowData(selectRow, lastdata, true);
                                var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                if (lastdata.GetValue<double>(column.DataField) != data1.GetValue<double>(column.DataField))
                                {
                                    var args = new ColumnChangeEventArgs(lastdata, selectRow, column, lastdata.GetValue<double>(column.DataField), data1.GetValue<double>(column.DataField));
                                    ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, args, selectRow, true, data1);
                                    SetPriceByQty(AGrid, selectRow);
                                }

                                if (Math.Abs(ndxData.GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, selectRow, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, selectRow, false);
                                hasRefreshSelectRow = true;
                            }
                            else
                            {
                                // Each further unmatched batch becomes a new row built from
                                // NewData, with its own fields set like the reused row.
                                if (ClientCommonLibrary.Bills.Common.BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    NewData["ktypeid"] = ndxData.GetValue<string>("ktypeid");
                                    NewData["kusercode"] = ndxData.GetValue<string>("ktypeid_kusercode");
                                    NewData["kfullname"] = ndxData.GetValue<string>("ktypeid_kfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.custom1].szDataBaseName))
                                {
                                    NewData["ftypeid"] = ndxData.GetValue<string>("ftypeid");
                                    NewData["ct1fullname"] = ndxData.GetValue<string>("ftypeid_ffullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.custom2].szDataBaseName))
                                {
                                    NewData["stypeid"] = ndxData.GetValue<string>("stypeid");
                                    NewData["ct2fullname"] = ndxData.GetValue<string>("stypeid_sfullname");
                                }
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.custom3].szDataBaseName))
                                    NewData["c3typeid"] = ndxData.GetValue<string>("c3typeid");
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.custom4].szDataBaseName))
                                    NewData["c4typeid"] = ndxData.GetValue<string>("c4typeid");
                                NewData[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] = ndxData.GetValue<string>("blockno");
                                NewData[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] = ndxData.GetValue<string>("prodate");
                                SetProduceDate(AGrid, NewData);
                                NewData[AGrid.CMVchNumbers[TBillColumnNumField.dlyorder].szDataBaseName] = 0;
                                // Every inserted row gets a fresh GUID in groupid, so no two
                                // inserted rows share a group.
                                NewData[AGrid.CMVchNumbers[TBillColumnNumField.groupid].szDataBaseName] = System.Guid.NewGuid().ToString();
                                // The row is inserted at AOldRow, while its calculations target
                                // AOldRow + 1. AOldRow is then advanced. For example, with
                                // selected row 2 and three unmatched batches, the first fills row
                                // 2, the second is inserted at 2 and calculated at 3, and the
                                // third is inserted at 3 and calculated at 4.
                                AGrid.InsertForceRowData(AOldRow, NewData);
                                IHashObject temp = NewData.Clone();
                                if (Math.Abs(ndxData.GetValue<double>("inputqty")) > 0.00001) NewData[AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName] = ndxData.GetValue<double>("inputqty");
                                var column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName);
                                var args = new ColumnChangeEventArgs(NewData, AOldRow + 1, column, NewData.GetValue<double>(column.DataField), temp.GetValue<double>(column.DataField));
                                ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, args, AOldRow + 1, true, temp);
                                SetPriceByQty(AGrid, AOldRow + 1);

                                if (Math.Abs(ndxData.GetValue<double>("inputqty")) > 0.00001) CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.baseqty].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, AOldRow + 1, false);
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, AOldRow + 1, false);
                                AOldRow++;
                            }
                        }
                    }
                }
                // When asked, focus moves to the next editable column after the batch column, if
                // one is found.
                if (ASelectNextCol)
                {
                    Column temp = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (temp != null) temp.Focus();
                }

                // Any batch selection marks the bill as modified.
                BillModifyState = TBillModifyState.Modify;
            };
        }

        /// <summary>
        /// Double-clicking the base-unit column opens the unit selector for the row's product.
        /// Nothing happens while viewing, on rows without a product, when the base unit name is
        /// empty, or when both auxiliary unit names are empty.
        /// </summary>
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            base.DoMainGridBaseUnitDblClick(sender, e);
            if (BillModifyState == TBillModifyState.Auditing) return;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // The row is cloned before any change, so ChangeUnit can give BillCalc the values as
            // they were before the unit switch.
            IHashObject oldData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            string fzName1 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.baseunit].szDataBaseName, "");
            string fzName2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.unitfuzhuname1].szDataBaseName, "");
            string fzName3 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.unitfuzhuname22].szDataBaseName, "");
            // Because && binds tighter than ||, this returns when the base unit name is empty, or
            // when both auxiliary names are empty. A single auxiliary unit is enough to continue.
            if (fzName1.Equals(string.Empty) || fzName2.Equals(string.Empty) && fzName3.Equals(string.Empty))
                return;
            IHashObject Param = new HashObject();
            Param["ptypeid"] = rowData.GetValue<string>("ptypeid", "");

            var selector = new CommonClient.Selector.SelectUnitAction();
            selector.PageParams = Param;
            selector.Form.ShowModal();
            selector.OnSelected += new SelectorEventHander(result =>
            {
                // Both units default to 1 when missing. ChangeUnit is called only when the chosen
                // unit differs from the current one.
                int currUnit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName, 1);
                int newUnit = result.GetValue<int>("unit", 1);
                if (currUnit != newUnit)
                {
                    ChangeUnit(rowData, oldData, currUnit, newUnit, result);
                }
            });
        }

        /// <summary>
        /// Switches the selected row to newUnit and recalculates it through GridUnitColumnChange
        /// with the pre-change copy. AfterChangeUnit then runs before the row is written back to
        /// the grid.
        /// </summary>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            // A quantity whose magnitude is below 0.0000001 is snapped to exactly 0 in both qty
            // and baseqty, so the recalculation starts from a clean zero.
            if (Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName, 0)) < 0.0000001)
            {
                rowData[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 0;
                rowData[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = 0;
            }
            rowData["unit"] = newUnit;
            ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridUnitColumnChange(
                Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.unit].szDataBaseName), null, -1, true, oldData);

            AfterChangeUnit(Form.MainGrid, rowData);
            Form.MainGrid.ModifySelectedRowData(rowData);
        }

        /// <summary>
        /// Supplies selector parameters for the grid's selector columns. It fills the column's own
        /// SelectorPageParams object when present, so changes persist on the column, and creates a
        /// new one otherwise.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            IHashObject pageParams = column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject();
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    pageParams["SelectOption"] = new List<ClientCommonLibrary.Common.BaseSelectOption>()
                                { ClientCommonLibrary.Common.BaseSelectOption.SaleCostPrice, ClientCommonLibrary.Common.BaseSelectOption.Recent5Records, 
                                  ClientCommonLibrary.Common.BaseSelectOption.CheckDate };
                else
                    pageParams["SelectOption"] = new List<ClientCommonLibrary.Common.BaseSelectOption>()
                            { ClientCommonLibrary.Common.BaseSelectOption.Recent5Records };
                (pageParams["SelectOption"] as List<ClientCommonLibrary.Common.BaseSelectOption>).Add(ClientCommonLibrary.Common.BaseSelectOption.ptypeRows);
                (pageParams["SelectOption"] as List<ClientCommonLibrary.Common.BaseSelectOption>).Add(ClientCommonLibrary.Common.BaseSelectOption.intf);
            }
            else
                pageParams["SelectOption"] = new List<ClientCommonLibrary.Common.BaseSelectOption>()
                        { ClientCommonLibrary.Common.BaseSelectOption.Recent5Records };
            pageParams["vchtype"] = FBills.vchtype;
            // The row's warehouse is used whenever the selected row has one, whether or not the
            // grid has a warehouse column. Otherwise the header warehouse Value is used.
            pageParams["ktypeid"] = !(rowData != null && !string.IsNullOrEmpty(rowData.GetValue<string>("ktypeid"))) ? Form.edtKType.Value : rowData.GetValue<string>("ktypeid");
            pageParams["btypeid"] = Form.edtBType.Value;
            // As in the column button handler, the filter is the edit's text only after the user
            // has changed it.
            pageParams["filterStr"] = edit.IsTextChanged ? edit.Text : "";

            return pageParams;
        }

        /// <summary>
        /// The bill type is set again and the grid fields are wired before base.DoFormLoading, so
        /// the base loading step finds the grid and the serial controls in place.
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            FBills.vchtype = (Int32)ClientCommonLibrary.Bills.Common.TBillVchType.BillCommissionBack;
            billMainGrid = Form.MainGrid;
            // On serial-number bills, the serial grid and its buttons are registered with the base
            // class. On other bills they are hidden and left unregistered.
            if (IsSerialNoBill())
            {
                MainSerialGrid = Form.SerialGrid;
                imgBtnMainSerialNo = Form.imgBtnSerialNo;
                imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            }
            else
            {
                Form.SerialGrid.IsVisible = false;
                Form.imgBtnSerialNo.IsVisible = false;
                Form.imgBtnSerialNoAdd.IsVisible = false;
            }
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }

        /// <summary>
        /// A row counts as empty when it does not exist or has no product id. The checkFocusColumn
        /// argument does not affect the result.
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject rowdata = grid.GetRowData(nRow);
            if (rowdata == null || string.IsNullOrEmpty(rowdata.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName)))
                return true;
            else
                return false;
        }
        /// <summary>
        /// Bill types listed in AllNoCalcVchTypes recalculate a row with BillNotCalcGridCalc. Every
        /// other type uses BillCalc, with the same row, column, change arguments and old data.
        /// </summary>
        public void CalcOneRow(int nRow, Column column,ColumnChangeEventArgs e , IHashObject oldData)
        {
            if (ClientCommonLibrary.Bills.Common.BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                ClientCommonLibrary.Bills.BillsCalc.BillNotCalcGridCalc.CalcBillRow
                (nRow, column, e, oldData);
            else                
                ClientCommonLibrary.Bills.BillsCalc.BillCalc.CalcBillRow
                       (nRow, column, e, oldData);
        }

        /// <summary>
        /// This bill type uses serial numbers. The method is virtual, so a subclass can return
        /// false to hide the serial grid and the serial menu item.
        /// </summary>
        protected virtual bool IsSerialNoBill()
        {
            return true;
        }

        #region IBillMenuCommonAction 成员

        public virtual void DopmiToBillCommissionSttleClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Asks the service for BillBuyIn build data from this bill, stamps the result with this
        /// bill as source and BillBuyIn as target, and runs the build hook before
        /// BillInterFace.AllBuildBill creates the new bill.
        /// </summary>
        public virtual void DopmiToFactStockInLibClick(object sender, EventArgs e)
        {
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, (int)ClientCommonLibrary.Bills.Common.TBillVchType.BillBuyIn, result =>
            {
                result["sourcevchtype"] = FBills.vchtype;
                result["sourcevchcode"] = FBills.vchcode;
                result["dvchtype"] = (int)ClientCommonLibrary.Bills.Common.TBillVchType.BillBuyIn;
                var detailData = result.GetValue<IList>("details");
                bool isCanBuild = false;
                // A build is possible only when at least one returned detail row has a positive
                // qty. The scan stops at the first such row.
                foreach (HashObject temp in detailData)
                {
                    if (temp.GetValue<double>("qty") > 0) { isCanBuild = true; break; }
                }
                // CheckError receives true, together with a message naming the BillBuyIn bill,
                // when no detail row qualified.
                Galbenia.Windows.Common.UIUtils.CheckError(!isCanBuild, string.Format("没有可以生成{0}的明细数据。", ClientCommonLibrary.Common.GlobalStaticParams.GetBillName((Int32)ClientCommonLibrary.Bills.Common.TBillVchType.BillBuyIn)));
                ClientCommonLibrary.Common.HookObject.HookBillBuildBillDataTable(FBills.vchtype,
                    (int)ClientCommonLibrary.Bills.Common.TBillVchType.BillBuyIn, 0, result.GetValue<IList>("ndxData")[0] as IHashObject, result.GetValue<IList>("details"));
                CommonClient.Bills.BillInterFace intf = new CommonClient.Bills.BillInterFace();
                intf.AllBuildBill(result);
            });
        }
        #endregion

        /// <summary>
        /// Adds the selected row's product to the warehouse selector's parameters after the base
        /// initialisation.
        /// </summary>
        public override void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridKtypeSelectorColumnInit(sender, e);

            SelectorColumn selectorColumn = sender as SelectorColumn;
            IHashObject rowData = Form.MainGrid.SelectedRowData;
        
            // With no selected row, an empty string is passed instead of a product id.
            selectorColumn.SelectorPageParams["PTypeID"] = rowData == null ? string.Empty : rowData.GetValue<string>("ptypeid");
        }
    }
}
