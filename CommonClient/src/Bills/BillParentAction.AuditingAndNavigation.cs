/*
 * Runs the audit, un-audit and reject commands on a bill form, along with save-as, the
 * red-reversal prompt, the serial-number dialog for a grid row, first/previous/next/last
 * navigation, closing, and the setup of three selectors. Each audit-family command refuses query
 * accounts and checks the bill against its loaded timestamp through Service.CheckBillChange. It
 * then passes FBillAuditer a completion callback, so the work finishes asynchronously. The result
 * handlers treat a retCode of zero or more as success and update the UI only inside the floating
 * tip's callback. Navigation and closing first go through ProcDataModified so unsaved edits are
 * handled, and all these paths read and write the shared FBills state.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.BillAuditProcess;
using CommonClient.Bills.BillSelector;
using CommonClient.Bills.SerialNumber;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Controls.ToolTips;
using System.Collections.Generic;
using CommonServer.Bills.Proxy;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据父类
    /// </summary>
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm, IPrintReportInterceptor, IPrintReportCheckRight,
        ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        #region 添加、修改、参照方法

        #region 单据审核、反审核

        #region 处理服务器返回的结果
        /// <summary> 处理服务器返回的结果
        /// <param name="result"></param>
        /// <param name="FBillProcessParam"></param>
        /// <param name="billnumber"></param>
        /// <param name="successMessage"></param>
        /// <param name="OnSaveAudited"></param>
        /// <param name="saveAuditSate"></param>
        /// </summary>
        private void ProcessAuditingRetData(IHashObject result, TBillProcessParam FBillProcessParam, string billnumber, string successMessage, BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // The server reports success as any retCode of zero or more. A negative code only
            // shows errMessage, and on that branch OnSaveAudited is not invoked.
            if (result.GetValue<int>("retCode") >= 0)
            {
                SaveLastAccountType();
                // When batchType is 0, the completion step waits until the floating success tip
                // calls back. Any other batchType skips the tip and completes at once, so both
                // branches reach DoAfterFinalAudit exactly once.
                if (FBills.batchType == 0)
                {
                    FloatingTips.ShowTip(successMessage, Form as Form, new Action(() =>
                    {
                        // The server's retCode is forwarded so DoAfterFinalAudit receives the same
                        // code that decided success here.
                        DoAfterFinalAudit(saveAuditSate, OnSaveAudited, result.GetValue<int>("retCode"));
                    }));
                }
                else
                {
                    DoAfterFinalAudit(saveAuditSate, OnSaveAudited, result.GetValue<int>("retCode"));
                }
            }
            else
            {
                // The empty delegate means nothing follows once the error message is dismissed.
                MessageBox.Show(result.GetValue<string>("errMessage"), delegate
                {
                });
            }
        }

        /// <summary>
        ///  处理服务器返回的结果,不成功,执行当发生了审核异常时调用的代码
        /// </summary>
        /// <param name="OnSaveAudited"></param>
        /// <param name="saveAuditSate"></param>
        private void ProcessAuditingFailed(BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // The handler is optional. With a null handler the failure path does nothing beyond
            // the message already shown by the caller.
            if (OnSaveAudited != null)
            {
                OnSaveAudited(saveAuditSate);
            }
        }
        #endregion

        #region 审核前先进行数据合法性验证，成功后在发送到服务器操作
        /// <summary>
        /// 审核前先进行数据合法性验证，成功后在发送到服务器操作
        /// </summary>
        /// <param name="OnSaveAudited"></param>
        protected virtual void Auditing(BillSaveAuditingHanlder OnSaveAudited)
        {
            // Nothing in this method reassigns this value, so it is what the catch block hands to
            // ProcessAuditingFailed.
            TBillSaveAuditState saveAuditSate = TBillSaveAuditState.AuditingSuccess;

            // A query account returns here before any server call, without calling OnSaveAudited.
            if (!VersionSystem.AccountFormally)
            {
                string msg = "当前账套为查询账套，不能进行单据操作。";
                MessageBox.Show(msg, delegate { });
                return;
            }

            // Only errors thrown before AuditCheck returns are caught here, such as the change
            // check; their message is shown and the failure path calls OnSaveAudited.
            try
            {
                //获取单据启用状态
                FBills.billUserAuditing = GetBillUseAuditing();
                // The field copy is kept equal to FBills.billUserAuditing. That flag later decides
                // whether an un-audited bill shows UnAudited or Unknow.
                billUseAuditing = FBills.billUserAuditing;

                //检查单据是否修改过
                Service.CheckBillChange(FBills.vchcode, FBills.realvchtype, BillOldBillInfo.obTimeStamp);

                // Auditing finishes asynchronously: FBillAuditer calls back into
                // BillAuditCompleted, which receives the caller's OnSaveAudited.
                FBillAuditer.AuditCheck(delegate { BillAuditCompleted(OnSaveAudited); });
            }
            catch (Exception e)
            {
                string msg = e.Message;
                MessageBox.Show(msg, delegate { });
                ProcessAuditingFailed(OnSaveAudited, saveAuditSate);
                return;
            }
        }
        #endregion

        #region "审核"按钮点击事件
        /// <summary>
        /// Looks up the toolbar button and menu item by name and disables both with a wait cursor
        /// while auditing runs. The lambda passed to Auditing hands them to AuditingFinished for
        /// restoring.
        /// </summary>
        public void DobtnAuditing(object sender, EventArgs e)
        {
            CMToolButton btnAudit = Form.FindControl<CMToolButton>("btnAuditing");
            MenuItem itemAudit = Form.FindControl<MenuItem>("meAuditBill");

            // The cursor is captured before it is replaced, so AuditingFinished can put back the
            // original rather than the wait cursor.
            System.Windows.Input.Cursor defaultCursor = btnAudit.Cursor;
            btnAudit.Cursor = System.Windows.Input.Cursors.Wait;
            btnAudit.IsEnabled = false;
            itemAudit.IsEnabled = false;

            Auditing(delegate(TBillSaveAuditState saveAuditSate)
            {
                AuditingFinished(saveAuditSate, btnAudit, itemAudit, defaultCursor);
            });
        }
        #endregion

        #region 反审核前，对单据进行合法性检查
        /// <summary>
        ///  反审核前，对单据进行合法性检查
        /// </summary>
        protected virtual void CheckCanUnAuditing()
        {

        }
        #endregion

        #region "反审核"按钮点击事件
        /// <summary>
        /// The query-account condition goes to UIUtils.CheckError before the confirmation dialog.
        /// UnAuditing runs only from the OK branch of ConfirmOk.
        /// </summary>
        public virtual void DobtnUnAuditing(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行单据操作。");
            MessageBox.ConfirmOk("确定要反审核这张单据吗？", delegate
            {
                UnAuditing();
            });
        }
        #endregion

        #region 处理服务器返回的结果
        /// <summary>
        ///  处理服务器返回的结果
        /// </summary>
        /// <param name="result"></param>
        /// <param name="FBillProcessParam"></param>
        /// <param name="billnumber"></param>
        /// <param name="successMessage"></param>
        /// <param name="OnSaveAudited"></param>
        /// <param name="saveAuditSate"></param>
        private void ProcessUnAuditingRetData(IHashObject result, TBillProcessParam FBillProcessParam, string billnumber, string successMessage, BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // Uses the same success threshold as auditing: any retCode of zero or more counts as
            // success.
            int retCode = result.GetValue<int>("retCode");

            bool success = retCode >= 0;
            if (!success)
            {
                MessageBox.Show(result.GetValue<string>("errMessage"));
            }
            else
            {
                // The message is rebuilt here from the form title and bill number, replacing the
                // incoming successMessage. For example, title A and number B give ［A］【B】反审核成功。
                successMessage = string.Format("［{0}］【{1}】反审核成功。", Form.Title, billNumberEdit.Text);
                // 反审核完成后显示“反审核成功”提示。
                Grasp.IndustryTrade.Controls.ToolTips.FloatingTips.ShowTip(successMessage, Form as Form,
                    delegate
                    {
                        // Runs only after the tip calls back. It clears the auditor name and time,
                        // then picks UnAudited if the bill uses auditing and Unknow otherwise.
                        FBills.auditor = "";
                        FBills.auditortm = "";
                        // With billUserAuditing true the bill shows UnAudited. With false it drops
                        // to Unknow, the same value that SetBillAuditStateUI receives next.
                        BillAuditState = FBills.billUserAuditing ? TBillAuditState.UnAudited : TBillAuditState.Unknow;
                        SetBillAuditStateUI(BillAuditState);
                        // The toolbar setters get false, true and false for audit, un-audit and
                        // reject, in that order, after the state label is refreshed.
                        SetToolBarAuditing(false);
                        SetToolBarUnAuditing(true);
                        SetToolBarReAuditing(false);

                        #region 反审核，清除明细栏审核背景色
                        ProcBillGridAuditBackground(true);
                        #endregion
                    });
            }
        }
        #endregion

        #region "反审核"方法(保留供客户端进行自动化反审核，不可删除)
        /// <summary>
        /// "反审核"方法
        /// </summary>
        protected virtual void UnAuditing()
        {
            // Repeats the query-account guard from DobtnUnAuditing because this method can be
            // called directly without the button handler or its confirmation.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行单据操作。");
            //检查单据是否修改过
            Service.CheckBillChange(FBills.vchcode, FBills.realvchtype, BillOldBillInfo.obTimeStamp);
            // Completion is reported through UnAuditCompleted(false) once FBillAuditer's un-audit
            // check calls back.
            FBillAuditer.UnAuditCheck(delegate { UnAuditCompleted(false); });
        }
        #endregion
        #endregion

        #region 单据驳回

        #region "驳回"按钮点击事件
        /// <summary>
        /// Same shape as the un-audit button: the query-account check runs first, and ReAuditing
        /// runs only if the user confirms.
        /// </summary>
        public virtual void DobtnReAuditing(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行单据操作。");
            MessageBox.ConfirmOk("确定要驳回这张单据吗？", delegate
            {
                ReAuditing();
            });
        }
        #endregion

        #region 处理服务器返回的结果
        /// <summary>
        /// 处理服务器返回的结果
        /// </summary>
        /// <param name="result"></param>
        /// <param name="FBillProcessParam"></param>
        /// <param name="billnumber"></param>
        /// <param name="successMessage"></param>
        /// <param name="OnSaveAudited"></param>
        /// <param name="saveAuditSate"></param>
        private void ProcessReAuditingRetData(IHashObject result, TBillProcessParam FBillProcessParam, string billnumber, string successMessage, BillSaveAuditingHanlder OnSaveAudited, TBillSaveAuditState saveAuditSate)
        {
            // Same retCode rule as the other handlers: zero or more is success, and a negative
            // value shows errMessage.
            int retCode = result.GetValue<int>("retCode");

            bool success = retCode >= 0;
            if (!success)
            {
                MessageBox.Show(result.GetValue<string>("errMessage"));
            }
            else
            {
                // Built from the form title and bill number, replacing the incoming
                // successMessage. Unlike un-audit, no audit fields are cleared here.
                successMessage = string.Format("［{0}］【{1}】驳回成功。", Form.Title, billNumberEdit.Text);
                // 驳回完成后显示“驳回成功”提示。
                Grasp.IndustryTrade.Controls.ToolTips.FloatingTips.ShowTip(successMessage, Form as Form,
                    delegate
                    {
                        // After a reject, the bill's data is reloaded inside the tip callback
                        // instead of patching fields and toolbar state by hand.
                        LoadReAuditingBillData();
                    });
            }
        }
        #endregion

        #region "驳回"方法
        protected virtual void ReAuditing()
        {
            // Guarded here as well as in the button handler, since ReAuditing is virtual and
            // protected and can be reached without DobtnReAuditing.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能进行单据操作。");
            //检查单据是否修改过
            Service.CheckBillChange(FBills.vchcode, FBills.realvchtype, BillOldBillInfo.obTimeStamp);
            // AfterReAuditing runs only when FBillAuditer's reject check calls back.
            FBillAuditer.ReAuditCheck(delegate { AfterReAuditing(); });
        }
        #endregion

        #endregion

        #region 另存为
        /// <summary>
        /// Once SaveAs calls back, BillModifyState is set from the billModifyState field.
        /// </summary>
        public virtual void DobtnSaveAsClick(object sender, EventArgs e)
        {
            SaveAs(delegate
                {
                    this.BillModifyState = billModifyState;
                });

        }
        #endregion

        #region 按钮 > 红冲财务（系统自建单据专属）

        #region "红冲财务"按钮点击事件
        /// <summary>
        /// "红冲财务"按钮点击事件
        /// </summary>
        public virtual void DobtnRedClick(object sender, EventArgs e)
        {
            // Red runs only from the OK branch of the confirmation.
            MessageBox.ConfirmOk("请你确认是否红冲所选中的单据。", delegate
            {
                Red();
            });
        }
        #endregion

        #region "红冲"方法
        /// <summary>
        /// "红冲"方法
        /// </summary>
        private void Red()
        {
        }
        #endregion

        #endregion

        #region 按钮 > 查询序列号（系统自建单据专属）

        #region "查询序列号"按钮点击事件
        /// <summary>
        /// Picks a grid, reads the selected row into a TBillSerialNumber, and opens an inbound or
        /// outbound serial-number dialog. The choice depends on the bill type and the sign of the
        /// row quantity. Vchtypes 172 and 182 use the other grid, 174 and 184 use the main grid,
        /// and any other type uses the active control's grid.
        /// </summary>
        public virtual void DobtnSerialNoClick(object sender, EventArgs e)
        {
            CMXWGrid grid;
            if (FBills.vchtype == 172 || FBills.vchtype == 182)
            {
                grid = billOtherGrid;
            }
            else if (FBills.vchtype == 174 || FBills.vchtype == 184)
            {
                grid = billMainGrid;
            }
            else
            {
                // The grid is looked up by the active control's name. If there is no name, or the
                // lookup throws, the main grid is used.
                if (!String.IsNullOrEmpty(Form.ActiveControl))
                {
                    try
                    {
                        grid = Form.GetControl<CMXWGrid>(Form.ActiveControl);
                    }
                    catch
                    {
                        grid = billMainGrid;
                    }
                }
                else
                {
                    grid = billMainGrid;
                }
            }
            // For vchtype 16 an image-button sender overrides the earlier choice. The button named
            // like imgBtnOtherSerialNoAdd selects the other grid, and any other image button
            // selects the main grid.
            if (sender is CMImageButton && FBills.vchtype == 16)
            {
                if ((sender as CMImageButton).Name.Equals(imgBtnOtherSerialNoAdd.Name))
                {
                    grid = billOtherGrid;
                }
                else
                {
                    grid = billMainGrid;
                }
            }
            #region 备注：取消列，树型列的移动，用户需要，只移动到用户编码和商品名称列
            // Focus moves to the user-code and full-name columns only when they exist and are
            // visible, then to the pId column. The last assignment returns focus to the column the
            // user had.
            var curColumn = grid.FocusedColumn;
            var targetColumn = grid.FindColumn("pusercode");
            if (!(targetColumn == null || !targetColumn.IsVisible))
            {
                grid.FocusedColumn = targetColumn;
            }
            targetColumn = grid.FindColumn("pfullname");
            if (!(targetColumn == null || !targetColumn.IsVisible))
            {
                grid.FocusedColumn = targetColumn;
            }
            // CMVchNumbers maps a TBillColumnNumField to the grid's database column name. Every
            // row read below goes through it, except the c3typeid and c4typeid columns.
            grid.FocusedColumn = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.pId].szDataBaseName);
            grid.FocusedColumn = curColumn;
            #endregion
            //没有选中则返回
            var rowData = grid.SelectedRowData;
            // No dialog opens for an empty selection, a row without a product ID, a row whose
            // SType is 0, or a row without a GUID.
            if (rowData == null || String.IsNullOrEmpty(rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.PtypeId].szDataBaseName))) return;
            if (rowData.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.SType].szDataBaseName) == 0) return;
            var sGuid = rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.GUID].szDataBaseName, "");
            if (String.IsNullOrEmpty(sGuid)) return;
            List<TBillSerialNo> FSerialInfo;
            // Serial numbers are cached per row GUID. On the first visit an empty list is stored,
            // and that same list object is passed to the dialog, so the next click on the row sees
            // what was entered before.
            if (!FBillSerialNo.TryGetValue(sGuid, out FSerialInfo))
            {
                FSerialInfo = new List<TBillSerialNo>();
                FBillSerialNo.Add(sGuid, FSerialInfo);
            }
            double dQty = rowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, 0);
            // In delete state a row whose quantity is within 0.00001 of zero opens nothing. A
            // nonzero row still opens, but read-only, because canModify is false in delete state.
            if (this.BillModifyState == TBillModifyState.Delete && Math.Abs(dQty) < 0.00001) return;
            //界面查询序列号数量恒和界面数量保持一致
            TBillSerialNumber sn = new TBillSerialNumber()
            {
                // 执行参照的GUID，必须，不能为NULL或空
                Guid = sGuid,
                // 处理单据类型，必须
                VchType = FBills.realvchtype,
                // 单据内码，必须
                VchCode = FBills.vchcode,
                // 单据行号，影响参照显示的数据
                DlyOrder = rowData.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.DlyOrder].szDataBaseName, 0),
                // 商品ID，必须，不能是NULL或空
                PtypeId = rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.PtypeId].szDataBaseName, ""),
                // 单据号索引，必须，不能是NULL或空
                BillNumber = billNumberEdit.Text,
                // 行数量，参照默认使用行数量
                Qty = dQty,
                // 批号
                BlockNo = rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.BlockNo].szDataBaseName, ""),
                // 日期
                Date = rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.Mdate].szDataBaseName, ""),
                // 辅助属性1
                FZtypeId = rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.FZtypeId].szDataBaseName, ""),
                // 辅助属性2
                SZtypeId = rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.SZtypeId].szDataBaseName, ""),
                // 辅助属性3
                Custom3 = rowData.GetValue<string>("c3typeid", ""),
                // 辅助属性4
                Custom4 = rowData.GetValue<string>("c4typeid", ""),
                // 是否管理批号，必须
                ManageBlockNo = rowData.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.Mblockno].szDataBaseName, 0) == 1,
                // 是否管理辅助属性1，必须
                ManageCustom1 = rowData.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.Mc1].szDataBaseName, 0) == 1,
                // 是否管理辅助属性2，必须
                ManageCustom2 = rowData.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.Mc2].szDataBaseName, 0) == 1,
                // 是否管理辅助属性3
                ManageCustom3 = rowData.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.Mc3].szDataBaseName, 0) == 1,
                // 是否管理辅助属性4
                ManageCustom4 = rowData.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.Mc4].szDataBaseName, 0) == 1,
                // 来源单据类型
                SourceVchType = rowData.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.SourType].szDataBaseName, 0),
                // 来源单据内码
                SourceVchCode = rowData.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.SourceVchCode].szDataBaseName, 0),
                // 来源单据行号
                SourceDlyOrder = rowData.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.SourceDlyorder].szDataBaseName, 0),
            };
            // 可能为空，如利润盘点单列表中没有尺码组信息，但是利润盘点单是库存方案需要尺码组信息，所以必须通过此参数传递尺码组信息
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.PStypeId].szDataBaseName))
            {
                // The size-group ID is set only when this grid maps a PStypeId column. Otherwise
                // sn.PStypeId keeps its default.
                sn.PStypeId = rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.PStypeId].szDataBaseName, "");
            }
            //仓库
            if (BillFunction.CheckKtypeColExists(grid))
            {
                // The warehouse comes from the row when the grid has a warehouse column. An empty
                // result falls back to the header fields below.
                sn.KtypeId = rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.KtypeId].szDataBaseName, "");
            }
            if (string.IsNullOrEmpty(sn.KtypeId))
            {
                // The header ktypeid selector fills the warehouse first. For the main grid of
                // vchtypes 16, 21 and 48, the wdid selector then overwrites it.
                if (this.FBills.BillTitles[TBillTitleProperty.ktypeid].Controls != null)
                {
                    sn.KtypeId = ((this.FBills.BillTitles[TBillTitleProperty.ktypeid].Controls as XWSelectorEdit).Value).ToString();
                }
                if (grid == billMainGrid)
                {
                    if (FBills.vchtype == 16 || FBills.vchtype == 21 || FBills.vchtype == 48)
                    {
                        sn.KtypeId = ((this.FBills.BillTitles[TBillTitleProperty.wdid].Controls as XWSelectorEdit).Value).ToString();
                    }
                }
            }
            bool negativeToPositive = false;
            if (grid == billMainGrid)
            {
                // Decides inbound versus outbound. If the vchtype is in the grid's list, a
                // quantity of zero or more goes inbound. If it is not, only a negative quantity
                // goes inbound. Example: a listed type with qty 5 goes inbound and with qty -5
                // goes outbound, while an unlisted type with qty -3 goes inbound.
                negativeToPositive = BillBasicConfig.AllMainGridInSerialNoVchTypes.Contains(FBills.vchtype) ? (dQty >= 0) : (dQty < 0);
            }
            else
            {
                negativeToPositive = BillBasicConfig.AllOtherGridInSerialNoVchTypes.Contains(FBills.vchtype) ? (dQty >= 0) : (dQty < 0);
            }

            int nNegSign = dQty < 0 ? -1 : 1;

            // Edits are never allowed in delete state. Otherwise GetCanModifySerialNo decides.
            var canModify = this.BillModifyState != TBillModifyState.Delete ? this.GetCanModifySerialNo() : false;

            if (negativeToPositive)
            {
                // The inbound dialog shares FSerialInfo, and OnSelected is attached so the
                // selection comes back to this form.
                var inSaction = SerialNumberIntf.GetInSerialNumber(sn, canModify, FSerialInfo, this.BillModifyState);
                //对于负转正的情况，得到当前序列号空间中序列号值修改后的值
                inSaction.OnSelected += OnSelected;
            }
            else
            {
                // The outbound dialog receives 1 when the bill is being modified and 0 otherwise,
                // alongside the same cached list and the OnSelected handler.
                var outSaction = SerialNumberIntf.GetOutSerialNumber(sn, canModify, this.BillState == TBillState.Modify ? 1 : 0, FSerialInfo, this.BillModifyState);
                // 开始参照对话框
                //对于正转负的情况，得到当前参照的序列号信息，以便对比当前录入的序列号与参照的那部分序列号（在下次参照中显示而且默认选中）
                outSaction.OnSelected += OnSelected;
            }
        }

        /// <summary>
        /// By default serial numbers are editable. Overrides can return false to open the dialog
        /// read-only.
        /// </summary>
        protected virtual bool GetCanModifySerialNo()
        {
            return true;
        }
        #endregion

        #endregion

        #region 按键事件定义(翻页，关闭等)

        #region 按钮 > 首张
        /// <summary>
        /// 处理单据首张事件
        /// </summary>
        /// <param name="sender">事件输出参数协议</param>
        /// <param name="e">表示该事件不包含事件数据</param>
        public virtual void DobtnFirstClick(object sender, EventArgs e)
        {
            // Navigation waits for ProcDataModified to settle unsaved changes, and any state other
            // than Success stops it. Type 0 asks the server for the first bill relative to the
            // current vchcode and bill type.
            ProcDataModified(delegate(TBillProcessState processState)
            {
                if (processState != TBillProcessState.Success) return;
                TBillNextVchParam FBillNextVchParam = new TBillNextVchParam();
                FBillNextVchParam.Vchtype = FBills.realvchtype;
                FBillNextVchParam.Vchcode = FBills.vchcode;
                FBillNextVchParam.BillType = billTypeMode;
                FBillNextVchParam.Type = (0);

                Service.GetWantVchCode(FBillNextVchParam.ToHash(), delegate(int result)
                {
                    // The bill reloads only when the server returns a different vchcode. If the
                    // current bill is already the first, nothing changes.
                    if (FBills.vchcode != result)
                    {
                        FBills.vchcode = result;
                        // BillState is set to Modify before Load, so the loaded bill opens as an
                        // existing record.
                        this.BillState = TBillState.Modify;
                        Load(null, false);
                    }
                });
            });
        }
        #endregion

        #region 按钮 > 上张
        /// <summary>
        /// 处理单据上张事件
        /// </summary>
        /// <param name="sender">事件输出参数协议</param>
        /// <param name="e">表示该事件不包含事件数据</param>
        public virtual void DobtnPrevClick(object sender, EventArgs e)
        {
            // Same flow as the first-bill handler, with Type 1 for the previous bill.
            ProcDataModified(delegate(TBillProcessState processState)
            {
                if (processState != TBillProcessState.Success) return;
                TBillNextVchParam FBillNextVchParam = new TBillNextVchParam();
                FBillNextVchParam.Vchtype = FBills.realvchtype;
                FBillNextVchParam.Vchcode = FBills.vchcode;
                FBillNextVchParam.BillType = billTypeMode;
                FBillNextVchParam.Type = (1);

                Service.GetWantVchCode(FBillNextVchParam.ToHash(), delegate(int result)
                {
                    // An unchanged vchcode, as when no earlier bill exists, leaves the form as it
                    // is.
                    if (FBills.vchcode != result)
                    {
                        FBills.vchcode = result;
                        this.BillState = TBillState.Modify;
                        Load(null, false);
                    }
                });
            });
        }
        #endregion

        #region 按钮 > 下张
        /// <summary>
        /// 处理单据下张事件
        /// </summary>
        /// <param name="sender">事件输出参数协议</param>
        /// <param name="e">表示该事件不包含事件数据</param>
        public virtual void DobtnNextClick(object sender, EventArgs e)
        {
            // Same flow with Type 2 for the next bill, proceeding only after ProcDataModified
            // reports Success.
            ProcDataModified(delegate(TBillProcessState processState)
            {
                if (processState != TBillProcessState.Success) return;
                TBillNextVchParam FBillNextVchParam = new TBillNextVchParam();
                FBillNextVchParam.Vchtype = FBills.realvchtype;
                FBillNextVchParam.Vchcode = FBills.vchcode;
                FBillNextVchParam.BillType = billTypeMode;
                FBillNextVchParam.Type = (2);

                Service.GetWantVchCode(FBillNextVchParam.ToHash(), delegate(int result)
                {
                    // The reload happens only when the server moves to another vchcode.
                    if (FBills.vchcode != result)
                    {
                        FBills.vchcode = result;
                        this.BillState = TBillState.Modify;
                        Load(null, false);
                    }
                });
            });
        }
        #endregion

        #region 按钮 > 末张
        /// <summary>
        /// 处理单据末张事件
        /// </summary>
        /// <param name="sender">事件输出参数协议</param>
        /// <param name="e">表示该事件不包含事件数据</param>
        public virtual void DobtnLastClick(object sender, EventArgs e)
        {
            // Same flow with Type 3 for the last bill.
            ProcDataModified(delegate(TBillProcessState processState)
            {
                if (processState != TBillProcessState.Success) return;
                TBillNextVchParam FBillNextVchParam = new TBillNextVchParam();
                FBillNextVchParam.Vchtype = FBills.realvchtype;
                FBillNextVchParam.Vchcode = FBills.vchcode;
                FBillNextVchParam.BillType = billTypeMode;
                FBillNextVchParam.Type = (3);

                Service.GetWantVchCode(FBillNextVchParam.ToHash(), delegate(int result)
                {
                    // An unchanged result means the form is already on the last bill, so nothing
                    // reloads.
                    if (FBills.vchcode != result)
                    {
                        FBills.vchcode = result;
                        this.BillState = TBillState.Modify;
                        Load(null, false);
                    }
                });
            });
        }
        #endregion

        #region 按钮 > 关闭
        /// <summary>
        /// 处理单据关闭
        /// </summary>
        /// <param name="sender">事件输出参数协议</param>
        /// <param name="e">表示该事件不包含事件数据</param>
        public virtual void DobtnCloseClick(object sender, EventArgs e)
        {
            // The toolbar close clears the AutoClosing page parameter before the save prompt. It
            // then closes for every processing result except tbbpsCancel.
            Form.PageParams["AutoClosing"] = false;
            ProcDataModified(delegate(TBillProcessState processState)
            {
                // The form stays open when the user cancels the save prompt.
                if (processState != TBillProcessState.tbbpsCancel)
                    CloseForm();
            });
        }
        #endregion

        #region 单据关闭事件
        /// <summary>
        /// 处理单据关闭事件
        /// </summary>
        /// <param name="sender">事件输出参数协议</param>
        /// <param name="e">表示该事件不包含事件数据</param>
        public virtual void DoFormCloseing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The window's closing event is stricter than the toolbar close: the form closes only
            // when processing reports Success.
            ProcDataModified(delegate(TBillProcessState processState)
            {
                if (processState == TBillProcessState.Success)
                    CloseForm();
            });

            // 禁止执行默认关闭
            e.Cancel = true;
        }
        #endregion

        #endregion

        #region 业务类型选择器
        /// <summary>
        /// Copies the real vchtype and bill date text into the sending SelectorEdit's page
        /// parameters before running the business-type selection on that control.
        /// </summary>
        public virtual void DoBtypeSelectorEditClick(object sender, EventArgs e)
        {
            (sender as SelectorEdit).SelectorPageParams["vchtype"] = FBills.realvchtype;
            (sender as SelectorEdit).SelectorPageParams["billDate"] = billDateEdit.Text;
            SelectorEditSelect SelectBType = new SelectorEditSelect(sender as SelectorEdit);
            SelectBType.DoBtypeEditSelected();
        }
        #endregion

        #region 供应商选择器
        /// <summary>
        /// Same setup as the business-type selector, followed by the supplier selection on the
        /// sending control.
        /// </summary>
        public virtual void DoBStypeSelectorEditClick(object sender, EventArgs e)
        {
            (sender as SelectorEdit).SelectorPageParams["vchtype"] = FBills.realvchtype;
            (sender as SelectorEdit).SelectorPageParams["billDate"] = billDateEdit.Text;
            SelectorEditSelect SelectBType = new SelectorEditSelect(sender as SelectorEdit);
            SelectBType.DoBStypeEditSelected();
        }
        #endregion

        #region 客户选择器
        /// <summary>
        /// Same setup again, followed by the customer selection on the sending control.
        /// </summary>
        public virtual void DoBCtypeSelectorEditClick(object sender, EventArgs e)
        {
            (sender as SelectorEdit).SelectorPageParams["vchtype"] = FBills.realvchtype;
            (sender as SelectorEdit).SelectorPageParams["billDate"] = billDateEdit.Text;
            SelectorEditSelect SelectBType = new SelectorEditSelect(sender as SelectorEdit);
            SelectBType.DoBCtypeEditSelected();
        }
        #endregion

        #endregion        
    }
}
