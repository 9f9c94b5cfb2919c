/*
 * A find dialog that searches the cell text of a target XWGrid and moves the selection to the next
 * match. On load, IniDropDown fills a range list with an all-columns entry followed by each
 * visible data column. Each locate click scans either that one column or every column, down or up
 * from the current selection, and if nothing turns up it scans once more from the grid's first or
 * last row. The Searching flag and PageParams carry state between clicks and between openings of
 * the dialog.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using System.Linq;
using Galbenia.Windows.Gaml;

namespace CommonClient.CommonBox
{
    public class GridLocateAction : PageAction<GridLocateForm>
    {
        /// <summary>
        /// Set only by the XWGrid constructor. With the other constructors it stays null, and
        /// IniDropDown then leaves the range list empty.
        /// </summary>
        private XWGrid TargetGrid;

        /// <summary>
        /// Visible columns other than multi-select and check-box columns, in display order. Range
        /// entry k (k ≥ 1) stands for the column at index k - 1, because entry 0 is the all-columns
        /// entry.
        /// </summary>
        private List<Column> TargetGridColumns;

        /// <summary>
        /// False until the first locate. Once true, each search starts one cell past the current
        /// selection, so repeated clicks move on to the next match instead of finding the current
        /// cell again.
        /// </summary>
        private bool Searching = false;
        public GridLocateAction(GridLocateForm form)
            : base(form)
        {

        }

        public GridLocateAction()
        {
        }

        protected override GridLocateForm CreateForm()
        {
            return GamlReader.LoadForm<GridLocateForm>("CommonBox/GridLocate.gaml");
        }

        public GridLocateAction(XWGrid targetGrid)
        {
            TargetGrid = targetGrid;
        }

        public override void Initialize()
        {
            base.Initialize();
            Searching = false;
            this.Form.DataSource = this.PageParams;
        }

        private void IniDropDown()
        {
            this.Form.Dispatcher.BeginInvoke(() =>
            {
                this.Form.dpFindRange.DataSource = null;
                if (TargetGrid == null) return;
                IHashObjectList list = new HashObjectList();

                //先设置列表是为了防止dp_SelectedIndexChanged触发时找不到TargetGridColumns
                this.TargetGridColumns = TargetGrid.Columns.Where(c => c.IsVisible && !(c is MultiSelectColumn) && !(c is CheckBoxColumn)).OrderBy(c => c.DisplayIndex).ToList();

                IHashObject all = new HashObject();
                all["columncaption"] = "全部";
                // The all-columns entry carries the whole column list, with a field of -1 in place
                // of a single column.
                all["columnfield"] = "-1";
                all["column"] = TargetGridColumns;
                list.Add(all);
                foreach (Column column in TargetGridColumns)
                {
                    IHashObject hash = new HashObject();
                    // A grouped column shows its parent's caption joined to its own; for example,
                    // parent Price and child Tax give PriceTax.
                    if (column.Parent != null)
                        hash["columncaption"] = column.Parent.Caption + column.Caption;
                    else
                        hash["columncaption"] = column.Caption;
                    hash["columnfield"] = column.DataField;
                    hash["column"] = column;
                    list.Add(hash);
                }
                this.Form.dpFindRange.DataSource = list;

                // Restores the range chosen last time. The list holds one entry per column plus
                // the all entry, so with 3 columns a saved index of 4 exceeds ItemCount - 1 = 3
                // and falls back to 0.
                int selectIndex = PageParams.GetValue<int>("SelectedIndex", 0);
                if (selectIndex > this.Form.dpFindRange.ItemCount - 1)
                    this.Form.dpFindRange.SelectedIndex = 0;
                else
                    this.Form.dpFindRange.SelectedIndex = selectIndex;
            }
          );
        }

        /// <summary>
        /// 定位焦点列
        /// </summary>
        private void Locate()
        {
            // Range index 0 is the all entry, so the column index is one less; the clamp keeps -1
            // from reaching DoSearch.
            int columnIndex = this.Form.dpFindRange.SelectedIndex - 1;
            if (columnIndex < 0) columnIndex = 0;
            int rowIndex = TargetGrid.SelectedRowIndex;

            if (rowIndex < 0) return;

            // Going down, the end bound is exclusive (RecordCount); going up, it is the inclusive
            // row 0.
            int endRowIndex = TargetGrid.RecordCount;

            if (this.Form.chkUpFind.IsChecked) endRowIndex = 0;
            // On later clicks, step one row past the current one. For example, row 9 of 10 going
            // down becomes row 10, which is not greater than RecordCount, so DoSearch scans no
            // rows and fails, and the wrap below restarts at row 0.
            if (Searching)
            {
                if (this.Form.chkUpFind.IsChecked)
                {
                    rowIndex--;
                    if (rowIndex < 0) rowIndex = TargetGrid.RecordCount - 1;
                }
                else
                {
                    rowIndex++;
                    if (rowIndex > endRowIndex) rowIndex = 0;
                }
            }
            // The second pass restarts from the last row (up) or row 0 (down) and covers the whole
            // range, so a match before the start point is still found.
            if (!DoSearch(rowIndex, endRowIndex, columnIndex))
            {
                if (this.Form.chkUpFind.IsChecked)
                    rowIndex = TargetGrid.RecordCount - 1;
                else
                    rowIndex = 0;
                DoSearch(rowIndex, endRowIndex, columnIndex);
            }
        }

        /// <summary>
        /// 在所有列中定位。
        /// </summary>
        private void LocateAll()
        {
            int rowIndex = TargetGrid.SelectedRowIndex;
            if (rowIndex < 0) return;
            // The scan starts at the focused column's position in the list. A focused column that
            // is not in the list starts the scan at the last column going up or at the first
            // column going down.
            Column focusColumn = TargetGrid.FocusedColumn;
            int columnIndex = TargetGridColumns.IndexOf(focusColumn);
            if (columnIndex < 0)
            {
                if (this.Form.chkUpFind.IsChecked)
                    columnIndex = TargetGridColumns.Count - 1;
                else
                    columnIndex = 0;
            }
            int endRowIndex = TargetGrid.RecordCount;
            if (this.Form.chkUpFind.IsChecked) endRowIndex = 0;
            // Steps one cell in row order: moving off either end of a row moves to the
            // neighbouring row. A row of -1 or RecordCount makes DoSearchAll scan nothing, which
            // sends the search to the wrap below.
            if (Searching)
            {
                if (this.Form.chkUpFind.IsChecked)
                {
                    columnIndex--;
                    if (columnIndex < 0)
                    {
                        columnIndex = TargetGridColumns.Count - 1;
                        rowIndex--;
                    }
                }
                else
                {
                    columnIndex++;
                    if (columnIndex >= TargetGridColumns.Count)
                    {
                        columnIndex = 0;
                        rowIndex++;
                    }
                }
            }
            if (!DoSearchAll(rowIndex, endRowIndex, columnIndex))
            {
                if (this.Form.chkUpFind.IsChecked)
                {
                    rowIndex = TargetGrid.RecordCount - 1;
                    endRowIndex = 0;
                    columnIndex = TargetGridColumns.Count - 1;
                }
                else
                {
                    rowIndex = 0;
                    endRowIndex = TargetGrid.RecordCount;
                    columnIndex = 0;
                }
                DoSearchAll(rowIndex, endRowIndex, columnIndex);
            }
        }

        /// <summary>
        /// Scans row by row from (BeginRowIndex, BegInColumnIndex). Only the first row starts
        /// mid-row, because the column start is reset to the row's first or last column after each
        /// row. Rows whose GetRowData is null are skipped. On a match the row is selected and the
        /// column focused; otherwise the grid is left unchanged.
        /// </summary>
        private bool DoSearchAll(int BeginRowIndex, int EndRowIndex, int BegInColumnIndex)
        {
            int rowIndex = BeginRowIndex;
            var columns = TargetGridColumns;
            var column = columns[BegInColumnIndex];
            bool IsFind = false;

            if (this.Form.chkUpFind.IsChecked)
            {
                for (int i = BeginRowIndex; i >= EndRowIndex; i--)
                {
                    var rowData = TargetGrid.GetRowData(i);
                    if (rowData == null)
                    {
                        BegInColumnIndex = TargetGridColumns.Count - 1;
                        continue;
                    }

                    for (int t = BegInColumnIndex; t >= 0; t--)
                    {
                        var temcolumn = columns[t];

                        if (CheckContent(temcolumn.GetCellText(i)))
                        {
                            rowIndex = i;
                            column = temcolumn;
                            IsFind = true;
                            break;
                        }
                    }
                    BegInColumnIndex = TargetGridColumns.Count - 1;
                    if (IsFind) { break; }
                }
            }
            else
            {
                for (int i = BeginRowIndex; i < EndRowIndex; i++)
                {
                    var rowData = TargetGrid.GetRowData(i);
                    if (rowData == null)
                    {
                        BegInColumnIndex = 0;
                        continue;
                    }

                    for (int t = BegInColumnIndex; t < TargetGridColumns.Count; t++)
                    {
                        var temcolumn = columns[t];
                        if (CheckContent(temcolumn.GetCellText(i)))
                        {
                            rowIndex = i;
                            column = temcolumn;
                            IsFind = true;
                            break;
                        }
                    }
                    BegInColumnIndex = 0;
                    if (IsFind) { break; }
                }
            }


            if (IsFind)
            {
                TargetGrid.SelectedRowIndex = rowIndex;
                TargetGrid.FocusedColumn = column;
            }
            return IsFind;
        }

        /// <summary>
        /// Works like DoSearchAll but checks only the one column chosen by BegInColumnIndex in each
        /// row.
        /// </summary>
        private bool DoSearch(int BeginRowIndex, int EndRowIndex, int BegInColumnIndex)
        {
            int rowIndex = BeginRowIndex;
            var column = TargetGridColumns[BegInColumnIndex];
            bool IsFind = false;

            if (this.Form.chkUpFind.IsChecked)
            {
                for (int i = BeginRowIndex; i >= EndRowIndex; i--)
                {
                    var rowData = TargetGrid.GetRowData(i);
                    if (rowData == null)
                    {
                        BegInColumnIndex = TargetGridColumns.Count - 1;
                        continue;
                    }

                    if (CheckContent(column.GetCellText(i)))
                    {
                        rowIndex = i;
                        IsFind = true;
                        break;
                    }
                    if (IsFind) { break; }
                }
            }
            else
            {
                for (int i = BeginRowIndex; i < EndRowIndex; i++)
                {
                    var rowData = TargetGrid.GetRowData(i);
                    if (rowData == null)
                    {
                        BegInColumnIndex = 0;
                        continue;
                    }

                    if (CheckContent(column.GetCellText(i)))
                    {
                        rowIndex = i;
                        IsFind = true;
                        break;
                    }
                    if (IsFind) { break; }
                }
            }


            // The row changes only on a match, but focus moves to the searched column either way.
            if (IsFind) TargetGrid.SelectedRowIndex = rowIndex;
            TargetGrid.FocusedColumn = column;
            return IsFind;
        }

        /// <summary>
        /// With whole-match checked, the cell must equal the find text; otherwise it only has to
        /// contain it. Without case checked, both sides are lowercased first; for example, find ab
        /// in cell xABy becomes xaby, which contains ab. A null cell counts as empty, and an empty
        /// find text is contained in every cell.
        /// </summary>
        private bool CheckContent(string rowData)
        {
            if (rowData == null) rowData = string.Empty;
            string findContent = this.Form.tedFindContent.Text;
            if (this.Form.chkMatch.IsChecked)
            {
                if (this.Form.chkCase.IsChecked)
                    return findContent == rowData;
                else
                    return findContent.ToLower() == rowData.ToLower();
            }
            else//not matching
            {
                if (this.Form.chkCase.IsChecked)
                    return rowData.Contains(findContent);
                else
                    return rowData.ToLower().Contains(findContent.ToLower());
            }
        }

        internal void DoLocateClick(object sender, EventArgs e)
        {
            if (this.Form.dpFindRange.SelectedIndex == 0)
                LocateAll();
            else
                Locate();
            // Set after the search so the first click can match the current cell itself and later
            // clicks move past it. SaveData replaces PageParams, so the range index has to be
            // added after that call.
            Searching = true;
            this.PageParams = this.Form.SaveData();
            this.PageParams["SelectedIndex"] = this.Form.dpFindRange.SelectedIndex;
        }

        internal void DoLoaded(object sender, EventArgs e)
        {
            IniDropDown();
        }

        internal void DoClose(object sender, EventArgs e)
        {
            this.Form.DoCancel();
        }

    }
}
