/*
 * Drives the client side of a bill form's save, modify, delete, copy, audit, mid-save, mid-modify,
 * mid-audit and resume actions. A typical action checks a permission and turns the form's data
 * into a BillData. It then builds a TBillProcessParam from FBillXml, lets FBillChecker or
 * ProcessAuditMidData approve it, and calls one service method whose reply goes to a
 * Process...RetData handler. A -10 reply is routed through ProcessRetData, which opens a conflict
 * dialog and can resend the same call with forceModify set. Outcomes reach the caller through the
 * BillSaveAuditingHanlder callback as a TBillSaveAuditState, and SaveData and AuditMidData wrap
 * that callback to keep buttons, cursor and edit area in step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using CommonServer.Bills.Proxy;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据处理的通用过程，共享部分
    /// </summary>
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>,
        BillForm, IPrintReportInterceptor, IPrintReportCheckRight, BillSelector.ISelectorParentForm, IBillCheckColumnCanModify,
        IPrintGetPtypeImage, BillSelector.ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {

        #region 

        /// <summary>
        /// 操作反馈结果
        /// </summary>
        public delegate void ProcessRetDataHandler(IHashObject result,
            TBillProcessParam FBillProcessParam, string billNumber, string successMessage,
            BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate);
        /// <summary>
        /// Matches ProcessAuditingFailed and ProcessSaveFailed, so ProcessRetData can call either
        /// one when the conflict dialog is cancelled. ProcessRetDataHandler likewise matches the
        /// four Process...RetData methods, which are passed in as reply handlers.
        /// </summary>
        public delegate void ProcessRetDataFaieldHandler(BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate);

        /// <summary>
        /// 单据保存反馈结果
        /// </summary>
        /// <param name="result"></param>
        /// <param name="FBillProcessParam"></param>
        /// <param name="billNumber"></param>
        /// <param name="OnSaveAudited"></param>
        /// <param name="saveAuditSate"></param>
        public void ProcessSaveRetData(IHashObject result,
            TBillProcessParam FBillProcessParam, string billNumber, string successMessage,
            BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // A negative retCode is an error: the server's errMessage is shown and the caller's
            // callback runs only after the box is closed, with the state passed in; no reload
            // happens. Within this file a -10 code reaches this method only as the reply to a
            // forced retry from ProcessRetData, and it is then treated like any other error.
            if (result.GetValue<int>("retCode") < 0)
            {
                // The callback is given to the message box rather than called directly, so the
                // caller is told only after the user has closed the box.
                MessageBox.Show(result.GetValue<string>("errMessage"), delegate()
                {
                    if (OnSaveAudited != null) OnSaveAudited(saveAuditSate);
                });
                return;
            }
            // On success, lists are refreshed in add mode and the non-negative retCode is stored
            // as the bill's vchcode. For example, a reply of 1523 sets FBills.vchcode to 1523
            // before Load runs.
            CommonFunc.RefreshBillData(BillMode.BillAdd);
            FBills.vchcode = result.GetValue<int>("retCode");
            // The callback is handed to Load's completion delegate, so it runs after the reload
            // and not here. The load result itself is not examined, and the state reported is the
            // one the caller passed in.
            Load((TBillLoadState loadResult) =>
            {
                if (OnSaveAudited != null)
                    OnSaveAudited(saveAuditSate);
            }, false);
        }

        /// <summary>
        /// 更改保存反馈结果
        /// </summary>
        /// <param name="result"></param>
        /// <param name="FBillProcessParam"></param>
        /// <param name="billNumber"></param>
        /// <param name="OnSaveAudited"></param>
        /// <param name="saveAuditSate"></param>
        protected void ProcessModifyRetData(IHashObject result,
            TBillProcessParam FBillProcessParam, string billNumber, string successMessage,
            BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // Same contract as ProcessSaveRetData: a negative retCode shows errMessage and calls
            // back after the box closes. It handles modify, mid-save and mid-modify replies, and
            // also -10 retries of audit and mid-audit, because those callers pass it to
            // ProcessRetData.
            if (result.GetValue<int>("retCode") < 0)
            {
                MessageBox.Show(result.GetValue<string>("errMessage"), delegate()
                {
                    if (OnSaveAudited != null) OnSaveAudited(saveAuditSate);
                });
                return;
            }
            // Success refreshes lists in update mode, which is the only difference from
            // ProcessSaveRetData. It then stores the non-negative retCode as vchcode before
            // reloading.
            CommonFunc.RefreshBillData(BillMode.BillUpdate);
            FBills.vchcode = result.GetValue<int>("retCode");
            // As with saving, the callback waits for Load to finish and reports the caller's
            // state, not a new one.
            Load((TBillLoadState loadResult) =>
            {
                if (OnSaveAudited != null)
                    OnSaveAudited(saveAuditSate);
            }, false);
        }

        /// <summary>
        /// 单据删除反馈结果
        /// </summary>
        /// <param name="result"></param>
        /// <param name="FBillProcessParam"></param>
        /// <param name="billNumber"></param>
        /// <param name="OnSaveAudited"></param>
        /// <param name="saveAuditSate"></param>
        protected void ProcessDeleteRetData(IHashObject result,
            TBillProcessParam FBillProcessParam, string billNumber, string successMessage,
            BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // Only retCode 0 counts as a successful delete. The -2 branch and every other code,
            // positive ones included, show errMessage and call back once the box is closed, so
            // both error branches behave the same.
            int retCode = result.GetValue<int>("retCode");
            switch (retCode)
            {
                case 0:
                    // A delete refreshes lists in delete mode and calls back at once; no Load
                    // follows.
                    CommonFunc.RefreshBillData(BillMode.BillDelete);
                    if (OnSaveAudited != null) OnSaveAudited(saveAuditSate);
                    break;
                case -2:
                    MessageBox.Show(result.GetValue<string>("errMessage"), delegate()
                    {
                        if (OnSaveAudited != null) OnSaveAudited(saveAuditSate);
                    });
                    break;
                default:
                    MessageBox.Show(result.GetValue<string>("errMessage"), delegate()
                    {
                        if (OnSaveAudited != null) OnSaveAudited(saveAuditSate);
                    });
                    break;
            }
        }

        /// <summary>
        /// 单据审核反馈结果
        /// </summary>
        /// <param name="result"></param>
        /// <param name="FBillProcessParam"></param>
        /// <param name="billNumber"></param>
        /// <param name="OnSaveAudited"></param>
        /// <param name="saveAuditSate"></param>
        protected void ProcessAuditingRetData(IHashObject result,
            TBillProcessParam FBillProcessParam, string billNumber, string successMessage,
            BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // Audit success is retCode 0 only; any other value shows errMessage and then calls
            // back. Within this file a -10 reply never arrives here, because AuditingData sends it
            // to ProcessRetData.
            int retCode = result.GetValue<int>("retCode");
            switch (retCode)
            {
                case 0:
                    {
                        // Lists are refreshed in update mode before the success message appears.
                        CommonFunc.RefreshBillData(BillMode.BillUpdate);

                        // The success message is shown first, and DoAfterFinalAudit runs only when
                        // the box is closed. It receives the retCode read again from the reply,
                        // which in this branch is always 0, and it is given the caller's callback,
                        // so calling back is left to it.
                        MessageBox.Show(successMessage, delegate()
                        {
                            DoAfterFinalAudit(saveAuditSate, OnSaveAudited, result.GetValue<int>("retCode"));
                        });
                        break;
                    }
                default:
                    MessageBox.Show(result.GetValue<string>("errMessage"), delegate()
                    {
                        if (OnSaveAudited != null) OnSaveAudited(saveAuditSate);
                    });
                    break;
            }
        }

        /// <summary>
        /// 单据审核失败动作
        /// </summary>
        /// <param name="OnSaveAudited"></param>
        /// <param name="saveAuditSate"></param>
        protected void ProcessAuditingFailed(BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // Only forwards the current state to the caller. Its signature matches
            // ProcessRetDataFaieldHandler, so ProcessRetData can call it when the user cancels the
            // conflict dialog, and AuditingData calls it when the checker fails.
            if (OnSaveAudited != null) OnSaveAudited(saveAuditSate);
        }

        /// <summary>
        /// 单据保存失败动作
        /// </summary>
        /// <param name="OnSaveAudited"></param>
        /// <param name="saveAuditSate"></param>
        protected void ProcessSaveFailed(BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // Called when FBillChecker reports Failed during a save or modify, and by
            // ProcessRetData when the conflict dialog is cancelled. It reports whatever state the
            // caller hands in.
            if (OnSaveAudited != null) OnSaveAudited(saveAuditSate);
        }

        /// <summary>
        /// Routes replies that may carry the -10 conflict code. OnBilProcess is the same service
        /// method that produced result (SaveBill, ModifyBill, AuditingBill, MidSaveBill,
        /// MidModifyBill, AuditMidBill or DeleteBill), so it can be repeated. OnRetData handles
        /// replies, and OnRetDataFaield, which may be null, runs when the dialog is cancelled.
        /// </summary>
        protected void ProcessRetData(ProcessRetDataHandler OnRetData, ProcessRetDataFaieldHandler OnRetDataFaield,
            BillProcessHandler OnBilProcess, IHashObject result, TBillProcessParam FBillProcessParam, string billNumber, string successMessage, BillSaveAuditingHanlder OnSaveAudited,
            TBillSaveAuditState saveAuditSate)
        {
            // The busy indicator is cleared first, whatever the code. It is turned back on only
            // when the user chooses to overwrite and the call is sent again.
            UIUtils.SetBusy(this, false);
            // -10 opens DataConflictWindow keyed by the bill number; any other code, success or
            // error, goes straight to OnRetData.
            if (result.GetValue<int>("retCode") == -10)
            {
                DataConflictWindow dataConflict = new DataConflictWindow();
                {
                    dataConflict.BillKey =    billNumber;
                    dataConflict.ChildClosed += delegate(object sender, ClosedEventArgs e)
                    {
                        // DialogResult is a nullable bool read through Value; true means the user
                        // confirmed one of the two choices, false means cancel.
                        if (dataConflict.DialogResult.Value)
                        {
                            // Without overwrite, the unsaved data is reloaded in draft-edit mode
                            // and neither OnRetData nor the failure handler is called, so the
                            // caller's callback is not reached on this branch.
                            if (dataConflict.OverWrite)
                            {
                                // forceModify is set on the same parameter object, which is
                                // serialised again with ToHash and sent through the original
                                // service method. The reply goes straight to OnRetData, not back
                                // through this router, so a second -10 is handled there as a plain
                                // negative error.
                                FBillProcessParam.forceModify = true;
                                UIUtils.SetBusy(this);
                                OnBilProcess(FBillProcessParam.ToHash(), delegate(IHashObject resultCon)
                                {
                                    OnRetData(resultCon, FBillProcessParam, billNumber, successMessage, OnSaveAudited, saveAuditSate);
                                });
                            }
                            else
                            {
                                // 将没有保存的数据加载到界面上
                                CommonFunc.RefreshBillData(BillMode.DraftEdit);
                            }
                        }
                        else
                        {
                            // On cancel, the failure handler reports the caller's state.
                            // DeleteData passes null here, so a cancelled delete conflict reports
                            // nothing.
                            if (OnRetDataFaield != null)
                                OnRetDataFaield(OnSaveAudited, saveAuditSate);
                        }
                    };
                    // The dialog is owned by the bill form. The rest of the flow lives in
                    // ChildClosed, so ProcessRetData returns without calling any handler.
                    dataConflict.Owner = this.Form;
                    dataConflict.Show();
                };
            }
            else
            {
                // Non-conflict replies, success and other errors alike, are passed unchanged to
                // the handler given by the caller.
                OnRetData(result, FBillProcessParam, billNumber, successMessage, OnSaveAudited, saveAuditSate);
            }
        }
        #endregion

        #region BillForm 成员

        /// <summary>
        /// 打印菜单，可以是一个 <see cref="MenuItem"/>，也可以是一个 <see cref="Menu"/>。
        /// </summary>
        /// <remarks>
        /// 默认情况下，<see cref="BillParentAction&lt;TForm, TService&gt;"/> 自动设置各种常规单据的打印菜单。
        /// <see cref="BillParentAction&lt;TForm, TService&gt;"/> 重写此属性可改变或禁用此机制。
        /// </remarks>
        public virtual System.Windows.FrameworkElement BillPrintMenu
        {
            // Returns null unless a derived form overrides it with its own print menu.
            get { return null; }
        }

        /// <summary>
        /// 工具条中 单据[保存]按钮。
        /// </summary>
        public virtual CMToolButton BillSaveButton
        {
            // Returns null unless overridden. SaveData reads this button's Tag and Cursor, so a
            // form that uses SaveData must override it with a button whose Tag holds its
            // TBillFormButtonType.
            get { return null; }
        }

        /// <summary>
        /// 工具条中 新开单据菜单
        /// </summary>
        /// <remarks>
        /// 默认情况下，<see cref="BillParentAction&lt;TForm, TService&gt;"/> 自动设置各种常规单据的打印菜单。
        /// <see cref="BillParentAction&lt;TForm, TService&gt;"/> 重写此属性可改变或禁用此机制。
        /// </remarks>
        public virtual System.Windows.FrameworkElement BillNewMenu
        {
            // Returns null unless a derived form overrides it.
            get { return null; }
        }

        /// <summary>
        /// 单据保存操作。
        /// </summary>
        public virtual bool SaveData(BillSaveAuditingHanlder OnSaveAudited)
        {
            TBillSaveAuditState saveAuditSate;
            // The full save runs when system switch 120 is off, or when billSaveLoadState is
            // neither Save nor AddNew. With the switch on and one of those two states, the else
            // branch skips the server and only clears or reloads the form.
            if (!GlobalStaticParams.CheckSysCon(120) || (billSaveLoadState != TBillSaveLoadState.Save &&  billSaveLoadState != TBillSaveLoadState.AddNew) )
            {
                try
                {
                    // setSaveState keeps the latest state in the local saveAuditSate and passes
                    // false for the save button to BillButtonState. Every state change of this
                    // save goes through it.
                    Action<TBillSaveAuditState> setSaveState = delegate(TBillSaveAuditState processState)
                    {
                        saveAuditSate = processState;
                        if (BillButtonState != null)
                            BillButtonState((TBillFormButtonType)BillSaveButton.Tag, false);
                    };

                    // The caller's callback is wrapped so that every report from ProcessSaveData
                    // or its reply handlers also updates the local state and the button before
                    // reaching the caller. The original delegate is kept in onSaveAuditedCaller
                    // because the wrapper is assigned to the same variable, and calling that
                    // variable from inside would call the wrapper again.
                    var onSaveAuditedCaller = OnSaveAudited;
                    OnSaveAudited = (TBillSaveAuditState processState) =>
                    {
                        setSaveState(processState);
                        if (onSaveAuditedCaller != null)
                            onSaveAuditedCaller(processState);
                    };

                    // The saving state is recorded before anything else, so the save button is
                    // already off while the overloaded SaveData decides whether to go on.
                    setSaveState(TBillSaveAuditState.saving);
                    var oldEnable = UIUtils.IsEnabled(Form.EditArea);
                    var meSaveBill = (MenuItem)Form.FindControl("meSaveBill");
                    var defaultCursor = BillSaveButton.Cursor;                   
                    // saveData is the continue path handed to the overload; it starts
                    // ProcessSaveData with the wrapped callback.
                    SaveDataHanlder saveData = delegate
                    {
                        ProcessSaveData(OnSaveAudited);
                    };

                    // On failure the exception state is recorded and the exception is thrown
                    // again, leaving its handling to whichever code inside the overload invokes
                    // this delegate.
                    SaveDataFaieldHanlder saveFaield = delegate(Exception e2)
                    {
                        setSaveState(TBillSaveAuditState.saveAddNewException);
                        throw e2;
                    };

                    // Lets the overload report intermediate states, which pass through
                    // setSaveState like all others.
                    SaveDataAuditingdHanlder saveAuditing = delegate(TBillSaveAuditState processState)
                    {
                        setSaveState(processState);
                    };

                    // FBills.auditPower is passed to the overload together with the three
                    // delegates; which of them runs, and when, is decided there.
                    SaveData(FBills.auditPower, saveData, saveFaield, saveAuditing);
                }
                catch (Exception e)
                {
                    // Any exception that reaches here is first reported through the wrapped
                    // callback as saveAddNewException, then shown.
                    if (OnSaveAudited != null) OnSaveAudited(TBillSaveAuditState.saveAddNewException);
                    MessageBox.Show(e.Message);
                }
                // This branch always returns false; the result of the save is known only through
                // the callback.
                return false;
            }
            else
            {
                // Switch 120 path: nothing is sent to the server, the state is set to saveFinal
                // and billSaveLoadState becomes Save.
                saveAuditSate = TBillSaveAuditState.saveFinal;
                billSaveLoadState = TBillSaveLoadState.Save;

                // A bill in Add, AddNew or AddRed state whose modify state is Add or Red is
                // cleared and reported at once. Any other bill is reloaded and reported after Load
                // completes; both ways return false.
                if ((BillState == TBillState.Add || BillState == TBillState.AddNew || BillState == TBillState.AddRed) && 
                    (BillModifyState == TBillModifyState.Add || BillModifyState == TBillModifyState.Red))
                {
                    ClearBillData();
                    if (OnSaveAudited != null)
                        OnSaveAudited(saveAuditSate);
                    return false;
                }
                else
                {
                    Load(delegate(TBillLoadState loadResult)
                    {
                        if (OnSaveAudited != null)
                        {
                            OnSaveAudited(saveAuditSate);
                        }
                    }, false);
                    return false;
                }
            }
        }

        /// <summary>
        /// 单据审核操作。
        /// </summary>
        public virtual bool AuditingData(BillSaveAuditingHanlder OnSaveAudited)
        {
            try
            {
                // Requires the Audit permission; the message names the audit button's text and the
                // form title. Anything thrown here or in the setup below is shown by the outer
                // catch, which returns true.
                UIUtils.CheckError(!this.powerDetail.Detail[FuncDetailPowers.Audit], "你没有{0}{1}的权限，不能继续。", ((Form.FindControl("btnAudit") as CMToolButton)).Text,    Form.Title);

                // auditCheckNumber is the state reported by failure and exception paths until the
                // Auditing delegate records a newer one. All closures below share this one
                // variable.
                var saveAuditSate = TBillSaveAuditState.auditCheckNumber;
                var defaultCursor = ((CMToolButton)Form.FindControl("btnAudit")).Cursor;

                // Whether the bill uses final audit is read once and stored both in FBills and in
                // the billUseAuditing field; the success message and draft flag below depend on
                // it.
                FBills.billUserAuditing = GetBillUseAuditing();
                billUseAuditing = FBills.billUserAuditing;
                // ProcessAudit is the work run by the AuditingData overload, which supplies
                // auditRetData. Its auditMessage becomes the audit opinion only after the checker
                // passes.
                Action<BillAuditProcess.AuditRetData> ProcessAudit = delegate(BillAuditProcess.AuditRetData auditRetData)
                {
                    try
                    {
                        TService service;
                        var billData = new BillData();

                        // The form's data arrives as a hash and is stamped with draft Save, the
                        // vchtype and alwaysRefreshNumber true. vchCode is added for every state
                        // except AddNew.
                        var resultcheck = Form.SaveData();
                        resultcheck[BillDataConsts.draft] = TBillDraftState.Save;

                        if (BillState != TBillState.AddNew)
                        {
                            resultcheck[BillDataConsts.vchCode] = FBills.vchcode;
                        }
                        resultcheck[BillDataConsts.vchType] = FBills.realvchtype;
                        resultcheck[BillDataConsts.alwaysRefreshNumber] = true;

                        // With system switch 72 on, an AddNew bill whose number edit still shows
                        // the old bill's number keeps that number by setting alwaysRefreshNumber
                        // to false. If the number was edited, the flag stays true.
                        if (BillState == TBillState.AddNew && GlobalStaticParams.CheckSysCon(72))
                        { // 新增保存特殊处理
                            if (BillOldBillInfo.obNumber.Equals(this.billNumberEdit.Text))
                            {
                                resultcheck[BillDataConsts.alwaysRefreshNumber] = false;
                            }
                        }

                        // header is a clone passed through DisposeBillData and into BillData.
                        // RefreshBillNumber below is read from resultcheck, not from header.
                        var header = resultcheck.Clone();
                        string successMessage = string.Empty;

                        this.DisposeBillData(header);
                        billData.FromHash(header);
                        billData.SetDetailData(header);
                        this.DisposeBillData(billData);

                        // Without resettle and without final audit, the message says the final
                        // audit state became unaudited; in every other case it says audited.
                        if (!FReSettle && !FBills.billUserAuditing)
                        {
                            successMessage = string.Format("［{0}］【{1}】修改最终审核状态为“未审”。", this.Form.Title, billData.billnumber);
                        }
                        else
                        {
                            successMessage = string.Format("［{0}］【{1}】修改最终审核状态为“已审”。", this.Form.Title, billData.billnumber);
                        }

                        IHashObject FBillData;

                        // A summary that is empty or only whitespace is replaced by
                        // GetAutoSummary. ndxsummary must be non-null here, since Trim is called
                        // on it first.
                        if (string.IsNullOrEmpty(billData.ndxsummary.Trim()))
                        {
                            billData.ndxsummary = this.GetAutoSummary(billData);
                        }

                        service = this.Service;
                        // The server's bill data for the bill date (formatted yyyy-MM-dd) and the
                        // real vchtype supplies the accounting period. A bill for which IsIniBill
                        // is true gets period 0 instead.
                        FBillData = service.GetBillData(resultcheck.GetValue<DateTime>("billdate").ToString("yyyy-MM-dd"), FBills.realvchtype);
                        if (IsIniBill())
                        {
                            billData.period = 0;
                        }
                        else
                        {
                            billData.period = FBillData.GetValue<int>("period");
                        }

                        // A draft becomes Audited, and a non-resettle bill without final audit
                        // becomes Unaudit. In other cases the draft value from the form data
                        // stays.
                        if (this.BillModifyState == TBillModifyState.Draft)
                        {
                            billData.draft = (int)TBillDraftState.Audited;
                        }
                        else if (this.BillModifyState != TBillModifyState.ReSettle && !FBills.billUserAuditing)
                        {
                            billData.draft = (int)TBillDraftState.Unaudit;
                        }
                        // inputno keeps the bill's stored value unless the modify state is Normal
                        // or SaveAs, in which case the current operator's name is written.
                        // ProcessSaveData tests Add and Red here instead.
                        if (this.BillModifyState != TBillModifyState.Normal && this.BillModifyState != TBillModifyState.SaveAs)
                        {
                            billData.inputno = FBills.inputno;
                        }
                        else
                        {
                            billData.inputno = GlobalStaticParams.CurrOperatorName;
                        }

                        // Serial number registration and FormatBillXml run for this billData
                        // before the parameter is built; every XML field below is read from
                        // FBillXml after that call.
                        this.LoadBillSerialInfo(billData);
                        FormatBillXml(TBillProcessType.Save, billData);

                        var FBillProcessParam = new TBillProcessParam();
                        FBillProcessParam.VchCode = FBills.vchcode;
                        FBillProcessParam.VchType = FBills.realvchtype;
                        FBillProcessParam.Draft = billData.draft;
                        FBillProcessParam.AuditOpinion = "";
                        FBillProcessParam.ArSettleType = FBills.arSettleType;
                        FBillProcessParam.ApSettleType = FBills.apSettleType;
                        FBillProcessParam.CancelType = billData.canceltype;
                        FBillProcessParam.IsClient = billData.isclient;
                        FBillProcessParam.Date = billData.billdate.ToString("yyyy-MM-dd");
                        FBillProcessParam.RefreshBillNumber = resultcheck.GetValue<bool>("alwaysrefreshnumber");
                        FBillProcessParam.Appoint = FBillXml.Appoint; // 指定的出入库顺序表，(出库填料)
                        FBillProcessParam.TimeStamp = FBillXml.TimeStamp;
                        FBillProcessParam.TotalZero = FBillXml.TotalZero;
                        FBillProcessParam.TitleXml = FBillXml.TitleXml;
                        FBillProcessParam.DetailXml = FBillXml.DetailXml;
                        FBillProcessParam.JsXml = FBillXml.JsXml;
                        FBillProcessParam.ArCancelXml = FBillXml.ArCancelXml;
                        FBillProcessParam.ApCancelXml = FBillXml.ApCancelXml;
                        FBillProcessParam.FeeAllotXml = FBillXml.FeeAllotXml;
                        FBillProcessParam.ExpenseAllotXml = FBillXml.ExpenseAllotXml;
                        FBillProcessParam.ToQtyXml = FBillXml.ToQtyXml;
                        FBillProcessParam.ToQtyXml2 = FBillXml.ToQtyXml2;
                        FBillProcessParam.CorrespondXml = FBillXml.CorrespondXml;
                        FBillProcessParam.StocksXml = FBillXml.StockXml;
                        FBillProcessParam.CommissionXml = FBillXml.CommissionXml;
                        FBillProcessParam.ConsignStockXml = FBillXml.ConsignStockXml;
                        FBillProcessParam.ProduceStockXml = FBillXml.ProduceStockXml;
                        FBillProcessParam.SerialNoDetailXml = FBillXml.SerialNoXml;
                        FBillProcessParam.ReSettle = FReSettle;
                        FBillProcessParam.CheckBill = true;
                        // For the four listed voucher types with system switch 201 on, the serial
                        // number detail XML is sent empty.
                        if (ExtendFuc.In(FBills.vchtype, (int)ClientVchType.PtypePanCha, (int)ClientVchType.ChaoBaoCaiGouDanQuan,
                          (int)ClientVchType.ChaoBaoGongYingDanQuan, (int)ClientVchType.ChaoBaoGouGouTuiHuo) && GlobalStaticParams.CheckSysCon(201))
                        {
                            FBillProcessParam.SerialNoDetailXml = "";
                        }

                        // The checker gets the parameter and a process type: ReSettle when
                        // FReSettle is set, otherwise Save, so an audit runs the save checks.
                        FBillChecker.BillProcessParam = FBillProcessParam;
                        if (FReSettle)
                        {
                            FBillChecker.BillProcessType = TBillProcessType.ReSettle;
                        }
                        else
                        {
                            FBillChecker.BillProcessType = TBillProcessType.Save;
                        }
                        FBillChecker.Check((TBillCheckerState checkResult) =>
                        {
                            // A failed check reports the current state through
                            // ProcessAuditingFailed; no server call is made.
                            if (checkResult == TBillCheckerState.Failed)
                            {
                                ProcessAuditingFailed(OnSaveAudited, saveAuditSate);
                            }
                            else
                            {
                                FBillProcessParam.AuditOpinion = auditRetData.auditMessage;
                                service = this.Service;
                                // The change check passes the timestamp held in BillOldBillInfo
                                // before the audit is sent; its return value is not examined here.
                                service.CheckBillChange(FBills.vchcode, FBills.realvchtype, BillOldBillInfo.obTimeStamp);
                                service = this.Service;
                                service.AuditingBill(FBillProcessParam.ToHash(),
                                      delegate(IHashObject result)
                                      {
                                          // -10 goes to the conflict dialog, with AuditingBill as
                                          // the retried call and ProcessModifyRetData as the reply
                                          // handler. A forced audit therefore ends with a reload,
                                          // not the audit success message. Every other code goes
                                          // to ProcessAuditingRetData.
                                          int retCode = result.GetValue<int>("retCode");
                                          switch (retCode)
                                          {
                                              case -10:
                                                  ProcessRetData(ProcessModifyRetData, ProcessAuditingFailed,
                                                      this.Service.AuditingBill,
                                                      result, FBillProcessParam, billData.billnumber, successMessage,
                                                      OnSaveAudited, saveAuditSate);
                                                  break;
                                              default:
                                                  ProcessAuditingRetData(result, FBillProcessParam,
                                                      billData.billnumber, successMessage, OnSaveAudited, saveAuditSate);
                                                  break;
                                          }

                                      });
                            }
                        });
                    }
                    catch (Exception e)
                    {
                        // Exceptions inside ProcessAudit are shown, and the callback gets the
                        // latest recorded state once the box is closed.
                        MessageBox.Show(e.Message, delegate
                        {
                            if (OnSaveAudited != null) OnSaveAudited(saveAuditSate); 
                        });
                    }
                };

                // Auditing records each state reported by the overload and toggles the refresh
                // button. It is switched off while the saving flag bit is set and on otherwise;
                // for example, any state containing saving disables btnFlush.
                AuditingDataHanlder Auditing = delegate(TBillSaveAuditState processState)
                {
                    saveAuditSate = processState;
                    if ((processState & TBillSaveAuditState.saving) == TBillSaveAuditState.saving)
                    {
                        if (this.BillButtonState != null)
                            this.BillButtonState(TBillFormButtonType.btnFlush, false);
                    }
                    else
                    {
                        if (this.BillButtonState != null)
                            this.BillButtonState(TBillFormButtonType.btnFlush, true);
                    }
                };

               

                // The third delegate restores the audit button's cursor saved above and re-applies
                // the billModifyState field through BillModifyState.
                return AuditingData(Auditing, ProcessAudit, delegate(TBillSaveAuditState processState)
                {
                    ((CMToolButton)Form.FindControl("btnAudit")).Cursor = defaultCursor;
                    BillModifyState = billModifyState;
                });
            }
            catch (Exception e1)
            {
                // Returns true only when setup failed in this method.
                MessageBox.Show(e1.Message);
                return true;
            }
        }

        /// <summary>
        /// 还原上次单据
        /// </summary>
        public virtual void ResumeData()
        {
            IHashObject result;
            var service = this.Service;

            // resumeData puts the form back after the server step. Its finally block clears the
            // busy indicator on every path, including the early return after Load.
            ResumeDataHanlder resumeData = delegate
            {
                try
                {
                    // && binds tighter than ||, so this reads as (switch 120 on and AddSave) or
                    // DraftAdd. For example, a DraftAdd bill is reloaded even with switch 120 off.
                    if (ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(120) &&  this.billSaveLoadState == TBillSaveLoadState.AddSave || this.billSaveLoadState == TBillSaveLoadState.DraftAdd)
                    {
                        this.Load();
                        return;
                    }
                    // A bill in Add, AddNew, AddRed or Draft state is cleared and set up as a
                    // fresh add with an empty BillInfo. Lists are then refreshed in add mode.
                    if (this.BillState == TBillState.Add || this.BillState == TBillState.AddNew ||
                        this.BillState == TBillState.AddRed || this.BillState == TBillState.Draft)
                    {
                        this.ClearBillData();
                        billModifyState = TBillModifyState.Add;
                        this.FBills = new BillInfo();
                        CommonFunc.RefreshBillData(BillMode.BillAdd);
                    }
                    else
                    {
                        // Load is called while FBills still holds the current bill; FBills is
                        // replaced and the modify state set to Normal only afterwards.
                        this.Load();
                        FBills = new BillInfo();
                        billModifyState = TBillModifyState.Normal;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
                finally
                {
                    UIUtils.SetBusy(this, false);
                }
            };

            // resumeAsk receives the user's answer from the ResumeData overload; a negative answer
            // does nothing.
            ResumeDataAskHanlder resumeAsk = delegate(bool askResult)
            {
                if (askResult)
                {
                    if (this.billModifyState != TBillModifyState.Draft)
                    {
                        // A negative vchcode forces the Normal modify state before ResumeBill is
                        // called with vchtype, vchcode and that state.
                        if (FBills.vchcode < 0)
                        {
                            billModifyState = TBillModifyState.Normal;
                        }

                        result = service.ResumeBill(FBills.vchtype, FBills.vchcode, billModifyState);

                        // Only a non-negative retCode lets resumeData run; on an error, the
                        // message is shown and the form is left as it is.
                        if (result.GetValue<int>("retCode") >= 0)
                        {
                            resumeData();
                        }
                        else
                        {
                            MessageBox.Show(result.GetValue<string>("errMessage"));
                        }
                    }
                    else
                    {
                        // A draft is deleted instead of resumed, which needs the DeleteDraft
                        // right. The form is put back even when the delete fails, once the error
                        // box is closed.
                        if (!this.Service.CheckDraftRight(BillDraftActionType.DeleteDraft))
                        {
                            UIUtils.CheckError(true, string.Format("你没有删除【{0}】草稿的权限。不能继续。", this.Form.Title));
                        }
                        result = service.DeleteDraftBill(FBills.realvchtype, FBills.vchcode);
                        if (result.GetValue<int>("retCode") >= 0)
                        {
                            resumeData();
                        }
                        else
                        {
                            MessageBox.Show(result.GetValue<string>("errMessage"),
                                delegate
                                {
                                    resumeData();
                                });
                        }
                    }
                }
            };

            // The overload decides when to ask and calls the two delegates; nothing here sets the
            // busy state, though resumeData clears it.
            ResumeData(resumeData, resumeAsk);
        }

        /// <summary>
        /// 保存单据数据操作。
        /// </summary>
        /// <param name="OnSaveAudited">保存结束处理方法。</param>
        /// <remarks>
        /// 单据保存成功后，调用 <paramref name="OnSaveAudited"/>。
        /// </remarks>
        protected void ProcessSaveData(BillSaveAuditingHanlder OnSaveAudited)
        {
            // saveCheckNumber is reported on every failure path of this method: a failed check, a
            // cancelled conflict dialog, an error reply or an exception.
            TBillSaveAuditState saveAuditSate = TBillSaveAuditState.saveCheckNumber;

            try
            {
                // 单据检查
                UIUtils.CheckError(!this.powerDetail.Detail[FuncDetailPowers.Save], "你没有{0}{1}的权限，不能继续。",
                    ((CMToolButton)Form.FindControl("btnSave")).Text, Form.Title);
                // Form.SaveData supplies the hash of form fields that is checked and saved below.
                var resultcheck = this.Form.SaveData();  //保存检查
                // Final-audit use is refreshed before the draft flag and the message are chosen.
                this.FBills.billUserAuditing = this.GetBillUseAuditing();
                this.billUseAuditing = FBills.billUserAuditing;

                var billdata = new BillData();//基本数据保存
                //新单保存或者不是开红的需要检查单号是否允许修改
                resultcheck[BillDataConsts.draft] = TBillDraftState.Save;
                // vchCode is written for every state but Draft and AddRed; AuditingData omits it
                // only for AddNew.
                if (this.BillState != TBillState.Draft && this.BillState != TBillState.AddRed)
                {
                    resultcheck[BillDataConsts.vchCode] = FBills.vchcode;
                }
                resultcheck[BillDataConsts.vchType] = FBills.realvchtype;
                resultcheck[BillDataConsts.alwaysRefreshNumber] = true;

                if (this.BillState == TBillState.AddNew && GlobalStaticParams.CheckSysCon(72))
                { // 新增保存特殊处理
                    if (BillOldBillInfo.obNumber.Equals(this.billNumberEdit.Text))
                    {
                        resultcheck[BillDataConsts.alwaysRefreshNumber] = false;
                    }
                }

                var header = resultcheck.Clone();
                // Unlike the audit path, the clone is formatted together with the main, other and
                // process grids before BillData is built from it.
                BillFunction.FormatBillData(header, this.billMainGrid, this.billOtherGrid, this.billProcessGrid);
                string successMessage = string.Empty;

                // 格式化数据。
                this.DisposeBillData(header);
                billdata.FromHash(header);
                billdata.SetDetailData(header);
                this.DisposeBillData(billdata);

                // The plain save message is used without resettle and without final audit, and the
                // posting message otherwise. The save and modify reply handlers do not display it.
                if (!FReSettle && !FBills.billUserAuditing)
                {
                    successMessage = string.Format("［{0}］【{1}】保存成功。", this.Form.Title, billdata.billnumber);
                }
                else
                {
                    successMessage = string.Format("［{0}］【{1}】过账成功。", this.Form.Title, billdata.billnumber);
                }

                //billata 基本数据的初步
                if (string.IsNullOrEmpty(billdata.ndxsummary.Trim()))
                {
                    billdata.ndxsummary = this.GetAutoSummary(billdata);
                }
                // As in AuditingData, the period comes from the server's bill data for the date
                // and vchtype, or is 0 for a bill for which IsIniBill is true.
                IHashObject FBillData;
                var service = this.Service;
                FBillData = service.GetBillData(billdata.billdate.ToString("yyyy-MM-dd"), FBills.realvchtype);
                if (IsIniBill())
                {
                    billdata.period = 0;
                }
                else
                {
                    billdata.period = FBillData.GetValue<int>("period");
                }

                // A draft, or a non-resettle bill that uses final audit, is saved as Audited;
                // otherwise the form's draft value is kept.
                if (this.BillModifyState == TBillModifyState.Draft)
                {
                    billdata.draft = (int)TBillDraftState.Audited;
                }
                else if (this.BillModifyState != TBillModifyState.ReSettle && FBills.billUserAuditing)
                {
                    billdata.draft = (int)TBillDraftState.Audited;
                }
                // Add and Red bills record the current operator as input person; all others keep
                // FBills.inputno.
                if (this.BillModifyState != TBillModifyState.Add && this.BillModifyState != TBillModifyState.Red)
                {
                    billdata.inputno = FBills.inputno;
                }
                else
                {
                    billdata.inputno = GlobalStaticParams.CurrOperatorName;
                }

                this.LoadBillSerialInfo(billdata);
                FormatBillXml(TBillProcessType.Save, billdata);

                // 保存时的过帐参数
                var FBillProcessParam = new TBillProcessParam();
                FBillProcessParam.VchCode = FBills.vchcode;
                FBillProcessParam.VchType = FBills.realvchtype;
                FBillProcessParam.Draft = billdata.draft;
                FBillProcessParam.ArSettleType = FBills.arSettleType;
                FBillProcessParam.ApSettleType = FBills.apSettleType;
                FBillProcessParam.CancelType = billdata.canceltype;
                FBillProcessParam.IsClient = billdata.isclient;
                FBillProcessParam.Date = billdata.billdate.ToString("yyyy-MM-dd");
                // RefreshBillNumber is read from the formatted header here, whereas AuditingData
                // reads it from resultcheck.
                FBillProcessParam.RefreshBillNumber = header.GetValue<bool>("alwaysrefreshnumber");
                FBillProcessParam.Appoint = FBillXml.Appoint; // 指定的出入库顺序表，(出库填料)
                FBillProcessParam.TimeStamp = FBillXml.TimeStamp;
                FBillProcessParam.TotalZero = FBillXml.TotalZero;
                FBillProcessParam.TitleXml = FBillXml.TitleXml;
                FBillProcessParam.DetailXml = FBillXml.DetailXml;
                FBillProcessParam.JsXml = FBillXml.JsXml;
                FBillProcessParam.ArCancelXml = FBillXml.ArCancelXml;
                FBillProcessParam.ApCancelXml = FBillXml.ApCancelXml;
                FBillProcessParam.FeeAllotXml = FBillXml.FeeAllotXml;
                FBillProcessParam.ExpenseAllotXml = FBillXml.ExpenseAllotXml;
                FBillProcessParam.ToQtyXml = FBillXml.ToQtyXml;
                FBillProcessParam.ToQtyXml2 = FBillXml.ToQtyXml2;
                FBillProcessParam.CorrespondXml = FBillXml.CorrespondXml;
                FBillProcessParam.StocksXml = FBillXml.StockXml;
                FBillProcessParam.CommissionXml = FBillXml.CommissionXml;
                FBillProcessParam.ConsignStockXml = FBillXml.ConsignStockXml;
                FBillProcessParam.ProduceStockXml = FBillXml.ProduceStockXml;
                FBillProcessParam.SerialNoDetailXml = FBillXml.SerialNoXml;
                FBillProcessParam.ReSettle = FReSettle;
                FBillProcessParam.CheckBill = true;
                if (ExtendFuc.In(FBills.vchtype, (int)ClientVchType.PtypePanCha, (int)ClientVchType.ChaoBaoCaiGouDanQuan,
                    (int)ClientVchType.ChaoBaoGongYingDanQuan, (int)ClientVchType.ChaoBaoGouGouTuiHuo) && GlobalStaticParams.CheckSysCon(201))
                {
                    FBillProcessParam.SerialNoDetailXml = "";
                }

                // The checker runs with the ReSettle type when FReSettle is set and the Save type
                // otherwise.
                FBillChecker.BillProcessParam = FBillProcessParam;
                if (FReSettle)
                {
                    FBillChecker.BillProcessType = TBillProcessType.ReSettle;
                }
                else
                {
                    FBillChecker.BillProcessType = TBillProcessType.Save;
                }
                // The server is called only after the checker passes, and which call is made
                // depends on BillState.
                FBillChecker.Check(checkResult =>
                {
                    if (checkResult == TBillCheckerState.Failed)
                    {
                        ProcessSaveFailed(OnSaveAudited, saveAuditSate);
                    }
                    else
                    {
                        // Add, AddNew, AddRed and Draft bills go to SaveBill without a change
                        // check. Other bills are first passed to CheckBillChange with the loaded
                        // timestamp and then sent to ModifyBill.
                        if (this.BillState == TBillState.Add || this.BillState == TBillState.AddNew ||
                            this.BillState == TBillState.AddRed || this.BillState == TBillState.Draft)
                        {
                            service = this.Service;
                            service.SaveBill(FBillProcessParam.ToHash(),
                              delegate(IHashObject result)
                              {
                                  int retCode = result.GetValue<int>("retCode");
                                  switch (retCode)
                                  {
                                      // -10 goes to the conflict dialog, which can repeat SaveBill
                                      // with forceModify. Other codes go to ProcessSaveRetData,
                                      // where negatives are errors and other values become the
                                      // vchcode.
                                      case -10:
                                          ProcessRetData(ProcessSaveRetData, ProcessSaveFailed,
                                              this.Service.SaveBill,
                                              result, FBillProcessParam, billdata.billnumber, successMessage, OnSaveAudited, saveAuditSate);
                                          break;
                                      default:
                                          ProcessSaveRetData(result, FBillProcessParam, billdata.billnumber, successMessage, OnSaveAudited, saveAuditSate);
                                          break;
                                  }
                              });
                        }
                        else
                        {
                            service = this.Service;
                            service.CheckBillChange(FBills.vchcode, FBills.realvchtype, BillOldBillInfo.obTimeStamp);
                            service = this.Service;
                            service.ModifyBill(FBillProcessParam.ToHash(),
                              delegate(IHashObject result)
                              {
                                  int retCode = result.GetValue<int>("retCode");
                                  switch (retCode)
                                  {
                                      case -10:
                                          // A modify conflict can be retried through ModifyBill;
                                          // either way the reply ends in ProcessModifyRetData.
                                          ProcessRetData(ProcessModifyRetData, ProcessSaveFailed,
                                              this.Service.ModifyBill,
                                              result, FBillProcessParam, billdata.billnumber, successMessage, OnSaveAudited, saveAuditSate);
                                          break;
                                      default:
                                          ProcessModifyRetData(result, FBillProcessParam, billdata.billnumber, successMessage, OnSaveAudited, saveAuditSate);
                                          break;
                                  }
                              });
                        }
                    }
                });
            }
            catch (Exception e1)
            {
                // The callback runs after the exception box closes, with saveCheckNumber, since no
                // later state is set in this method.
                MessageBox.Show(e1.Message, delegate {
                    if (OnSaveAudited != null) OnSaveAudited(saveAuditSate); 
                });
            }
        }

        /// <summary>
        /// 产生一个序列单据并且赋值
        /// </summary>
        /// <param name="billdata"></param>
        protected void LoadBillSerialInfo(BillData billdata)
        {
            // FormatBillSerial receives billdata and a number type string by reference; the call
            // below reads billdata.billnumbertype.
            var billNumberType = "";
            FormatBillSerial(ref billdata, ref billNumberType);
            var service = this.Service;
            // Without a service the serial data is formatted but not registered.
            if (service == null)
                return;
             // The bill date is sent split into year, month and day, followed by GetBillSerial for
             // its date part, a single space argument, IsOrSetBalance and the e-business bill
             // number.
             service.SaveBillSerialNumber(
                             billdata.vchtype,
                             billdata.prjcode,
                             billdata.ctname,
                             billdata.warehouse,
                             billdata.billnumbertype,
                             billdata.billnumber,
                             billdata.billdate.Year,
                             billdata.billdate.Month,
                             billdata.billdate.Day,
                             this.GetBillSerial(billdata.billdate.Date),
                " ", IsOrSetBalance(), billdata.ebusinessbillnumber);
        }

        /// <summary>
        /// 单据删除操作。
        /// </summary>
        /// <param name="OnSaveAudited">删除结束处理方法。</param>
        public virtual bool DeleteData(BillSaveAuditingHanlder OnSaveAudited)
        {
            try
            {
                // Delete needs the Delete permission, and a bill whose obByAction is "1" is
                // refused with a message saying the system generated it.
                UIUtils.CheckError(!this.powerDetail.Detail[FuncDetailPowers.Delete], "你没有{0}{1}的权限，不能继续。",
                    ((CMToolButton)Form.FindControl("btnDelet")).Text, Form.Title);
                UIUtils.CheckError(BillOldBillInfo.obByAction.Equals("1"), "由系统自动生成的单据，不允许删除");

                IHashObject result;

                // Form.SaveData is called between BeginEdit and CancelEdit; the other actions call
                // it without this pairing.
                Form.BeginEdit();
                var resultcheck = Form.SaveData();
                Form.CancelEdit();
                resultcheck[BillDataConsts.draft] = TBillDraftState.Save;
                resultcheck[BillDataConsts.vchCode] = FBills.vchcode;
                resultcheck[BillDataConsts.vchType] = FBills.realvchtype;
                resultcheck[BillDataConsts.alwaysRefreshNumber] = true;

                var header = resultcheck.Clone();

                // 格式化数据。
                this.DisposeBillData(header);
                var billData = new BillData();
                billData.FromHash(header);
                billData.SetDetailData(header);
                this.DisposeBillData(billData);

                // Drafts are removed with DeleteDraftBill, which needs the DeleteDraft right. The
                // callback gets saveFinal whether the delete succeeds or fails; on failure it runs
                // after the error box closes.
                if (this.BillModifyState == TBillModifyState.Draft)
                {
                    if (!this.Service.CheckDraftRight(BillDraftActionType.DeleteDraft))
                    {
                        UIUtils.CheckError(true, string.Format("你没有删除【{0}】草稿的权限。不能继续。", Form.Title));
                    }
                    result = this.Service.DeleteDraftBill(FBills.realvchtype, FBills.vchcode);
                    if (result.GetValue<int>("retCode") >= 0)
                    {
                        CommonFunc.RefreshBillData(BillMode.BillDelete);
                        if (OnSaveAudited != null)
                            OnSaveAudited(TBillSaveAuditState.saveFinal);
                    }
                    else
                    {
                        MessageBox.Show(result.GetValue<string>("errMessage"), delegate
                        {
                            if (OnSaveAudited != null)
                                OnSaveAudited(TBillSaveAuditState.saveFinal);
                        });
                    }
                }
                else
                {
                    // A non-draft delete sends the codes, a Save draft flag, the payable settle
                    // type, the cancel type from the form, and the title, detail and
                    // correspondence XML currently in FBillXml.
                    var billProcessParam = new TBillProcessParam();
                    billProcessParam.VchCode = FBills.vchcode;
                    billProcessParam.VchType = FBills.realvchtype;
                    billProcessParam.Draft = (int)TBillDraftState.Save;
                    billProcessParam.ApSettleType = FBills.apSettleType;
                    billProcessParam.CancelType = Form.GetCancelType(billData);
                    billProcessParam.TimeStamp = FBillXml.TimeStamp;
                    billProcessParam.TitleXml = FBillXml.TitleXml;
                    billProcessParam.DetailXml = FBillXml.DetailXml;
                    billProcessParam.CorrespondXml = FBillXml.CorrespondXml;
                    billProcessParam.Date = billData.billdate.ToString("yyyy-MM-dd");
                    FBillChecker.BillProcessParam = billProcessParam;
                    FBillChecker.BillProcessType = TBillProcessType.Delete;
                    // Only a Success result continues; for any other checker result nothing
                    // further runs and the callback is not called.
                    FBillChecker.Check(delegate(TBillCheckerState checkResult)
                    {
                        if (checkResult == TBillCheckerState.Success)
                        {
                            var service = this.Service;
                            service.DeleteBill(billProcessParam.ToHash(),
                              delegate(IHashObject result2)
                              {
                                  int retCode = result2.GetValue<int>("retCode");
                                  switch (retCode)
                                  {
                                      case -10:
                                          // OnSaveAudited is passed on, so the caller's
                                          // callback is called after a non-draft delete.
                                          ProcessRetData(ProcessDeleteRetData, null,
                                              this.Service.DeleteBill,
                                              result2, billProcessParam, billData.billnumber, "", OnSaveAudited, TBillSaveAuditState.saveFinal);
                                          break;
                                      default:
                                          // Other codes go to ProcessDeleteRetData: 0 refreshes
                                          // lists and calls back at once, and any other code shows
                                          // errMessage first.
                                          ProcessDeleteRetData(result2, billProcessParam, billData.billnumber,
                                              "", OnSaveAudited, TBillSaveAuditState.saveFinal);
                                          break;
                                  }
                              });
                        }
                    });
                }

                // Returns false once the delete is under way; true comes only from the catch.
                return false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return true;
            }
        }

        /// <summary>
        /// 单据复制操作。
        /// </summary>
        public virtual bool CopyData()
        {
            try
            {
                // Copy needs the Copy permission and makes no server call.
                UIUtils.CheckError(!this.powerDetail.Detail[FuncDetailPowers.Copy], "你没有{0}{1}的权限，不能继续。",
                    ((CMToolButton)Form.FindControl("btnDuplicate")).Text, Form.Title);

                this.FBills.billUserAuditing = this.GetBillUseAuditing();
                this.billUseAuditing = FBills.billUserAuditing;
                // The copy becomes a new bill: the modify state is set to Add,
                // LoadCopyFinished(true) runs, and the form's date edits are refreshed.
                billModifyState = TBillModifyState.Add;
                LoadCopyFinished(true);
                ExtendFuc.DateEdit.ReFresh(this.Form);
                return false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return true;
            }
        }

        /// <summary>
        /// 单据审核保存操作。
        /// </summary>
        public virtual bool MidSaveData(BillSaveAuditingHanlder OnSaveAudited)
        {
            // auditMidSaveCheckNumber is reported on every failure and error path of this method.
            TBillSaveAuditState saveAuditSate = TBillSaveAuditState.auditMidSaveCheckNumber;
            // This permission check sits outside the try, so anything it raises is not caught here
            // and goes to the caller.
            UIUtils.CheckError(!powerDetail.Detail[FuncDetailPowers.MidSave], "你没有{0}{1}的权限，不能继续。",
                ((CMToolButton)Form.FindControl("btnMidSave")).Text, Form.Title);

            try
            {
                var resultcheck = Form.SaveData();
                resultcheck[BillDataConsts.draft] = TBillDraftState.Save;
                if (this.BillState != TBillState.Draft && this.BillState != TBillState.AddRed)
                {
                    resultcheck[BillDataConsts.vchCode] = FBills.vchcode;
                }
                resultcheck[BillDataConsts.vchType] = FBills.realvchtype;
                resultcheck[BillDataConsts.alwaysRefreshNumber] = true;
                if (this.BillState == TBillState.AddNew && ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(72))
                { // 新增保存特殊处理
                    if (BillOldBillInfo.obNumber.Equals(this.billNumberEdit.Text))
                    {
                        resultcheck[BillDataConsts.alwaysRefreshNumber] = false;
                    }
                }

                var header = resultcheck.Clone();
                // The success message takes obBillNumber from the clone before DisposeBillData
                // formats it.
                string successMessage = string.Format("［{0}］【{1}】审核中间保存成功。", this.Form.Title, header.GetValue<string>("obBillNumber"));
                // 格式化数据。
                this.DisposeBillData(header);
                var billData = new BillData();
                // master is filled from a second Form.SaveData call before FromHash reads the
                // formatted header.
                billData.master = this.Form.SaveData() as IDictionary<string, object>;
                billData.FromHash(header);
                billData.SetDetailData(header);
                this.DisposeBillData(billData);
                // XML is built with the MidSave process type; identify is set to 1 only
                // afterwards.
                FormatBillXml(TBillProcessType.MidSave, billData);
                billData.identify = 1;
                // 保存时的过帐参数
                var FBillProcessParam = new TBillProcessParam();
                FBillProcessParam.VchCode = FBills.vchcode;
                FBillProcessParam.VchType = FBills.realvchtype;
                FBillProcessParam.Draft = billData.draft;
                FBillProcessParam.ArSettleType = FBills.arSettleType;
                FBillProcessParam.ApSettleType = FBills.apSettleType;
                FBillProcessParam.CancelType = billData.canceltype;
                FBillProcessParam.IsClient = billData.isclient;
                FBillProcessParam.Date = billData.billdate.ToString("yyyy-MM-dd");
                // RefreshBillNumber is always false here. The parameter also carries MidXml and
                // leaves out several fields that the full save sends, such as ToQtyXml2 and the
                // serial number XML.
                FBillProcessParam.RefreshBillNumber = false;
                FBillProcessParam.Appoint = FBillXml.Appoint; // 指定的出入库顺序表，(出库填料)
                FBillProcessParam.TimeStamp = FBillXml.TimeStamp;
                FBillProcessParam.TotalZero = FBillXml.TotalZero;
                FBillProcessParam.TitleXml = FBillXml.TitleXml;
                FBillProcessParam.DetailXml = FBillXml.DetailXml;
                FBillProcessParam.JsXml = FBillXml.JsXml;
                FBillProcessParam.ArCancelXml = FBillXml.ArCancelXml;
                FBillProcessParam.ApCancelXml = FBillXml.ApCancelXml;
                FBillProcessParam.FeeAllotXml = FBillXml.FeeAllotXml;
                FBillProcessParam.ExpenseAllotXml = FBillXml.ExpenseAllotXml;
                FBillProcessParam.ToQtyXml = FBillXml.ToQtyXml;
                FBillProcessParam.CorrespondXml = FBillXml.CorrespondXml;
                FBillProcessParam.StocksXml = FBillXml.StockXml;
                FBillProcessParam.CommissionXml = FBillXml.CommissionXml;
                FBillProcessParam.MidXml = FBillXml.MidXml;

                // ProcessAuditMidData runs the mid-audit checks and calls back with a checker
                // state. Only Success leads to the change check and MidSaveBill; other results end
                // without calling the callback.
                ProcessAuditMidData(
                    (checkResult) =>
                    {
                        if (checkResult == TBillCheckerState.Success)
                        {
                            var service1 = this.Service;
                            service1.CheckBillChange(FBills.vchcode, FBills.realvchtype, BillOldBillInfo.obTimeStamp);
                            var service = this.Service;
                            service.MidSaveBill(FBillProcessParam.ToHash(),
                              delegate(IHashObject result)
                              {
                                  int retCode = result.GetValue<int>("retCode");
                                  switch (retCode)
                                  {
                                      // A -10 reply can be retried with forceModify through
                                      // MidSaveBill; either route ends in ProcessModifyRetData,
                                      // which reloads on success.
                                      case -10:
                                          ProcessRetData(ProcessModifyRetData, ProcessAuditingFailed,
                                              this.Service.MidSaveBill,
                                              result, FBillProcessParam, billData.billnumber, successMessage, OnSaveAudited, saveAuditSate);
                                          break;
                                      default:
                                          ProcessModifyRetData(result, FBillProcessParam,
                                              billData.billnumber, successMessage, OnSaveAudited, saveAuditSate);
                                          break;
                                  }

                              });
                        }
                    });
                return false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return true;
            }
        }

        /// <summary>
        /// 单据审核修改审核操作。
        /// </summary>
        public virtual bool MidModifyData(BillSaveAuditingHanlder OnSaveAudited)
        {
            // auditMidSaveCheckNumber is reported on every failure path, as in MidSaveData; the
            // permission check below is also outside the try.
            TBillSaveAuditState saveAuditSate = TBillSaveAuditState.auditMidSaveCheckNumber;
            UIUtils.CheckError(!powerDetail.Detail[FuncDetailPowers.MidModify], "你没有{0}{1}的权限，不能继续。",
                ((CMToolButton)Form.FindControl("btnMidModify")).Text, Form.Title);
            try
            {

                var resultcheck = Form.SaveData();
                resultcheck[BillDataConsts.draft] = TBillDraftState.Save;
                if (this.BillState != TBillState.Draft && this.BillState != TBillState.AddRed)
                {
                    resultcheck[BillDataConsts.vchCode] = FBills.vchcode;
                }
                resultcheck[BillDataConsts.vchType] = FBills.realvchtype;
                resultcheck[BillDataConsts.alwaysRefreshNumber] = true;
                if (this.BillState == TBillState.AddNew && GlobalStaticParams.CheckSysCon(72))
                { // 新增保存特殊处理
                    if (BillOldBillInfo.obNumber.Equals(this.billNumberEdit.Text))
                    {
                        resultcheck[BillDataConsts.alwaysRefreshNumber] = false;
                    }
                }

                var header = resultcheck.Clone();
                string successMessage = string.Format("［{0}］【{1}】审核中间修改成功。", this.Form.Title, header.GetValue<string>("obBillNumber"));
                // 格式化数据。
                this.DisposeBillData(header);
                var billData = new BillData();
                billData.master = this.Form.SaveData() as IDictionary<string, object>;
                // Only the header is loaded into BillData here, and this method calls neither
                // SetDetailData nor FormatBillXml, so MidXml below is whatever FBillXml currently
                // holds.
                billData.FromHash(header);
                this.DisposeBillData(billData);
                // 保存时的过帐参数
                var FBillProcessParam = new TBillProcessParam();
                // The parameter carries only the bill code and MidXml.
                FBillProcessParam.VchCode = FBills.vchcode;
                FBillProcessParam.MidXml = FBillXml.MidXml;

                // Only a Success result from the mid-audit checks leads to the change check and
                // MidModifyBill.
                ProcessAuditMidData(
                    (checkResult) =>
                    {
                        if (checkResult == TBillCheckerState.Success)
                        {
                            var service = this.Service;
                            service.CheckBillChange(FBills.vchcode, FBills.realvchtype, BillOldBillInfo.obTimeStamp);
                            service = this.Service;
                            service.MidModifyBill(FBillProcessParam.ToHash(),
                              delegate(IHashObject result)
                              {
                                  int retCode = result.GetValue<int>("retCode");
                                  switch (retCode)
                                  {
                                      case -10:
                                          // Conflicts can retry MidModifyBill with forceModify;
                                          // replies are handled by ProcessModifyRetData.
                                          ProcessRetData(ProcessModifyRetData, ProcessAuditingFailed,
                                              this.Service.MidModifyBill,
                                              result, FBillProcessParam, billData.billnumber, successMessage, OnSaveAudited, saveAuditSate);
                                          break;
                                      default:
                                          ProcessModifyRetData(result, FBillProcessParam,
                                              billData.billnumber, successMessage, OnSaveAudited, saveAuditSate);
                                          break;
                                  }

                              });
                        }
                    });
                return false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return true;
            }
        }

        /// <summary>
        /// Shared ending of a mid audit: a blue bill hands over to DoAfterBlueAudit together with
        /// the callback. Any other bill refreshes lists in add mode, reloads, and calls back after
        /// Load.
        /// </summary>
        private void DoAfterMidAudit(TBillSaveAuditState saveAuditSate, BillSaveAuditingHanlder OnSaveAudited)
        {
            if (IsBlueBill())
            {
                DoAfterBlueAudit(saveAuditSate, OnSaveAudited);
                return;
            }

            CommonFunc.RefreshBillData(BillMode.BillAdd);
            Load(delegate(TBillLoadState loadResult)
            {
                if (OnSaveAudited != null)
                    OnSaveAudited(saveAuditSate);
            }, false);
        }

        /// <summary>
        /// 单据审核操作。
        /// </summary>
        public virtual bool AuditMidData(BillSaveAuditingHanlder OnSaveAudited)
        {
            try
            {
                UIUtils.CheckError(!this.powerDetail.Detail[FuncDetailPowers.MidAudit], "你没有{0}{1}的权限，不能继续。",
                    ((CMToolButton)Form.FindControl("btnMidAudit")).Text, Form.Title);
                // Mid audit is refused when billUseAuditing is false; the message says the bill
                // uses final audit.
                UIUtils.CheckError(this.billUseAuditing == false, "此单据使用最终审核，不能使用中间审核。");
                var resultcheck = Form.SaveData();
                TBillSaveAuditState saveAuditSate = TBillSaveAuditState.auditCheckNumber;
                var header = resultcheck.Clone();
                // The message's bill number comes from obBillNumber in the unformatted clone.
                string successMessage = string.Format("［{0}］【{1}】中间审核成功。", Form.Title, header.GetValue<string>("obBillNumber"));

                // The edit area's enabled state and the button's cursor are saved so the wrapped
                // callback can put them back.
                var OldFormEnabled = UIUtils.IsEnabled(Form.EditArea);
                var defaultCursor = ((CMToolButton)Form.FindControl("btnMidAudit")).Cursor;
                if (this.BillButtonState != null)
                    this.BillButtonState(TBillFormButtonType.btnFlush, false);

                // The wrapper records the state, restores the edit area and cursor, and re-applies
                // BillModifyState. It then sets btnFlush by the saving flag and calls the original
                // callback, so any exit that reports through OnSaveAudited also unlocks the form.
                var onSaveAuditedCaller = OnSaveAudited;
                OnSaveAudited = (TBillSaveAuditState processState) =>
                    {
                        saveAuditSate = processState;

                        UIUtils.Enabled(Form.EditArea, OldFormEnabled);
                        ((CMToolButton)Form.FindControl("btnMidAudit")).Cursor = defaultCursor;
                        this.BillModifyState = this.billModifyState;

                        if ((processState & TBillSaveAuditState.saving) == TBillSaveAuditState.saving)
                        {
                            if (this.BillButtonState != null)
                                this.BillButtonState(TBillFormButtonType.btnFlush, false);
                        }
                        else
                        {
                            if (this.BillButtonState != null)
                                this.BillButtonState(TBillFormButtonType.btnFlush, true);
                        }

                        if (onSaveAuditedCaller != null)
                            onSaveAuditedCaller(processState);
                    };

                // The form is locked and the wait cursor shown before the audit starts; in this
                // method only the wrapped callback undoes this.
                UIUtils.Enabled(Form.EditArea, false);
                ((CMToolButton)Form.FindControl("btnMidAudit")).Cursor = Cursors.Wait;

                // ProcessAudit is the body run by SaveDataAuditingAudit. It formats the XML with
                // the Save process type, and the parameter it builds carries no MidXml.
                Action ProcessAudit = delegate
                {
                    try
                    {
                        // 格式化数据。
                        this.DisposeBillData(header);
                        var billData = new BillData();
                        billData.master = this.Form.SaveData() as IDictionary<string, object>;
                        billData.FromHash(header);
                        this.DisposeBillData(billData);

                        FormatBillXml(TBillProcessType.Save, billData);

                        // 保存时的过帐参数
                        var FBillProcessParam = new TBillProcessParam();
                        FBillProcessParam.VchCode = FBills.vchcode;
                        FBillProcessParam.VchType = FBills.realvchtype;
                        FBillProcessParam.Draft = billData.draft;
                        FBillProcessParam.AuditOpinion = "";
                        FBillProcessParam.ArSettleType = FBills.arSettleType;
                        FBillProcessParam.ApSettleType = FBills.apSettleType;
                        FBillProcessParam.CancelType = billData.canceltype;
                        FBillProcessParam.IsClient = billData.isclient;
                        FBillProcessParam.Date = billData.billdate.ToString("yyyy-MM-dd");
                        // The bill number is never refreshed during a mid audit.
                        FBillProcessParam.RefreshBillNumber = false;
                        FBillProcessParam.Appoint = FBillXml.Appoint; // 指定的出入库顺序表，(出库填料)
                        FBillProcessParam.TimeStamp = FBillXml.TimeStamp;
                        FBillProcessParam.TotalZero = FBillXml.TotalZero;
                        FBillProcessParam.TitleXml = FBillXml.TitleXml;
                        FBillProcessParam.DetailXml = FBillXml.DetailXml;
                        FBillProcessParam.JsXml = FBillXml.JsXml;
                        FBillProcessParam.ArCancelXml = FBillXml.ArCancelXml;
                        FBillProcessParam.ApCancelXml = FBillXml.ApCancelXml;
                        FBillProcessParam.FeeAllotXml = FBillXml.FeeAllotXml;
                        FBillProcessParam.ExpenseAllotXml = FBillXml.ExpenseAllotXml;
                        FBillProcessParam.ToQtyXml = FBillXml.ToQtyXml;
                        FBillProcessParam.CorrespondXml = FBillXml.CorrespondXml;
                        FBillProcessParam.StocksXml = FBillXml.StockXml;
                        FBillProcessParam.CommissionXml = FBillXml.CommissionXml;

                        // The mid-audit checker gates the change check and AuditMidBill; a
                        // non-Success result ends without a callback.
                        ProcessAuditMidData(
                            (checkResult) =>
                            {
                                if (checkResult == TBillCheckerState.Success)
                                {
                                    var service1 = this.Service;
                                    service1.CheckBillChange(FBills.vchcode, FBills.realvchtype, BillOldBillInfo.obTimeStamp);
                                    var service = this.Service;
                                    service.AuditMidBill(FBillProcessParam.ToHash(),
                                          delegate(IHashObject result)
                                          {
                                              int retCode = result.GetValue<int>("retCode");
                                              switch (retCode)
                                              {
                                                  case -10:
                                                      ProcessRetData(ProcessModifyRetData, ProcessAuditingFailed,
                                                          this.Service.AuditMidBill,
                                                          result, FBillProcessParam, billData.billnumber, successMessage,
                                                          OnSaveAudited, saveAuditSate);
                                                      break;
                                                  default:
                                                      // On retCode 0 the success message gains a question
                                                      // asking whether to open the audit screen, and it is
                                                      // shown with OK and Cancel, with DoAfterMidAudit as
                                                      // the box's callback. Any other code except -10 goes
                                                      // straight to DoAfterMidAudit without a message.
                                                      if (retCode == 0)
                                                      {
                                                          successMessage += "\n \n是否打开审核界面？";
                                                          MessageBox.Show(successMessage, delegate()
                                                      {
                                                          DoAfterMidAudit(saveAuditSate, OnSaveAudited);
                                                      }, MessageBoxButtons.OKCancel);
                                                      }
                                                      else
                                                      {
                                                          DoAfterMidAudit(saveAuditSate, OnSaveAudited);
                                                      }

                                                      break;
                                              }
                                          });
                                }
                            });
                    }
                    catch (Exception e)
                    {
                        // Exceptions are shown and reported as saveAddNewException. Through the
                        // wrapper this also unlocks the form and sets btnFlush by the saving bit.
                        MessageBox.Show(e.Message);
                        if (OnSaveAudited != null) OnSaveAudited(TBillSaveAuditState.saveAddNewException); 
                    }
                };
                // The wrapped callback is passed on as a BillAuditProcess.BillProcessSaveHanlder,
                // and the result of SaveDataAuditingAudit is returned as this method's result.
                return SaveDataAuditingAudit(new BillAuditProcess.BillProcessSaveHanlder(OnSaveAudited), ProcessAudit);
            }
            catch (Exception e1)
            {
                // Exceptions raised before SaveDataAuditingAudit returns are shown here and make
                // the method return true.
                MessageBox.Show(e1.Message);
                return true;
            }
        }
        #endregion
    }
}
