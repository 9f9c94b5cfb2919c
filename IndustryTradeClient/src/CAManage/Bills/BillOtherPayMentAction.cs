/*
 * Runs the entry form for one kind of payable bill: it sets up the header editors and main grid,
 * loads a saved bill into them, and turns them back into bill data for saving, drafting, auditing
 * and copying. The base action drives the lifecycle by calling the overrides here: SetBillClass,
 * SetControlRelation and IniSetControl bind this form's controls and helpers, and SetButtonEnable
 * recomputes the toolbar from the modify state, bill state, auditing mode and the user's detail
 * powers. When a bill is saved, DisposeBillData builds one extra footer detail row from the header
 * account fields, and LoadBillData reads that footer row back. Copying is symmetric:
 * PackageCopyData writes an "ndx" header object, cloned grid rows and serial numbers, and
 * LoadCopyData reads the same keys back. Grid selectors get their options from
 * DoMainGridColumnButtonClick and SelectorPageParams, which build nearly the same parameter set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml;
using CommonClient.Bills.BillsXml.CAManage;
using ClientCommonLibrary.Bills;
using BillsCalc = ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using IndustryTradeClient.CAManage.Bills.BillCheck;
using IndustryTradeClient.CAManage.Bills.BillSelector;
using IndustryTradeServer.CAManage.Bills.Proxy;
using ClientCommonLibrary.Common;
using System.Windows.Browser;

namespace IndustryTradeClient.CAManage.Bills
{
    ///<summary>
    ///其它应付单
    ///</summary>
    public class BillOtherPayMentAction : BillParentAction<BillOtherPayMentForm, BillOtherPayMentServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// The bill type is assigned before base.Initialize and is read again by GetBillName for
        /// the window title. Menus are created before ProcessBillOpenType and AutoCopySelf, so both
        /// of those run against a fully built form.
        /// </summary>
        public override void Initialize()
        {
            FBills.vchtype = 36;
            base.Initialize();
            this.Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            this.Form.LbTitle.Text = this.Form.Title;
            this.Form.LbTitle.Tag = TLabelWordColor.lwcRed;
            BillModifyState = TBillModifyState.msNew;
            // The header account total accepts values only from -100000000 to 100000000.
            this.Form.edtAccountTotal.MaxValue = (decimal)100000000;
            this.Form.edtAccountTotal.MinValue = (decimal)(-100000000);
            // The header account picker uses the CAOtherPayable subject mode, while grid selectors
            // built in SelectorPageParams use CAExpense.
            this.Form.edtAccount.SelectorPageParams["Mode"] = TCMSubjectType.CAOtherPayable;
            this.CreateBillCopyMenu(this.Form.pmCopyBill);
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            ProcessBillOpenType( );
            AutoCopySelf( );
        }
        /// <summary>
        /// Adds nothing to the base clearing.
        /// </summary>
        protected override void ClearBillData()
        {
            base.ClearBillData();
        }
        /// <summary>
        /// Creates the XML formatter and the checker for this bill after the base classes are set.
        /// FormatBillXml later fills FBillXml with the state, timestamp and bill data.
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            FBillXml = new BillOtherPayMentXml(FBills.vchtype);                
            FBillChecker = new BillOtherPayMentChecker(FBills, this.Form);
        }
        /// <summary>
        /// Hands the form's header controls to the base fields. billDateEdit, for example, is read
        /// later by DoMainGridColumnButtonClick and PackageCopyData.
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
        /// Recomputes every toolbar and menu state. The results depend on BillModifyState,
        /// BillState, whether auditing is on, PowerDetail rights, FBills.isEndState, isEndPeriod,
        /// FIsLastYear and FIsRejected. Later steps only narrow earlier results with further
        /// conditions, so the order of the assignments matters.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // Save starts enabled while modifying, or while adding a bill that is normal,
            // temporary or in check state. The input power is combined in further down.
            this.Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.msModify || (BillModifyState == TBillModifyState.msAdd && (BillState == TBillState.bsNormal || BillState == TBillState.bsTemporary || BillState == TBillState.bsCheck));
            this.Form.meSaveBill.IsEnabled = this.Form.btnSave.MainBtnEnable;
            this.Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.msAdd || BillModifyState == TBillModifyState.msModify;
            // Copy is allowed only when viewing a bill in normal, check, save, ZG or HC state, and
            // only with the copy power.
            this.Form.btnCopyBill.IsEnabled = BillState.In(new TBillState[] { TBillState.bsNormal, TBillState.bsCheck, TBillState.bsSave, TBillState.bsZG, TBillState.bsHC }) && BillModifyState == TBillModifyState.msView && PowerDetail.Detail[FuncDetailPowers.fpCopyBill];
            if (BillUseAuditing)
            {
                // Save-to-draft is on when Save is enabled, when the state is temporary, normal or
                // save, or when it is check. At this point meSaveBill still holds the value from
                // before the input power is applied. Example: with Save off and the state bsHC,
                // the inner condition is true and the result is false.
                this.Form.meSaveToDraft.IsEnabled = !(!this.Form.meSaveBill.IsEnabled && BillState != TBillState.bsTemporary && BillState != TBillState.bsNormal && BillState != TBillState.bsSave) || BillState == TBillState.bsCheck;
                // Modify is narrowed in three steps. The base rule is re-modify power for check
                // bills and modify power for temporary bills. Then nothing may be cancellable and
                // the bill must not be in an end state. Finally the bill must be viewed in check
                // or temporary state.
                this.Form.btnModify.IsEnabled = (BillState == TBillState.bsCheck && PowerDetail.Detail[FuncDetailPowers.fpReModify]) || (BillState == TBillState.bsTemporary && PowerDetail.Detail[FuncDetailPowers.fpModifyBill]);
                this.Form.btnModify.IsEnabled = !this.Form.btnCancel.IsEnabled && this.Form.btnModify.IsEnabled && !FBills.isEndState;
                this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && (BillState == TBillState.bsCheck || BillState == TBillState.bsTemporary) && BillModifyState == TBillModifyState.msView;
                if (BillState == TBillState.bsNormal) 
                    this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !isEndPeriod;
                
            }
            else
            {
                // Without auditing, save-to-draft is on when Save is enabled and the state is not
                // bsSave, or when the state is temporary or normal. Example: with Save enabled and
                // the state bsSave, the inner condition is true, so the result is false.
                this.Form.meSaveToDraft.IsEnabled = !((!this.Form.meSaveBill.IsEnabled || BillState == TBillState.bsSave) && BillState != TBillState.bsTemporary) || BillState == TBillState.bsNormal;
                // Without auditing, normal and check bills need the re-modify power and temporary
                // bills need the modify power. The following lines also require no pending cancel,
                // no end state, view mode and a normal or temporary state. A normal bill is
                // additionally blocked once its period has ended.
                this.Form.btnModify.IsEnabled = (BillState == TBillState.bsCheck || BillState == TBillState.bsNormal) && PowerDetail.Detail[FuncDetailPowers.fpReModify] || (BillState == TBillState.bsTemporary && PowerDetail.Detail[FuncDetailPowers.fpModifyBill]);
                this.Form.btnModify.IsEnabled = !this.Form.btnCancel.IsEnabled && this.Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.fpReModify] || PowerDetail.Detail[FuncDetailPowers.fpModifyBill]) && !FBills.isEndState;
                this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && (BillState == TBillState.bsNormal || BillState == TBillState.bsTemporary) && BillModifyState == TBillModifyState.msView;
                if (BillState == TBillState.bsNormal) this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !isEndPeriod;
            }
            // The input power is applied last, after both draft calculations have read the
            // unrestricted Save value.
            this.Form.btnSave.MainBtnEnable = this.Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.fpInput];
            this.Form.meSaveBill.IsEnabled = this.Form.btnSave.MainBtnEnable;            
            // Delete needs the delete power and a check, temporary, save, normal or HC state, and
            // is off while an edit can still be cancelled.
            this.Form.btnDelete.IsEnabled = !this.Form.btnCancel.IsEnabled && BillState.In(new[] { TBillState.bsCheck, TBillState.bsTemporary, TBillState.bsSave, TBillState.bsNormal, TBillState.bsHC }) && PowerDetail.Detail[FuncDetailPowers.fpDelete];
            // Print needs the print power and a bill that is neither new nor in the none state.
            this.Form.btnPrint.IsEnabled = (PowerDetail.Detail[FuncDetailPowers.fpPrint] && BillModifyState != TBillModifyState.msNew && BillModifyState != TBillModifyState.msNone && PowerDetail.Detail[FuncDetailPowers.fpPrint]);
            // The negated conjunction means the state is normal, ZF, ForeCast or Cruning. Cruned
            // is also accepted. In every case the bill must be viewed and the user needs the
            // voucher-view power.
            this.Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fpViewVoucher] && BillModifyState == TBillModifyState.msView &&
                                                 (!(BillState != TBillState.bsNormal &&
                                                    BillState != TBillState.bsZF && BillState != TBillState.bsForeCast &&
                                                    BillState != TBillState.bsCruning) || BillState == TBillState.bsCruned);
            // With auditing, the audit button is always visible and enabled, but its main part
            // works only when viewing a check or save bill that is not in an end state. Unaudit
            // accepts normal or save bills, and re-audit accepts check, normal or save bills.
            if (BillUseAuditing)
            {
                this.Form.btnAuditing.IsVisible = true;
                this.Form.btnAuditing.IsEnabled = true;
                this.Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.msView && (BillState == TBillState.bsCheck || BillState == TBillState.bsSave) && !FBills.isEndState;
                this.Form.meAuditBill.IsEnabled = this.Form.btnAuditing.MainBtnEnable;
                this.Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.msView && (BillState == TBillState.bsNormal || BillState == TBillState.bsSave) && !FBills.isEndState;
                this.Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.msView && (BillState.In(new[] { TBillState.bsCheck, TBillState.bsNormal, TBillState.bsSave })) && !FBills.isEndState;
             }
            else
            {
                this.Form.btnAuditing.IsVisible = false;
            }
            // Applied after both branches so that a previous-year bill can never be modified or
            // audited, and a rejected bill blocks all three audit actions whatever the branches
            // decided.
            this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !FIsLastYear;
            this.Form.btnAuditing.IsEnabled = this.Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            this.Form.meUnAuditBill.IsEnabled = this.Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            this.Form.meReAuditBill.IsEnabled = this.Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }
        /// <summary>
        /// Binds each bill-title property to its editor, including all sixteen user-defined fields.
        /// SetBillTitle then reads display names from the same BillTitles entries.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;
            FBills.BillTitles[TBillTitleProperty.btBillDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.btBillNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.btBType].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.btDType].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.btEType].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.btSummary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.btAccount].Controls = Form.edtAccount;
            FBills.BillTitles[TBillTitleProperty.btAccountTotal].Controls = Form.edtAccountTotal;
            FBills.BillTitles[TBillTitleProperty.btUserDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.btUserDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.btUserDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.btUserDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.btUserDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.btUserDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.btUserDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.btUserDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.btUserDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.btUserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.btUserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.btUserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.btUserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.btUserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.btUserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.btUserDefined16].Controls = Form.edtUserDefined16;
        }
        /// <summary>
        /// The top image-button panel goes into the user-defined panel when the base created one,
        /// and into hbImgBtn1 otherwise.
        /// </summary>
        protected override void SetImageButton()
        {
            base.SetImageButton();
            if (userDefinedPanel != null)
            {
                userDefinedPanel.Items.Add(topImageBtnPanel);
            }
            else
                this.Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        /// <summary>
        /// Copies the configured display name of each of the sixteen user-defined titles onto its
        /// editor label, after the base has set the standard titles.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.btUserDefined16].displayName;
        }
        /// <summary>
        /// Builds the grid context menu without calling the base: three row items (insert above,
        /// insert below, delete) and three column-fill items (fill whole column, fill empty cells,
        /// clear column). BeginGroup starts a separated group before each set. Each item's Tag is a
        /// TBillPopupItem so that DoMainGridPopopMenuLoaded can find it regardless of its text.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem item;
            item = new MenuItem();
            item.Text = "前插一行";
            item.Tag= TBillPopupItem.bpiInsertRow;
            item.BeginGroup = true;
            item.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "后插一行";
            item.Tag = TBillPopupItem.bpiAppendRow;
            item.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.bpiRemoveRow;
            item.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "整列填充";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.bpiFillGridColumn;
            item.Click += new EventHandler(DoFillAllRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.bpiFillGridEmptyRow;
            item.Click += new EventHandler(DoFillEmptyRow);
            e.PopupMenu.Items.Add(item);
            item = new MenuItem();
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.bpiClearGridColumn;
            item.Click += new EventHandler(DoClearAllRow);
            e.PopupMenu.Items.Add(item);
        }
        /// <summary>
        /// Runs after the base adjusted the menu. Items are matched by Tag, and items without a
        /// TBillPopupItem tag are left alone. Every menu entry must be a MenuItem, because the cast
        /// throws otherwise.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);
            MenuItem item;
            foreach (object vi in e.PopupMenu.Items)
            {
                item = (MenuItem)vi;
                if (item.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)item.Tag)
                    {
                        case TBillPopupItem.bpiInsertRow:
                        case TBillPopupItem.bpiAppendRow:
                        case TBillPopupItem.bpiRemoveRow:
                            // Row insertion and deletion are disabled whenever the bill is only
                            // being viewed.
                            item.IsEnabled = !(BillModifyState == TBillModifyState.msView);
                            break;
                        case TBillPopupItem.bpiFillGridColumn:
                        case TBillPopupItem.bpiFillGridEmptyRow:
                        case TBillPopupItem.bpiClearGridColumn:
                            item.IsVisible = true;
                            item.IsEnabled = true;
                            // Fill and clear items are hidden and disabled in view mode, on
                            // read-only columns, on basic columns, and where
                            // BillFunction.AllHideFillColumn says so. Otherwise they are re-shown,
                            // because an earlier menu opening may have hidden them.
                            if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.msView || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn) || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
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
        /// Fills the form from a loaded bill. The first entry of "ndxData" is the header, "details"
        /// holds the grid rows, and the first entry of "detailsfoot" holds the account footer
        /// written by DisposeBillData.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            IHashObject ndxObj = (IHashObject)billData.GetValue<IList>("ndxData")[0];
            Form.edtBillDate.Text = ndxObj.GetValue<string>("date");            
            Form.edtBillNumber.Text = ndxObj.GetValue<string>("number");
            // A type id is kept only when its full name is present. Example: with btypeid "5" and
            // an empty bfullname, the editor gets an empty value.
            Form.edtBType.Value = string.IsNullOrEmpty(ndxObj.GetValue<string>("bfullname")) ? "" : ndxObj.GetValue<string>("btypeid");
            Form.edtBType.Text = ndxObj.GetValue<string>("bfullname");
            Form.edtEType.Value = string.IsNullOrEmpty(ndxObj.GetValue<string>("efullname")) ? "" : ndxObj.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxObj.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(ndxObj.GetValue<string>("dfullname")) ? "" : ndxObj.GetValue<string>("projectid");
            Form.edtDType.Text = ndxObj.GetValue<string>("dfullname");
            Form.edtSummary.Text = ndxObj.GetValue<string>("summary");
            LoadUserDefineData(ndxObj);
            // inputno and the old date, number, input name and timestamp are kept for the next
            // save. DisposeBillData reuses inputno, and FormatBillXml sends the timestamp for
            // bills that are not temporary.
            FBills.inputno = ndxObj.GetValue<string>("inputno");
            BillOldBillInfo.obDate = ndxObj.GetValue<string>("date");
            BillOldBillInfo.obNumber = ndxObj.GetValue<string>("number");
            BillOldBillInfo.obInputName = ndxObj.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = ndxObj.GetValue<int>("timestamp");
            AuditLeveal = ndxObj.GetValue<int>("auditleveal");
            // The header's "draft" value sets the bill state and is passed again to AfterLoadBill
            // once everything is loaded.
            ReSetBillState(ndxObj.GetValue<int>("draft"));
            IList detailsObj = billData.GetValue<IList>("details");
            Form.MainGrid.Refresh(detailsObj);
            IList footerDetailsObj = billData.GetValue<IList>("detailsfoot");
            // The footer total is written here and then replaced right away by SumTotal in
            // DoSummaryChanged below.
            if (footerDetailsObj != null && footerDetailsObj.Count > 0)
            {
                Form.edtAccount.Value = ((HashObject)footerDetailsObj[0]).GetValue<string>("atypeid");
                Form.edtAccount.Text = ((HashObject)footerDetailsObj[0]).GetValue<string>("afullname");
                Form.edtAccountTotal.Text = ((HashObject)footerDetailsObj[0]).GetValue<string>("total");
            }

            DoSummaryChanged(null, null);

            AfterLoadBill(ndxObj.GetValue<int>("draft"));
        }
        /// <summary>
        /// Temporary (draft) bills are sent with timestamp 0, and all others with the timestamp
        /// read in LoadBillData. The state and timestamp must be set before FormatAllXml builds the
        /// XML.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = BillState;
            if (BillState != TBillState.bsTemporary)
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            else
                FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }
        /// <summary>
        /// Completes the bill data from the base. The period is the month of the bill date, so a
        /// bill dated in March gets period 3. The input number is carried over only for bills past
        /// the new, none and temporary states. The total is SumTotal and attach is 1.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData tBillData = base.DisposeBillData(billData);
            tBillData.period = tBillData.billdate.Month;
            if (BillState != TBillState.bsNew && BillState != TBillState.bsNone && BillState != TBillState.bsTemporary)
                tBillData.inputno = FBills.inputno;
            tBillData.total = SumTotal;
            tBillData.attach = 1;
            // Every grid detail is stamped with the header btypeid and usedtype 1 with group 0. A
            // temporary bill also resets each dlyorder to 0.
            foreach (BillDetail billdetail in billData.Details)
            {
                billdetail.btypeid = tBillData.btypeid;
                billdetail.usedtype = 1;
                billdetail.groupId = 0;
                if (BillState == TBillState.bsTemporary)
                    billdetail.dlyorder = 0;
            }
            // Adds one footer detail with usedtype 2 that carries the header account, unit,
            // project, currency and account total. LoadBillData reads it back from "detailsfoot".
            // Each editor Value must be non-null here, or ToString throws.
            BillDetail footDetail = new BillDetail();
            footDetail.atypeid = Form.edtAccount.Value.ToString();
            footDetail.btypeid = Form.edtBType.Value.ToString();
            footDetail.projectid = Form.edtDType.Value.ToString();
            footDetail.mtypeid = Form.edtMType.Value.ToString();
            footDetail.total = Func.ToTotal(Form.edtAccountTotal.Text);
            footDetail.usedtype = 2;
            footDetail.dlyorder = 0;
            footDetail.groupId = 0;
            tBillData.Details.Add(footDetail);
            return tBillData;
        }
        /// <summary>
        /// Hands column selection to a BillOtherPayMentGridSelector built over the owning grid and
        /// FBills.
        /// </summary>
        public override void DoMainGridSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            BillOtherPayMentGridSelector billSelector = new BillOtherPayMentGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills);
            billSelector.DoPtypColumnSelected(sender);
        }
        /// <summary>
        /// Sets the selector options before a grid selector opens. Product code and name columns
        /// show disabled items and grouped products only while the row has no ptypeid. Product
        /// columns always add the multi-column and by-user options, and every other column gets
        /// only DisableGroup.
        /// </summary>
        public override void DoMainGridColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            IHashObject data = Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;
            if (column.DataField == "pusercode"
                || column.DataField == "pfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.ShowDisEnable, BaseSelectOption.DisableGroup, BaseSelectOption.GroupProductGroup };
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.DisableGroup };
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.ShowMutiColumn);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.GetPTypeByMUser);
            }
            else
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.DisableGroup };
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            column.SelectorPageParams["btypeid"] = Form.edtBType.Value;         
            // The typed text is used as a filter only when the user changed it, so an untouched
            // cell opens an unfiltered list.
            column.SelectorPageParams["filterStr"] = (e.Edit.IsTextChanged) ? e.Edit.Text : "";

        }
        /// <summary>
        /// Cancels the edit whenever ColumnCanModify rejects the cell.
        /// </summary>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            String column = e.Column.DataField;
            IHashObject rowData = (IHashObject)e.RowData;
            if (!ColumnCanModify(e.Column, e.RowIndex, rowData))
            {
                e.Cancel = true;
            }
            
        }
        /// <summary>
        /// After the base check, only the account code and name columns can be edited on a row that
        /// has no atypeid. Example: on a new blank row, typing into any other column is refused
        /// until an account is chosen.
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;
            String fieldName = column.DataField;
            if (fieldName != "ausercode" && fieldName != "afullname")
            {
                if ((data == null || string.IsNullOrEmpty(data.GetValue<string>("atypeid"))))
                    return false;

            }
            return true;
        }
        /// <summary>
        /// isSelector is a one-shot flag: the first column change after a selector pick is skipped
        /// and the flag is cleared.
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
            XWGrid Sender = column.OwningGrid as XWGrid;
            IHashObject calcTypeObj;
            switch (column.DataField)
            {
                case "ausercode":
                case "afullname":
                    // Picking an account copies the header currency onto the row when the
                    // account's acheckmtype flag is set, and clears the row currency otherwise.
                    if (Sender.SelectedRowData.GetValue<bool>("acheckmtype", false))
                    {
                        Sender.SelectedRowData["mtypeid"] = Form.edtMType.Value;
                        Sender.SelectedRowData["mfullname"] = Form.edtMType.Text;
                    }
                    else
                    {
                        Sender.SelectedRowData["mtypeid"] = "";
                        Sender.SelectedRowData["mfullname"] = "";
                    }
                    // When the account code or name is blanked on a row that still has an account
                    // id, the row is reset through ModifySelectedRowData(null).
                    if (!string.IsNullOrEmpty(Sender.SelectedRowData.GetValue<string>("atypeid")))
                    {
                        if (string.IsNullOrEmpty(Sender.SelectedRowData.GetValue<string>(column.DataField)))
                            Sender.ModifySelectedRowData(null);
                    }
                    break;
                case "musercode":
                case "mfullname":
                    // Blanking the currency code or name on a row that has a currency id clears
                    // all five currency fields together, so no stale id is left behind.
                    if (!string.IsNullOrEmpty(Sender.SelectedRowData.GetValue<string>("mtypeid")))
                    {
                        if (string.IsNullOrEmpty(Sender.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            calcTypeObj = Sender.SelectedRowData;
                            calcTypeObj["mtypeid"] = "";
                            calcTypeObj["musercode"] = "";
                            calcTypeObj["mfullname"] = "";
                            calcTypeObj["mnamepy"] = "";
                            calcTypeObj["mcomment"] = "";
                            Sender.ModifySelectedRowData(calcTypeObj);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Builds the same option set as DoMainGridColumnButtonClick, but without billDate and with
        /// Mode set to CAExpense. When the column already has parameters, that object is changed in
        /// place and returned, instead of a new HashObject.
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            IHashObject data = Form.MainGrid.SelectedRowData;
            IHashObject showParams = (column.SelectorPageParams!=null ? column.SelectorPageParams : new HashObject());
            if (column.DataField == "pusercode"
                || column.DataField == "pfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    showParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.ShowDisEnable, BaseSelectOption.DisableGroup, BaseSelectOption.GroupProductGroup };
                else
                    showParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.DisableGroup };
                (showParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.ShowMutiColumn);
                (showParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.GetPTypeByMUser);
            }
            else
                showParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.DisableGroup };
            showParams["vchtype"] = FBills.vchtype;
            showParams["btypeid"] = Form.edtBType.Value;      
            showParams["filterStr"] = (edit.IsTextChanged) ? edit.Text : "";
            showParams["Mode"] = TCMSubjectType.CAExpense;
            return showParams;
        }
        //在这里计算合计

        internal void DoSummaryChanged(object sender, EventArgs e)
        {
            Form.edtAccountTotal.Text = SumTotal.ToString();
        }
        /// <summary>
        /// Sets the bill type and the main grid before the base loading runs, because both are
        /// assigned here and not by the base.
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            FBills.vchtype = 36;
            billMainGrid = Form.MainGrid;
            base.DoFormLoading(sender, e);

        }

        /// <summary>
        /// A row counts as empty when it has no data or its amount field, looked up through
        /// BillMainFields, is null or empty. Example: a row with only an account and no amount is
        /// empty.
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject calcTypeObj = grid.GetRowData(nRow);
            return (calcTypeObj == null || string.IsNullOrEmpty(calcTypeObj.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.Amount].szDataBaseName)));
        }

        /// <summary>
        /// Bill types listed in AllNoCalcVchTypes use the non-calculating grid calculator, and all
        /// others use the normal BillCalc.
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillsCalc.BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillsCalc.BillCalc.CalcBillRow(nRow, column, e, oldData);
        }

        /// <summary>
        /// Fills the form from a package built by PackageCopyData, using the same "ndx" keys such
        /// as "dtypeid" and "atotal". When there are no details, the method returns after the base
        /// load and leaves the header unchanged.
        /// </summary>
        protected override void LoadCopyData(IHashObject param)
        {
            base.LoadCopyData(param);
            var detailsObj = param.GetValue<IList>("details");
            if (detailsObj == null || detailsObj.Count == 0)
                return;
            IHashObject ndx = param.GetValue<IHashObject>("ndx");
            Form.edtEType.Value = ndx.GetValue<string>("etypeid");
            Form.edtEType.Text = ndx.GetValue<string>("efullname");
            Form.edtDType.Value = ndx.GetValue<string>("dtypeid");
            Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            Form.edtBType.Value = ndx.GetValue<string>("btypeid");
            Form.edtBType.Text = ndx.GetValue<string>("bfullname");
            Form.edtSummary.Text = ndx.GetValue<string>("summary");
            Form.edtAccount.Value = ndx.GetValue<string>("atypeid");
            Form.edtAccount.Text = ndx.GetValue<string>("afullname");
            Form.edtAccountTotal.Text = ndx.GetValue<string>("atotal");
            LoadUserDefineData(ndx);

            int row_index = 0;
            Form.MainGrid.Clear();
            foreach (IHashObject item in detailsObj)
            {
                // Each copied row has its hand-work field zeroed. Existing grid rows are
                // overwritten in place while there are enough, and further rows are appended.
                item[FBills.BillMainFields[TBillColumnNumField.HandWorkRes].szDataBaseName] = 0;
                row_index++;
                if (row_index < Form.MainGrid.RowCount - 1)
                    Form.MainGrid.ModifyRowData(row_index, item, true);
                else
                    Form.MainGrid.AppendRowData(item);
            }
            // Serial numbers are restored only when the package has them.
            if (param.ContainsKey("serialno"))
                FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>("serialno");
        }
        /// <summary>
        /// Packs the header into "ndx", including all sixteen user-defined texts. "total" and
        /// "billtotal" both hold SumTaxTotal, while "atotal" holds the header account text.
        /// </summary>
        protected override IHashObject PackageCopyData(int vchtype)
        {
            IHashObject billData = base.PackageCopyData(vchtype);
            IHashObject ndx = new HashObject();
            ndx["date"] = billDateEdit.Text;
            ndx["summary"] = Form.edtSummary.Text;
            ndx["btypeid"] = Form.edtBType.Value;
            ndx["bfullname"] = Form.edtBType.Text;
            ndx["etypeid"] = Form.edtEType.Value;
            ndx["efullname"] = Form.edtEType.Text;
            ndx["dtypeid"] = Form.edtDType.Value;
            ndx["dfullname"] = Form.edtDType.Text;
            ndx["atypeid"] = Form.edtAccount.Value;
            ndx["afullname"] = Form.edtAccount.Text;
            ndx["atotal"] = Form.edtAccountTotal.Text;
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
            billData["ndx"] = ndx;

            List<IHashObject> tmpDetails = new List<IHashObject>();
            IList tmpMainDetails = Form.MainGrid.SaveData();
            IHashObject detailsClone;
            foreach (IHashObject item in tmpMainDetails)
            {
                // Each grid row is cloned, so the grid data is not changed. The empty-named column
                // is dropped, and the source links and dlyorder are zeroed so the copy is not tied
                // to the source bill's rows.
                detailsClone = item.Clone();
                detailsClone.Remove("");//删除无用列
                detailsClone["sourcevchcode"] = 0;
                detailsClone["sourcevchtype"] = 0;
                detailsClone["sourcedlyorder"] = 0;
                detailsClone["dlyorder"] = 0;
                tmpDetails.Add(detailsClone);
            }

            billData["details"] = tmpDetails;
            // Serial numbers are cloned through the base so the copy does not share them with this
            // bill.
            billData["serialno"] = base.GetSerialNoClone();
            return billData;
        }


        /// <summary>
        /// Creates the action for an existing form.
        /// </summary>
        public BillOtherPayMentAction(BillOtherPayMentForm form)
            : base(form)
        {
        }


        /// <summary>
        /// Creates the action without a form.
        /// </summary>
        public BillOtherPayMentAction()
        {
        }

        /// <summary>
        /// Loads the form layout from the gaml resource.
        /// </summary>
        protected override BillOtherPayMentForm CreateForm()
        {
            return GamlReader.LoadForm<BillOtherPayMentForm>("CAManage/Bills/BillOtherPayMent.gaml");
        }

        /// <summary>
        /// Explicit BillFillFuncs implementation that returns the bills object from the base.
        /// </summary>
        TBills BillFillFuncs.GetBills()
        {
            return base.GetBills();
        }
    }


}
