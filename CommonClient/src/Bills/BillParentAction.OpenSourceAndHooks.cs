/*
 * Reads the bill's opening page parameters and supplies the default hooks that the bill action
 * calls from its grids, header selectors and save button. Most row hooks follow the same steps.
 * They take the selected row of the main or process grid, write fields into it, push it back with
 * ModifySelectedRowData, and then set Modified. Saving runs SaveData's check first and calls
 * SaveBill from its callback. Empty virtual hooks leave the work to each bill subclass.
 */
using System;
using System.Collections.Generic;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据的复制来源与自定义项的对照替换
    /// </summary>
    public abstract partial class BillParentAction<TForm, TService>
    {
        /// <summary>
        /// 单据打开时页面参数中的多单信息：红字标记（"2" 为多单查询生成）、多单查询的单据、单据所在
        /// </summary>
        protected sealed class TBillOpenSource
        {
            /// <summary>
            /// Kept as a reference, so every property reads the current parameter value at the
            /// moment it is called.
            /// </summary>
            private readonly IHashObject pageParams;

            public TBillOpenSource(IHashObject pageParams)
            {
                this.pageParams = pageParams;
            }

            /// <summary>
            /// Each property returns an empty string when its key is missing, so callers can
            /// compare strings without a null check.
            /// </summary>
            public string CvchRedWords { get { return pageParams.GetValue<string>("cvchredwords", string.Empty); } }

            public string QueryMultiBillOrders { get { return pageParams.GetValue<string>("querymultibillorders", string.Empty); } }

            public string BillLocal { get { return pageParams.GetValue<string>("billlocal", string.Empty); } }
        }

        /// <summary>
        /// A new wrapper is built on every access. FBillCore and FBillClass return the same kind of
        /// view, so all three read the same three keys.
        /// </summary>
        protected TBillOpenSource FBillMain { get { return new TBillOpenSource(PageParams); } }

        protected TBillOpenSource FBillCore { get { return FBillMain; } }

        protected TBillOpenSource FBillClass { get { return FBillMain; } }

        /// <summary>
        /// 打开单据时多选的单据
        /// </summary>
        protected string MultiSelectionOrders { get { return PageParams.GetValue<string>("multiselectionorders", string.Empty); } }

        /// <summary>
        /// 按对照指定的值写进主表格选中行的字段 dbName；unitChanged 时（单位改了）按新单位重算单价
        /// </summary>
        protected virtual void DisplayOutPriceByPtype(out bool haveConfirmChange, bool unitChanged, bool confirm, string dbName, object value)
        {
            // The out value must be assigned before the early return. It stays false when there is
            // no selected row or the unit did not change.
            haveConfirmChange = false;
            IHashObject row = billMainGrid.SelectedRowData;
            if (row == null) return;
            if (!unitChanged)
            {
                // The value goes straight into the named field. The row is then pushed back to the
                // grid so the display picks it up.
                row[dbName] = value;
                billMainGrid.ModifySelectedRowData(row);
            }
            else
            {
                // The price column's database name comes from the grid's CMVchNumbers mapping. If
                // that name is empty, or the grid has no such column, nothing is written, but
                // haveConfirmChange is still set from confirm.
                string priceField = billMainGrid.CMVchNumbers[TBillColumnNumField.price].szDataBaseName;
                Column priceColumn = string.IsNullOrEmpty(priceField) ? null : billMainGrid.FindColumn(priceField);
                // Writes the row's current price back through the price column, at the selected
                // row index.
                if (priceColumn != null) priceColumn.SetValue(billMainGrid.SelectedRowIndex, row[priceField]);
                // This is the only path that can report a confirmed change: the unit changed and
                // confirm is true.
                haveConfirmChange = confirm;
            }
            Modified = true;
        }

        /// <summary>
        /// 选中行的存货查库存（当前存货库存窗体）
        /// </summary>
        protected virtual void StockSoreChaXunData(bool showAll, SelectValueType valueType = SelectValueType.Normal)
        {
            // With no selected row, the stock window is not opened.
            if (billMainGrid.SelectedRowData == null) return;
            DoCurrGoodsStockMenuClick(billMainGrid, EventArgs.Empty);
        }
    
        /// <summary>
        /// 选择器交来的源数据（盘点单按存货展开时）：由各单据接着处理
        /// </summary>
        protected virtual void SourceDataOnlyOnly(object[] data)
        {
        }

        /// <summary>
        /// 工序表格的仓库选定：选中行记下仓库
        /// </summary>
        protected virtual void ProcessGridKtypeSelected(object returnObject, BillSplitInfo billFields)
        {
            // Any return object that is not a Model.Ktype, or an empty process grid selection,
            // leaves the row untouched.
            Model.Ktype ktype = returnObject as Model.Ktype;
            IHashObject row = billProcessGrid == null ? null : billProcessGrid.SelectedRowData;
            if (ktype == null || row == null) return;
            // The integer id is stored as text. For example, KTypeId 12 becomes "12".
            row["ktypeid"] = ktype.KTypeId.ToString();
            billProcessGrid.ModifySelectedRowData(row);
            Modified = true;
        }

        /// <summary>
        /// 职方、职税列选定后：单据已修改
        /// </summary>
        protected virtual void DoOtherGridCt1XWCellValuesChanged()
        {
            Modified = true;
        }

        protected virtual void DoOtherGridCt2XWCellValuesChanged()
        {
            Modified = true;
        }

        /// <summary>
        /// 工序计价：选中的工序行记下工序，并按它的单价重算金额
        /// </summary>
        protected virtual void DoPriceDriveByProcPrice(string processId, string userCode)
        {
            // This works on the process grid, not the main grid. A missing grid or no selected row
            // ends the call.
            IHashObject row = billProcessGrid == null ? null : billProcessGrid.SelectedRowData;
            if (row == null) return;
            row["gxid"] = processId;
            row["gxusercode"] = userCode;
            billProcessGrid.ModifySelectedRowData(row);
            Column price = billProcessGrid.FindColumn("price");
            // Once gxid and gxusercode are saved, the row's price value is written back through
            // the price column at the selected index.
            if (price != null) price.SetValue(billProcessGrid.SelectedRowIndex, row["price"]);
            Modified = true;
        }

        /// <summary>
        /// 窗体载入中（打开服务器端页面之前）：各单据在此交出表格与按钮后调用
        /// </summary>
        public virtual void DoFormLoading(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 表头往来单位选定：结算单位为空时跟着往来单位
        /// </summary>
        public virtual void DoBTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Both header controls are cast with as. A missing control, or one that is not a
            // SelectorEdit, makes the method return without changes.
            SelectorEdit btype = FBills.BillTitles[TBillTitleProperty.TBP_BTYPE].Controls as SelectorEdit;
            SelectorEdit settle = FBills.BillTitles[TBillTitleProperty.TBP_SETTLEBTYPE].Controls as SelectorEdit;
            // The settlement unit is copied only when its value is null or an empty string, so a
            // value the user already chose is never overwritten.
            if (btype == null || settle == null || (settle.Value != null && settle.Value.ToString() != string.Empty)) return;
            settle.Value = btype.Value;
            settle.Text = btype.Text;
        }

        // 表头仓库、职员、部门、项目选定：单据已修改
        public virtual void DoKTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // The warehouse, employee, department and project selectors all go through
            // DoDataChange.
            DoDataChange(sender, e);
        }

        public virtual void DoETypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            DoDataChange(sender, e);
        }

        public virtual void DoDTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            DoDataChange(sender, e);
        }

        public virtual void DoMTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            DoDataChange(sender, e);
        }

        /// <summary>
        /// 存盘按钮：检查通过后存盘（修改过的已存单据是修改存盘）
        /// </summary>
        public virtual void DobtnSaveClick(object sender, EventArgs e)
        {
            SaveData(state =>
            {
                // The callback receives the check result. Only tbDataChecked and tbAuditing go on
                // to save, and every other state stops here.
                if (state != TBillSaveAuditState.tbDataChecked && state != TBillSaveAuditState.tbAuditing) return;
                // A bill opened as tbModifySave or tbDraftModifySave saves as a modification.
                // Every other state saves as a new bill.
                SaveBill(BillState == TBillState.tbModifySave || BillState == TBillState.tbDraftModifySave
                    ? TBillReadyState.tbModifySave : TBillReadyState.tbSave);
            });
        }

        /// <summary>
        /// 存盘（打印前要求先存盘时）
        /// </summary>
        protected virtual void DoSave()
        {
            // The button handler is reused with this form action as the sender.
            DobtnSaveClick(this, EventArgs.Empty);
        }

        /// <summary>
        /// 表格的自算列组（各单据设置）
        /// </summary>
        protected virtual void SetGridCalcGroup(CMXWGrid grid)
        {
        }

        /// <summary>
        /// 自算列组加一个字段（表格没有这一列时字段名为空，不加；同一字段只加一次）
        /// </summary>
        protected void AddCalcGroupField(string fieldName, ref List<string> group)
        {
            // An empty field name means the grid lacks that column. A name already in the group is
            // skipped, so the group keeps the order in which names were first added.
            if (string.IsNullOrEmpty(fieldName) || group.Contains(fieldName)) return;
            group.Add(fieldName);
        }

        /// <summary>
        /// 选批号之后的下一个编辑列：dataField 之后第一个能编辑的列，选批号带入的批号、生产日期、到期日期列跳过
        /// </summary>
        protected Column BlockNoFindNextEditColumn(XWGrid grid, string dataField)
        {
            // The batch, production date and expiry date column names are collected only for a
            // CMXWGrid. For any other grid the list stays empty, and the first next editable
            // column is returned.
            List<string> blockFields = new List<string>();
            CMXWGrid cmGrid = grid as CMXWGrid;
            if (cmGrid != null)
            {
                foreach (TBillColumnNumField field in new[] { TBillColumnNumField.blockno, TBillColumnNumField.prodate, TBillColumnNumField.validdate })
                {
                    BillColumn column;
                    // TryGetValue skips any field the grid's mapping does not contain.
                    if (cmGrid.CMVchNumbers.TryGetValue(field, out column) && !string.IsNullOrEmpty(column.szDataBaseName)) blockFields.Add(column.szDataBaseName);
                }
            }
            Column next = FindNextEditColumn(grid, dataField);
            // FindNextEditColumn 找不到时给最后一列，所以最多走列数那么多步
            for (int i = 0; next != null && blockFields.Contains(next.DataField) && i < grid.Columns.Count; i++)
            {
                Column after = FindNextEditColumn(grid, next.DataField);
                // If the search returns the same column, the walk stops, and that column is
                // returned even if it is a batch column.
                if (after == next) break;
                next = after;
            }
            return next;
        }

        /// <summary>
        /// 选单带入的行刷新后（各单据接着处理）
        /// </summary>
        protected virtual void RefreshSelectRowData(IHashObject rowData)
        {
        }
}
}
