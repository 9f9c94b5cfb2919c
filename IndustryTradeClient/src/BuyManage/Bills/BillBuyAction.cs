/*
 * Drives a purchase bill screen: it sets the bill type to purchase, binds the form's editors to
 * the bill's title fields, and recomputes which buttons, menus and header editors are usable from
 * the bill state, the edit state and the user's permissions. Initialize runs the setup in a fixed
 * order, and ends by checking whether the screen was opened to build a bill from another document.
 * In that case the source data is loaded on the dispatcher after setup returns. ClearBillData
 * resets the screen's own header fields and settlement data on top of the base reset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.BuyManage;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.BuyManage.Bills.BillCheck;
using ClientCommonLibrary.Bills.Common;
using System.Collections;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.BuyManage.Bills
{
    public partial class BillBuyAction : BillParentAction<BillBuyForm, IndustryTradeServer.BuyManage.Bills.Proxy.BillBuyServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        public override void Initialize()
        {
            // The type is set before base.Initialize so it is already in place for base setup, and
            // SetBillClass builds its XML helper from this same value.
            FBills.vchtype = VchType.Purchase;
            base.Initialize();
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.lwcBlack;
            Form.dtpGatheringDate.Tag = TLabelWordColor.lwcBlack;
            // A fresh screen starts in the empty edit state with no gathering date shown, so
            // SetButtonEnable sees no loaded bill.
            BillModifyState = TBillModifyState.MSEmpty;
            Form.dtpGatheringDate.Text = "";
            // The account total editor accepts values only between -100,000,000 and 100,000,000.
            Form.edtAccountTotal.MaxValue = 100000000;
            Form.edtAccountTotal.MinValue = -100000000;
            Form.edtAccount.SelectorPageParams["Mode"] = TCMSubjectType.FinAndCash;
            // The label is shown only when both the service limit check and the related-accounts
            // permission pass.
            Form.lbArAp.IsVisible = Service.GetLimit(1949)
                && PowerDetail.Detail[FuncDetailPowers.fdpManageRelevantAccounts];

            CreateBillCopyMenu(Form.pmCopyBill);
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            // ProcessBillOpenType runs before AutoBuildSelf, which reads FBills.openType to decide
            // whether to load source data.
            ProcessBillOpenType();

            AutoBuildSelf();

            AutoCopySelf();
        }


        /// <summary>
        /// Loads another document's data into this bill when the screen was opened in auto-copy
        /// mode.
        /// </summary>
        private void AutoBuildSelf()
        {
            if (FBills.openType == TBillOpenType.otAutoCopy)
            {
                // The open type is reset to normal first, so a later call finds otNormal and does
                // not load the source a second time.
                FBills.openType = TBillOpenType.otNormal;
                // BeginInvoke queues the load on the form's dispatcher, so it runs after the
                // current initialization work has returned rather than in the middle of it.
                Form.Dispatcher.BeginInvoke((Action)(delegate()
                {
                    // Source types 150 and 161 load the bill data and then the serial data passed
                    // in "serialdata", which may be null.
                    if (PageParams.GetValue<int>("sourcevchtype").In(150, 161))
                    {
                        LoadBillDataFromOther(PageParams, true);
                        LoadSerialInfo(PageParams.GetValue<IList>("serialdata", null), true);
                    }
                    else if (PageParams.GetValue<int>("sourcevchtype") == 46)
                    {
                        LoadBillDataFromOther(PageParams, true);
                        LoadSerialInfo(PageParams.GetValue<IList>("serialdata", null), true);
                    }
                    else if (PageParams.GetValue<int>("sourcevchtype") == TBillVchType.CheckBill)
                    {
                        LoadBillDataFromOther(PageParams, true);
                        LoadSerialInfo(PageParams.GetValue<IList>("serialdata", null), true);
                        // A non-zero rdate on the first source row triggers a service call that
                        // fills the gathering date, using that row's btypeid and the bill date
                        // text already loaded just above.
                        if ((PageParams.GetValue<IList>("ndxData")[0] as HashObject).GetValue<int>("rdate") != 0)
                            Form.dtpGatheringDate.Text = Service.GetBtypeGatheringDate((PageParams.GetValue<IList>("ndxData")[0] as HashObject).GetValue<string>("btypeid"), billDateEdit.Text);
                    }
                    else
                    {
                        // Any other source type loads only the bill data, with no serial
                        // information.
                        LoadBillDataFromOther(PageParams, true);
                    }
                }));
            }
        }

        /// <summary>
        /// Runs the base reset, then clears this screen's own state and reloads the first settled
        /// data with true.
        /// </summary>
        protected override void ClearBillData()
        {
            base.ClearBillData();
            vchOtherUsed = false;
            // The multi-settlement data is emptied before LoadFirstSettledData runs, so nothing
            // from the previous bill is kept.
            FMulSettledData.Clear();
            Form.dtpGatheringDate.Text = "";
            Form.lbArAp.Text = "";
            LoadFirstSettledData(true);
        }

        protected override void SetBillClass()
        {
            base.SetBillClass();
            // The XML helper and checker are rebuilt each time this runs, and both take the
            // current FBills.
            FBillXml = new BillBuyXml(FBills.vchtype);
            FBillChecker = new BillBuyChecker(FBills, Form);
        }

        protected override void SetControlRelation()
        {
            base.SetControlRelation();
            // Points the base class's shared editor fields at this form's controls, so the common
            // bill code reads and writes them directly.
            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            ckShowPopTip = Form.ckbShowPopTip;
        }

        /// <summary>
        /// Recomputes control states from BillModifyState, BillState, permissions and flags,
        /// narrowing several values in successive steps.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // && binds tighter than ||, so a new bill alone enables save, while a bill being
            // modified also needs to be in draft, unaudited or waited state.
            Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.MSNew || BillModifyState == TBillModifyState.MSModify && (BillState == TBillState.bsDraft || BillState == TBillState.bsUnAudited || BillState == TBillState.bsWaited);
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.MSModify || BillModifyState == TBillModifyState.MSNew;
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // The modify rules differ with auditing: with it, modify depends on unaudited or
            // draft, and without it on waited or draft.
            if (BillUseAuditing)
            {
                Form.meSaveToDraft.IsEnabled = Form.meSaveBill.IsEnabled || BillState == TBillState.bsDraft || BillState == TBillState.bsWaited || BillState == TBillState.bsAudited || BillState == TBillState.bsUnAudited;
                Form.btnModify.IsEnabled = BillState == TBillState.bsUnAudited && PowerDetail.Detail[FuncDetailPowers.fdpRelease] || BillState == TBillState.bsDraft && PowerDetail.Detail[FuncDetailPowers.fdpModify];
                // Modify stays off while cancel is enabled, that is while the bill is being
                // edited, and for bills in the end state.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsUnAudited || BillState == TBillState.bsDraft) && BillModifyState == TBillModifyState.MSCanDo;
                if (BillState == TBillState.bsWaited)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                // Example: with auditing off, save-to-draft is enabled for a bill in draft or
                // waited state even when save itself is off.
                Form.meSaveToDraft.IsEnabled = ((Form.meSaveBill.IsEnabled && BillState != TBillState.bsAudited) || BillState == TBillState.bsDraft) || BillState == TBillState.bsWaited;
                Form.btnModify.IsEnabled = (BillState == TBillState.bsUnAudited || BillState == TBillState.bsWaited) && PowerDetail.Detail[FuncDetailPowers.fdpRelease] || BillState == TBillState.bsDraft && PowerDetail.Detail[FuncDetailPowers.fdpModify];
                // Example: waited bill, MSCanDo, fdpRelease granted, cancel off, not end state;
                // this line and the next keep modify true, and the check below then turns it off
                // only if isEndPeriod is set.
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.fdpRelease] || PowerDetail.Detail[FuncDetailPowers.fdpModify]) && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsWaited || BillState == TBillState.bsDraft) && BillModifyState == TBillModifyState.MSCanDo;
                if (BillState == TBillState.bsWaited)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            // Save also needs the add permission, applied after the state rules, and the menu item
            // copies the final value.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.fdpAdd];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Delete is refused while editing and needs both a listed state and the remove
            // permission.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && BillState.In(TBillState.bsUnAudited, TBillState.bsDraft, TBillState.bsAudited, TBillState.bsWaited, TBillState.bsEndStatus) && PowerDetail.Detail[FuncDetailPowers.fdpRemove];
            Form.btnLoadFromOther.IsEnabled = BillModifyState == TBillModifyState.MSModify || BillModifyState == TBillModifyState.MSNew || BillModifyState == TBillModifyState.MSEmpty;
            // Loading a template is blocked only while the bill is open for viewing in the MSCanDo
            // state.
            Form.meLoadTemplate.IsEnabled = !(BillModifyState == TBillModifyState.MSCanDo);
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdpPrintView] && BillModifyState != TBillModifyState.MSEmpty && !(BillModifyState == TBillModifyState.MSNone);
            Form.btnBuildBill.IsEnabled = BillState == TBillState.bsWaited && BillModifyState == TBillModifyState.MSCanDo && BillState == TBillState.bsWaited;
            Form.btnCopyBill.IsEnabled = BillState.In(TBillState.bsWaited, TBillState.bsUnAudited, TBillState.bsAudited, TBillState.bsClosed, TBillState.bsEndStatus) && BillModifyState == TBillModifyState.MSCanDo && PowerDetail.Detail[FuncDetailPowers.fdpCopyNew];
            Form.meRPProcess.IsEnabled = BillState == TBillState.bsWaited || BillState == TBillState.bsPaid || BillState == TBillState.bsAccounted;
            // Viewing the linked voucher needs the link permission, a viewed bill and one of five
            // listed states.
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdpLinkVch] && BillModifyState == TBillModifyState.MSCanDo && (BillState == TBillState.bsWaited || BillState == TBillState.bsPaid || BillState == TBillState.bsAccounted || BillState == TBillState.bsOpendTeam || BillState == TBillState.bsDraftAudited);
            Form.meAccount.IsEnabled = PowerDetail.Detail[FuncDetailPowers.fdpManageRelevantAccounts];
            // The account editors are shown only to users allowed to manage related accounts.
            Form.edtAccount.IsVisible = Form.meAccount.IsEnabled;
            Form.edtAccountTotal.IsVisible = Form.meAccount.IsEnabled;
            if (BillUseAuditing)
            {
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                // Audit, unaudit and re-audit all require viewing mode and a bill not in the end
                // state, each for its own set of states.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.MSCanDo && (BillState == TBillState.bsUnAudited || BillState == TBillState.bsAudited) && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.MSCanDo && (BillState == TBillState.bsWaited || BillState == TBillState.bsAudited) && !FBills.isEndState;
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.MSCanDo && BillState.In(TBillState.bsUnAudited, TBillState.bsWaited, TBillState.bsAudited) && !FBills.isEndState;

            }
            else
                Form.btnAuditing.IsVisible = false;
            // These final steps switch off modify, auditing, unaudit and re-audit for last-year
            // data. All but modify also go off for rejected bills, whatever was computed above.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;

            // A source type of 161 fixes edtKType, edtBType and edtSettleBType as read-only and
            // blocks loading from another document.
            if (BillSourceInfo.bsiVchtype == 161)
            {
                Form.edtKType.IsReadOnly = true;
                Form.edtBType.IsReadOnly = true;
                Form.edtSettleBType.IsReadOnly = true;
                Form.btnLoadFromOther.IsEnabled = false;
            }
            else
            {
                // Otherwise these editors are read-only only in viewing mode.
                Form.edtKType.IsReadOnly = BillModifyState == TBillModifyState.MSCanDo;
                Form.edtBType.IsReadOnly = BillModifyState == TBillModifyState.MSCanDo;
                Form.edtSettleBType.IsReadOnly = BillModifyState == TBillModifyState.MSCanDo;
            }
            // Templates are also blocked when the source type is 161 and a source code greater
            // than zero is set.
            if (BillSourceInfo.bsiVchtype == 161 && BillSourceInfo.bsiVchCode > 0)
                Form.meLoadTemplate.IsEnabled = false;

            // While the bill is editable or empty, each refresh of the button state also reloads
            // the first settled data with false.
            if (BillModifyState != TBillModifyState.MSCanDo)
                LoadFirstSettledData(false);
        }

        /// <summary>
        /// Maps each bill title property to the editor that shows it, including the sixteen
        /// user-defined fields.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();
            userDefinedBlock = Form.blkUserDefined;
            // Title code that looks up a property through BillTitles reaches the control assigned
            // here.
            FBills.BillTitles[TBillTitleProperty.titleBillDate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.titleBillNumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.titleBType].Controls = Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.titleSettleBType].Controls = Form.edtSettleBType;
            FBills.BillTitles[TBillTitleProperty.titleDType].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.titleEType].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.titleKType].Controls = Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.titleSummary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.titleGatheringDate].Controls = Form.dtpGatheringDate;
            FBills.BillTitles[TBillTitleProperty.titleAccount].Controls = Form.edtAccount;
            FBills.BillTitles[TBillTitleProperty.titleAccountTotal].Controls = Form.edtAccountTotal;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.titleUserDefined16].Controls = Form.edtUserDefined16;
        }

        /// <summary>
        /// The top image button panel goes into the user-defined panel when there is one, and into
        /// hbImgBtn2 when there is not.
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
        /// Copies each user-defined title's displayName onto its editor label, using the value as
        /// it stands after the base call.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.titleUserDefined16].displayName;
        }
    }
}
