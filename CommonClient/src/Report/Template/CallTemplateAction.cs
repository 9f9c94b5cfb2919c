/*
 * Drives a template-picking list. The grid shows templates keyed by tid, with an editable qty
 * column, and the user returns rows through OnSelected or opens add, edit and delete actions that
 * refresh the grid's pager afterwards. Initialize hooks two popup-menu events: the loading handler
 * appends three qty fill/clear items, and the loaded handler hides and disables them unless some
 * row has a positive tid and the focused column is qty. Picked rows are reshaped by
 * RowDataToResult into nID, szMemo and dNewQty, and the form is closed with DoOk before OnSelected
 * fires.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using CommonClient.Common;
using CommonServer.Report.Template.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;

namespace CommonClient.Report.Template
{
    public class CallTemplateAction : BaseReportAction<CallTemplateForm, CallTemplateServiceProxy>
    {
        /// <summary>
        /// Receives the reshaped rows after the form closes through DoOk; when it is null the
        /// selection is simply dropped.
        /// </summary>
        public SelectedEventHandler OnSelected;

        public CallTemplateAction(CallTemplateForm form) : base(form) { }
        public CallTemplateAction() { }

        protected override CallTemplateForm CreateForm()
        {
            return GamlReader.LoadForm<CallTemplateForm>("Report/Template/CallTemplate.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // Both handlers are needed: the loading one adds the items to the popup and the loaded
            // one then decides whether they show.
            Form.grid.PopopMenuLoading += DoMainGridPopopMenuLoading;
            Form.grid.PopopMenuLoaded += DoMainGridPopopMenuLoaded;
        }

        #region 快捷键
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem item = new MenuItem();
            item.Text = "整列填充";
            item.Click += DoFillAllColumns;
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "空白填充";
            item.Click += DoFillEmptyColumns;
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "整列清空";
            item.Click += DoClearAllColumns;
            e.PopupMenu.Items.Add(item);
        }
        #endregion

        #region 整列填充/空白填充/整列清空（CMXW）
        /// <summary>
        /// Copies the focused row's qty into every other row, overwriting what is there; a zero qty
        /// on the focused row does nothing. Focused qty 4 over rows holding 0 and 7 leaves both at
        /// 4. Each row sits in its own try, so a row that fails is skipped and the rest still
        /// change.
        /// </summary>
        internal virtual void DoFillAllColumns(object sender, EventArgs e)
        {
            var curRowData = Form.grid.SelectedRowData;
            if (curRowData == null) return;
            double value = curRowData.GetValue<double>("qty", 0d);
            if (!BasicFun.IsZero(value))
            {
                for (int row = 0; row <= Form.grid.RowCount - 1; row++)
                {
                    try
                    {
                        // The source row is skipped because it already holds the value.
                        if (row == Form.grid.SelectedRowIndex) continue;
                        var rowData = Form.grid.GetRowData(row);
                        if (rowData == null) continue;
                        rowData["qty"] = value;
                        Form.grid.ModifyRowData(row, rowData, true);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Like DoFillAllColumns, but only rows whose qty is zero are filled: focused qty 5 over
        /// rows holding 0 and 3 gives 5 and 3.
        /// </summary>
        internal virtual void DoFillEmptyColumns(object sender, EventArgs e)
        {
            var curRowData = Form.grid.SelectedRowData;
            if (curRowData == null) return;
            double value = curRowData.GetValue<double>("qty", 0d);
            if (!BasicFun.IsZero(value))
            {
                for (int row = 0; row <= Form.grid.RowCount - 1; row++)
                {
                    try
                    {
                        if (row == Form.grid.SelectedRowIndex) continue;
                        var rowData = Form.grid.GetRowData(row);
                        if (rowData == null || !BasicFun.IsZero(rowData.GetValue<double>("qty", 0d))) continue;
                        rowData["qty"] = value;
                        Form.grid.ModifyRowData(row, rowData, true);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Sets qty to zero in every row, the focused one included; rows already at zero are
        /// skipped so ModifyRowData only runs where a value changes.
        /// </summary>
        internal virtual void DoClearAllColumns(object sender, EventArgs e)
        {
            for (int row = 0; row <= Form.grid.RowCount - 1; row++)
            {
                try
                {
                    var rowData = Form.grid.GetRowData(row);
                    if (rowData == null || BasicFun.IsZero(rowData.GetValue<double>("qty", 0d))) continue;
                    rowData["qty"] = 0;
                    Form.grid.ModifyRowData(row, rowData, true);
                }
                catch { }
            }
        }
        #endregion

        /// <summary>
        /// The three fill/clear items start hidden and disabled, and are shown only when
        /// CheckHasData finds a row with tid above zero and the focused column's DataField is qty.
        /// </summary>
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                if (item.Text == "整列填充" ||
                    item.Text == "空白填充" ||
                    item.Text == "整列清空")
                {
                    item.IsEnabled = false;
                    item.IsVisible = false;
                    if (!CheckHasData())
                    {
                        continue;
                    }
                    if (Form.grid.FocusedColumn != null && Form.grid.FocusedColumn.DataField == "qty")
                    {
                        item.IsEnabled = true;
                        item.IsVisible = true;
                    }
                }
            }
        }

        /// <summary>
        /// 【CMXW】检查Grid中是否存在可操作的数据。
        /// </summary>
        private bool CheckHasData()
        {
            bool hasData = false;
            // Walks RecordCount rows and stops at the first positive tid; an empty grid gives
            // false.
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                if (Form.grid.CMGetRowData(i) != null && Form.grid.CMGetRowData(i).GetValue<int>("tid") > 0)
                {
                    hasData = true;
                    break;
                }
            }
            return hasData;
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.CallTemplateCondition();
        }

        #region 列表双击、全部选中、编辑、添加、删除、关闭

        /// <summary>
        /// Takes only the focused row, and only if its tid is positive; otherwise the double-click
        /// is ignored.
        /// </summary>
        internal void DoRowDblClick(object sender, EventArgs e)
        {
            IHashObjectList rowDatas = GetSelectedRowData();
            if (rowDatas.Count == 0) return;
            Form.DoOk();
            if (OnSelected != null) OnSelected(rowDatas);
        }

        internal void Checked(object sender, EventArgs e)
        {
            //模板选择窗口复选框选中
            IHashObjectList rowDatas = new HashObjectList();
            // Collects every selected item whose tid is positive. When none qualify it falls back
            // to the focused row through GetSelectedRowData, and when that is empty too the form
            // stays open.
            foreach (IHashObject rowData in Form.grid.SelectedItems)
            {
                if (rowData == null || AppUtils.ToInt32(rowData.GetValue<int>("tid")) <= 0) continue;
                rowDatas.Add(RowDataToResult(rowData));
            }
            if (rowDatas.Count == 0) rowDatas = GetSelectedRowData();
            if (rowDatas.Count == 0) return;
            Form.DoOk();
            if (OnSelected != null) OnSelected(rowDatas);
        }

        /// <summary>
        /// Returns a list of zero or one entries, so callers test Count rather than null.
        /// </summary>
        private IHashObjectList GetSelectedRowData()
        {
            IHashObjectList rowDatas = new HashObjectList();
            var rowData = Form.grid.SelectedRowData;
            if (rowData == null || AppUtils.ToInt32(rowData.GetValue<int>("tid")) <= 0) return rowDatas;
            rowDatas.Add(RowDataToResult(rowData));
            return rowDatas;
        }

        /// <summary>
        /// Maps a grid row to the shape OnSelected listeners receive: tid becomes nID, qty becomes
        /// dNewQty, and szMemo wraps tfullname and tusercode in a fixed label, so name A with code
        /// 01 yields the label around A(01).
        /// </summary>
        private IHashObject RowDataToResult(IHashObject rowData)
        {
            IHashObject result = new HashObject();
            result["nID"] = AppUtils.ToInt32(rowData.GetValue<int>("tid"));
            result["szMemo"] = string.Format("调用模板：【{0}({1})】", rowData.GetValue<string>("tfullname"), rowData.GetValue<string>("tusercode"));
            result["dNewQty"] = rowData.GetValue<double>("qty");
            return result;
        }

        /// <summary>
        /// Opens the editor in new mode with Code 0 and the current VchType; after an add the
        /// grid's pager is refreshed.
        /// </summary>
        internal void AddClick(object sender, EventArgs e)
        {
            IHashObject param = new HashObject();
            param["VchType"] = PageParams.GetValue<int>("VchType");
            param["Code"] = 0;
            param["sMode"] = "sNew";
            CallTemplateAddAndEditAction action = new CallTemplateAddAndEditAction();
            action.PageParams = param;
            action.Form.ShowModal();
            action.OnUpdateListAfterAdd += new AfterAddEventHandler(() =>
            {
                Form.grid.Pager.Refresh();
            });
        }

        /// <summary>
        /// Opens the editor in modify mode for the focused row; rows without a tid are ignored.
        /// NdxId is one-based, so row index 2 is sent as 3, and the whole row travels as FormData.
        /// </summary>
        internal void EditClick(object sender, EventArgs e)
        {
            if (Form.grid.SelectedRowData == null) return;
            IHashObject formData = Form.grid.SelectedRowData;
            if (formData.GetValue<int>("tid", 0) == 0) return;
            int rowindex = Form.grid.SelectedRowIndex;
            var param = new HashObject();
            param["Code"] = formData.GetValue<int>("tid");
            param["sMode"] = "sModify";
            param["VchType"] = PageParams.GetValue<int>("VchType");
            param["NdxId"] = rowindex + 1;
            param["FormData"] = formData;
            CallTemplateAddAndEditAction action = new CallTemplateAddAndEditAction();
            action.PageParams = param;
            action.Form.ShowModal();
            action.OnUpdateListAfterAdd += new AfterAddEventHandler(() =>
            {
                // Refreshes with the same parameters, and the callback restores the row index that
                // was focused before editing.
                Form.grid.Pager.Refresh(param, () => { Form.grid.SelectedRowIndex = rowindex; });
            });
        }

        /// <summary>
        /// Deletes the checked templates, or the focused one when none are checked, after the user
        /// confirms; the success message and refresh follow only when the service result is zero or
        /// more.
        /// </summary>
        internal void DeleteClick(object sender, EventArgs e)
        {
            if (Form.grid.RecordCount == 0) return;
            List<int> selectedId = GetSelectID();
            if (selectedId.Count == 0) return;
            MessageBox.ConfirmOk("确认要删除选中模板吗？删除后将不能恢复。", () =>
            {
                Service.DeleteData(PageParams.GetValue<int>("VchType"), selectedId, result =>
                {
                    if (result >= 0)
                    {
                        MessageBox.Show("删除模板成功。", () => { Form.grid.Pager.Refresh(); });
                    }
                }
                );
            });
        }

        /// <summary>
        /// 获得选中行
        /// </summary>
        private List<int> GetSelectID()
        {
            // Gathers tid values from checked rows whose tid is above zero.
            List<int> result = new List<int>();
            foreach (IHashObject rowData in Form.grid.SelectedItems)
            {
                if (rowData == null || AppUtils.ToInt32(rowData.GetValue<int>("tid")) <= 0) continue;
                result.Add(rowData.GetValue<int>("tid"));
            }
            // With no checked rows, the focused row's tid is used instead, unless it is zero.
            if (result.Count == 0)
            {
                var rowData = Form.grid.SelectedRowData;
                if (rowData == null) return result;
                int seletedId = rowData.GetValue<int>("tid");
                if (seletedId == 0) return result;
                result.Add(seletedId);
            }
            return result;
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// Cancels editing of any cell that ColumnCanModify rejects.
        /// </summary>
        internal void CellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            if (!ColumnCanModify(e)) e.Cancel = true;
        }

        private bool ColumnCanModify(DataGridCellBeginEditEventArgs e)
        {
            // Only rows with a nonzero tid are editable, and only in the qty and selected columns.
            if (e.RowData == null || (e.RowData as HashObject).GetValue<int>("tid", 0) == 0) return false;
            string field = e.Column.DataField;
            if (field == "qty" || field == "selected") return true;
            return false;
        }

        /// <summary>
        /// MaxRowCount is set from the record count present when the grid loads, and only when a
        /// VchType was passed in PageParams.
        /// </summary>
        internal void DoGridLoaded(object sender, EventArgs e)
        {
            //选择的模板不限制显示条数
            if (PageParams.GetValue<int>("VchType", 0) != 0) Form.grid.MaxRowCount = Form.grid.RecordCount;
        }
        #endregion
    }
}
