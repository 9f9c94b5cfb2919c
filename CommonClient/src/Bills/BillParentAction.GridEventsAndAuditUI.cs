/*
 * Handles the bill form's grid events, header buttons and audit flow. Grid rebinds and selection
 * changes re-sync the serial-number grids from FBillSerialNo, which OnSelected fills per row guid.
 * The auditBackground flag, set by ProcBillGridAuditBackground, is read by cell rendering for both
 * grids. Audit, unaudit and reject each build a TBillProcessParam from the current bill and hand
 * the service reply to the matching Process*RetData callback. Block-number, price and summary
 * handlers query the service and write results back into grid rows or edits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonServer.Bills.Proxy;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Controls.ToolTips;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据的表格事件、审核的界面与流程、关闭与序列号的选定
    /// </summary>
    public abstract partial class BillParentAction<TForm, TService>
    {
        /// <summary>
        /// 单据图片（审核、红冲、完成等印章）所在：ClientCommonLibrary 的资源，同单据的其他图片按钮
        /// </summary>
        protected string ResourceUri
        {
            get { return "/ClientCommonLibrary;component/"; }
        }

        /// <summary>
        /// Set only in ProcBillGridAuditBackground and read for every cell of both grids; it starts
        /// false, so no audit colour shows until that method runs with clear false.
        /// </summary>
        private bool auditBackground;                       // 明细行显示审核背景色

        #region 表格事件
        // 表格合计算好之后：各单据的表尾跟着合计
        public virtual void DoMainGridSummaryLoaded(object sender, EventArgs e) { }

        public virtual void DoOtherGridSummaryLoaded(object sender, EventArgs e) { }

        /// <summary>
        /// 表格绑定数据后：序列号表格跟着选中行
        /// </summary>
        public virtual void DoMainGridAfterDataBind(object sender, EventArgs e)
        {
            // Skipped when the bill has no serial grid. The selection-change handlers call this
            // method, so the serial grid follows both a rebind and a row change.
            if (MainSerialGrid != null) SetSerialGrid(billMainGrid, MainSerialGrid);
        }

        public virtual void DoOtherGridAfterDataBind(object sender, EventArgs e)
        {
            if (OtherSerialGrid != null) SetSerialGrid(billOtherGrid, OtherSerialGrid);
        }

        public virtual void DoMainGridSelectionChanged(object sender, EventArgs e)
        {
            // Routing through the after-bind handler means an override of DoMainGridAfterDataBind
            // also runs on selection change.
            DoMainGridAfterDataBind(sender, e);
        }

        public virtual void DoOtherGridSelectionChanged(object sender, EventArgs e)
        {
            DoOtherGridAfterDataBind(sender, e);
        }

        /// <summary>
        /// 已审核单据的明细行以审核背景色显示
        /// </summary>
        public virtual void MainGridCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            // The flag is per bill, not per row, so every cell gets the colour. When the flag is
            // false the colour is left as the grid set it.
            if (auditBackground) e.BackColor = "#E8F4E8";
        }

        public virtual void OtherGridCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            // Both grids share one rule, so overriding MainGridCellRendering changes the other
            // grid as well unless this method is overridden too.
            MainGridCellRendering(sender, e);
        }

        /// <summary>
        /// 单元格提示：开了“录入时弹出提示”时按单据的提示过程取主表格（201）、辅表格（901）的提示文字
        /// </summary>
        public virtual void MainGridHintClick(object sender, DataGridCellHintEventArgs e)
        {
            // All four conditions must hold. The null check comes before Count so that a missing
            // tip-procedure list skips the hint instead of throwing.
            if (ShowMainGridPtypeInfo && FBills.showPopTip && FPopTipProcList != null && FPopTipProcList.Count > 0)
                process201(billMainGrid, e);
        }

        public virtual void OtherGridHintClick(object sender, DataGridCellHintEventArgs e)
        {
            if (ShowOtherGridPtypeInfo && FBills.showPopTip && FPopTipProcList != null && FPopTipProcList.Count > 0)
                process901(billOtherGrid, e);
        }

        /// <summary>
        /// 表格中按 Delete：删除选中行（单据只读时不删）
        /// </summary>
        public virtual void MainGridKeyDown(object sender, KeyEventArgs e)
        {
            // Acts only when a row is selected (index 0 or more) and the bill is editable. Setting
            // Handled stops the grid from also processing Delete itself.
            if (e.Key == Key.Delete && !ReadOnly && (sender as DataGrid).SelectedRowIndex >= 0)
            {
                DoDeleteOneRow(sender, e);
                e.Handled = true;
            }
        }

        public virtual void OtherGridKeyDown(object sender, KeyEventArgs e)
        {
            // The other grid's own sender is passed through, so the selection check and the
            // deletion use that grid.
            MainGridKeyDown(sender, e);
        }

        /// <summary>
        /// “录入时弹出提示”勾选改变
        /// </summary>
        protected virtual void OnShowPopTipClick(object sender, EventArgs e)
        {
            FBills.showPopTip = ckShowPopTip.IsChecked == true;
        }
        #endregion

        #region 表格列的双击与回车
        /// <summary>
        /// 批号列：双击或回车时为选中行选批号
        /// </summary>
        public virtual void DoMainGridBlockNoDblClick(object sender, EventArgs e)
        {
            SelectBlockNoOfColumn(sender as Column, true);
        }

        public virtual void DoMainGridBlockNoEnterPress(object sender, EnterPressEventArgs e)
        {
            SelectBlockNoOfColumn(sender as Column, true);
        }

        public virtual void DoOtherGridBlockNoDblClick(object sender, EventArgs e)
        {
            SelectBlockNoOfColumn(sender as Column, true);
        }

        public virtual void DoOtherGridBlockNoEnterPress(object sender, EnterPressEventArgs e)
        {
            SelectBlockNoOfColumn(sender as Column, true);
        }

        public virtual void DoProcessGridBlockNoDblClick(object sender, EventArgs e)
        {
            SelectBlockNoOfColumn(sender as Column, true);
        }

        private void SelectBlockNoOfColumn(Column column, bool selectNextColumn)
        {
            // A null column, or an owning grid that is not a CMXWGrid, gives a null grid and the
            // method returns early.
            CMXWGrid grid = column == null ? null : column.OwningGrid as CMXWGrid;
            if (grid == null || grid.SelectedRowIndex < 0 || ReadOnly) return;
            // isAuto is false on this path, so the base SelectGridBlockNo queries and then returns
            // at the count check; any filling from a double-click or Enter depends on an override.
            SelectGridBlockNo(grid, grid.SelectedRowIndex, grid.SelectedRowData, selectNextColumn, false);
        }

        /// <summary>
        /// 为表格的一行选批号：存货的批号（GetStockBlockNo，按存货、仓库）只有一个且 isAuto 时直接填，否则单据各自选
        /// </summary>
        protected virtual void SelectGridBlockNo(CMXWGrid AGrid, int ARow, IHashObject data, bool ASelectNextCol, bool isAuto)
        {
            string blockField = AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName;
            // An empty field name means the grid has no block-number column, and nothing is
            // queried.
            if (data == null || string.IsNullOrEmpty(blockField)) return;
            IHashObject param = new HashObject();
            // A missing ptypeid or ktypeid becomes an empty string, so the query still runs.
            param["ptypeid"] = data.GetValue<string>("ptypeid", string.Empty);
            param["ktypeid"] = data.GetValue<string>("ktypeid", string.Empty);
            param["vchtype"] = FBills.realvchtype;
            IList blockNos = Service.GetStockBlockNo(param);
            // The value is filled in only when exactly one block number comes back and isAuto is
            // set. For example, two batches of the same product in the same warehouse leave the
            // row unchanged.
            if (blockNos == null || blockNos.Count != 1 || !isAuto) return;
            data[blockField] = (blockNos[0] as IHashObject).GetValue<string>("blockno", string.Empty);
            // Writing the row back makes the grid show the new block number.
            AGrid.ModifyRowData(ARow, data);
        }

        /// <summary>
        /// 单价列双击：历史价格
        /// </summary>
        public virtual void DoMainGridPriceDblClick(object sender, EventArgs e)
        {
            DoHistoryPrice(sender, e);
        }

        public virtual void DoMainGridTaxPriceDblClick(object sender, EventArgs e)
        {
            // The tax-inclusive price column opens the same price history as the plain price
            // column.
            DoHistoryPrice(sender, e);
        }

        // 单位、来源单号列与自由项列的双击由各单据处理
        public virtual void DoMainGridBaseUnitDblClick(object sender, EventArgs e) { }

        public virtual void DoOtherGridBaseUnitDblClick(object sender, EventArgs e) { }

        public virtual void DoProcessGridBaseUnitDblClick(object sender, EventArgs e) { }

        public virtual void DoMainGridInNumberDblClick(object sender, EventArgs e) { }

        public virtual void DoOtherGridInNumberDblClick(object sender, EventArgs e) { }

        public virtual void DoProcessGridInNumberDblClick(object sender, EventArgs e) { }

        public virtual void TextFreeDomDblClick(object sender, EventArgs e) { }
        #endregion

        #region 表头按钮与菜单
        /// <summary>
        /// 发消息：当前单据作为消息的附带单据（OAMessage 的发消息页）
        /// </summary>
        public virtual void DobtnSendMsgClick(object sender, EventArgs e)
        {
            IHashObject pageParams = new HashObject();
            pageParams["VchType"] = FBills.realvchtype;
            pageParams["VchCode"] = FBills.vchcode;
            // The content is the title and the bill number joined by a space; for example, a title
            // "Sales Order" and number "XS-001" give "Sales Order XS-001".
            pageParams["Content"] = string.Format("{0} {1}", Form.Title, billNumberEdit.Text);
            PageManager.ShowModal("Common/OAMessage/SendMessage.gaml", pageParams);
        }

        /// <summary>
        /// 单据附件
        /// </summary>
        public virtual void DobtnSetAccessoryClick(object sender, EventArgs e)
        {
            IHashObject pageParams = new HashObject();
            pageParams["vchtype"] = FBills.realvchtype;
            pageParams["vchcode"] = FBills.vchcode;
            PageManager.ShowModal("Common/BillAttach/BillAttachs.gaml", pageParams);
        }

        // 帮助：没有帮助页，由各单据处理
        public virtual void DobtnHelpClick(object sender, EventArgs e) { }

        /// <summary>
        /// 查看凭证：单据生成的凭证（服务器由单据的 vchcode 换成凭证号），同一时间只开一张，凭证窗体关闭后才能再开
        /// </summary>
        internal void DobtnViewVoucherClick(object sender, EventArgs e)
        {
            // Further clicks return here until canLoadVoucher is true again.
            // openVoucherForm_Closed is passed to the voucher loader as its close callback.
            if (!canLoadVoucher) return;
            int voucherCode = Service.LoadVoucher(FBills.vchcode);
            // The flag is cleared only after the server call returns the voucher code, so a
            // failing LoadVoucher call leaves it unchanged.
            canLoadVoucher = false;
            CommonFunc.LoadVoucher(voucherCode, false, true, true, openVoucherForm_Closed);
        }

        /// <summary>
        /// 摘要框回车：系统选项 153 打开且框中有字时，按这些字过滤选摘要，选好或取消后到下一个控件
        /// </summary>
        internal void DoSummaryKeyDown(object sender, KeyEventArgs e)
        {
            XWSelectorEdit edit = sender as XWSelectorEdit;
            // The key press is left untouched when the key is not Enter, option 153 is off, the
            // sender is not an XWSelectorEdit, or the edit is empty.
            if (e.Key != Key.Enter || !GlobalStaticParams.CheckSysCon(153) || edit == null || string.IsNullOrEmpty(edit.Text)) return;
            CommonClient.Selector.SummaryListAction summarySelector = new CommonClient.Selector.SummaryListAction();
            IHashObject param = new HashObject();
            param["isFilter"] = true;
            param["isEnter"] = true;
            param["BaseMode"] = "JTC";
            // The typed text becomes the selector's filter, and the flags put the selector in
            // filter-on-Enter mode.
            param["filterStr"] = edit.Text;
            summarySelector.PageParams = param;
            summarySelector.Form.ShowModal();
            summarySelector.Form.Ok += delegate(object se, System.ComponentModel.CancelEventArgs ee)
            {
                HiddenField retRecords = summarySelector.Form.FindControl("retRecords") as HiddenField;
                // Takes the FullName of the first returned record; retRecords.Value is cast to
                // List<BaseInfo>.
                if (retRecords != null) edit.Text = ((List<BaseInfo>)retRecords.Value)[0].FullName;
                // Focus moves on after both Ok and Cancel, so Enter always leaves the summary box.
                edit.FocusNext();
            };
            summarySelector.Form.Cancel += delegate(object se, System.ComponentModel.CancelEventArgs ee)
            {
                edit.FocusNext();
            };
        }

        /// <summary>
        /// 更新对方编码：选中行的存货取往来单位的对方编码
        /// </summary>
        protected virtual void DoRefreshBtypeOtherCode(object sender, EventArgs e)
        {
            RefreshBtypeOtherCode(billMainGrid);
        }

        /// <summary>
        /// 表格各行的存货取往来单位的对方编码（选单、调模板带入行之后，各单据对自己的表格调用）
        /// </summary>
        protected void RefreshBtypeOtherCode(CMXWGrid grid)
        {
            if (grid == null) return;
            // The trading partner is read once from the header, and every row uses the same
            // partner.
            string btypeid = GetTitleValue(TBillTitleProperty.btypeid);
            for (int i = 0; i < grid.RowCount; i++)
            {
                IHashObject row = grid.GetRowData(i);
                string ptypeid = row.GetValue<string>("ptypeid", string.Empty);
                // Rows with no product are skipped, and no service call is made for them.
                if (string.IsNullOrEmpty(ptypeid)) continue;
                IList codes = Service.GetBtypeOtherCode(btypeid, ptypeid);
                // When no code is found the cell is set to empty, so a code left by an earlier
                // partner does not remain. This makes one service call per product row.
                row["othercode"] = codes != null && codes.Count > 0 ? (codes[0] as IHashObject).GetValue<string>("othercode", string.Empty) : string.Empty;
                grid.ModifyRowData(i, row);
            }
        }

        // 窗体背景、平面编辑框、操作菜单、公式、明细标记：各单据按需要设置
        protected virtual void SetFormBackground() { }

        protected virtual void SetEditorsToFlat() { }

        protected virtual void SetOperationMenu() { }

        protected virtual void SetBillFormula() { }

        protected virtual void SetDetailSigh() { }

        /// <summary>
        /// 控件离开原来的容器（一个控件只能有一个容器）
        /// </summary>
        protected void ClearControlParent(System.Windows.FrameworkElement control)
        {
            if (control == null) return;
            // Only Panel parents are handled; a control held by any other kind of container stays
            // where it is.
            System.Windows.Controls.Panel panel = control.Parent as System.Windows.Controls.Panel;
            if (panel != null) panel.Children.Remove(control);
        }
        #endregion

        #region 审核
        /// <summary>
        /// 审核检查通过：送服务器审核
        /// </summary>
        protected virtual void BillAuditCompleted(BillSaveAuditingHanlder OnSaveAudited)
        {
            TBillProcessParam param = CreateProcessParam();
            // The bill number is captured before the asynchronous call, so the message shows the
            // number that was sent even if the edit changes later.
            string billnumber = billNumberEdit.Text;
            // For example, the title "Sales Order" and number "XS-001" give "［Sales
            // Order］【XS-001】审核成功。".
            string successMessage = string.Format("［{0}］【{1}】审核成功。", Form.Title, billnumber);
            // Only the audit reply gets a success message, the caller's OnSaveAudited callback and
            // the AuditingSuccess state.
            Service.AuditingBill(param.ToHash(), result =>
                ProcessAuditingRetData(result, param, billnumber, successMessage, OnSaveAudited, TBillSaveAuditState.AuditingSuccess));
        }

        /// <summary>
        /// 审核结束：按钮与鼠标复原
        /// </summary>
        protected virtual void AuditingFinished(TBillSaveAuditState saveAuditSate, CMToolButton btnAudit, MenuItem itemAudit, Cursor defaultCursor)
        {
            // The base version re-enables the button and menu item and restores the cursor,
            // whatever state it receives.
            btnAudit.Cursor = defaultCursor;
            btnAudit.IsEnabled = true;
            itemAudit.IsEnabled = true;
        }

        /// <summary>
        /// 反审核检查通过：送服务器反审核
        /// </summary>
        protected virtual void UnAuditCompleted(bool silent)
        {
            TBillProcessParam param = CreateProcessParam();
            string billnumber = billNumberEdit.Text;
            // The unaudit reply is processed with no success message, no callback and the Unknown
            // state.
            Service.UnAuditing(param.ToHash(), result =>
                ProcessUnAuditingRetData(result, param, billnumber, string.Empty, null, TBillSaveAuditState.Unknown));
        }

        /// <summary>
        /// 驳回检查通过：送服务器驳回
        /// </summary>
        protected virtual void AfterReAuditing()
        {
            TBillProcessParam param = CreateProcessParam();
            string billnumber = billNumberEdit.Text;
            // Reject uses the same parameter set as audit and unaudit, and its reply is processed
            // like unaudit's.
            Service.ReAuditing(param.ToHash(), result =>
                ProcessReAuditingRetData(result, param, billnumber, string.Empty, null, TBillSaveAuditState.Unknown));
        }

        /// <summary>
        /// 驳回后重新载入单据
        /// </summary>
        protected virtual void LoadReAuditingBillData()
        {
            Load(null, false);
        }

        private TBillProcessParam CreateProcessParam()
        {
            TBillProcessParam param = new TBillProcessParam();
            param.VchType = FBills.realvchtype;
            param.VchCode = FBills.vchcode;
            param.Date = billDateEdit.Text;
            param.Number = billNumberEdit.Text;
            // The timestamp of the bill as loaded goes with every audit, unaudit and reject
            // request.
            param.TimeStamp = BillOldBillInfo.obTimeStamp;
            return param;
        }

        /// <summary>
        /// 审核状态显示在审核人标签：未审核时清空
        /// </summary>
        protected virtual void SetBillAuditStateUI(TBillAuditState auditState)
        {
            // An unaudited bill clears the label; any other state shows FBillAuditer's auditor.
            // The base version hides the audit stamp image in every case.
            lbAuditor.Text = auditState == TBillAuditState.UnAudited ? string.Empty : FBillAuditer.GetAuditor();
            imageAudit.IsVisible = false;
        }

        protected virtual void SetToolBarAuditing(bool enabled)
        {
            // Only auditing has a toolbar button; unaudit and reject pass null, so only their menu
            // items change.
            SetToolBarItem("btnAuditing", "meAuditBill", enabled);
        }

        protected virtual void SetToolBarUnAuditing(bool enabled)
        {
            SetToolBarItem(null, "meUnAuditBill", enabled);
        }

        protected virtual void SetToolBarReAuditing(bool enabled)
        {
            SetToolBarItem(null, "meReAuditBill", enabled);
        }

        // 单据窗体的审核按钮（btnAuditing）与其菜单（meAuditBill、meUnAuditBill、meReAuditBill）
        private void SetToolBarItem(string buttonName, string menuName, bool enabled)
        {
            // A control missing from the form is skipped without error.
            CMToolButton button = buttonName == null ? null : Form.FindControl(buttonName) as CMToolButton;
            if (button != null) button.IsEnabled = enabled;
            MenuItem item = Form.FindControl(menuName) as MenuItem;
            if (item != null) item.IsEnabled = enabled;
        }

        /// <summary>
        /// 明细行的审核背景色：clear 时去掉，否则显示
        /// </summary>
        protected virtual void ProcBillGridAuditBackground(bool clear)
        {
            // Refreshing both grids makes the cell-rendering handlers run again with the new flag
            // value.
            auditBackground = !clear;
            if (billMainGrid != null) billMainGrid.Refresh();
            if (billOtherGrid != null) billOtherGrid.Refresh();
        }
        #endregion

        #region 新单、修改、关闭、序列号
        /// <summary>
        /// 新增前处理了修改过的数据（未取消）：清空为新单
        /// </summary>
        private void OnNewClickDataProcessed(TBillProcessState state)
        {
            // A cancel leaves the current bill and its state untouched.
            if (state == TBillProcessState.tbbpsCancel) return;
            // The order is: state first, then clearing the data, then the init modify state, then
            // vchcode reset to 0 before SetBillNumber assigns a new number.
            BillState = TBillState.tbSave;
            ClearBillData();
            BillModifyState = TBillModifyState.tbRecordInit;
            FBills.vchcode = 0;
            SetBillNumber();
        }

        /// <summary>
        /// 修改时重新载入之后
        /// </summary>
        private void OnModifyClickLoaded(TBillLoadState loadState)
        {
            // The data is marked ready before ModifyClickAfter runs, so that step sees the loaded
            // state.
            BillModifyState = TBillModifyState.tbDataReadly;
            ModifyClickAfter();
        }

        /// <summary>
        /// 关闭单据窗体
        /// </summary>
        protected virtual void CloseForm()
        {
            Form.Close();
        }

        /// <summary>
        /// 序列号选定：记在行的 guid 下，序列号表格刷新，单据已修改
        /// </summary>
        protected virtual void OnSelected(List<TBillSerialNo> records, TBillModifyState modifyState)
        {
            // The first pass empties each guid's list once, and the second pass appends. If a
            // single pass cleared and then added, a guid with two records would keep only the last
            // one. Guids that are absent from records keep their old lists.
            foreach (TBillSerialNo record in records)
            {
                List<TBillSerialNo> list;
                if (!FBillSerialNo.TryGetValue(record.Guid, out list)) FBillSerialNo[record.Guid] = list = new List<TBillSerialNo>();
                list.Clear();
            }
            // Records sharing a guid all end up in that guid's list, in input order.
            foreach (TBillSerialNo record in records) FBillSerialNo[record.Guid].Add(record);
            if (billMainGrid != null) SetSerialGrid(billMainGrid, MainSerialGrid);
            if (billOtherGrid != null) SetSerialGrid(billOtherGrid, OtherSerialGrid);
            // Picking serial numbers while only viewing data does not mark the bill modified.
            if (modifyState != TBillModifyState.ViewData) Modified = true;
        }

        /// <summary>
        /// 行列表中存货、单位、批号与四个自定义项都相同的行
        /// </summary>
        protected IHashObject FindRowDataByPtypeAndUnitAndBlockNoAndCustom(string ptypeid, int unit, string blockno, string custom1, string custom2, string custom3, string custom4, IList<IHashObject> list)
        {
            foreach (IHashObject row in list)
            {
                // Uses exact == comparison, so a null field does not match an empty string.
                // custom1 and custom2 are compared with the fullname fields, while custom3 and
                // custom4 are compared with the typeid fields.
                if (row.GetValue<string>("ptypeid") == ptypeid && row.GetValue<int>("unit") == unit
                    && row.GetValue<string>("blockno") == blockno
                    && row.GetValue<string>("ct1fullname") == custom1 && row.GetValue<string>("ct2fullname") == custom2
                    && row.GetValue<string>("c3typeid") == custom3 && row.GetValue<string>("c4typeid") == custom4)
                    return row;
            }
            // The first matching row is returned; null means no row in the list matched.
            return null;
        }
        #endregion
    }
}
