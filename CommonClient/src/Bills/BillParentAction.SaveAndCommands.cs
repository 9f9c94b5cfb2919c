/*
 * Drives the bill form's save, modify and delete results, its toolbar commands, grid and header
 * edit events, bill numbering on date changes, and the states that follow an audit step. Server
 * replies arrive as hashes whose "retCode" is non-negative on success and whose "errMessage" is
 * shown otherwise. A header edit flows from DoDataChange or SetRelationData into
 * ChangeTitleCalcGridFormula, then CalcAllGrid, and then row-by-row formula recalculation in each
 * grid that exists. BillState, BillModifyState, Modified, onModifyClicking, oldBillDate and FBills
 * are shared by all these paths. ProcDataModified runs before leaving changed data: it asks
 * whether to save and reports the chosen TBillProcessState to a continuation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsFill;
using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Controls.ToolTips;
using CommonClient.BillAuditProcess;
using CommonClient.Message;
using CommonClient.Selector;
using CommonClient.Bills.BillSelector;

namespace CommonClient.Bills
{
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>,
        BillForm, IPrintReportInterceptor, IPrintReportCheckRight, ISelectorParentForm,
        IBillCheckColumnCanModify, IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService : CommonServer.Bills.Proxy.BillParentServiceProxy
    {
        #region 保存菜单
        /// <summary>
        /// Handles the server reply to a new save. On success, either the auditer checks its
        /// conditions against the new voucher code or the last account type is stored. The
        /// finishing step then runs, either at once or as the success tip's callback. On failure,
        /// only the error text is shown.
        /// </summary>
        private void ProcessSaveRetData(IHashObject result,
            TBillProcessParam FBillProcessParam,
            string billnumber, string successMessage,
            BillSaveAuditingHanlder OnSaveAudited,
            TBillSaveAuditState saveAuditSate)
        {
            // A non-negative retCode is success, and its value is the saved bill's voucher code,
            // which becomes FBillAuditer.VchCode below.
            var retCode = result.GetValue<int>("retCode");
            if (retCode >= 0)
            {
                var tag = String.Empty;
                if (billUseAuditing)
                {
                    // VchCode must be set before CheckAllCondition so that the conditions are
                    // checked against the bill just saved.
                    FBillAuditer.VchCode = retCode;
                    FBillAuditer.CheckAllCondition(ref tag);
                }
                else
                    SaveLastAccountType();

                // The finishing step is held in a delegate so the same code can run immediately or
                // be handed to FloatingTips.ShowTip as its callback.
                Action finishSave = () =>
                    {
                        if (FBills.batchType == TBillBatch.tbSaveNotUpdate)
                            FBillProcessParam.OnPrintReport();

                        // The automatic print through the form's printAction needs system control
                        // 173 and a sale voucher type. It excludes tbSaveNotUpdate because that
                        // batch mode has already printed through OnPrintReport, so a bill is never
                        // printed twice here.
                        if (FBills.batchType != TBillBatch.tbSaveNotUpdate &&
                            GlobalStaticParams.CheckSysCon(173) &&
                            FBills.realvchtype == Convert.ToInt32(Sv.SaleVchType))
                        {
                            // The bill form's own report action (printAction) prints the saved bill.
                            ReportAction printReport = Form.FindControl("printAction") as ReportAction;
                            // Forms without a "printAction" control skip the automatic print.
                            if (printReport != null) printReport.Execute(ReportExecuteAction.Print);
                        }
                    };
                // A tbSaveNotUpdate batch shows no success tip and finishes at once; every other
                // mode finishes from the tip's callback.
                if (FBills.batchType == TBillBatch.tbSaveNotUpdate)
                    finishSave();
                else
                    FloatingTips.ShowTip(successMessage, Form, finishSave);
            }
            else
            {
                // A negative retCode carries the server's error text, which is shown with an empty
                // completion callback.
                string str = result.GetValue<string>("errMessage");
                MessageBox.Show(str, SaveErrorMessageShowDone);
            }
        }

        /// <summary>
        /// Empty completion callback for error message boxes; it is shared by ProcessSaveRetData
        /// and the early exits of SaveData, so nothing further happens after the user closes the
        /// message.
        /// </summary>
        void SaveErrorMessageShowDone()
        {
        }

        /// <summary>
        /// Handles the server reply to a modify-save. It uses the same retCode rule as a new save,
        /// but the auditer is not rechecked while FReSettle is set, and the success tip has an
        /// empty callback.
        /// </summary>
        private void ProcessModifyRetData(IHashObject result,
            TBillProcessParam FBillProcessParam,
            string billnumber, string successMessage,
            BillSaveAuditingHanlder OnSaveAudited,
            TBillSaveAuditState saveAuditSate)
        {
            int retCode = result.GetValue<int>("retCode");
            if (retCode >= 0)
            {
                // On re-settlement the audit conditions are not evaluated again, even when the
                // bill type uses auditing.
                if (billUseAuditing && !FReSettle)
                {
                    FBillAuditer.VchCode = retCode;
                    var aTag = String.Empty;
                    FBillAuditer.CheckAllCondition(ref aTag);
                }

                saveAuditSate = TBillSaveAuditState.tbNone;
                FloatingTips.ShowTip(successMessage, Form, () =>
                    {
                    });
            }
            else
            {
                string str = result.GetValue<string>("errMessage");
                MessageBox.Show(str, ModifyErrorMessageShowDone);
            }
        }

        /// <summary>
        /// Empty completion callback used after a modify error message.
        /// </summary>
        void ModifyErrorMessageShowDone()
        {
        }

        /// <summary>
        /// Resets a newly added bill after a failed save so the user can keep working on it. A
        /// draft whose user lacks the draft-edit right goes to tbModifyReadly; any other new bill
        /// goes to tbDataReadly. Bills opened for modification keep their current state.
        /// OnSaveAudited is always given the incoming state when a handler exists.
        /// </summary>
        private void ProcessSaveFailed(BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            //失败
            if (FBills.openType == TBillOpenType.tbAdd)
            {
                //开打单据，新增单据
                if (billState == TBillState.tbDraft && !PowerDetail.Detail[FuncDetailPowers.balDraftEdit])
                {
                    //草稿单据, 且没有修改草稿的权限
                    this.BillModifyState = TBillModifyState.tbModifyReadly;
                }
                else
                {
                    // A non-draft new bill, or a draft the user may edit, returns to the
                    // data-ready state.
                    this.BillModifyState = TBillModifyState.tbDataReadly;
                }
            }
            // OnSaveAudited may be null; when it is, the failure is handled silently here.
            if (OnSaveAudited != null)
                OnSaveAudited(saveAuditSate);
        }

        /// <summary>
        /// 保存数据。
        /// </summary>
        /// <remarks>
        /// 实现过程：
        /// 验证单据数据有效性；
        /// 获取单据编号；
        /// 将单据数据序列化为XML格式；
        /// 保存数据。
        /// </remarks>
        protected virtual void SaveData(BillSaveAuditingHanlder OnSaveAudited)
        {
            // This is the state reported when no audit submission is needed; the audit branch
            // below reports tbAuditing instead.
            var saveAuditSate = TBillSaveAuditState.tbDataChecked;

            // A query-only account set stops the save before any check, and OnSaveAudited is not
            // invoked on this path.
            if (!ClientCommonLibrary.Common.VersionSystem.AccountFormally)
            {
                string message = "当前账套为查询账套，不能进行单据操作。";
                MessageBox.Show(message, SaveErrorMessageShowDone);
                return;
            }

            // 单据新增或草稿 时 根据系统控制在 制单日期和服务器日期不一致 时是否需要确认
            if (GlobalStaticParams.CheckSysCon(173) && !IsIniBill())
            {
                // For new, saved and draft bills, the date edit's text must equal
                // GlobalStaticParams.CurrServerDate, compared with Equals; any difference blocks
                // the save.
                if (BillState == TBillState.tbRecordInit ||
                    BillState == TBillState.tbSave ||
                    BillState == TBillState.tbDraft)
                {
                    // 对于 新增单据、保存单据、草稿单据
                    // 检查单据制单日期不与当前服务器日期是否一致
                    if (!(GlobalStaticParams.CurrServerDate.Equals(billDateEdit.Text)))
                    {
                        string message = "制单日期与服务器日期不一致，不能继续。";
                        MessageBox.Show(message, SaveErrorMessageShowDone);
                        return;
                    }
                }
                // A modify-save may not change the bill date away from the loaded
                // BillOldBillInfo.obDate. When obDate is empty, this check is skipped.
                if (BillState == TBillState.tbModifySave ||
                    BillState == TBillState.tbDraftModifySave)
                {
                    // 对于 修改保存单据、草稿修改单据
                    // 检查单据制单日期是否已经被修改
                    if (!String.IsNullOrEmpty(BillOldBillInfo.obDate) && !BillOldBillInfo.obDate.Equals(billDateEdit.Text))
                    {
                        string message = "制单日期必须与服务器日期一致时，修改单据不能修改制单日期。";
                        MessageBox.Show(message, SaveErrorMessageShowDone);
                        return;
                    }
                }
            }

            // 单据保存之前检查是否需要流水单位
            if (FBillAuditer.CheckLevealExistsNull(FBills.realvchtype))
            {
                // 单据提交审核
                // CheckNumber reports Success once the bill number has been checked (a duplicate is
                // refreshed or cleared first).
                CheckNumber((state) =>
                {
                    // Only a successful number check reports tbAuditing. On any other result,
                    // OnSaveAudited is not called, so the caller's flow does not continue.
                    if (state == TBillSuccFailState.Success && OnSaveAudited != null)
                        OnSaveAudited(TBillSaveAuditState.tbAuditing);
                });
            }
            else
            {
                // When CheckLevealExistsNull returns false, the bill number is not checked and
                // tbDataChecked is reported directly.
                if (OnSaveAudited != null)
                    OnSaveAudited(saveAuditSate);
            }
        }

        #endregion

        /// <summary>
        /// Copies each category of server messages into the two collectors. Lists under "Error*"
        /// keys go into FBatchErrorMsg and the matching "Confirm*" keys go into FBatchConfirmMsg,
        /// eight categories each, in the same order.
        /// </summary>
        protected void FormatDBMsg(BillBatchMessageComm FBatchErrorMsg, BillBatchMessageComm FBatchConfirmMsg,
            IHashObject MsgHash)
        {
            FBatchErrorMsg.AddMsg(MsgHash.GetValue<System.Collections.IList>("ErrorMsg"));
            FBatchErrorMsg.AddStockMsg(MsgHash.GetValue<System.Collections.IList>("ErrorStock"));
            FBatchErrorMsg.AddCommissionMsg(MsgHash.GetValue<System.Collections.IList>("ErrorCommission"));
            FBatchErrorMsg.AddFactStockMsg(MsgHash.GetValue<System.Collections.IList>("ErrorFactStock"));
            FBatchErrorMsg.AddSerialNoMsg(MsgHash.GetValue<System.Collections.IList>("ErrorSerialNo"));
            FBatchErrorMsg.AddFactSerialNoMsg(MsgHash.GetValue<System.Collections.IList>("ErrorFactSerialNo"));
      
            FBatchErrorMsg.AddProduceStockMsg(MsgHash.GetValue<System.Collections.IList>("ErrorProduceStock"));
            FBatchErrorMsg.AddConsignStockMsg(MsgHash.GetValue<System.Collections.IList>("ErrorConsignStock"));

            FBatchConfirmMsg.AddMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmMsg"));
            FBatchConfirmMsg.AddStockMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmStock"));
            FBatchConfirmMsg.AddCommissionMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmCommission"));
            FBatchConfirmMsg.AddFactStockMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmFactStock"));
            FBatchConfirmMsg.AddSerialNoMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmSerialNo"));
            FBatchConfirmMsg.AddFactSerialNoMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmFactSerialNo"));
            FBatchConfirmMsg.AddProduceStockMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmProduceStock"));
            FBatchConfirmMsg.AddConsignStockMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmConsignStock"));
    
        }

        #region 表格编辑事件
        /// <summary>
        /// 单据表格单元格编辑开始事件处理器。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>
        /// 加载单据功能权限时，当设置单据功能权限为只读权限时，该事件处理程序会取消单据表格单元格编辑。
        /// </remarks>
        public virtual void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // While the form is read-only, every cell edit is cancelled before it starts.
            if (ReadOnly)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 物流相关公司没有相对应的子项，但是物流相关公司的仓库还在，直接放置//会出现如下错误，因此在改变时候进行处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void DoSelectionBeforeChanged(object sender, System.EventArgs e)
        {
            // The sender is taken to be the DataGrid raising the event; when no row is selected,
            // nothing is done.
            IHashObject row = (sender as DataGrid).SelectedRowData;

            if (row == null) return;
            string pusercode = row.GetValue<string>("pusercode");
            string pfullname = row.GetValue<string>("pfullname");
            // A row whose pusercode and pfullname are both empty has its data replaced with null
            // before the selection moves, so no leftover values remain on it.
            if (String.IsNullOrEmpty(pusercode) && String.IsNullOrEmpty(pfullname))
            {
                (sender as DataGrid).ModifySelectedRowData((object)null);
            }
        }

        /// <summary>
        /// 处理单据表格单元格数据更改事件
        /// </summary>
        /// <remarks>
        /// 当单据表格单元格数据更改时，将单据表单数据修改状态设置为已修改。
        /// </remarks>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void DoDataChange(object sender, EventArgs e)
        {
            // onModifyClicking is true while DobtnModifyClick rewrites grid rows. Skipping the
            // block then keeps that refresh from marking the bill as changed.
            if (!onModifyClicking)
            {
                Modified = true;
                // The first edit of a freshly initialised bill turns tbRecordInit into tbSave,
                // which DobtnCancelClick and SaveData treat as an unsaved new bill.
                if (billState == TBillState.tbRecordInit)
                    billState = TBillState.tbSave;
                // tbModifyReadly is kept as it is; any other modify state becomes tbDataModify,
                // which is the state ProcDataModified checks before prompting to save.
                if (BillModifyState != TBillModifyState.tbModifyReadly &&
                    BillModifyState != TBillModifyState.tbDataModify)
                    BillModifyState = TBillModifyState.tbDataModify;
                //字段改变时计算单据表头和表体
                if (sender is SelectorEdit || sender is DateEdit || sender is NumberEdit)
                    ChangeTitleCalcGridFormula(sender);
            }
        }

        /// <summary>
        /// Finds the changed control by reference among the 16 user-defined header controls and
        /// recalculates grid formulas for its field name. For example, UserDefined3's control gives
        /// "titleuserdefined03". The first match wins, and a control not in the list causes no
        /// recalculation.
        /// </summary>
        protected void ChangeTitleCalcGridFormula(object edit)
        {
            if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined1].Controls)
                CalcAllGrid("titleuserdefined01");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined2].Controls)
                CalcAllGrid("titleuserdefined02");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined3].Controls)
                CalcAllGrid("titleuserdefined03");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined4].Controls)
                CalcAllGrid("titleuserdefined04");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined5].Controls)
                CalcAllGrid("titleuserdefined05");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined6].Controls)
                CalcAllGrid("titleuserdefined06");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined7].Controls)
                CalcAllGrid("titleuserdefined07");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined8].Controls)
                CalcAllGrid("titleuserdefined08");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined9].Controls)
                CalcAllGrid("titleuserdefined09");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined10].Controls)
                CalcAllGrid("titleuserdefined10");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined11].Controls)
                CalcAllGrid("titleuserdefined11");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined12].Controls)
                CalcAllGrid("titleuserdefined12");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined13].Controls)
                CalcAllGrid("titleuserdefined13");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined14].Controls)
                CalcAllGrid("titleuserdefined14");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined15].Controls)
                CalcAllGrid("titleuserdefined15");
            else if (edit == FBills.BillTitles[TBillTitleProperty.UserDefined16].Controls)

                CalcAllGrid("titleuserdefined16");
        }

        #endregion
        #region 表体相关表头公式计算
        /// <summary>
        /// Recalculates every grid the form has; a null grid is skipped, so single-grid bills work
        /// with the same call.
        /// </summary>
        private void CalcAllGrid(string ATitleFieldName)
        {
            if (billMainGrid != null)
                CalcOneGridFormula(ATitleFieldName, billMainGrid);
            if (billOtherGrid != null)
                CalcOneGridFormula(ATitleFieldName, billOtherGrid);
            if (billProcessGrid != null)
                CalcOneGridFormula(ATitleFieldName, billProcessGrid);
        }

        private void CalcOneGridFormula(string ATitleFieldName, CMXWGrid AGrid)
        {
            // billFill.Grid is reassigned on each row because billFill is shared, and IsRowEmpty
            // must look at the grid being walked. Empty rows are skipped, so a grid of zero rows
            // or only blank rows causes no calculation.
            for (int i = 0; i < AGrid.RecordCount; i++)
            {
                billFill.Grid = AGrid;
                if (billFill.IsRowEmpty(i, false)) continue;
                CalcGridFormula(AGrid, ATitleFieldName, i, false);
            }
        }
        #endregion
        #region 表头选择器
        /// <summary>
        /// After a header selector gets a non-empty value, this finds which header slot owns that
        /// control. It asks RelationBaseSelecor for related values keyed by the voucher type and
        /// that slot's dataType, and writes each returned value through SetRelationData. It returns
        /// after the first matching slot, so only one request is made per change.
        /// </summary>
        protected virtual void AfterRelationCustomBaseInfo(object sender)
        {
            if (sender is XWSelectorEdit && !String.IsNullOrEmpty(((XWSelectorEdit)(sender)).Value.ToString()))
            {
                // Indexes 0 through 62 are cast to TBillTitleProperty to walk the header slots;
                // slots without a control are skipped.
                for (int i = 0; i < 63; i++)
                {
                    if (FBills.BillTitles[(TBillTitleProperty)i].Controls != null && FBills.BillTitles[(TBillTitleProperty)i].Controls == sender)
                    {
                        if (FBills.BillTitles[(TBillTitleProperty)i].Controls is XWSelectorEdit)
                        {
                            RelationBaseSelecor FSelector = new RelationBaseSelecor(FBills.realvchtype,
                                FBills.BillTitles[(TBillTitleProperty)i].dataType);

                            // Each result item carries a "datatype" naming the target header kind
                            // and a "value" to put into every header of that kind.
                            WebServiceSucceedEventHandler<System.Collections.IList> processResult = (result) =>
                            {
                                foreach (IHashObject hashObject in result)
                                {
                                    SetRelationData(hashObject.GetValue<int>("datatype"), hashObject.GetValue<string>("value"));
                                }
                            };
                            FSelector.GetSelecorResult(((XWSelectorEdit)FBills.BillTitles[(TBillTitleProperty)i].Controls).Value.ToString(), processResult);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes Value into every selector header whose dataType matches DataType, not only the
        /// first. Each control gets the value cut to its own MaxLength, and the bill is marked as
        /// modified. The header recalculation is rerun so that a related user-defined header also
        /// updates the grids.
        /// </summary>
        protected void SetRelationData(int DataType, string Value)
        {
            for (int i = 0; i < 63; i++)
            {
                if (FBills.BillTitles[(TBillTitleProperty)i].Controls != null && FBills.BillTitles[(TBillTitleProperty)i].dataType == DataType)
                {
                    if (FBills.BillTitles[(TBillTitleProperty)i].Controls is SelectorEdit)
                    {
                        // Value is reassigned, so after the first truncation any later matching
                        // control receives the already-shortened text.
                        Value = CommonFunc.CutMaxString(Value, ((SelectorEdit)FBills.BillTitles[(TBillTitleProperty)i].Controls).MaxLength);
                        (FBills.BillTitles[(TBillTitleProperty)i].Controls as SelectorEdit).Value = Value;
                        (FBills.BillTitles[(TBillTitleProperty)i].Controls as SelectorEdit).Text = Value;
                        // The state is set directly here without passing through DoDataChange's
                        // rule that keeps tbModifyReadly.
                        BillModifyState = TBillModifyState.tbDataModify;
                        ChangeTitleCalcGridFormula(FBills.BillTitles[(TBillTitleProperty)i].Controls);
                    }
                }
            }
        }

        #endregion
        #region 流水号处理
        /// <summary>
        /// 单据编号修改  流水号处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void DoedtBillNumberClick(object sender, System.EventArgs e)
        {
            // A read-only number edit ignores the button click, so the number cannot be
            // regenerated through it.
            if ((sender as ButtonEdit).IsReadOnly) return;
            SetBillNumber();
        }

        /// <summary>
        /// Overridable renumbering hook; by default it calls SetBillNumber, and ModifyClickAfter
        /// uses it for drafts.
        /// </summary>
        protected virtual void RefreshBillNumber()
        {
            SetBillNumber();
        }

        /// <summary>
        /// Runs when the date edit loses focus. On the first call, oldBillDate is seeded from the
        /// loaded bill's date. An emptied date is refilled from the edit's default or today's date
        /// in yyyy-MM-dd form. A changed date then triggers renumbering and the date-change hooks,
        /// and oldBillDate is updated last so the next focus loss compares against this value.
        /// </summary>
        public void DoBillDateLostFocus(object sender, EventArgs e)
        {
            if ((sender as DateEdit).IsReadOnly) return;
            if (String.IsNullOrEmpty(oldBillDate))
                oldBillDate = BillOldBillInfo.obDate;
            if (billDateEdit.Text.Trim() == "")
            {
                if (billDateEdit.DefaultValue.ToString() != "")
                    billDateEdit.Text = billDateEdit.DefaultValue.ToString();
                else
                    billDateEdit.Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
            // Only unsaved new bills and drafts are renumbered when the date changes; saved bills
            // keep their number.
            if ((BillState == TBillState.tbSave || BillState == TBillState.tbDraft) && !oldBillDate.Equals(billDateEdit.Text))
                SetBillNumber();

            if (!oldBillDate.Equals(billDateEdit.Text))
            {
                // AfterBillDateChange runs before the HookObject notification, so overrides see
                // the new date first.
                AfterBillDateChange();
                HookObject.HookBillDateChange(FBills);
            }
            oldBillDate = billDateEdit.Text;

        }

        /// <summary>
        /// Empty hook for bill types that react to a changed bill date.
        /// </summary>
        protected virtual void AfterBillDateChange()
        {

        }
        #endregion
        #region 单据菜单栏处理
        /// <summary>
        /// 单据新增菜单处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void DobtnNewClick(object sender, EventArgs e)
        {
            // The guards run in order: first the query-only account set, then the access right.
            // The message names the clicked toolbar button's text and the form title.
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能进行单据操作。");
            UIUtils.CheckError(!powerDetail.Detail[FuncDetailPowers.balData1Access],
                string.Format("你没有{0}{1}的权限，不能继续。", (sender as CMToolButton).Text, Form.Title));
            // Changed data is offered for saving first, and OnNewClickDataProcessed receives the
            // resulting process state.
            ProcDataModified(OnNewClickDataProcessed);

        }

        /// <summary>
        /// Whether bills entered by another operator may be modified is answered by
        /// Service.GetLimit; the method is overridable so a bill type can use a different rule.
        /// </summary>
        protected virtual bool GetCanModifyOtherBill()
        {
            return Service.GetLimit(2215);
        }

        /// <summary>
        /// 单据修改菜单处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void DobtnModifyClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能进行单据操作。");
            string msg = String.Empty;
            // Drafts are checked against the draft-edit right and saved bills against the modify
            // right, each with its own message template.
            bool isDraft = (BillState == TBillState.tbDraft);   // 判断是否是修改或删除草稿
            bool isPower;
            if (isDraft)
            {
                isPower = powerDetail.Detail[FuncDetailPowers.balDraftEdit];
                msg = "你没有{0}{1}草稿的权限，不能继续。";
            }
            else
            {
                isPower = powerDetail.Detail[FuncDetailPowers.balData1Modify];
                msg = "你没有{0}{1}的权限，不能继续。";
            }
            UIUtils.CheckError(!isPower,
                string.Format(msg, (sender as CMToolButton).Text, Form.Title));
            // Drafts are exempt. A saved bill whose inputno differs from the current operator name
            // needs GetCanModifyOtherBill.
            UIUtils.CheckError(BillState != TBillState.tbDraft && FBills.inputno != ClientCommonLibrary.Common.GlobalStaticParams.CurrOperatorName && !GetCanModifyOtherBill(),
                string.Format("这张单据是{0}保存的，你没有修改其他操作员录入的单据的权限。", FBills.inputno));
            // With system control 117, the bill is reloaded and the flow continues in
            // OnModifyClickLoaded; otherwise the loaded data is switched to editable in place.
            if (GlobalStaticParams.CheckSysCon(117))
            {
                Load(OnModifyClickLoaded, false);
            }
            else
            {
                // The flag must wrap both grid refreshes so DoDataChange does not mark the bill as
                // changed, and it must be cleared before ModifyClickAfter.
                onModifyClicking = true;
                BillModifyState = TBillModifyState.tbDataReadly;
                RefreshGridData(billMainGrid);
                RefreshGridData(billOtherGrid);
                onModifyClicking = false;
                ModifyClickAfter();

            }
        }

        /// <summary>
        /// A draft is renumbered on modify only when system control 72 is off and 13 is on.
        /// </summary>
        protected virtual void ModifyClickAfter()
        {
            // 草稿
            if ((BillState == TBillState.tbDraft) &&
                (!GlobalStaticParams.CheckSysCon(72)) &&
                (GlobalStaticParams.CheckSysCon(13)))
                RefreshBillNumber();
        }

        /// <summary>
        /// Rewrites each row with its own data through ModifyRowData with the last argument true; a
        /// null grid or null rows are skipped. The upper bound is RecordCount - 1, so a grid with
        /// no records runs no iterations.
        /// </summary>
        protected virtual void RefreshGridData(CMXWGrid grid)
        {
            if (grid == null) return;
            int recCount = grid.RecordCount - 1;
            for (int i = 0; i <= recCount; i++)
            {
                IHashObject rowData = grid.GetRowData(i);
                if (rowData == null)
                    continue;
                grid.ModifyRowData(i, rowData, true);
            }
        }

        /// <summary>
        /// For an unsaved new bill (tbRecordInit or tbSave), the form is cleared back to a fresh
        /// entry. For any other state, the stored bill is reloaded with no continuation, which
        /// drops the unsaved edits.
        /// </summary>
        public virtual void DobtnCancelClick(object sender, EventArgs e)
        {
            if (BillState == TBillState.tbRecordInit || BillState == TBillState.tbSave)
            {
                this.BillState = TBillState.tbSave;
                ClearBillData();
                this.BillModifyState = TBillModifyState.tbRecordInit;
            }
            else
            {
                Load(null, false);

            }
        }

        /// <summary>
        /// 单据删除菜单处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void DobtnDeleteClick(object sender, EventArgs e)
        {
            // The checks run in order: the delete right, then the other-operator rule with drafts
            // exempt, then a confirmation. The deletion itself continues in OnDeleteConfirmed.
            UIUtils.CheckError(!powerDetail.Detail[FuncDetailPowers.balClear1Access],
                string.Format("你没有{0}{1}的权限，不能继续。", (sender as CMToolButton).Text, Form.Title));
            UIUtils.CheckError(BillState != TBillState.tbDraft && FBills.inputno != ClientCommonLibrary.Common.GlobalStaticParams.CurrOperatorName && !GetCanDeleteOtherBill(),
                string.Format("这张单据是{0}保存的，你没有删除其他操作员录入的单据的权限。", FBills.inputno));
            MessageBox.ConfirmOk("确定要删除这张单据吗？单据删除后不能恢复。", OnDeleteConfirmed);
        }

        /// <summary>
        /// Handles the server reply to a delete. A negative retCode goes to CheckError with the
        /// server's message. Otherwise a tip such as "[form title][bill number]删除成功。" is shown, and
        /// OnDeleteTipShown runs from it.
        /// </summary>
        private void ProcessDeleteRetData(IHashObject result,
            TBillProcessParam FBillProcessParam,
            string billnumber, string successMessage,
            BillSaveAuditingHanlder OnSaveAudited,
            TBillSaveAuditState saveAuditSate)
        {
            int retcode = result.GetValue<int>("retCode");
            UIUtils.CheckError(result.GetValue<int>("retCode") < 0, result.GetValue<string>("errMessage"));

            FloatingTips.ShowTip(String.Format("[{0}][{1}]删除成功。", Form.Title, billnumber),
                Form, OnDeleteTipShown);
        }
        /// <summary>
        /// Same pattern as GetCanModifyOtherBill, for deleting bills entered by another operator.
        /// </summary>
        protected virtual bool GetCanDeleteOtherBill()
        {
            return Service.GetLimit(2226);
        }

        /// <summary>
        /// Saving as a draft is offered unless the bill's vchtype is listed in
        /// BillBasicConfig.DontSaveToDraftVchtypes.
        /// </summary>
        protected virtual bool GetBillUseDraft()
        {
            return !BillBasicConfig.DontSaveToDraftVchtypes.Contains(FBills.vchtype);
        }

        /// <summary>
        /// 单据菜单栏处理专用
        /// </summary>
        /// <param name="OnClosed"></param>
        protected virtual void ProcDataModified(ProcessStateHandler OnClosed)
        {
            // The prompt appears only in tbDataModify; every other state reports tbbpsNone to
            // OnClosed at once.
            if (BillModifyState == TBillModifyState.tbDataModify)
            {
                string[] Buttons;
                bool hasDraft = false;
                if (GetBillUseDraft())
                {
                    Buttons = new string[] { "保存", "存为草稿", " 否 ", "取消" };
                    hasDraft = true;
                }
                else
                {
                    Buttons = new string[] { "保存", " 否 ", "取消" };
                }
                string s1 = String.Format("“{0}”数据已经发生改变，是否存盘？按[取消]键将不做任何处理返回到录入窗口。", Form.Title);
                var retState = TBillProcessState.tbbpsNone;
                // The reply is a button index. With drafts, 0 is save, 1 is draft, 2 is no and 3
                // is cancel; without drafts, 0 is save, 1 is no and 2 is cancel. For example, with
                // no drafts, 1 matches (hasDraft ? 2 : 1) and takes the discard branch.
                MessageBox.Ask(s1, Buttons, (ret) =>
                    {
                        if (ret == 0 || (hasDraft && ret == 1))
                        {
                            TBillReadyState ReadyState;

                            // A bill already being modified is saved as tbModifySave even when
                            // "存为草稿" was chosen; only other states pick between draft and normal
                            // save.
                            if (BillState != TBillState.tbDraftModifySave &&
                                BillState != TBillState.tgModifySave &&
                                BillState != TBillState.tbModifySave)
                            {
                                if (hasDraft && ret == 1)
                                    ReadyState = TBillReadyState.tbDraft;
                                else
                                    ReadyState = TBillReadyState.tbSave;
                                SaveBill(ReadyState);
                                retState = TBillProcessState.tbbpsSave;
                            }
                            else
                            {
                                SaveBill(TBillReadyState.tbModifySave);
                                retState = TBillProcessState.tbbpsModifySave;
                            }
                        }
                        else if (ret == (hasDraft ? 2 : 1))
                        {
                            // "否" discards the changes: BillState becomes tbNone and the data
                            // returns to ready, so the caller can proceed without saving.
                            BillState = TBillState.tbNone;
                            BillModifyState = TBillModifyState.tbDataReadly;
                            retState = TBillProcessState.tbbpsNotSave;
                        }
                        else if (ret == (hasDraft ? 3 : 2))
                        {
                            // Cancel sends the grid focus-loss hook and returns tbbpsCancel, so
                            // the caller stays on the current bill.
                            HookObject.HookGridsLostFocus();
                            retState = TBillProcessState.tbbpsCancel;
                        }
                        else
                        {
                            // Any index outside the mapped buttons is reported as tbbpsSaveError.
                            retState = TBillProcessState.tbbpsSaveError;
                        }
                        // OnClosed is optional and receives the state from whichever branch ran.
                        if (OnClosed != null)
                            OnClosed(retState);
                    });
            }
            else
            {
                if (OnClosed != null)
                    OnClosed(TBillProcessState.tbbpsNone);
            }
        }

        #endregion
        #region 审核处理
        /// <summary>
        /// After a non-final audit step, the auditor label and the stored timestamp are refreshed
        /// from the server. The state becomes tbAudited if the auditer reports the bill audited,
        /// otherwise tbModifySave, and tbNone is reported.
        /// </summary>
        private void DoAfterMidAudit(TBillSaveAuditState saveAuditSate,
            BillSaveAuditingHanlder OnSaveAudited)
        {
            this.lbAuditor.Text = FBillAuditer.GetAuditor();
            this.BillOldBillInfo.obTimeStamp = Service.GetBillTimeStamp(FBills.vchcode, FBills.realvchtype);
            if (FBillAuditer.BillIsAudit())
                BillState = TBillState.tbAudited;
            else
                BillState = TBillState.tbModifySave;

            saveAuditSate = TBillSaveAuditState.tbNone;
            if (OnSaveAudited != null)
                OnSaveAudited(saveAuditSate);
        }

        /// <summary>
        /// After the final audit step, system control 120 decides what follows. When it is on, the
        /// form is cleared for a new bill, vchcode is reset to 0, and the result is reported at
        /// once. Otherwise, vchcode is set to retCode and the result is reported only after that
        /// bill has reloaded.
        /// </summary>
        private void DoAfterFinalAudit(TBillSaveAuditState saveAuditSate,
           BillSaveAuditingHanlder OnSaveAudited, int retCode)
        {
            saveAuditSate = TBillSaveAuditState.tbNone;
            if (GlobalStaticParams.CheckSysCon(120))
            {
                BillState = TBillState.tbSave;
                ClearBillData();
                this.BillModifyState = TBillModifyState.tbRecordInit;
                FBills.vchcode = 0;
                CommonFunc.RefreshBillData(BillMode.New);
                if (OnSaveAudited != null)
                    OnSaveAudited(saveAuditSate);
            }
            else
            {
                FBills.vchcode = retCode;
                Load(r =>
                {
                    if (OnSaveAudited != null)
                        OnSaveAudited(saveAuditSate);
                }, false);
            }
        }
        #endregion
    }
    

}
