/*
 * Drives a dialog where the user builds row-by-row filter conditions for a target grid
 * (FilterGrid) and applies them through that grid's pager. Initialize fills the bracket,
 * comparison, logic and field dropdowns, taking the fields from the target grid's columns; a row's
 * projectname value holds the chosen column's data field. On Filter, VerifyData checks brackets
 * and numeric values, BuildFilterStr turns the rows into a condition string, and the pager is
 * refreshed with it. The rows are then stored in PageParams under GridData, which DoLoaded reads
 * to restore them when the dialog opens again. Clearing the grid or deleting its last row leaves
 * one blank row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;

namespace CommonClient.CommonBox
{
	public class GridFilterAction:PageAction<GridFilterForm>
	{
        /// <summary>
        /// Maps each comparison label shown in the grid to the operator written into the filter
        /// string.
        /// </summary>
        private readonly IHashObject CompareList = new HashObject();

        private XWGrid FilterGrid;

        /// <summary>
        /// Data fields of the offered columns; DoLoaded keeps only restored rows whose field is
        /// still in this list.
        /// </summary>
        private List<string> ProjectValues;

        /// <summary>
        /// Filterable target-grid columns in display order; VerifyData looks up each row's column
        /// here.
        /// </summary>
        private List<Column> FilterGridColumns;

        /// <summary>
        /// The only constructor that sets FilterGrid and ProjectValues, which SetProjectNameBoxData
        /// and DoLoaded rely on.
        /// </summary>
        public GridFilterAction(XWGrid grid)
        {
            FilterGrid = grid;
            ProjectValues = new List<string>();
        }

        public GridFilterAction(GridFilterForm form)
            : base(form)
        {
        }

        public GridFilterAction()
        {
        }

        protected override GridFilterForm CreateForm()
        {
            return GamlReader.LoadForm<GridFilterForm>("CommonBox/GridFilter.gaml");
        }


        public override void Initialize()
        {
            base.Initialize();
            // IniData fills CompareList before the dropdowns are set up, and the field dropdown
            // setup also fills ProjectValues for DoLoaded.
            IniData();
            IniDropDown();
        }

        private void IniDropDown()
        {
            SetCustomComboBoxData(Form.MainGrid.FindColumn("leftbracket") as DropDownColumn);
            SetCustomComboBoxData(Form.MainGrid.FindColumn("compare") as DropDownColumn);
            SetCustomComboBoxData(Form.MainGrid.FindColumn("rightbracket") as DropDownColumn);
            SetCustomComboBoxData(Form.MainGrid.FindColumn("logic") as DropDownColumn);
            SetProjectNameBoxData(Form.MainGrid.FindColumn("projectname") as DropDownColumn);
        }

        private void IniData()
        {
            CompareList["等于"] = "=";
            CompareList["不等于"] = "<>";
            CompareList["小于"] = "<";
            CompareList["小于等于"] = "<=";
            CompareList["大于"] = ">";
            CompareList["大于等于"] = ">=";
            CompareList["相似"] = "like";
            CompareList["不相似"] = "not like";
            // The empty and not-empty labels reuse = and <>, and the compare dropdown does not
            // offer them.
            CompareList["为空"] = "=";
            CompareList["不为空"] = "<>";
        }

        private String GetCompare(String key)
        {
            // A missing or unknown label falls back to =.
            return CompareList.GetValue<string>(key, "=");
        }

        /// <summary>
        /// 加载表格左，右括号，比较符，逻辑下拉
        /// </summary>
        /// <param name="column"></param>
        private void SetCustomComboBoxData(DropDownColumn column)
        {
            // Only the branch matching the column's DataField adds items; any other column gets an
            // empty list.
            List<string> LBracketlist = new List<string>();
            if (column.DataField == "leftbracket")
            {
                LBracketlist.Add("");
                LBracketlist.Add("(");
                LBracketlist.Add("((");
                LBracketlist.Add("(((");
            }
            // This local string hides the CompareList field, but only inside this method.
            string CompareList;
            if (column.DataField == "compare")
            {
                CompareList = "等于,不等于,小于,小于等于,大于,大于等于,相似,不相似";
                LBracketlist = CompareList.Split(',').ToList();
            }
            if (column.DataField == "rightbracket")
            {
                LBracketlist.Add("");
                LBracketlist.Add(")");
                LBracketlist.Add("))");
                LBracketlist.Add(")))");
            }
            if (column.DataField == "logic")
            {
                LBracketlist.Add("并且");
                LBracketlist.Add("或");
            }

            IHashObjectList combobox_data = new HashObjectList();
            IHashObject combobox_itemdata;
            // Each option uses the same text for display and value, so the row stores the label
            // itself, such as "((" or a comparison label.
            foreach (string item in LBracketlist)
            {
                combobox_itemdata = new HashObject();
                combobox_itemdata[column.DataTextField] = item;
                combobox_itemdata[column.DataValueField] = item;
                combobox_data.Add(combobox_itemdata);


            }
            column.DataSource = combobox_data;
        }
        /// <summary>
        /// 加载表格字段名下拉框
        /// </summary>
        /// <param name="column"></param>	
        private void SetProjectNameBoxData(DropDownColumn column)
        {
            IHashObjectList combobox_data = new HashObjectList();
            ProjectValues.Clear();
            // Hidden, multi-select and checkbox columns are left out, and the rest are ordered by
            // DisplayIndex.
            FilterGridColumns =
                FilterGrid.Columns.Where(c => c.IsVisible && !(c is MultiSelectColumn) && !(c is CheckBoxColumn)).
                    OrderBy(c => c.DisplayIndex).ToList();
            foreach (Column s in FilterGridColumns)
            {
                IHashObject combobox_itemdata = new HashObject();
                // A grouped column is shown with its parent caption prefixed, the same text
                // GetColumnCaption builds.
                if (s.Parent != null)
                    combobox_itemdata["projectname"] = s.Parent.Caption + s.Caption;
                else
                    combobox_itemdata["projectname"] = s.Caption;
                // The data field is what a row stores as projectname and what BuildFilterStr
                // writes inside square brackets.
                combobox_itemdata["datafield"] = s.DataField;
                combobox_data.Add(combobox_itemdata);
                ProjectValues.Add(combobox_itemdata.GetValue<string>("datafield"));
            }
            column.DataSource = combobox_data;
        }

        private String GetColumnCaption(Column column)
        {
            if (column.Parent != null)
                return column.Parent.Caption + column.Caption;
            return column.Caption;
        }

        #region 事件处理

        internal void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Editing is cancelled by default: until a row has a projectname only that cell may be
            // edited, and afterwards every cell may be.
            e.Cancel = true;
            var r = e.RowData as IHashObject;
            // The null test comes first, so r is never read when there is no row data.
            if (e.RowData == null || String.IsNullOrEmpty(r.GetValue<string>("projectname", "")))
            {
                if (e.Column.DataField == "projectname")
                {
                    e.Cancel = false;
                }
                else
                {
                    return;
                }
            }
            else
                e.Cancel = false;

        }

        internal void DoProjceChange(object sender, ColumnChangeEventArgs e)
        {
            IHashObject selectedData = (e.RowData as IHashObject);

            // Without row data, a temporary object is built from the new value so the default
            // below can still be applied.
            if (e.RowData != null)
                selectedData = e.RowData as IHashObject;
            else
            {
                selectedData = new HashObject();
                selectedData["projectname"] = e.Value;
            }
            // Choosing a field on a row that has no comparison sets it to the equals label and
            // writes the row back at its index.
            if (!String.IsNullOrEmpty(selectedData.GetValue<string>("projectname")) &&
                String.IsNullOrEmpty(selectedData.GetValue<string>("compare")))
            {
                selectedData["compare"] = "等于";
                Form.MainGrid.ModifyRowData(e.RowIndex, selectedData, true);
            }

        }

        private string GetLogicStr(string key)
        {
            // Any label other than the and-label, including an empty one, yields or.
            if (key == "并且")
                return "and";
            else
                return "or";
        }

        /// <summary>
        /// 根据表单生成查询条件字符
        /// </summary>
        /// <returns></returns>
        private string BuildFilterStr()
        {
            string returnstr = "";
            IList items = Form.MainGrid.SaveData();

            for (int i = 0; i < items.Count; i++)
            {
                IHashObject item = items[i] as IHashObject;
                // Each row becomes left bracket, [field], operator, quoted value, right bracket,
                // logic. Example: a row "(", qty, greater-than label, 5, and-label, followed by a
                // last row name, like-label, a'b, ")", gives " ( [qty] > '5'  and " then "  [name]
                // like '%a''b%' )  ". The last row's logic is never written.
                string rowstr = string.Format(" {0} [{1}] {2} '{3}' {4} {5} ",
                    item.GetValue<string>("leftbracket"),
                    item.GetValue<string>("projectname"),
                    GetCompare(item.GetValue<string>("compare")),
                    GetCompareValue(item),
                    item.GetValue<string>("rightbracket"),
                    i == items.Count - 1 ? "" : GetLogicStr(item.GetValue<string>("logic")));
                returnstr += rowstr;
            }

            // The result is empty only when the grid saves no rows, since every row adds text.
            return returnstr;
        }

        private  string GetCompareValue(IHashObject item)
        {
            string compare =item.GetValue<string>("compare");
            // Like comparisons wrap the value in % on both sides, and in every case single quotes
            // are doubled so the value stays inside the quoted literal.
            if (ClientCommonLibrary.Common.ExtendFuc.In(compare, "相似", "不相似"))
                return  string.Format("%{0}%",item.GetValue<string>("comparevaule", "").Replace("'","''"));
            return  item.GetValue<string>("comparevaule", "").Replace("'","''");
        }

        /// <summary>
        /// 验证表格数据
        /// </summary>
        private void VerifyData()
        {
            IEnumerable<IHashObject> Items = Form.MainGrid.SaveData().Cast<IHashObject>();
            // Running totals of bracket characters; the dropdowns offer only repeated ( or ), so
            // Length is the bracket count.
            int leftcount = 0;
            int rightcount = 0;
            foreach (var item in Items)
            {
                leftcount += item.GetValue<string>("leftbracket", "").Length;
                rightcount += item.GetValue<string>("rightbracket", "").Length;
                // Checked after each row, so a closing bracket before its opening one fails at
                // once. Example: "((" then ")" then ")" gives 2, 1, 0 and passes, while ")" on the
                // first row gives -1 and fails.
                UIUtils.CheckError(leftcount - rightcount < 0, "括号不匹配，请检查。");
                // Single needs exactly one offered column whose data field equals the row's
                // projectname.
                var col = FilterGridColumns.Single(s => s.DataField == item.GetValue<string>("projectname"));
                // Number columns and the freedom14 to freedom16 fields must have a numeric
                // comparison value.
                if ((col is XWNumberColumn) || (col is XWExpressionNumberColumn) || ClientCommonLibrary.Common.ExtendFuc.In(col.DataField, "freedom14", "freedom15", "freedom16"))
                {
                    double number = 0.00;
                    // Any exception in this block, including one from the empty check, is reported
                    // with the same numbers-only message.
                    try
                    {
                        UIUtils.CheckError(String.IsNullOrEmpty(item.GetValue<string>("comparevaule")),string.Format("项目【{0}】的比较值只能输入数字。",GetColumnCaption(col)));
                        number = Convert.ToDouble(item.GetValue<double>("comparevaule"));
                    }
                    catch (Exception)
                    {
                        UIUtils.CheckError(true, string.Format("项目【{0}】的比较值只能输入数字。", GetColumnCaption(col)));
                    }
                    // Values over 100000000 are rejected, as are like and not-like comparisons on
                    // these columns.
                    UIUtils.CheckError(number > 100000000, string.Format("项目【{0}】的比较值大于系统最大值。", GetColumnCaption(col)));
                    var cp = item.GetValue<string>("compare");
                    UIUtils.CheckError(ClientCommonLibrary.Common.ExtendFuc.In(cp, "相似","不相似"), string.Format("项目【{0}】的比较方式不能选择相似或不相似。", GetColumnCaption(col)));
                }



            }
            // Totals must be equal at the end, so "((" with a single ")" fails.
            UIUtils.CheckError(!(leftcount == rightcount), "括号不匹配，请检查。");
        }

        #endregion

        #region 事件处理

        internal void DoFilterClick(object sender, EventArgs e)
        {
            VerifyData();
            // When the target grid has no pager nothing happens and the dialog stays open.
            if (FilterGrid.HasPager)
            {
                
                string filterStr = BuildFilterStr();
                // The clone of the pager's query params carries the filter flag and text into
                // Refresh, and an empty filter string turns the filter off.
                IHashObject filterDic =  FilterGrid.Pager.QueryParams.Clone();
                if (string.IsNullOrEmpty(filterStr))
                {
                    filterDic["IsGridFilter"] = false;
                    filterDic["GridFilterStr"] = "";
                }
                else
                {
                    filterDic["IsGridFilter"] = true;
                    filterDic["GridFilterStr"] = filterStr;
                }
                FilterGrid.Pager.Refresh(filterDic);
                //删除最后行的逻辑关系--为了后续保留查询条件。
                DelLastRowLogic();
                // The saved rows go back under GridData so DoLoaded can restore them next time;
                // DoOk then closes the dialog.
                PageParams["GridData"] = Form.MainGrid.SaveData();
                Form.DoOk();
            }

        }

        /// <summary>
        /// 删除最后行的逻辑关系
        /// </summary>
        private void DelLastRowLogic()
        {
            // Finds the last row that has a projectname; if no row has one, row 0 is used.
            int lastrow = 0;
            IHashObject rowdata;
            for (int i = 0; i < Form.MainGrid.RecordCount; i++)
            {
                rowdata = Form.MainGrid.GetRowData(i);
                if (rowdata != null && !String.IsNullOrEmpty(rowdata.GetValue<string>("projectname")))
                    lastrow = i;
            }
            rowdata = Form.MainGrid.GetRowData(lastrow);
            rowdata.Remove("logic");
            Form.MainGrid.ModifyRowData(lastrow, rowdata, true);
        }


        internal void DoClearClick(object sender, EventArgs e)
        {
            Form.MainGrid.Clear();
            // A blank row is appended so the grid always has a row to edit.
            Form.MainGrid.AppendRowData(new HashObject());
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.DoCancel();
        }



        /// <summary>
        /// 按回车键自动添加行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoRowEnterPress(object sender, CancelEventArgs e)
        {
            AppendRowData();
        }

        private void AppendRowData()
        {
            var item = Form.MainGrid.SelectedRowData;
            // A row is added only when the selected row is the last one and has both a field and a
            // logic value.
            if (item != null && !String.IsNullOrEmpty(item.GetValue<string>("projectname")) && !String.IsNullOrEmpty(item.GetValue<string>("logic")) && Form.MainGrid.RecordCount - 1 == Form.MainGrid.SelectedRowIndex)
            {
                // BeginInvoke defers the append until the current event has finished, and the new
                // row is then selected.
                Form.Dispatcher.BeginInvoke(() =>
                {
                    Form.MainGrid.AppendRowData(new HashObject());
                    Form.MainGrid.SelectedRowIndex = Form.MainGrid.RecordCount - 1;
                }

                );
            }
        }

        internal void DoDelRowClick(object sender, EventArgs e)
        {
            Form.MainGrid.DeleteSelectedRow();
            if (Form.MainGrid.RecordCount == 0)
                Form.MainGrid.AppendRowData(new HashObject());
        }

        internal void DoLoaded(object sender, EventArgs e)
        {
            var rows = PageParams.GetValue<IList>("GridData");
            if (rows != null && rows.Count > 0)
            {
                var rowsdata = new List<IHashObject>();
                // Only rows whose field is still offered are restored, each as a clone; if none
                // qualify, the grid gets an empty list and no blank row.
                foreach (IHashObject item in rows.Cast<IHashObject>().Where(c => this.ProjectValues.Contains(c.GetValue<string>("projectname"))).ToList())
                {
                    rowsdata.Add(item.Clone());
                }
                Form.MainGrid.DataSource = rowsdata;
            }
            else
                Form.MainGrid.AppendRowData(new HashObject());
        }

        internal void DoLogicChange(object sender, ColumnChangeEventArgs e)
        {
            // Picking a logic value can add the next row, in the same way as pressing Enter.
            AppendRowData();
        }

        #endregion
    }
}
