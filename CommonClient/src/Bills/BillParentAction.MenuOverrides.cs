/*
 * Handles the bill form's toolbar and menu commands: unaudit, re-audit, save draft, print, delete,
 * copy, logistics links, serial-number editing, row insertion, bulk price edits, config reload,
 * order close and product decomposition. Most handlers follow one pattern. They first call
 * CanSaveBill or BillUtils.CheckBillInEditHasModifed, then guard on FBills.vchcode, where zero or
 * below means the bill is not saved. They then call an asynchronous Service method and handle the
 * result hash in a callback, reading "retCode" for success and "errMessage" for failure. After
 * success they reload the bill with Load or reset the form. The handlers share state through
 * FBills, billState, BillModifyState, PageParams and the billMainGrid and billOtherGrid grids.
 * Because results arrive in callbacks, any code written after a service call runs before that
 * call's result is handled.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Controls.ToolTips;
using CommonServer.Bills.Proxy;
using Carpa.Collections;
using System.Windows.Browser;

using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.Serials;
using ClientCommonLibrary.Bills.BillsCalc;
using CommonClient.Bills.BillSelector;
using System.Windows.Controls.Primitives;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace CommonClient.Bills
{
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm, IPrintReportInterceptor, IPrintReportCheckRight, ISelectorParentForm, IBillCheckColumnCanModify
        , IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        #region 检查数据表格行有效（单据的入口检查已经提取到公共空间里来了，这个类型只检查拆单）
        /// <summary>
        /// Returns true for every row index. rowData is passed by reference but is not changed, so
        /// callers that rely on this check get no row rejected and no row rewritten by this class.
        /// </summary>
        public bool CheckGridRowValidity(int gridRowIndex, ref Carpa.Collections.IHashObject rowData)
        {
            return true;
        }
        #endregion

        #region 10:反审核。
        /// <summary>
        /// Unaudits the bill in three stages. It checks for unsaved edits, enforces the
        /// downstream-bill rule, then sends the request with bill details packed into the process
        /// parameter. Only bills whose state is neither EditInited nor Loaded get past the first
        /// condition; in those two states the call does nothing and shows no message.
        /// </summary>
        public override void UnAuditing(object itemValue = null)
        {
            BillUtils.CheckBillInEditHasModifed(this);
            if (billState != TBillState.EditInited && billState != TBillState.Loaded)
            {
                // When the auditor reports conditions, system parameter 236 decides the outcome.
                // If it is false, the result of CheckAllCondition is handed to CheckError together
                // with a message that names the parameter, so unauditing is refused for a bill
                // that has downstream bills.
                if (FBillAuditer.CheckHasCondition())
                {
                    bool canUnCheckBill = GlobalStaticParams.GetSysCon(236);
                    string errMessage = "";
                    if (!canUnCheckBill)
                        UIUtils.CheckError(FBillAuditer.CheckAllCondition(ref errMessage), "系统参数「无下级不必反审核已审核单据」未设置为1，当前单据已有下级单据，不能反审核。");
                }

                // The request is sent only when CheckBillNextIsAuditing returns false for the
                // bill's realvchtype; otherwise the method ends without a request or a message.
                if (!FBillAuditer.CheckBillNextIsAuditing(FBills.realvchtype))
                {
                    string successMessage = "单据编号为：" + FBills.billnumber + "，已经成功反审核。";
                    // The process parameter carries the extra bill data under the "billData" key
                    // of ExtendData, so it travels inside the hash built by ToHash below.
                    TBillProcessParam FBillProcessParam = CreateBillProcessParam();
                    BillData billData = CreateBillAddInfo();
                    FBillProcessParam.ExtendData.SetValue("billData", billData);

                    // The server reply arrives in this delegate. Everything inside it runs later,
                    // after UnAuditing itself has returned.
                    Service.UnAuditing(FBillProcessParam.ToHash(), delegate(Carpa.Collections.IHashObject result)
                    {
                        int retCode = result.GetValue<int>("retCode");
                        // A reply whose retCode equals the serial-number failure code is routed
                        // through ProcessRetData, which receives both the result handler and
                        // Service.UnAuditing itself. Any other code, positive or not, goes
                        // straight to ProcessUnAuditingRetData.
                        if (retCode == (int)TBillCheckerState.CheckCanSaveFailed_NOH_Serial)
                            ProcessRetData(this.ProcessUnAuditingRetData, null
                                , Service.UnAuditing, result, FBillProcessParam, billData.billnumber);
                        else
                            this.ProcessUnAuditingRetData(result, FBillProcessParam, billData.billnumber);

                        // After a positive retCode, if the bill is no longer flagged as a
                        // condition bill for its type and vchcode, CheckAllCondition runs again.
                        // Its message stays in a local and is not shown.
                        if (retCode > 0)
                        {
                            if (!FBillAuditer.CheckBillIsCondition(FBills.realvchtype, FBills.vchcode))
                            {
                                string errMessage = "";
                                FBillAuditer.CheckAllCondition(ref errMessage);
                            }
                        }
                    });
                }
            }
        }
        /// <summary>
        /// Shared reply handler for unauditing. A retCode of zero or below is a failure, and the
        /// server's errMessage is shown in a message box. A positive retCode is the bill's vchcode;
        /// after the floating tip, the bill is reloaded in edit mode. UnAuditing passes only three
        /// arguments, so the tip text is the empty default.
        /// </summary>
        protected void ProcessUnAuditingRetData(Carpa.Collections.IHashObject result, TBillProcessParam FBillProcessParam, string sCheckNumber, string successMessage = "", FloatingTips.ActionButton actionButton = null, TBillSaveAuditState savingState = TBillSaveAuditState.Unknown)
        {
            int retCode = result.GetValue<int>("retCode");
            if (retCode <= 0)
            {
                string errMessage = result.GetValue<string>("errMessage");
                MessageBox.Show(errMessage);
            }
            else
            {
                FloatingTips.ShowTip(successMessage, this.Form, delegate
                {
                    // retCode doubles as the bill key. For example, retCode 1052 sets
                    // FBills.vchcode to 1052, then Load(null, false) reads that bill and
                    // RefreshBillData refreshes the list in Edit mode.
                    this.FBills.vchcode = retCode;
                    this.Load(null, false);
                    CommonFunc.RefreshBillData(BillMode.Edit);
                });
            }
        }
        #endregion

        #region 12:重审核。
        /// <summary>
        /// Re-audits the bill only when CheckModifyMaster returns true. It checks unsaved edits,
        /// packs billData into the process parameter, and then waits for
        /// FBillAuditer.CheckCanSaveState before talking to the server.
        /// </summary>
        public override void ReAuditing(object itemValue = null)
        {
            if (CheckModifyMaster())
            {
                BillUtils.CheckBillInEditHasModifed(this);

                string sCheckNumber = FBills.billnumber;

                string successMessage = "单据编号为：" + FBills.billnumber + "，已经成功重审核。";
                TBillProcessParam FBillProcessParam = CreateBillProcessParam();

                BillData billData = CreateBillAddInfo();
                FBillProcessParam.ExtendData.SetValue("billData", billData);

                FBillAuditer.CheckCanSaveState(
                    (TBillCheckerState checkResult) =>
                    {
                        // Only CheckCanSaveSucceed continues. Every other checker state ends the
                        // operation silently inside this callback.
                        if (checkResult == TBillCheckerState.CheckCanSaveSucceed)
                        {
                            // The bill is compared with the timestamp held in BillOldBillInfo from
                            // when it was loaded, and this happens before the re-audit request is
                            // sent.
                            Service.CheckBillChange(FBills.vchcode, FBills.realvchtype, BillOldBillInfo.obTimeStamp);
                            Service.ReAuditing(FBillProcessParam.ToHash(), delegate(Carpa.Collections.IHashObject result)
                            {
                                int retCode = result.GetValue<int>("retCode");
                                // Same split as UnAuditing: the serial-number failure code goes
                                // through ProcessRetData with Service.ReAuditing, and all other
                                // codes go to ProcessReAuditingRetData.
                                if (retCode == (int)TBillCheckerState.CheckCanSaveFailed_NOH_Serial)
                                    ProcessRetData(this.ProcessReAuditingRetData, null
                                        , Service.ReAuditing, result, FBillProcessParam, billData.billnumber);
                                else
                                    this.ProcessReAuditingRetData(result, FBillProcessParam, billData.billnumber);
                            });
                        };
                    });
            }
        }
        #endregion

        #region 23:保存草稿。
        /// <summary>
        /// Saves the bill as a draft. The number typed in billNumberEdit is kept so it can be
        /// restored on failure. The checker runs before the server call, and after a successful
        /// save system parameter 120 picks between starting a blank bill and reloading the saved
        /// one. OnClosed is called at the end of each completed path.
        /// </summary>
        protected override void internalSaveDraft(BillBaseDelegateHandler OnClosed = null)
        {
            BillUtils.CheckBillInEditHasModifed(this);

            string oldNumber = billNumberEdit.Text.Trim();
            // The tip text depends on whether a number was typed. An empty or all-blank box gives
            // the generic "saved" message; otherwise the message includes the trimmed number.
            string successMessage = oldNumber != "" ? "草稿单据编号为：" + oldNumber + "，已经成功保存。"
                : "单据已经成功保存。";

            TBillProcessParam FBillProcessParam = CreateBillProcessParam();

            FBillAuditer.CheckCanSaveState(
                (TBillCheckerState checkResult) =>
                {
                    // A duplicate-number result only puts the old number back and sends nothing.
                    // Every other checker state, not only success, goes on to SaveDraftBill.
                    if (checkResult == TBillCheckerState.CheckCanSaveFailed_VchNumber_Repeat)
                        billNumberEdit.Text = oldNumber;
                    else
                    {
                        Service.SaveDraftBill(FBillProcessParam.ToHash(), delegate(Carpa.Collections.IHashObject result)
                        {
                            // Only a negative retCode counts as failure here, so zero takes the
                            // success path. After the error box closes, the old number is put back
                            // and OnClosed runs.
                            if (result.GetValue<int>("retCode") < 0)
                            {
                                var message = result.GetValue<string>("errMessage");
                                MessageBox.Show(message, delegate
                                {
                                    billNumberEdit.Text = oldNumber;
                                    if (OnClosed != null)
                                        OnClosed();
                                });
                            }
                            else
                            {
                                FloatingTips.ShowTip(successMessage, this.Form, delegate
                                {
                                    // On success, retCode is the saved draft's vchcode and is
                                    // stored before either branch below runs.
                                    FBills.vchcode = result.GetValue<int>("retCode");

                                    // If system parameter 120 checks true, the form is reset to a
                                    // new empty bill and OnClosed runs at once. Otherwise the
                                    // state becomes Loaded and the saved draft is reloaded, and
                                    // OnClosed runs only inside the load callback.
                                    if (GlobalStaticParams.CheckSysCon(120))
                                    {
                                        this.BillState = TBillState.AddNewState;
                                        ClearBillData();
                                        this.BillModifyState = TBillModifyState.Add;
                                        // Setting vchcode back to 0 after ClearBillData means the
                                        // form no longer points at the draft that was just saved.
                                        this.FBills.vchcode = 0;
                                        CommonFunc.RefreshBillData(BillMode.New);
                                        if (OnClosed != null)
                                            OnClosed();
                                    }
                                    else
                                    {
                                        this.BillState = TBillState.Loaded;
                                        Load(delegate(TBillLoadState loadResult)
                                        {
                                            if (OnClosed != null)
                                                OnClosed();
                                        }, false);
                                    }
                                });
                            }
                        });
                    }
                });

        }
        #endregion

        #region 48:付款条件选择按钮点击
        /// <summary>
        /// Payment-condition selection is handled entirely by BillUtils, which receives this form
        /// and the clicked control.
        /// </summary>
        protected override void OnSelectPayConditionClick(object sender)
        {
            BillUtils.OnSelectPayConditionClick(this, sender);
        }
        #endregion

        #region 50:修改单据备注
        protected override void OnModifyRemarkClick(object itemValue)
        {
            // CanSaveBill runs before the remark editor opens.
            this.CanSaveBill();
            SetRemark();
        }

        #endregion

        #region 52:开关单据（暂开、逐单审核）
        /// <summary>
        /// Changes the bill's switch state, such as normal or completion, from the clicked ToolItem
        /// value. The requested state is validated against the audit mode and
        /// billConfig.auditImmedComplete, stored on FBills, and then the grid, the switch menu and
        /// the grid config for the current vchtype are refreshed in that order.
        /// </summary>
        protected override void OnSwichStateClick(object itemValue)
        {
            var newState = ((ToolItem)itemValue).Value.ToEnum<SwitchState>();
            // For a loaded bill, the check fires when an auditing bill asks for Normal or a
            // non-auditing bill asks for Completion.
            UIUtils.CheckError((billState == TBillState.Loaded && isAuditing && newState == SwitchState.Normal)
                || (billState == TBillState.Loaded && !isAuditing && newState == SwitchState.Completion),
                "逐张审核只有在制单状态下可以在审核状态" + (newState.GetEnumDescription()).AddQuotation("[]") + "。");
            // With auditImmedComplete set, the requested state is replaced by Completion. Combined
            // with the next check, this means a bill that is auditing with auditImmedComplete set
            // always trips that check. For example, isAuditing true with auditImmedComplete true
            // gives newState Completion, and the condition is then true.
            if (this.billConfig.auditImmedComplete)
            {
                newState = SwitchState.Completion;
            }
            UIUtils.CheckError(isAuditing && newState == SwitchState.Completion && billConfig.auditImmedComplete, "当前是审核立即完成状态,不允许切换为" + (newState.GetEnumDescription()).AddQuotation("[]") + "。");

            // The document number is checked before the new state is written to FBills.switchState
            // and before the grid and menus are rebuilt from it.
            CheckDocumentNumber();
            this.FBills.switchState = newState;
            UpdateGridState();
            ConstructBillSwitchStateMenu(false);
            RefreshGridConfig(this.FBills.vchtype);
        }
        #endregion

        #region 53:映射单据
        /// <summary>
        /// Opens the mapped bill that the toolbar item points to. For a bill that is not new, it
        /// first settles edits and works out which edit action the target page should close. It
        /// then passes vchtype from the item's Tag and vchcode from its Value, both as page params
        /// and as redirect params.
        /// </summary>
        protected override void OnMappingDocumentClick(object itemValue)
        {
            string closedEditBillAction = null;
            if (this.billState != TBillState.AddNewState)
            {
                // When master fields were changed, or CheckModifyMaster returns true, CanSaveBill
                // runs and the closing action is CurrBillActionName, or null in EditInited state.
                // Otherwise only the unsaved-edit check runs and ActionName is passed.
                if (!this.modifiedMasterFields.IsEmpty() || CheckModifyMaster())
                {
                    this.CanSaveBill();
                    closedEditBillAction = this.billState != TBillState.EditInited ? this.CurrBillActionName : null;
                }
                else
                {
                    BillUtils.CheckBillInEditHasModifed(this);
                    closedEditBillAction = ActionName;
                }
            }

            var itemToolbar = (ToolItem)itemValue;
            var tagVchType = itemToolbar.Tag.ToInt32();

            var param = new Carpa.Collections.HashObject();
            param.SetValue("closedEditBillAction", closedEditBillAction);
            param.SetValue("vchtype", tagVchType);
            param.SetValue("vchcode", itemToolbar.Value.ToInt32());

            // Keys are copied into PageParams only when absent, so a key already present keeps its
            // old value on this page. The redirect itself receives the new values in param.
            foreach (var item in param)
            {
                if (!this.PageParams.ContainsKey(item.Key))
                    this.PageParams.Add(item.Key, item.Value);
            }

            BillUtils.CheckBillFrm(tagVchType);
            // When the item's text is "基础资料", every "单" in the menu name becomes "资料". For
            // example, a menu name "AB单" gives "/Bills/AB资料Frm", and other items give
            // "/Bills/AB单Frm".
            string action = "基础资料".Equals(itemValue.ToString()) ? "/Bills/" + GlobalStaticParams.GetMenuItemNameByVchType(tagVchType).Replace("单", "资料") + "Frm"
                : "/Bills/" + GlobalStaticParams.GetMenuItemNameByVchType(tagVchType) + "Frm";
            MvcPage.RedirectToAction(action, param);
        }
        #endregion

        #region 56:单据联查
        protected override void OnInquiryDocumentClick(object itemValue)
        {
            // CanSaveBill runs first, then the item's string form selects which linked-document
            // inquiry BillCommonUtils opens for this bill.
            this.CanSaveBill();
            BillCommonUtils.InquiryDocument(this, itemValue.ToString());

        }
        #endregion

        #region 89:点击打印事件
        /// <summary>
        /// Prints the saved bill. The print right from powerDetail is combined with
        /// HookBillCheckPrintAll, and the check message names the button text and form title. A
        /// confirmation-sheet report gets a separate path when system parameter 156 is on; every
        /// other case falls through to a direct ShowReport.
        /// </summary>
        public override void Print(CMToolButton sender, object itemValue)
        {
            this.CanSaveBill();
            // A vchcode of 0 or -1 means the bill is not saved; the check reports that printing
            // needs a save, and nothing below runs.
            if (UIUtils.CheckError(FBills.vchcode == 0 || FBills.vchcode == -1, "保存后才能打印。") == false)
            {
                bool result = false;
                this.Service.CanPrintBill(FBills.vchcode);
                if (FBills.vchcode == -1 && (billState == TBillState.AddNewState || FBills.processstate == TBillProcessState.BeenProcessed))
                    result = true;
                else
                    result = BillUtils.GetBillFuncDetailPowerValue(this.powerDetail, EnumFuncRight.打印单据, ModuleFrom.BillAction);

                var isDeletedBill = this.InternalIsDeletedBill();
                var hookResult = result && ClientCommonLibrary.Bills.Common.HookObject.HookBillCheckPrintAll(FBills, isDeletedBill, this);
                UIUtils.CheckError(!hookResult, string.Format("你没有{0}{1}的权限，不能继续。", sender.Text, this.Form.Title));

                #region 套打确认单
                // The confirmation-sheet path is used only when a report named after the bill
                // title plus the fixed suffix exists, and its reportname is either the fixed name
                // or the "SellOrderConfirmReport" system string.
                var billReport = ReportUtils.GetBillReportByName(FBills.title + "-确认单(calletia)");
                if (billReport.IsNotNull() && new string[] { "确认单(calletia)", CommonFunc.GetSysParamString("SellOrderConfirmReport") }.Contains(billReport.reportname))
                {
                    // Closes the active tab of the control named "carpaTabControl" when that tab's
                    // URL contains the report's form name, so the report form is not left open
                    // twice. It returns whether a tab was closed; the caller ignores the value.
                    var killReportFrm = new Func<bool>(() =>
                    {
                        var activeItem = Application.Current.RootVisual.FindVisualTree(o=>o.Name == "carpaTabControl").activeTab;
                        if (activeItem != null
                            && activeItem.URL is string
                            && activeItem.URL.ToStringEx().Contains(billReport.reportfrmname))
                        {
                            MvcPage.KillcurrentTabItem();
                            return true;
                        }

                        return false;
                    });

                    if (GlobalStaticParams.CheckSysCon(156))//是否禁止重复打印
                    {
                        // By default, the detail-number flag follows the button's checked state.
                        // If the button menu has the "暂不修改，可打印" item with a positive Tag, the flag
                        // becomes false and a print log is written for saved bills. The function
                        // is called inside the CanPrint callback, so the log is written only when
                        // printing goes ahead.
                        var canModifyDetailNo = new Func<bool>(() => sender.Checked);
                        if (sender.MenuStyle.IsNotNull())
                        {
                            if (sender.MenuStyle.AnyFlatMenuItem(o => o.Text == "暂不修改，可打印" && o.Tag.ToInt32() > 0))
                            {
                                //若有权限时记录日志
                                canModifyDetailNo = new Func<bool>(() => { if (FBills.vchcode > 0) { this.Service.InsertBillPrintLog(FBills.vchcode, vchtype); } return false; });
                            }
                        }

                        // CanPrint receives the print count held in serverState under
                        // "billPrintCount". The early return below means the plain ShowReport at
                        // the end does not also run.
                        CommonFunc.CanPrint(FBills.serverState.GetValue<int>("billPrintCount"), () =>
                        {
                            killReportFrm();

                            CommonUtils.ShowReport(FBills.vchcode, CRUtils.ChangeVchTypeToBillType(FBills.vchtype)
                                               , FBills.warehid.ToInt32(), canModifyDetailNo(), GlobalStaticParams.GetSysStrPara("PrintReport"));

                            // The refreshed status is written back to
                            // serverState["billPrintCount"] and RefreshState is called, so the
                            // next CanPrint call sees the updated count.
                            CommonFunc.RefreshCanPrintStatus((status) =>
                            {
                                FBills.serverState.SetValue("billPrintCount", status.ToInt32());
                                RefreshState();
                            });
                        });

                        return;
                    }
                }
                #endregion

                // Direct path, used when no matching confirmation report exists or parameter 156
                // is off. The button's checked state is passed as the detail-number flag.
                CommonUtils.ShowReport(FBills.vchcode, CRUtils.ChangeVchTypeToBillType(FBills.vchtype)
                    , FBills.warehid.ToInt32(), sender.Checked, GlobalStaticParams.GetSysStrPara("PrintReport"));
            }
        }
        #region PrintReportInterceptor 成员

        /// <summary>
        /// Print interceptor check. A vchcode of 0 or -1 is refused with the save-first message
        /// unless the form is in AddNewState or the bill's processstate is BeenProcessed. Every
        /// other case returns true with an empty message. The vchtype argument is not read.
        /// </summary>
        public bool CanShowReport(int vchtype, int vchcode, out string message)
        {
            if (vchcode == 0 || vchcode == -1)
            {
                if (billState != TBillState.AddNewState && FBills.processstate != TBillProcessState.BeenProcessed)
                {
                    message = "保存后才能打印";
                    return false;
                }
            }
            message = "";
            return true;
        }
        #endregion
        #endregion

        #region 91:点击打印单笔
        /// <summary>
        /// Prints a single bill through DefinePrintThisReport with CurrentCommand. It uses the 打印单笔
        /// right and the same hook check as Print, and a confirmation-sheet path guarded by system
        /// parameter 156.
        /// </summary>
        public override void OnPrintThis(object itemValue)
        {
            this.CanSaveBill();
            if (UIUtils.CheckError(FBills.vchcode == 0 || FBills.vchcode == -1, "保存后才能打印。") == false)
            {
                EnumFuncRight rightNodeId = EnumFuncRight.打印单笔;
                bool result = false;
                result = BillUtils.GetBillFuncDetailPowerValue(this.powerDetail, rightNodeId, ModuleFrom.BillAction);
                var isDeletedBill = this.InternalIsDeletedBill();
                var hookResult = result && ClientCommonLibrary.Bills.Common.HookObject.HookBillCheckPrintAll(FBills, isDeletedBill, this);
                UIUtils.CheckError(!hookResult, string.Format("你没有{0}{1}的权限，不能继续。", "打印单笔", this.Form.Title));

                #region 打印单笔：确认单
                // The confirmation path requires a non-empty CurrentCommand, a home action URL
                // that does not end in "Report", and a command form name equal to the
                // confirmation-sheet name.
                var ccc = CurrentCommand.IsNotEmpty();
                if (ccc
                    && !CommonUtils.HomeActUrl.EndsWith("Report")
                    && CurrentCommand.FormName.IsNotEmpty()
                    && CurrentCommand.FormName.Equals("确认单(calletia)"))
                {
                    // Closes the active tab whose URL contains CurrentCommand.FormIdentity before
                    // the report opens again.
                    var killReportFrm = new Func<bool>(() =>
                    {
                        var activeItem = Application.Current.RootVisual.FindVisualTree(o => o.Name == "carpaTabControl").activeTab;
                        if (activeItem != null
                            && activeItem.URL is string
                            && activeItem.URL.ToStringEx().Contains(CurrentCommand.FormIdentity))
                        {
                            MvcPage.KillcurrentTabItem();
                            return true;
                        }
                        return false;
                    });

                    if (GlobalStaticParams.CheckSysCon(156))//是否禁止重复打印
                    {
                        var canPrint = false;

                        // Passed to DefinePrintThisReport. When it is called, it sets the captured
                        // canPrint local to true only for the confirmation-sheet form with a
                        // positive print status, and it returns the form name wrapped by
                        // AddQuotation.
                        Func<int, int, string, int, string> altSvrMethod = (int vchcode, int vchtype, string formName, int printStatus) =>
                        {
                            canPrint = (formName == "确认单(calletia)" && printStatus > 0);

                            return formName.AddQuotation();
                        };

                        CommonFunc.CanPrint(FBills.serverState.GetValue<int>("billPrintCount"), () =>
                        {
                            killReportFrm();

                            CommonUtils.DefinePrintThisReport(FBills.vchcode, CRUtils.ChangeVchTypeToBillType(FBills.vchtype)
                                                             , FBills.warehid.ToInt32(), GlobalStaticParams.GetSysStrPara("PrintReport")
                                                             , CurrentCommand, altSvrMethod);

                            // As in Print, the refreshed print count is stored back in serverState
                            // and the toolbar state is refreshed.
                            CommonFunc.RefreshCanPrintStatus((status) =>
                            {
                                FBills.serverState.SetValue("billPrintCount", status.ToInt32());
                                RefreshState();
                            });
                        }, "云访问集成官网", canPrint);

                        return;
                    }
                }

                #endregion

                // Non-confirmation path: the report is defined from the current command without
                // the alternate method.
                CommonUtils.DefinePrintThisReport(FBills.vchcode, CRUtils.ChangeVchTypeToBillType(FBills.vchtype)
                                                 , FBills.warehid.ToInt32()
                                                 , GlobalStaticParams.GetSysStrPara("PrintReport")
                                                 , CurrentCommand);
            }
        }

        #endregion

        #region 96:生成存货申请
        /// <summary>
        /// Generates an inventory request from this bill. The bill must be saved (vchcode above 0)
        /// and fully audited. The getter is wrapped in a Func so BillFunction builds the
        /// EBillSuttle only when it needs it. The menu item's Tag is passed on as an integer.
        /// </summary>
        protected override void OnGenerateEBillSuttleClick(object sender)
        {
            BillCommonUtils.UnLoginUserColseEBill();
            this.CanSaveBill();
            if (UIUtils.CheckError(this.FBills.vchcode <= 0, "保存后才能生成存货申请单。"))
                return;
            if (UIUtils.CheckError(this.FBills.vchcode > 0 && !this.GetDocumentIsAuditing(this.FBills.realvchtype, this.FBills.vchcode), "必须完成审核再生成存货申请单。"))
                return;

            Func<EBillSuttle> getEbillSuttle = delegate() { return this.GetEBillSuttle(); };
            ClientCommonLibrary.Bills.Common.BillFunction.GenerateEBillSuttleAction(this.getLinkDocSelectorInitHashValues, getEbillSuttle, (sender as MenuItem).Tag.ToInt32());
        }
        #endregion

        #region 98:上传文件事件
        /// <summary>
        /// Opens the upload window for a saved bill; new and EditInited bills only get a message.
        /// After the upload, the attachment list is reloaded through a new attachment proxy and
        /// stored in attachList before the references are refreshed.
        /// </summary>
        protected override void OnUploadFileClick()
        {
            this.CanSaveBill();
            if (billState == TBillState.AddNewState || billState == TBillState.EditInited)
                UIUtils.ShowMessage("保存数据后才能上传文件。");
            else
            {
                // filecode is captured before the window opens, so the list reload uses the
                // vchcode the upload was made for, while vchtype is read again inside the
                // callback.
                int filecode = this.FBills.vchcode;
                CommonUtils.ShowUploadFile(this.FBills.vchtype, filecode, () =>
                 {
                     CommonServer.Attachment.Proxy.AttachmentServiceProxy.CreateInstance().LoadList(this.FBills.vchtype, filecode, delegate(AttachmentControl.AttachList result)
                     {
                         this.attachList = result;
                         this.RefreshAttachmentsRef();
                     });
                 });
            }
        }
        #endregion

        #region 99:撤消变更。
        /// <summary>
        /// Undoes unsaved changes on a bill that is not new and not read-only. Pages opened from a
        /// bill command are only persisted; other pages are put back to Loaded and reloaded from
        /// the server. In both cases the mini property grid for the bill is refreshed.
        /// </summary>
        protected override void RollBack()
        {
            this.CanSaveBill();
            if (this.billState != TBillState.AddNewState)
            {
                if (!this.ReadOnly)
                {
                    if (Convert.ToInt32(object.ReferenceEquals(this.BillModifyState, TBillModifyState.Unknown)) == 0)
                    {
                        // The "fromBillCommand" page param defaults to false, so pages without it
                        // take the reload path.
                        if (!this.PageParams.GetValue<bool>("fromBillCommand", false))
                        {
                            this.billState = TBillState.Loaded;
                            this.modifiedMasterFields.Clear();
                            this.NormalBillState();
                            this.ClearDeletedRecord();
                            // The modified-field list, the deleted-record list and the
                            // "forceShowMessage" param are cleared before Load, so the reload
                            // starts from clean edit tracking.
                            this.PageParams.SetValue("forceShowMessage", null);
                            this.Load(null, false);
                            //撤销变更：撤销"性质改变"序列号等
                            var treeView = Form.GetFirstControlIsInterfaceImp<IBillCommand>().FindComponent<CarpaTreeView>("billCommandTreeView");
                            // For vchtypes 174 and 184, the selection in the "billCommandTreeView"
                            // tree is cleared, and only when that tree is found.
                            if (treeView.IsNotNull() && (FBills.vchtype == 174 || FBills.vchtype == 184))
                                treeView.SelectedNode = null;
                        }
                        else
                        {
                            this.PersistentCurrentForm();
                        }
                        ClientCommonLibrary.Common.CommonFunc.RefreshBillMiniPropertyGridData(FBills.realvchtype, FBills.vchcode);
                    }
                }
            }
        }

        #endregion

        #region 102:删除。
        /// <summary>
        /// Deletes the saved bill after confirmation, using the "DeleteMode" system string. beFlat
        /// is false only when auditImmedComplete is set and the bill is auditing, and it is passed
        /// to every result tip. Logical deletion reloads the bill; any other mode notifies
        /// listeners, clears the form and starts a new bill.
        /// </summary>
        public override void Delete()
        {
            bool beFlat = !(this.billConfig.auditImmedComplete && isAuditing);

            if (!IntPtr.Zero.Equals(billId))
            {
                if (billState != TBillState.AddNewState)
                {
                    if (this.Deleteable)
                    {
                        bool deleteEnabled = FBills.processstate == TBillProcessState.BeenProcessed;
                        UIUtils.CheckError(deleteEnabled, "单据在已处理情况下才允许删除。");
                    }
                    // In logical-delete mode, frozen bills and orders that a downstream bill
                    // already occupies are checked before the confirmation is shown.
                    if (GlobalStaticParams.GetSysStrPara("DeleteMode") == "逻辑删除")
                    {
                        UIUtils.CheckError(this.FBills.processstate == TBillProcessState.FROZENGOODS, "冻结单据不能逻辑删除。");
                        UIUtils.CheckError(this.FBills.processstate == TBillProcessState.ORDERBEENGENERATE, "订单被下级占用的情况下不允许删除。");
                    }
                    this.CanSaveBill();

                    #region 订单被下级占用的情况下不允许删除检查
                    // The stopped-order message is shown from an ATimer callback with message code
                    // 243, not directly in this call.
                    ATimer.Execute(
                           delegate(object o, System.Windows.Threading.DispatcherTimerTickArgs e)
                           {
                               DisplayBillMessageInfo(CheckOrderStopedMessage, 243);
                           }, 1d);
                    #endregion

                    CommonHandlers.ConfirmDelete(
                      delegate
                      {
                          Service.DeleteBill(this.FBills.vchcode, this.FBills.realvchtype, GlobalStaticParams.GetSysStrPara("DeleteMode"), delegate(Carpa.Collections.IHashObject result)
                          {
                              // A null reply means the server has no such bill, and a short tip
                              // says so. Otherwise a retCode of zero or below shows errMessage.
                              if (!ReferenceEquals(result, null))
                              {
                                  int retCode = result.GetValue<int>("retCode");
                                  if (result != null && retCode <= 0)
                                  {
                                      var errMessage = result.GetValue<string>("errMessage");
                                      FloatingTips.ShowBillTips(errMessage, checkedBeFlat: beFlat);
                                  }
                                  else
                                  {
                                      var dMode = GlobalStaticParams.GetSysStrPara("DeleteMode");
                                      // Any mode other than the exact logical-delete string is
                                      // reported as physical deletion.
                                      var deleteMethod = dMode.Equals("逻辑删除") ? "逻辑删除" : "物理删除";
                                      FloatingTips.ShowBillTips(this.FBills.title + FBills.title2 + "单据" + this.FBills.billnumber + "已成功" + deleteMethod + "。", checkedBeFlat: beFlat);
                                      if (deleteMethod.Equals("逻辑删除"))
                                      {
                                          this.Load(null, false);
                                      }
                                      else
                                      {
                                          // Physical deletion broadcasts DeleteBillNotifyKey with
                                          // the home action URL as payload before the form is
                                          // cleared and AddNew starts a fresh bill.
                                          NotifyObject notify = new NotifyObject(CommonUtils.HomeActUrl);
                                          NotifyCenter.NotifyByID(BillParent.DeleteBillNotifyKey, notify);
                                          this.ClearBillData();
                                          this.AddNew(null);
                                      }
                                  }
                              }
                              else
                              {
                                  FloatingTips.ShowTip("删除失败，服务端不存在当前单据。", requiredConfirm: false);
                              }
                          }
                          );
                      });
                }
            }
        }
        #endregion

        #region 132:送货单复制检查
        protected void CheckDeliveryCopy()
        {
            // Builds the copy page path with the current vchcode as the FromVchCode query value,
            // then lets the server run its check for this bill with SENDPLAN_CHECKTYPE.
            string path = @"/Bills/BillCopyFrm.aspx?FromVchCode=" + FBills.vchcode;
            this.Service.CheckToNextBillClearQry(this.FBills.vchtype, this.FBills.vchcode, path, SENDPLAN_CHECKTYPE);
        }
        #endregion

        #region 133:复制
        /// <summary>
        /// Copy for vchtype 16 goes through CheckDeliveryCopy when system parameter 229 checks true
        /// or has any non-empty value. All other bills use the base copy.
        /// </summary>
        protected override void OnBillCopyClick(object sender)
        {
            BillCommonUtils.UnLoginUserColseEBill();
            //BillAction的复制针对送货单进行检查
            if (this.FBills.vchtype == 16 && (CommonFunc.CheckSysCon(229) || !string.IsNullOrEmpty(GlobalStaticParams.GetSysConValue(229))))
                this.CheckDeliveryCopy();
            else
                base.OnBillCopyClick(sender);
        }
        #endregion

        #region 134:录销售发货单
        protected override void OnGenEBillBillSellOutClick()
        {
            UIUtils.CheckError(false, "徐工订单不允许生成销售发货单!");
        }
        #endregion

        #region 135:生成物流信息
        /// <summary>
        /// Generates logistics information for the bill. It requires a saved bill, no existing
        /// transportcode and completed auditing, each refused with its own message. The ToolItem's
        /// Value is parsed with int.Parse, so it must hold an integer string.
        /// </summary>
        protected void CreateInfo(object itemValue)
        {
            this.CanSaveBill();
            ToolItem toolItem = itemValue as ToolItem;
            if (UIUtils.CheckError(this.FBills.vchcode <= 0, "保存后才能生成物流信息。"))
                return;
            if (this.FBills.vchcode > 0 && this.FBills.transportcode.IsNotEmpty())
            {
                UIUtils.CheckError(true, "改单据已经生成物流信息，请删除物流信息后再生成。");
                return;
            }
            if (this.FBills.vchcode > 0 && !this.GetDocumentIsAuditing(this.FBills.realvchtype, this.FBills.vchcode))
            {
                UIUtils.CheckError(true, "必须完成审核再生成物流信息。");
                return;
            }

            ClientCommonLibrary.Bills.Common.BillFunction.GenerateTransportAction(int.Parse(toolItem.Value));
        }
        #endregion

        #region 136:解除物流信息
        /// <summary>
        /// Removes the bill's logistics link on the server. The bill must be saved and must have a
        /// transportcode. A negative retCode shows errMessage. Success clears transportcode locally
        /// and rebuilds the created-info menu so it reflects the removed link.
        /// </summary>
        protected void PickLoaded()
        {

            this.CanSaveBill();
            if (UIUtils.CheckError(!(this.FBills.vchcode > 0), "保存该单据后才能解除物流信息"))
                return;
            if (UIUtils.CheckError(!this.FBills.transportcode.IsNotEmpty(), "该单据没有生成物流信息"))
                return;
            Service.RemoveTransport(this.FBills.vchcode, this.FBills.vchtype, delegate(Carpa.Collections.IHashObject result)
            {
                if (result.GetValue<int>("retCode") < 0)
                {
                    string message = result.GetValue<string>("errMessage");
                    MessageBox.Show(message);
                }
                else
                {
                    FloatingTips.ShowTip("解除物流信息已成功");
                    FBills.transportcode = string.Empty;
                    ConstructBillCreatedInfoMenu(false);
                    return;
                }
            });
        }
        #endregion

        #region 137:浏览物流信息
        /// <summary>
        /// Opens the tracking page for the bill's waybill. Custom parameter 30 holds the base
        /// address under the "value" key. For example, a base U and transportcode T1 navigate to
        /// U?WayBillNo=T1. A missing key asks the user to maintain parameter 30; a missing
        /// parameter or table does nothing.
        /// </summary>
        protected void BrowserTransportPage()
        {
            if (this.FBills.transportcode.IsNotEmpty())
            {
                CustomParam cp = CommonFunc.GetCustomParam(30);
                if (cp != null)
                {
                    Hashtable param = cp.ValueExtend;
                    if (param != null)
                    {
                        if (param.ContainsKey("value"))
                        {
                            FloatingTips.ShowTip("如果没有打开更新任务，请升级EBS到最新版本");
                            string szURL = param["value"].ToString();
                            if (this.FBills.transportcode.Length > 0)
                            {
                                HtmlPage.Window.Navigate(new Uri(szURL + "?WayBillNo=" + this.FBills.transportcode));
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show("请维护系统参数第30号，设置浏览网址");
                            return;
                        }
                    }

                }
            }
        }
        #endregion

        #region 红字反冲
        /// <summary>
        /// The red-reversal right is read from powerDetail before Red runs. The refusal message
        /// uses the clicking CMToolButton's text and the form title.
        /// </summary>
        protected void RedWithCheckRight(object sender)
        {
            UIUtils.CheckError(!this.powerDetail.Detail[FuncDetailPowers.红字反冲], string.Format("你没有{0}{1}的权限，不能继续。", (sender as CMToolButton).Text, this.Form.Title));
            this.Red();
        }
        #endregion

        #region 获取单据打印状态
        /// <summary>
        /// Saved bills (vchcode above 0) ask the server for their print status. Unsaved bills get
        /// "0" straight away, so the handler runs synchronously in that case.
        /// </summary>
        public void GetCanPrintStatus(Action<string> successHandler)
        {
            if (this.FBills.vchcode > 0)
                this.Service.GetCanPrintStatus(this.FBills.vchcode, this.FBills.realvchtype, successHandler);
            else
                successHandler(0.ToStr());
        }
        #endregion

        #region IBillCheckColumnCanModify 成员

        public bool CheckColumnCanModify(string fieldName)
        {
            // Column edit permission is decided by CheckDataItemCanModify for the same field name.
            return CheckDataItemCanModify(fieldName);
        }

        #endregion

        #region RefreshDocumentState
        /// <summary>
        /// Used when another user has acted on the bill. Any processstate other than BeenProcessed
        /// shows a confirmation naming the bill number and FBills.action, whose "刷新单据" button exits
        /// the form. Processed bills get no prompt.
        /// </summary>
        public void RefreshDocumentState()
        {
            bool documentIsNotComplete = this.FBills.processstate != TBillProcessState.BeenProcessed;
            if (documentIsNotComplete)
            {
                string message = "单据编号为" + this.billNumberEdit.Text + "的单据已由其他用户" + FBills.action + ".";
                FrostedBox.ConfirmFrostedMessage(message, "刷新单据", () => { this.Form.Exit(); });
            }
        }

        #endregion
        #region ICheckKRight 成员

        /// <summary>
        /// vchtypes 49, 51, 52, 53, 148 and 152 are allowed only when StartHighVer is set. 54 and
        /// 55 are allowed only when IsStartDecompBill is set. Every other vchtype is allowed.
        /// </summary>
        public bool ValidKRight(int vchtype)
        {
            switch (vchtype)
            {
                case 53:
                case 52:
                case 51:
                case 49:
                case 148:
                case 152:
                    if (!GlobalStaticParams.StartHighVer)
                        return false;
                    else
                        return true;
                case 54:
                case 55:
                    if (!this.IsStartDecompBill)
                        return false;
                    else
                        return true;
                default:
                    return true;
            }
        }

        #endregion

        #region IPrintGetPtypeImage 成员
        /// <summary>
        /// When system parameter 213 is on and the print data has the 戴帽标准 field, element 4 of that
        /// field selects which special image the server returns: 890 for "戴帽" and 891 for "不戴帽".
        /// The returned "img" string replaces element 4, or a single space replaces it when the
        /// string is blank.
        /// </summary>
        public void GetPtypeImage(PrintData printData)
        {
            if (GlobalStaticParams.GetSysCon(213) && printData.BillMainFields.ContainsKey(BillMainField.戴帽标准) && printData.BillMainFields[BillMainField.戴帽标准][4] == "戴帽")
            {
                ServiceProxyBase proxy = ServiceProxyBase.GetProxy<CommonServer.OtherFunctions.Proxy.OtherServiceProxy>("other");
                proxy.CallService((CommonServer.OtherFunctions.Proxy.OtherServiceProxy)proxy, x => x.GetSpecialPtypeImage(FBills.vchcode, 890), (result) =>
                {
                    if (!string.IsNullOrWhiteSpace(result.GetValue<string>("img")))
                        printData.BillMainFields[BillMainField.戴帽标准][4] = result.GetValue<string>("img");
                    else
                        printData.BillMainFields[BillMainField.戴帽标准][4] = " ";
                });
            }
            if (GlobalStaticParams.GetSysCon(213) && printData.BillMainFields.ContainsKey(BillMainField.戴帽标准) && printData.BillMainFields[BillMainField.戴帽标准][4] == "不戴帽")
            {
                ServiceProxyBase proxy = ServiceProxyBase.GetProxy<CommonServer.OtherFunctions.Proxy.OtherServiceProxy>("other");
                proxy.CallService((CommonServer.OtherFunctions.Proxy.OtherServiceProxy)proxy, x => x.GetSpecialPtypeImage(FBills.vchcode, 891), (result) =>
                {
                    if (!string.IsNullOrWhiteSpace(result.GetValue<string>("img")))
                        printData.BillMainFields[BillMainField.戴帽标准][4] = result.GetValue<string>("img");
                    else
                        printData.BillMainFields[BillMainField.戴帽标准][4] = " ";
                });
            }
        }
        #endregion

        #region Serialinfo

        #region 341:入库时修改序列号信息
        protected override void OnModifySerialInNeedClick(object sender)
        {
            // In-stock serial editing works on billOtherGrid, while the out-stock handler below
            // uses billMainGrid; both allow modification.
            this.EditSerial(this.billOtherGrid, AllowAction.Allow);
        }
        #endregion

        #region 343:出库时修改序列号信息
        protected override void OnModifySerialOutNeedClick(object sender)
        {
            this.EditSerial(this.billMainGrid, AllowAction.Allow);
        }
        #endregion

        #region EditSerial,修改序列号信息。
        /// <summary>
        /// 序列号设置
        /// </summary>
        /// <param name="grid"></param>
        public virtual void EditSerial(CMXWGrid grid, AllowAction canModifyData)
        {
            // Edits serial numbers for the selected row and keeps the row quantity equal to the
            // number of serials. Editing is allowed only when canModifyData is Allow and the bill
            // is not auditing, unless system parameter 214 permits it. The serial list is stored
            // in FBillSerialNo under the row's serial guid, and the matching serial grid is
            // refreshed. With no row selected, nothing happens.
            int selectRowIndex = grid.SelectedRowIndex;
            if (selectRowIndex == -1)
            {
                return;
            }
            Carpa.Collections.IHashObject rowData = grid.GetRowData(selectRowIndex);
            string sGuid = rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._序列号标识].szDataBaseName);
            bool allowModify = (canModifyData == AllowAction.Allow && (isAuditing == false || CommonFunc.GetSysCon(214)));
            List<TBillSerialNo> FSerialInfo = null;
            int nNegSign = FNegSign;
            double dQty = rowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.数量].szDataBaseName);
            GetSerialInfo(grid.RecordID(selectRowIndex), sGuid, allowModify, delegate(List<TBillSerialNo> result, TBillModifyState resultModifyState)
            {
                FSerialInfo = result;
                BillModifyState = resultModifyState;
                // dQty is the row quantity read before the dialog opened and is compared with the
                // serial count. For example, FNegSign -1 with 3 serials gives a new quantity of
                // -3, and a row already at -3 still enters this block because -3 differs from 3.
                if (dQty != FSerialInfo.Count)
                {
                    dQty = FSerialInfo.Count;
                    dQty = nNegSign * dQty;
                    double FQty = rowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.数量].szDataBaseName);
                    // The clone keeps the pre-change row so the base-quantity recalculation can
                    // compare old and new values.
                    Carpa.Collections.IHashObject old = rowData.Clone();
                    rowData[grid.CMVchNumbers[TBillColumnNumField.数量].szDataBaseName] = dQty;
                    // For vchtypes 174 and 184, the base quantity and return difference also take
                    // the new quantity, and the returned quantity is reset to 0.
                    if (FBills.vchtype == 174 || FBills.vchtype == 184)
                    {
                        rowData[grid.CMVchNumbers[TBillColumnNumField.基本数量].szDataBaseName] = dQty;
                        rowData[grid.CMVchNumbers[TBillColumnNumField.退货数量差].szDataBaseName] = dQty;
                        rowData[grid.CMVchNumbers[TBillColumnNumField.已退货数量].szDataBaseName] = 0;
                    }
                    grid.ModifySelectedRowData(rowData);
                    Column tragetColumn = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.基本数量].szDataBaseName);
                    ColumnChangeEventArgs args = new ColumnChangeEventArgs(rowData, grid.SelectedRowIndex, tragetColumn, rowData.GetValue<double>(tragetColumn.DataField), old.GetValue<double>(tragetColumn.DataField));
                    ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(tragetColumn, args, -1, true, old);
                    // Prices are reset from quantity only when the quantity read inside the
                    // callback differs from the new one; the formulas are recalculated in either
                    // case.
                    if (FQty != dQty)
                    {
                        this.SetPriceByQty(grid, grid.SelectedRowIndex);
                    }
                    CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.基本数量].szDataBaseName, grid.SelectedRowIndex, false);
                }
                // Removing first lets Add store the new list under a guid that already had an
                // entry.
                FBillSerialNo.Remove(sGuid);
                FBillSerialNo.Add(sGuid, FSerialInfo);
                if (grid.Name.Equals(billMainGrid.Name))
                {
                    this.SetSerialGrid(billMainGrid, MainSerialGrid);
                }
                else
                {
                    this.SetSerialGrid(billOtherGrid, OtherSerialGrid);
                }
                grid.Focus();
            });
        }

        /// <summary>
        /// Sends changed serial rows through the flow right control. A retCode of zero or below
        /// shows errMessage as a bill tip. When custom parameter 30 has an "opensource" entry, its
        /// text is appended on a second line. If parameter 30 or its table is missing, no message
        /// appears. successHandler runs only on a positive retCode.
        /// </summary>
        protected override void UpdateFlow_ProcessSerialInfo(List<Carpa.Collections.IHashObject> datas, Action<object> successHandler)
        {
            BillUtils.FlowRightControl.UpdateSerialInfoRows(this, datas.ToArray(), (result) =>
            {
                if (result.GetValue<int>("retCode") <= 0)
                {
                    CustomParam cp = CommonFunc.GetCustomParam(30);
                    if (cp != null)
                    {
                        Hashtable param = cp.ValueExtend;
                        if (param != null)
                        {
                            var result1 = result.GetValue<string>("errMessage");
                            string szmsg = string.Empty;
                            if (param.ContainsKey("opensource"))
                                szmsg = string.Format("{0}\r\n源码获取方式：{1}", result1, param["opensource"].ToString());
                            else
                                szmsg = result1;
                            FloatingTips.ShowBillTips(szmsg, timeRevert: 240, errImg: "info_48.gif");
                        }
                    }
                }
                else if (successHandler != null)
                    successHandler(result);
            });
        }
        #endregion

        #endregion

        #region AddTableRow，表格按钮-增行
        /// <summary>
        /// AddTableRow，表格按钮-增行。
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="itemValue"></param>
        protected override void AddTableRow(CMXWGrid grid, object itemValue)
        {
            // The base class adds the row first, so the row read below is whatever row is selected
            // after that call.
            base.AddTableRow(grid, itemValue);

            #region 步骤2钩子：给存货属性加值。
            int selectedRowIndex = grid.SelectedRowIndex;
            var curentChildItemData = grid.GetRowData(selectedRowIndex);

            // 1.3.2.6存货属性
            if (grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.存货属性].szDataBaseName) != null && FBills.BillMainFields[TBillColumnNumField.存货属性].visible)
            {
                if (string.IsNullOrEmpty(FBills.BillMainFields[TBillColumnNumField.存货属性].szDataBaseName))
                    return;
                string ptypeId = curentChildItemData.GetValue<string>("ptypeid");
                var grdPprice = new Grasp.IndustryTrade.Controls.GridPropertyEdit();
                UIUtils.SelectPproperty(grdPprice, ptypeId, grid, (NoRecordCallback)(() =>
                {

                    // In the no-record callback, an optional property is set to an empty string,
                    // while a required one throws.
                    if (FBills.BillMainFields[TBillColumnNumField.存货属性].allowNull)
                        curentChildItemData.SetValue(FBills.BillMainFields[TBillColumnNumField.存货属性].szDataBaseName, string.Empty);
                    else
                    {
                        throw new Exception("错误的设置存货属性必填");
                    }
                    // Outside auditing, a Loaded or EditSaved bill that is not in Add mode becomes
                    // Edit, so the new row counts as a modification.
                    if (isAuditing == false)
                    {
                        if ((BillState == TBillState.Loaded || BillState == TBillState.EditSaved) && BillModifyState != TBillModifyState.Add)
                            BillModifyState = TBillModifyState.Edit;
                    }
                }));
            }
            #endregion
        }

        /// <summary>
        /// Before a row is added, resolves the CMXWGrid behind the sender, whether it is a CMSOGrid
        /// or an XWGrid. The no-record fallback writes to e.DataValues, the values of the row about
        /// to be added, not to an existing grid row.
        /// </summary>
        protected override void OnBeforeAddTableRow(object sender, ColumnValueEventArgs e)
        {
            base.OnBeforeAddTableRow(sender, e);
            object gridView = null;
            if (sender is CMSOGrid)
                gridView = ((CMSOGrid)sender).AssociatedGridView;
            else
                gridView = ((XWGrid)sender).AssociatedGridView;
            CMXWGrid grid = (CMXWGrid)gridView;
            GridPropertyEdit grdPprice = new GridPropertyEdit();
            UIUtils.SelectPproperty(grdPprice, e.GetValue<string>("ptypeid"), grid, delegate
            {
                if (FBills.BillMainFields[TBillColumnNumField.存货属性].allowNull)
                    e.DataValues.SetValue(FBills.BillMainFields[TBillColumnNumField.存货属性].szDataBaseName, string.Empty);
                else
                {
                    throw new Exception("错误的设置存货属性必填");
                }
            });
        }
        #endregion

        #region AddTableCopyRow,增行复制
        /// <summary>
        /// Copy-row counterpart of AddTableRow. It applies the same property prompt to the copied
        /// row but does not change the bill's modify state.
        /// </summary>
        protected override void AddTableCopyRow(CMXWGrid grid, object itemValue)
        {
            base.AddTableCopyRow(grid, itemValue);

            #region 步骤2钩子：给存货属性加值。
            int selectedRowIndex = (grid).SelectedRowIndex;
            var curentChildItemData = (grid).GetRowData(selectedRowIndex);

            // 1.3.2.6存货属性
            if (grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.存货属性].szDataBaseName) != null && FBills.BillMainFields[TBillColumnNumField.存货属性].visible)
            {
                if (string.IsNullOrEmpty(FBills.BillMainFields[TBillColumnNumField.存货属性].szDataBaseName))
                    return;
                string ptypeId = curentChildItemData.GetValue<string>("ptypeid");
                var grdPprice = new Grasp.IndustryTrade.Controls.GridPropertyEdit();
                UIUtils.SelectPproperty(grdPprice, ptypeId, grid, (NoRecordCallback)(() =>
                {
                    if (FBills.BillMainFields[TBillColumnNumField.存货属性].allowNull)
                        curentChildItemData.SetValue(FBills.BillMainFields[TBillColumnNumField.存货属性].szDataBaseName, string.Empty);
                    else
                    {
                        throw new Exception("错误的设置存货属性必填");
                    }
                }));
            }
            #endregion
        }
        #endregion

        #region  OnModifyPriceByCostPrice-修改单价
        /// <summary>
        /// Reprices every grid row with a product from the server's cost price. The grid comes from
        /// the Tag of the context menu that owns the clicked item. Rows without ptypeid are
        /// skipped. The grid's selected row is moved during the loop and put back at the end.
        /// </summary>
        protected void OnModifyPriceByCostPrice(object sender, EventArgs e1)
        {
            CMXWGrid grid = (((sender as MenuItem).Parent as FlatMenu).Parent as XWContextMenu).Tag as CMXWGrid;
            int selectRowIndex = grid.SelectedRowIndex;
            for (int i = 0; i < grid.RecordCount; i++)
            {
                Carpa.Collections.IHashObject curItemData = grid.GetRowData(i);
                if (curItemData == null || string.IsNullOrEmpty(curItemData.GetValue<string>("ptypeid")))
                    continue;
                Carpa.Collections.IHashObject oldItemData = curItemData.Clone();
                string newKtypeId = "";
                if (ClientCommonLibrary.Bills.Common.BillFunction.CheckKtypeColExists(grid))
                    newKtypeId = curItemData.GetValue<string>("ktypeid");
                // With no row-level warehouse, vchtypes 16 and 21 on the main grid use the header
                // warehouse selector. Otherwise the header counterpart selector is used when its
                // control exists.
                if (string.IsNullOrEmpty(newKtypeId))
                {
                    #region 确定仓库
                    if ((FBills.vchtype == 16 || FBills.vchtype == 21) && grid == billMainGrid)
                        newKtypeId = ((FBills.BillTitles[TBillTitleProperty.仓库].Controls as XWSelectorEdit).Value).ToString();
                    else if (FBills.BillTitles[TBillTitleProperty.往来单位].Controls != null)
                        newKtypeId = ((FBills.BillTitles[TBillTitleProperty.往来单位].Controls as XWSelectorEdit).Value).ToString();
                    #endregion
                }
                // The server cost price for product, location and block number passes through
                // HookBillPrice before use.
                double newPrice = ClientCommonLibrary.Common.HookObject.HookBillPrice(FBills, grid, Service.GetCostPtypePrice(curItemData.GetValue<string>("ptypeid"), newKtypeId, curItemData.GetValue<string>("blockno")));
                double itemQTY = ClientCommonLibrary.Common.Func.ToQty(curItemData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.数量].szDataBaseName));

                int FcalczeroPriceCalc = curItemData.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.零价参与核算].szDataBaseName);

                // A zero quantity sets the price directly and resets the unit. Rows flagged 零价参与核算
                // = 1 go through the price-change calculation. All other rows set the total to
                // ToTotal(price × quantity); for example, price 2.5 and quantity 4 give
                // ToTotal(10), and the total-change calculation runs.
                if (itemQTY == 0)
                {
                    curItemData[grid.CMVchNumbers[TBillColumnNumField.单价].szDataBaseName] = newPrice;
                    ResetUnit(grid, curItemData);
                    grid.ModifyRowData(i, curItemData, true);
                }
                else if (FcalczeroPriceCalc == 1)
                {
                    Column columnPrice = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.单价].szDataBaseName);
                    ColumnChangeEventArgs args = new ColumnChangeEventArgs(curItemData, i, columnPrice, newPrice, curItemData.GetValue<double>(columnPrice.DataField));
                    curItemData[columnPrice.DataField] = newPrice;
                    grid.ModifyRowData(i, curItemData, true);
                    grid.SelectedRowIndex = i;
                    Column oldFocusedColumn = grid.FocusedColumn;
                    // Focus is moved to the base-quantity column while the calculation runs and is
                    // restored afterwards. When the calculation sets Cancel, the cloned old row is
                    // written back.
                    grid.FocusedColumn = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.基本数量].szDataBaseName);
                    ClientCommonLibrary.Bills.BillsCalc.BillQtyZeroCalc.GridPriceColumnChange(columnPrice, args, i, false, oldItemData);
                    if (args.Cancel)
                    {
                        grid.ModifyRowData(i, oldItemData, true);
                    }
                    if (oldFocusedColumn != null) grid.FocusedColumn = oldFocusedColumn;
                }
                else
                {
                    Column columnTotal = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.总价].szDataBaseName);
                    ColumnChangeEventArgs args = new ColumnChangeEventArgs(curItemData, i, columnTotal, ClientCommonLibrary.Common.Func.ToTotal(newPrice * itemQTY), curItemData.GetValue<double>(columnTotal.DataField));
                    curItemData[grid.CMVchNumbers[TBillColumnNumField.总价].szDataBaseName] = ClientCommonLibrary.Common.Func.ToTotal(newPrice * itemQTY);
                    grid.ModifyRowData(i, curItemData, true);
                    grid.SelectedRowIndex = i;
                    Column oldFocusedColumn = grid.FocusedColumn;
                    grid.FocusedColumn = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.基本数量].szDataBaseName);
                    ClientCommonLibrary.Bills.BillsCalc.BillQtyZeroCalc.GridTotalColumnChange(columnTotal, args, i, false, oldItemData);
                    if (args.Cancel)
                    {
                        grid.ModifyRowData(i, oldItemData, true);
                    }
                    if (oldFocusedColumn != null) grid.FocusedColumn = oldFocusedColumn;
                }
                // Formulas are recalculated from the price column for each repriced row, whichever
                // branch ran.
                CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.单价].szDataBaseName, i, false);
            }
            grid.SelectedRowIndex = selectRowIndex;
        }
        #endregion

        #region 重新加载单据配置
        /// <summary>
        /// Reloads the bill configuration and re-applies it to the header controls, the button
        /// panel and all three grids. This happens only when the form's "modified" page param is
        /// true; otherwise nothing changes.
        /// </summary>
        protected void RefreshBillConfigByForm(Form form)
        {
            if (form.PageParams.GetValue<bool>("modified", false))
            {
                Carpa.Collections.IHashObject config = this.Service.RefreshBillConfig(this.FBills.realvchtype);
                this.InternalLoadBillConfig(config);
                // Visits title indexes 0 to 62 and skips titles with no control. Titles in the
                // 30–32 and 49–61 ranges take their label and visibility from the new config.
                for (int index = 0; index < 63; index++)
                {
                    if (this.FBills.BillTitles[(TBillTitleProperty)index].Controls == null)
                        continue;
                    TBillTitleProperty title = (TBillTitleProperty)index;
                    if (ExtendFuc.InRange(index, 30, 32) || ExtendFuc.InRange(index, 49, 61))
                    {
                        this.FBills.BillTitles[title].Controls.Label = this.FBills.BillTitles[title].displayName;
                        this.FBills.BillTitles[title].Controls.IsVisible = this.FBills.BillTitles[title].visible;
                    }
                    // Required titles, except bill date and bill number, get a blue label; all
                    // others get black.
                    if (this.FBills.BillTitles[title].required
                        && this.FBills.BillTitles[title].titleOrder != TBillTitleProperty.单据日期
                        && this.FBills.BillTitles[title].titleOrder != TBillTitleProperty.单据号码)
                        this.FBills.BillTitles[title].Controls.LabelTextColor = "Blue";
                    else
                        this.FBills.BillTitles[title].Controls.LabelTextColor = "Black";
                    // Title 62 also takes its visibility from the config, and its parent HPanel is
                    // re-rendered so the layout follows.
                    if (index == 62 && this.FBills.BillTitles[title].Controls != null)
                    {
                        this.FBills.BillTitles[title].Controls.IsVisible = this.FBills.BillTitles[title].visible;
                        HPanel parentPanel = ((FrameworkElement)this.FBills.BillTitles[title].Controls).Parent as HPanel;
                        if (parentPanel != null)
                            parentPanel.Render();
                    }
                }
                this.SetUserDefinedControl();
                this.ClearControlParent(this.topImageBtnPanel);
                this.SetImageButton();
                this.SetEditorsToFlat();
                this.userDefinedBlock.Render();
                // When the image-button panel is not inside userDefinedPanel, its parent block is
                // set to auto width and re-rendered.
                if (this.topImageBtnPanel.Parent != this.userDefinedPanel)
                {
                    var parentBlock = this.topImageBtnPanel.Parent as Galbenia.Windows.Controls.Primitives.BlockBase;
                    parentBlock.AutoWidth = true;
                    parentBlock.Render();
                }
                // Each grid's columns are rebuilt from its own field set before heights, button
                // enablement, the read-only hook and AfterResetBillConfig run.
                this.InternalRefreshGridConfig(this.billMainGrid, this.FBills.BillMainFields);
                this.InternalRefreshGridConfig(this.billOtherGrid, this.FBills.BillOtherFields);
                this.InternalRefreshGridConfig(this.billProcessGrid, this.FBills.BillProcessFields);
                this.InternalSetGridHeight();
                this.SetButtonEnable();
                ClientCommonLibrary.Common.HookObject.HookBillSetTitleControlReadOnly(this.FBills, this.ReadOnly);
                this.AfterResetBillConfig();
            }
        }
        #endregion

        #region 表格单元格赋值
        /// <summary>
        /// The value is written to the row data and pushed into the grid before CalcGridFormula, so
        /// the formulas run with the new cell value in place.
        /// </summary>
        protected void SetGridCellValue(CMXWGrid grid, Carpa.Collections.IHashObject data, string dataField, int rowIndex, string value)
        {
            data[dataField] = value;
            grid.ModifyRowData(rowIndex, data, true);
            CalcGridFormula(grid, dataField, rowIndex, false);
        }
        #endregion

        #region 汇总选择
        protected void OnSummarySelectorCanceled(object sender)
        {
            (sender as XWSelectorEdit).FocusNext();
        }

        /// <summary>
        /// Only the first returned record's FullName is put into the selector. Focus then moves on
        /// whether or not the "retRecords" field was found.
        /// </summary>
        protected void OnSummarySelectorClosed(object sender, CommonClient.Selector.SummaryListAction summarySelector)
        {
            HiddenField retRecords = (HiddenField)summarySelector.Form.FindControl("retRecords");
            if (retRecords != null)
            {
                (sender as XWSelectorEdit).Text = ((List<BaseInfo>)retRecords.Value)[0].FullName;
            }
            (sender as XWSelectorEdit).FocusNext();
        }
        #endregion

        #region OnTitleChangeFB
        /// <summary>
        /// Applies a typed header value. It is cut to 50 characters by CutMaxString, then written
        /// to both Value and Text before header-driven grid formulas run. The form is marked
        /// modified, a Loaded bill becomes EditSaved, and any non-Add bill becomes Edit.
        /// </summary>
        protected virtual void OnTitleChangeFB(SelectorEdit sender, string value)
        {
            value = CommonFunc.CutMaxString(value, 50);
            sender.Value = value;
            sender.Text = value;
            ChangeTitleCalcGridFormula(sender);
            this.Modified = true;
            if (billState == TBillState.Loaded)
                this.billState = TBillState.EditSaved;
            if (!BillModifyState.Equals(TBillModifyState.Add))
                BillModifyState = TBillModifyState.Edit;
        }
        #endregion

        #region 单据货款联查
        /// <summary>
        /// Chooses the financial inquiry from vchType: 6007 and 6013 open the goods inquiry, 6011
        /// the pay list and 6015 the receive list. The default label sits with 6003, 6009 and 6057,
        /// so every other value opens the account flow inquiry. sender is not read.
        /// </summary>
        protected void OnInquireFinancialFlow(object sender, int vchType)
        {
            switch (vchType)
            {
                case 6007:
                case 6013:
                    this.OnInquireFinancialGoods(null);
                    break;
                case 6011:
                    this.OnInquiryPayList(null);
                    break;
                case 6015:
                    this.OnInquiryReceiveList(null);
                    break;
                default:
                case 6003:
                case 6009:
                case 6057:
                    this.OnInquiryAccountFlow(null);
                    break;
            }
        }
        #endregion

        #region 修改现金
        protected void OnCashFlowChange()
        {
            // The cash-flow control's value replaces the bill's account modification value.
            this.FBills.accountfmod.value = this.FBills.cashflowCtrl;
        }
        #endregion

        #region 批量修改单价
        /// <summary>
        /// Opens the shared "DataGrid_ContentMenu.pop_data" context menu for bulk price entry. The
        /// menu's Tag is set to the grid so later handlers can find it. Each item with an image
        /// icon has ApplySameValue removed, and it is added back only on the item whose bitmap is
        /// the modify-price image. Repeated openings therefore leave a single handler on one item.
        /// </summary>
        protected void BtnModifyPrice(object itemValue)
        {

            this.CanSaveBill();
            CMXWGrid grid = itemValue as CMXWGrid;
            string contextName = "DataGrid_ContentMenu.pop_data";
            ContextMenu contextMenu = Application.Current.Resources[contextName] as ContextMenu;
            contextMenu.Tag = grid;
            RoutedEventHandler rounte = new RoutedEventHandler(ApplySameValue);
            for (int i = 0; i < contextMenu.Items.Count; i++)
            {
                MenuItem menuItem = contextMenu.Items[i] as MenuItem;
                if (menuItem != null)
                {
                    if (menuItem.Icon as System.Windows.Controls.Image != null)
                    {
                        menuItem.RemoveHandler(MenuItem.ClickEvent, rounte);
                        if (((menuItem.Icon as System.Windows.Controls.Image).Source as System.Windows.Media.Imaging.BitmapImage).UriSource.OriginalString == "Images/Buttons/menuModifyPrice.gif")
                        {
                            menuItem.AddHandler(MenuItem.ClickEvent, rounte);
                        }
                    }
                }
            }
            contextMenu.MinWidth = 64;
            contextMenu.IsOpen = true;
        }
        /// <summary>
        /// Builds the value input window. Its controls are found by position: the cancel button is
        /// the window's Content, and the text box and OK button are children 0 and 2 of the second
        /// panel under the cancel button's parent. Both buttons carry the target grid and the
        /// window in their Tag arrays, and the OK button also carries the text box.
        /// </summary>
        private void ApplySameValue(object sender, RoutedEventArgs e)
        {
            CarpaInput inputWin = new CarpaInput(0, 0);
            Button cancel = inputWin.Content as Button;
            TextBox txtBox = ((cancel.Parent as StackPanel).Children[1] as StackPanel).Children[0] as TextBox;
            Button btnOk = ((cancel.Parent as StackPanel).Children[1] as StackPanel).Children[2] as Button;
            btnOk.Click += new RoutedEventHandler(BtnOK_Click);
            cancel.Tag = new object[] { (((sender as MenuItem).Parent as ContextMenu).Tag as CMXWGrid), inputWin };
            btnOk.Tag = new object[] { (((sender as MenuItem).Parent as ContextMenu).Tag as CMXWGrid), txtBox, inputWin };
            inputWin.Submit += new EventHandler(InputWin_Submit);
            inputWin.ControlInit();
            inputWin.SetPosition(150, 100);
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            CMXWGrid grid = ((sender as Button).Tag as object[])[0] as CMXWGrid;
            TextBox txtBox = ((sender as Button).Tag as object[])[1] as TextBox;
            if (string.IsNullOrEmpty(txtBox.Text) || txtBox.Text == "0")
            {
                MessageBox.Show("请输入值");
                return;
            }
            CarpaInput inputWin = ((sender as Button).Tag as object[])[2] as CarpaInput;
            
            double sameVlaue = Convert.ToDouble( txtBox.Text);
            ApplySameQtyOrCost(grid, sameVlaue, "单价");
           inputWin.Close();
        }
        /// <summary>
        /// On submit, BtnOK_Click is detached from the button held as the input window's Content.
        /// </summary>
        private void InputWin_Submit(object sender, EventArgs e)
        {
            ((sender as CarpaInput).Content as Button).Click-=this.BtnOK_Click;
        }
        #endregion

       

        #region 检查批量序列号根据数量
        /// <summary>
        /// EditBatchSerialInfo 检查批量序列号根据数量
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="successHandler"></param>
        public virtual void EditBatchSerialInfo(CMXWGrid grid, Action<List<SerialInfo>> successHandler)
        {
            // Opens batch serial entry for the selected row. Unless system parameter 247 checks
            // true, a bill still in Add mode must be saved first. The row must pass the
            // product-status check, have a non-zero quantity and be flagged for serial management.
            // With no row selected, nothing happens.
            if (!CommonFunc.CheckSysCon(247))
            {
                UIUtils.CheckError(BillModifyState == TBillModifyState.Add, "请先对单据进行保存再操作!");
            }

            int selectedRowIndex = grid.SelectedRowIndex;
            if (selectedRowIndex == -1)
            {
                return;
            }
            int ptypestat = grid.GetRowData(selectedRowIndex).GetValue<int>("ptypestat");
            string messageInfo = ClientCommonLibrary.Bills.Serials.BillFunction.CheckBatchSerialInfo(ptypestat);

            // 范围检查
            if(UIUtils.CheckError(string.IsNullOrEmpty(messageInfo) == false, messageInfo))
                return;

            UIUtils.CheckError(grid.GetRowData(selectedRowIndex).GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.数量].szDataBaseName) == 0, "没有数量包含可录制的货品序列号，请输入货品数量！");
            Carpa.Collections.IHashObject dataItem = grid.GetRowData(selectedRowIndex);

            if (dataItem.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.是否序列号管理].szDataBaseName) == 0)
            {
                MessageBox.Show("该货品不需要批量序列号管理");
                return;
            }

            double dQty = dataItem.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.数量].szDataBaseName);
            // The allowed count difference is system parameter 1 for 多串标类型2 products and 0.0001
            // for all others; it is passed with the quantity to BatchSerialInfo once the count
            // check passes.
            double changeTolerance = ptypestat == TBillPtypeStat._多串标类型2.ToInt32() ? GlobalStaticParams.GetSysCon(1).ToDouble() : 0.0001d;  // 容差范围
            CommonFunc.CheckSerialInfoCount(dQty, delegate()
            {
                BillUtils.BatchSerialInfo(grid, dQty, changeTolerance, successHandler);
            });


        }
        #endregion

        #region JumpToCell,定位单元格。
        #region 非模板子表格定位
        /// <summary>
        /// JumpToCell
        /// </summary>
        /// <param name="o"></param>
        /// <param name="newItemData"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="newjumpColumn"></param>
        public void JumpToCell(CMXWGrid o, Carpa.Collections.IHashObject newItemData, int rowIndex, int columnIndex, bool newjumpColumn)
        {
            // Moves focus to the cell to fill next in a new row. In the BASE module, when both the
            // quantity and batch columns exist, newjumpColumn picks batch and otherwise quantity;
            // when only one exists, that one is used. In any other case, the goods column is the
            // target.
            Column jumpColumn = null;
            // 先初始化跳转单元格，根据不同的情况跳到数量或者批号单元格
            if (FBills.BillsModule == BillsModule.BASE)
            {
                // 数量和批号两个都有，通过配置跳转
                if (o.FindColumn(FBills.BillMainFields[TBillColumnNumField.数量].szDataBaseName) != null && o.FindColumn(FBills.BillMainFields[TBillColumnNumField.批号].szDataBaseName) != null)
                {
                    jumpColumn = newjumpColumn ? o.FindColumn(FBills.BillMainFields[TBillColumnNumField.批号].szDataBaseName) : o.FindColumn(o.CMVchNumbers[TBillColumnNumField.数量].szDataBaseName);
                }
                else if (o.FindColumn(FBills.BillMainFields[TBillColumnNumField.数量].szDataBaseName) != null)
                {// 只有数量
                    jumpColumn = o.FindColumn(o.CMVchNumbers[TBillColumnNumField.数量].szDataBaseName);
                }
                else if (o.FindColumn(FBills.BillMainFields[TBillColumnNumField.批号].szDataBaseName) != null)
                {// 只有批号
                    jumpColumn = o.FindColumn(FBills.BillMainFields[TBillColumnNumField.批号].szDataBaseName);
                }
            }
            Column cellColumn = o.FindColumn(o.CMVchNumbers[TBillColumnNumField.货品].szDataBaseName);
            // JumpTo takes the form-container cell index of the chosen column, so the grid's own
            // column index is converted first. The goods column is looked up in every case and
            // used as the fallback.
            int cellIndex = o.FormContainer.GetCellIndex(cellColumn.ColumnIndex);
            o.JumpTo(rowIndex, jumpColumn == null ? cellIndex : o.FormContainer.GetCellIndex(jumpColumn.ColumnIndex), jumpColumn == null ? cellColumn : jumpColumn);
        }
        #endregion

        #region 模板子表格定位
        /// <summary>
        /// JumpToCell
        /// </summary>
        /// <param name="tempgrid"></param>
        /// <param name="o"></param>
        /// <param name="newItemData"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="newjumpColumn"></param>
        public void JumpToTemplateCell(TemplateGrid tempgrid, CMTemplateDataGrid o, Carpa.Collections.IHashObject newItemData, int rowIndex, int columnIndex, bool newjumpColumn)
        {
            // Template-grid counterpart of JumpToCell. It picks among the same columns through
            // FindCellContext and jumps through the TemplateGrid, falling back to the goods cell.
            Galbenia.Windows.Controls.Extensions.GridTemplate.CellContext jumpColumn = null;
            // 先初始化跳转单元格，根据不同的情况跳到数量或者批号单元格
            if (FBills.BillsModule == BillsModule.BASE)
            {
                // 数量和批号两个都有，通过配置跳转
                if (o.FindCellContext(FBills.BillMainFields[TBillColumnNumField.数量].szDataBaseName) != null && o.FindCellContext(FBills.BillMainFields[TBillColumnNumField.批号].szDataBaseName) != null)
                {
                    jumpColumn = newjumpColumn ? o.FindCellContext(FBills.BillMainFields[TBillColumnNumField.批号].szDataBaseName) : o.FindCellContext(o.CMVchNumbers[TBillColumnNumField.数量].szDataBaseName);
                }
                else if (o.FindCellContext(FBills.BillMainFields[TBillColumnNumField.数量].szDataBaseName) != null)
                {// 只有数量
                    jumpColumn = o.FindCellContext(o.CMVchNumbers[TBillColumnNumField.数量].szDataBaseName);
                }
                else if (o.FindCellContext(FBills.BillMainFields[TBillColumnNumField.批号].szDataBaseName) != null)
                {// 只有批号
                    jumpColumn = o.FindCellContext(FBills.BillMainFields[TBillColumnNumField.批号].szDataBaseName);
                }
            }
            var cellColumn = o.FindCellContext(o.CMVchNumbers[TBillColumnNumField.货品].szDataBaseName);
            tempgrid.JumpToCell(rowIndex, jumpColumn == null ? cellColumn : jumpColumn);
        }
        #endregion
        #endregion

        #region InternalRefreshGridConfig,重新获取column集合。
        protected void InternalRefreshGridConfig(CMXWGrid sogrid, BillFields billFields = null)
        {
            #region 重新获取column集合
            // Existing columns are cleared and recreated before LoadBillColumn applies the
            // bill-edit layout with FBills.formatHash and the given field set, which may be null.
            sogrid.Columns.Clear();
            sogrid.CreateColumns();
            #endregion

            #region 加载列
            Galbenia.Windows.Controls.Column.LoadBillColumn(sogrid, FormDocumentType.BillEdit, FBills.formatHash, billFields);
            #endregion
        }

        #endregion

        #region IsSupportBill COM口小票机是否支持该单据类型
        /// <summary>
        /// Returns true only while the bill is new (AddNewState) or in EditInited state and the
        /// vchtype passes LegalityVchtype.
        /// </summary>
        public bool IsSupportBill(int vchtype)
        {
            if (this.billState != TBillState.AddNewState && this.billState != TBillState.EditInited)
                return false;
            else if (ClientCommonLibrary.Bills.Common.BillFunction.LegalityVchtype(vchtype) == false)
                return false;
            else
                return true;
        }
        #endregion

        #region 根据自定义日期生成对应单据
        /// <summary>
        /// 根据自定义日期生成对应单据
        /// </summary>
        /// <param name="start">起始日期</param>
        /// <param name="end">结束日期</param>
        protected virtual void CreateBillBySelfDate(string start, string end)
        {
            // An empty start or end string asks the user to pick dates. Otherwise the server
            // builds the day-bill menu for this vchtype and warehouse, using the constant 31, and
            // the callback opens the fill form with the bill title and vchtype.
            if (start == "" || end == "")
            {
                UIUtils.ShowMessage("请选择日期。");
            }
            else
            {
                Service.GetAddSellDayBillInfo(start, end, this.FBills.vchtype, CommonFunc.GetWarehouseID(), 31, delegate(DebitVoucher menuInfo)
                {
                    BillUtils.ConstructCreateFromDebitToFillFrm(menuInfo, this.FBills.title, this.FBills.vchtype);
                });
            }

        }
        #endregion

        #region VerifyUpdateState
        /// <summary>
        /// 校验更新
        /// </summary>
        public void VerifyUpdateState()
        {
            // Update verification is skipped only for the form whose full type name is
            // BillModifyPriceFrm; all other bill forms verify their main fields.
            var form = Form.GetFirstInterface<IBillForm>();
            if (form.GetType().FullName != "CommonClient.Bills.BillModifyPriceFrm")
                new BillBaseDataService().VerifyUpdateStateThenTip(form.BillMainFields);
        }
        #endregion

        #region 判断窗口标识是否是CRM


        /// <summary>
        /// 判断窗口标识是否是CRM
        /// </summary>
        /// <param name="commonServerInvokedFormIdentity">窗口标识</param>
        /// <returns></returns>
        public static bool IsCrmFormIdentity(string commonServerInvokedFormIdentity)
        {

            // True for a non-blank identity starting with "CRM" or "SRM". The two longer prefixes
            // also start with "CRM", so they add no cases. Leading spaces are not trimmed, so "
            // CRM" gives false.
            if (!string.IsNullOrWhiteSpace(commonServerInvokedFormIdentity)
                && (commonServerInvokedFormIdentity.StartsWith("CRM")
                || commonServerInvokedFormIdentity.StartsWith("SRM")
                || commonServerInvokedFormIdentity.StartsWith("CRM客户首页")
                || commonServerInvokedFormIdentity.StartsWith("CRM供应商首页")))
                return true;
            return false;
        }

        /// <summary>
        /// 判断窗口标识是否是CRM
        /// </summary>
        /// <param name="commonServerInvokedFormIdentity">窗口标识</param>
        /// <returns></returns>
        public static bool IsSrmFormIdentity(string commonServerInvokedFormIdentity)
        {

            // Returns exactly what IsCrmFormIdentity returns for the same identity.
            return IsCrmFormIdentity(commonServerInvokedFormIdentity);
        }
        #endregion

        #region 订单关闭

        /// <summary>
        /// 判断是否订单单据类型
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        public static bool IsOrderVchType(int vchtype)
        {
            // Compares the vchtype with the integer values of eleven order-like enum members,
            // covering sales, customer, supplier, purchase, transfer, request-transfer,
            // production, outsourcing, processing and assembly task types.
            return vchtype == TBllVchType.销售订单.ToInt32()
                   || vchtype == TBllVchType.客户订单.ToInt32()
                   || vchtype == TBllVchType.供应商订单.ToInt32()
                   || vchtype == TBllVchType.采购订单.ToInt32()
                   || vchtype == TBllVchType.单据调拨.ToInt32()
                   || vchtype == TBllVchType.请求调拨单.ToInt32()
                   || vchtype == TBllVchType.生产订单.ToInt32()
                   || vchtype == TBllVchType.生产委外单.ToInt32()
                   || vchtype == TBllVchType.加工单.ToInt32()
                   || vchtype == TBllVchType.委外单.ToInt32()
                   || vchtype == TBllVchType.装拆任务单.ToInt32()
                ;
        }

        /// <summary>
        /// 操作订单关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="vchtype"></param>
        protected override void OnOrderCloseClick(object sender, int vchtype)
        {
            this.CanSaveBill();

            // Order close is refused when the current bill is not an order type. DoOrderClose
            // receives the current bill's vchtype and the clicked vchtype.
            UIUtils.CheckError(!IsOrderVchType(FBills.vchtype), "当前单据类型，不支持此操作。");
            this.DoOrderClose(FBills.vchtype, vchtype);
        }
        #endregion

        #region 任务模板计算存货
        /// <summary>
        /// 任务模板计算存货功能实现
        /// </summary>
        public void ObOrderExcute(object sender, int vchtype)
        {   
            // Re-runs the BOM calculation for a loaded bill. A negative vchcode returns silently,
            // while 0 passes this guard. Any state other than Loaded throws the save-first
            // exception.
            this.CanSaveBill();
            if (FBills.vchcode < 0)
                return;
            var state = billState;
            switch (state)
            {
                case TBillState.Loaded:
                    this.Service.ReExecuteBomBill(this.FBills.vchcode, delegate(Carpa.Collections.IHashObject callResult)
                    {
                        Service.LoadBillData(FBills.vchcode, delegate(LoadBillResult billResult)
                        {
                            // The reloaded bill replaces FBills. Load's second argument becomes
                            // true when the form is not in AddNew mode and the bill's processstate
                            // is neither WAITPROCESS nor GENERATEING.
                            FBills = billResult.BillData;                          
                            bool isEditable = FBills.processstate == TBillProcessState.WAITPROCESS || FBills.processstate == TBillProcessState.GENERATEING;
                            this.Load(null, ModeridState.AddNew != this.ModeridState && isEditable == false);
                        });
                       
                    });
                    break;
                default:
                    throw new Exception("保存单据后才能执行操作。");
            }
        }
        #endregion

        #region 波次单据 遍入库完成 单据完成后处理
        /// <summary>
        /// 波次单据 遍入库完成 单据完成后处理
        /// </summary>
        /// <param name="checkClosedAfterProcess"></param>
        public virtual void WaveFinish(Func<int, bool> checkClosedAfterProcess)
        {
            // The close-check delegate is stored on the instance and also given to the dialog
            // form, which opens as a tab page with the "遍入库完成前判断" function id. The dialog result
            // is ignored.
            this.checkClosedAfterProcess = checkClosedAfterProcess;
            var paraForm = new Main.FormFactory.ParameterizedForm() { CreateAction = () => new BillSo_Sw_DialogFrm(BillSo_DialogFunctionID.遍入库完成前判断, checkClosedAfterProcess, FormType.frmTabPage) };
            this.FBills.OpenForm(paraForm, (result) => { });
        }
        #endregion

        #region 请求调拨单点击开单

        /// <summary>
        /// 请求调拨单中点击开单
        /// </summary>
        protected override void OnGenEBillDetailBillTransferClick()
        {
            // Same guard as the other generators: the bill must be saved and audited before the
            // transfer getter is handed over; the getter runs only when BillFunction calls it.
            this.CanSaveBill();
            if (UIUtils.CheckError(this.FBills.vchcode <= 0, "保存后才能生成请求调拨单。"))
                return;
            if (UIUtils.CheckError(this.FBills.vchcode > 0 && !this.GetDocumentIsAuditing(this.FBills.realvchtype, this.FBills.vchcode), "必须完成审核再生成请求调拨单。"))
                return;

            Func<EBillDetailBillTransfer> getBillTransfer = delegate() { return this.GetBillTransfer(); };
            ClientCommonLibrary.Bills.Common.BillFunction.GenerateBillTransferAction(getBillTransfer);

        }

        #endregion

        #region 生产功能　装拆任务单功能所需要的接口

        #region 析构件与成品
        /// <summary>
        /// Public entry that runs decomposition with no follow-up after reload.
        /// </summary>
        public void DecompProductResolve() { DecompProductResolve(null); }

        /// <summary>
        /// Sends the bill for product decomposition and resets the form from the server's verdict.
        /// OnBeforeDecompProductResolve can cancel the call, EditInited bills are refused, and
        /// vchcode 0 returns. A refresh verdict either starts a fresh bill with a new or kept
        /// number, or reloads it. The "show message" verdict reloads and then calls
        /// loadAsyncHandler. Any other verdict reloads, and number-repeat or re-resolve errors are
        /// shown with the enum description.
        /// </summary>
        protected void DecompProductResolve(Action loadAsyncHandler)
        {
            if (!OnBeforeDecompProductResolve())
            {
                return;
            }

            UIUtils.CheckError(billState == TBillState.EditInited, "保存数量修改后才能继续。");
            if (FBills.vchcode == 0)
                return;

            BillProcessParam billProcessParam = this.CreateBillProcessParam() as BillProcessParam;
            // Multi-product calculation data is attached only when the invoking form identity
            // equals the home action URL. The base GetMultiPtypeArithInfo returns null.
            if (this.CommonServerInvokedFormIdentity.IsNotNull() && this.CommonServerInvokedFormIdentity.Equals(CommonUtils.HomeActUrl))
                billProcessParam.ExtendData.SetValue("multiPtypeArith", this.GetMultiPtypeArithInfo());
            Service.DecompProductResolve(billProcessParam.ToHash(), delegate(ClientCommonLibrary.Bills.Common.TDecompProductResolveCheck result)
            {
                if (result == ClientCommonLibrary.Bills.Common.TDecompProductResolveCheck.RefreshDecompProductData)
                {
                    if (!this.FBills.autoProduct)
                    {
                        // System parameter 520 decides whether the bill number is kept. It also
                        // picks the numbering rule: BillCopy when the number is kept, BillSave
                        // when it is not.
                        var isKeepBilNumber = GlobalStaticParams.GetSysCon(520);
                        var billNumberRule = this.FBills.GetStaticBillNumberRulePath(isKeepBilNumber ? TBillProcessState.BillCopy : TBillProcessState.BillSave);
                        if (!string.IsNullOrEmpty(billNumberRule))
                        {
                            if (!isKeepBilNumber)
                            {
                                var hasNumber = FBills.GetTitleAllocNumberFunction(billNumberRule);

                                // The new number and vchcode 0 are written in the allocation
                                // callback. The reset of grids, buttons and state below does not
                                // wait for it.
                                hasNumber(delegate(string strNumber)
                                {
                                    FBills.vchcode = 0;
                                    FBills.billnumber = strNumber;
                                    FBills.BillTitles[TBillTitleProperty.单据号码].Value = strNumber;
                                    FBills.BillTitles[TBillTitleProperty.单据号码].Controls.Text = strNumber;
                                });

                                FBills.assistingIdentify = string.Empty;
                                this.BillState = TBillState.AddNewState;
                                this.BillModifyState = TBillModifyState.Add;
                                int gridIndex = 0;
                                // Every child of billGridPanel is treated as a CMSOGrid and has
                                // its data cleared.
                                while (gridIndex < this.billGridPanel.Children.Count)
                                {
                                    (this.billGridPanel.Children[gridIndex] as CMSOGrid).ClearData();
                                    gridIndex++;
                                }

                                this.billButtonArea.Children.Clear();
                                this.BillState = TBillState.AddNewState;
                                this.SetAutoUnitFctor();
                                this.ConstructDocumentStartButtons();
                                ClientCommonLibrary.Common.CommonFunc.RefreshBillData(ClientCommonLibrary.Common.BillMode.New);
                            }
                            else
                            {
                                string strNumber = FBills.billnumber;
                                this.FBills.vchcode = 0;
                                this.FBills.billnumber = strNumber;
                                this.FBills.BillTitles[TBillTitleProperty.单据号码].Value = strNumber;
                                this.FBills.BillTitles[TBillTitleProperty.单据号码].Controls.Text = strNumber;
                                this.Load(null, true);
                            }
                        }
                        else
                        {
                            // With no numbering rule, vchcode is cleared, and the bill is reloaded
                            // only when the number is kept.
                            this.FBills.vchcode = 0;
                            if (isKeepBilNumber)
                            {
                                this.Load(null, true);
                            }
                        }
                    }
                    else
                    {
                        // Auto-product bills simply reload and set "modifyModeid" to false.
                        this.Load(null, false);
                        this.PageParams.SetValue("modifyModeid", false);
                    }
                    ClientCommonLibrary.Common.CommonFunc.RefreshBillData(ClientCommonLibrary.Common.BillMode.New);
                    PersistentCurrentForm();
                }
                else if (result == ClientCommonLibrary.Bills.Common.TDecompProductResolveCheck.RefreshDecompProductData_ShowMessage)
                {
                    Load(delegate(TBillLoadState loadResult)
                    {
                        if (loadAsyncHandler != null)
                            loadAsyncHandler();
                    }, false);
                }
                else
                {
                    this.Load(null);
                    if (result == ClientCommonLibrary.Bills.Common.TDecompProductResolveCheck.BillNumberRepeat ||
                        result == ClientCommonLibrary.Bills.Common.TDecompProductResolveCheck.ReResolveError)
                        UIUtils.ShowMessage("保存失败，" + result.GetEnumDescription());
                }
            });
        }

        protected virtual Array GetMultiPtypeArithInfo()
        { return null; }

        protected virtual bool OnBeforeDecompProductResolve()
        {
            return true;
        }

        #endregion

        #endregion

        #region 执行
        /// <summary>
        /// Loads the assembly for f.huAction first; only then can the bill be filled from the debit
        /// voucher, which also goes to the loader as its last argument.
        /// </summary>
        protected virtual void Exec(DebitVoucher d, FrmEntity f)
        {
            Carpa.Silverlight.UILoader.LoadAssemblyByActionUrl(f.huAction, delegate
            {
                BillUtils.InternalConstructCreateFromDebitToFillBill(d, f);
            }, false, d);
        }
        #endregion

        #region 白送清零
        public void FreeQtyToZero() { FreeQtyToZero(null); }
        /// <summary>
        /// Clears free (gift) quantities on all rows after a confirmation; "No" does nothing. Tag
        /// 16 selects which cell ClearCurrBillGridCellValue clears. Work continues only when the
        /// first selected row has a non-zero quantity and the serial-count check passes. After the
        /// grid change, the same clear runs again without a callback, successHander runs, and the
        /// bill becomes Edit in EditInited state with its menus rebuilt.
        /// </summary>
        protected virtual void FreeQtyToZero(Action successHander)
        {
            BillUtils.CheckBillInEditHasModifed(this);

            string message = "当前单据上所有货品的赠品数量将会清零";
            message += "\n--您确定要执行该操作吗？";
            MessageBox.Confirm(message, delegate(MessageBoxResult messageResult)
            {
                if (messageResult == MessageBoxResult.Yes)
                {
                    double incFactor, decFactor;
                    GetCurrBillStockFactor(out incFactor, out decFactor);
                    int tag = 16;

                    ClientCommonLibrary.Bills.BillsCalc.BillCalc.ClearCurrBillGridCellValue(this, tag, delegate(Carpa.Collections.IHashObject param, Carpa.Collections.IHashObject newRowData)
                    {
                        double FQty = this.billMainGrid.GetRowData(param.GetValue<int>("firstSelectedRowIndex")).GetValue<double>(ClientCommonLibrary.Bills.Common.BillMainField.数量);
                        int ptypestat = billMainGrid.GetRowData(param.GetValue<int>("firstSelectedRowIndex")).GetValue<int>("ptypestat");

                        if (FQty != 0)
                        {
                            // The serial-count check label says the count must not exceed the row
                            // quantity. The code-meaning id depends on whether the product status
                            // is 多串标类型2.
                            ClientCommonLibrary.Common.CommonFunc.CheckSerialInfoCount(ClientCommonLibrary.Common.Func.ToQty(FQty), delegate()
                            {
                                this.ModifyGridFieldInContextMenu(0, param, newRowData, delegate(object sender, EventArgs e1)
                                {

                                    ClientCommonLibrary.Bills.BillsCalc.BillCalc.ClearCurrBillGridCellValue(this, 16);
                                    if (successHander != null)
                                        successHander();

                                    BillModifyState = TBillModifyState.Edit;
                                    billState = TBillState.EditInited;
                                    ConstructBillProcessMenu(false);
                                    ConstructBillCreatedInfoMenu(false);
                                });
                            }, "变" + CommonFunc.GetCodeRegMean(string.Format("{0}(不能大于{1})", ptypestat == TBillPtypeStat._多串标类型2.ToInt32() ? ((int)CodeRegMean.序数).ToStr() : ((int)CodeRegMean.序列号).ToStr(), ClientCommonLibrary.Common.Func.ToQty(FQty))));
                        }
                    }, null);
                }
                else
                    return;
            });
        }

        #endregion

        #region 代输入级次

        public void CashierFun()
        {
            CashierInput();
        }

        /// <summary>
        /// Opens the hierarchy-entry window when a proxy action exists for "cashier" plus the
        /// realvchtype; for example, realvchtype 11 looks up "cashier11". Otherwise a message says
        /// this bill type is not supported. The window receives this form, the bill number,
        /// realvchtype and the vchtype string.
        /// </summary>
        protected void CashierInput()
        {
            var action = GetFormCashierProxyAction("cashier" + this.FBills.realvchtype.ToString());
            if (ReferenceEquals(action, null))
                UIUtils.ShowMessage(this.FBills.title + "单据不支持代输入级次");
            else
            {
                string billNumber = this.FBills.billnumber;
                CommonCashier.FormFactory.FormCashier frmLevel = new CommonCashier.FormFactory.FormCashier(billNumber);
                frmLevel.BillEditForm = this;
                frmLevel.SumPara = this.FBills.realvchtype;
                frmLevel.billTypeId = this.FBills.vchtype.ToString();
                frmLevel.WindowURL = "/CommonCashier/CashierFrm.aspx";
                UIUtils.ShowWin("级次", frmLevel, 255, 78, 640, 290, null);
            }
        }
        #endregion

        #region 大范围刷新表格行

        protected void TrySortAndToggleAndRelayCountTotle()
        {
            // Sorting, grouping and total recount for the grid rows are done by
            // BillColumnConfigUtils on this form.
            BillColumnConfigUtils.TrySortAndToggleAndRelayCountTotle(this);
        }
        #endregion

        #region 申请调拨单生成调拨订单

        /// <summary>
        /// 生成调拨匹单
        /// </summary>
        /// <param name="sender"></param>
        protected override void OnGenOrderTransferClick(object sender)
        {
            // Transfer orders can be generated only from a saved, audited bill; the order getter
            // is deferred until BillFunction calls it.
            this.CanSaveBill();
            if (UIUtils.CheckError(this.FBills.vchcode <= 0, "保存后才能生成调拨订单单。"))
                return;
            if (UIUtils.CheckError(this.FBills.vchcode > 0 && !this.GetDocumentIsAuditing(this.FBills.realvchtype, this.FBills.vchcode), "必须完成审核再生成调拨订单。"))
                return;

            Func<EBillOrderTransfer> getOrderTransfer = delegate() { return this.GetOrderTransfer(); };
            ClientCommonLibrary.Bills.Common.BillFunction.GenerateOrderTransferAction(getOrderTransfer);
        }
        #endregion

        #region 光电通单引
        /// <summary>
        /// 光电通单引
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="vchtype"></param>
        protected override void OnGenOrderTranFMPOClick(object sender, int vchtype)
        {
            this.CanSaveBill();
            if (UIUtils.CheckError(this.FBills.vchcode <= 0, "保存后才能生成光电通单引。"))
                return;
            // The audit check reaches here only for vchcode above 0, because the guard above
            // returns earlier for unsaved bills.
            if (UIUtils.CheckError(this.GetDocumentIsAuditing(this.FBills.realvchtype, this.FBills.vchcode) == false, "必须完成审核再生成光电通单引。"))
                return;

            Func<EBillOrderTransfer> getOrderTransfer = delegate() { return this.GetOrderParams(); };
            ClientCommonLibrary.Bills.Common.BillFunction.GenerateOrderTranFMPOAction(getOrderTransfer, vchtype);
        }
        #endregion


        #region 存货统计

        /// <summary>
        /// Opens the pricing-allocation page in a child form titled after the bill. It passes the
        /// bill code and type as strings and the rows of the active grid in the active split of the
        /// main grid layout. The rows are serialized and converted to a hash-operable value before
        /// the redirect.
        /// </summary>
        protected void OnPricingClick()
        {
            this.CanSaveBill();
            var title = string.Format("[{0}]-存货统计", FBills.title);
            var form = Form.MakeSonForm(title);
            form.PageParams.SetValue("billCode", FBills.vchcode.ToStr());
            form.PageParams.SetValue("billType", FBills.vchtype.ToStr());

            var sellItems = ((CarpaTabControl2)FBills.billMainGridPanelLayout).activeHSplit.activeGrid.DataItems
                            .AsAEnumerable<Carpa.Collections.IHashObject>()
                            .ToList();

            form.PageParams.SetValue("sellItems", CommonFunc.ToHashOperatable(SerializeHelper.Serialize(sellItems)));
            MvcPage.RedirectToAction("/CommonClient/Bills/BillPricingAllocationFrm.aspx", form);
        }
        #endregion

        #region CheckFormCanOpen
        /// <summary>
        /// Explicit interface member, so it is reachable only through ICheckFormCanOpen. Any
        /// exception from CheckBillCanOpen is caught; it shows that the bill number is in use and
        /// returns false.
        /// </summary>
        bool ICheckFormCanOpen.CheckFormCanOpen()
        {
            try
            {
                this.Service.CheckBillCanOpen(this.FBills.vchcode);
                return true;
            }
            catch
            {
                UIUtils.ShowErrorMessage(string.Format("[{0}]正被使用...", this.FBills.billnumber));
                return false;
            }
        }
        #endregion

    }
}
