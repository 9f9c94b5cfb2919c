/*
 * Runs the transfer bill form for voucher type 48, with a receiving warehouse in edtKType and a
 * sending warehouse in edtKType2. Initialize and the load methods fill the header edits and the
 * grid from a server result, a source bill or a copy package, each made of an ndxData or ndx
 * header plus details and optional serial data. Each warehouse edit's Tag holds that warehouse's
 * position-management flag. ColumnCanModify, the position selectors and the warehouse change
 * handlers read it to lock or clear position columns. On save, DisposeBillData normalises the rows
 * and LoadBillSerialInfo builds serial records, and FormatBillXml passes both to FBillXml.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonClient.Selector;
using CommonClient.Bills.BillsXml;
using CommonClient.Bills.BillsXml.StockManage;
using CommonClient.Bills;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using IndustryTradeClient.StockManage.Bills.BillCheck;
using IndustryTradeClient.StockManage.Bills.BillSelector;
using IndustryTradeServer.StockManage.Bills.Proxy;

namespace IndustryTradeClient.StockManage.Bills
{
    /// <summary>
    /// 功能: 调拨单
    /// </summary>
    public class BillFactStockAllotAction : BillParentAction<BillFactStockAllotForm, BillFactStockAllotServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {

        #region BillFactStockAllotAction 成员
        /// <summary>
        /// Sets up the form and then branches on FBills.openType. Modify, show and audit modes each
        /// start an asynchronous Load, and the callback passed to Load decides what happens next:
        /// switch to new, save and close, or audit and close. Build and copy shortcuts are started
        /// last, after the summary width is set. A maintainer adding an open mode must decide
        /// whether it needs its own Load call here, and whether it should close the form and raise
        /// OnSettled.
        /// </summary>
        public override void Initialize()
        {
            // The voucher type is assigned before base.Initialize, so the base setup already works
            // with 48. GetBillName below reads the same FBills value to pick the title.
            FBills.vchtype = 48;
            base.Initialize();

            // The title is looked up from the voucher type and then copied to the visible label,
            // which is drawn in black.
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.Black;
            // A fresh form starts in msBuild. AutoBuildSelf and the load callbacks may later move
            // it to msNew or msEdit, and SetButtonEnable reads this state for almost every rule.
            BillModifyState = TBillModifyState.msBuild;
            // The sending warehouse selector also offers positions. An existing option list is
            // extended, not replaced.
            if (Form.edtKType.SelectorPageParams["SelectOption"] == null)
            {
                Form.edtKType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.BasicGoods, BaseSelectOption.Position };
            }
            else
            {
                (Form.edtKType.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.Position);
            }
            // The copy-bill menu and the interface menu are attached to their buttons once, here,
            // rather than on every refresh.
            CreateBillCopyMenu(Form.pmCopyBill);
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            // A bill opened for modification is loaded, then treated as new from that point on.
            if (FBills.openType == TBillOpenType.otModifyBill) Load(loadResult =>
            {
                FBills.openType = TBillOpenType.otNew;
            }, false);
            if (FBills.openType == TBillOpenType.otShowBill)
                Load(loadResult =>
                {
                    if (loadResult == TBillLoadState.NoError)
                    {
                        // Drafts get a fresh bill number before being saved from show mode, unless
                        // system option 72 is on.
                        if (BillState == TBillState.Draft && !GlobalStaticParams.CheckSysCon(72))
                        {
                            RefreshBillNumber();
                        }
                        // The save is asynchronous. Its callback alone decides whether the form
                        // stays open as an editable batch bill or is closed with a settle status.
                        SaveData(saveResult =>
                        {
                            TBillSettleState settleStatus = TBillSettleState.Settled;
                            // A failed save is still reported as settled, but with SaveFail
                            // status.
                            if (saveResult == TBillSaveAuditState.strError)
                                settleStatus = TBillSettleState.SaveFail;
                            else if (FBills.batchType == TBillBatch.btBatch)
                            {
                                // A batch-opened bill that saved without error is turned into a
                                // single new bill and kept open. Edit mode is entered only when
                                // the user has the ReModify power. This path returns before DoOk,
                                // so the form stays open and OnSettled is not raised.
                                FBills.openType = TBillOpenType.otNew;
                                FBills.batchType = TBillBatch.btSingle;
                                if (CheckDetailLimit(FuncDetailPowers.ReModify))
                                    BillModifyState = TBillModifyState.msEdit;
                                return;
                            }

                            // DoOk runs before listeners are told the outcome. OnSettled is only
                            // raised when a handler is attached, so a form opened without a
                            // listener still closes quietly.
                            Form.DoOk();
                            if (OnSettled != null) OnSettled(settleStatus);
                        });
                    }
                    else
                    {
                        // When the load fails, no save is attempted. The form is finished straight
                        // away and listeners receive Settled.
                        Form.DoOk();
                        if (OnSettled != null) OnSettled(TBillSettleState.Settled);
                    }
                }, false);
            // In auditing mode the form closes and reports status whether or not the audit fails.
            // A failed load is reported as Settled.
            if (FBills.openType == TBillOpenType.otAuditing)
                Load(loadResult =>
                {
                    if (loadResult == TBillLoadState.NoError)
                    {
                        // The audit also runs asynchronously. A strError result maps to SaveFail
                        // and any other result maps to Settled, and the form is closed in both
                        // cases.
                        Auditing(auditResult =>
                        {
                            TBillSettleState settleStatus = TBillSettleState.Settled;
                            if (auditResult == TBillSaveAuditState.strError)
                                settleStatus = TBillSettleState.SaveFail;
                            Form.DoOk();
                            if (OnSettled != null) OnSettled(settleStatus);
                        });
                    }
                    else
                    {
                        Form.DoOk();
                        if (OnSettled != null) OnSettled(TBillSettleState.Settled);
                    }

                }, false);
            // These run after the loads have been started. The build and copy paths check
            // openType, which the load callbacks may also change.
            SetSummaryWidth();
            // AutoBuildSelf switches otBuildBill to otNew at once, before AutoCopySelf is called,
            // so the copy step sees otNew for a built bill.
            AutoBuildSelf();
            AutoCopySelf();
        }

        /// <summary>
        /// Only acts when the form was opened to build a bill from another one. The page parameters
        /// must carry the layout LoadBillDataFromOther reads: an ndxData list whose first entry is
        /// the header, a retHash holding the position flags, details and optional serialdata.
        /// </summary>
        private void AutoBuildSelf()
        {
            if (FBills.openType == TBillOpenType.otBuildBill)
            {
                FBills.openType = TBillOpenType.otNew;
                // The deferred call lets Initialize finish before the grid and header are filled
                // from PageParams.
                Form.Dispatcher.BeginInvoke(delegate()
                {
                    // The integer page parameter sourcevchcode is stored as the source voucher
                    // type before the header and grid are filled from PageParams.
                    BillSourceInfo.bsiVchtype = PageParams.GetValue<int>("sourcevchcode");
                    LoadBillDataFromOther(PageParams, false);
                    // The summary format expects ndxData to hold at least one header record.
                    var table = ((IList)PageParams["ndxData"])[0] as HashObject;
                    // This replaces the summary LoadBillDataFromOther just wrote. The result is
                    // the prefix 源单号： followed by the source number, a space and the source
                    // summary, so number A1 with summary X gives 源单号：A1 X.
                    Form.edtSummary.Text = string.Format("源单号：{0} {1}", table.GetValue<string>("number"), table.GetValue<string>("summary"));
                    // The state is set to msNew only after all data is in place, so button states
                    // computed from it see a filled bill.
                    BillModifyState = TBillModifyState.msNew;
                });
            }
        }

        /// <summary>
        /// Called once from Initialize, so the width follows the visibility the first three user
        /// fields have at that moment. A later change in visibility does not resize the summary
        /// box.
        /// </summary>
        void SetSummaryWidth()
        {
            // The summary box stretches to the third user field when the first three are all
            // visible. Otherwise it stretches to the department field.
            if (Form.edtUserDefined01.IsVisible && Form.edtUserDefined02.IsVisible && Form.edtUserDefined03.IsVisible)
                SetControlWidth(410, Form.edtSummary, Form.edtUserDefined03);
            else
                SetControlWidth(410, Form.edtSummary, Form.edtDType);
        }

        /// <summary>
        /// Hands the base class the form's number and date edits, the audit and mark images, the
        /// auditor and print-count labels and the pop-tip checkbox through its shared fields. Base
        /// routines can then read and update these controls without knowing this form type.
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
        /// After the common data is cleared, both warehouse edits are emptied. Their Tag is set to
        /// 0, which means no position management, so ColumnCanModify refuses both position columns
        /// until a warehouse is chosen again.
        /// </summary>
        protected override void ClearBillData()
        {
            base.ClearBillData();

            Form.edtKType.Value = "";
            Form.edtKType.Text = "";
            Form.edtKType.Tag = 0;
            Form.edtKType2.Value = "";
            Form.edtKType2.Text = "";
            Form.edtKType2.Tag = 0;
        }
        /// <summary>
        /// Creates the XML builder for this voucher type and the checker bound to FBills and the
        /// form. LoadBillData and FormatBillXml both work through FBillXml, so it has to exist
        /// before any bill is loaded or saved.
        /// </summary>
        protected override void SetBillClass()
        {
            base.SetBillClass();
            FBillXml = new BillFactStockAllotXml(FBills.vchtype);
            FBillChecker = new BillFactStockAllotChecker(FBills, Form);
        }

        /// <summary>
        /// Recomputes every button and menu state from BillModifyState, BillState, the user's
        /// detail powers and the end-state, end-period, last-year and rejected flags. Many controls
        /// are assigned several times in a row, each assignment narrowing the previous one, so
        /// moving a line can change the result.
        /// </summary>
        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // && binds tighter than ||. Save is allowed for new bills, or for bills being edited
            // in Audit, Settled or Draft state, and always requires the Save power.
            Form.btnSave.MainBtnEnable = PowerDetail.Detail[FuncDetailPowers.Save] && (BillModifyState == TBillModifyState.msNew || BillModifyState == TBillModifyState.msEdit &&
                    (BillState == TBillState.Audit || BillState == TBillState.Settled ||
                        BillState == TBillState.Draft));
            // The save menu item simply mirrors the save button's main state.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Cancel is available only while a bill is new or being edited. The Modify and Delete
            // rules below test that Cancel is off, so this line has to stay above them.
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.msEdit || BillModifyState == TBillModifyState.msNew;
            if (BillUseAuditing)
            {
                //保存到草稿
                Form.meSaveToDraft.IsEnabled = !(!Form.meSaveBill.IsEnabled && BillState != TBillState.Draft && BillState != TBillState.Audit &&
                    BillState != TBillState.AuditReject) || BillState == TBillState.Settled;
                //修改
                Form.btnModify.IsEnabled = BillState == TBillState.Settled && PowerDetail.Detail[FuncDetailPowers.Modify] ||
                    (BillState == TBillState.Draft && PowerDetail.Detail[FuncDetailPowers.ReModify]);

                //作废于保存为草稿状态控制
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !FBills.isEndState;
                // Modify needs browse mode in every branch. With auditing on, only Settled or
                // Draft bills qualify. Without it, only Audit or Draft bills qualify.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.Settled || BillState == TBillState.Draft) && BillModifyState == TBillModifyState.msBrowse;
                // An audited bill in a closed period cannot be modified.
                if (BillState == TBillState.Audit)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }

            else
            {
                // Without auditing, save-as-draft is enabled when saving is allowed and the bill
                // is not rejected. It is also enabled for any Draft or Audit bill.
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled || BillState == TBillState.AuditReject) && BillState != TBillState.Draft) || BillState == TBillState.Audit;
                // The starting value is true for Settled or Audit bills when the user has the
                // Modify power, and for Draft bills when the user has the ReModify power.
                Form.btnModify.IsEnabled = !(BillState != TBillState.Settled && BillState != TBillState.Audit
                    || !PowerDetail.Detail[FuncDetailPowers.Modify]) || BillState == TBillState.Draft && PowerDetail.Detail[FuncDetailPowers.ReModify];

                //作废于保存为草稿状态控制
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.Modify] || PowerDetail.Detail[FuncDetailPowers.ReModify]) && !FBills.isEndState;
                // It then keeps only Audit or Draft bills in browse mode. A Settled bill that
                // passed the line above is therefore turned off here.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.Audit || BillState == TBillState.Draft) && BillModifyState == TBillModifyState.msBrowse;

                if (BillState == TBillState.Audit)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;

            }

            // Delete is never offered while an edit is open, so the cancel button has to be set
            // before this line.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled
                && ExtendFuc.In(BillState, new TBillState[] { TBillState.Settled, TBillState.Draft, TBillState.AuditReject, TBillState.Audit })
                    && PowerDetail.Detail[FuncDetailPowers.DeleteBill];
            // Loading from another bill is allowed in edit, new and build states, and in no other
            // state.
            Form.btnLoadFromOther.IsEnabled = !(BillModifyState != TBillModifyState.msEdit && BillModifyState != TBillModifyState.msNew) || BillModifyState == TBillModifyState.msBuild;
            // Printing needs the Print power and a bill that is neither being built nor in msNone.
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.Print] && BillModifyState != TBillModifyState.msBuild && BillModifyState != TBillModifyState.msNone && PowerDetail.Detail[FuncDetailPowers.Print];
            // Building a follow-up bill is only offered for an audited bill viewed in browse mode.
            Form.btnBuildBill.IsEnabled = BillState == TBillState.Audit && BillModifyState == TBillModifyState.msBrowse && BillState == TBillState.Audit;
            // Copy needs an Audit, Settled or AuditReject bill in browse mode and the Copy power.
            // Drafts and new bills cannot be copied.
            Form.btnCopyBill.IsEnabled = ExtendFuc.In(BillState, new TBillState[] { TBillState.Audit, TBillState.Settled, TBillState.AuditReject }) && BillModifyState == TBillModifyState.msBrowse && PowerDetail.Detail[FuncDetailPowers.Copy];
            if (BillUseAuditing)
            {
                //审核
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                // Audit is offered in browse mode for Settled or AuditReject bills that are not in
                // end state. The audit menu item follows this main button.
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.msBrowse && (BillState == TBillState.Settled || BillState == TBillState.AuditReject) && !FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Unaudit needs browse mode, an Audit or AuditReject bill and a bill that is not
                // in end state.
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.msBrowse && (BillState == TBillState.Audit || BillState == TBillState.AuditReject) && !FBills.isEndState;
                // Re-audit accepts Settled, Audit and AuditReject bills under the same browse and
                // end-state conditions.
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.msBrowse && ExtendFuc.In(BillState, new TBillState[] { TBillState.Settled, TBillState.Audit, TBillState.AuditReject }) && !FBills.isEndState;
            }
            else
                Form.btnAuditing.IsVisible = false;

            // Once a bill is linked to a source, both header warehouses are locked regardless of
            // edit state.
            if (BillSourceInfo.bsiVchCode > 0)
            {
                Form.edtKType.IsReadOnly = true;
                Form.edtKType2.IsReadOnly = true;
            }
            else
            {
                // Without a source link the warehouses are only locked while browsing, and stay
                // editable in new, edit and build states.
                Form.edtKType.IsReadOnly = BillModifyState == TBillModifyState.msBrowse;
                Form.edtKType2.IsReadOnly = BillModifyState == TBillModifyState.msBrowse;
            }

            // These last-year and rejected checks run after every other rule, so they override all
            // of them.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            // FIsRejected blocks the audit, unaudit and re-audit actions but not Modify.
            // FIsLastYear blocks all four.
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }

        /// <summary>
        /// Binds each bill title property to the header control that shows it. The base code can
        /// then reach a control through FBills.BillTitles, with btnktypeid going to the receiving
        /// edtKType and btnktypeid2 to the sending edtKType2.
        /// </summary>
        protected override void IniSetControl()
        {
            base.IniSetControl();

            // The base class gets the block holding the user-defined fields, so it can place and
            // show those fields.
            userDefinedBlock = Form.blkUserDefined;

            FBills.BillTitles[TBillTitleProperty.btnbilldate].Controls = Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.btnbillnumber].Controls = Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.btndtypeid].Controls = Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.btnetypeid].Controls = Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.btnktypeid].Controls = Form.edtKType;
            FBills.BillTitles[TBillTitleProperty.btnktypeid2].Controls = Form.edtKType2;
            FBills.BillTitles[TBillTitleProperty.btnsummary].Controls = Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined01].Controls = Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined02].Controls = Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined03].Controls = Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined04].Controls = Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined05].Controls = Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined06].Controls = Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined07].Controls = Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined08].Controls = Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined09].Controls = Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined10].Controls = Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined11].Controls = Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined12].Controls = Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined13].Controls = Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined14].Controls = Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined15].Controls = Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.btnuserdefined16].Controls = Form.edtUserDefined16;
        }

        /// <summary>
        /// After the base setup, the top image-button panel is added to exactly one container. If
        /// userDefinedPanel has been set it is used, otherwise the panel goes into hbImgBtn1.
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
        /// After the base titles are applied, each of the sixteen user-defined edits takes its
        /// label from the display name stored for it in FBills.BillTitles. A renamed field
        /// therefore shows its configured name.
        /// </summary>
        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.btnuserdefined16].displayName;
        }

        //主表格右键菜单
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Every entry carries a TBillPopupItem tag, and DoMainGridPopopMenuLoaded switches on
            // that tag to enable or hide the entry. An entry added here without such a tag is
            // ignored by that handler.
            MenuItem item = new MenuItem();
            item.Text = "存货";
            item.Tag = TBillPopupItem.PtypePopup;
            item.BeginGroup = true;
            item.Click += DoPtypeMenuClick;
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "存货图片";
            item.Tag = TBillPopupItem.PtypePopup;
            item.Click += DoPtypePictureMenuClick;
            e.PopupMenu.Items.Add(item);

            //加入序列号
            item = new MenuItem();
            item.Text = "序列号";
            // The serial-number entry opens serial handling through DobtnSerialNoClick. The loaded
            // handler has no case for SerialNoPopup, so it leaves this entry as it is.
            item.Tag = TBillPopupItem.SerialNoPopup;
            item.Click += DobtnSerialNoClick;
            e.PopupMenu.Items.Add(item);

            // The insert-above, insert-below and delete entries are enabled in every state except
            // browse, as decided in DoMainGridPopopMenuLoaded.
            item = new MenuItem();
            item.Text = "前插一行";
            item.Tag = TBillPopupItem.AddOneRowUp;
            item.BeginGroup = true;
            item.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "后插一行";
            item.Tag = TBillPopupItem.AddOneRowDown;
            item.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.DeleteOneRow;
            item.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            // The fill and clear group acts on the focused column. Whether it is shown depends on
            // that column at the moment the menu is prepared.
            item.Text = "整列填充";
            item.BeginGroup = true;
            item.Tag = TBillPopupItem.FillAllRow;
            item.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "空白填充";
            item.Tag = TBillPopupItem.FillEmptyRow;
            item.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "整列清空";
            item.Tag = TBillPopupItem.ClearAllRow;
            item.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(item);
        }

        //主表格右键菜单
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // The base handler runs first, and the loop below may then override the enabled or
            // visible state of the entries it finds.
            base.DoMainGridPopopMenuLoaded(sender, e);

            // The current BillModifyState and focused column are read at this point, so the
            // entries match the mode and cell the menu was opened on.
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                // Items added by the base class without a TBillPopupItem tag are left untouched.
                if (!(item.Tag is TBillPopupItem)) continue;
                switch((TBillPopupItem)item.Tag)
                {
                    case TBillPopupItem.PtypePopup:
                    case TBillPopupItem.PtypePicturePopup:
                    case TBillPopupItem.BasicUnitPopup:
                        // Goods, picture and unit entries are left exactly as they were set.
                        break;
                    case TBillPopupItem.AddOneRowUp:
                    case TBillPopupItem.AddOneRowDown:
                    case TBillPopupItem.DeleteOneRow:
                        // Row insert and delete are only blocked while browsing. A source-linked
                        // row can still be deleted in edit mode.
                        item.IsEnabled = BillModifyState != TBillModifyState.msBrowse;
                        break;
                    case TBillPopupItem.FillAllRow:
                    case TBillPopupItem.FillEmptyRow:
                    case TBillPopupItem.ClearAllRow:
                        // Fill items are first shown and enabled, then hidden and disabled again
                        // when the column or mode does not qualify. This resets any state left
                        // from an earlier opening.
                        item.IsVisible = true;
                        item.IsEnabled = true;
                        // Fill and clear are hidden on read-only, basic and never-fillable
                        // columns, and in browse mode.
                        if (Form.MainGrid.FocusedColumn.IsReadOnly || BillModifyState == TBillModifyState.msBrowse || BillFunction.IsBasicColumn(Form.MainGrid.FocusedColumn)
                            || BillFunction.AllHideFillColumn(Form.MainGrid.FocusedColumn))
                        {
                            item.IsVisible = false;
                            item.IsEnabled = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Fills the form from a bill loaded from the server. The header comes from the first
        /// ndxData record and the position flags from retHash, the details go into FBillXml and the
        /// grid, and the serial data goes into the serial store. Each goods row then has its unit
        /// reset, the source link is kept or dropped, and AfterLoadBill finishes.
        /// </summary>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);

            // Only the first ndxData record is read, and it holds the bill header. A result
            // without that record cannot be loaded.
            IHashObject curTable = ((IList)billData["ndxData"])[0] as HashObject;

            Form.edtBillDate.Text = curTable.GetValue<string>("date");
            Form.edtBillNumber.Text = curTable.GetValue<string>("number");
            // The id is only kept when a display name exists. An id without a name is shown as
            // empty.
            Form.edtEType.Value = string.IsNullOrEmpty(curTable.GetValue<string>("efullname")) ? "" : curTable.GetValue<string>("etypeid");
            Form.edtEType.Text = curTable.GetValue<string>("efullname");
            Form.edtDType.Value = string.IsNullOrEmpty(curTable.GetValue<string>("dfullname")) ? "" : curTable.GetValue<string>("projectid");
            Form.edtDType.Text = curTable.GetValue<string>("dfullname");
            Form.edtKType.Value = string.IsNullOrEmpty(curTable.GetValue<string>("kfullname")) ? "" : curTable.GetValue<string>("ktypeid");
            Form.edtKType.Text = curTable.GetValue<string>("kfullname");
            // Tag holds the warehouse's position-management flag from retHash. Zero means
            // positions are not managed, and position columns are then read-only.
            Form.edtKType.Tag = billData.GetValue<IHashObject>("retHash").GetValue<int>("ManagePosition");
            Form.edtKType2.Value = string.IsNullOrEmpty(curTable.GetValue<string>("kfullname2")) ? "" : curTable.GetValue<string>("ktypeid2");
            Form.edtKType2.Text = curTable.GetValue<string>("kfullname2");
            Form.edtKType2.Tag = billData.GetValue<IHashObject>("retHash").GetValue<int>("ManagePosition2");
            Form.edtSummary.Text = curTable.GetValue<string>("summary");
            LoadUserDefineData(curTable);

            // The stored input number is kept in FBills, so that DisposeBillData can send it back
            // when a bill already saved in a non-draft state is saved again.
            FBills.inputno = curTable.GetValue<string>("inputno");

            // AuditLeveal keeps the stored audit level from the header record for the base
            // auditing logic.
            AuditLeveal = curTable.GetValue<int>("auditleveal");

            // The source link is read from the header here, but the row scan below clears it when
            // no row still refers to a source line.
            BillSourceInfo.bsiVchtype = curTable.GetValue<int>("sourcevchtype");
            BillSourceInfo.bsiVchCode = curTable.GetValue<int>("sourcevchcode");

            // BillOldBillInfo keeps the date, number, input name and timestamp as loaded.
            // FormatBillXml later sends obTimeStamp for every save that is not a draft.
            BillOldBillInfo.obDate = curTable.GetValue<string>("date");
            BillOldBillInfo.obNumber = curTable.GetValue<string>("number");
            BillOldBillInfo.obInputName = curTable.GetValue<string>("inputname");
            BillOldBillInfo.obTimeStamp = curTable.GetValue<int>("timestamp");
            // The bill state comes from the draft flag. This must run before AfterLoadBill, which
            // receives the same flag.
            ReSetBillState(curTable.GetValue<int>("draft"));

            IList details = billData.GetValue<IList>("details");
            // The same detail list object is given to FBillXml and then shown in the grid.
            FBillXml.SetBackDetailData(new IList[] { details });
            Form.MainGrid.Refresh(details);

            // Serial data is optional. A result without a serialdata entry passes null.
            LoadSerialInfo(billData.GetValue<IList>("serialdata", null), true);

            bool foundModifyRow = false;
            // Rows are walked in grid order. A row without a goods id is skipped completely, so
            // its unit is not reset and it never counts as linked to a source.
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                IHashObject rData = Form.MainGrid.GetRowData(i);
                if (rData == null || string.IsNullOrEmpty(rData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PtypeId].szDataBaseName))) continue;

                // The unit is reset before the row is written back, so unit-dependent columns show
                // values for the stored unit.
                ResetUnit(Form.MainGrid, rData);
                Form.MainGrid.ModifyRowData(i, rData, true);
                // One linked row is enough. Once the flag is set, later rows cannot clear it
                // again.
                if (rData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.VchCodeDeal].szDataBaseName) > 0 && !foundModifyRow)
                    foundModifyRow = true;
            }
            // If no row still refers to a source line (VchCodeDeal > 0), the source link is
            // dropped. A bill whose source lines were all deleted is then saved as a standalone
            // bill.
            if (!foundModifyRow)
            {
                BillSourceInfo.bsiVchtype = 0;
                BillSourceInfo.bsiVchCode = 0;
            }
            // AfterLoadBill receives the same draft flag that ReSetBillState used above, after the
            // grid and the source link are final.
            AfterLoadBill(curTable.GetValue<int>("draft"));
        }

        /// <summary>
        /// Prepares FBillXml for a save or other processing step. The bill state and the timestamp
        /// are set first, and then the full XML is built from the bill data and a freshly built
        /// serial list.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);

            FBillXml.BillState = BillState;
            // Drafts always save with timestamp 0. Other states send the timestamp read at load
            // time.
            if (BillState != TBillState.Draft)
            {
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            }
            else
            {
                FBillXml.TimeStamp = 0;
            }
            // LoadBillSerialInfo is called here, so the serial records reflect the rows in
            // ABillData at the moment the XML is formatted, not at load time.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// Builds one TBillSerialInfo for each serial number stored against each row, looked up in
        /// FBillSerialNo by the row's serialguid. For example, a serial-managed row with qty 3 and
        /// three stored numbers gives three records, each with InOut 1, while a row whose GUID is
        /// not in the dictionary gives none.
        /// </summary>
        protected override List<TBillSerialInfo> LoadBillSerialInfo(BillData billData)
        {
            List<TBillSerialInfo> result = base.LoadBillSerialInfo(billData);
            // The base list is discarded and rebuilt from the current rows and the serial-number
            // dictionary.
            result.Clear();
            foreach (BillDetail model in billData.Details)
            {
                // Rows without a serial GUID, or whose goods are not serial-managed
                // (manageserialno 0), contribute no serial records.
                if (string.IsNullOrEmpty(model.serialguid))
                    continue;
                if (model.manageserialno == 0)
                {
                    continue;
                }
                List<TBillSerialNo> serialNoLists;
                // A GUID that is missing from FBillSerialNo is skipped without an error.
                if (FBillSerialNo.TryGetValue(model.serialguid, out serialNoLists))
                {
                    for (int i = 0; i < serialNoLists.Count; i++)
                    {
                        TBillSerialNo tempSerialNo = serialNoLists[i];
                        TBillSerialInfo serialNo = new TBillSerialInfo();
                        // The voucher code comes from the bill data and the voucher type from
                        // FBills. Every other field is copied from the row the serial number
                        // belongs to.
                        serialNo.VchCode = billData.vchcode;
                        serialNo.VchType = FBills.vchtype;
                        serialNo.DlyOrder = model.dlyorder;
                        serialNo.PtypeId = model.ptypeid;
                        serialNo.KtypeId = model.ktypeid;
                        serialNo.Custom1 = model.ftypeid;
                        serialNo.Custom2 = model.stypeid;
                        serialNo.Custom3 = model.c3typeid;
                        serialNo.Custom4 = model.c4typeid;
                        serialNo.BlockNo = model.blockno;
                        serialNo.ProDate = model.prodate;
                        // The serial record takes the receiving position (position2) but the row's
                        // ktypeid. DisposeBillData sets that ktypeid to the receiving warehouse.
                        serialNo.Position = model.position2;
                        serialNo.SN = tempSerialNo.SerialNo;
                        serialNo.Comment = tempSerialNo.Comment;
                        // Direction follows the sign of the quantity. A positive qty gives 1, and
                        // zero or negative gives -1.
                        if (model.qty > 0)
                            serialNo.InOut = 1;
                        else
                            serialNo.InOut = -1;
                        serialNo.RowNo = model.rowNo;
                        serialNo.UsedType = model.usedtype;
                        serialNo.SourceVchCode = model.sourcevchcode;
                        serialNo.SourceVchType = model.sourcevchtype;
                        serialNo.SourceDlyOrder = model.sourcedlyorder;
                        result.Add(serialNo);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Post-processes the bill data the base class built before it is saved. The header gets
        /// the period, input number, source link and attach flag. Each detail row gets its order
        /// number, the header warehouses, a fixed used type, a safe unit rate and rounded
        /// quantities, amounts and prices.
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            BillData result = base.DisposeBillData(billData);

            // The period is the month of the bill date, for example 1 to 12, with no year part.
            result.period = result.billdate.Month;
            // The existing input number is kept only for bills that were already saved in a
            // non-draft state. New bills and drafts let it be assigned again.
            if (BillState != TBillState.New && BillState != TBillState.None && BillState != TBillState.Draft)
                result.inputno = FBills.inputno;
            // 单据来源
            result.sourcevchcode = BillSourceInfo.bsiVchCode;
            result.sourcevchtype = BillSourceInfo.bsiVchtype;
            // 传1 用于判断单据是否有附件
            result.attach = 1;

            // i counts from 1, so custom5 holds "1", "2", "3" and so on as text, in the order of
            // billData.Details.
            int i = 0;
            foreach (BillDetail billDetail in billData.Details)
            {
                i++;
                // 明细行排序
                billDetail.custom5 = i.ToString();
                // Every row takes the header btypeid, replacing whatever the row carried.
                billDetail.btypeid = result.btypeid;
                // 发货仓库
                billDetail.ktypeid2 = result.ktypeid2;
                // 收货仓库
                billDetail.ktypeid = result.ktypeid;
                // 使用类型
                billDetail.usedtype = 1;
                // groupId is cleared on every row, whatever the grid held.
                billDetail.groupId = 0;
                // A unit rate of 0 is treated as 1, which keeps later quantity-times-rate
                // calculations from collapsing to zero.
                billDetail.unitrate1 = billDetail.unitrate1 == 0 ? 1 : billDetail.unitrate1;
                // 草稿单据主表号始终保存为0
                if (BillState == TBillState.Draft)
                    billDetail.dlyorder = 0;

                // 数量精度处理
                billDetail.qty = billDetail.baseqty.ToQty();
                billDetail.fzqty = billDetail.fzqty.ToQty();
                billDetail.toqty = billDetail.toqty.ToQty();
                // 金额精度处理
                billDetail.total = billDetail.total.ToTotal();
                billDetail.discounttotal = billDetail.discounttotal.ToTotal();
                billDetail.taxtotal = billDetail.taxtotal.ToTotal();
                billDetail.tax_total = billDetail.tax_total.ToTotal();
                billDetail.costtotal = billDetail.costtotal.ToTotal();
                billDetail.invoicetotal = billDetail.invoicetotal.ToTotal();
                billDetail.vchtotal = billDetail.vchtotal.ToTotal();
                billDetail.gatheringtotal = billDetail.gatheringtotal.ToTotal();
                billDetail.freedom14 = billDetail.freedom14.ToNumFreeDom();
                billDetail.freedom15 = billDetail.freedom15.ToNumFreeDom();
                billDetail.freedom16 = billDetail.freedom16.ToNumFreeDom();
                // 单价精度处理
                if (BillBasicConfig.DynamicPriceBitVchtypes.Contains(FBills.vchtype))
                {
                    // Voucher types listed in DynamicPriceBitVchtypes have their prices rounded
                    // with ToTaxPrice. All other types use ToPrice below.
                    billDetail.price = billDetail.price.ToTaxPrice();
                    billDetail.discountprice = billDetail.discountprice.ToTaxPrice();
                    billDetail.taxprice = billDetail.taxprice.ToTaxPrice();
                }
                else
                {
                    billDetail.price = billDetail.price.ToPrice();
                    billDetail.discountprice = billDetail.discountprice.ToPrice();
                    billDetail.taxprice = billDetail.taxprice.ToPrice();
                }
            }

            return result;
        }


        // 单据明细列选择
        public override void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            base.DoMainGridPtypeSelectorColumnInit(sender, e);
            // A new BillFactStockAllotGridSelector is created on each call, bound to the grid that
            // owns the column, FBills and the form, and it applies the goods-column selection
            // handling.
            BillFactStockAllotGridSelector gridSelector = new BillFactStockAllotGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, Form);
            gridSelector.DoPtypColumnSelected(sender);
        }

        public override void DoMainGridPositionSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // A fresh selector is created on each call. Which handler it runs depends only on the
            // column's DataField name.
            BillFactStockAllotGridSelector gridSelector = new BillFactStockAllotGridSelector(((Column)sender).OwningGrid as CMXWGrid, FBills, Form);
            // Any column whose data field contains "2" is treated as the receiving position
            // column. Every other position column is treated as the sending one.
            if ((sender as Column).DataField.Contains("2"))
                gridSelector.DoPosition2ColumnSelected(sender);
            else
                gridSelector.DoPositionColumnSelected(sender);
        }

        //过滤单据条件
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            // The base handling runs first. This method then overwrites SelectOption and the other
            // parameters for the clicked column.
            base.DoMainGridPtypeColumnButtonClick(sender, e);

            var data = Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                // An empty row offers all, basic and default goods. A row that already has goods
                // offers basic goods only. Both lists then gain Model, Brand and Accesses.
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.AllGoods, BaseSelectOption.BasicGoods, BaseSelectOption.DefaultGoods };
                else
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.BasicGoods };
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.Model);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.Brand);
                (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.Accesses);
            }
            else
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.BasicGoods };
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            // Goods are listed against the sending warehouse edtKType2, not the receiving one.
            column.SelectorPageParams["ktypeid"] = Form.edtKType2.Value;
            // The typed text only filters the selector when the user actually changed it.
            // Otherwise the full list opens.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            // realvchtype is sent next to vchtype, and the date is stored under both billDate and
            // billdate.
            column.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            column.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        //过滤批次条件
        public override void DoMainGridPositionColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPositionColumnButtonClick(sender, e);
            // When no row is selected, an empty HashObject stands in, so every lookup below falls
            // back to its empty-string default.
            var data = Form.MainGrid.SelectedRowData == null ? new HashObject() : Form.MainGrid.SelectedRowData;
            SelectorColumn column = sender as SelectorColumn;
            // Position selection always starts from all, basic and default goods, whatever the row
            // holds.
            column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.AllGoods, BaseSelectOption.BasicGoods, BaseSelectOption.DefaultGoods };
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            column.SelectorPageParams["billDate"] = billDateEdit.Text;
            // The row's goods, batch number, production date and custom values are passed to the
            // selector together with the chosen warehouse.
            column.SelectorPageParams["ptypeid"] = data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PtypeId].szDataBaseName, "");
            // Position columns are filtered crosswise. The "2" (receiving) columns list positions
            // of edtKType, the receiving warehouse, and the others list those of edtKType2, the
            // sending warehouse.
            if ((sender as Column).DataField.Contains("2"))
                column.SelectorPageParams["ktypeid"] = Form.edtKType.Value.ToString();
            else
                column.SelectorPageParams["ktypeid"] = Form.edtKType2.Value.ToString();
            // The batch number, production date and the first two custom values are read through
            // the configured field names. The third and fourth custom values are read by their
            // fixed keys c3typeid and c4typeid.
            column.SelectorPageParams["blockno"] = data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.BlockNo].szDataBaseName, "");
            column.SelectorPageParams["prodate"] = data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ProDate].szDataBaseName, "");
            column.SelectorPageParams["custom1"] = data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.Custom1].szDataBaseName, "");
            column.SelectorPageParams["custom2"] = data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.Custom2].szDataBaseName, "");
            column.SelectorPageParams["custom3"] = data.GetValue<string>("c3typeid", "");
            column.SelectorPageParams["custom4"] = data.GetValue<string>("c4typeid", "");
            // The typed text is only passed as a search string when the selector is in filter
            // mode.
            if (column.SelectorPageParams.GetValue<bool>("isFilter", false))
                column.SelectorPageParams["searchstring"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
        }

        //单元格编辑前处理
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);

            // Editing is cancelled whenever ColumnCanModify refuses, so the cell editor and the
            // batch picker follow the same rules.
            IHashObject rowData = (IHashObject)e.RowData;
            if (!ColumnCanModify(e.Column, e.RowIndex, rowData))
                e.Cancel = true;
        }

        /// <summary>
        /// Decides whether a cell may be edited, once the base rules allow it. The checks run in
        /// order, and the first failing one returns false. A row needs goods except in the goods
        /// and warehouse columns, and a source-linked row locks those columns. Position columns
        /// need a warehouse that manages positions, and the auxiliary quantity, batch, date and
        /// custom columns depend on flags in the row.
        /// </summary>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            if (!base.ColumnCanModify(column, rowIndex, data)) return false;


            // The rules below compare the column's DataField against fixed names and configured
            // database field names.
            string dataname = column.DataField;
            // Apart from the goods and warehouse columns, nothing on a row can be edited until the
            // row has goods.
            if (dataname != "pusercode" && dataname != "pfullname"
                && dataname != "kusercode" && dataname != "kfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return false;
            }
            else
            {
                // Goods and warehouse cannot be changed on a row that came from a source bill.
                if (data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.VchCodeDeal].szDataBaseName) > 0)
                    return false;
            }
            if (dataname.Equals("psusercode") || dataname.Equals("psfullname"))
            {
                //发货货位
                string ktypeid = string.IsNullOrEmpty(Form.edtKType2.Text) ? "" : Form.edtKType2.Value.ToString();
                // Sending positions need a chosen sending warehouse that manages positions (Tag
                // not 0).
                if (string.IsNullOrEmpty(ktypeid) || (AppUtils.ToInt32(Form.edtKType2.Tag) == 0)) return false;
            }
            if (dataname.Equals("psusercode2") || dataname.Equals("psfullname2"))
            {
                //收货货位
                string ktypeid = string.IsNullOrEmpty(Form.edtKType.Text) ? "" : Form.edtKType.Value.ToString();
                // Receiving positions are checked the same way against edtKType and its Tag.
                if (string.IsNullOrEmpty(ktypeid) || (AppUtils.ToInt32(Form.edtKType.Tag) == 0)) return false;
            }
            // The two auxiliary quantity columns follow BillFunction checks that look at the grid
            // and the current row.
            if (dataname.Equals(FBills.BillMainFields[TBillColumnNumField.QtyFuZhu1].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu1CanModify(Form.MainGrid, data)) return false;
            }
            if (dataname.Equals(FBills.BillMainFields[TBillColumnNumField.QtyFuZhu2].szDataBaseName))
            {
                if (!BillFunction.CheckQtyFuZhu2CanModify(Form.MainGrid, data)) return false;
            }

            // Batch number and production date are only editable for goods whose SerialNoDeal flag
            // is set. The custom columns likewise depend on their own Deal flags.
            if ((dataname.Equals(FBills.BillMainFields[TBillColumnNumField.BlockNo].szDataBaseName) || dataname.Equals(FBills.BillMainFields[TBillColumnNumField.ProDate].szDataBaseName))
                && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.SerialNoDeal].szDataBaseName, 0) == 0)
                return false;
            else if (dataname.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Custom1Deal].szDataBaseName, 0) == 0)
                return false;
            else if (dataname.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.AuditorDeal].szDataBaseName, 0) == 0)
                return false;
            else if (dataname.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.UserDefined01Deal].szDataBaseName, 0) == 0)
                return false;
            else if (dataname.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.UserDefined02Deal].szDataBaseName, 0) == 0)
                return false;
            // A null row passes all the flag checks, because each of them needs data to be
            // non-null. A column that matches no rule is editable.
            return true;
        }

        //单元格编辑后处理
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // The base handling runs first. This method then only reacts to a cell the user has
            // typed empty.
            base.DoSelectionColumnChange(sender, e);

            //选择器选择后会触发该事件，不需要再判断处理
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            // For each handled column, when the row had an id and the typed code or name is now
            // empty, the id and its code and name are cleared together. This keeps the row from
            // holding an id whose name the user deleted.
            SelectorColumn column = sender as SelectorColumn;
            XWGrid grid = column.OwningGrid as XWGrid;
            // Columns not listed here fall through to default and are left alone.
            switch (column.DataField)
            {
                //存货编码列
                case "pusercode":
                //存货名称列
                case "pfullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        // Clearing the goods code or name wipes the whole row.
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                            grid.ModifySelectedRowData(null);// 清空当前行数据
                    }
                    break;
                case "kusercode":
                case "kfullname":
                    // The warehouse case clears ktypeid, kusercode and kfullname together, and
                    // only when the row had a ktypeid.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ktypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            var record1 = grid.SelectedRowData;
                            record1["ktypeid"] = "";
                            record1["kusercode"] = "";
                            record1["kfullname"] = "";

                            // Clearing the warehouse on a row that still has goods keeps the row.
                            // On an empty row the leftover data is removed.
                            if (!string.IsNullOrEmpty((record1.GetValue<string>("ptypeid"))))
                                grid.ModifySelectedRowData(record1);
                            else
                                grid.ModifySelectedRowData(null);// 清空当前行数据
                        }
                    }
                    break;
                //发货货位编码列
                case "psusercode":
                //发货货位名称列
                case "psfullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("position")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            var record2 = grid.SelectedRowData;
                            // Clearing the sending position code or name empties all three
                            // position fields and keeps the rest of the row.
                            record2["position"] = "";
                            record2["psusercode"] = "";
                            record2["psfullname"] = "";
                            grid.ModifySelectedRowData(record2);
                        }
                    }
                    break;
                case "psusercode2":
                case "psfullname2":
                    // The receiving position columns follow the same pattern with position2 and
                    // its code and name.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("position2")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            var record2 = grid.SelectedRowData;
                            record2["position2"] = "";
                            record2["psusercode2"] = "";
                            record2["psfullname2"] = "";
                            grid.ModifySelectedRowData(record2);
                        }
                    }
                    break;
                case "ct1fullname":
                    // Each custom column clears its id and display name together, and only when
                    // the row had an id. The ct2, ct3 and ct4 cases below work the same way.
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            var record10 = grid.SelectedRowData;
                            record10["ftypeid"] = "";
                            record10["ct1fullname"] = "";
                            grid.ModifySelectedRowData(record10);
                        }
                    }
                    break;
                case "ct2fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            var record10 = grid.SelectedRowData;
                            record10["stypeid"] = "";
                            record10["ct2fullname"] = "";
                            grid.ModifySelectedRowData(record10);
                        }
                    }
                    break;
                case "ct3fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("c3typeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            var record10 = grid.SelectedRowData;
                            record10["c3typeid"] = "";
                            record10["ct3fullname"] = "";
                            grid.ModifySelectedRowData(record10);
                        }
                    }
                    break;
                case "ct4fullname":
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("c4typeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            var record10 = grid.SelectedRowData;
                            record10["c4typeid"] = "";
                            record10["ct4fullname"] = "";
                            grid.ModifySelectedRowData(record10);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        #region 按钮事件

        /// <summary>
        /// 调用其他单据
        /// </summary>
        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            // Lets the user pick a source bill. A query form opens first, and on Ok a bill chooser
            // filtered to voucher type 21 opens. The chosen bill is fetched through
            // Service.LoadOtherBill and loaded into this form as a new bill, replacing any
            // existing lines.
            TBasicParams parameter = new TBasicParams();
            // An empty edtMType value is passed on as an empty string.
            parameter.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
            var report = new ReportQueryCondition(parameter);
            var queryform = new BaseQueryFormAction((report.CondBillStockAllotSelectAllot()));
            queryform.Form.ShowModal();
            // Everything below runs only when the query form raises Ok. Closing it any other way
            // loads nothing.
            queryform.Form.Ok += (sen, ee) =>
            {
                //单据类型,过滤用
                queryform.Form.PageParams["vchtype"] = 21;
                queryform.Form.PageParams["isbuysalevchtype"] = 50; //调拨需求单
                // The chooser is told the type of the requesting bill, and resulttype Single asks
                // it for one result.
                queryform.Form.PageParams["sourcevchtype"] = FBills.vchtype;
                queryform.Form.PageParams["resulttype"] = ResultType.Single;
                BuyBillByVchTypeAction buyBillByVchTypeAction = new BuyBillByVchTypeAction();
                buyBillByVchTypeAction.PageParams = queryform.Form.PageParams;
                buyBillByVchTypeAction.Form.ShowModal();
                buyBillByVchTypeAction.OnSelected += result =>
                {
                    // The chosen VchCode is loaded as a voucher type 21 bill. The callback then
                    // fills the form through LoadBillDataFromOther with isLoadOther true and sets
                    // msNew.
                    Service.LoadOtherBill((result as Carpa.Collections.HashObject).GetValue<int>("VchCode"), 21, 0, "", curResult =>
                    {
                        LoadBillDataFromOther(curResult, true);
                        BillModifyState = TBillModifyState.msNew;
                    });
                };
            };
        }

        /// <summary>
        /// 从源单加载
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isLoadOther"></param>
        public void LoadBillDataFromOther(IHashObject data, bool isLoadOther)
        {
            // The grid is cleared first. Loading from a source replaces all existing lines rather
            // than appending to them.
            Form.MainGrid.Clear();
            // The header comes from the first ndxData record and the position flags from retHash,
            // the same layout LoadBillData reads. Here, though, ids are copied even when their
            // display name is empty.
            HashObject tempvalue = ((IList)data["ndxData"])[0] as HashObject;
            Form.edtEType.Value = tempvalue.GetValue<string>("etypeid");
            Form.edtEType.Text = tempvalue.GetValue<string>("efullname");
            Form.edtDType.Value = tempvalue.GetValue<string>("projectid");
            Form.edtDType.Text = tempvalue.GetValue<string>("dfullname");
            Form.edtKType.Value = tempvalue.GetValue<string>("ktypeid");
            Form.edtKType.Text = tempvalue.GetValue<string>("kfullname");
            Form.edtKType.Tag = data.GetValue<IHashObject>("retHash").GetValue<int>("ManagePosition");
            Form.edtKType2.Value = tempvalue.GetValue<string>("ktypeid2");
            Form.edtKType2.Text = tempvalue.GetValue<string>("kfullname2");
            Form.edtKType2.Tag = data.GetValue<IHashObject>("retHash").GetValue<int>("ManagePosition2");
            LoadUserDefineData(tempvalue);
            // The summary joins the source number and the source summary with 等, so number A1 with
            // summary X becomes 源单号：A1等X.
            Form.edtSummary.Text = "源单号：" + tempvalue.GetValue<string>("number") + "等" + tempvalue.GetValue<string>("summary");
            // A positive bsiVchCode makes SetButtonEnable lock both header warehouses.
            BillSourceInfo.bsiVchCode = tempvalue.GetValue<int>("vchcode");
            // The source type is set to 21 here whatever the loaded data says. Line 924 then
            // copies it into every detail row.
            BillSourceInfo.bsiVchtype = 21;
            IList details = data.GetValue<IList>("details");
            // With no details the header is still filled and the source info is already set, but
            // the grid stays empty and serial data is not loaded.
            if (details == null) return;
            foreach (var tempvalue2 in details)
            {
                HashObject tempval = tempvalue2 as HashObject;
                // The source bill's vchcode and dlyorder are stored in the Deal fields. A positive
                // VchCodeDeal later marks a row as linked to a source, which locks its goods and
                // warehouse columns.
                tempval[FBills.BillMainFields[TBillColumnNumField.QtyOutAppDeal].szDataBaseName] = tempval.GetValue<int>("vchcode");
                tempval[FBills.BillMainFields[TBillColumnNumField.VchCodeDeal].szDataBaseName] = tempval.GetValue<int>("dlyorder");
                // Every row records source type 21 and bill type 0. UnitNameDeal takes the row's
                // base unit name, so the row starts in its base unit.
                tempval[FBills.BillMainFields[TBillColumnNumField.VchTypeDeal].szDataBaseName] = BillSourceInfo.bsiVchtype;
                tempval[FBills.BillMainFields[TBillColumnNumField.BillTypeDeal].szDataBaseName] = 0;
                tempval[FBills.BillMainFields[TBillColumnNumField.UnitNameDeal].szDataBaseName] = tempval.GetValue<string>("baseunit");
                // The remaining quantity to transfer is the request quantity minus what is already
                // transferred, floored at zero. For example, qty 10 with stocktoqty 4 gives 6, and
                // qty 10 with stocktoqty 12 gives 0.
                double tempToQty = tempval.GetValue<double>("qty") - tempval.GetValue<double>("stocktoqty");
                tempToQty = tempToQty < 0 ? 0 : tempToQty;
                // The same remaining quantity goes into both the quantity and the base quantity,
                // since the row was just set to its base unit.
                tempval[FBills.BillMainFields[TBillColumnNumField.QtyDeal].szDataBaseName] = tempToQty;
                tempval[FBills.BillMainFields[TBillColumnNumField.BaseQtyDeal].szDataBaseName] = tempToQty;
                // ResetUnit runs before the row is appended, so the grid shows it with its
                // unit-dependent columns already set.
                ResetUnit(Form.MainGrid, tempval);
                Form.MainGrid.AppendRowData(tempval);
            }
            // Serial data for the source lines, if present, is loaded only after every row has
            // been appended.
            LoadSerialInfo(data.GetValue<IList>("serialdata", null), true);
        }

        protected override void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            base.SelectGridBlockNo(AGrid, ARow, data, ASelectNextCol, isAuto);
            // Batch selection is skipped while browsing, on rows with no goods, and on goods whose
            // SerialNoDeal flag is 0. It is also skipped when the focused column cannot be edited.
            if (BillModifyState == TBillModifyState.msBrowse) return;
            if ((data == null) || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return;
            if (data.GetValue<int>(AGrid.CMVchNumbers[TBillColumnNumField.SerialNoDeal].szDataBaseName) == 0) return;
            if (!ColumnCanModify(AGrid.FocusedColumn, ARow, data)) return;

            // AOldRow is the insertion anchor and moves down one row for each inserted batch.
            // selectRow stays on the row the user started from.
            int AOldRow = ARow;
            // 前补充 -- 选完最后一个批次号后 会出现页面一直不更新问题 首次处理完后不刷新页面 暂时这么处理
            int selectRow = AOldRow;
            // hasRefreshSelectRow records whether the start row has already been used, either by a
            // matching batch or by being overwritten.
            bool hasRefreshSelectRow = false;
            var columnSelectorPageParams = new HashObject();
            // The picker is asked for stock-style batch data for this row's goods.
            columnSelectorPageParams["style"] = TSelectPStyle.Stock;
            columnSelectorPageParams["ptypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.PtypeId].szDataBaseName);
            // The warehouse defaults to the sending header edtKType2. When the grid has a
            // warehouse column and the row has its own ktypeid, the row's value is used instead.
            string tempkId = Form.edtKType2.Value.ToString();
            bool hasKtypeCol = BillFunction.CheckKtypeColExists(AGrid);
            if (hasKtypeCol)
                tempkId = string.IsNullOrEmpty(data.GetValue<string>("ktypeid")) ? tempkId : data.GetValue<string>("ktypeid");
            columnSelectorPageParams["ktypeid"] = tempkId;
            // btypeid is always sent empty for this bill.
            columnSelectorPageParams["btypeid"] = "";
            columnSelectorPageParams["custom1"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.Custom1].szDataBaseName);
            columnSelectorPageParams["custom2"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.Custom2].szDataBaseName);
            columnSelectorPageParams["custom3"] = data.GetValue<string>("c3typeid", "");
            columnSelectorPageParams["custom4"] = data.GetValue<string>("c4typeid", "");
            columnSelectorPageParams["pstypeid"] = data.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.Position].szDataBaseName);
            // realvchtype, not vchtype, is sent to the batch picker.
            columnSelectorPageParams["vchtype"] = FBills.realvchtype;
            columnSelectorPageParams["billdate"] = billDateEdit.Text;
            // The picker is a modal FactGoodsAction. The handler attached below does all the row
            // work once a selection is reported.
            FactGoodsAction factGoodsAction = new FactGoodsAction();
            factGoodsAction.PageParams = columnSelectorPageParams;
            factGoodsAction.Form.ShowModal();
            factGoodsAction.OnSelected += result =>
            {
                //当得到从SelectFrom明细批次带回数据时，处理带回数据集

                HiddenField result1 = result as HiddenField;

                // The result is a HiddenField whose Value is the list of batches the user chose,
                // with one entry per batch.
                HashObjectList getvalue = result1.Value as HashObjectList;
                // A single batch fills the current row in place: warehouse, custom fields,
                // position, batch, date and quantity. No row matching is done.
                if (getvalue.Count == 1)
                {
                    //仓库 发货仓库
                    if (BillFunction.CheckKtypeColExists(AGrid))
                    {
                        // Warehouse fields are only copied when the grid has a warehouse column.
                        data["ktypeid"] = getvalue[0].GetValue<string>("ktypeid");
                        data["kusercode"] = getvalue[0].GetValue<string>("ktypeid_kusercode");
                        data["kfullname"] = getvalue[0].GetValue<string>("ktypeid_kfullname");
                    }
                    //自由项1
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Custom1].szDataBaseName))
                    {
                        // Each custom field is copied only when the grid maps it to a database
                        // field, that is, when its szDataBaseName is not empty.
                        data["ftypeid"] = getvalue[0].GetValue<string>("ftypeid");
                        data["ct1fullname"] = getvalue[0].GetValue<string>("ftypeid_ffullname");
                    }
                    //自由项2
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Custom2].szDataBaseName))
                    {
                        data["stypeid"] = getvalue[0].GetValue<string>("stypeid");
                        data["ct2fullname"] = getvalue[0].GetValue<string>("stypeid_sfullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.UserDefined01].szDataBaseName))
                    {
                        data["c3typeid"] = getvalue[0].GetValue<string>("c3typeid");
                        data["ct3fullname"] = getvalue[0].GetValue<string>("c3typeid_c3fullname");
                    }
                    if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.UserDefined02].szDataBaseName))
                    {
                        data["c4typeid"] = getvalue[0].GetValue<string>("c4typeid");
                        data["ct4fullname"] = getvalue[0].GetValue<string>("c4typeid_c4fullname");
                    }
                    // Sending positions are copied only when the sending warehouse header Tag is
                    // exactly 1. Any other non-zero Tag leaves the row's position alone.
                    if (AppUtils.ToInt32(Form.edtKType2.Tag) == 1)
                    {
                        data["position"] = getvalue[0].GetValue<string>("position");
                        data["psusercode"] = getvalue[0].GetValue<string>("psusercode");
                        data["psfullname"] = getvalue[0].GetValue<string>("psfullname");
                    }
                    //批次号
                    data[AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName] = getvalue[0].GetValue<string>("blockno");
                    data[AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName] = getvalue[0].GetValue<string>("prodate");
                    //调拨的话有个数量变化问题变通处理 表格修改获取所有的行数据 有变化的执行联动
                    if (Math.Abs(getvalue[0].GetValue<double>("inputqty")) > 0.00001) data[AGrid.CMVchNumbers[TBillColumnNumField.QtyDeal].szDataBaseName] = getvalue[0].GetValue<double>("inputqty");
                    // An inputqty within 0.00001 of zero counts as no quantity, and the row then
                    // keeps its current quantity. The row is written to the grid before the
                    // calculations run.
                    AGrid.ModifySelectedRowData(data);
                    // oldData is cloned after the row has already been written. The quantity
                    // change handler therefore sees the new values as both old and new.
                    IHashObject oldData = data.Clone();
                    // The quantity change is fed through BillCalc as if the user had edited
                    // QtyDeal, so columns that depend on quantity are recalculated.
                    Column tempcolumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.QtyDeal].szDataBaseName);
                    ColumnChangeEventArgs e1 = new ColumnChangeEventArgs(data, ARow, tempcolumn, data.GetValue<double>(tempcolumn.DataField), 0);
                    BillCalc.GridQtyColumnChange(tempcolumn, e1, -1, true, oldData);
                    if (Math.Abs(getvalue[0].GetValue<double>("inputqty")) > 0.00001) this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.QtyDeal].szDataBaseName, AGrid.SelectedRowIndex, false);
                    // Formulas that depend on the batch number and production date are
                    // recalculated on the selected row.
                    this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName, AGrid.SelectedRowIndex, false);
                    this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName, AGrid.SelectedRowIndex, false);
                }
                else
                {
                    // Several batches came back. Each one either adds its quantity to an existing
                    // row with the same key, or takes a row. The first unmatched batch reuses the
                    // row the user was on. Every later one is inserted below the previous insert,
                    // so the batches stay in the order they were chosen.
                    for (int i = 0; i < getvalue.Count; i++)
                    {
                        // foundRecord is reset for each batch, so each batch is matched on its
                        // own.
                        bool foundRecord = false;
                        // The clone of the start row is the template for a new row, so the goods,
                        // unit and other row data carry over into the split line.
                        IHashObject dataCopy = data.Clone();
                        // A cloned row must not carry the start row's detail order. Zero marks it
                        // as a new line for the save.
                        dataCopy["dlyorder"] = 0; //新增行时行号处理
                        //选择的批次信息
                        IHashObject blockNoInfo = getvalue[i];
                        // The batch's key values default to empty strings, so a missing field only
                        // matches an empty grid value.
                        var tempJudgeData = new TBillBlockNoInfo();
                        tempJudgeData.PtypeId = blockNoInfo.GetValue<string>("ptypeid", "");
                        tempJudgeData.KtypeId = blockNoInfo.GetValue<string>("ktypeid", "");
                        tempJudgeData.UserDefined01 = blockNoInfo.GetValue<string>("ftypeid", "");
                        tempJudgeData.UserDefined02 = blockNoInfo.GetValue<string>("stypeid", "");
                        tempJudgeData.UserDefined03 = blockNoInfo.GetValue<string>("c3typeid", "");
                        tempJudgeData.UserDefined04 = blockNoInfo.GetValue<string>("c4typeid", "");
                        tempJudgeData.Position = blockNoInfo.GetValue<string>("position", "");
                        //发现判断是否有相同的数据 存在相同的就是数量叠加 否则就是新增行
                        for (int j = 0; j <= AGrid.RecordCount - 1; j++)
                        {
                            // Every grid row is scanned, including rows inserted earlier in this
                            // loop. A later batch with the same key as an earlier one therefore
                            // lands on that earlier row.
                            IHashObject record = AGrid.GetRowData(j);
                            if (record == null) continue;
                            string gPtypeid = record.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.PtypeId].szDataBaseName, "");
                            // The match key uses the header sending warehouse, not the row's own
                            // ktypeid. A row with a different row-level warehouse can still match
                            // here if the other key parts agree.
                            string gKtypeid = Form.edtKType2.Value.ToString();
                            // Batch number, production date and custom fields are read from the
                            // grid row through the configured field names, each defaulting to
                            // empty.
                            string gBlockNo = record.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName, "");
                            string gProDate = record.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName, "");
                            string gUserDefined01 = record.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.Custom1].szDataBaseName, "");
                            string gUserDefined02 = record.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.Custom2].szDataBaseName, "");
                            string gUserDefined03 = record.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.UserDefined01].szDataBaseName, "");
                            string gUserDefined04 = record.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.UserDefined02].szDataBaseName, "");
                            string gPosition = record.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.Position].szDataBaseName, "");
                            // The key is goods, warehouse, the four custom fields, position, batch
                            // number and production date. A missing production date on the grid
                            // row counts as an empty string.
                            if (tempJudgeData.PtypeId.Equals(gPtypeid) && tempJudgeData.KtypeId.Equals(gKtypeid) && tempJudgeData.UserDefined01.Equals(gUserDefined01)
                                && tempJudgeData.UserDefined02.Equals(gUserDefined02) && tempJudgeData.UserDefined03.Equals(gUserDefined03) && tempJudgeData.UserDefined04.Equals(gUserDefined04)
                                && tempJudgeData.Position.Equals(gPosition)
                                && blockNoInfo.GetValue<string>("blockno").Equals(gBlockNo) && blockNoInfo.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(gProDate) ? "" : gProDate))
                            {
                                //找到一样的数据 更新数量
                                IHashObject oldData = record.Clone();
                                // The quantity is only overwritten when the batch carries a
                                // non-zero input quantity (more than 0.00001 either way).
                                // Otherwise the existing row keeps its quantity and is only
                                // recalculated.
                                if (Math.Abs(blockNoInfo.GetValue<double>("inputqty")) > 0.00001) record[AGrid.CMVchNumbers[TBillColumnNumField.QtyDeal].szDataBaseName] = blockNoInfo.GetValue<double>("inputqty");
                                // The row is written back before the quantity calculation, with
                                // oldData holding its values from before the change.
                                AGrid.ModifyRowData(j, record, true);

                                Column tempcolumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.QtyDeal].szDataBaseName);
                                ColumnChangeEventArgs e1 = new ColumnChangeEventArgs(record, j, tempcolumn, record.GetValue<double>(tempcolumn.DataField), 0);
                                BillCalc.GridQtyColumnChange(tempcolumn, e1, -1, true, oldData);
                                // After a real quantity change, formulas tied to BaseQtyDeal are
                                // recalculated on the matched row.
                                if (Math.Abs(blockNoInfo.GetValue<double>("inputqty")) > 0.00001) this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.BaseQtyDeal].szDataBaseName, j, false);
                                foundRecord = true;
                                // If the matched row is the one the user started from, it is
                                // marked as used. The next unmatched batch then gets a new row
                                // instead of overwriting this one.
                                if (j == selectRow) hasRefreshSelectRow = true;
                                break;
                            }
                        }
                        // Worked example: starting on row 5 with three batches that match nothing,
                        // the first overwrites row 5. The second is inserted as row 6 and moves
                        // the anchor to 6, and the third becomes row 7, so the batches stay in the
                        // order they were chosen.
                        if (!foundRecord)
                        {
                            // Only the first unmatched batch, and only if the start row was not
                            // already consumed by a match, is written into the start row. This
                            // avoids leaving an extra half-filled line.
                            if (!hasRefreshSelectRow)
                            {//批次明细行没有使用 当前明细行继续用下去 减少一行
                                // The start row is read fresh from the grid, so changes already
                                // written to it earlier in this loop are kept.
                                IHashObject curData = AGrid.GetRowData(selectRow);
                                curData[AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName] = blockNoInfo.GetValue<string>("blockno");
                                curData[AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName] = blockNoInfo.GetValue<string>("prodate");
                                // The warehouse fields are overwritten only when the grid has a
                                // warehouse column, the same rule as in the single-batch path.
                                bool cloHasKtypeCol = BillFunction.CheckKtypeColExists(AGrid);
                                if (cloHasKtypeCol)
                                {
                                    curData["ktypeid"] = blockNoInfo.GetValue<string>("ktypeid");
                                    curData["kusercode"] = blockNoInfo.GetValue<string>("ktypeid_kusercode");
                                    curData["kfullname"] = blockNoInfo.GetValue<string>("ktypeid_kfullname");
                                }
                                //自由项1
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Custom1].szDataBaseName))
                                {
                                    curData["ftypeid"] = blockNoInfo.GetValue<string>("ftypeid");
                                    curData["ct1fullname"] = blockNoInfo.GetValue<string>("ftypeid_ffullname");
                                }
                                //自由项2
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Custom2].szDataBaseName))
                                {
                                    curData["stypeid"] = blockNoInfo.GetValue<string>("stypeid");
                                    curData["ct2fullname"] = blockNoInfo.GetValue<string>("stypeid_sfullname");
                                }
                                //自由项3
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.UserDefined01].szDataBaseName))
                                {
                                    curData["c3typeid"] = blockNoInfo.GetValue<string>("c3typeid");
                                    curData["ct3fullname"] = blockNoInfo.GetValue<string>("c3typeid_c3fullname");
                                }
                                //自由项4
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.UserDefined02].szDataBaseName))
                                {
                                    curData["c4typeid"] = blockNoInfo.GetValue<string>("c4typeid");
                                    curData["ct4fullname"] = blockNoInfo.GetValue<string>("c4typeid_c4fullname");
                                }
                                if (AppUtils.ToInt32(Form.edtKType2.Tag) == 1)
                                {
                                    curData["position"] = blockNoInfo.GetValue<string>("position");
                                    curData["psusercode"] = blockNoInfo.GetValue<string>("psusercode");
                                    curData["psfullname"] = blockNoInfo.GetValue<string>("psfullname");
                                }
                                // Here oldData is cloned before the new quantity is written, so
                                // the calculation sees the old and the new quantity.
                                IHashObject oldData = curData.Clone();
                                if (Math.Abs(blockNoInfo.GetValue<double>("inputqty")) > 0.00001) curData[AGrid.CMVchNumbers[TBillColumnNumField.QtyDeal].szDataBaseName] = blockNoInfo.GetValue<double>("inputqty");
                                // The start row is written back before the quantity and formula
                                // calculations, which read it from the grid.
                                AGrid.ModifyRowData(selectRow, curData, true);

                                Column basetempcolumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.QtyDeal].szDataBaseName);
                                ColumnChangeEventArgs basee1 = new ColumnChangeEventArgs(curData, selectRow, basetempcolumn, curData.GetValue<double>(basetempcolumn.DataField), 0);
                                BillCalc.GridQtyColumnChange(basetempcolumn, basee1, -1, true, oldData);
                                if (Math.Abs(blockNoInfo.GetValue<double>("inputqty")) > 0.00001) this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.QtyDeal].szDataBaseName, selectRow, false);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName, selectRow, false);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName, selectRow, false);
                                // From here on, unmatched batches always insert new rows.
                                hasRefreshSelectRow = true;
                            }
                            else
                            {//新增一行数据 当前行后添加新行 后面继续扩充行
                                //仓库 发货仓库
                                if (BillFunction.CheckKtypeColExists(AGrid))
                                {
                                    // A new row takes the batch's warehouse, custom fields and
                                    // position under the same conditions as the start row.
                                    dataCopy["ktypeid"] = blockNoInfo.GetValue<string>("ktypeid");
                                    dataCopy["kusercode"] = blockNoInfo.GetValue<string>("ktypeid_kusercode");
                                    dataCopy["kfullname"] = blockNoInfo.GetValue<string>("ktypeid_kfullname");
                                }
                                //自由项1
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Custom1].szDataBaseName))
                                {
                                    dataCopy["ftypeid"] = blockNoInfo.GetValue<string>("ftypeid");
                                    dataCopy["ct1fullname"] = blockNoInfo.GetValue<string>("ftypeid_ffullname");
                                }
                                //自由项2
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.Custom2].szDataBaseName))
                                {
                                    dataCopy["stypeid"] = blockNoInfo.GetValue<string>("stypeid");
                                    dataCopy["ct2fullname"] = blockNoInfo.GetValue<string>("stypeid_sfullname");
                                }
                                //自由项3
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.UserDefined01].szDataBaseName))
                                {
                                    dataCopy["c3typeid"] = blockNoInfo.GetValue<string>("c3typeid");
                                    dataCopy["ct3fullname"] = blockNoInfo.GetValue<string>("c3typeid_c3fullname");
                                }
                                //自由项4
                                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.UserDefined02].szDataBaseName))
                                {
                                    dataCopy["c4typeid"] = blockNoInfo.GetValue<string>("c4typeid");
                                    dataCopy["ct4fullname"] = blockNoInfo.GetValue<string>("c4typeid_c4fullname");
                                }
                                if (AppUtils.ToInt32(Form.edtKType2.Tag) == 1)
                                {
                                    dataCopy["position"] = blockNoInfo.GetValue<string>("position");
                                    dataCopy["psusercode"] = blockNoInfo.GetValue<string>("psusercode");
                                    dataCopy["psfullname"] = blockNoInfo.GetValue<string>("psfullname");
                                }
                                dataCopy[AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName] = blockNoInfo.GetValue<string>("blockno");
                                dataCopy[AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName] = blockNoInfo.GetValue<string>("prodate");
                                // BillTypeDeal is reset to 0 on the inserted row.
                                dataCopy[AGrid.CMVchNumbers[TBillColumnNumField.BillTypeDeal].szDataBaseName] = 0;
                                // Each inserted row gets a fresh GUID in the BomIdDeal field, so
                                // no two split rows share the value cloned from the start row.
                                dataCopy[AGrid.CMVchNumbers[TBillColumnNumField.BomIdDeal].szDataBaseName] = System.Guid.NewGuid().ToString();
                                // As in the other paths, only a non-zero inputqty replaces the
                                // quantity cloned from the start row.
                                if (Math.Abs(blockNoInfo.GetValue<double>("inputqty")) > 0.00001) dataCopy[AGrid.CMVchNumbers[TBillColumnNumField.QtyDeal].szDataBaseName] = blockNoInfo.GetValue<double>("inputqty");
                                //在当前记录位置添加选择的批次信息
                                AGrid.InsertForceRowData(AOldRow, dataCopy);

                                // The calculations below address the new row at AOldRow + 1, the
                                // position just after the anchor.
                                IHashObject oldData = dataCopy.Clone();
                                Column tempcolumn = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.QtyDeal].szDataBaseName);
                                ColumnChangeEventArgs e1 = new ColumnChangeEventArgs(dataCopy, AOldRow + 1, tempcolumn, dataCopy.GetValue<double>(tempcolumn.DataField), 0);
                                // The inserted row's index is passed where the other paths pass
                                // -1, and oldData equals the row as inserted.
                                BillCalc.GridQtyColumnChange(tempcolumn, e1, AOldRow + 1, true, oldData);
                                if (Math.Abs(blockNoInfo.GetValue<double>("inputqty")) > 0.00001) this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.QtyDeal].szDataBaseName, AOldRow + 1, false);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName, AOldRow + 1, false);
                                this.CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.ProDate].szDataBaseName, AOldRow + 1, false);

                                // This advances past the row just added, so the next inserted
                                // batch lands after it and not above it.
                                AOldRow = AOldRow + 1;
                            }//加数
                        }//加行
                    }//循环
                }	//判断是否带回多行
                // When asked, focus moves to the next editable column after the batch column. If
                // none is found, focus stays where it is.
                if (ASelectNextCol)
                {
                    Column nextCol = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                    if (nextCol != null) nextCol.Focus();
                }
                // After any batch pick the bill state is forced to msNew, whatever edit state it
                // was in.
                BillModifyState = TBillModifyState.msNew;
            };

        }

        #endregion
        public override void DoMainGridBaseUnitDblClick(object sender, EventArgs e)
        {
            // Opens the unit picker for the selected row and converts the row to the chosen unit.
            // It does nothing in browse mode, on rows without goods, on goods that have fewer than
            // two units, and on zero-quantity rows of voucher types listed in
            // CanUseQtyZeroVchTypes.
            base.DoMainGridBaseUnitDblClick(sender, e);
            if (BillModifyState == TBillModifyState.msBrowse) return;
            var rowData = Form.MainGrid.SelectedRowData;
            // The original row is cloned before the dialog opens, so the unit calculation can
            // compare against the pre-change values.
            var oldData = rowData == null ? null : rowData.Clone();
            if ((rowData == null) || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            // Each unit name defaults to empty when the row has no such field, so a missing field
            // counts as no unit.
            string tempunit1 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.Unit1].szDataBaseName, "");
            string tempunit2 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.Unit2].szDataBaseName, "");
            string tempunit3 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.Unit3].szDataBaseName, "");
            // Switching units needs a first unit plus at least a second or third one.
            if (tempunit1.Equals(string.Empty) || ((tempunit2.Equals(string.Empty) && tempunit3.Equals(string.Empty)))) return;
            // For voucher types that allow zero quantity, a row with quantity 0 (within 1e-7)
            // cannot change unit.
            if (BillBasicConfig.CanUseQtyZeroVchTypes.Contains(FBills.vchtype) && Math.Abs(rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.QtyDeal].szDataBaseName,0))<0.0000001)   //可以负库存的不卡数量
                return;
            // Only the goods id is passed, and the picker lists the units of that goods.
            IHashObject columnSelectorPageParams = new HashObject();
            columnSelectorPageParams["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            SelectUnitAction saleBillUnitAction = new SelectUnitAction();
            saleBillUnitAction.PageParams = columnSelectorPageParams;
            // The picker is modal. The handler below compares the chosen unit with the row's
            // current one.
            saleBillUnitAction.Form.ShowModal();
            saleBillUnitAction.OnSelected += result =>
            {
                // A row or result without a unit value counts as unit 1. Choosing the current unit
                // does nothing.
                int currentUnit = rowData.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.UnitDeal].szDataBaseName, 1);
                int tempresult = result.GetValue<int>("unit", 1);
                if (currentUnit != tempresult)
                {
                    ChangeUnit(rowData, oldData, currentUnit, tempresult, result);
                }
            };
        }

        /// <summary>
        /// Applies a unit change to the selected row. It writes the new unit, lets BillCalc convert
        /// the row from oldData, runs AfterChangeUnit and writes the row back to the grid.
        /// </summary>
        private void ChangeUnit(IHashObject rowData, IHashObject oldData, int oldUnit, int newUnit, IHashObject result)
        {
            // The new unit is written before the calculation, so it converts from oldData's unit
            // to this one.
            rowData["unit"] = newUnit;
            BillCalc.GridUnitColumnChange(Form.MainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.UnitDeal].szDataBaseName), null, -1, true, oldData);
            // AfterChangeUnit runs after the conversion, so it sees the row already in the new
            // unit.
            AfterChangeUnit(Form.MainGrid, rowData);
            // The row is written to the grid last, after every adjustment.
            Form.MainGrid.ModifySelectedRowData(rowData);
        }

        /// <summary>
        /// 获取单据选择窗体查询参数
        /// </summary>
        public IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            // Supplies selector parameters for a goods or other selector column. Unlike
            // DoMainGridPtypeColumnButtonClick, it adds Model and Accesses but not Brand, and it
            // sends no date or realvchtype.
            var data = Form.MainGrid.SelectedRowData;
            // Existing selector parameters are reused and updated in place, not replaced.
            IHashObject columnSelectorPageParams = (column.SelectorPageParams != null ? column.SelectorPageParams : new HashObject());
            // The goods code and name columns get the wider option list when the row is still
            // empty.
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    columnSelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.AllGoods, BaseSelectOption.BasicGoods, BaseSelectOption.DefaultGoods };
                else
                    columnSelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.BasicGoods };
                (columnSelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.Model);
                (columnSelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.Accesses);
            }
            else
                columnSelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.BasicGoods };
            columnSelectorPageParams["vchtype"] = FBills.vchtype;
            // Goods are again filtered by the sending warehouse edtKType2.
            columnSelectorPageParams["ktypeid"] = Form.edtKType2.Value;
            // Typed text only filters the list when the user changed it. Otherwise the full list
            // is offered.
            columnSelectorPageParams["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            return columnSelectorPageParams;
        }

        //批量生单入口
        internal void DobtnBuildBillClick(object sender, EventArgs e)
        {
            // Building, copying and saving as draft all require rights on the sending warehouse
            // (edtKType2).
            UIUtils.CheckError(!CheckKRight(Form.edtKType2.Value.ToString()),
                "你没有发货仓库的基本信息权限，不能生单。");

            // Fetches the build data for the current bill, marks this bill as its source with
            // dvchtype 21, reduces each line to what is still open and hands the result to
            // BillInterFace.AllBuildBill.
            Service.LoadBuildData(FBills.vchcode, FBills.vchtype, result =>
            {
                // billData and result are the same object, so the keys set here are also visible
                // through result.
                IHashObject billData = result;
                billData["sourcevchtype"] = FBills.vchtype;
                billData["sourcevchcode"] = FBills.vchcode;
                billData["dvchtype"] = 21;
                // The details list from the same result is adjusted in place before the build.
                IList details = result.GetValue<IList>("details");
                foreach (IHashObject detail in details)
                {
                    // Each line offers its quantity minus what was already transferred against it,
                    // floored at zero. For example, 8 minus 3 gives 5.
                    detail["qty"] = detail.GetValue<double>("qty") - Service.GetToQty(FBills.vchtype, FBills.vchcode, detail.GetValue<int>("dlyorder"));
                    if (detail.GetValue<double>("qty") < 0)
                        detail["qty"] = 0;
                }

                // This check runs after the loop, so an empty details list stops the build. A null
                // list would already have failed in the loop.
                UIUtils.CheckError(details != null && details.Count == 0,
                    string.Format("没有可以生成{0}的明细数据。", GlobalStaticParams.GetBillName(21)));
                // The header summary is prefixed with 源单号：, the source number and a space, the
                // same format AutoBuildSelf uses.
                HashObject table = ((IList)billData["ndxData"])[0] as HashObject;
                table["summary"] = string.Format("源单号：{0} {1}", table.GetValue<string>("number"), table.GetValue<string>("summary"));
                /*单据生单处理*/
                BillInterFace crossBuildBill = new BillInterFace();
                // A new BillInterFace carries out the actual building from the prepared data.
                crossBuildBill.AllBuildBill(billData);

            });
        }
        #region 表头重要事件
        //单据窗体载入事件
        public override void DoFormLoading(object sender, EventArgs e)
        {
            // The voucher type must be set before the base loading code runs, because that code
            // depends on it.
            FBills.vchtype = 48;
            // The grid, serial grid, serial buttons and previous and next menu items are handed to
            // the base class before base.DoFormLoading runs, so its loading code finds them set.
            billMainGrid = Form.MainGrid;
            MainSerialGrid = Form.SerialGrid;
            imgBtnMainSerialNo = Form.imgBtnSerialNo;
            imgBtnMainSerialNoAdd = Form.imgBtnSerialNoAdd;
            menuViewPrevBill = Form.meViewPrevBill;
            menuViewNextBill = Form.meViewNextBill;
            // The base loading runs last, after the voucher type and all shared controls are in
            // place.
            base.DoFormLoading(sender, e);
        }

        //表头仓库选择后 清除明细货位
        public override void DoKTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            base.DoKTypeSelected(sender, e);

            // Clearing or changing the receiving warehouse to one without positions wipes every
            // row's receiving position (position2). The sending warehouse does the same to the
            // sending position.
            if (sender == Form.edtKType)
            {
                // Every row is written back with ModifyRowData, including rows whose positions
                // were kept.
                for (int i = 0; i <= Form.MainGrid.RecordCount - 1; i++)
                {
                    IHashObject record = Form.MainGrid.GetRowData(i);
                    if (record == null) continue;

                    if (string.IsNullOrEmpty(Form.edtKType.Text) || AppUtils.ToInt32(Form.edtKType.Tag) == 0)
                    {
                        record["position2"] = "";
                        record["psusercode2"] = "";
                        record["psfullname2"] = "";
                    }

                    Form.MainGrid.ModifyRowData(i, record, true);
                }
            }
            else if (sender == Form.edtKType2)
            {
                // Only a change of the sending warehouse triggers AfterRelationCustomBaseInfo.
                AfterRelationCustomBaseInfo(sender);

                for (int i = 0; i <= Form.MainGrid.RecordCount - 1; i++)
                {
                    IHashObject record = Form.MainGrid.GetRowData(i);
                    if (record == null) continue;

                    if (string.IsNullOrEmpty(Form.edtKType2.Text) || AppUtils.ToInt32(Form.edtKType2.Tag) == 0)
                    {
                        record["position"] = "";
                        record["psusercode"] = "";
                        record["psfullname"] = "";
                    }

                    Form.MainGrid.ModifyRowData(i, record, true);
                }
            }
        }
        //表头仓库修改后 清除明细货位
        public override void DoDataChange(object sender, EventArgs e)
        {
            // Mirrors DoKTypeSelected for typed changes. Emptying a warehouse's text first resets
            // its Tag, so the row loop then clears that warehouse's positions on every row.
            base.DoDataChange(sender, e);

            if (sender == Form.edtKType)
            {
                // An emptied warehouse text also resets the position flag, so position columns
                // lock again.
                if (string.IsNullOrEmpty(Form.edtKType.Text))
                    Form.edtKType.Tag = 0;
                // The same check as in DoKTypeSelected decides per row whether the receiving
                // position is cleared.
                for (int i = 0; i <= Form.MainGrid.RecordCount - 1; i++)
                {
                    IHashObject record = Form.MainGrid.GetRowData(i);
                    if (record == null) continue;

                    if (string.IsNullOrEmpty(Form.edtKType.Text) || AppUtils.ToInt32(Form.edtKType.Tag) == 0)
                    {
                        record["position2"] = "";
                        record["psusercode2"] = "";
                        record["psfullname2"] = "";
                    }

                    Form.MainGrid.ModifyRowData(i, record, true);
                }
            }
            else if (sender == Form.edtKType2)
            {
                if (string.IsNullOrEmpty(Form.edtKType2.Text))
                    Form.edtKType2.Tag = 0;
                for (int i = 0; i <= Form.MainGrid.RecordCount - 1; i++)
                {
                    IHashObject record = Form.MainGrid.GetRowData(i);
                    if (record == null) continue;

                    if (string.IsNullOrEmpty(Form.edtKType2.Text) || AppUtils.ToInt32(Form.edtKType2.Tag) == 0)
                    {
                        record["position"] = "";
                        record["psusercode"] = "";
                        record["psfullname"] = "";
                    }
                    Form.MainGrid.ModifyRowData(i, record, true);
                }
            }
        }

        #endregion 表头重要事件
        #region 表体重要事件
        //判断明细行是否为空
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            // A row counts as empty when it is missing or has no goods id. Rows holding only other
            // data are still empty.
            IHashObject data = grid.GetRowData(nRow);
            if ((data == null) || string.IsNullOrEmpty(data.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PtypeId].szDataBaseName)))
            {
                return true;
            }
            return false;
        }
        //重新计算一行数据
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Voucher types listed in AllNoCalcVchTypes use BillNotCalcGridCalc for row
            // calculation. All others use BillCalc.
            if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);
        }
        #endregion 表体重要事件

        protected override void LoadCopyData(IHashObject param)
        {
            // Fills the form from a package built by PackageCopyData: the header from ndx, the
            // rows from details and the serial numbers from serialno. A package with no details
            // loads nothing beyond what the base did, not even the header.
            base.LoadCopyData(param);
            IList details = param.GetValue<IList>("details");
            if (details == null || details.Count == 0) return;

            // The header record sits under ndx here, unlike the ndxData list used by a server
            // load.
            IHashObject ndxData = param.GetValue<IHashObject>("ndx");
            Form.edtEType.Value = ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            Form.edtDType.Value = ndxData.GetValue<string>("dtypeid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtKType.Value = ndxData.GetValue<string>("ktypeid");
            Form.edtKType.Text = ndxData.GetValue<string>("kfullname");
            // The position flags travel inside the ndx record, not in a separate retHash entry.
            Form.edtKType.Tag = ndxData.GetValue<int>("ManagePosition");
            Form.edtKType2.Value = ndxData.GetValue<string>("ktypeid2");
            Form.edtKType2.Text = ndxData.GetValue<string>("kfullname2");
            Form.edtKType2.Tag = ndxData.GetValue<int>("ManagePosition2");

            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            // User-defined header values are read from the same ndx record.
            LoadUserDefineData(ndxData);

            // i starts at -1, so the first copied row is written to row 0.
            int i = -1;
            Form.MainGrid.Clear();
            foreach (IHashObject tempdata in details)
            {
                // BillTypeDeal is reset so the copied line no longer carries its old bill-type
                // marker.
                tempdata[FBills.BillMainFields[TBillColumnNumField.BillTypeDeal].szDataBaseName] = 0;
                // Copied rows keep their source bill number. If it is empty, the row's own bill
                // number is used.
                if (tempdata.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.SrcBillNumber].szDataBaseName).Equals(string.Empty))
                    tempdata[FBills.BillMainFields[TBillColumnNumField.SrcBillNumber].szDataBaseName] = tempdata.GetValue<string>("number");
                // The copied quantity is the original quantity minus what was already processed.
                // For example, 10 minus 4 gives 6.
                double tempvalue = tempdata.GetValue<double>("qty") - tempdata.GetValue<double>("toqty");
                // BillType is reset as well, and the remaining quantity goes into both the
                // quantity and the base quantity fields.
                tempdata[FBills.BillMainFields[TBillColumnNumField.BillType].szDataBaseName] = 0;
                tempdata[FBills.BillMainFields[TBillColumnNumField.QtyDeal].szDataBaseName] = tempvalue;
                tempdata[FBills.BillMainFields[TBillColumnNumField.BaseQtyDeal].szDataBaseName] = tempvalue;

                ResetUnit(Form.MainGrid, tempdata);
                i++;
                // Existing grid rows are overwritten while i is below RowCount - 1, and later
                // lines are appended. With RowCount 3, rows 0 and 1 are overwritten and the third
                // copied line is appended.
                if (i < Form.MainGrid.RowCount - 1) Form.MainGrid.ModifyRowData(i, tempdata, true);
                else
                Form.MainGrid.AppendRowData(tempdata);
            }
            // Serial numbers travel with the copy as a whole dictionary keyed by serial GUID.
            if (param.ContainsKey("serialno"))
                FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>("serialno");
        }

        protected override IHashObject PackageCopyData(int vchtype)
        {
            // Copying needs rights on the sending warehouse. CheckError receives true together
            // with the message when the right is missing.
            UIUtils.CheckError(!CheckKRight(Form.edtKType2.Value.ToString()),
                "你没有发货仓库的基本信息权限，不能复制。");
            // Packs the current header and rows into a copy package, in the layout LoadCopyData
            // reads.
            IHashObject result = base.PackageCopyData(vchtype);

            // The header is taken from the current edits, including both warehouse Tag flags, so
            // LoadCopyData can restore position handling.
            IHashObject ndxData = new HashObject();
            ndxData["date"] = billDateEdit.Text;
            ndxData["summary"] = Form.edtSummary.Text;
            ndxData["etypeid"] = Form.edtEType.Value;
            ndxData["efullname"] = Form.edtEType.Text;
            ndxData["ktypeid"] = Form.edtKType.Value;
            ndxData["kfullname"] = Form.edtKType.Text;
            ndxData["ManagePosition"] = Form.edtKType.Tag;
            ndxData["ktypeid2"] = Form.edtKType2.Value;
            ndxData["kfullname2"] = Form.edtKType2.Text;
            ndxData["ManagePosition2"] = Form.edtKType2.Tag;
            ndxData["dtypeid"] = Form.edtDType.Value;
            ndxData["dfullname"] = Form.edtDType.Text;
            ndxData["userdefined01"] = Form.edtUserDefined01.Text;
            ndxData["userdefined02"] = Form.edtUserDefined02.Text;
            ndxData["userdefined03"] = Form.edtUserDefined03.Text;
            ndxData["userdefined04"] = Form.edtUserDefined04.Text;
            ndxData["userdefined05"] = Form.edtUserDefined05.Text;
            ndxData["userdefined06"] = Form.edtUserDefined06.Text;
            ndxData["userdefined07"] = Form.edtUserDefined07.Text;
            ndxData["userdefined08"] = Form.edtUserDefined08.Text;
            ndxData["userdefined09"] = Form.edtUserDefined09.Text;
            ndxData["userdefined10"] = Form.edtUserDefined10.Text;
            ndxData["userdefined11"] = Form.edtUserDefined11.Text;
            ndxData["userdefined12"] = Form.edtUserDefined12.Text;
            ndxData["userdefined13"] = Form.edtUserDefined13.Text;
            ndxData["userdefined14"] = Form.edtUserDefined14.Text;
            ndxData["userdefined15"] = Form.edtUserDefined15.Text;
            ndxData["userdefined16"] = Form.edtUserDefined16.Text;
            ndxData["mtypeid"] = Form.edtMType.Value;
            ndxData["mfullname"] = Form.edtMType.Text;
            ndxData["vchtype"] = FBills.vchtype;

            result["ndx"] = ndxData;

            List<IHashObject> details = new List<IHashObject>();
            // Whether the grid has a warehouse column is checked once, before any row is packed.
            bool hasKtypeCol = BillFunction.CheckKtypeColExists(Form.MainGrid);
            // Rows come from MainGrid.SaveData, and each one is cloned before it is changed.
            IList datas = Form.MainGrid.SaveData();
            foreach (IHashObject data in datas)
            {
                // All changes below are made on the clone.
                IHashObject data1 = data.Clone();
                // An entry stored under the empty key is dropped from the copy.
                data1.Remove("");
                // The copied quantity is taken from the base quantity, rounded to quantity
                // precision.
                data1["qty"] = data1.GetValue<double>("baseqty").ToQty();
                // Without a warehouse column, each copied row gets the receiving header warehouse.
                if (!hasKtypeCol)
                {
                    data1["ktypeid"] = Form.edtKType.Value;
                    data1["kfullname"] = Form.edtKType.Text;
                }

                //把源单信息去掉
                data1["sourcevchcode"] = 0;
                // The source type and source detail order are cleared together with the source
                // code.
                data1["sourcevchtype"] = 0;
                data1["sourcedlyorder"] = 0;
                // The row order is reset too, so the copied line is saved as a new line.
                data1["dlyorder"] = 0;

                details.Add(data1);
            }
            result["details"] = details;
            // Serial numbers travel as the clone returned by GetSerialNoClone, which LoadCopyData
            // assigns back to FBillSerialNo.
            result["serialno"] = GetSerialNoClone();
            return result;
        }

        public override void SaveAs(BillBaseDelegateHandler OnClosed)
        {
            // Saving as a draft needs rights on the sending warehouse. base.SaveAs is reached only
            // when CheckError lets execution continue.
            UIUtils.CheckError(!CheckKRight(Form.edtKType2.Value.ToString()),
               "你没有发货仓库的基本信息权限，不能存为草稿。");
            base.SaveAs(OnClosed);
        }


        #region BillDirectAction 成员

        /// <summary>
        /// Wraps a form that has already been created.
        /// </summary>
        public BillFactStockAllotAction(BillFactStockAllotForm form)
            : base(form)
        {
        }

        public BillFactStockAllotAction()
        {
        }

        /// <summary>
        /// The form layout is loaded from the GAML file for this bill under StockManage/Bills.
        /// </summary>
        protected override BillFactStockAllotForm CreateForm()
        {
            return GamlReader.LoadForm<BillFactStockAllotForm>("StockManage/Bills/BillFactStockAllot.gaml");
        }

        #endregion

        #region Implementation of BillFillFuncs

        /// <summary>
        /// Explicit BillFillFuncs implementation that returns the bills object held by the base
        /// class.
        /// </summary>
        TBills BillFillFuncs.GetBills()
        {
            return base.GetBills();
        }

        #endregion
        #endregion BillFactStockAllotAction 成员

    }
}
