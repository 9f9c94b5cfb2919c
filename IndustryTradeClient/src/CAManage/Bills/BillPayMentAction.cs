/*
 * Runs the payment bill form. It binds an account grid (MainGrid) and a settlement grid
 * (OtherGrid) to bill data. It keeps every button, menu item and editor in step with the bill
 * state and the edit state. A bill arrives in one of several ways: from the server through
 * LoadBillData, from copy parameters through LoadCopyData, from a purchase conversion through
 * AutoBuildSelf, or from a modal query and bill picker in LoadFormOther. The unallocated amount
 * shown in lbTotal is the account total minus the settled total, signed by the chkSetDir checkbox,
 * and DisposeBillData saves it as an extra detail row. The methods share FBills, BillState,
 * BillModifyState, FCanModifyOther, FReSettle and reSettled, and most overrides call the base
 * implementation before adding their own work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.CAManage;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.CAManage.Bills.BillCheck;
using IndustryTradeClient.CAManage.Bills.BillSelector;
using IndustryTradeServer.CAManage.Bills.Proxy;
using Galbenia.Windows.Controls.Primitives;
using CommonServer.Bills.Proxy;

namespace IndustryTradeClient.CAManage.Bills
{
    /// <summary>
    /// 付款单
    /// </summary>
    public class BillPayMentAction : BillParentAction<BillPayMentForm, BillPayMentServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        // 付款单的账户表格和结算表格（基类的 billMainGrid/billOtherGrid）
        private CMXWGrid MainGrid { get { return billMainGrid; } }
        /// <summary>
        /// Both grid properties only read the base fields billMainGrid and billOtherGrid.
        /// DoFormLoading assigns those fields from the form, so the properties return null until
        /// that handler has run.
        /// </summary>
        private CMXWGrid OtherGrid { get { return billOtherGrid; } }

        /// <summary>
        /// Set to true by DobtnReJieClick and reset by ClearBillData. While it is true,
        /// SetButtonEnable keeps the re-settle menu item disabled, so a loaded bill can be
        /// re-settled only once until the form is cleared.
        /// </summary>
        private bool reSettled = false;

        #region OldCode

        #region 初始化

        /// <summary>
        /// Wraps a form that already exists; the base class receives it.
        /// </summary>
        public BillPayMentAction(BillPayMentForm form)
            : base(form)
        {
        }

        public BillPayMentAction()
		{
		}

		/// <summary>
		/// Builds the form from the GAML layout at this path. Every control this class touches must
		/// exist in that layout, including edtBType, chkSetDir, lbTotal, lbArAp and the two grids.
		/// </summary>
		protected override BillPayMentForm CreateForm()
		{
			return GamlReader.LoadForm<BillPayMentForm>("CAManage/Bills/BillPayMent.gaml");
		}

        public override void Initialize()
        {
            // The voucher type must be set before base.Initialize, because the base setup and
            // GetBillName below both read FBills.vchtype. DoFormLoading assigns the same value
            // again.
            FBills.vchtype = 66;
            base.Initialize();

            // The two settlement name columns and the two person columns are locked here.
            // ColumnCanModify also refuses the same four data fields, so they stay read-only even
            // when grid state is applied again later.
            this.Form.OtherGrid.FindColumn("ct1fullname").IsReadOnly = true;
            this.Form.OtherGrid.FindColumn("ct2fullname").IsReadOnly = true;

            this.Form.OtherGrid.FindColumn("c3typeid").IsReadOnly = true; //隐藏录入人
            this.Form.OtherGrid.FindColumn("c4typeid").IsReadOnly = true; //隐藏审核人
            
            // The window title comes from the configured bill name for this voucher type. The same
            // text is copied to the in-form label, and the tag selects the inverted label colour.
            this.Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            this.Form.LbTitle.Text = this.Form.Title;
            this.Form.LbTitle.Tag = TLabelWordColor.lwcInversion;

            // The form starts in typeNoModify. SetButtonEnable reads this state: it still enables
            // loading from other bills, but it disables printing.
            this.BillModifyState = TBillModifyState.typeNoModify;

            //付款单要能支持"预付款"方式.默认为"应付款"
            this.Form.chkSetDir.IsChecked = this.Service.GetUnSettledTotalIntoAP();
            if (this.Form.chkSetDir.IsChecked)
                this.Form.lbTotal.Label = "应付账款：";
            else
                this.Form.lbTotal.Label = "预付账款：";

            //绑定总金额计算
            var med = this.Form.OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.ucrmd_gathering].szDataBaseName)
                as XWNumberColumn;
            // Editing the settled-amount column of the settlement grid now triggers the shared
            // gathering/payment total calculation. The layout must contain that column as an
            // XWNumberColumn; otherwise med is null and this subscription throws.
            med.Change += BillGatherPayCalc.GridTotalColumnChange;
            //绑定共用单据菜单
            CreateBillIntfCommonMenu(this.Form.pmIntfBillMenu, this.Form.btnIntfCommon);

            //客户往来余额
            this.Form.lbArAp.IsVisible = this.Service.GetLimit(1949);

            //获取采购单号
            var ordernumber = this.PageParams.GetValue<string>("ordernumber");
            // When the caller passes an order number, the summary is prefilled with the prefix
            // 采购订单号： followed by that number.
            if (!string.IsNullOrEmpty(ordernumber))
                this.Form.edtSummary.Value = "采购订单号：" + ordernumber;

            //获取供应商
            var btypeid = PageParams.GetValue<string>("btypeid");
            // A supplier passed in the page parameters is applied at once as the editor value. Its
            // display name is written later through Dispatcher.BeginInvoke, after the current work
            // on the UI thread has finished, so the name is applied after the value.
            if (!string.IsNullOrEmpty(btypeid))
            {
                Form.edtBType.Value = btypeid;
                Form.Dispatcher.BeginInvoke(() =>
                {
                    Form.edtBType.Text = PageParams.GetValue<string>("bfullname");
                });
            }

            //初始化"复制"菜单
            CreateBillCopyMenu(this.Form.pmCopyBill);
            //查看上张、下张单据
            ProcessBillOpenType();


            //参数默认设置
            AutoBuildSelf();
            // AutoBuildSelf runs first and may switch openType from btnCopyNew to btnNew. The
            // balance lookup at the end of this method checks for btnNew, so a bill converted from
            // a purchase also gets its supplier balance when a btypeid parameter is present.
            AutoCopySelf();

            //模式窗口设定
            if (Form.IsModal)
                this.Form.OtherGrid.Height = Application.Current.Host.Content.ActualHeight - 400;



            //获取供应商余额
            if (this.FBills.openType == TBillOpenType.btnNew && !String.IsNullOrEmpty(this.PageParams.GetValue("btypeid", "")) && this.Service.GetLimit(1949))
                //客户往来余额
                this.Form.lbArAp.Text = GetBtypeCurrentARAP(this.PageParams.GetValue("btypeid", "")).ToString();

        }

        #endregion

        #region Settings

        /// <summary>
        /// 业务操作入口
        /// </summary>
        private void AutoBuildSelf()
        {
            // Only a bill opened as btnCopyNew is treated as a conversion from a purchase
            // document. Every other open type leaves the form as it is.
            if (this.FBills.openType == TBillOpenType.btnCopyNew)
                BillBuyToBillPayMent();
        }

        /// <summary>
        /// 采购入库转付款单
        /// </summary>
        private void BillBuyToBillPayMent()
        {
            // openType becomes btnNew at once, so the rest of Initialize treats the bill as new.
            // The two lists are read now, but the form is filled later through BeginInvoke. If
            // ndxData is absent, ndx is null and the deferred call fails when it reads ndx.Count.
            FBills.openType = TBillOpenType.btnNew;
            var ndx = PageParams.GetValue<IList>("ndxData");
            var details = PageParams.GetValue<IList>("details");
            Form.Dispatcher.BeginInvoke(delegate
                {
                    if (ndx.Count > 0)
                    {
                        // The first header row supplies the settling supplier id and name, the
                        // user-defined fields and the supplier balance. The details list then
                        // fills the settlement grid, not the account grid, and the hook runs after
                        // the grid is refreshed.
                        var data = (HashObject)PageParams.GetValue<IList>("ndxData")[0];
                        Form.edtBType.Value = data.GetValue<string>("settlebtypeid");
                        Form.edtBType.Text = data.GetValue<string>("settlebfullname");
                        LoadUserDefineData(data);
                        Form.lbArAp.Text = Convert.ToString(GetBtypeCurrentARAP(data.GetValue<string>("settlebtypeid")));
                    }
                    Form.OtherGrid.Refresh(details);
                    ClientCommonLibrary.Common.HookObject.HookBillAfterLoadOrBuildBill(FBills);                    
                });
            // The edit state changes to typeEditing immediately, before the deferred block fills
            // the controls.
            BillModifyState = TBillModifyState.typeEditing;
        }
        /// <summary>
        /// 清空数据
        /// </summary>
        protected override void ClearBillData()
        {
            // The base clears the common data first. Resetting reSettled makes re-settlement
            // available again, and the direction, total and balance label return to their defaults
            // for a new bill.
            base.ClearBillData();
            this.reSettled = false;

            //付款单要能支持"预付款"方式.默认为"应付款"
            this.Form.chkSetDir.IsChecked = this.Service.GetUnSettledTotalIntoAP();
            if (this.Form.chkSetDir.IsChecked)
                this.Form.lbTotal.Label = "应付账款：";
            else
                this.Form.lbTotal.Label = "预付账款：";

            this.Form.lbTotal.Text = "0";
            this.Form.lbArAp.Text = "";

        }

        protected override void SetBillClass()
        {
            base.SetBillClass();
            // These payment-specific objects replace the generic ones. FormatBillXml writes
            // through FBillXml, and the checker validates against this form.
            this.FBillXml = new BillPayMentXml(this.FBills.vchtype);
            this.FBillChecker = new BillPayMentChecker(this.FBills, this.Form);
        }

        /// <summary>
        /// 设置页面控件关系
        /// </summary>
        protected override void SetControlRelation()
        {
            base.SetControlRelation();

            // Points the base class's generic control fields at this form's own controls, so the
            // shared number, date, audit image, auditor and print-count logic works on them.
            this.billNumberEdit = this.Form.edtBillNumber;
            this.billDateEdit = this.Form.edtBillDate;

            this.imageAudit = this.Form.imgAudit;
            this.imageBillMark = this.Form.imgBillMark;

            this.lbAuditor = this.Form.lbAuditor;
            this.lbPrintCount = this.Form.lbPrintCount;
            this.ckShowPopTip = this.Form.ckbShowPopTip;
        }
        /// <summary>
        /// 设置按钮可用性
        /// </summary>
        protected override void SetButtonEnable()
        {
            // Each control is computed first and then narrowed by later && assignments. Because of
            // this, the rules near the end win over earlier ones: the add power, the closed-period
            // auditing case, the last-year and rejected flags, and FCanModifyOther. Reordering the
            // steps changes the result.
            base.SetButtonEnable();

            this.Form.btnSave.MainBtnEnable = this.BillModifyState == TBillModifyState.typeEditing
                || this.BillModifyState == TBillModifyState.typeModify &&
                (this.BillState == TBillState.bsReject || this.BillState == TBillState.bsAudited
                || this.BillState == TBillState.bsAuditing);
            this.Form.meSaveBill.IsEnabled = this.Form.btnSave.MainBtnEnable;

            // Cancel is enabled only while the bill is being modified or edited. Several later
            // rules use !btnCancel.IsEnabled to mean that no edit is in progress.
            this.Form.btnCancel.IsEnabled = (this.BillModifyState == TBillModifyState.typeModify
                || this.BillModifyState == TBillModifyState.typeEditing);

            // Copy requires a saved bill in one of the listed states, show mode, and the
            // FuncDetailPowers.none detail.
            this.Form.btnCopyBill.IsEnabled = this.BillState.In(new TBillState[] {
                TBillState.bsAuditing,
                TBillState.bsAudited,
                TBillState.bsConfirm,
                TBillState.bsRevert,
                TBillState.bsComplete
            })
                && (this.BillModifyState == TBillModifyState.typeShow)
                && this.PowerDetail.Detail[FuncDetailPowers.none];

            // Two rule sets follow, chosen by BillUseAuditing. They differ mainly in which bill
            // states allow Modify and Save to Draft.
            if (BillUseAuditing)
            {
                this.Form.meSaveToDraft.IsEnabled = ((this.Form.meSaveBill.IsEnabled
                                                     || this.BillState == TBillState.bsAuditing
                                                     || this.BillState == TBillState.bsConfirm
                                                     || this.BillState == TBillState.bsReject))
                                                    || this.BillState == TBillState.bsAudited;

                // With auditing, Modify needs an audited bill with the modifyBill power or a
                // rejected bill with the modifyDraft power. It also needs no edit in progress, no
                // end state, and show mode.
                this.Form.btnModify.IsEnabled = ((this.BillState == TBillState.bsAudited
                                                  && this.PowerDetail.Detail[FuncDetailPowers.modifyBill]) ||
                                                 (this.BillState == TBillState.bsReject
                                                  && this.PowerDetail.Detail[FuncDetailPowers.modifyDraft]));
                this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !this.Form.btnCancel.IsEnabled && !this.FBills.isEndState;
                this.Form.btnModify.IsEnabled = (this.Form.btnModify.IsEnabled)
                                                && ((this.BillState == TBillState.bsAudited ||
                                                     (this.BillState == TBillState.bsReject)) &&
                                                    this.BillModifyState == TBillModifyState.typeShow);
            }
            else
            {
                // Without auditing, draft saving is allowed when saving is allowed and the bill is
                // not in bsConfirm, or for any rejected or auditing bill.
                this.Form.meSaveToDraft.IsEnabled = (this.Form.meSaveBill.IsEnabled
                                                     && this.BillState != TBillState.bsConfirm)
                                                    || this.BillState == TBillState.bsReject
                                                    || this.BillState == TBillState.bsAuditing;

                // Without auditing, an audited bill passes the first two steps but fails the last
                // one. For example, an audited bill with modifyBill in show mode gives true at
                // this step and at 268, then false at 272, because only bsAuditing or bsReject
                // survive that step.
                this.Form.btnModify.IsEnabled = (((this.BillState == TBillState.bsAudited ||
                                                  this.BillState == TBillState.bsAuditing)
                                                  && this.PowerDetail.Detail[FuncDetailPowers.modifyBill]) ||
                                                 (this.BillState == TBillState.bsReject &&
                                                  this.PowerDetail.Detail[FuncDetailPowers.modifyDraft]));
                this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !this.Form.btnCancel.IsEnabled &&
                                                (this.PowerDetail.Detail[FuncDetailPowers.modifyBill] ||
                                                 this.PowerDetail.Detail[FuncDetailPowers.modifyDraft]) &&
                                                !this.FBills.isEndState;
                this.Form.btnModify.IsEnabled = (this.Form.btnModify.IsEnabled)
                                                && ((this.BillState == TBillState.bsAuditing ||
                                                     (this.BillState == TBillState.bsReject)) &&
                                                    this.BillModifyState == TBillModifyState.typeShow);
            }
            // Saving additionally requires the add power. The menu entry mirrors the button.
            this.Form.btnSave.MainBtnEnable = this.Form.btnSave.MainBtnEnable && this.PowerDetail.Detail[FuncDetailPowers.add];
            this.Form.meSaveBill.IsEnabled = this.Form.btnSave.MainBtnEnable;

            // Delete needs no edit in progress, a saved bill in one of the five listed states, and
            // the deleteBill power.
            this.Form.btnDelete.IsEnabled = (!this.Form.btnCancel.IsEnabled && this.BillState.In(new TBillState[5] { TBillState.bsAudited, TBillState.bsReject, TBillState.bsConfirm, TBillState.bsAuditing, TBillState.bsComplete }) && this.PowerDetail.Detail[FuncDetailPowers.deleteBill]);
            // Loading from other bills is disabled only in show mode and for a new bill, that is,
            // when the state is neither typeModify, typeEditing nor typeNoModify.
            this.Form.btnLoadFromOther.IsEnabled = ((this.BillModifyState == TBillModifyState.typeModify) ||
                                                    (this.BillModifyState == TBillModifyState.typeEditing))
                                                   || (this.BillModifyState == TBillModifyState.typeNoModify);

            // Printing needs the print power and a bill that is neither new nor in typeNoModify.
            // The power appears twice, so removing one check does not change the result.
            this.Form.btnPrint.IsEnabled = ((this.PowerDetail.Detail[FuncDetailPowers.print] &&
                                             this.BillModifyState != TBillModifyState.typeNoModify
                                             && this.BillModifyState != TBillModifyState.typeNew)
                                             && this.PowerDetail.Detail[FuncDetailPowers.print]);
            // Automatic allocation is allowed while the bill itself is new or editing, or while
            // the form is modifying or editing.
            this.Form.meAuto.IsEnabled = (this.BillState == TBillState.bsEditing
                                          || this.BillState == TBillState.bsNew
                                          || this.BillModifyState == TBillModifyState.typeModify)
                                         || this.BillModifyState == TBillModifyState.typeEditing;

            // Re-settle applies to auditing or audited bills that are being edited or modified. It
            // stops after one use, through reSettled.
            this.Form.meReJie.IsEnabled = ((BillState == TBillState.bsAuditing || BillState == TBillState.bsAudited))
                                           && (BillModifyState == TBillModifyState.typeEditing ||
                                               BillModifyState == TBillModifyState.typeModify)
                                           && !reSettled;

            // The voucher can be viewed only in show mode, with the viewVoucher power, for an
            // auditing bill or any of the checkout states.
            this.Form.meViewVoucher.IsEnabled = ((this.PowerDetail.Detail[FuncDetailPowers.viewVoucher])
                                                 && (this.BillModifyState == TBillModifyState.typeShow)
                                                 && (this.BillState == TBillState.bsAuditing
                                                     || this.BillState == TBillState.bsCheckout
                                                     || this.BillState == TBillState.bsCheckoutAudit
                                                     || this.BillState == TBillState.bsCheckoutRevert
                                                     || this.BillState == TBillState.bsCheckoutComplete));


            // Audit, unaudit and re-audit all require show mode and no end state. Audit needs
            // bsAudited or bsConfirm, unaudit needs bsAuditing or bsConfirm, and re-audit accepts
            // all three. Without auditing, the audit button is simply hidden.
            if (BillUseAuditing)
            {
                //审核
                this.Form.btnAuditing.IsVisible = true;
                this.Form.btnAuditing.IsEnabled = true;
                this.Form.btnAuditing.MainBtnEnable = (this.BillModifyState == TBillModifyState.typeShow
                                                       && (this.BillState == TBillState.bsAudited || this.BillState == TBillState.bsConfirm)
                                                       && !this.FBills.isEndState);
                this.Form.meAuditBill.IsEnabled = this.Form.btnAuditing.MainBtnEnable;


                this.Form.meUnAuditBill.IsEnabled = (this.BillModifyState == TBillModifyState.typeShow
                                                     && ((this.BillState == TBillState.bsAuditing) || (this.BillState == TBillState.bsConfirm))
                                                      && !this.FBills.isEndState);


                this.Form.meReAuditBill.IsEnabled = this.BillModifyState == TBillModifyState.typeShow
                                                    && this.BillState.In(new TBillState[3] { TBillState.bsAudited, TBillState.bsAuditing, TBillState.bsConfirm })
                                                    && !this.FBills.isEndState;
            }
            else
            {
                this.Form.btnAuditing.IsVisible = false;
            }
            // The supplier editor is always read-only for an auditing bill. In any other state it
            // is read-only only in show mode.
            if (this.BillState == TBillState.bsAuditing)
            {
                this.Form.edtBType.IsReadOnly = true;
            }
            else
            {
                this.Form.edtBType.IsReadOnly = this.BillModifyState == TBillModifyState.typeShow;
            }


            // FReSettle is recomputed on every call. It is true only for an auditing bill in a
            // closed period with the payable direction checked. In that case Modify stays
            // available with the modifyBill power in show mode. With the prepaid direction, Modify
            // is disabled. In both cases every audit control is disabled.
            // DoMainGridPopopMenuLoaded reads FReSettle to block row edits and fill items.
            FReSettle = false;
            if (BillState == TBillState.bsAuditing && isEndPeriod)
            {
                if (!this.Form.chkSetDir.IsChecked)
                    this.Form.btnModify.IsEnabled = false;
                else
                {
                    FReSettle = true;
                    this.Form.btnModify.IsEnabled = (this.PowerDetail.Detail[FuncDetailPowers.modifyBill] &&
                                                     this.BillModifyState == TBillModifyState.typeShow);
                }
                this.Form.btnAuditing.IsEnabled = false;
                this.Form.meAuditBill.IsEnabled = false;
                this.Form.meUnAuditBill.IsEnabled = false;
                this.Form.meReAuditBill.IsEnabled = false;
            }

            // Bills from the previous year can never be modified or audited, and rejected bills
            // cannot be audited, unaudited or re-audited, whatever the earlier rules decided.
            this.Form.btnModify.IsEnabled = this.Form.btnModify.IsEnabled && !FIsLastYear;
            this.Form.btnAuditing.IsEnabled = this.Form.btnAuditing.IsEnabled && !FIsLastYear&& !FIsRejected;
            this.Form.meUnAuditBill.IsEnabled = this.Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            this.Form.meReAuditBill.IsEnabled = this.Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;

            // The account grid is unlocked first on every call, so a lock set by an earlier call
            // does not stay when the condition below no longer holds.
            this.billMainGrid.IsReadOnly = false;

            // When edits to another person's data are not allowed, or the bill is auditing in a
            // closed period, the account grid and the form's editors are disabled.
            if (!FCanModifyOther || (BillState == TBillState.bsAuditing && isEndPeriod))
            {
                billMainGrid.IsReadOnly = true;

                for (int i = 0; i < Form.Controls.Count; i++)
                {
                    if (Form.Controls[i] is ButtonEdit)
                        ((ButtonEdit)Form.Controls[i]).IsEnabled = false;
                    if (Form.Controls[i] is DateEdit)
                        ((DateEdit)Form.Controls[i]).IsEnabled = false;
                    if (Form.Controls[i] is TextEdit)
                        ((TextEdit)Form.Controls[i]).IsEnabled = false;
                    if (Form.Controls[i] is NumberEdit)
                        ((NumberEdit)Form.Controls[i]).IsEnabled = false;
                    if (Form.Controls[i] is CheckBox)
                    {
                        object chktag = Form.Controls[i].Tag;
                        // A check box tagged typeHasEdited stays usable. One with any other
                        // TCheckBoxReadOnly tag, or with no such tag, is disabled.
                        if (chktag is TCheckBoxReadOnly)
                        {
                            if ((TCheckBoxReadOnly)chktag != TCheckBoxReadOnly.typeHasEdited)
                                ((CheckBox)Form.Controls[i]).IsEnabled = false;
                        }
                        else
                        {
                            ((CheckBox)Form.Controls[i]).IsEnabled = false;
                        }
                    }
                }
            }

        }


        /// <summary>
        /// 控件与标题对应
        /// </summary>
        protected override void IniSetControl()
        {
            // Links each header title property to its editor, so the base class can load, save and
            // label the date, number, the three selector fields, the summary and the sixteen
            // user-defined fields through FBills.BillTitles.
            base.IniSetControl();
            this.userDefinedBlock = this.Form.blkUserDefined;

            FBills.BillTitles[TBillTitleProperty.btpcrmd_date].Controls = this.Form.edtBillDate;
            FBills.BillTitles[TBillTitleProperty.Number].Controls = this.Form.edtBillNumber;
            FBills.BillTitles[TBillTitleProperty.BTypeID].Controls = this.Form.edtBType;
            FBills.BillTitles[TBillTitleProperty.DTypeId].Controls = this.Form.edtDType;
            FBills.BillTitles[TBillTitleProperty.ETypeId].Controls = this.Form.edtEType;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_summary].Controls = this.Form.edtSummary;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined01].Controls = this.Form.edtUserDefined01;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined02].Controls = this.Form.edtUserDefined02;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined03].Controls = this.Form.edtUserDefined03;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined04].Controls = this.Form.edtUserDefined04;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined05].Controls = this.Form.edtUserDefined05;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined06].Controls = this.Form.edtUserDefined06;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined07].Controls = this.Form.edtUserDefined07;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined08].Controls = this.Form.edtUserDefined08;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined09].Controls = this.Form.edtUserDefined09;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined10].Controls = this.Form.edtUserDefined10;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined11].Controls = this.Form.edtUserDefined11;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined12].Controls = this.Form.edtUserDefined12;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined13].Controls = this.Form.edtUserDefined13;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined14].Controls = this.Form.edtUserDefined14;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined15].Controls = this.Form.edtUserDefined15;
            FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined16].Controls = this.Form.edtUserDefined16;
        }

        /// <summary>
        /// The top image button panel goes into the user-defined panel when one exists, and
        /// otherwise into hbImgBtn1.
        /// </summary>
        protected override void SetImageButton()
        {
            base.SetImageButton();
            if (this.userDefinedPanel != null)
                this.userDefinedPanel.Items.Add(topImageBtnPanel);
            else
                this.Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }



        #endregion

        #endregion

        #region Public Function

        /// <summary>
        /// 刷新当前方法所涉及的字段标题
        /// </summary>
		protected override void SetBillTitle()
		{
			// Copies the configured display names into the labels of the sixteen user-defined
			// editors. This relies on the mapping made in IniSetControl.
			base.SetBillTitle();

            this.Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined01].displayName;
            this.Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined02].displayName;
            this.Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined03].displayName;
            this.Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined04].displayName;
            this.Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined05].displayName;
            this.Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined06].displayName;
            this.Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined07].displayName;
            this.Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined08].displayName;
            this.Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined09].displayName;
            this.Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined10].displayName;
            this.Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined11].displayName;
            this.Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined12].displayName;
            this.Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined13].displayName;
            this.Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined14].displayName;
            this.Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined15].displayName;
            this.Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.btpcrmd_userdefined16].displayName;
		}


        /// <summary>
        /// Builds the account grid context menu. The tag on each item is the key that
        /// DoMainGridPopopMenuLoaded switches on to enable or hide it.
        /// </summary>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            var menu = new MenuItem();
            menu.Text = "前插一行";
            menu.Tag = TBillPopupItem.bippmiAddOneRowUp;
            menu.BeginGroup = true;
            menu.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(menu);

            menu = new MenuItem();
            menu.Text = "后插一行";
            menu.Tag = TBillPopupItem.bippmiAddOneRowDown;
            menu.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(menu);

            menu = new MenuItem();
            menu.Text = "删除一行";
            menu.Tag = TBillPopupItem.bippmiDeleteOneRow;
            menu.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(menu);

            menu = new MenuItem();
            menu.Text = "整列填充";
            menu.BeginGroup = true;
            menu.Tag = TBillPopupItem.bippmiFillAllRow;
            menu.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(menu);

            menu = new MenuItem();
            menu.Text = "空白填充";
            menu.Tag = TBillPopupItem.bippmiFillEmptyRow;
            menu.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(menu);

            menu = new MenuItem();
            menu.Text = "整列清空";
            menu.Tag = TBillPopupItem.bippmiClearAllRow;
            menu.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(menu);
        }

        /// <summary>
        /// Row insert and delete are allowed only outside show mode, outside re-settlement, and
        /// when editing another person's data is allowed. The fill and clear items also need a
        /// focused column that is editable, not a basic column, and not excluded from filling. The
        /// cut, copy, paste and clear-rows items keep whatever the base handler set.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);

            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (item.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)item.Tag)
                    {
                        case TBillPopupItem.bippmiCutRows:
                            break;
                        case TBillPopupItem.bippmiCopyRows:
                            break;
                        case TBillPopupItem.bippmiPastRows:
                            break;
                        case TBillPopupItem.bippmiClearRows:
                            break;
                        case TBillPopupItem.bippmiAddOneRowUp: //上增加一行
                        case TBillPopupItem.bippmiAddOneRowDown: //下增加一行
                        case TBillPopupItem.bippmiDeleteOneRow: //删除一行
                            item.IsEnabled = (BillModifyState != TBillModifyState.typeShow && !FReSettle && FCanModifyOther);
                            break;
                        case TBillPopupItem.bippmiFillAllRow: //整列填充
                        case TBillPopupItem.bippmiFillEmptyRow: //空白填充
                        case TBillPopupItem.bippmiClearAllRow: //整列清空
                            item.IsVisible = !FReSettle && FCanModifyOther;
                            item.IsEnabled = !FReSettle && FCanModifyOther;

                            if (MainGrid.FocusedColumn == null
                                || MainGrid.FocusedColumn.IsReadOnly
                                || this.BillModifyState == TBillModifyState.typeShow
                                || BillFunction.IsBasicColumn(this.MainGrid.FocusedColumn)
                                || BillFunction.AllHideFillColumn(this.MainGrid.FocusedColumn))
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
        /// The settlement grid menu has no row insertion. It offers deleting one row, deleting all
        /// rows, and the three column fill actions.
        /// </summary>
        protected override void DoOtherGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            var menu = new MenuItem();
            menu.Text = "删除一行";
            menu.Tag = TBillPopupItem.bippmiDeleteOneRow;
            menu.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(menu);

            menu = new MenuItem();
            menu.Text = "全部删除";
            menu.Tag = TBillPopupItem.bippmiDeleteAll;
            menu.Click += DoDeleteAll;
            e.PopupMenu.Items.Add(menu);

            menu = new MenuItem();
            menu.Text = "整列填充";
            menu.BeginGroup = true;
            menu.Tag = TBillPopupItem.bippmiFillAllRow;
            menu.Click += DoFillAllRow;
            e.PopupMenu.Items.Add(menu);

            menu = new MenuItem();
            menu.Text = "空白填充";
            menu.Tag = TBillPopupItem.bippmiFillEmptyRow;
            menu.Click += DoFillEmptyRow;
            e.PopupMenu.Items.Add(menu);

            menu = new MenuItem();
            menu.Text = "整列清空";
            menu.Tag = TBillPopupItem.bippmiClearAllRow;
            menu.Click += DoClearAllRow;
            e.PopupMenu.Items.Add(menu);
        }       

        /// <summary>
        /// Unlike the account grid, the settlement grid's rules here do not consider FReSettle or
        /// FCanModifyOther. Row deletion depends only on not being in show mode, and the fill items
        /// depend only on the focused column and the mode.
        /// </summary>
        protected override void DoOtherGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            base.DoMainGridPopopMenuLoaded(sender, e);

            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (item.Tag is TBillPopupItem)
                {
                    switch ((TBillPopupItem)item.Tag)
                    {
                        case TBillPopupItem.bippmiCutRows:
                            break;
                        case TBillPopupItem.bippmiCopyRows:
                            break;
                        case TBillPopupItem.bippmiPastRows:
                            break;
                        case TBillPopupItem.bippmiClearRows:
                            break;
                        case TBillPopupItem.bippmiAddOneRowUp: //上增加一行
                        case TBillPopupItem.bippmiAddOneRowDown: //下增加一行
                        case TBillPopupItem.bippmiDeleteOneRow: //删除一行
                        case TBillPopupItem.bippmiDeleteAll: //删除全部
                            item.IsEnabled = (BillModifyState != TBillModifyState.typeShow);
                            break;
                        case TBillPopupItem.bippmiFillAllRow: //整列填充
                        case TBillPopupItem.bippmiFillEmptyRow: //空白填充
                        case TBillPopupItem.bippmiClearAllRow: //整列清空
                            item.IsVisible = true;
                            item.IsEnabled = true;

                            if (this.OtherGrid.FocusedColumn == null
                                || this.OtherGrid.FocusedColumn.IsReadOnly
                                || this.BillModifyState == TBillModifyState.typeShow
                                || BillFunction.IsBasicColumn(this.OtherGrid.FocusedColumn)
                                || BillFunction.AllHideFillColumn(this.OtherGrid.FocusedColumn))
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
        /// 载入单据数据
        /// </summary>
        protected override void LoadBillData(Carpa.Collections.IHashObject billData)
        {
            // The base loads the common parts first. The first ndxData entry is the header,
            // details fill the account grid and details2 the settlement grid. The state is reset
            // from the draft flag before the grids are refreshed, and AfterLoadBill runs last.
            base.LoadBillData(billData);

            var ndx = (HashObject)billData.GetValue<IList>("ndxData")[0];
            this.Form.edtBillDate.Text = ndx.GetValue<string>("date");
            this.Form.edtBillNumber.Text = ndx.GetValue<string>("number");
            // An id is kept only when its full name is present. For example, an empty bfullname
            // leaves the supplier value as "", even when btypeid holds a value.
            this.Form.edtBType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("bfullname")) ? "" : ndx.GetValue<string>("btypeid");
            this.Form.edtBType.Text = ndx.GetValue<string>("bfullname");
            this.Form.edtEType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("efullname")) ? "" : ndx.GetValue<string>("etypeid");
            this.Form.edtEType.Text = ndx.GetValue<string>("efullname");
            this.Form.edtDType.Value = string.IsNullOrEmpty(ndx.GetValue<string>("dfullname")) ? "" : ndx.GetValue<string>("projectid");
            this.Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            this.Form.edtSummary.Text = ndx.GetValue<string>("summary");
            LoadUserDefineData(ndx);
            // The stored flag is an integer here, and 1 means the payable direction. LoadCopyData
            // reads the same key as a bool.
            this.Form.chkSetDir.IsChecked = ndx.GetValue<int>("isprearap") == 1;

            FBills.inputno = ndx.GetValue<string>("inputno");
            this.BillOldBillInfo.obDate = ndx.GetValue<string>("date");
            this.BillOldBillInfo.obNumber = ndx.GetValue<string>("number");
            this.BillOldBillInfo.obInputName = ndx.GetValue<string>("inputname");
            // The old date, number, input name and timestamp are kept. FormatBillXml sends this
            // timestamp when the bill is saved, except for rejected bills.
            this.BillOldBillInfo.obTimeStamp = ndx.GetValue<int>("timestamp");

            //客户往来余额
            this.Form.lbArAp.Text = Convert.ToString(GetBtypeCurrentARAP(ndx.GetValue<string>("btypeid")));

            // The source document link is kept so that DisposeBillData can write it back on save.
            this.BillSourceInfo.bsiVchtype = ndx.GetValue<int>("sourcevchtype");
            this.BillSourceInfo.bsiVchCode = ndx.GetValue<int>("sourcevchcode");
            this.AuditLeveal = ndx.GetValue<int>("auditleveal");
            ReSetBillState(ndx.GetValue<int>("draft"));

            this.Form.MainGrid.Refresh(billData.GetValue<IList>("details"));
            this.Form.OtherGrid.Refresh(billData.GetValue<IList>("details2"));

            if (this.Form.chkSetDir.IsChecked)
                this.Form.lbTotal.Label = "应付账款：";
            else
                this.Form.lbTotal.Label = "预付账款：";

            AfterLoadBill(ndx.GetValue<int>("draft"));
        }

        /// <summary>
        /// A rejected bill is saved with timestamp 0. Every other state sends the timestamp read
        /// when the bill was loaded.
        /// </summary>
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            FBillXml.BillState = this.BillState;
            if (this.BillState == TBillState.bsReject)
                FBillXml.TimeStamp = 0;
            else
                FBillXml.TimeStamp = this.BillOldBillInfo.obTimeStamp;
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// 整理保存数据，未分配金额作为单独一行
        /// </summary>
        protected override BillData DisposeBillData(BillData billData)
        {
            // The period is the month of the bill date, from 1 to 12. The input operator is kept
            // only for bills that are neither editing, new nor rejected. The saved total is the
            // account grid total.
            var result = base.DisposeBillData(billData);
            result.period = result.billdate.Month;
            if (this.BillState != TBillState.bsEditing && this.BillState != TBillState.bsNew && this.BillState != TBillState.bsReject)
                result.inputno = FBills.inputno;
            result.total = this.SumTotal;
            result.attach = 1;
            result.prearap = this.Form.chkSetDir.IsChecked ? 1 : 0;
            result.sourcevchtype = this.BillSourceInfo.bsiVchtype;
            result.sourcevchcode = this.BillSourceInfo.bsiVchCode;

            // Settlement rows arrive with usedtype 2 and are saved as usedtype 3 with jsdetail 1.
            // A settlement row with no source bill (sourcevchcode 0 or less) or a total within
            // 1e-7 of zero is removed from billData.Details and skipped. A kept row takes its
            // gathering total and source code from its own values and the supplier from the
            // editor, and it is marked as draft only when the bill is auditing.
            for (int i = result.Details.Count - 1; i >= 0; i--)
            {
                var detail = result.Details[i];
                detail.btypeid = result.btypeid;
                detail.groupId = 0;
                if (this.BillState == TBillState.bsReject)
                    detail.dlyorder = 0;

                if (detail.usedtype == 2)
                {
                    detail.usedtype = 3;
                    detail.jsdetail = 1;
                    if (detail.sourcevchcode <= 0 || Math.Abs(detail.total) < 0.0000001)
                    {
                        billData.Details.Remove(detail);
                        continue;
                    }
                    detail.gatheringtotal = detail.total;
                    detail.svchcode = detail.sourcevchcode;
                    detail.btypeid = this.Form.edtBType.Value.ToString();
                    detail.gatheringtype = 2;
                    detail.draft = this.BillState == TBillState.bsAuditing ? 1 : 0;
                }

                // Every amount is rounded by Func.ToTotal before saving.
                detail.total = Func.ToTotal(detail.total);
                detail.gatheringtotal = Func.ToTotal(detail.gatheringtotal);
                detail.billbalancetotal = Func.ToTotal(detail.billbalancetotal);
                detail.billbalanceedtotal = Func.ToTotal(detail.billbalanceedtotal);
            }

            // The unallocated amount becomes its own detail row, with an empty account and
            // usedtype 2. It is added after the loop, so it is not converted to usedtype 3.
            // CalcTotal negates the shown value when the payable direction is checked, and this
            // code negates it back. For example, account total 500 and settled 350 show -150 when
            // checked; the saved row then holds 150. Unchecked shows 150 and saves 150.
            if (Math.Abs(Func.ToTotal(this.Form.lbTotal.Text)) > 0.0000001)
            {
                var unsettled = new BillDetail();
                unsettled.atypeid = "";
                unsettled.projectid = this.Form.edtDType.Value.ToString();
                unsettled.btypeid = this.Form.edtBType.Value.ToString();
                unsettled.total = Func.ToTotal(this.Form.lbTotal.Text);
                if (result.prearap == 1)
                    unsettled.total = -1 * unsettled.total;
                unsettled.usedtype = 2;
                result.Details.Add(unsettled);
            }

            return result;
        }
        #endregion

        #region Function

        /// <summary>
        /// On the account grid, only the account code and name columns can be edited until the row
        /// has an atypeid. For example, typing an amount on an empty row is cancelled.
        /// </summary>
        internal void DoMainGridCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            DoCellBeginEdit(sender, e);
            var dg = (sender as XWGrid);
            string datafield = e.Column.DataField;
            var data = (IHashObject)e.RowData;

            //不是科目的话，给取消
            if ((datafield != "ausercode") && (datafield != "afullname"))
                if ((data == null) || string.IsNullOrEmpty(data.GetValue<string>("atypeid")))
                    e.Cancel = true;

        }

        /// <summary>
        /// A settlement row can be edited only when it has a positive balance type or a non-empty
        /// input name.
        /// </summary>
        internal void DoOtherGridCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            DoCellBeginEdit(sender, e);
            var data = (IHashObject)e.RowData;

            //没有结算类型且没有单据的行不能编辑
            if ((data == null)
                || (data.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.balance_type].szDataBaseName, 0) <= 0
                    && string.IsNullOrEmpty(data.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.inputname].szDataBaseName))))
                e.Cancel = true;
        }
        #endregion

        #region Selector Init

        /// <summary>
        /// Column selection on the account grid is handled by BillPayMentGridSelector, which is
        /// built for the owning grid and FBills.
        /// </summary>
        public override void DoMainGridSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            var t = new BillPayMentGridSelector((sender as SelectorColumn).OwningGrid as CMXWGrid, FBills);

            t.DoPtypColumnSelected(sender);
        }

        /// <summary>
        /// For the p columns, an empty row gets the All, None and DiscountType options, and a row
        /// that already has a ptypeid gets only None; both then gain Employeen and ProHandled. The
        /// filter string is the typed text only when the text has changed. SelectorPageParams
        /// repeats this logic, so change the two together.
        /// </summary>
        public override void DoMainGridColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            var curdata = this.MainGrid.SelectedRowData;
            //科目类型
            if ((sender as SelectorColumn).DataField == "pusercode"
                || (sender as SelectorColumn).DataField == "pfullname")
            {
                if ((curdata == null) || string.IsNullOrEmpty(curdata.GetValue<string>("ptypeid")))
                    (sender as SelectorColumn).SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.All, BaseSelectOption.None, BaseSelectOption.DiscountType };
                else
                    (sender as SelectorColumn).SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.None };
                (((sender as SelectorColumn).SelectorPageParams["SelectOption"] as List<BaseSelectOption>)).Add(BaseSelectOption.Employeen);
                (((sender as SelectorColumn).SelectorPageParams["SelectOption"] as List<BaseSelectOption>)).Add(BaseSelectOption.ProHandled);
            }
            else
            {
                (sender as SelectorColumn).SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.None };
            }

            (sender as SelectorColumn).SelectorPageParams["vchtype"] = FBills.vchtype;
            (sender as SelectorColumn).SelectorPageParams["billDate"] = this.billDateEdit.Text;
            (sender as SelectorColumn).SelectorPageParams["btypeid"] = Form.edtBType.Value;
            (sender as SelectorColumn).SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
        }

        /// <summary>
        /// When the base has just handled a selector pick, isSelector is set; it is cleared here
        /// and the change is ignored once. Otherwise, clearing the text of a column whose id is
        /// filled resets data. Account or p columns clear the whole row. The k, ct1 and ct2 columns
        /// clear only their own id and text fields.
        /// </summary>
        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            var column = sender as SelectorColumn;
            var dg = column.OwningGrid as XWGrid;

            switch (column.DataField)
            {
                case "ausercode":
                case "afullname":
                    if (!string.IsNullOrEmpty(dg.SelectedRowData.GetValue<string>("atypeid")))
                    {
                        if (string.IsNullOrEmpty(dg.SelectedRowData.GetValue<string>(column.DataField)))
                            dg.ModifySelectedRowData(null);
                    }
                    break;

                case "pusercode":
                case "pfullname":
                    if (!string.IsNullOrEmpty(dg.SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        if (string.IsNullOrEmpty(dg.SelectedRowData.GetValue<string>(column.DataField)))
                            dg.ModifySelectedRowData(null);
                    }
                    break;

                case "kusercode":
                case "kfullname":
                    if (!string.IsNullOrEmpty(dg.SelectedRowData.GetValue<string>("ktypeid")))
                    {
                        if (string.IsNullOrEmpty(dg.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            // For example, a row with ktypeid set whose kfullname has just been
                            // emptied ends up with ktypeid, kusercode and kfullname all set to "",
                            // while its other fields stay unchanged.
                            var cur = dg.SelectedRowData;
                            cur["ktypeid"] = "";
                            cur["kusercode"] = "";
                            cur["kfullname"] = "";
                            dg.ModifySelectedRowData(cur);
                        }
                    }

                    break;

                case "ct1fullname":
                    if (!string.IsNullOrEmpty(dg.SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(dg.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            var cur = dg.SelectedRowData;
                            cur["ftypeid"] = "";
                            cur["ct1fullname"] = "";
                            dg.ModifySelectedRowData(cur);
                        }
                    }

                    break;

                case "ct2fullname":
                    if (!string.IsNullOrEmpty(dg.SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(dg.SelectedRowData.GetValue<string>(column.DataField)))
                        {
                            var cur = dg.SelectedRowData;
                            cur["stypeid"] = "";
                            cur["ct2fullname"] = "";
                            dg.ModifySelectedRowData(cur);
                        }
                    }
                    break;
            }
        }

        #endregion

        #region Function

        /// <summary>
        /// 智能整理
        /// </summary>
        internal void DobtnAutoClick(object sender, EventArgs e)
        {
            // When the hook does not take over, the account total is spread over the settlement
            // rows that have a positive balance type, in two passes. The first pass handles
            // negative balances, which usually increase the amount left to share. The second pass
            // fills non-negative balances in row order until nothing is left. Each row's remaining
            // balance is its balance minus its allocated amount.
            if (ClientCommonLibrary.Common.HookObject.HookBillAutoButtonClick(FBills) == false)
            {
                double total = this.SumTotal;
                for (int i = 0; i < this.OtherGrid.RecordCount; i += 1)
                {
                    var data = this.OtherGrid.GetRowData(i);
                    if (data == null)
                    {
                        continue;
                    }
                    int f_balancetype = data.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.balance_type].szDataBaseName);
                    if (f_balancetype <= 0)
                    {
                        continue;
                    }

                    double f_total = data.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.billbalancetotal].szDataBaseName);

                    if (f_total < 0)
                    {
                        // With a positive remainder, a negative balance is taken in full and
                        // increases the remainder. For example, a remainder of 100 and a balance
                        // of -20 give an allocation of -20 and a remainder of 120. A negative
                        // remainder that is closer to zero than the balance is used up: a
                        // remainder of -30 and a balance of -50 give an allocation of -30 and a
                        // remainder of 0.
                        if (Math.Abs(total) > 0.0000001)
                        {
                            if (total < 0)
                            {
                                if (total > f_total)
                                {
                                    data[FBills.BillOtherFields[TBillColumnNumField.ucrmd_gathering].szDataBaseName] = total;
                                    total = 0;
                                }
                                else
                                {
                                    data[FBills.BillOtherFields[TBillColumnNumField.ucrmd_gathering].szDataBaseName] = f_total;
                                    total -= f_total;
                                }
                            }
                            else
                            {
                                data[FBills.BillOtherFields[TBillColumnNumField.ucrmd_gathering].szDataBaseName] = f_total;
                                total -= f_total;
                            }
                        }
                        else
                        {
                            data[FBills.BillOtherFields[TBillColumnNumField.ucrmd_gathering].szDataBaseName] = 0;
                        }
                    }
                    else
                    {
                        // Non-negative rows are reset to 0 in the first pass so that the second
                        // pass starts from a clean allocation.
                        data[FBills.BillOtherFields[TBillColumnNumField.ucrmd_gathering].szDataBaseName] = 0;
                    }

                    data[FBills.BillOtherFields[TBillColumnNumField.billbalanceedtotal].szDataBaseName] = f_total - data.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.ucrmd_gathering].szDataBaseName);
                    this.OtherGrid.ModifyRowData(i, data, true);
                    this.CalcGridFormula(this.Form.OtherGrid, this.Form.OtherGrid.CMVchNumbers[TBillColumnNumField.ucrmd_gathering].szDataBaseName, i, false);
                }

                for (int i = 0; i < this.OtherGrid.RecordCount; i += 1)
                {
                    var data = this.OtherGrid.GetRowData(i);
                    if (data == null)
                    {
                        continue;
                    }
                    var f_balancetype = data.GetValue<int>(FBills.BillOtherFields[TBillColumnNumField.balance_type].szDataBaseName);
                    if (f_balancetype <= 0)
                    {
                        continue;
                    }
                    var f_total = data.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.billbalancetotal].szDataBaseName);
                    if (f_total < 0)
                    {
                        continue;
                    }
                    // Continuing the example with a remainder of 120, a row with balance 70 takes
                    // 70 and leaves 50. The next row, with balance 50, takes 50, because the
                    // remainder is not greater than the balance, and the remainder becomes 0.
                    // Every later row then gets 0.
                    if (total > f_total)
                    {
                        data[FBills.BillOtherFields[TBillColumnNumField.ucrmd_gathering].szDataBaseName] = f_total;
                        total -= f_total;
                    }
                    else
                    {
                        data[FBills.BillOtherFields[TBillColumnNumField.ucrmd_gathering].szDataBaseName] = total;
                        total = 0;
                    }
                    data[FBills.BillOtherFields[TBillColumnNumField.billbalanceedtotal].szDataBaseName] = f_total - data.GetValue<double>(FBills.BillOtherFields[TBillColumnNumField.ucrmd_gathering].szDataBaseName);
                    this.OtherGrid.ModifyRowData(i, data, true);
                    this.CalcGridFormula(this.Form.OtherGrid, this.Form.OtherGrid.CMVchNumbers[TBillColumnNumField.ucrmd_gathering].szDataBaseName, i, false);
                }
            }
            // The form is marked as editing even when the hook handled the click.
            this.BillModifyState = TBillModifyState.typeEditing;
        }
        /// <summary>
        /// 重新结算
        /// </summary>
        internal void DobtnReJieClick(object sender, EventArgs e)
        {
            // Bills in bsCheckout are refused with a message. Otherwise the settlement grid is
            // cleared and rebuilt from the query, passing this bill's own vchcode (reLoad true).
            // After that the menu item is disabled and reSettled stays true.
            UIUtils.CheckError(BillState == TBillState.bsCheckout, "红冲单据不能重新结算。");
            LoadBtypeData(true);
            this.reSettled = true;
            this.Form.meReJie.IsEnabled = false;
        }

        /// <summary>
        /// The column's own parameter object is reused and changed in place when it exists;
        /// otherwise a new one is created. It also sets Mode but not billDate, unlike
        /// DoMainGridColumnButtonClick.
        /// </summary>
        public Carpa.Collections.IHashObject SelectorPageParams(XWSelectorColumn column, XWSelectorEdit edit)
        {
            //选项卡
            IHashObject pageParams;
            var curdata = MainGrid.SelectedRowData;
            if (column.SelectorPageParams == null)
                pageParams = new HashObject();
            else
                pageParams = column.SelectorPageParams;

            if (column.DataField == "pusercode"
                || column.DataField == "pfullname")
            {
                if ((curdata == null) || string.IsNullOrEmpty(curdata.GetValue<string>("ptypeid")))
                    pageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.All, BaseSelectOption.None, BaseSelectOption.DiscountType };
                else
                    pageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.None };
                (((pageParams)["SelectOption"] as List<BaseSelectOption>)).Add(BaseSelectOption.Employeen);
                (((pageParams)["SelectOption"] as List<BaseSelectOption>)).Add(BaseSelectOption.ProHandled);
            }
            else
            {
                (pageParams)["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.None };
            }
            pageParams["vchtype"] = FBills.vchtype;
            pageParams["btypeid"] = Form.edtBType.Value;
            pageParams["filterStr"] = edit.IsTextChanged ? edit.Text : "";
            pageParams["Mode"] = TCMSubjectType.typeNotGroupType;

            return pageParams;
        }


        /// <summary>
        /// The sum of the settled-amount column, rounded; 0 when the column is not found.
        /// </summary>
        protected double SumOtherTotal
        {
            get
            {
                var Acol = OtherGrid.FindColumn(FBills.BillOtherFields[TBillColumnNumField.ucrmd_gathering].szDataBaseName) ;
                return Acol == null ? 0 : Func.ToTotal(Acol.SummaryValue);
            }
        }

        /// <summary>
        /// The sign is -1 when the payable direction is checked. A hook may supply the difference
        /// between the grids. Otherwise the difference is the account total minus the settled
        /// total: for example, 500 and 350 give 150 unchecked and -150 checked.
        /// </summary>
        private void CalcTotal()
        {
			int retFlag = this.Form.chkSetDir.IsChecked ? -1 : 1;
			double retTotal = 0.0;
			if (ClientCommonLibrary.Common.HookObject.HookBillGetDiffTotalBetweenGrids(FBills, ref retTotal))
				this.Form.lbTotal.Text = Func.ToTotal(retFlag * retTotal).ToString();
			else
				this.Form.lbTotal.Text = Func.ToTotal(retFlag * (this.SumTotal - this.SumOtherTotal)).ToString();
		}

        //更改应收应付标记
        internal void DoSetDir(object sender, EventArgs e)
        {
            // Toggling the direction marks the bill as edited, updates the label, stores the
            // choice as the default for later bills, and recomputes the unallocated amount with
            // the new sign.
            this.BillModifyState = TBillModifyState.typeEditing;

            if (this.Form.chkSetDir.IsChecked)
                this.Form.lbTotal.Label = "应付账款：";
            else
                this.Form.lbTotal.Label = "预付账款：";

            this.Service.SetUnSettledTotalIntoAP(this.Form.chkSetDir.IsChecked);

            //重算总金额
            this.CalcTotal();
        }

        //更改供应商
        public override void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // A new supplier first clears the settlement grid and opens the query, and then the
            // base selection handling runs.
            LoadBtypeData(false);
            base.DoBTypeSelected(sender, e);
        }

        private void LoadBtypeData(bool reLoad)
        {
            // isLoad is false, so the picked bills replace the settlement grid's rows instead of
            // being added. The edit state changes before the user finishes the query.
            this.OtherGrid.Clear();
            LoadFormOther(reLoad, false);
            this.BillModifyState = TBillModifyState.typeEditing;
        }

        /// <summary>
        /// Recomputes the unallocated amount in lbTotal from the current grid totals.
        /// </summary>
        internal void DoSummaryChanged(object sender, EventArgs e)
        {
            CalcTotal();
        }

        /// <summary>
        /// The grid and menu fields are assigned before base.DoFormLoading, so the base code and
        /// the MainGrid and OtherGrid properties can use them.
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            FBills.vchtype = 66;
            billMainGrid = this.Form.MainGrid;
            billOtherGrid = this.Form.OtherGrid;
            menuViewPrevBill = this.Form.meViewPrevBill;
            base.DoFormLoading(sender, e);
        }

        /// <summary>
        /// 初始化打印数据
        /// </summary>
		protected override void InitPrintMasterData(MasterFieldDataCollection masterFields,
			Carpa.Collections.IHashObject masterData,
			Galbenia.Windows.Controls.Form form,
			bool isUsingCarpaReport)
		{
				//客户往来余额
            if (this.Service.GetLimit(1949))
                this.Form.lbArAp.Text = GetBtypeCurrentARAP(Form.edtBType.Value.ToString()).ToString();
			// The supplier balance is refreshed first so the printed value is current. Without the
			// Carpa report, each account row that has an account becomes flat fields named by
			// column caption plus its 1-based grid row: caption X on row 0 gives X1, and if row 0
			// is skipped the next row still gives X2. Then the account total, the direction label
			// and the unallocated amount are added.
			base.InitPrintMasterData(masterFields, masterData, form, isUsingCarpaReport);
			if (!isUsingCarpaReport)
			{
				//明细账户信息
				this.PrintGridMode = 2;
				MasterFieldData tempField = new MasterFieldData();
				for (int rec = 0; rec < this.Form.MainGrid.RecordCount; rec++)
				{
					var data = this.Form.MainGrid.GetRowData(rec);
					if (data == null || string.IsNullOrEmpty(data.GetValue<string>("atypeid")))
						continue;
					for (int col = 0; col < this.Form.MainGrid.Columns.Count; col++)
					{
						var colu = this.Form.MainGrid.Columns[col];
						if (!colu.ReportVisible)
							continue;
						tempField = new MasterFieldData();
						tempField.name = colu.ReportCaption + (rec + 1).ToString();
						tempField.value = data.GetValue<string>(colu.DataField);
						tempField.dataField = tempField.name;
						masterFields.Add(tempField);
						masterData.Add(tempField.name, tempField.value);
					}
				}
				//账户金额合计
				tempField = new MasterFieldData();
				tempField.name = "账户金额合计";
				tempField.value = this.SumTotal.ToString();
				tempField.dataField = tempField.name;
				masterFields.Add(tempField);
				masterData.Add(tempField.name, tempField.value);
				//账户名称
				tempField = new MasterFieldData();
				tempField.name = "账户名称";
				tempField.value = this.Form.lbTotal.Label;
				tempField.dataField = tempField.name;
				masterFields.Add(tempField);
				masterData.Add(tempField.name, tempField.value);
				//未分配金额
				tempField = new MasterFieldData();
				tempField.name = "未分配金额";
				tempField.value = this.Form.lbTotal.Text;
				tempField.dataField = tempField.name;
				masterFields.Add(tempField);
				masterData.Add(tempField.name, tempField.value);
            }

            
            //客户往来余额
            if (this.Service.GetLimit(1949))
            { 
                //此前应付款
                MasterFieldData APField = new MasterFieldData();
                // For an auditing bill, the account amounts of this bill, as summed by GetTotal,
                // are added back onto the shown balance. For example, a balance of 800 with 200 in
                // accounts prints 1000. Other states print the balance label unchanged.
                APField.name = "此前应付款";
                APField.dataField = APField.name;
                //计算此时余额
                if (this.BillState != TBillState.bsAuditing)
                    APField.value = Form.lbArAp.Text;
                else
                    APField.value = Func.ToTotal(Func.ToTotal(Form.lbArAp.Text) +  GetTotal()).ToString();

                masterFields.Add(APField);
                masterData.Add(APField.name, APField.value);
            }
		}

        /// <summary>
        /// 获取页面上面的总额，需要和后台程序一起调整
        /// </summary>
        /// <returns></returns>
        private double GetTotal()
        {
            // Sums the account grid totals. Rows without an account are skipped, and so are rows
            // whose account is the payable or prepaid account that the service reports. A hook may
            // supply a row's amount instead of its total column.
            double f_total = 0;
            var APInfo = Service.GetAPAtypeid();
            string f_preapatypeid = APInfo["preAP"].ToString();
            string f_apatypeid = APInfo["AP"].ToString();
            double tempMoney = 0.0;
            for (int i = 0; i <= billMainGrid.RecordCount - 1; i += 1)
            {
                var data = this.billMainGrid.GetRowData(i);
                if (data == null)
                    continue;
                string atypeid = data["atypeid"].ToString();
                if (string.IsNullOrEmpty(atypeid)) continue;
                if (atypeid == f_preapatypeid || atypeid == f_apatypeid)
                    continue;
                if (ClientCommonLibrary.Common.HookObject.HookBillGetOneRowTotal(FBills.vchtype, billMainGrid, data, ref f_total))
                    tempMoney += f_total;
                else
                    tempMoney += data.GetValue<double>("total");
            }

            return tempMoney;
        }

        /// <summary>
        /// On the account grid, a row is empty when it has no account id. On the settlement grid, a
        /// row is empty when it has no input name and no positive balance type. &amp;&amp; binds
        /// before ||, so a null row is always empty.
        /// </summary>
        public bool IsRowEmpty(int nRow, CMXWGrid grid, bool checkFocusColumn = true)
        {
            IHashObject rowData = grid.GetRowData(nRow);

            if (grid.Name == this.Form.MainGrid.Name)
                return ((rowData == null) || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.atypeid].szDataBaseName)));

            return ((rowData == null) || string.IsNullOrEmpty(rowData.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.inputname].szDataBaseName))
                    && !(AppUtils.ToInt32(rowData.GetValue<string>(FBills.BillOtherFields[TBillColumnNumField.balance_type].szDataBaseName)) > 0));
        }

        /// <summary>
        /// A change to the settled amount on the settlement grid uses the gathering/payment
        /// calculation. Every other change uses the no-calculation rules for voucher types in
        /// AllNoCalcVchTypes, and the standard bill calculation otherwise.
        /// </summary>
        public void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            if (column.OwningGrid.Name == this.Form.OtherGrid.Name 
                && column.DataField == FBills.BillOtherFields[TBillColumnNumField.ucrmd_gathering].szDataBaseName)
                BillGatherPayCalc.CalcBillRow(nRow, column, e, oldData);
            else
            {
                if (BillBasicConfig.AllNoCalcVchTypes.Contains(FBills.vchtype))
                    BillNotCalcGridCalc.CalcBillRow(nRow, column, e, oldData);
                else
                    BillCalc.CalcBillRow(nRow, column, e, oldData);

            }
        }

        /// <summary>
        /// 载入其他数据
        /// </summary>
        /// <param name="reLoad"></param>
        private void LoadFormOther(bool reLoad, bool isLoad)
        {
            // The query starts from the page parameters, with the current supplier and the MType
            // editor value. It also refreshes the supplier balance before the query opens.
            var param = new TBasicParams();
            param.FromHash(this.Form.PageParams);
            param.STypeId = Form.edtBType.Value.ToString();
            param.MTypeId = string.IsNullOrEmpty(Form.edtMType.Value.ToString()) ? "" : Form.edtMType.Value.ToString();
            //客户往来余额
            this.Form.lbArAp.Text = GetBtypeCurrentARAP(Form.edtBType.Value.ToString()).ToString();
            var queryCond = new ReportQueryCondition(param);
            var tempBillState = this.BillState;
            ClientCommonLibrary.Common.Condition condCond;
            // An apSettleType of 0 lets the user choose bills by date range. Any other value lets
            // them choose by ptype range.
            if (FBills.apSettleType == 0)
                condCond = queryCond.CondSelectBillDateRanges(false, tempBillState, false);
            else
                condCond = queryCond.CondSelectBillPtypeRanges(false, tempBillState, false);

            var queryForm = new BaseQueryFormAction(condCond);
            queryForm.Form.ShowModal();
            // The Ok handler is attached right after ShowModal. It runs when the query form
            // confirms, and then opens the bill picker with the chosen criteria.
            queryForm.Form.Ok += (senderq, ee) =>
            {
                var param2 = new TBillBalanceParams();

                // When re-settling, the current bill's vchcode is passed. For a fresh load it is
                // 0.
                if (reLoad)
                    param2.VchCode= FBills.vchcode;
                else
                    param2.VchCode = 0;

                param2.VchType = FBills.vchtype;

                param2.ArSettleType = FBills.arSettleType;
                param2.ApSettleType = FBills.apSettleType;
                param2.BtypeId = queryForm.Form.PageParams.GetValue<string>("STypeId");
                param2.BeginDate = queryForm.Form.PageParams.GetValue<string>("BeginDate");
                param2.EndDate = queryForm.Form.PageParams.GetValue<string>("EndDate");
                param2.PtypeId = queryForm.Form.PageParams.GetValue<string>("PTypeId");
                param2.MtypeId = queryForm.Form.PageParams.GetValue<string>("MTypeId");

                var loadFormAction = new PayMentGetBillByVchTypeAction();

                loadFormAction.FBills = FBills ;
                loadFormAction.PageParams = param2.ToHash();
                loadFormAction.PageParams["sourcevchtype"] = FBills.vchtype;
                loadFormAction.PageParams["STypeId"] = param2.BtypeId;
                loadFormAction.PageParams["STypeId2"] = queryForm.Form.PageParams.GetValue<string>("STypeId2");
                loadFormAction.PageParams["PTypeId"] = param2.PtypeId;
                loadFormAction.PageParams["MTypeId"] = param2.MtypeId;
                loadFormAction.PageParams["QueryParamStr"] = queryForm.Form.PageParams.GetValue<string>("QueryParamStr");
                loadFormAction.PageParams["BillModifyState"] = tempBillState;
                loadFormAction.PageParams["BillNumber1"] = queryForm.Form.PageParams.GetValue<string>("BillNumber1");

                loadFormAction.ExecuteModal();
                // The OnSelected handler is attached after ExecuteModal. It receives the picked
                // supplier and the selected rows.
                loadFormAction.OnSelected += delegate(HashObject result)
                {
                    var oldBType = Form.edtBType.Value.ToString();
                    Form.edtBType.Value = result.GetValue<string>("BTypeId");
                    Form.edtBType.Text = result.GetValue<string>("BFullName");
                    //设置用户自定义信息
                    if (!isEndPeriod)
                    {
                        LoadUserDefineData(result.GetValue<IList>("SelectList")[0] as IHashObject);
                    }
                    var adding = result.GetValue<IList>("SelectList");
                    // The picked rows replace the grid in three cases: the form is not loading by
                    // button, the service reports that additional selection is off for this real
                    // voucher type, or the supplier has changed. Otherwise rows are added, and any
                    // row whose source type, code and line are already in the grid is skipped.
                    if (!isLoad || !Service.SelectBillUseAdditional(FBills.realvchtype)
                        || oldBType != Form.edtBType.Value.ToString())
                        Form.OtherGrid.Refresh(adding);
                    else
                    {
                        //增加重复检查条件
                        int rowIndex = -1; //此方法在后面会找到下一个还没有使用的行！
                        foreach (IHashObject vchget in adding)
                        {
                            if (HasSameSourceBillDetail(Form.OtherGrid, vchget.GetValue<int>("sourcevchtype"), vchget.GetValue<int>("sourcevchcode"), vchget.GetValue<int>("sourcedlyorder")))
                                continue;

                            rowIndex = Form.OtherGrid.GetNextEmptyRow(rowIndex, "number");

                            // A free row before the last row is filled in place; otherwise the row
                            // is appended to the grid.
                            if (rowIndex < Form.OtherGrid.RowCount - 1)
                            {
                                Form.OtherGrid.ModifyRowData(rowIndex, vchget, true);
                            }
                            else
                            {
                                Form.OtherGrid.AppendRowData(vchget);
                            }
                        }
                    }
                    // The hook, the balance refresh and the editing state run after either path,
                    // so the form shows the new rows as an unsaved change.
                    ClientCommonLibrary.Common.HookObject.HookBillAfterLoadOrBuildBill(FBills);
                    //客户往来余额
                    Form.lbArAp.Text = GetBtypeCurrentARAP(Form.edtBType.Value.ToString()).ToString();
                    BillModifyState = TBillModifyState.typeEditing;
                };
            };

        }


        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            // isLoad is true, so picked bills for the same supplier can be added to the existing
            // settlement rows instead of replacing them.
            LoadFormOther(false, true);
        }

        protected override void LoadCopyData(Carpa.Collections.IHashObject param)
        {
            base.LoadCopyData(param);

            var detailList = param.GetValue<IList>("details");
            // Without copied detail rows the method returns before the header is filled, so only
            // the base's copy handling applies.
            if (detailList == null || detailList.Count == 0)
                return;

            var ndx = param.GetValue<IHashObject>("ndx");
            Form.edtEType.Value = ndx.GetValue<string>("etypeid");
            Form.edtEType.Text = ndx.GetValue<string>("efullname");
            Form.edtDType.Value = ndx.GetValue<string>("dtypeid");
            Form.edtDType.Text = ndx.GetValue<string>("dfullname");
            Form.edtBType.Value = ndx.GetValue<string>("btypeid");
            Form.edtBType.Text = ndx.GetValue<string>("bfullname");
            Form.edtSummary.Text = ndx.GetValue<string>("summary");
            LoadUserDefineData(ndx);
            // PackageCopyData stores this flag as a bool, so it is read as a bool here.
            Form.chkSetDir.IsChecked = ndx.GetValue<bool>("isprearap");
            //客户往来余额
            Form.lbArAp.Text = Convert.ToString(GetBtypeCurrentARAP(ndx.GetValue<string>("btypeid")));
            if (this.Form.chkSetDir.IsChecked)
                this.Form.lbTotal.Label = "应付账款：";
            else
                this.Form.lbTotal.Label = "预付账款：";


            int currentRow = 0;
            int currentRow2 = 0;
            Form.MainGrid.Clear();
            Form.OtherGrid.Clear();
            foreach (IHashObject data in detailList)
            {
                // Rows with usedtype 1 go to the account grid with jsdetail reset to 0. Rows with
                // usedtype 3 go to the settlement grid unchanged. Any other usedtype is dropped.
                if (data.GetValue<int>("usedtype") == 1)
                {
                    data[FBills.BillMainFields[TBillColumnNumField.jsdetail].szDataBaseName] = 0;
                    currentRow += 1;
                    if (currentRow < Form.MainGrid.RowCount - 1)
                        Form.MainGrid.ModifyRowData(currentRow, data, true);
                    else
                        Form.MainGrid.AppendRowData(data);
                }
                else if (data.GetValue<int>("usedtype") == 3)
                {
                    //付款单先不置空了，供应商上带出来的数据，可以带回所有信息
                    currentRow2 += 1;
                    if (currentRow2 < Form.OtherGrid.RowCount - 1)
                        Form.OtherGrid.ModifyRowData(currentRow2, data, true);
                    else
                        Form.OtherGrid.AppendRowData(data);
                }
            }
            // Serial numbers travel with the copy only when the package contains them.
            if (param.ContainsKey("serialno"))
                this.FBillSerialNo = param.GetValue<Dictionary<string, List<TBillSerialNo>>>("serialno");
        }

        protected override IHashObject PackageCopyData(int vchtype)
        {
            // Packs the header and both grids into the shape that LoadCopyData reads back: an ndx
            // header plus one details list tagged by usedtype.
            var copyData = base.PackageCopyData(vchtype);

            var copyNdx = new Carpa.Collections.HashObject();
            copyNdx["date"] = billDateEdit.Text;
            copyNdx["summary"] = Form.edtSummary.Text;
            copyNdx["btypeid"] = Form.edtBType.Value;
            copyNdx["bfullname"] = Form.edtBType.Text;
            copyNdx["etypeid"] = Form.edtEType.Value;
            copyNdx["efullname"] = Form.edtEType.Text;
            copyNdx["dtypeid"] = Form.edtDType.Value;
            copyNdx["dfullname"] = Form.edtDType.Text;
            copyNdx["userdefined01"] = Form.edtUserDefined01.Text;
            copyNdx["userdefined02"] = Form.edtUserDefined02.Text;
            copyNdx["userdefined03"] = Form.edtUserDefined03.Text;
            copyNdx["userdefined04"] = Form.edtUserDefined04.Text;
            copyNdx["userdefined05"] = Form.edtUserDefined05.Text;
            copyNdx["userdefined06"] = Form.edtUserDefined06.Text;
            copyNdx["userdefined07"] = Form.edtUserDefined07.Text;
            copyNdx["userdefined08"] = Form.edtUserDefined08.Text;
            copyNdx["userdefined09"] = Form.edtUserDefined09.Text;
            copyNdx["userdefined10"] = Form.edtUserDefined10.Text;
            copyNdx["userdefined11"] = Form.edtUserDefined11.Text;
            copyNdx["userdefined12"] = Form.edtUserDefined12.Text;
            copyNdx["userdefined13"] = Form.edtUserDefined13.Text;
            copyNdx["userdefined14"] = Form.edtUserDefined14.Text;
            copyNdx["userdefined15"] = Form.edtUserDefined15.Text;
            copyNdx["userdefined16"] = Form.edtUserDefined16.Text;
            copyNdx["mtypeid"] = Form.edtMType.Value;
            copyNdx["mfullname"] = Form.edtMType.Text;
            // The copied total is the tax-inclusive total, and billtotal is set to the same value.
            copyNdx["total"] = SumTaxTotal;
            copyNdx["billtotal"] = copyNdx["total"];
            copyNdx["vchtype"] = FBills.vchtype;
            copyNdx["isprearap"] = Form.chkSetDir.IsChecked;
            copyData["ndx"] = copyNdx;

            var copyDetails = new List<IHashObject>();
            var details = this.Form.MainGrid.SaveData();
            foreach (IHashObject data in details)
            {
                // Each account row is cloned and loses its source links and line order, so the
                // copy becomes a new bill with usedtype 1.
                var cloneData = data.Clone();
                cloneData.Remove("");
                cloneData["sourcevchcode"] = 0;
                cloneData["sourcevchtype"] = 0;
                cloneData["sourcedlyorder"] = 0;
                cloneData["dlyorder"] = 0;
                cloneData["usedtype"] = 1;
                copyDetails.Add(cloneData);
            }
            var details2 = this.Form.OtherGrid.SaveData();
            foreach (IHashObject data in details2)
            {
                var cloneData = data.Clone();

                cloneData["dlyorder"] = 0;
                cloneData["usedtype"] = 3;
                // For an auditing bill, each settlement row's own total is moved from the open
                // balances to the settled balance. For example, balance 100, settled 20 and total
                // 30 become balance 70, settled 50, and current balance reduced by 30.
                if (this.BillState == TBillState.bsAuditing)
                {
                    cloneData["billbalanceedtotal"] = cloneData.GetValue<double>("billbalanceedtotal") + cloneData.GetValue<double>("total");
                    cloneData["billbalancetotal"] = cloneData.GetValue<double>("billbalancetotal") - cloneData.GetValue<double>("total");
                    cloneData["billcurbalancetotal"] = cloneData.GetValue<double>("billcurbalancetotal") - cloneData.GetValue<double>("total");
                }

                copyDetails.Add(cloneData);
            }

            copyData["details"] = copyDetails;
            copyData["serialno"] = base.GetSerialNoClone();

            return copyData;
        }
        #endregion

        #region Reload
        protected override void SetGridBillNumberColumnTextAndCursor()
        {
            // The settlement grid's number column is shown in blue with a hand cursor, to match
            // the click handler below that opens the source bill.
            base.SetGridBillNumberColumnTextAndCursor();

            if (billOtherGrid != null)
            {
                Galbenia.Windows.Controls.Column billNumberColumn = billOtherGrid.FindColumn("number", false);

                if (billNumberColumn != null)
                    billOtherGrid.SetColumnTextColorAndCursor(billNumberColumn, "Blue", Cursors.Hand);
            }
        }

        protected override void billOtherGrid_CellClick(object sender, DataGridCellClickEventArgs e)
        {
            // Clicking a non-empty number opens the source bill by its source voucher type and
            // code. Clicks on any other column only get the base handling.
            base.billOtherGrid_CellClick(sender, e);

            Carpa.Collections.HashObject current = e.RowData as Carpa.Collections.HashObject;

            if (current == null) return;

            if (string.Equals(e.Column.DataField, "number", StringComparison.CurrentCultureIgnoreCase))
            {
                if (string.IsNullOrEmpty(current.GetValue<string>("number")))
                    return;

                //打开 包含子单据类型在内的单据；
                FunParams funParams = new FunParams();
                funParams.vchtype = current.GetValue<int>("sourcevchtype");
                funParams.vchcode = current.GetValue<int>("sourcevchcode");

                BillInterFace billInterface = new BillInterFace();
                billInterface.AllLoadBill(funParams);
            }
        }

        protected override bool GetCanModifyOtherBill()
        {
            // Editing another bill is always allowed for this bill type.
            return true;
        }

        //当修改另外一方授权的数据时，FCanModifyOther表示不能修改另外一方
        protected override void ModifyClickAfter()
        {
            // After Modify, a bill that is not rejected and was entered by another operator can be
            // changed only with the permission checked here. Without it, FCanModifyOther becomes
            // false, and SetButtonEnable then locks the account grid and the editors before the
            // grid state is applied again.
            base.ModifyClickAfter();

            if (BillState != TBillState.bsReject && FBills.inputno != GlobalStaticParams.CurrOperatorName && !Service.GetLimit(2215))
            {
                FCanModifyOther = false;
                SetButtonEnable();
                billMainGrid.ApplyGridState();
            }
        }

        protected override void SetGridCalcGroup(CMXWGrid grid)
        {
            // Only the settlement grid gets a self-calculation group, holding the balance, settled
            // amount and remaining balance columns together. Any other grid is left with no group.
            grid.GridSelfCalcColumnGroup.Clear();
            if (grid == this.Form.OtherGrid)
            {
                List<string> group = new List<string>();
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.billbalancetotal].szDataBaseName, ref group);
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.ucrmd_gathering].szDataBaseName, ref group);
                AddCalcGroupField(grid.CMVchNumbers[TBillColumnNumField.billbalanceedtotal].szDataBaseName, ref group);
                grid.GridSelfCalcColumnGroup.Add(group);
            }          
        }

        /// <summary>
        /// 列是否可修改
        /// </summary>
        /// <param name="column"></param>
        /// <param name="rowIndex"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool ColumnCanModify(Galbenia.Windows.Controls.Column column, int rowIndex, Carpa.Collections.IHashObject data)
        {
            // The base rules are checked first. The two settlement name fields and the two person
            // fields are then always refused, matching the read-only flags set in Initialize.
            if (!base.ColumnCanModify(column, rowIndex, data))
                return false;

            if (column.DataField.Equals("ct1fullname") || column.DataField.Equals("ct2fullname")
                || column.DataField.Equals("c3typeid") || column.DataField.Equals("c4typeid"))
                return false;

            return true;
        }
        #endregion
    }
}
