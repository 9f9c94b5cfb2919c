/*
 * Runs the bill page's server round trips for opening a bill, checking its number, saving or
 * auditing, signing before processing, and deleting a draft. Each operation calls a method on
 * Service with LoginInfo and this page, then continues in a success lambda that updates FBills,
 * BillState and BillModifyState and reports back through the caller's handler, while faults go to
 * WebServiceFaultSay. Saving and auditing for voucher types 1423 and 1426 first pass through
 * CheckSysCA and reach the base implementation only when its result allows. IsNeedAfterMessage
 * gates HandleNeedSigns, which decides whether a signature or a confirmation must come before the
 * process handler runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Events;
using Carpa.Collections;
using Carpa.Collections.ListExtensions;
using System.Windows.Ria.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary;
using Galbenia.Windows.Controls;
using Carpa.Net;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using System.Windows.Browser;
using Carpa.Utils;
using CSDS = Galbenia.Windows.Controls.DataSelector;
using CommonClient.Bills.BillSelector;
using CommonServer.Bills.Proxy;
using ClientCommonLibrary.Bills;
using Galbenia.Windows.Metadata;
using Carpa.WebServices.CommonService;
using Carpa.DataAccess.Aide;
using Carpa.IoC;
using Carpa.WebServices;
using CommonServer.Bills;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据的事件
    /// </summary>
    /// <typeparam name="TForm"></typeparam>
    /// <typeparam name="TService"></typeparam>
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm, IPrintReportInterceptor, IPrintReportCheckRight, BillSelector.ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage, BillSelector.ICheckKRight, Galbenia.Windows.Controls.ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        #region 单据的数据加载Action

        /// <summary>
        /// 加载单据信息结束。
        /// </summary>
        /// <param name="loadState"></param>
        public override void BillLoadEnd(TBillLoadState loadState) { }

        /// <summary>
        /// 装载(重载)单据数据,默认事件。
        /// </summary>
        /// <param name="key"></param>
        /// <param name="loadState"></param>
        /// <param name="OnSaveFolder"></param>
        /// <param name="OnClosed"></param>
        public override void LoadBill(BillKey key, TBillLoadState loadState, SuccessorFailedHandler OnSaveFolder, BillLoadHanlder OnClosed)
        {
            // Runs last in the open sequence, after checkBillHandler has run the grid hook. It
            // either fills the page from the server result or resets the page when the server
            // refuses to open the bill.
            var openBillHandler = new WebServiceSucceedEventHandler<IHashObject>(result =>
                {
                    // Both branches read the same result. Only a true openBill flag means the
                    // result carries title and detail data.
                    if (result.GetValue<bool>("openBill"))
                    {
                        // Reads the first row of ndxData as the title record, so a successful open
                        // must return at least one ndxData row.
                        HookObject.HookBillLoadTitleData(this.FBills, result.GetValue<IList>("ndxData")[0] as IHashObject);
                        this.LoadBillData(result);
                        this.UpdateBillDate();

                        this.BillModifyState = TBillModifyState.bmsLoaded;
                        // loadState is a by-value parameter, so this assignment only changes the
                        // state that is passed to OnClosed.
                        loadState = TBillLoadState.bllsOpen;
                        if (OnClosed != null)
                            OnClosed(loadState);
                    }
                    else
                    {
                        // An empty or missing errorMessage falls back to the built-in "bill may
                        // have been deleted by another user" text.
                        var ErrorMassage = result.GetValue<string>("errorMessage", "");
                        ErrorMassage = string.IsNullOrEmpty(ErrorMassage) ? "装入单据失败，请检查是否已被其他用户删除。" : ErrorMassage;
                        // The reset runs in the message box callback, so the page keeps its old
                        // contents until the user dismisses the message.
                        MessageBox.Show(ErrorMassage, () =>
                        {
                            // Setting vchcode to 0 detaches the page from the stored bill before
                            // its data is cleared and it is marked unloaded.
                            this.FBills.vchcode = 0;
                            this.BillState = TBillState.bslModify;
                            this.ClearBillData();
                            this.BillModifyState = TBillModifyState.bmsUnload;
                            // OnClosed receives the unchanged incoming loadState here, not
                            // bllsOpen.
                            if (OnClosed != null)
                                OnClosed(loadState);
                        });
                    }
                });


            // This is the handler that the service actually calls. It runs the grid hook with the
            // detail rows and the draft flag of the first ndxData row, then hands the same result
            // to openBillHandler.
            var checkBillHandler = new WebServiceSucceedEventHandler<IHashObject>(result =>
            {
                if (result.GetValue<bool>("openBill"))
                    HookObject.HookBillLoadGridData(this.FBills.vchtype, this.billTypeMode, result.GetValue<IList>("details"), (result.GetValue<IList>("ndxData")[0] as IHashObject).GetValue<int>("draft"));

                // openBillHandler runs whether or not openBill is true, because the failure path
                // also lives there.
                openBillHandler(result);
            });

            // A null key falls back to GetBillKey(), so the page can reopen its current bill.
            this.Service.BillOpen(key == null ? this.GetBillKey() : key, LoginInfo, this, checkBillHandler, this.WebServiceFaultSay, false);
        }

        #endregion

        #region 号码校验Action


        /// <summary>
        /// 出现错误，错误消息。
        /// </summary>
        /// <param name="result"></param>
        public override void ErrorSay(Error result)
        {
            // Base error handling runs first. Then the number-check callback is told FillAgain so
            // the caller treats the number as needing re-entry.
            base.ErrorSay(result);
            if (OnCheckNumber != null)
                OnCheckNumber(TBillSuccFailState.FillAgain);
        }
        /// <summary>
        /// 校验单据号码是否重复。
        /// </summary>
        /// <param name="BillKey"></param>
        /// <param name="OnCheckNumber"></param>
        public override void BillCheckNumber(BillKey BillKey, SuccessorFailedHandler OnCheckNumber)
        {
            // The server both checks the number for duplicates and may return a replacement
            // number.
            this.Service.BillCheckNumber(BillKey,
                    LoginInfo,
                    this,
                    new WebServiceSucceedEventHandler<IHashObject>(result =>
                    {
                        var number = result.GetValue<string>("number");
                        // An empty returned number leaves the typed text unchanged. A non-empty
                        // one overwrites the edit box.
                        this.billNumberEdit.Text = string.IsNullOrEmpty(number) ? this.billNumberEdit.Text : number;
                        // Any answer from the number check marks the bill as modified, because the
                        // number field may just have changed.
                        if (this.BillModifyState != TBillModifyState.bmsModify)
                            this.BillModifyState = TBillModifyState.bmsModify;
                        // A true alwaysexists means the number is still taken, so the caller is
                        // asked to fill it again. Otherwise the check reports Succ.
                        if (result.GetValue<bool>("alwaysexists"))
                        {
                            if (OnCheckNumber != null)
                                OnCheckNumber(TBillSuccFailState.FillAgain);
                        }
                        else
                        {
                            if (OnCheckNumber != null)
                                OnCheckNumber(TBillSuccFailState.Succ);
                        }
                    }),
                    WebServiceFaultSay);
        }


        #endregion

        #region 保存并审核的Action
        /// <summary>
        /// 代收业务保存前必须先检查是否具有代收付权限，以及当前日期是否在授权截至日期之前
        /// </summary>
        /// <param name="onSaveAudited"></param>
        /// <param name="saveAuditSate"></param>
        public override void BillSaveAudit(BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // For voucher types 1423 and 1426, the save-and-audit waits for the CheckSysCA result.
            // All other types go straight to the base implementation.
            if (this.FBills.vchtype == 1423 || this.FBills.vchtype == 1426)
                this.CheckSysCA(sysca =>
                {
                    // AllowSysCA equal to 0 lets the bill proceed without checking write
                    // authority.
                    if (sysca.GetValue<int>("AllowSysCA") == 0)
                    {
                        base.BillSaveAudit(OnSaveAudited, saveAuditSate);
                    }
                    else if (sysca.GetValue<int>("HasWriteCAAuth") == 0)
                    {
                        // When CA is allowed but HasWriteCAAuth is 0, the save goes no further
                        // here. A non-blank ErrorMsg is shown as a warning.
                        if (!string.IsNullOrWhiteSpace(sysca.GetValue<string>("ErrorMsg")))
                        {
                            MessageCommonBox.Warnning(sysca.GetValue<string>("ErrorMsg"));
                            return;
                        }
                    }
                    else
                    {
                        // CA is allowed and write authority is present, so the base save-and-audit
                        // runs.
                        base.BillSaveAudit(OnSaveAudited, saveAuditSate);
                    }
                });
            else            
                base.BillSaveAudit(OnSaveAudited, saveAuditSate);

        }

        /// <summary>
        /// 代收付业务保存前必须先检查是否具有代收付权限，以及当前日期是否在授权截至日期之前
        /// </summary>
        /// <param name="onSaveAudited"></param>
        /// <param name="saveAuditSate"></param>
        public override void BillSave(BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // Same CheckSysCA gate as BillSaveAudit, applied to a plain save for voucher types
            // 1423 and 1426.
            if (this.FBills.vchtype == 1423 || this.FBills.vchtype == 1426)
            {
                this.CheckSysCA(sysca =>
                {
                    if (sysca.GetValue<int>("AllowSysCA") == 0)
                    {
                        // AllowSysCA equal to 0 proceeds to the base save.
                        base.BillSave(OnSaveAudited, saveAuditSate);
                    }
                    else if (sysca.GetValue<int>("HasWriteCAAuth") == 0)
                    {
                        // Missing write authority stops the save, and a non-blank ErrorMsg is
                        // shown as a warning.
                        if (!string.IsNullOrWhiteSpace(sysca.GetValue<string>("ErrorMsg")))
                        {
                            MessageCommonBox.Warnning(sysca.GetValue<string>("ErrorMsg"));
                            return;
                        }
                    }
                    else
                    {
                        // CA is allowed and write authority is present, so the base save runs.
                        base.BillSave(OnSaveAudited, saveAuditSate);
                    }
                });
            }
            else
                base.BillSave(OnSaveAudited, saveAuditSate);
        }


        /// <summary>
        /// 处理应签名的单据是否需要签名
        /// </summary>
        /// <param name="fHashParam"></param>
        /// <param name="processHandler"></param>
        private void HandleNeedSigns(IHashObject fHashParam, BillProcessHandler processHandler, ProcessRetDataHandler handler, ProcessRetDataFaieldHandler failedHandler, TBillProcessParam FBillProcessParam, string billnumber, string successMessage, BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // SignerHashObject is read right after SignBill, so its Need, HasWriteRight and Warn
            // values are expected to describe this bill.
            this.SignBill(fHashParam);
            // Three paths follow. A needed signature with write right goes through
            // SignBillDocument. A needed signature without that right goes through a yes/no
            // confirmation showing Warn. Otherwise processing runs directly.
            if (this.SignerHashObject.GetValue<bool>("Need") && this.SignerHashObject.GetValue<bool>("HasWriteRight"))
            {
                // A signing error calls failedHandler. The first button clears CheckBill and runs
                // processHandler, whose result goes to handler. Any other button calls
                // failedHandler.
                this.SignBillDocument(fHashParam, (errResult) => { if (failedHandler != null) failedHandler(OnSaveAudited, saveAuditSate); }, (confirmResult) => { if (confirmResult == TMessageResult.firstbutton) { FBillProcessParam.CheckBill = false; if (processHandler != null) processHandler(FBillProcessParam.ToHash(), new WebServiceSucceedEventHandler<IHashObject>((result2) => { if (handler != null) handler(result2, FBillProcessParam, billnumber, successMessage, OnSaveAudited, saveAuditSate); })); } else { if (failedHandler != null) failedHandler(OnSaveAudited, saveAuditSate); } });
            }
            else if (this.SignerHashObject.GetValue<bool>("Need") && !this.SignerHashObject.GetValue<bool>("HasWriteRight"))
            {
                // Without write right, the user sees the Warn text. Choosing the first button
                // still processes the bill with CheckBill cleared, and any other choice fails it.
                MessageCommonBox.ConfirmYesNo((string)this.SignerHashObject["Warn"], (confirmresult) => { if (confirmresult == TMessageResult.firstbutton) { FBillProcessParam.CheckBill = false; if (processHandler != null) processHandler(FBillProcessParam.ToHash(), new WebServiceSucceedEventHandler<IHashObject>((result2) => { if (handler != null) handler(result2, FBillProcessParam, billnumber, successMessage, OnSaveAudited, saveAuditSate); })); } else { if (failedHandler != null) failedHandler(OnSaveAudited, saveAuditSate); } });
            }
            else
            {
                // CheckBill is cleared before ToHash(), so the hash sent to processHandler carries
                // the cleared flag.
                FBillProcessParam.CheckBill = false;
                if (processHandler != null)
                    processHandler(FBillProcessParam.ToHash(), new WebServiceSucceedEventHandler<IHashObject>((result) => { if (handler != null) handler(result, FBillProcessParam, billnumber, successMessage, OnSaveAudited, saveAuditSate); }));
            }
        }

        /// <summary>
        /// 是否需要删除草稿提示。
        /// </summary>
        /// <param name="processHarmless"></param>
        /// <param name="fHashParam"></param>
        /// <param name="processHandler"></param>
        public override void IsNeedAfterMessage(bool processHarmless, IHashObject fHashParam, BillProcessHandler processHandler, ProcessRetDataHandler handler, ProcessRetDataFaieldHandler failedHandler, TBillProcessParam FBillProcessParam, string billnumber, string successMessage, BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // Processing continues only when processHarmless is true and the form-object right
            // check passes. Either failing goes to failedHandler with the original callback and
            // state.
            if (processHarmless && CheckFormObjectRight(fHashParam))
            {
                this.HandleNeedSigns(fHashParam, processHandler, handler, failedHandler, FBillProcessParam, billnumber, successMessage, OnSaveAudited, saveAuditSate);
            }
            else
            {
                if (failedHandler != null)
                {
                    failedHandler(OnSaveAudited, saveAuditSate);
                }
            }
        }

        #endregion

        #region 删除草稿的Action
        /// <summary>
        /// 删除一张草稿
        /// </summary>
        /// <param name="OnSaveAudited"></param>
        /// <param name="saveAuditSate"></param>
        public override void BillDelete(BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // The state defaults to failures, so every exit that does not reach the service
            // success path reports failure. The lambdas capture this variable, so the later
            // assignment to succed is the value they pass.
            saveAuditSate = TBillSaveAuditState.failures;
            // Only a New bill outside batch edit can be deleted as a draft. For example, a batEdit
            // bill reports failures at once without a prompt.
            if (FBills.batchType != TBillBatch.batEdit && BillState == TBillState.New)
            {
                MessageCommonBox.ConfirmYesNo("是否要删除这张草稿？", () =>
                {
                    // The form-object right check runs on the current bill's hash after the user
                    // confirms. When CheckUserRightInObject then returns false, this method calls
                    // no callback.
                    if (CheckFormObjectRight(this.FBills.ToHash()))
                    {
                        if (this.CheckUserRightInObject())
                        {
                            this.Service.BillDelete(this.GetBillKey(),
                                    this.LoginInfo,
                                    this,
                                    new WebServiceSucceedEventHandler<IHashObject>(result =>
                                    {
                                        // Success shows the delete message in the status bar,
                                        // detaches the page from the bill by setting vchcode to 0,
                                        // stops the bill and shows the save button again before
                                        // reporting succed.
                                        this.ShowMessageInStatus(this.BillMessage.DeleteSuccMsg(), TBillProcessType.bppCheckDelete);
                                        this.FBills.vchcode = 0;
                                        this.BillState = TBillState.Stop;
                                        this.saveButtonProcesser.Visibility = System.Windows.Visibility.Visible;
                                        saveAuditSate = TBillSaveAuditState.succed;
                                        if (OnSaveAudited != null)
                                            OnSaveAudited(saveAuditSate);
                                    }),
                                    WebServiceFaultSay,
                                    (object)this);
                        }
                    }
                    else
                    {
                        // A failed form-object right check reports the default failures state.
                        if (OnSaveAudited != null)
                            OnSaveAudited(saveAuditSate);
                    }

                });
            }
            else
            {
                // A bill that is in batch edit or is not New is never sent to the server, and the
                // caller gets failures.
                if (OnSaveAudited != null)
                    OnSaveAudited(saveAuditSate);
            }
        }
        #endregion
    }
}
