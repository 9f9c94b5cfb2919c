/*
 * Drives the loan bill form by subclassing the shared bill action with the loan form and its
 * service proxy. Most overrides call the base version first and then handle the loan-specific
 * parts: they bind header items to controls, load a saved bill's header and first detail row into
 * those controls, and turn the controls back into BillData for XML formatting. Initialize and
 * DoFormLoading set FBills.vchtype before calling base. The modify and save handlers ask the
 * server whether a locally audited bill may change before the base handler runs. SetButtonEnable
 * derives every button state from the modify mode, bill state, user powers, and period and year
 * flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using CommonClient.Bills;
using CommonClient.Bills.BillsXml.CAManage;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using IndustryTradeServer.CAManage.Bills.Proxy;
using IndustryTradeClient.CAManage.Bills.BillCheck;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using System.Windows;
using System.Windows.Controls;

namespace IndustryTradeClient.CAManage.Bills
{
    /// <summary>
    /// The members used here but not declared here, such as FBills, Form, Service, BillState,
    /// BillModifyState and PowerDetail, come from BillParentAction or its bases.
    /// </summary>
    public class BillLoanAction : BillParentAction<BillLoanForm, BillLoanServiceProxy>
    {
        #region ini方法
        /// <summary>
        /// 初始化方法
        /// </summary>
        public override void Initialize()
        {
            // Set before base.Initialize runs, so anything the base reads from FBills.vchtype
            // during setup already holds the loan type.
            FBills.vchtype = BillBasicConfig.Loan_Vchtype;     //单据类型

            base.Initialize();

            // The caption comes from the name registered for this bill type, and the in-form title
            // label shows the same text.
            Form.Title = GlobalStaticParams.GetBillName(FBills.vchtype);
            Form.LbTitle.Text = Form.Title;
            Form.LbTitle.Tag = TLabelWordColor.recBlackBold;
            BillModifyState = TBillModifyState.msNew;
            // Caps the attachment count editor at 100000000.
            Form.edtAccessoryCount.MaxValue = 100000000;
            ((IDictionary<string, object>)Form.edtAccount.SelectorPageParams)["Mode"]= TCMSubjectType.General; //设置控制科目类别
            ((IDictionary<string, object>)Form.edtOType.SelectorPageParams)["vchtype"] = FBills.vchtype;
            ((IDictionary<string, object>)Form.edtOType.SelectorPageParams)["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.prtCode, BaseSelectOption.prtFirmID, BaseSelectOption.prtDepID };
            // The gathering date starts as the login date, both as shown text and as the control's
            // default; ClearBillData restores the same value after a clear.
            Form.dtpGatheringDate.Text = FBills.defaultLogOnDate;
            Form.dtpGatheringDate.DefaultValue = FBills.defaultLogOnDate;
            Form.dtpGatheringDate.CanBlackText = false;
            // A "billsummary" page parameter pre-fills the summary; a null or empty parameter
            // leaves the summary as an empty string.
            if (string.IsNullOrEmpty(PageParams.GetValue<string>("billsummary")))
                Form.edtSummary.Value = "";
            else
                Form.edtSummary.Value = PageParams.GetValue<string>("billsummary");
            
            CreateBillIntfCommonMenu(Form.pmIntfBillMenu, Form.btnIntfCommon);
            
            // Runs last, after every selector, date and menu above has been configured.
            ProcessBillOpenType();
        }

        #endregion

        #region 清空表头数据
        protected override void ClearBillData()
        {
            base.ClearBillData();
            // The base clear runs first; the gathering date is then put back to the login date so
            // a cleared bill looks like a fresh one.
            Form.dtpGatheringDate.Text = FBills.defaultLogOnDate;
        }
        #endregion

        #region 套用表头信息
        protected override void SetBillClass()
        {
            base.SetBillClass();
            // FBillXml is the builder that FormatBillXml later fills. The checker receives both
            // the bill definition and the form.
            FBillXml = new BillLoanXml(FBills.vchtype);
            FBillChecker = new BillLoanChecker(FBills, Form);
        } 
        #endregion

        #region 将界面控件与表头项关联起来
        protected override void SetControlRelation()
        {
            base.SetControlRelation();

            // Hands the base class the common header controls (number, date, audit image, mark
            // image, auditor, print count, pop-tip checkbox) that it updates itself.
            billNumberEdit = Form.edtBillNumber;
            billDateEdit = Form.edtBillDate;
            imageAudit = Form.imgAudit;
            imageBillMark = Form.imgBillMark;
            lbAuditor = Form.lbAuditor;
            lbPrintCount = Form.lbPrintCount;
            ckShowPopTip = Form.ckbShowPopTip;
        }
        #endregion

        protected override void SetButtonEnable()
        {
            base.SetButtonEnable();
            // && binds tighter than ||, so the state test applies only in modify mode. In add mode
            // Save is always enabled here, before the power check further down.
            Form.btnSave.MainBtnEnable = BillModifyState == TBillModifyState.msAdd ||
                BillModifyState == TBillModifyState.msModify && (BillState == TBillState.bsNone || BillState == TBillState.bsProcessed || BillState == TBillState.bsLocalAudited);
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            Form.btnCancel.IsEnabled = BillModifyState == TBillModifyState.msModify || BillModifyState == TBillModifyState.msAdd;
            //表体按钮
            if (BillUseAuditing)
            {
                // When auditing is on, drafts can be saved whenever Save is enabled, or when the
                // bill is new, processed, locally audited or sent for audit.
                Form.meSaveToDraft.IsEnabled = Form.meSaveBill.IsEnabled || BillState == TBillState.bsNone
                    || BillState == TBillState.bsLocalAudited || BillState == TBillState.bsSendAudited ||
                                                 BillState == TBillState.bsProcessed; //已审可存草稿;
                // btnModify is built in three passes, each narrowing the last. A processed bill
                // needs the SaveModifyDraft power and a new bill needs SaveModifyCommit. Then
                // Cancel must be disabled and the bill must not be in its end state. Finally the
                // form must be in view mode with the state Processed or None.
                Form.btnModify.IsEnabled = BillState == TBillState.bsProcessed &&
                                             PowerDetail.Detail[FuncDetailPowers.SaveModifyDraft]
                                             || BillState == TBillState.bsNone &&
                                             PowerDetail.Detail[FuncDetailPowers.SaveModifyCommit];
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled &&
                    !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && (BillState == TBillState.bsProcessed || BillState == TBillState.bsNone) && BillModifyState == TBillModifyState.msView;
                if (BillState == TBillState.bsLocalAudited)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            else
            {
                // Worked cases: state None makes the inner && false, so drafts are enabled.
                // SendAudited makes the inner part true, so drafts are disabled. Processed with
                // Save disabled is also disabled. LocalAudited is always enabled.
                Form.meSaveToDraft.IsEnabled = !((!Form.meSaveBill.IsEnabled || BillState == TBillState.bsSendAudited) && BillState != TBillState.bsNone) || BillState == TBillState.bsLocalAudited;
                // Without auditing, a processed or locally audited bill needs SaveModifyDraft and
                // a new bill needs SaveModifyCommit. The next two lines further require Cancel
                // disabled, at least one of the two powers, no end state, view mode, and state
                // LocalAudited or None.
                Form.btnModify.IsEnabled = (BillState == TBillState.bsProcessed || BillState == TBillState.bsLocalAudited) && PowerDetail.Detail[FuncDetailPowers.SaveModifyDraft] || BillState == TBillState.bsNone && PowerDetail.Detail[FuncDetailPowers.SaveModifyCommit];
                Form.btnModify.IsEnabled = !Form.btnCancel.IsEnabled && Form.btnModify.IsEnabled && (PowerDetail.Detail[FuncDetailPowers.SaveModifyDraft] || PowerDetail.Detail[FuncDetailPowers.SaveModifyCommit]) && !FBills.isEndState;
                Form.btnModify.IsEnabled = Form.btnModify.IsEnabled &&( BillState == TBillState.bsLocalAudited|| BillState == TBillState.bsNone) && BillModifyState == TBillModifyState.msView;
                // A locally audited bill also cannot be modified once isEndPeriod is set.
                if (BillState == TBillState.bsLocalAudited)
                    Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !isEndPeriod;
            }
            // The AddMetaBillList power is applied after both branches. The menu item is re-synced
            // on the next line because the button may have just been turned off.
            Form.btnSave.MainBtnEnable = Form.btnSave.MainBtnEnable && PowerDetail.Detail[FuncDetailPowers.AddMetaBillList];
            Form.meSaveBill.IsEnabled = Form.btnSave.MainBtnEnable;
            // Delete needs Cancel disabled, one of the listed states and the DelResource power.
            Form.btnDelete.IsEnabled = !Form.btnCancel.IsEnabled && (BillState == TBillState.bsNone || BillState == TBillState.bsProcessed || BillState == TBillState.bsRejection || BillState == TBillState.bsLocalAudited || BillState == TBillState.bsSendAudited) && PowerDetail.Detail[FuncDetailPowers.DelResource];
            Form.btnPrint.IsEnabled = PowerDetail.Detail[FuncDetailPowers.Print] && BillModifyState != TBillModifyState.msNew && BillModifyState != TBillModifyState.msNone && PowerDetail.Detail[FuncDetailPowers.Print];
            // The voucher can be viewed only in view mode, for states that have gone past local
            // audit or been printed, edited or deleted.
            Form.meViewVoucher.IsEnabled = PowerDetail.Detail[FuncDetailPowers.ViewMetaBill] && BillModifyState == TBillModifyState.msView && (BillState == TBillState.bsLocalAudited 
                || BillState == TBillState.bsPosted || BillState == TBillState.bsPrinted || BillState == TBillState.bsDelete || BillState == TBillState.bsEdited);//凭证可查看
            // A bill loaded with period 0 has no accounting month, so its voucher cannot be
            // viewed.
            Form.meViewVoucher.IsEnabled =Form.meViewVoucher.IsEnabled &&  BillOldBillInfo.obPeriod != 0;
            //初始化设置审批按钮状态
            if (BillUseAuditing)
            {
                // With auditing on, the audit button is always shown. Its main action works only
                // in view mode for processed or sent-for-audit bills that are not in the end
                // state, and the audit menu item follows it.
                Form.btnAuditing.IsVisible = true;
                Form.btnAuditing.IsEnabled = true;
                Form.btnAuditing.MainBtnEnable = BillModifyState == TBillModifyState.msView && (BillState == TBillState.bsProcessed || BillState == TBillState.bsSendAudited)&&!FBills.isEndState;
                Form.meAuditBill.IsEnabled = Form.btnAuditing.MainBtnEnable;//审核菜单
                Form.meUnAuditBill.IsEnabled = BillModifyState == TBillModifyState.msView && (BillState == TBillState.bsSendAudited || BillState == TBillState.bsLocalAudited) && !FBills.isEndState;//弃审菜单
                Form.meReAuditBill.IsEnabled = BillModifyState == TBillModifyState.msView && (BillState == TBillState.bsProcessed || BillState == TBillState.bsSendAudited || BillState == TBillState.bsLocalAudited) && !FBills.isEndState;//反审菜单
            }
            else
            {
                Form.btnAuditing.IsVisible = false;
            }
            // A saved bill (state other than None) without an accounting month cannot be modified,
            // un-audited or re-audited, whatever was decided above.
            if (BillOldBillInfo.obPeriod == 0 && BillState != TBillState.bsNone )//如果没有会计月份
            {
                Form.btnModify.IsEnabled = false;//修改按钮
                Form.meUnAuditBill.IsEnabled = false;//弃审菜单
                Form.meReAuditBill.IsEnabled = false;//反审菜单
            }
            // These gates run last, so a last-year bill, or a rejected one for the audit actions,
            // overrides every earlier decision.
            Form.btnModify.IsEnabled = Form.btnModify.IsEnabled && !FIsLastYear;
            Form.btnAuditing.IsEnabled = Form.btnAuditing.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meUnAuditBill.IsEnabled = Form.meUnAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
            Form.meReAuditBill.IsEnabled = Form.meReAuditBill.IsEnabled && !FIsLastYear && !FIsRejected;
        }

        #region 初设单据项与界面的关联
        protected override void IniSetControl()
        {
            base.IniSetControl();
            // Gives the base class the block that holds the user-defined fields.
            userDefinedBlock = Form.blkUserDefined;

            // Each header title property is tied to the control that shows it, so code working by
            // title property reaches the right control.
            FBills.BillTitles[TBillTitleProperty.dbpDate].Controls = Form.edtBillDate;                  //日期
            FBills.BillTitles[TBillTitleProperty.dbpNumber].Controls = Form.edtBillNumber;              //票号
            FBills.BillTitles[TBillTitleProperty.dbpBillType].Controls = Form.edtDType;                 //单据类型
            FBills.BillTitles[TBillTitleProperty.dbpEmployee].Controls = Form.edtEType;                //职员
            FBills.BillTitles[TBillTitleProperty.dbpSummary].Controls = Form.edtSummary;                //摘要
            FBills.BillTitles[TBillTitleProperty.dbpAccessoryCount].Controls = Form.edtAccessoryCount;  //附件数
            FBills.BillTitles[TBillTitleProperty.dbpAccount].Controls = Form.edtAccount;                //会计科目
            FBills.BillTitles[TBillTitleProperty.dbpAccountTotal].Controls = Form.edtAccountTotal;      //科目金额
            FBills.BillTitles[TBillTitleProperty.dbpOTypeCode].Controls = Form.edtOType;      
            FBills.BillTitles[TBillTitleProperty.dbpGatheringDate].Controls = Form.dtpGatheringDate;      //收款日期

            // The sixteen user-defined title properties map one-to-one onto edtUserDefined01 to
            // edtUserDefined16.
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined01].Controls = Form.edtUserDefined01;    //用户定义项1
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined02].Controls = Form.edtUserDefined02;    //用户定义项2
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined03].Controls = Form.edtUserDefined03;    //用户定义项3

            FBills.BillTitles[TBillTitleProperty.dbpUserDefined04].Controls = Form.edtUserDefined04;    //用户定义项4
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined05].Controls = Form.edtUserDefined05;    //用户定义项5
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined06].Controls = Form.edtUserDefined06;    //用户定义项6
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined07].Controls = Form.edtUserDefined07;    //用户定义项7
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined08].Controls = Form.edtUserDefined08;    //用户定义项8
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined09].Controls = Form.edtUserDefined09;    //用户定义项9
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined10].Controls = Form.edtUserDefined10;    //用户定义项10
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined11].Controls = Form.edtUserDefined11;    //用户定义项11
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined12].Controls = Form.edtUserDefined12;    //用户定义项12
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined13].Controls = Form.edtUserDefined13;    //用户定义项13
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined14].Controls = Form.edtUserDefined14;    //用户定义项14
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined15].Controls = Form.edtUserDefined15;    //用户定义项15
            FBills.BillTitles[TBillTitleProperty.dbpUserDefined16].Controls = Form.edtUserDefined16;    //用户定义项16
        }
        #endregion

        protected override void SetImageButton()
        {
            base.SetImageButton();
            // Adds the shared top image-button panel to this form's image button host.
            Form.hbImgBtn1.Items.Add(topImageBtnPanel);
        }

        protected override void SetBillTitle()
        {
            base.SetBillTitle();
            // Captions come from each title definition's displayName, so the labels follow the
            // configured names rather than fixed text.
            Form.edtUserDefined01.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined01].displayName;
            Form.edtUserDefined02.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined02].displayName;
            Form.edtUserDefined03.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined03].displayName;
            Form.edtUserDefined04.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined04].displayName;
            Form.edtUserDefined05.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined05].displayName;
            Form.edtUserDefined06.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined06].displayName;
            Form.edtUserDefined07.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined07].displayName;
            Form.edtUserDefined08.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined08].displayName;
            Form.edtUserDefined09.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined09].displayName;
            Form.edtUserDefined10.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined10].displayName;
            Form.edtUserDefined11.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined11].displayName;
            Form.edtUserDefined12.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined12].displayName;
            Form.edtUserDefined13.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined13].displayName;
            Form.edtUserDefined14.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined14].displayName;
            Form.edtUserDefined15.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined15].displayName;
            Form.edtUserDefined16.Label = FBills.BillTitles[TBillTitleProperty.dbpUserDefined16].displayName;
        }

        #region 加载单据数据
        /// <summary>
        /// 加载单据数据
        /// </summary>
        /// <param name="billData">单据数据</param>
        protected override void LoadBillData(IHashObject billData)
        {
            base.LoadBillData(billData);
            // The header is the first element of the "ndxData" list, so a loaded bill must carry
            // at least one header row.
            HashObject ndxData = (HashObject)billData.GetValue<System.Collections.IList>("ndxData")[0];
            Form.edtBillDate.Text = ndxData.GetValue<string>("date");
            Form.edtBillNumber.Text = ndxData.GetValue<string>("number");
            //职员
            Form.edtEType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("efullname")) ? "" : ndxData.GetValue<string>("etypeid");
            Form.edtEType.Text = ndxData.GetValue<string>("efullname");
            //单据类型
            Form.edtDType.Value = string.IsNullOrEmpty(ndxData.GetValue<string>("dfullname")) ? "" : ndxData.GetValue<string>("projectid");
            Form.edtDType.Text = ndxData.GetValue<string>("dfullname");
            Form.edtSummary.Text = ndxData.GetValue<string>("summary");
            //用户定义项
            base.LoadUserDefineData(ndxData);
            Form.dtpGatheringDate.Text = ndxData.GetValue<string>("gatheringdate");
            Form.edtAccessoryCount.Text = ndxData.GetValue<string>("acc");
            //借贷方与往来户
            //借贷方 difatype
            Form.edtOType.Value= string.IsNullOrEmpty(ndxData.GetValue<string>("ofullname")) ? "" : ndxData.GetValue<string>("otypeid");
            Form.edtOType.Text = ndxData.GetValue<string>("ofullname");
            // Tag holds the debit/credit type, or "0" when there is no counterparty;
            // DisposeBillData converts this Tag back to an int as difatype.
            Form.edtOType.Tag = string.IsNullOrEmpty(ndxData.GetValue<string>("ofullname")) ? "0" : ndxData.GetValue<string>("difatype");
           
            //单据录入员
            FBills.inputno = ndxData.GetValue<string>("inputno");
            // BillOldBillInfo keeps the values as loaded. SetButtonEnable uses the period to test
            // for a missing accounting month, and FormatBillXml sends the timestamp back.
            BillOldBillInfo.obDate = ndxData.GetValue<string>("date");
            BillOldBillInfo.obNumber = ndxData.GetValue<string>("number");
            BillOldBillInfo.obInputName = ndxData.GetValue<string>("inputname");
            BillOldBillInfo.obPeriod = ndxData.GetValue<int>("period");
            BillOldBillInfo.obTimeStamp = ndxData.GetValue<int>("timestamp");
            // Read from the "auditleveal" field exactly as spelled.
            AuditLeveal = ndxData.GetValue<int>("auditleveal");
            //重新判断单据状态（取消确认单据状态）
            ReSetBillState(ndxData.GetValue<int>("draft"));

            //付出金额、单位、部门
            IList detList = billData.GetValue<System.Collections.IList>("details");
            // Only the first detail row feeds the account, amount and name fields. A null or empty
            // list leaves those controls unchanged.
            if (detList != null && detList.Count > 0)
            {
                Form.edtAccount.Value = ((HashObject)detList[0]).GetValue<string>("atypeid");
                Form.edtAccount.Text = ((HashObject)detList[0]).GetValue<string>("afullname");
                Form.edtAccountTotal.Text = ((HashObject)detList[0]).GetValue<string>("total");
            }
          
            //取该单据的打印修改,签字状态
            AfterLoadBill(ndxData.GetValue<int>("draft"));
        }
        #endregion
        #region 设置梯子方案模板并保存单据数据；单据信息组成xml格式的字符串；
        protected override void FormatBillXml(TBillProcessType FBillProcessType, BillData ABillData)
        {
            base.FormatBillXml(FBillProcessType, ABillData);
            //格式化xml数据--设置生成单据的状态
            FBillXml.BillState = BillState;
            // A new bill (state None) sends timestamp 0. Any other bill sends the timestamp it was
            // loaded with, so a bill loaded with timestamp 7 is saved with 7.
            if (BillState == TBillState.bsNone)
                FBillXml.TimeStamp = 0;
            else
                FBillXml.TimeStamp = BillOldBillInfo.obTimeStamp;
            // The serial info is built from the same BillData before the builder formats
            // everything in one call.
            FBillXml.FormatAllXml(FBillProcessType, ABillData, LoadBillSerialInfo(ABillData));
        }

        /// <summary>
        /// 格式化借款单明细数据
        /// </summary>
        /// <param name="billData"></param>
        /// <returns></returns>
        protected override BillData DisposeBillData(BillData billData)
        {
            // The base builds the common data first; the loan-specific fields are then set on top
            // of it.
            BillData data = base.DisposeBillData(billData);
            // The period is the month of the bill date, so a bill dated in March gets period 3.
            data.period = data.billdate.Month;
            // A loaded bill keeps its original input clerk. For copy-new, unknown or new states,
            // the value the base produced stays.
            if (BillState != TBillState.bsCopyNew && BillState != TBillState.bsUnknown && BillState != TBillState.bsNone)
                data.inputno = FBills.inputno;
            //------加载附件张数---------
            data.attach = Form.edtAccessoryCount.Text.ToInt32();
            
            // The gathering date text is converted with ToShortDateString.
            data.gatheringdate = Form.dtpGatheringDate.Text.ToShortDateString();

            // The header total and the detail total below are parsed from the same amount text, so
            // they always match.
            data.total = Func.ToTotal(Form.edtAccountTotal.Text);
            //债权类型
            if (!Form.edtOType.Value.ToString().Equals(string.Empty))
            {
                // When a counterparty is chosen, the header atypeid holds the counterparty id, and
                // difatype is read back from the Tag set in LoadBillData.
                data.difatype = ((FrameworkElement)Form.edtOType).Tag.ToInt32();
                data.atypeid = Form.edtOType.Value.ToString();
            }
            //付出科目、金额、往来单位、往来部门
            BillDetail detail1 = new BillDetail();
            // The detail row's atypeid is the chosen account, unlike the header atypeid above.
            detail1.atypeid = Form.edtAccount.Value.ToString();
            detail1.projectid = Form.edtDType.Value.ToString();
            detail1.total = Func.ToTotal(Form.edtAccountTotal.Text);
            // The loan has exactly one detail row: usedtype 1, order 0, group 0.
            detail1.usedtype = 1;
            detail1.dlyorder = 0;
            detail1.groupId = 0;
            data.Details.Add(detail1);
       
            return data;
        }

        #endregion

        #region 按钮事件相关
        /// <summary>
        /// 修改按钮事件
        /// </summary>
        public override void DobtnModifyClick(object sender, EventArgs e)
        {
            // Only a locally audited bill is checked. Any exception thrown by CheckCanModify stops
            // the base handler from running.
            if (BillState == TBillState.bsLocalAudited)//已审核的单据才调用
            {
                //按钮触发时检查是否可修改
                Service.CheckCanModify(FBills.vchcode);
            }
            base.DobtnModifyClick(sender, e);
        }

        /// <summary>
        /// 保存按钮事件
        /// </summary>
        public override void DobtnSaveClick(object sender, EventArgs e)
        {
            // The same server check guards saving a locally audited bill, before the base save
            // runs.
            if (BillState == TBillState.bsLocalAudited)//已审核的单据才调用
            {
                //按钮触发时检查是否可修改
                Service.CheckCanModify(FBills.vchcode);
            }
            base.DobtnSaveClick(sender, e);
        }
        #endregion

        #region 窗体事件

        /// <summary>
        /// 进入窗体
        /// </summary>
        public override void DoFormLoading(object sender, EventArgs e)
        {
            // vchtype is assigned again here because loading can run before Initialize. The
            // next-bill menu is handed to the base before it loads the form.
            FBills.vchtype = BillBasicConfig.Loan_Vchtype;     //单据类型
            menuViewNextBill = Form.meViewNextBill;
            base.DoFormLoading(sender, e);
        }

        #endregion
        
        #region 构造函数
        /// <summary>
        /// Wraps an already created loan form.
        /// </summary>
        public BillLoanAction(BillLoanForm form)
            : base(form) { }

        /// <summary>
        /// Without a form argument, the base presumably obtains one through CreateForm.
        /// </summary>
        public BillLoanAction() : base() { }

        protected override BillLoanForm CreateForm()
        {
            // Builds the form from the BillLoan.gaml layout under CAManage/Bills.
            return GamlReader.LoadForm<BillLoanForm>("CAManage/Bills/BillLoan.gaml");
        } 
        #endregion

    }
}
