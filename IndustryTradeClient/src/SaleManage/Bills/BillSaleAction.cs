/*
 * Drives the sale bill entry screen by overriding hooks of BillParentAction to configure a
 * BillSaleForm and tie its editors, menus and buttons to the shared bill model FBills. Initialize
 * sets the voucher type to the sale bill before the base initialization runs. It then sets titles,
 * amount limits, selector parameters and visibility, and finally handles auto-built and
 * auto-copied opens. IniSetControl binds bill title properties to their editors, and SetBillTitle
 * copies the titles' display names onto the user-defined editors' labels. SetButtonEnable
 * recomputes toolbar and menu states from BillModifyState, BillState, user powers, the auditing
 * option and year-end flags. ClearBillData resets sale-specific fields and settlement lists.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.SaleManage;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.SaleManage.Bills.BillCheck;
using IndustryTradeServer.SaleManage.Bills.Proxy;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using CommonServer.Bills.Proxy;
using System.Windows.Controls; 


namespace IndustryTradeClient.SaleManage.Bills
{
    /// <summary>
    /// 销售单录入界面
    /// </summary>
    public partial class BillSaleAction : BillParentAction<BillSaleForm, BillSaleServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        #region 初始化
        public override void Initialize()
        {
            // The voucher type is assigned before base.Initialize so that any code the base runs
            // already sees the sale type; the title lookup and the OType selector parameters below
            // read the same value.
            FBills.vchtype = TVchType.SaleBill;
            base.Initialize();

            // The window title is looked up from the voucher type, and the header label mirrors
            // it.
            Form.Title = GlobalStaticParams.GetBillName(this.FBills.vchtype);
            Form.LbTitle.Text = this.Form.Title;
            // The Tag carries a color enum value rather than a color; the label and the gathering
            // date picker are marked with the blue word color.
            Form.LbTitle.Tag = TLabelWordColor.LabelWordColorBlue;
            Form.dtpGatheringDate.Tag = TLabelWordColor.LabelWordColorBlue;

            // Starts in msInit until a bill is appended or loaded; in SetButtonEnable this state
            // still allows loading from another bill but keeps printing disabled.
            this.BillModifyState = TBillModifyState.msInit;
            // The settlement total and the erase total are both limited to ±100,000,000; an entry
            // of 150,000,000 is above MaxValue.
            Form.edtAccountTotal.MaxValue = 100000000;
            Form.edtAccountTotal.MinValue = -100000000;
            // The account selector is restricted to cash and bank subjects.
            Form.edtAccount.SelectorPageParams["Mode"] = TCMSubjectType.CashAndBank;
            Form.edtRasureTotal.MaxValue = 100000000;
            Form.edtRasureTotal.MinValue = -100000000;
            // The OType selector page receives the voucher type and a list of three select
            // options.
            Form.edtOType.SelectorPageParams["vchtype"] = this.FBills.vchtype;
            Form.edtOType.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.boFirstNull, BaseSelectOption.boAddOn, BaseSelectOption.boMinus };
            // The AR/AP label is shown only when GetLimit(1948) returns true and the user also
            // holds the vipShowErp power.
            Form.lbArAp.IsVisible = ((BillParentServiceProxy)this.Service).GetLimit(1948) && this.PowerDetail.Detail[FuncDetailPowers.vipShowErp];
            Form.dtpGatheringDate.Text = "";

            // Builds the copy-bill popup menu and the interface menu attached to btnIntfCommon.
            CreateBillCopyMenu(Form.pmCopyBill);
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            // Failing either test, system condition 70 being off or the vipShowErp power being
            // absent, hides the OType, real total and erase total editors.
            if (!GlobalStaticParams.CheckSysCon(70) ||
                !this.PowerDetail.Detail[FuncDetailPowers.vipShowErp])
            {
                Form.edtOType.IsVisible = false;
                Form.edtRealTotal.IsVisible = false;
                Form.edtRasureTotal.IsVisible = false;
            }
                
            // Runs in this order: the open type is processed first, then an auto-built bill is
            // loaded, then an auto-copied one.
            ProcessBillOpenType();
            AutoBuildSelf();
            AutoCopySelf();
        }

        /// <summary>
        /// 自动生成时，载入传入的单据数据
        /// </summary>
        private void AutoBuildSelf()
        {
            // Acts only on an AutoBld open; openType is reset to Normal at once, before the queued
            // load runs, so later checks treat the bill as a normal one.
            if (FBills.openType == TBillOpenType.AutoBld)
            {
                FBills.openType = TBillOpenType.Normal;
                // The load is queued through Dispatcher.BeginInvoke instead of running inline, so
                // it happens after Initialize has returned.
                Form.Dispatcher.BeginInvoke(() =>
                {
                    // PageParams must hold a non-empty list under "ndxData"; only its first
                    // element is used, cast to HashObject.
                    HashObject hash = (HashObject)((IList)PageParams["ndxData"])[0];
                    if (hash != null)
                    {
                        // A null first element skips SetBillNdx, but the data from PageParams and
                        // the serial data are still loaded.
                        SetBillNdx(hash, true);
                    }
                    LoadBillDataFromOther(PageParams, true);
                    // The "serialdata" entry may be absent, in which case null is passed to
                    // LoadSerialInfo.
                    LoadSerialInfo(PageParams.GetValue<IList>("serialdata", null), true);
                });
            }
        }
        #endregion

        /// <summary>
        /// 清空单据
        /// </summary>
        protected override void ClearBillData()
        {
            // The base clears the shared bill data first; the lines after it reset state that only
            // the sale bill keeps.
            base.ClearBillData();
            vchOtherUsed = false;
            Form.lbArAp.Text = "";
            // Emptied so that the AR limit check id of a previous bill does not carry over to the
            // new one.
            arlimitCheckBId = "";
            Form.dtpGatheringDate.Text = "";
            // Both the current and the old multi-settlement collections are emptied before
            // LoadFirstSettledData(true) runs, so it starts from empty collections.
            FMulSettledData.Clear();
            FOldMulSettledData.Clear();
            LoadFirstSettledData(true);
        }

        /// <summary>
        /// 设置单据的解析器和校验器
        /// </summary>
        protected override void SetBillClass()
        {
            // The base classes are set first, then FBillXml and FBillChecker are replaced with
            // sale-specific ones; the checker works on the same FBills and Form instances.
            base.SetBillClass();
            this.FBillXml = new BillSaleXml(this.FBills.vchtype);
            this.FBillChecker = new BillSaleChecker(this.FBills, this.Form);
        }

        /// <summary>
        /// 单据间对应控件的属性设置
        /// </summary>
        protected override void SetControlRelation()
        {
            // Points the base class's generic control fields at this form's concrete controls.
            base.SetControlRelation();
            this.billNumberEdit = Form.edtBillNumber;
            this.billDateEdit = Form.edtBillDate;
            this.imageAudit = Form.imgAudit;
            this.imageBillMark = Form.imgBillMark;
            this.lbAuditor = Form.lbAuditor;
            this.lbPrintCount = Form.lbPrintCount;
            this.ckShowPopTip = Form.ckbShowPopTip;
        }

        /// <summary>
        /// 设置按钮是否可用
        /// </summary> 
        protected override void SetButtonEnable()
        {
            // The base settings are applied first; each assignment below overrides the state of
            // one control.
            base.SetButtonEnable();
            //保存按钮
            Form.btnSave.MainBtnEnable = (this.BillModifyState == TBillModifyState.msAppend) ||
                 ((BillModifyState == TBillModifyState.msModify)
                     && ((BillState == TBillState.bsDraft) ||
                         (BillState == TBillState.bsPadding) ||
                         (BillState == TBillState.bsAudited)));

            // The save menu item mirrors the main save button, and it is copied again after the
            // input power check is applied.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            //取消按钮
            this.Form.btnCancel.IsEnabled = (this.BillModifyState == TBillModifyState.msModify) || (this.BillModifyState == TBillModifyState.msAppend);
            // With auditing on, modify and save-as-draft follow the auditing rules; the else
            // branch applies when auditing is off.
            if (BillUseAuditing)
            {
                //另存为草稿
                Form.meSaveToDraft.IsEnabled = Form.meSaveBill.IsEnabled ||
                                           (BillState == TBillState.bsDraft) ||
                                           (BillState == TBillState.bsAudited) ||
                                           (BillState == TBillState.bsRejected) ||
                                           (BillState == TBillState.bsPadding);
                //修改按钮
                Form.btnModify.IsEnabled = BillState == TBillState.bsPadding && PowerDetail.Detail[FuncDetailPowers.patchAllowModifyAudit] ||
                   (BillState == TBillState.bsDraft && this.PowerDetail.Detail[FuncDetailPowers.patchAllowModifyInPutBill]);
                // Modify is narrowed in three passes: a power that matches the state, then not
                // while editing and not in end state, then only in browse mode with a pending or
                // draft bill. A draft with patchAllowModifyInPutBill in msBrowse and not end state
                // stays enabled.
                Form.btnModify.IsEnabled = !this.Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && !this.FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsPadding || BillState == TBillState.bsDraft) &&
                                 BillModifyState == TBillModifyState.msBrowse;
                if (BillState == TBillState.bsAudited)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !this.isEndPeriod;
            }
            else
            {
                //另存为草稿
                Form.meSaveToDraft.IsEnabled = (Form.meSaveBill.IsEnabled && BillState != TBillState.bsRejected) ||
                                          (BillState == TBillState.bsDraft) ||
                                          (BillState == TBillState.bsAudited);
                //修改按钮
                Form.btnModify.IsEnabled = ((BillState == TBillState.bsPadding || BillState == TBillState.bsAudited) && PowerDetail.Detail[FuncDetailPowers.patchAllowModifyAudit]) ||
                        (BillState == TBillState.bsDraft && this.PowerDetail.Detail[FuncDetailPowers.patchAllowModifyInPutBill]);
                // Without auditing, pending or audited bills need patchAllowModifyAudit and drafts
                // need patchAllowModifyInPutBill; the bill must also not be under edit and not be
                // in end state.
                Form.btnModify.IsEnabled = !this.Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled &&
                                    (this.PowerDetail.Detail[FuncDetailPowers.patchAllowModifyAudit] ||
                                     this.PowerDetail.Detail[FuncDetailPowers.patchAllowModifyInPutBill]) &&
                                            !FBills.isEndState;
                // Only audited or draft bills in browse mode pass this step, so a pending bill is
                // dropped here even if it had the power.
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsAudited || BillState == TBillState.bsDraft) &&
                                 BillModifyState == TBillModifyState.msBrowse;
                // An audited bill is also blocked once isEndPeriod is set.
                if (BillState == TBillState.bsAudited)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !this.isEndPeriod;

            }

            // Whatever the state allows, saving also requires the patchAllowInPutBill power; for
            // example, msAppend without that power leaves save disabled.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable &&
                      this.PowerDetail.Detail[FuncDetailPowers.patchAllowInPutBill];


            // Re-synced after the power check so the menu item never stays enabled when the main
            // button is not.
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;

            //删除按钮
            Form.btnDelete.IsEnabled = !this.Form.btnCancel.IsEnabled && (this.BillState == TBillState.bsPadding || this.BillState == TBillState.bsDraft
                || this.BillState == TBillState.bsRejected || this.BillState == TBillState.bsAudited || this.BillState == TBillState.bsClose) &&
                             PowerDetail.Detail[FuncDetailPowers.patchAllowDel];

            //从单据中载入
            Form.btnLoadFromOther.IsEnabled = this.BillModifyState == TBillModifyState.msAppend || this.BillModifyState == TBillModifyState.msModify ||
                                                         this.BillModifyState == TBillModifyState.msInit;
            //载入模板
            Form.meLoadTemplate.IsEnabled = !(this.BillModifyState == TBillModifyState.msBrowse);

            //打印按钮
            Form.btnPrint.IsEnabled = this.PowerDetail.Detail[FuncDetailPowers.patchPrint] &&
                        this.BillModifyState != TBillModifyState.msInit &&
                        this.BillModifyState != TBillModifyState.msNone &&
                        this.PowerDetail.Detail[FuncDetailPowers.patchPrint];

            //生成实物流转单
            Form.btnBuildBill.IsEnabled = this.Form.btnBuildBill.IsVisible && this.BillModifyState == TBillModifyState.msBrowse
                 && this.BillState == TBillState.bsAudited;
            //复制为
            this.Form.btnCopyBill.IsEnabled = (BillState == TBillState.bsAudited || BillState == TBillState.bsPadding || BillState == TBillState.bsRejected || BillState == TBillState.bsSettled || BillState == TBillState.bsClose) &&
                    this.BillModifyState == TBillModifyState.msBrowse && this.PowerDetail.Detail[FuncDetailPowers.patchCopyOper];

            //审核流程
            this.Form.meRPProcess.IsEnabled = this.BillState == TBillState.bsAudited || this.BillState == TBillState.bsAuditing ||
                                              this.BillState == TBillState.bsPartAudited;

            //查看凭证
            this.Form.meViewVoucher.IsEnabled = this.PowerDetail.Detail[FuncDetailPowers.patchShowVoucher] &&
                            this.BillModifyState == TBillModifyState.msBrowse && (this.BillState == TBillState.bsAudited
                            || this.BillState == TBillState.bsAuditing || this.BillState == TBillState.bsPartAudited || this.BillState == TBillState.bsOverTime
                            || this.BillState == TBillState.bsInvChecked);

            // The account menu follows the vipShowErp power, and the account editor and account
            // total editor are shown only when it is enabled.
            this.Form.meAccount.IsEnabled = this.PowerDetail.Detail[FuncDetailPowers.vipShowErp];
            this.Form.edtAccount.IsVisible = this.Form.meAccount.IsEnabled;
            this.Form.edtAccountTotal.IsVisible = this.Form.meAccount.IsEnabled;

            //审核按钮
            if (BillUseAuditing)
            {
                // In auditing mode the audit button is shown and enabled, but its main part works
                // only in browse mode on a pending or rejected bill that is not in end state.
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                Form.btnAuditing.MainBtnEnable = (this.BillModifyState == TBillModifyState.msBrowse) &&
                        ((BillState == TBillState.bsPadding) || (BillState == TBillState.bsRejected)) && !this.FBills.isEndState;
                // The audit menu item mirrors the audit button's main part.
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;
                // Unaudit applies to audited or rejected bills in browse mode, excluding end
                // state.
                Form.meUnAuditBill.IsEnabled = (this.BillModifyState == TBillModifyState.msBrowse) &&
                       ((BillState == TBillState.bsAudited) || (BillState == TBillState.bsRejected)) && !this.FBills.isEndState;
                // Re-audit accepts pending, audited or rejected bills under the same browse and
                // end-state conditions.
                Form.meReAuditBill.IsEnabled = (this.BillModifyState == TBillModifyState.msBrowse) &&
                       ((BillState == TBillState.bsPadding) || (BillState == TBillState.bsAudited) || (BillState == TBillState.bsRejected)) && !this.FBills.isEndState;
            }
                 
            else Form.btnAuditing.IsVisible = false;
            //年结后不可修改
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !this.FIsLastYear;
            // After the year end (FIsLastYear) and for a rejected bill (FIsRejected), the audit
            // button and the unaudit and re-audit menus are disabled whatever the earlier rules
            // decided.
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !this.FIsLastYear && !this.FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !this.FIsLastYear && !this.FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !this.FIsLastYear && !this.FIsRejected;
            // Outside browse mode, each recalculation of the buttons also calls
            // LoadFirstSettledData(false).
            if (BillModifyState != TBillModifyState.msBrowse) LoadFirstSettledData(false);
           
 
        }

        /// <summary>
        /// 设置控件属性
        /// </summary>
        protected override void IniSetControl()
        {
            // The base settings are applied first; the user-defined block is then pointed at this
            // form's block.
            base.IniSetControl();
            this.userDefinedBlock = this.Form.blkUserDefined;
            // Binds each bill title property to its editor. The user-defined fields 01–03 use
            // UserDefined keys and fields 04–16 use FUserDefined keys, sixteen in all.
            this.FBills.BillTitles[TBillTitleProperty.BillDate].Controls = this.Form.edtBillDate;
            this.FBills.BillTitles[TBillTitleProperty.BillNumber].Controls = this.Form.edtBillNumber;
            this.FBills.BillTitles[TBillTitleProperty.BusinessType].Controls = this.Form.edtBType;
            this.FBills.BillTitles[TBillTitleProperty.SettleBType].Controls = this.Form.edtSettleBType;
            this.FBills.BillTitles[TBillTitleProperty.DepartmentNdx].Controls = this.Form.edtDType;
            this.FBills.BillTitles[TBillTitleProperty.EmployeeNdx].Controls = this.Form.edtEType;
            this.FBills.BillTitles[TBillTitleProperty.CustomerNdx].Controls = this.Form.edtKType;
            this.FBills.BillTitles[TBillTitleProperty.Summary].Controls = this.Form.edtSummary;
            this.FBills.BillTitles[TBillTitleProperty.GatheringDate].Controls = this.Form.dtpGatheringDate;
            this.FBills.BillTitles[TBillTitleProperty.AccountNdx].Controls = this.Form.edtAccount;
            this.FBills.BillTitles[TBillTitleProperty.AccountTotal].Controls = this.Form.edtAccountTotal;
            this.FBills.BillTitles[TBillTitleProperty.RasureTotal].Controls = this.Form.edtRasureTotal;
            this.FBills.BillTitles[TBillTitleProperty.OFeeType].Controls = this.Form.edtOType;
            this.FBills.BillTitles[TBillTitleProperty.RealTotal].Controls = this.Form.edtRealTotal;
            this.FBills.BillTitles[TBillTitleProperty.UserDefined01].Controls = this.Form.edtUserDefined01;
            this.FBills.BillTitles[TBillTitleProperty.UserDefined02].Controls = this.Form.edtUserDefined02;
            this.FBills.BillTitles[TBillTitleProperty.UserDefined03].Controls = this.Form.edtUserDefined03;
            this.FBills.BillTitles[TBillTitleProperty.FUserDefined04].Controls = this.Form.edtUserDefined04;
            this.FBills.BillTitles[TBillTitleProperty.FUserDefined05].Controls = this.Form.edtUserDefined05;
            this.FBills.BillTitles[TBillTitleProperty.FUserDefined06].Controls = this.Form.edtUserDefined06;
            this.FBills.BillTitles[TBillTitleProperty.FUserDefined07].Controls = this.Form.edtUserDefined07;
            this.FBills.BillTitles[TBillTitleProperty.FUserDefined08].Controls = this.Form.edtUserDefined08;
            this.FBills.BillTitles[TBillTitleProperty.FUserDefined09].Controls = this.Form.edtUserDefined09;
            this.FBills.BillTitles[TBillTitleProperty.FUserDefined10].Controls = this.Form.edtUserDefined10;
            this.FBills.BillTitles[TBillTitleProperty.FUserDefined11].Controls = this.Form.edtUserDefined11;
            this.FBills.BillTitles[TBillTitleProperty.FUserDefined12].Controls = this.Form.edtUserDefined12;
            this.FBills.BillTitles[TBillTitleProperty.FUserDefined13].Controls = this.Form.edtUserDefined13;
            this.FBills.BillTitles[TBillTitleProperty.FUserDefined14].Controls = this.Form.edtUserDefined14;
            this.FBills.BillTitles[TBillTitleProperty.FUserDefined15].Controls = this.Form.edtUserDefined15;
            this.FBills.BillTitles[TBillTitleProperty.FUserDefined16].Controls = this.Form.edtUserDefined16;

        }

        /// <summary>
        /// 设置工具栏按钮
        /// </summary>
        protected override void SetImageButton()
        {
            // The shared image button panel is placed in one host only. A user-defined panel wins;
            // otherwise, with vipShowErp, system condition 70 chooses hbImgBtn3 over hbImgBtn2;
            // without that power it goes to hbImgBtn2.
            base.SetImageButton();
            if (userDefinedPanel != null) userDefinedPanel.Items.Add(this.topImageBtnPanel);
            else if (this.PowerDetail.Detail[FuncDetailPowers.vipShowErp])
            {
                if (GlobalStaticParams.CheckSysCon(70)) this.Form.hbImgBtn3.Items.Add(this.topImageBtnPanel);
                else this.Form.hbImgBtn2.Items.Add(this.topImageBtnPanel);
            }
            else this.Form.hbImgBtn2.Items.Add(this.topImageBtnPanel);
        }

        /// <summary>
        /// 设置单据标题
        /// </summary>
        protected override void SetBillTitle()
        {
            // After the base titles are set, each user-defined editor takes its label from the
            // displayName of the matching title property. The keys follow the same UserDefined and
            // FUserDefined split as in IniSetControl.
            base.SetBillTitle();
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.UserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.UserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.UserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.FUserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.FUserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.FUserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.FUserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.FUserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.FUserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.FUserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.FUserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.FUserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.FUserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.FUserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.FUserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.FUserDefined16].displayName;
        }
    }
}
