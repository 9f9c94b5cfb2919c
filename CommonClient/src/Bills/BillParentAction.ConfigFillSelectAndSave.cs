/*
 * Part of the bill page's base action. It loads layout and data, handles column edits and
 * selectors, and saves or deletes the bill. InternalLoadBillConfig copies server settings into the
 * titles and columns held in FBills. CreateBillControls keeps the loaded header in FBills and the
 * whole result in FBillData; FillBillControl and FillBillGrid then show them, so FillBillGrid must
 * run after CreateBillControls. SaveBill goes the other way: it gathers form data and grid rows,
 * builds XML through FBillXml, sends it to the server, and hands the reply to ProcessSaveRetData
 * or ProcessModifyRetData.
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
    /// 单据的核心：单据配置的加载、单据数据的填充、表格列的选择与改变、存盘与删除、打开前的检查
    /// </summary>
    public abstract partial class BillParentAction<TForm, TService>
    {
        /// <summary>
        /// 单据气泡提示的起始文字（GetPopTipText 的各过程在其后追加）
        /// </summary>
        protected string ARSResultStr = string.Empty;

        /// <summary>
        /// 单据的审核状态
        /// </summary>
        protected TBillAuditState BillAuditState;

        #region 打开前检查
        /// <summary>
        /// 打开关联单据前（窗体载入之前，只有页面参数）：参数指明的单据还在时才打开（GetBillTimeStamp 查不到它即已被删除）
        /// </summary>
        bool ICheckFormCanOpen.CheckFormCanOpen()
        {
            // A page without a positive vchcode, such as a new bill, opens without asking the
            // server.
            int vchcode = PageParams.GetValue<int>("vchcode");
            if (vchcode <= 0) return true;
            // realvchtype wins over vchtype whenever it is present and nonzero.
            int vchtype = PageParams.GetValue<int>("realvchtype", 0);
            if (vchtype == 0) vchtype = PageParams.GetValue<int>("vchtype");
            try
            {
                // Any exception raised inside this try, including one from the server call, ends
                // in the catch, which reports the bill as in use and refuses to open it.
                UIUtils.CheckError(Service.GetBillTimeStamp(vchcode, vchtype) == 0, "单据已被删除或更改，不能继续。");
                return true;
            }
            catch
            {
                // The message names the bill by its billnumber page parameter, or by the vchcode
                // when that parameter is missing.
                MessageBox.Show(string.Format("[{0}]正被使用...", PageParams.GetValue<string>("billnumber", vchcode.ToString())));
                return false;
            }
        }
        #endregion

        #region 单据配置
        /// <summary>
        /// 以服务器的单据配置（GetBillGridConifg/RefreshBillConfig：titleData 表头、detailData 表体、IsTotalUpFreeDomNN）填单据的表头与表体设置
        /// </summary>
        protected virtual void InternalLoadBillConfig(IHashObject config)
        {
            // A null config leaves every current setting untouched.
            if (config == null) return;

            IList titles = config.GetValue<IList>("titleData");
            if (titles != null)
            {
                foreach (IHashObject row in titles)
                {
                    TBillTitleProperty order = (TBillTitleProperty)row.GetValue<int>("titleorder");
                    BillTitle title;
                    // Only titles that FBills already holds are updated; a titleorder it lacks is
                    // skipped, so the config cannot add new titles.
                    if (!FBills.BillTitles.TryGetValue(order, out title)) continue;
                    title.titleOrder = order;
                    title.dataType = row.GetValue<int>("datatype");
                    title.stringNo = row.GetValue<int>("stringno");
                    title.displayName = row.GetValue<string>("displayname");
                    title.visible = row.GetValue<bool>("visible");
                    title.enabled = row.GetValue<bool>("enabled");
                    title.readOnly = row.GetValue<bool>("readonly");
                    title.required = row.GetValue<bool>("required");
                    title.btnVisible = row.GetValue<bool>("btnvisible");
                }
            }

            IList details = config.GetValue<IList>("detailData");
            if (details != null)
            {
                // dataarea 0, 1 and 2 are the main, other and process grids (TDataArea); each row sets
                // the field its CMxwColumnNo names, and CreateDynamicGrid then places the fields by
                // their column order.
                foreach (IHashObject row in details)
                {
                    int area = row.GetValue<int>("dataarea");
                    if (area < 0 || area > 2) continue;
                    TBillColumnNumField field = (TBillColumnNumField)row.GetValue<int>("cmxwcolumnno");
                    Dictionary<TBillColumnNumField, BillColumn> fields = area == 0 ? FBills.BillMainFields : area == 1 ? FBills.BillOtherFields : FBills.BillProcessFields;
                    BillColumn column;
                    // A column number that the chosen area's field table lacks is skipped in the
                    // same way.
                    if (!fields.TryGetValue(field, out column)) continue;
                    column.xwColumnNo = field;
                    column.columnOrder = row.GetValue<int>("columnorder");
                    column.szDataBaseName = row.GetValue<string>("fieldname");
                    column.sysCaption = row.GetValue<string>("columnname");
                    column.columnCaption = row.GetValue<string>("displayname");
                    column.visible = row.GetValue<bool>("visible");
                    column.readOnly = row.GetValue<bool>("readonly");
                    // required is stored inverted: a required column gets allowNull false.
                    column.allowNull = !row.GetValue<bool>("required");
                    column.canset = row.GetValue<bool>("canset");
                    column.cannotprint = row.GetValue<bool>("cannotprint");
                }
            }

            // These flags are read outside the null checks on the two lists, so a config without
            // titleData or detailData still sets them.
            FBills.IsTotalUpFreeDom01 = config.GetValue<bool>("IsTotalUpFreeDom01");
            FBills.IsTotalUpFreeDom02 = config.GetValue<bool>("IsTotalUpFreeDom02");
            FBills.IsTotalUpFreeDom03 = config.GetValue<bool>("IsTotalUpFreeDom03");
            FBills.IsTotalUpFreeDom04 = config.GetValue<bool>("IsTotalUpFreeDom04");
            FBills.IsTotalUpFreeDom05 = config.GetValue<bool>("IsTotalUpFreeDom05");
            FBills.IsTotalUpFreeDom06 = config.GetValue<bool>("IsTotalUpFreeDom06");
            FBills.IsTotalUpFreeDom07 = config.GetValue<bool>("IsTotalUpFreeDom07");
            FBills.IsTotalUpFreeDom08 = config.GetValue<bool>("IsTotalUpFreeDom08");
            FBills.IsTotalUpFreeDom09 = config.GetValue<bool>("IsTotalUpFreeDom09");
            FBills.IsTotalUpFreeDom10 = config.GetValue<bool>("IsTotalUpFreeDom10");
            FBills.IsTotalUpFreeDom14 = config.GetValue<bool>("IsTotalUpFreeDom14");
            FBills.IsTotalUpFreeDom15 = config.GetValue<bool>("IsTotalUpFreeDom15");
            FBills.IsTotalUpFreeDom16 = config.GetValue<bool>("IsTotalUpFreeDom16");
        }

        /// <summary>
        /// 表格的列设置：主表格、辅表格，其余是工序表格
        /// </summary>
        protected Dictionary<int, BillColumn> GetBillColumns(CMXWGrid grid)
        {
            // The grids are compared by reference. Any grid other than the main and other grids,
            // including null, gets the process columns.
            if (grid == billMainGrid) return FBills.BillMainColumns;
            if (grid == billOtherGrid) return FBills.BillOtherColumns;
            return FBills.BillProcessColumns;
        }

        /// <summary>
        /// 右键菜单“单据格式配置”：打开本单据类型的单据格式配置（IndustryTrade 的 VchGridConfig，改过时其 PageParams 的 modified 为 true），关闭后按新配置刷新
        /// </summary>
        protected virtual void DoBillConfig(object sender, EventArgs e)
        {
            IHashObject pageParams = new HashObject();
            // The config page gets realvchtype, the same type that RefreshBillConfigByForm reloads
            // with, so the edited layout and the reloaded one match.
            pageParams["vchtype"] = FBills.realvchtype;
            pageParams["powerdetail"] = PageParams.GetValue<string>("powerdetail", string.Empty);
            Form form = PageManager.ShowModal("IndustryTrade/SysMaintainManage/BusinessManage/VchGridConfig.gaml", pageParams);
            // The reload is tied to the Closed event, so it reads the modified flag the config
            // page left in its own PageParams.
            form.Closed += delegate { RefreshBillConfigByForm(form); };
        }

        /// <summary>
        /// 单据格式配置窗体改过配置（PageParams 的 modified）时重新载入配置并刷新表头
        /// </summary>
        protected void RefreshBillConfigByForm(Form form)
        {
            // An unchanged config skips the server round trip and the refresh.
            if (!form.PageParams.GetValue<bool>("modified", false)) return;
            // The config is reloaded first; the user-defined controls and button states that
            // depend on it are rebuilt next, and the subclass hook runs last.
            InternalLoadBillConfig(Service.RefreshBillConfig(FBills.realvchtype));
            SetUserDefinedControl();
            SetButtonEnable();
            AfterResetBillConfig();
        }

        /// <summary>
        /// 单据配置重新载入之后
        /// </summary>
        protected virtual void AfterResetBillConfig()
        {
        }
        #endregion

        #region 填充单据
        /// <summary>
        /// 载入的单据数据（LoadBill 的 ndxData 表头，details、details2、details3 表体）：表头放进 FBills，表体留给 FillBillGrid
        /// </summary>
        protected virtual void CreateBillControls(IHashObject billData)
        {
            IList ndx = billData.GetValue<IList>("ndxData");
            // Only the first ndxData row is the header. With none, an empty hash is used, so later
            // reads get their defaults instead of a null header.
            FBills.HBillMain = ndx != null && ndx.Count > 0 ? (IHashObject)ndx[0] : new HashObject();
            // HBillTitle and HBillMain are the same object, so a change made through one shows
            // through the other.
            FBills.HBillTitle = FBills.HBillMain;
            // FillGrid reads its rows from this field, so grids filled before this call would bind
            // empty lists.
            FBillData = billData;
        }

        private IHashObject FBillData;                     // 最近载入的单据数据

        /// <summary>
        /// 以单据表头的数据填表头控件（按控件绑定的字段）；clear 时先清空
        /// </summary>
        protected virtual void FillBillControl(bool clear)
        {
            if (clear) Form.DataController.Data.Clear();
            // Every header key is pushed into the form's data controller, whether or not a control
            // binds to it.
            foreach (KeyValuePair<string, object> pair in FBills.HBillMain)
                Form.DataController.SetValue(pair.Key, pair.Value);
            // A header without a number keeps the text that is already shown.
            if (billNumberEdit != null) billNumberEdit.Text = FBills.HBillMain.GetValue<string>("number", billNumberEdit.Text);
            if (billDateEdit != null)
            {
                string date = FBills.HBillMain.GetValue<string>("date", billDateEdit.Text);
                DateTime parsed;
                // A date that parses is rewritten as yyyy-MM-dd, which drops any time part; text
                // that does not parse is shown unchanged.
                if (DateTime.TryParse(date, out parsed)) date = parsed.ToString("yyyy-MM-dd");
                billDateEdit.Text = date;
                // BillOldBillInfo keeps the date, number and timestamp as they were loaded;
                // SaveBill sends obTimeStamp back with the save.
                BillOldBillInfo.obDate = date;
            }
            BillOldBillInfo.obNumber = billNumberEdit == null ? string.Empty : billNumberEdit.Text;
            // pubufts is the header's timestamp field; without it the previous timestamp is kept.
            BillOldBillInfo.obTimeStamp = FBills.HBillMain.GetValue<int>("pubufts", BillOldBillInfo.obTimeStamp);
        }

        /// <summary>
        /// 以表体数据填各表格：LoadBill 的 details（明细）、details2、details3（服务器的 BillsManage 放的第二、第三组行）依次是主表格、辅表格、工序表格的行
        /// </summary>
        protected virtual void FillBillGrid()
        {
            FillGrid(billMainGrid, "details");
            FillGrid(billOtherGrid, "details2");
            FillGrid(billProcessGrid, "details3");
            // The detail list view is bound only when a process grid exists.
            if (billProcessGrid != null) DetailListViewController.CurrentGrid = new DetailListView(billProcessGrid);
        }

        /// <summary>
        /// Binds one grid to the list stored under key in FBillData; a page without that grid skips
        /// it.
        /// </summary>
        private void FillGrid(CMXWGrid grid, string key)
        {
            if (grid == null) return;
            // A missing key, or no loaded data, binds an empty list, which clears the grid.
            IList rows = (FBillData == null ? null : FBillData.GetValue<IList>(key)) ?? new List<IHashObject>();
            // onModifyClicking is raised only while the rows are bound, and finally resets it even
            // if binding throws.
            onModifyClicking = true;
            try
            {
                grid.DataSource = rows;
                grid.Refresh();
            }
            finally
            {
                onModifyClicking = false;
            }
        }

        /// <summary>
        /// 表尾合计：表格绑定数据时已按 SummaryKind 合计；clear 时清为 0
        /// </summary>
        protected virtual void FillBillSumData(bool clear)
        {
            // Without clear this does nothing, since the grids compute their sums when bound.
            if (!clear) return;
            // The three grids are handled in turn, and absent ones are skipped; only columns that
            // have a summary kind are reset to 0.
            foreach (CMXWGrid grid in new[] { billMainGrid, billOtherGrid, billProcessGrid })
            {
                if (grid == null) continue;
                foreach (Column column in grid.Columns)
                    if (column.SummaryKind != ColumnSummaryKind.None) column.SummaryValue = 0;
            }
        }

        /// <summary>
        /// 单据的序列号载入（serialnos：guid、serialno、comment）
        /// </summary>
        protected virtual void LoadBillSecretInfo(IList serialNos)
        {
            if (serialNos == null) return;
            foreach (IHashObject row in serialNos)
            {
                TBillSerialNo serialNo = new TBillSerialNo
                {
                    Guid = row.GetValue<string>("guid"),
                    SerialNo = row.GetValue<string>("serialno"),
                    Comment = row.GetValue<string>("comment")
                };
                List<TBillSerialNo> list;
                // Serial numbers are grouped by the row guid they belong to; the first number for
                // a guid creates that guid's list.
                if (!FBillSerialNo.TryGetValue(serialNo.Guid, out list))
                    FBillSerialNo[serialNo.Guid] = list = new List<TBillSerialNo>();
                // A serial number already listed for the same guid is not added again: two rows
                // for guid A with serial S1 keep one entry.
                if (!list.Exists(s => s.SerialNo == serialNo.SerialNo)) list.Add(serialNo);
            }
        }

        /// <summary>
        /// 序列号表格显示表格选中行（或给定行）的序列号
        /// </summary>
        protected void SetSerialGrid(CMXWGrid grid, CMXWGrid serialGrid)
        {
            SetSerialGrid(grid, serialGrid, grid.SelectedRowData);
        }

        protected void SetSerialGrid(CMXWGrid grid, CMXWGrid serialGrid, IHashObject rowData)
        {
            if (serialGrid == null) return;
            List<IHashObject> rows = new List<IHashObject>();
            // The guid column's field name comes from the grid's CMVchNumbers; an empty name means
            // no serials are shown.
            string guidField = grid.CMVchNumbers[TBillColumnNumField.guid].szDataBaseName;
            List<TBillSerialNo> list;
            // With no row, no guid field or no stored list, rows stays empty, so the serial grid
            // is cleared instead of still showing the previous row's numbers.
            if (rowData != null && !string.IsNullOrEmpty(guidField)
                && FBillSerialNo.TryGetValue(rowData.GetValue<string>(guidField, string.Empty), out list))
            {
                foreach (TBillSerialNo serialNo in list)
                {
                    IHashObject row = new HashObject();
                    row["serialno"] = serialNo.SerialNo;
                    row["comment"] = serialNo.Comment;
                    rows.Add(row);
                }
            }
            serialGrid.DataSource = rows;
            serialGrid.Refresh();
        }
        #endregion

        #region 表格列的改变
        /// <summary>
        /// 选择列的文字改了（手工输入）：单据已修改；文字清空时同一选择（TypeName）的其他列一起清空
        /// </summary>
        public virtual void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            Column column = sender as Column;
            if (column == null || e.RowData == null) return;
            // Clearing a selector column's text also clears every other column of the same
            // TypeName in that row, so a name cannot stay behind next to a blank code. A column
            // without a TypeName clears only itself.
            if ((e.Value == null || string.IsNullOrEmpty(e.Value.ToString())) && !string.IsNullOrEmpty(column.TypeName))
            {
                foreach (Column other in column.OwningGrid.Columns)
                {
                    if (other != column && other.TypeName == column.TypeName)
                        e.RowData[other.DataField] = string.Empty;
                }
            }
            // The edit then goes on to DoDataChange like any other change.
            DoDataChange(sender, e);
        }

        /// <summary>
        /// 列 field 在 e.RowIndex 行（小于 0 时是按 e.Key 条码找到的行，再没有时新加一行）改为 e.Value，如同用户输入：引发列的 Change（单价、数量、金额的重算）
        /// </summary>
        protected void DoColumnChange(FieldProperties field, GridCellDataChangeEventArgs e)
        {
            // The other grid is used when the page has one; otherwise the main grid is.
            CMXWGrid grid = billOtherGrid ?? billMainGrid;
            Column column = grid.FindColumn(field.DataField);
            if (column == null) return;
            int rowIndex = e.RowIndex;
            // With no row index, the row whose barcode equals e.Key is used.
            if (rowIndex < 0 && !string.IsNullOrEmpty(e.Key)) rowIndex = grid.CMFindSame("barcode", e.Key);
            // When neither the index nor the barcode finds a row, a new row carrying e.Key as its
            // barcode is appended and its index used. This also happens when the key is empty.
            if (rowIndex < 0)
            {
                IHashObject row = grid.CreateRowData();
                row["barcode"] = e.Key;
                rowIndex = grid.AppendRowData(row, true);
            }
            column.SetValue(rowIndex, e.Value);
        }

        /// <summary>
        /// 还没加进表格的辅表格新行：它的字段取新值
        /// </summary>
        protected void DoColumnChange(BillOtherGridRow row)
        {
            // Only the pending row's data changes; the grid is not touched until that row is
            // appended.
            row.GetRowMainData()[row.FieldName] = row.Value;
            Modified = true;
        }
        #endregion

        #region 选择列
        /// <summary>
        /// 表格选择列打开选择器前：选择器带上单据类型与单据日期
        /// </summary>
        public virtual void DoMainGridSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            SelectorColumn column = sender as SelectorColumn;
            // SelectorPageParams is written in place, so both the real and the page vchtype reach
            // the selector that opens next, along with the date text as typed.
            column.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            column.SelectorPageParams["billdate"] = billDateEdit.Text;
            column.SelectorPageParams["vchtype"] = FBills.vchtype;
        }

        /// <summary>
        /// The W, D, E, E2 and M type columns add nothing beyond the common parameters.
        /// </summary>
        public virtual void DoMainGridWtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            DoMainGridSelectorColumnInit(sender, e);
        }

        public virtual void DoMainGridDtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            DoMainGridSelectorColumnInit(sender, e);
        }

        public virtual void DoMainGridEtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            DoMainGridSelectorColumnInit(sender, e);
        }

        public virtual void DoMainGridEtype2SelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            DoMainGridSelectorColumnInit(sender, e);
        }

        public virtual void DoMainGridMtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            DoMainGridSelectorColumnInit(sender, e);
        }

        /// <summary>
        /// 往来单位列：选择器带上表头的往来单位
        /// </summary>
        public virtual void DoMainGridBtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            DoMainGridSelectorColumnInit(sender, e);
            (sender as SelectorColumn).SelectorPageParams["btypeid"] = GetTitleValue(TBillTitleProperty.btypeid);
        }

        /// <summary>
        /// 仓库列：选择器带上表头的仓库
        /// </summary>
        public virtual void DoMainGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            DoMainGridSelectorColumnInit(sender, e);
            (sender as SelectorColumn).SelectorPageParams["ktypeid"] = GetTitleValue(TBillTitleProperty.ktypeid);
        }

        /// <summary>
        /// 存货列：选择器带上行的仓库（没有时是表头的仓库）与往来单位
        /// </summary>
        public virtual void DoMainGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            SelectorColumn column = sender as SelectorColumn;
            DoMainGridSelectorColumnInit(sender, e);
            IHashObject row = column.OwningGrid.SelectedRowData;
            string ktypeid = row == null ? string.Empty : row.GetValue<string>("ktypeid", string.Empty);
            // The row's own ktypeid wins; an empty one falls back to the header's store.
            column.SelectorPageParams["ktypeid"] = string.IsNullOrEmpty(ktypeid) ? GetTitleValue(TBillTitleProperty.ktypeid) : ktypeid;
            column.SelectorPageParams["btypeid"] = GetTitleValue(TBillTitleProperty.btypeid);
        }

        /// <summary>
        /// 货位列：选择器带上行的仓库与存货
        /// </summary>
        public virtual void DoMainGridPositionSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            SelectorColumn column = sender as SelectorColumn;
            DoMainGridSelectorColumnInit(sender, e);
            IHashObject row = column.OwningGrid.SelectedRowData;
            // With no selected row, the store and the goods are both sent as empty.
            column.SelectorPageParams["ktypeid"] = row == null ? string.Empty : row.GetValue<string>("ktypeid", string.Empty);
            column.SelectorPageParams["ptypeid"] = row == null ? string.Empty : row.GetValue<string>("ptypeid", string.Empty);
        }

        public virtual void DoOtherGridKtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            DoMainGridKtypeSelectorColumnInit(sender, e);
        }

        public virtual void DoOtherGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            DoMainGridPtypeSelectorColumnInit(sender, e);
        }

        public virtual void DoProcessGridPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            DoMainGridPtypeSelectorColumnInit(sender, e);
        }

        private string GetTitleValue(TBillTitleProperty title)
        {
            // A title whose control is not a SelectorEdit, or whose value is null, gives an empty
            // string.
            SelectorEdit edit = FBills.BillTitles[title].Controls as SelectorEdit;
            return edit == null || edit.Value == null ? string.Empty : edit.Value.ToString();
        }

        /// <summary>
        /// 主表格选定了基本信息（名称、编号列，可带 id 列与选择类型）：选中行的名称与编号都有了时单据已修改；有一个空了时这一组都清空
        /// </summary>
        protected virtual void DoMainGridSelectorSelected(string nameField, string codeField, string filter)
        {
            DoMainGridSelectorSelected(nameField, codeField, string.Empty, string.Empty, filter);
        }

        protected virtual void DoMainGridSelectorSelected(string nameField, string codeField, string idField, string typeName, string filter)
        {
            IHashObject row = billMainGrid.SelectedRowData;
            if (row == null) return;
            // If either the name or the code is empty, the whole group (name, code and the id when
            // given) is cleared and written back; a name with an empty code loses its name too.
            // Modified is set in both cases.
            if (string.IsNullOrEmpty(row.GetValue<string>(nameField)) || string.IsNullOrEmpty(row.GetValue<string>(codeField)))
            {
                row[nameField] = string.Empty;
                row[codeField] = string.Empty;
                if (!string.IsNullOrEmpty(idField)) row[idField] = string.Empty;
                billMainGrid.ModifySelectedRowData(row);
            }
            Modified = true;
        }

        protected virtual void DoWtypeMainGridSelectorSelected(string typeName, string filter)
        {
            // The W group is the only one here that also clears an id column, wid.
            DoMainGridSelectorSelected("wfullname", "wusercode", "wid", typeName, filter);
        }

        protected virtual void DoDtypeMainGridSelectorSelected(string codeField, string filter)
        {
            DoMainGridSelectorSelected("dfullname", codeField, filter);
        }

        protected virtual void DoBtypeMainGridSelectorSelected(BillColumn billColumn, string codeField, string filter)
        {
            DoMainGridSelectorSelected("bfullname", codeField, filter);
        }

        protected virtual void DoBWtypeMainGridSelectorSelected(string codeField, string filter)
        {
            DoMainGridSelectorSelected("bfullname", codeField, filter);
        }

        protected virtual void DoEtypeMainGridSelectorSelected(BillColumn billColumn, string codeField, string filter)
        {
            DoMainGridSelectorSelected("efullname", codeField, filter);
        }

        protected virtual void DoEtype2MainGridSelectorSelected(BillColumn billColumn, string codeField, string filter)
        {
            DoMainGridSelectorSelected("efullname2", codeField, filter);
        }

        protected virtual void DoMtypeMainGridSelectorSelected(string typeName, string codeField, string nameField, string filter)
        {
            DoMainGridSelectorSelected(nameField, codeField, string.Empty, typeName, filter);
        }

        /// <summary>
        /// 选择列选定后，单元格的文字写进选中行
        /// </summary>
        protected void SetSelectCellText(string dataField, string text, string typeName)
        {
            IHashObject row = billMainGrid.SelectedRowData;
            if (row == null) return;
            row[dataField] = text;
            billMainGrid.ModifySelectedRowData(row);
        }

        /// <summary>
        /// 科目列选定：单据已修改
        /// </summary>
        protected virtual void DoAtypeSelectorColumn_Selected(XWSelectorColumn column, SelectorSelectedEventArgs e)
        {
            Modified = true;
        }

        /// <summary>
        /// 仓库列选定：单据已修改，各行的存货选择器按新仓库
        /// </summary>
        protected virtual void DoKtypeSelectorColumn_Selected(XWSelectorColumn column, SelectorSelectedEventArgs e)
        {
            Modified = true;
        }

        /// <summary>
        /// 自定义项列能否打开选择窗体（列只读或单据只读时不能）
        /// </summary>
        protected virtual bool CanPopupSelectorForm(Column column, bool showMessage)
        {
            // A null column also counts as not editable.
            bool can = column != null && !column.IsReadOnly && !ReadOnly;
            if (!can && showMessage) MessageBox.Show("单据当前不能修改。");
            return can;
        }

        /// <summary>
        /// 自定义项列选定：单元格的文字是所选的名称
        /// </summary>
        protected virtual void DoCustomColumnSelectorSelected(object sender, SelectorSelectedEventArgs e, string fullName)
        {
            Column column = sender as Column;
            IHashObject row = column.OwningGrid.SelectedRowData;
            if (row == null) return;
            IHashObject selected = e.ReturnObject as IHashObject;
            // The cell takes the returned object's fullname, falling back to fullName when the
            // return is not a hash or has no fullname.
            row[column.DataField] = selected == null ? fullName : selected.GetValue<string>("fullname", fullName);
            column.OwningGrid.ModifySelectedRowData(row);
            Modified = true;
        }

        /// <summary>
        /// 表头选择框中按键：回车时过滤打开
        /// </summary>
        protected virtual void DoSelectorKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter sets the parameters. Other keys leave them as they were, so the next open
            // uses whatever values were set last.
            if (e.Key != Key.Enter) return;
            SelectorEdit edit = sender as SelectorEdit;
            edit.SelectorPageParams["isFilter"] = true;
            edit.SelectorPageParams["isEnter"] = true;
            edit.SelectorPageParams["realvchtype"] = FBills.realvchtype;
        }

        /// <summary>
        /// 表头选择框的按钮：不过滤打开
        /// </summary>
        protected virtual void DoSelectorButtonClick(object sender, EventArgs e)
        {
            SelectorEdit edit = sender as SelectorEdit;
            // The button sets the opposite filter flags to Enter and also passes the bill date,
            // which the Enter path does not.
            edit.SelectorPageParams["isFilter"] = false;
            edit.SelectorPageParams["isEnter"] = false;
            edit.SelectorPageParams["realvchtype"] = FBills.realvchtype;
            edit.SelectorPageParams["billdate"] = billDateEdit.Text;
        }

        /// <summary>
        /// 表格中下一个能进入的列（target 的区域：存货表格与资质是 from 所在表格，工序是工序表格）
        /// </summary>
        protected Tuple<CommonCtrl, Column> FindCanEnterColumn(CommonCtrl target, Column from, bool includeSelf)
        {
            // A process target searches the process grid; the other targets search from's own
            // grid, and a grid that is not an XWGrid gives null.
            XWGrid grid = target == CommonCtrl.DataGrid_Process ? billProcessGrid : from.OwningGrid as XWGrid;
            if (grid == null) return null;
            // With includeSelf, from itself is used when it is editable and visible; otherwise
            // FindNextEditColumn picks from after from's data field.
            Column next = includeSelf && !from.IsReadOnly && from.IsVisible ? from : FindNextEditColumn(grid, from.DataField);
            // A column that is from itself (when self is excluded), read-only or hidden gives null
            // and leaves enterColumn unchanged.
            if (next == null || (next == from && !includeSelf) || next.IsReadOnly || !next.IsVisible) return null;
            // Stored for EnterGridCell, so FindCanEnterColumn has to succeed before entering.
            enterColumn = next;
            return Tuple.Create(target, next);
        }

        private Column enterColumn;                 // FindCanEnterColumn 最近找到的列

        /// <summary>
        /// 进入 FindCanEnterColumn 找到的区域：表格在选中行开始编辑那一列
        /// </summary>
        protected void EnterGridCell(CommonCtrl target, bool selectAll)
        {
            Column column = enterColumn;
            if (column == null) return;
            DataGrid grid = column.OwningGrid;
            // Editing starts only when the grid has a selected row.
            if (grid != null && grid.SelectedRowIndex >= 0) grid.BeginEdit(grid.SelectedRowIndex, column);
        }

        protected void EnterPtypeCellByFormPic(CommonCtrl target)
        {
            EnterGridCell(target, false);
        }
        #endregion

        #region 表格大小
        /// <summary>
        /// 表格的高与宽（宽为 0 时不改）
        /// </summary>
        protected void SetGridSize(CMXWGrid grid, double height, double width)
        {
            if (grid == null) return;
            grid.Height = height;
            // A width of 0 or less keeps the current width, while the height is always set.
            if (width > 0) grid.Width = width;
        }
        #endregion

        #region 存盘与删除
        /// <summary>
        /// 存盘：存为草稿、存盘或修改存盘。表头取窗体的数据，表体取主表格（details）、辅表格（details2）与工序表格（details3）的行（BillFunction.FormatBillData 去掉空行），
        /// 由单据的 Xml 生成器（FBillXml）生成表头、表体、结算与序列号 Xml，交给服务器的 SaveDraftBill/SaveBill
        /// </summary>
        protected virtual void SaveBill(TBillReadyState readyState)
        {
            // A draft save maps to Draft, a modify save to Alter, and a plain save to Add.
            TBillProcessType processType = readyState == TBillReadyState.tbDraft ? TBillProcessType.Draft
                : readyState == TBillReadyState.tbModifySave ? TBillProcessType.Alter : TBillProcessType.Add;

            IHashObject hash = new HashObject();
            // Header values are copied key by key from the form's data controller.
            foreach (KeyValuePair<string, object> pair in Form.DataController.Data) hash[pair.Key] = pair.Value;
            // details is always present, and empty when there is no main grid; details2 and
            // details3 are added only when those grids exist.
            hash["details"] = billMainGrid == null ? new Carpa.Collections.ArrayList() : ToArrayList(billMainGrid.DataItems);
            if (billOtherGrid != null) hash["details2"] = ToArrayList(billOtherGrid.DataItems);
            if (billProcessGrid != null) hash["details3"] = ToArrayList(billProcessGrid.DataItems);
            // FormatBillData runs before DisposeBillData and before the hash is handed to
            // BillData, so everything after it works on the formatted rows.
            BillFunction.FormatBillData(hash, billMainGrid, billOtherGrid, billProcessGrid);
            DisposeBillData(hash);
            // BillData takes the whole hash, header and detail lists together, and then the type,
            // code, number and date from the page.
            BillData billData = new BillData();
            billData.SetDetailData(hash);
            billData.vchtype = FBills.realvchtype;
            billData.vchcode = FBills.vchcode;
            billData.billnumber = billNumberEdit.Text;
            DateTime billDate;
            // A date that does not parse leaves billdate unset in BillData, while param.Date below
            // still sends the raw text.
            if (DateTime.TryParse(billDateEdit.Text, out billDate)) billData.billdate = billDate;

            // The subclass hook FormatBillXml runs before FBillXml builds the title, detail,
            // settlement and serial XML from the same billData.
            FormatBillXml(processType, billData);
            FBillXml.FormatAllXml(processType, billData, LoadBillSerialInfo(billData));

            TBillProcessParam param = new TBillProcessParam();
            param.VchType = FBills.realvchtype;
            param.VchCode = FBills.vchcode;
            // A draft save sends draft 1 with mode B. The other two send draft 2 with mode S; a
            // modify save, for example, sends 2 and S with the Alter process type.
            param.Draft = readyState == TBillReadyState.tbDraft ? BillDefines.DRAFT_TEMP : BillDefines.DRAFT_CHECK;
            param.OperateMode = readyState == TBillReadyState.tbDraft ? "B" : "S";
            param.Date = billDateEdit.Text;
            param.Number = billNumberEdit.Text;
            // The timestamp loaded with the bill goes back with the save.
            param.TimeStamp = BillOldBillInfo.obTimeStamp;
            param.ArSettleType = FBills.arSettleType;
            param.ApSettleType = FBills.apSettleType;
            param.TitleXml = FBillXml.TitleXml;
            param.DetailXml = FBillXml.DetailXml;
            param.JsXml = FBillXml.JsXml;
            param.SerialNoDetailXml = FBillXml.SerialNoXml;

            // The number and message are captured here, so the callback reports the number as it
            // stood when the save started.
            string billnumber = billNumberEdit.Text;
            string successMessage = string.Format("［{0}］【{1}】存盘成功。", Form.Title, billnumber);
            // A modify save hands the reply to ProcessModifyRetData; plain and draft saves hand it
            // to ProcessSaveRetData.
            Carpa.Net.WebServiceSucceedEventHandler<IHashObject> onSaved = result =>
            {
                if (readyState == TBillReadyState.tbModifySave)
                    ProcessModifyRetData(result, param, billnumber, successMessage, null, TBillSaveAuditState.tbDataChecked);
                else
                    ProcessSaveRetData(result, param, billnumber, successMessage, null, TBillSaveAuditState.tbDataChecked);
            };
            // Drafts go to SaveDraftBill and every other save goes to SaveBill, each with the same
            // callback.
            if (readyState == TBillReadyState.tbDraft) Service.SaveDraftBill(param.ToHash(), onSaved);
            else Service.SaveBill(param.ToHash(), onSaved);
        }

        // 表格的行，作 BillFunction.FormatBillData 读的 Carpa 列表
        private static Carpa.Collections.ArrayList ToArrayList(IList<IHashObject> rows)
        {
            Carpa.Collections.ArrayList list = new Carpa.Collections.ArrayList();
            foreach (IHashObject row in rows) list.Add(row);
            return list;
        }

        /// <summary>
        /// 另存为：存为草稿（IndustryTradeClient 的调拨单等在存为草稿前查仓库权限）
        /// </summary>
        public virtual void SaveAs(BillBaseDelegateHandler OnClosed)
        {
            // OnClosed, when given, is called as soon as SaveBill returns.
            SaveBill(TBillReadyState.tbDraft);
            if (OnClosed != null) OnClosed();
        }

        /// <summary>
        /// 删除单据：草稿删草稿，否则删单据
        /// </summary>
        protected virtual void DeleteBill()
        {
            string billnumber = billNumberEdit.Text;
            Carpa.Net.WebServiceSucceedEventHandler<IHashObject> onDeleted = result =>
                ProcessDeleteRetData(result, null, billnumber, string.Empty, null, TBillSaveAuditState.Unknown);
            // A draft is deleted by type and code. Any other bill goes through a process param
            // that carries only the type and the code.
            if (BillState == TBillState.tbDraft)
                Service.DeleteDraftBill(FBills.realvchtype, FBills.vchcode, onDeleted);
            else
            {
                TBillProcessParam param = new TBillProcessParam();
                param.VchType = FBills.realvchtype;
                param.VchCode = FBills.vchcode;
                Service.DeleteBill(param.ToHash(), onDeleted);
            }
        }

        private void OnDeleteConfirmed()
        {
            DeleteBill();
        }

        private void OnDeleteTipShown()
        {
            // The form data is cleared and the code reset to 0, so the page no longer points at
            // the deleted bill; it then returns to browse state.
            ClearBillData();
            FBills.vchcode = 0;
            BillModifyState = TBillModifyState.Browse;
        }
        #endregion
    }
}
