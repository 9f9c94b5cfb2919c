/*
 * Lets the user browse a position tree and return one or more chosen entries to the caller. Each
 * typeid extends its parent's by five characters; queryParams["parid"] holds the level being shown
 * and every reload goes through DoRefreshGrid and the grid's pager. Double-clicks, Enter-searches
 * and the OK button either drill into a row that has children or collect rows through
 * AddOneBaseInfo into retRecords, which ReturnSelectedRecords puts in the form's hidden field
 * before closing with OK. The SelectOption page parameter switches multi-select mode, which shows
 * the check and quantity columns and hides the level-up button.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;

namespace CommonClient.Selector
{
    public class PositionSelectorAction : PageAction<PositionSelectorForm, CommonServer.Selector.Proxy.PositionSelectorServiceProxy>
    {
        /// <summary>
        /// Looked up by the name "grid" in Initialize; null until then, which DoGetRowNo guards
        /// against.
        /// </summary>
        protected Galbenia.Windows.Controls.XWGrid grid;
        /// <summary>
        /// Query sent on each refresh: parid is the parent level shown, filterStr and searchstring
        /// carry the trimmed search text, and isFilter is true only while DoFilterClick refreshes.
        /// </summary>
        protected Carpa.Collections.HashObject queryParams;
        protected List<ClientCommonLibrary.Common.BaseSelectOption> selectOption;
        /// <summary>
        /// Set by ShowMutiSelect from the check column's visibility; stays false when the grid has
        /// no "checked" column.
        /// </summary>
        protected bool useMutiSelect = false;
        /// <summary>
        /// Entries handed back to the caller; AddOneBaseInfo appends, while DoSureClick and
        /// DoSelectAll start a new list.
        /// </summary>
        protected List<ClientCommonLibrary.Common.BaseInfo> retRecords = new List<ClientCommonLibrary.Common.BaseInfo>();

        public PositionSelectorAction(PositionSelectorForm form)
            : base(form)
        {}
        public PositionSelectorAction()
            : base()
        { }
        protected override PositionSelectorForm CreateForm()
        {
            return GamlReader.LoadForm<PositionSelectorForm>("Selector/PositionSelector.gaml");
        }
        #region 初始化
        public override void Initialize()
        {
            // The base initialization runs first, so the lookups below see the loaded form and
            // page parameters.
            base.Initialize();
            this.grid = (Galbenia.Windows.Controls.XWGrid)Form.FindControl("grid");
            this.queryParams = new HashObject();
            // "00000" is the starting level and the value GetParTypeId falls back to;
            // DoRefreshGrid keeps the level-up button disabled while it is current.
            this.queryParams["parid"] = "00000";
            this.selectOption = PageParams.ContainsKey("SelectOption") ? (List<ClientCommonLibrary.Common.BaseSelectOption>)PageParams["SelectOption"] : new List<ClientCommonLibrary.Common.BaseSelectOption>();
            this.Form.lblCondition.Text = (this.Form.DataSource as HashObject).GetValue<string>("Condition", "");
            this.Form.lblCondition.Hint = this.Form.lblCondition.Text;
            // The exact-match box mirrors system setting 119 from the service; DoCheckMatchClick
            // writes changes back.
            this.Form.chkMatch.IsChecked = this.Service.GetSysCon(119);
            this.Form.KeyDown += new System.Windows.Input.KeyEventHandler(this.DoFormKeyDown);
            // Must come after selectOption is assigned, because it reads the options.
            this.ShowMutiSelect();
            Form.grid.AfterDataBind += new EventHandler(grid_AfterDataBind);
            this.grid.SelectionChanged += new EventHandler(grid_SelectionChanged);
        }
        // 选择行变化
        void grid_SelectionChanged(object sender, EventArgs e)
        {
            this.GetFullPath(this.grid.SelectedRowData);
        }
        // 重绑定情况
        void grid_AfterDataBind(object sender, EventArgs e)
        {
            this.GetFullPath(this.grid.SelectedRowData);
        }
        // 关闭窗口
        internal void DoCloseClick(object sender, EventArgs e)
        {
            this.Form.DoCancel();
        }
        /// <summary>
        /// Escape with an empty search box and an enabled level-up button goes up one level; in
        /// every other case it cancels the form.
        /// </summary>
        private void DoFormKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                if (String.IsNullOrEmpty(Form.edtSearch.Text.Trim()) && Form.btnPreLevel.IsEnabled)
                {
                    this.Form.btnPreLevel.DoClick();
                }
                else
                    this.Form.DoCancel();
            }
        }
        /// <summary>
        /// Multi-select turns on the check, input-quantity, other-quantity and quantity columns,
        /// the footer and editing, and hides the level-up button; the select-all button follows the
        /// AllSelect option.
        /// </summary>
        private void ShowMutiSelect()
        {
            if (this.Form.grid.FindColumn("checked") != null)
            {
                this.Form.grid.FindColumn("checked").IsVisible = this.selectOption.Contains(ClientCommonLibrary.Common.BaseSelectOption.MutiSelect);
                this.useMutiSelect = this.Form.grid.FindColumn("checked").IsVisible;
                this.Form.grid.FindColumn("inputqty").IsVisible = useMutiSelect;
                this.Form.grid.FindColumn("qtyother").IsVisible = useMutiSelect;
                this.Form.grid.FindColumn("qty").IsVisible = useMutiSelect;
                this.Form.grid.ShowFooter = useMutiSelect;
                this.grid.IsReadOnly = !useMutiSelect;
                // 默认显示上级按钮
                this.Form.btnPreLevel.IsVisible = !useMutiSelect;
                this.Form.btnSelectAll.IsVisible = this.selectOption.Contains(ClientCommonLibrary.Common.BaseSelectOption.AllSelect);
            }
        }
        protected bool CheckSelectedItemNull()
        {
            if (this.useMutiSelect)
                return this.grid.SelectedItems.Count == 0;
            else
                return this.grid.SelectedRowData == null;
        }
        #endregion
        #region 按钮事件
        /// <summary>
        /// Nothing happens on an empty grid; otherwise it passes true to UIUtils.CheckError, with
        /// the message, when CheckSelectedItemSonnum rejects the selection.
        /// </summary>
        internal void DoSureClick(object sender, EventArgs e)
        {
            if (this.grid.RecordCount == 0)
                return;

            UIUtils.CheckError(!this.CheckSelectedItemSonnum(), "不能选择一类货位。");

            retRecords = new List<ClientCommonLibrary.Common.BaseInfo>();
            if (this.useMutiSelect)
            {
                // With no checked rows, the current row is returned instead.
                if (this.grid.SelectedItems.Count == 0)
                    AddOneBaseInfo(this.grid.SelectedRowData);
                else
                {
                    for (int i = 0; i < this.grid.SelectedItems.Count; i++)
                    {
                        AddOneBaseInfo((Carpa.Collections.IHashObject)this.grid.SelectedItems[i]);
                    }
                }
            }
            else
            {
                AddOneBaseInfo(this.grid.SelectedRowData);
            }
            ReturnSelectedRecords();
        }
        /// <summary>
        /// Rows with children get an asterisk after their number, e.g. "3" shows as "3*".
        /// </summary>
        internal void DoGetRowNo(object sender, DataGridGetRowNoEventArgs e)
        {
            if (this.grid == null) return;
            if (e.RowData != null && CheckSonnum(e.RowData))
            {
                e.RowNo = string.Format("{0}*", e.RowNo);
            }
        }
        protected bool CheckSonnum(Carpa.Collections.IHashObject row)
        {
            // A null row, or one without a sonnum field, counts as having no children.
            return row != null && row.ContainsKey("sonnum") && row.GetValue<int>("sonnum") > 0;
        }
        /// <summary>
        /// Returns false when the selection holds a row with children: any checked row (or the
        /// current row if none is checked) in multi-select mode, or the current row in single mode
        /// unless the SelectChildNode option is set.
        /// </summary>
        protected bool CheckSelectedItemSonnum()
        {
            if (this.useMutiSelect)
            {
                //需查下层的颜色都要一样,判断到有一个不一样则结束
                if (this.grid.SelectedItems.Count == 0 && CheckSonnum(this.grid.SelectedRowData))
                    return false;
                for (int i = 0; i < this.grid.SelectedItems.Count; i++)
                {
                    if (CheckSonnum((Carpa.Collections.IHashObject)this.grid.SelectedItems[i]))
                        return false;
                }
            }
            else 
            {
                if (!this.selectOption.Contains(ClientCommonLibrary.Common.BaseSelectOption.SelectChildNode))
                    if (CheckSonnum(this.grid.SelectedRowData))
                        return false;
            }
            return true;
        }
        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            // 如果查询结果为空则返回
            if (this.Form.grid.DataSource.Count == 0) return;

            Carpa.Collections.IHashObject row = this.grid.SelectedRowData;
            // parid is moved to the clicked row before the check, so a row with children is
            // reloaded as the new level.
            this.queryParams["parid"] = row.GetValue<string>("typeid");
            if (CheckSonnum(row))
            {
                DoRefreshGrid();
            }
            else
            {   
                // 多选处理
                if (this.useMutiSelect)
                {
                    UIUtils.CheckError(!this.CheckSelectedItemSonnum(), "不能选择一类货位。");

                    for (int i = 0; i < this.grid.SelectedItems.Count; i++)
                    {
                        AddOneBaseInfo((Carpa.Collections.IHashObject)this.grid.SelectedItems[i]);
                    }
                    // 如果没有选择,则将鼠标双击的行数据作为选择结构
                    if (this.grid.SelectedItems.Count == 0)
                        AddOneBaseInfo(row);
                }
                else
                {
                    AddOneBaseInfo(this.grid.SelectedRowData);
                }
                ReturnSelectedRecords();
            }
        }
        /// <summary>
        /// Builds a Ptype from the row, taking the id from the grid's TypeIdField and the returned
        /// quantity from inputqty, with "" and 0 where usercode or sonnum are absent.
        /// </summary>
        protected virtual void AddOneBaseInfo(Carpa.Collections.IHashObject row)
        {
            ClientCommonLibrary.Common.Ptype info = new ClientCommonLibrary.Common.Ptype();
            info.SetInitialValue(row);
            info.TypeId = row.GetValue<string>(this.grid.TypeIdField, "");
            info.FullName = row["fullname"].ToString();
            info.UserCode = row.GetValue<string>("usercode", "");
            info.SonNum = row.GetValue<int>("sonnum");
            info.Qty = row.GetValue<Double>("inputqty");
            this.retRecords.Add(info);
        }
        public void ReturnSelectedRecords()
        {
            // The caller reads the list from this hidden field once the form closes with OK.
            Form.retRecords.Value = retRecords;
            Form.DoOk();
        }

        /// <summary>
        /// 刷新表格
        /// </summary>
        /// <param name="onSucceed">更新成功后的回调</param>
        private void DoRefreshGrid(System.Action onSucceed = null)
        {
            // The level-up button stays disabled until the refresh callback sets it again.
            Form.btnPreLevel.IsEnabled = false;
            // The trimmed search text is sent under both filterStr and searchstring.
            queryParams["filterStr"] = queryParams["searchstring"] = this.Form.edtSearch.Text.Trim();
            this.grid.Pager.Refresh(this.queryParams, () =>
            {
                // Enabled only below the starting level with no search text, e.g. parid "00001"
                // and an empty box enable it, while any search text disables it.
                Form.btnPreLevel.IsEnabled = (this.queryParams["parid"]).ToString() != "00000" && string.IsNullOrEmpty((this.queryParams["filterStr"]).ToString());
                // onSucceed runs after the button state is set, inside the pager callback.
                if (onSucceed != null) onSucceed();
            });

            Form.grid.Focus();
        }
        private void SetColumnAllowHide(string cName)
        {
            // A column that is not found is ignored.
            Galbenia.Windows.Controls.Column column = this.Form.grid.FindColumn(cName);
            if (column != null) column.AllowHide = false;
        }
        /// <summary>
        /// 返回上级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBtnPreLevelClick(object sender, EventArgs e)
        {
            string typeId = queryParams["parid"].ToString();
            queryParams["parid"] = GetParTypeId(typeId);
            DoRefreshGrid(() =>
                {
                    int index = this.LocateRow("typeid", typeId);
                    if (index >= 0) this.grid.SelectedRowIndex = index;
                });
        }
        /// <summary>
        /// 定位行
        /// </summary>
        /// <param name="fieldName">字段名</param>
        /// <param name="value">查找值</param>
        private int LocateRow(string fieldName,string value)
        {
            int resultrow = -1;
            if (string.IsNullOrEmpty(fieldName)) return resultrow;
            if (this.grid.DataSource.Count == 0) return resultrow;

            for (int i = 0; i < this.grid.RowCount; i++)
            {
                Carpa.Collections.IHashObject r = this.grid.GetRowData(i);
                if (r == null) continue;
                if (r.ContainsKey(fieldName) && r.GetValue<string>(fieldName) == value)
                {
                    resultrow = i;
                    break;
                }
            }
            return resultrow;
        }
        /// <summary>
        /// Drops the last five characters, e.g. "0000100002" becomes "00001"; any id of five
        /// characters or fewer, such as "00001", becomes "00000".
        /// </summary>
        private string GetParTypeId(string typeid)
        {
           
            if (typeid.Length > 5)
                typeid = typeid.Substring(0, typeid.Length - 5);
            else if (typeid != "00000")
                typeid = "00000";

            return typeid;
        }
        /// <summary>
        /// 得到货位的全称
        /// </summary>
        protected void GetFullPath(Carpa.Collections.IHashObject hash)
        {
            if (this.useMutiSelect) return;
            Galbenia.Windows.Controls.Label lbl = this.Form.lblCondition;
            if (lbl != null)
            {
                if (hash == null)
                {
                    lbl.Text = "";
                }
                else if (!string.IsNullOrEmpty("position"))
                {
                    string typeid = hash.GetValue<string>("typeid");
                    if (string.IsNullOrEmpty(typeid))
                    {
                        lbl.Text = "";
                        return;
                    }

                    string fullname = "";
                    string getField = "psfullname";

                    string linFullName;
                    // Stops once fewer than five characters are left.
                    while (typeid.Length >= 5)
                    {
                        linFullName = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("position", getField, typeid);
                        if (string.IsNullOrEmpty(fullname))
                            fullname = linFullName;
                        else fullname = string.Format("{0}\\{1}", linFullName, fullname);
                        typeid = typeid.Substring(0, typeid.Length - 5);
                    }
                    lbl.Text = fullname;
                }
                else
                {
                    lbl.Text = hash.GetValue<string>("fullname");
                }
              
            }
        }
        #endregion
        /// <summary>
        /// 行键入事件
        /// </summary>
        internal void OnRowKeyDown(object sender, DataGridRowKeyDownEventArgs e)
        {
        }

        internal void OnQtyChanged(object sender, ColumnChangeEventArgs e)
        {
            Carpa.Collections.HashObject hash = e.RowData as Carpa.Collections.HashObject;

            // Values above 100000000 or below 0 are replaced by 0.
            if (System.Convert.ToDouble(e.Value) > 100000000 || System.Convert.ToDouble(e.Value) < 0)
                e.Value = 0;
        }

        internal void DoBtnSelectAllClick(object sender, EventArgs e)
        {
            // The list is replaced by the single whole-range entry and returned at once.
            DoSelectAll();
            ReturnSelectedRecords();
        }
        /// <summary>
        /// 全选
        /// </summary>
        protected virtual void DoSelectAll()
        {
            this.retRecords = new List<ClientCommonLibrary.Common.BaseInfo>();
            ClientCommonLibrary.Common.BaseInfo info = new ClientCommonLibrary.Common.BaseInfo();
            info.TypeId = "00000";
            // The title loses its spaces, "类型", "1" and "2", e.g. "X类型 1" gives "全部X".
            info.FullName = string.Format("全部{0}", Form.Title.Replace(" ", "").Replace("类型", "").Replace("1","").Replace("2",""));
            this.retRecords.Add(info);  
        }
        /// <summary>
        /// 输入数值变化多少件处理
        /// </summary>
        internal void DoInputQtychange(object sender, ColumnChangeEventArgs e)
        {
            Carpa.Collections.HashObject hash = e.RowData as Carpa.Collections.HashObject;

            // Only the magnitude is limited here, so negative values within range are kept.
            if (Math.Abs(System.Convert.ToDouble(e.Value)) > 100000000)
                e.Value = 0;
        }
        /// <summary>
        /// 切换选择变化
        /// </summary>
        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            // Checking a row with no input quantity fills it from its qty, e.g. inputqty 0 and qty
            // 5 become inputqty 5; unchecking changes nothing.
            if ((bool)e.Value)
            {
                if (((Carpa.Collections.HashObject)e.RowData).GetValue<double>("inputqty", 0) == 0
                    && ((Carpa.Collections.HashObject)e.RowData).GetValue<double>("qty") > 0)
                    ((Carpa.Collections.HashObject)e.RowData)["inputqty"] = ((Carpa.Collections.HashObject)e.RowData).GetValue<double>("qty");

                // The changed row is written back so the grid shows the new inputqty.
                grid.ModifyRowData(e.RowIndex, e.RowData, true);
            }
        }
        /// <summary>
        /// 查找或筛选
        /// </summary>
        internal void DoFilterClick(object sender, EventArgs e)
        {
            queryParams["isFilter"] = true;
            // An empty search box also returns to the starting level.
            if (string.IsNullOrEmpty(Form.edtSearch.Text.Trim())) queryParams["parid"] = "00000";
            DoRefreshGrid();
            queryParams["isFilter"] = false;
        }
        /// <summary>
        /// 表单加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnFormLoaded(object sender, EventArgs e)
        {
            // When the form was opened by Enter with a search string (filterStr preferred over
            // searchstring) and exactly one row came back, that row is handled at once as if
            // chosen.
            if (this.PageParams.ContainsKey("isEnter") && this.PageParams.GetValue<bool>("isEnter"))
            {
                string searchString = this.PageParams.ContainsKey("filterStr") ? this.PageParams.GetValue<string>("filterStr").Trim() :  this.PageParams.GetValue<string>("searchstring","").Trim();

                if (searchString != string.Empty && this.grid.DataSource.Count == 1)
                    this.DoOneBaseInfo((Carpa.Collections.IHashObject)this.grid.DataSource[0]);
            }
        }
        /// <summary>
        /// 如果时回车查询，当查询结构时一个时处理
        /// </summary>
        public void DoOneBaseInfo(Carpa.Collections.IHashObject row)
        {
            if (CheckSonnum(row))
            {
                // This writes "parid", which is the key DoRefreshGrid's callback and
                // the other handlers read.
                queryParams["parid"] = row.GetValue<string>(this.grid.TypeIdField, "");
                DoRefreshGrid();
            }
            else
            {
                CheckSelectedItemSonnum();
                // 结构多选处理
                // 多选处理
                if (this.useMutiSelect)
                {
                    for (int i = 0; i < this.grid.SelectedItems.Count; i++)
                    {
                        AddOneBaseInfo((Carpa.Collections.IHashObject)this.grid.SelectedItems[i]);
                    }
                    // 如果没有选择,则将鼠标双击的行数据作为选择结构
                    if (this.grid.SelectedItems.Count == 0) AddOneBaseInfo(row);
                }
                else
                {
                    AddOneBaseInfo(row);
                }

                ReturnSelectedRecords();
            }
        }
        internal void DoTextEnterPress(object sender, EnterPressEventArgs e)
        {
            // Enter in the search box runs the same search as the search button.
            DoFilterClick(sender, e);
        }
        /// <summary>
        /// 完全匹配
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoCheckMatchClick(object sender, EventArgs e)
        {
            // Senders other than a check box are ignored.
            if (!(sender is CheckBox)) return;

            this.Service.SetSysCon(119, (sender as CheckBox).IsChecked);
        }
    }
}
