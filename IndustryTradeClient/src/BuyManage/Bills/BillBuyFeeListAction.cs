/*
 * Runs the form for a purchase fee bill, whose bill type is mtBuyFeeList. It loads the GAML layout
 * and binds the header controls to bill-title slots. It switches buttons and menus on or off from
 * the edit mode, the bill state and the user's permissions. It fills the form from the server's
 * hash data and turns the form back into a BillData for saving. Control flows through overrides of
 * BillParentAction: Initialize, SetBillClass (which creates the XML formatter and the checker),
 * LoadBillData, and on save DisposeBillData followed by FormatBillXml. Shared state lives in
 * FBills, in BillOldBillInfo (filled on load and reused on save) and in oldBTypeId, which lets the
 * gathering date be fetched again only when the unit really changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonClient.Bills.BillsXml.BuyManage;
using CommonClient.Bills;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using System.Linq;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.BillsCalc;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BuyManage.Bills.BillSelector;
using IndustryTradeClient.BuyManage.Bills.BillCheck;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.BuyManage.Bills
{
    /// <summary>
    /// 采购杂费单 单据操作
    /// </summary>
    public class BillBuyFeeListAction : BillParentAction<BillBuyFeeListForm, BillBuyFeeListServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        public BillBuyFeeListAction(BillBuyFeeListForm form) : base(form)
        {
        }

        public BillBuyFeeListAction()
        {
        }

        protected override BillBuyFeeListForm CreateForm()
        {
            // The layout path is relative to the client's GAML resources, and the loaded form is
            // strongly typed as BillBuyFeeListForm.
            return GamlReader.LoadForm<BillBuyFeeListForm>("BuyManage/Bills/BillBuyFeeList.gaml");
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // The bill type is set before base.Initialize, so the base setup and GetBillName on
            // the next lines both work with the fee-bill type.
            FBills.vchtype = (int)TBillType.mtBuyFeeList;
            base.Initialize();
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.lwBlue;
            Form.dtpGatheringDate.Tag = TLabelWordColor.lwBlue;//送货日期 信息为蓝色
            // The edit state starts at bsNull, meaning no bill is open yet, until
            // ProcessBillOpenType at the end decides whether to create or open a bill.
            BillModifyState = TBillModifyState.bsNull;
            // The payment amount may be negative, and it is bounded to plus or minus 100,000,000
            // in both directions.
            Form.edtAccountTotal.MaxValue = 100000000;
            Form.edtAccountTotal.MinValue = -100000000;
            // This restricts the account selector to payment-account subjects.
            Form.edtAccount.SelectorPageParams["Mode"] = TCMSubjectType.csPayAccount;
            // The gathering date starts blank. It is filled from the server when a unit is picked
            // or the bill date changes.
            Form.dtpGatheringDate.Text = "";
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            // This runs last so that every control, limit and menu is configured before a bill is
            // opened or created.
            ProcessBillOpenType();
        }

        /// <summary>
        /// 清空界面上的数据
        /// </summary>
        protected override void ClearBillData()
        {
            base.ClearBillData();
            // The gathering-date picker belongs to this form only, so it is blanked here on top of
            // the base clearing.
            Form.dtpGatheringDate.Text = ""; //送货日期
        }


        protected override void SetBillClass()
        {

            base.SetBillClass();
            // The XML formatter and the checker are built for this bill type. LoadBillData later
            // calls SetBackDetailData on the formatter, and FormatBillXml calls FormatAllXml on
            // it.
            FBillXml = new BillBuyFeeListXml(FBills.vchtype);
            FBillChecker = new BillBuyFeeListChecker(FBills, Form);
        }

        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            // This hands the form's controls to the base-class fields, so the shared base logic
            // (numbering, dates, audit image, print count) works on this form.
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
            // Save is allowed in modify mode, or in add mode when the state is draft, not-passed
            // or passed. For example, add mode with a rejected state leaves Save off. The Save
            // permission is checked again further down.
            Form.btnSave.MainBtnEnable = (BillModifyState == TBillModifyState.bsModify)
                || ((BillModifyState == TBillModifyState.bsAdd)
                && (((BillState == TBillState.bsDraft) || (BillState == TBillState.bsNoPassed)) || (BillState == TBillState.bsPassed)));
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            Form.btnCancel.IsEnabled = (BillModifyState == TBillModifyState.bsAdd) || (BillModifyState == TBillModifyState.bsModify);


            if (BillUseAuditing)
            {
                // With auditing on, saving to draft is allowed when Save is enabled or the state
                // is draft, passed, rejected or not-passed.
                Form.meSaveToDraft.IsEnabled = !(!Form.meSaveBill.IsEnabled && (BillState != TBillState.bsDraft) && (BillState != TBillState.bsPassed) && (BillState != TBillState.bsRejected))
                    || (BillState == TBillState.bsNoPassed);
                // Modifying needs Modify_Normal for a not-passed bill, or Modify_noPass for a
                // draft. The next lines also block it while an edit is in progress (Cancel is
                // enabled) or the bill is in an end state.
                Form.btnModify.IsEnabled = ((BillState == TBillState.bsNoPassed) && PowerDetail.Detail[FuncDetailPowers.Modify_Normal])
                    || ((BillState == TBillState.bsDraft) && PowerDetail.Detail[FuncDetailPowers.Modify_noPass]);
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                //单据已经过账了，并且结束了本月记账，那么此时单据不能被修改
                if (BillState == TBillState.bsPassed) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                // Without auditing, this simplifies to: (Save enabled and not rejected), or draft,
                // or passed.
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled || (BillState == TBillState.bsRejected))
                    && (BillState != TBillState.bsDraft)) || (BillState == TBillState.bsPassed);
                // Without auditing, passed bills can also be modified with Modify_Normal. The
                // following lines require at least one modify permission, no edit in progress and
                // no end state.
                Form.btnModify.IsEnabled = (((BillState == TBillState.bsNoPassed) || (BillState == TBillState.bsPassed))
                && PowerDetail.Detail[FuncDetailPowers.Modify_Normal])
                || ((BillState == TBillState.bsDraft) && PowerDetail.Detail[FuncDetailPowers.Modify_noPass]);
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled
                    && (PowerDetail.Detail[FuncDetailPowers.Modify_Normal] || PowerDetail.Detail[FuncDetailPowers.Modify_noPass])
                    && !FBills.isEndState;
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                // A passed bill becomes locked for modification once the accounting period has
                // been closed.
                if (BillState == TBillState.bsPassed) Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            // Save is finally gated on the Save permission. The menu item copies the result, so
            // the button and the menu item always agree.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable  && PowerDetail.Detail[FuncDetailPowers.Save];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Deleting needs no edit in progress, one of the five listed states, and the Delete
            // permission.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled
                                      && (new TBillState[] { TBillState.bsNoPassed, TBillState.bsDraft, TBillState.bsRejected, TBillState.bsPassed, TBillState.bsRedBillSave }.Contains(BillState)
                                      && PowerDetail.Detail[FuncDetailPowers.Delete]);
            // Printing needs a bill to be loaded, so the edit state must not be bsNull or bsNone.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.Print] && (BillModifyState != TBillModifyState.bsNull)
                                     && (BillModifyState != TBillModifyState.bsNone);
            // The voucher can be viewed only while browsing a bill that is passed, received,
            // partly received, closed or partly closed.
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.Voucher] && (BillModifyState == TBillModifyState.bsBrowse)
                                          && (((BillState == TBillState.bsPassed) || (BillState == TBillState.bsPartReceived)
                                          || (BillState == TBillState.bsReceived) || (BillState == TBillState.bsPartClosure)) || (BillState == TBillState.bsClosure));
            if (BillUseAuditing)
            {
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                // The main audit action is enabled only while browsing a not-passed or rejected
                // bill that is not in an end state.
                Form.btnAuditing.MainBtnEnable = (BillModifyState == TBillModifyState.bsBrowse)
                    && ((BillState == TBillState.bsNoPassed) || (BillState == TBillState.bsRejected))
                    && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Un-auditing applies to passed or rejected bills. Re-auditing below also covers
                // not-passed bills, and all of these require browse mode and no end state.
                Form.meUnAuditBill.IsEnabled = (BillModifyState == TBillModifyState.bsBrowse)
                    && ((BillState == TBillState.bsPassed) || (BillState == TBillState.bsRejected))
                    && !FBills.isEndState;
                Form.meReAuditBill.IsEnabled = ((BillModifyState == TBillModifyState.bsBrowse)
                    && (new TBillState[] { TBillState.bsNoPassed, TBillState.bsPassed, TBillState.bsRejected }.Contains(BillState))) && !FBills.isEndState;
            }
            else Form.btnAuditing.IsVisible = false;
            //单据已经审核，单据的单据类型不可以改变
            if (BillState == TBillState.bsPassed)
            {
                // Once a bill is passed, its unit and settlement unit stay read-only in every
                // mode. Otherwise they are read-only only while browsing.
                Form.edtBType.IsReadOnly = true;
                Form.edtSettleBType.IsReadOnly = true;
            }
            else
            {
                Form.edtBType.IsReadOnly = BillModifyState == TBillModifyState.bsBrowse;
                Form.edtSettleBType.IsReadOnly = BillModifyState == TBillModifyState.bsBrowse;
            }
            // These final checks run after everything above. Last-year data, and a rejected flag
            // for the audit actions, switch the action off whatever was computed earlier.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }

        protected override void IniSetControl()
        {
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;
            // Each title slot is linked to its editor, so the base code reads and writes the
            // header fields through these controls.
            FBills.BillTitles[TBillTitleProperty.DD].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.BH].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.BType].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.SType].Controls = Form.edtSettleBType;//结算单位
            FBills.BillTitles[TBillTitleProperty.DType].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.EType].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.ZY].Controls = Form.edtSummary;
            // The payment account and its amount are bound as header titles. DisposeBillData turns
            // them into an extra detail row when saving.
            FBills.BillTitles[TBillTitleProperty.Account].Controls = Form.edtAccount;//付款科目
            FBills.BillTitles[TBillTitleProperty.AccountTotal].Controls = Form.edtAccountTotal;
            FBills.BillTitles[TBillTitleProperty.ReceiveDate].Controls = Form.dtpGatheringDate; //送货日期
            // The sixteen user-defined slots map one-to-one to edtUserDefined01 through 16.
            // SetBillTitle labels them from these same slots.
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

        protected override void SetImageButton()
        {
            base.SetImageButton();
            // Image buttons go into the user-defined panel when one exists, and otherwise into
            // hbImgBtn1.
            if (userDefinedPanel != null) userDefinedPanel.Items.Add(topImageBtnPanel);
            else Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        protected override void SetBillTitle()
        {
            base.SetBillTitle();

            // Each user-defined editor's label comes from the display name configured for its
            // slot.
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

        //主表格的PopupMenu
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Each item is tagged with a TBillPopupItem value. DoMainGridPopopMenuLoaded finds the
            // item by that tag to enable or hide it.
            MenuItem item = new MenuItem();
            item.Text = "前插一行";
            item.Tag = TBillPopupItem.mpiInsertBefore;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "后插一行";
            item.Tag = TBillPopupItem.mpiInsertAfter;
            item.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.mpiDelete;
            item.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);

            // Fill-column, fill-empty and clear-column start a second group, after the three row
            // items.
            item = new MenuItem();
            item.Text = "整列填充";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.mpiFillAll;
            item.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.mpiFillEmpty;
            item.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.mpiClearAll;
            item.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(item);
        }
     
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            // Items whose Tag is not a TBillPopupItem are not touched. Copy, paste, cut and
            // refer-to-bill keep whatever state the base gave them.
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (item.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)item.Tag)
                    {
                        case TBillPopupItem.mpiCopy: break;
                        case TBillPopupItem.mpiPaste: break;
                        case TBillPopupItem.mpiCut: break;
                        case TBillPopupItem.mpiRefersToBill: break;
                        case TBillPopupItem.mpiInsertBefore:
                        case TBillPopupItem.mpiInsertAfter:
                        case TBillPopupItem.mpiDelete:
                            // Inserting or deleting rows is allowed whenever the bill is not only
                            // being browsed.
                            item.IsEnabled = BillModifyState != TBillModifyState.bsBrowse;
                            break;
                        case TBillPopupItem.mpiFillAll:
                        case TBillPopupItem.mpiFillEmpty:
                        case TBillPopupItem.mpiClearAll:
                            // The fill and clear items are shown by default. They are hidden and
                            // disabled when the focused column is read-only, is a basic column or
                            // is a hide-fill column, or when the bill is only being browsed.
                            item.IsVisible = true;
                            item.IsEnabled = true;
                            if (Form.MainGrid.FocusedColumn.IsReadOnly
                                || (BillModifyState == TBillModifyState.bsBrowse)
                                || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn)
                                || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                            {
                                item.IsVisible = false;
                                item.IsEnabled = false;
                            }
                            break;
                    }
                }
            }
        }

        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            // The header fields come from the first entry of the "ndxData" list.
            HashObject _data = (HashObject)(billData.GetValue<IList>("ndxData"))[0];
            Form.edtBillDate.Text = _data.GetValue<string>("date");
            Form.edtBillNumber.Text = _data.GetValue<string>("number");
            // An id is kept only when its full name is present. A stale btypeid with an empty
            // bfullname therefore loads as an empty value. The settlement unit, employee and
            // project below follow the same rule.
            Form.edtBType.Value = string.IsNullOrEmpty(_data.GetValue<string>("bfullname")) ? "" : _data.GetValue<string>("btypeid");
            Form.edtBType.Text = _data.GetValue<string>("bfullname");
            Form.edtSettleBType.Value = string.IsNullOrEmpty(_data.GetValue<string>("settlebfullname")) ? "" : _data.GetValue<string>("settlebtypeid");
            Form.edtSettleBType.Text = _data.GetValue<string>("settlebfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(_data.GetValue<string>("efullname")) ? "" : _data.GetValue<string>("etypeid");
            Form.edtEType.Text = _data.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(_data.GetValue<string>("dfullname")) ? "" : _data.GetValue<string>("projectid");
            Form.edtDType.Text = _data.GetValue<string>("dfullname");
            Form.edtSummary.Text = _data.GetValue<string>("summary");
            Form.dtpGatheringDate.Text = _data.GetValue<string>("gatheringdate");
            LoadUserDefineData(_data);
            //加载旧的单据信息，主要是日期，单据编号等信息
            BillOldBillInfo.obDate = _data.GetValue<string>("date");
            BillOldBillInfo.obNumber = _data.GetValue<string>("number");
            BillOldBillInfo.obInputName = _data.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = _data.GetValue<int>("timestamp");
            FBills.inputno = _data.GetValue<string>("inputno");
            AuditLeveal = _data.GetValue<int>("auditleveal");
            // The draft flag sets the bill state before the details are shown and before
            // AfterLoadBill runs.
            ReSetBillState(_data.GetValue<int>("draft"));
            //显示单据明细
            IList _data1 = billData.GetValue<IList>("details");
            // The formatter prepares the detail rows first, and the grid then shows the same list.
            FBillXml.SetBackDetailData(_data1);
            Form.MainGrid.Refresh(_data1);
            //显示单据扩展明细
            IList _data2 = billData.GetValue<IList>("detailsfoot");
            // The first footer row, when present, fills the payment account and its amount. These
            // are the same fields DisposeBillData turns into its account row.
            if ((_data2 != null) && (_data2.Count > 0))
            {
                Form.edtAccount.Value = (_data2[0] as HashObject).GetValue<string>("atypeid");
                Form.edtAccount.Text = (_data2[0] as HashObject).GetValue<string>("afullname");
                Form.edtAccountTotal.Text = (_data2[0] as HashObject).GetValue<string>("total");
            }
            AfterLoadBill(_data.GetValue<int>("draft"));
        }

        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            // Only non-draft bills send the loaded timestamp. Drafts always send 0.
            if (BillState != TBillState.bsDraft) FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        protected override BillData DisposeBillData(BillData billData)
        {
            BillData _billData = base.DisposeBillData(billData);
            // The period is the month of the bill date, so a bill dated in March gets period 3.
            _billData.period = _billData.billdate.Month;
            // A bill that already exists keeps its loaded inputno. Null, direct and draft states
            // skip this, so the base value stays.
            if ((BillState != TBillState.bsNull) && (BillState != TBillState.bsDirect)
                && (BillState != TBillState.bsDraft)) _billData.inputno = FBills.inputno;
            _billData.total = SumTotal;
            _billData.attach = 1;
            //由于采购杂费单的数据不需要单对单，做特殊处理。
            foreach (BillDetail _detail in billData.Details)
            {
                // Rows with a quantity (orec) of 0 or less count as empty and are dropped, the
                // same test IsRowEmpty uses.
                if (_detail.orec <= 0)
                {
                    _billData.Details.Remove(_detail);
                }
                else
                {
                    // Kept rows take the header unit and project. They store the fee type in
                    // custom1 and the quantity as text in custom2, for example orec 3 becomes "3".
                    // Drafts also reset dlyorder to 0.
                    if (BillState == TBillState.bsDraft) _detail.dlyorder = 0;
                    _detail.btypeid = _billData.btypeid;
                    _detail.projectid = _billData.projectid;
                    _detail.usedtype = 1;
                    _detail.groupId = 0;
                    _detail.custom1 = _detail.feetypeid;
                    _detail.custom2 = _detail.orec.ToString();
                }
            }
            //付款科目，附加1行,科目不为空.
            if (!(Form.edtAccount.Value.ToString().Trim().Equals(string.Empty))
                && (Math.Abs(Form.edtAccountTotal.Text.ToDouble()) > 0.0001))
            {
                 BillDetail _detail = new BillDetail()
                {
                     atypeid = Form.edtAccount.Value.ToString(),
                     btypeid = Form.edtBType.Value.ToString(),
                     projectid = Form.edtDType.Value.ToString(),
                     total = Form.edtAccountTotal.Text.ToTotal(),
                     usedtype = 2,
                     dlyorder = 0,
                     groupId = 0,
                     jsdetail = 2,
                     gatheringtype = 2,
                };
                 // The gathering total is the negated amount, so 500 becomes -500. The row's draft
                 // flag is 1 only for a passed bill.
                 _detail.gatheringtotal = -1.0 * _detail.total;
                 if (BillState == TBillState.bsPassed) _detail.draft = 1; else _detail.draft = 0;
                _billData.Details.Add(_detail);
            }
            return _billData;
        }

        public override void DoMainGridSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // Setting up a grid selector column is handed to BillBuyFeeListGridSelector, working
            // on the column's owning grid.
            new BillBuyFeeListGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills).DoOtypeColumnSelected(sender);
        }


        //主表格的选择列按钮
        public override void DoMainGridColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;  //当前选择的行数据
            SelectorColumn column = sender as SelectorColumn;
            // The column selector may return several rows or bills. The bill type, bill date and
            // current unit narrow what it lists.
            column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>(){ BaseSelectOption.bo_Rows, 
                                                                                      BaseSelectOption.bo_SelectMultiRows,
                                                                                      BaseSelectOption.bo_SelectMultiBill 
                                                                                    };
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            column.SelectorPageParams["btypeid"] = Form.edtBType.Value;
            // Filter text is passed only when the user typed into the editor. Otherwise the
            // selector opens unfiltered.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? ((XWSelectorEdit)e.Edit).Text : ""; //是否是搜索框直接调用            
        }

            

        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            string fldName = e.Column.DataField;
            IHashObject rowData = (IHashObject)(object)e.RowData;
            // Editing is cancelled whenever ColumnCanModify refuses the cell.
            if (!ColumnCanModify(e.Column, e.RowIndex, rowData)) e.Cancel = true;
        }

        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data)) return false;
            string field = column.DataField;
            // Once the base allows it, ofullname can always be edited. Every other column needs a
            // feetypeid in the row, so on a blank row only ofullname is editable.
            switch (field)
            {
                case "ofullname": break; //可以选择科目
                default:
                    if ((data == null) || string.IsNullOrEmpty(data.GetValue<string>("feetypeid")))
                    {
                        return false;
                    }
                    break;
            }
            return true;

        }

        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            // isSelector skips exactly one change event, the one caused by a selector pick, and
            // then resets itself.
            if (isSelector) //说明为查询列
            {
                isSelector = false;
            }
            else{
                 SelectorColumn column = sender as SelectorColumn;
                 XWGrid grid = column.OwningGrid as XWGrid;
                 switch (column.DataField)
                 {
                     case "ofullname": //科目,科目可空
                         // For ofullname, the selected row goes to ModifySelectedRowData(null)
                         // when the quantity is 0 or less, or when it is positive but the name is
                         // blank.
                         if (grid.SelectedRowData.GetValue<string>("orec").ToInt32() > 0)//科目 可以为空
                         {
                             if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                                 grid.ModifySelectedRowData(null);
                         }
                         else grid.ModifySelectedRowData(null);
                         break;
                 }
             }
        }

			
        /// <summary>
        /// This holds the unit id captured when the unit selector opens. DoBTypeSelected compares
        /// it with the new value.
        /// </summary>
        string oldBTypeId = "";

        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // The gathering date is fetched again only when the chosen unit differs from the
            // remembered one. This happens before the base handler runs.
            if (!oldBTypeId.Equals(Form.edtBType.Value.ToString()))
            {
                Form.dtpGatheringDate.Text = Service.GetBtypeGatheringDate(Form.edtBType.Value.ToString(), billDateEdit.Text);
            }
            base.DoBTypeSelected(sender, e);
        }

        //往来单位列表框事件
        //往来单位列表框数据源创建前
        internal void DoBtypeSelectorInit(object sender, SelectorInitEventArgs e)
        {
            string btypeid = Form.edtBType.Value.ToString().Trim();
            // A blank unit does not overwrite the remembered id.
            if (!btypeid.Equals(string.Empty)) oldBTypeId = btypeid;
        }
        //查询页面参数
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;  //当前选择的行数据
            // The column's own parameter hash is reused when it has one, so the keys below are
            // written into it.
            IHashObject pageParams = column.SelectorPageParams == null ? new HashObject() : column.SelectorPageParams;


            // The pusercode and pfullname columns allow multi-select and department selection on a
            // row with no ptypeid, but only row selection on a filled row. Both cases add employee
            // selection and show-stopped.
            if ((column.DataField == "pusercode") || (column.DataField == "pfullname"))
            {
                if ((rowData == null) || (string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))))
                    pageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.bo_SelectMulti,
                                                                                BaseSelectOption.bo_Rows,
                                                                                BaseSelectOption.bo_SelectDept};
                else pageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.bo_Rows };
                (pageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.bo_SelectEmployee);
                (pageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.bo_ShowStop);
            }
            else
               pageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.bo_Rows };

          
            pageParams["vchtype"] = FBills.vchtype;
            pageParams["btypeid"] = Form.edtBType.Value;
            pageParams["filterStr"] = edit.IsTextChanged ? edit.Text : ""; //是否是搜索框直接调用  
            return pageParams;

        }

        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The bill type and the grid and menu fields are set before base.DoFormLoading, so the
            // base loading already sees them.
            FBills.vchtype = (int)TBillType.mtBuyFeeList;
            billMainGrid = Form.MainGrid;
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject rowData = grid.GetRowData(nRow);
            // A row counts as empty when it is missing or its quantity field, read through
            // BillMainFields, parses to 0 or less.
            return (rowData == null || rowData.GetValue<String>(FBills.BillMainFields[TBillColumnNumField.bfOrec].szDataBaseName).ToInt32() <= 0);
        }

        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Bill types listed in AllNoCalcVchTypes use the non-calculating grid calculator. All
            // other types use BillCalc.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }

        protected override void AfterBillDateChange()
        {
            base.AfterBillDateChange();
            // After a date change, the gathering date is recomputed from the current unit and the
            // new bill date.
            Form.dtpGatheringDate.Text = Service.GetBtypeGatheringDate(Form.edtBType.Value.ToString(), billDateEdit.Text);
        }


    }
}
