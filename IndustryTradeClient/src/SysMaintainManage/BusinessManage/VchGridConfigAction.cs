/*
 * Drives the bill grid format settings form. For one voucher type, it loads that type's tab
 * configuration and builds columns on each tab's grid according to the tab type (0, 1 or 2). It
 * then fills the grids one after another and writes every edit back through the service, marking
 * PageParams["modified"]. Loading starts in DoFormLoaded: it uses either the first leaf of
 * tvVchList or a fixed FVchType from the page parameters. After that, each tree selection goes
 * through DoSelectChanged → IniPageTable → IniGrid per tab → ForeachIniGrid/ShowGrid chain →
 * SetButtonEnabled. The fields FVchType, FIsPlugInVchtype and FIsHasRelation are shared by the
 * load path, the edit handlers and the button rules. Every dialog that changes settings ends by
 * calling RefreshAllGrid, which reloads the visible grids in order.
 */
#pragma warning disable 109

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using Carpa;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using CMControls = Grasp.IndustryTrade.Controls.CMControls;
using MessageBox = Galbenia.Windows.Common.MessageBox;
using CommonClient.CommonBox;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient;
using System.Windows.Threading;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 表格格式设置事件定义
    /// </summary>
	public class VchGridConfigAction : PageAction<VchGridConfigForm, VchGridConfigServiceProxy>
    {
        /// <summary>
        /// Comes from the "vchtype" page parameter; 0 means the tree chooses the voucher type, and
        /// any positive value hides the tree and is used by RefreshAllGrid and the button rules in
        /// place of the selected node.
        /// </summary>
        private int FVchType = 0;                                   //传入进来的的vchtype，用于进行vchtype的编辑
        /// <summary>
        /// Passed to GetBillTabConfig and LoadVchConfig, and it decides whether a rename goes to
        /// UpdatePlugInFieldName or to UpdateFildName; DoSelectChanged and the fixed-type branch of
        /// DoFormLoaded set it from Service.IsPlugInVchtype.
        /// </summary>
        private bool FIsPlugInVchtype = false;                         //是否是插件单据
        /// <summary>
        /// Gates btnRelationBasic in SetButtonEnabled and OnGridSelectionChanged; Initialize sets
        /// it for FVchType and DoSelectChanged sets it again for each selected tree node.
        /// </summary>
        private bool FIsHasRelation = false;                         //是否有关联信息
        /// <summary>
        /// 构造函数
        /// </summary>
        public VchGridConfigAction(VchGridConfigForm form)
            : base(form)
        {
        }

        public VchGridConfigAction()
            : base()
        {
        }

        /// <summary>
        /// 创建窗口
        /// </summary>
        protected override VchGridConfigForm CreateForm()
        {
            // The loaded layout supplies the controls used throughout: PageControl1 with its tab
            // pages, TabGrid1 to TabGrid5, tvVchList and the action buttons.
            return GamlReader.LoadForm<VchGridConfigForm>("SysMaintainManage/BusinessManage/VchGridConfig.gaml");
        }
        //可以设置公式的列编号
        private List<int> Canset_Formula_VchNum = new List<int>() {
            20,21,23,24,25,26,27,28,29,30,31,32,33,38,39,40,46,53,54,55,56,57,58,59,60,61,96,120,121,122,123,124,132,133,     //订单以及收付款业务相关单据
            41,42,43,44,45,80,81,82,83,84,112,113,114,115,116,117   //日期列、日期间隔列
        };

        /// <summary>
        /// Runs the base initialization first so PageParams and Service are ready; DoFormLoaded and
        /// RefreshAllGrid later branch on the FVchType read here.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // A missing parameter yields 0, which selects tree mode in DoFormLoaded.
            FVchType = this.PageParams.GetValue("vchtype", 0);
            // This is a synchronous service call that returns the flag directly, unlike the
            // callback-based calls used for loading and updating.
            FIsHasRelation = this.Service.CheckHashRelation(FVchType);
            this.Form.KeyDown += new System.Windows.Input.KeyEventHandler(Form_KeyDown);
        }
        private void Form_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape closes the form at once; there is nothing to save because every edit has
            // already been sent to the service when it was made.
            if (e.Key == Key.Escape) this.Form.Close();
        }
        /// <summary>
        /// 初始化页面表格
        /// </summary>
        /// <param name="vchtype"></param>
        private void IniPageTable(int vchtype)
        {
            // The waiting indicator is shown before the asynchronous tab configuration request so
            // the form is busy while tabs are rebuilt.
            this.Service.ShowWaiting(this.Form, "初始化");
            // The callback receives one row per tab, carrying tabname, defaultshow, tabtype and
            // dataarea, in page order.
            this.Service.GetBillTabConfig(vchtype, FIsPlugInVchtype, (result) =>
            {
                //初始化页面
                foreach (TabPage tab in this.Form.PageControl1.Items)
                {
                    // All pages are hidden first so pages beyond the returned rows stay hidden;
                    // with 3 rows, pages from index 3 on stay invisible, and RefreshAllGrid stops
                    // at the first hidden page.
                    tab.IsVisible = false;
                }
                int ActiveindexOf = 0;
                for (int i = 0; i < result.Count; i++)
                {
                    IHashObject row = result[i] as IHashObject;
                    // Row i is bound to page i by position, so the form must have at least as many
                    // pages as the service returns rows.
                    TabPage page = this.Form.PageControl1.Items[i] as TabPage;
                    page.Caption = row.GetValue<string>("tabname");
                    page.IsVisible = true;
                    // If several rows have defaultshow 1, the last one wins; if none does, the
                    // first page (index 0) is selected.
                    if (row.GetValue<int>("defaultshow") == 1)
                    {
                        ActiveindexOf = i;
                    }
                    // The tab type is stored as text in ModuleTag and read back through
                    // GetActiveTabType and RefreshAllGrid.
                    page.ModuleTag = row.GetValue<string>("tabtype");
                    CMControls.CMXWGrid grid = page.Tag as CMControls.CMXWGrid;
                    // The grid's Tag carries the data area, which GetActiveDataArea and
                    // RefreshAllGrid convert back to an int for service calls.
                    grid.Tag = row.GetValue<int>("dataarea");
                    grid.IsVisible = true;
                    // Columns are built for every tab before any data is requested, so ShowGrid
                    // can later refresh rows into an already shaped grid.
                    IniGrid(grid, row.GetValue<int>("tabtype"));
                }
                this.Form.PageControl1.SelectedTabIndex = ActiveindexOf;
                //页面表格数据逐个装载
                ForeachIniGrid(0, vchtype, result, () =>
                {
                    // Button states are computed only after the last grid has loaded, because they
                    // read the selected row of the active grid.
                    SetButtonEnabled();
                });
            });

        }

        /// <summary>
        /// 逐个创建初始化表格
        /// </summary>
        /// <param name="index">控件编码</param>
        /// <param name="vchtype"></param>
        /// <param name="tabConfig"></param>
        /// <param name="IniOver"></param>
        private void ForeachIniGrid(int index, int vchtype, IList tabConfig, Action IniOver)
        {
            // Ends the chain once every config row is loaded; each step starts only from the
            // previous ShowGrid callback, so the grids load one at a time in tab order.
            if (index >= tabConfig.Count)
            {
                IniOver();
                return;
            }
            IHashObject row = tabConfig[index] as IHashObject;
            TabPage page = this.Form.PageControl1.Items[index] as TabPage;
            CMControls.CMXWGrid grid = page.Tag as CMControls.CMXWGrid;
            // The data area and tab type come from the same config row that shaped this page in
            // IniPageTable.
            ShowGrid(grid, vchtype, row.GetValue<int>("dataarea"), row.GetValue<int>("tabtype"), () =>
            {
                // The index is advanced inside the callback so the next grid is requested only
                // after this one has refreshed.
                index++;
                ForeachIniGrid(index, vchtype, tabConfig, IniOver);
            });
        }

        /// <summary>
        /// 初始化表格
        /// </summary>
        /// <param name="TabGrid"></param>
        /// <param name="TabType"></param>
        private void IniGrid(CMControls.CMXWGrid TabGrid, int TabType)
        {
            // The column rebuild is queued on the grid's dispatcher rather than run inline.
            TabGrid.Dispatcher.BeginInvoke(() =>
            {
                // The saved configuration is deleted and the columns are cleared first, so
                // switching voucher types never leaves the previous tab type's columns in place.
                TabGrid.DeleteConfig();
                // The helper attaches every added column to TabGrid; the handlers wired below make
                // double-clicks and checkbox or dropdown changes call the service.
                DynamicColumn column = new DynamicColumn(TabGrid, true);
                TabGrid.Columns.Clear();
                // Tab type 0 shows title-level fields with visible and required checkboxes, plus
                // basic and relation info columns that open dialogs on double-click.
                if (TabType == 0)
                {
                    column.AddTextColumn("字段名", "titlename", 150);
                    (column.AddTextColumn("显示名称", "showname", 150)).DoubleClick += new EventHandler(ShowNameDblClick);
                    column.AddTextColumn("类型", "type", 50);
                    (column.AddCheckColumn("是否显示", "visible", false, -1)).Change += new EventHandler<ColumnChangeEventArgs>(DoTitleIsVisibleChange);
                    (column.AddCheckColumn("是否必录", "required", false, -1)).Change += new EventHandler<ColumnChangeEventArgs>(DoTitleIsRequiredChange);
                    (column.AddTextColumn("基本信息", "showreturntypename", -1)).DoubleClick += new EventHandler(DoBasicCliCk);
                    (column.AddTextColumn("关联信息", "showrelationbasic", -1)).DoubleClick += new EventHandler(DoRelationBasicClick);
                }
                // Tab type 1 offers a column type dropdown with only two values, 0 and 1;
                // DoColumnChange relies on this when it flips the value back with
                // Math.Abs(columntype - 1).
                if (TabType == 1)
                {
                    column.AddTextColumn("列名", "fieldname", 150);
                    (column.AddTextColumn("显示名称", "showname", 150)).DoubleClick += new EventHandler(ShowNameDblClick);
                    List<IHashObject> DropDownList = new List<IHashObject>();
                    IHashObject dropRow = new HashObject();
                    dropRow.SetValue("columntype", 0);
                    dropRow.SetValue("columntype_text", "文本");
                    DropDownList.Add(dropRow);
                    dropRow = new HashObject();
                    dropRow.SetValue("columntype", 1);
                    dropRow.SetValue("columntype_text", "日期");
                    DropDownList.Add(dropRow);
                    (column.AddDropDownColumn("类型", "columntype", DropDownList, DropDownStyle.DropDownList, false, -1)).Change += new EventHandler<ColumnChangeEventArgs>(DoColumnChange);
                    (column.AddCheckColumn("是否显示", "visible", false, -1)).Change += new EventHandler<ColumnChangeEventArgs>(DoFieldIsVisibleChange);
                    (column.AddTextColumn("公式内容", "formulaname", -1)).DoubleClick += new EventHandler(FormulaNameDblClick);
                    (column.AddTextColumn("基本信息", "showreturntypename", -1)).DoubleClick += new EventHandler(BaseTypeNameDblClick);
                }
                // Tab type 2 adds bill total and decimal digit settings on top of the visibility,
                // formula and basic info columns.
                if (TabType == 2)
                {
                    column.AddTextColumn("列名", "fieldname", 150);
                    (column.AddTextColumn("显示名称", "showname", 150)).DoubleClick += new EventHandler(ShowNameDblClick);
                    column.AddTextColumn("类型", "type", 50);
                    (column.AddCheckColumn("是否显示", "visible", false, -1)).Change += new EventHandler<ColumnChangeEventArgs>(DoFieldIsVisibleChange);
                    (column.AddCheckColumn("单据合计", "billtotal", false, -1)).Change += new EventHandler<ColumnChangeEventArgs>(DoBillTotalChange);
                    List<IHashObject> DropDownList = new List<IHashObject>();
                    //初始化0-8的下拉数据
                    for (int i = 0; i < 9; i++)
                    {
                        IHashObject dropRow = new HashObject();
                        dropRow.SetValue("digits", i);
                        dropRow.SetValue("digits_text", i);
                        DropDownList.Add(dropRow);
                    }
                    (column.AddDropDownColumn("小数位数", "digits", DropDownList, DropDownStyle.DropDownList, false, -1)).Change += new EventHandler<ColumnChangeEventArgs>(DoDecChange);
                    (column.AddTextColumn("公式内容", "formulaname", -1)).DoubleClick += new EventHandler(FormulaNameDblClick);
                    (column.AddTextColumn("基本信息", "showreturntypename", -1)).DoubleClick += new EventHandler(BaseTypeNameDblClick);
                }
            });


        }
        #region 字段的各种操作
        /// <summary>
        /// Double-click only forwards to the button when it is visible and enabled, so the button
        /// rules in SetButtonEnabled and OnGridSelectionChanged also govern double-click editing.
        /// </summary>
        internal virtual void ShowNameDblClick(object sender, EventArgs e)
        {
            if (Form.btnModifyShow.IsVisible && Form.btnModifyShow.IsEnabled)
                Form.btnModifyShow.DoClick();
        }
        internal virtual void FormulaNameDblClick(object sender, EventArgs e)
        {
            if (Form.btnSetFormula.IsVisible && Form.btnSetFormula.IsEnabled)
                Form.btnSetFormula.DoClick();
        }
        internal virtual void BaseTypeNameDblClick(object sender, EventArgs e)
        {
            if (Form.btnBasic.IsVisible && Form.btnBasic.IsEnabled)
                Form.btnBasic.DoClick();
        }
        /// <summary>
        /// 获取当前页面的tabType
        /// </summary>
        /// <returns></returns>
        private int GetActiveTabType()
        {
            // ModuleTag holds the tab type written by IniPageTable, so this yields 0, 1 or 2 for
            // configured tabs.
            return ClientCommonLibrary.Common.Func.StringToInt(this.Form.PageControl1.SelectedTab.ModuleTag);
        }
        /// <summary>
        /// 获取当前页面TabGrid1的Grid句柄
        /// </summary>
        /// <returns></returns>
        private CMControls.CMXWGrid GetActiveGrid()
        {
            // Each tab page's Tag holds its grid, which is the same grid IniPageTable shaped and
            // ShowGrid filled.
            return this.Form.PageControl1.SelectedTab.Tag as CMControls.CMXWGrid;

        }
        /// <summary>
        /// 获取当前页面关联字段信息
        /// </summary>
        /// <returns></returns>
        private int GetActiveDataArea()
        {
            // The grid's Tag holds the data area stored by IniPageTable, so service updates always
            // target the active tab's data area.
            return ClientCommonLibrary.Common.Func.StringToInt(GetActiveGrid().Tag);
        }
        /// <summary>
        /// 根据样式参数对树节点进行处理
        /// </summary>
        /// <param name="tn"></param>
        private void RenderNode(TreeNode tn)
        {
            // Only the currently selected node gets the second icon; every other node gets the
            // first.
            if (tn == Form.tvVchList.SelectedNode)
                tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标2.jpg",true);
            else
                tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标1.jpg",true);
            return;
        }

        protected void RefTreeNodeIcon(TreeNodeCollection tns)
        {
            // Walks the whole tree recursively, so the previously selected node gets its normal
            // icon back when the selection moves.
            foreach (TreeNode tn in tns)
            {
                RenderNode(tn);
                if (tn.ChildNodes.Count > 0) RefTreeNodeIcon(tn.ChildNodes);
            }

        }

        /// <summary>
        /// 展开结点下面全部的结点
        /// </summary>
        /// <param name="node"></param>
        private void ExpandAllNode(TreeNode node)
        {
            // Depth-first expansion: each child is expanded and then its own children are
            // processed, down to the leaves.
            if (node.HasChildren)
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    node.ChildNodes[i].IsExpanded = true;
                    ExpandAllNode(node.ChildNodes[i]);
                }
            }
        }

        /// <summary>
        /// 初始化gridData
        /// </summary>
        /// <param name="TabGrid"></param>
        /// <param name="TabType"></param>
        private void ShowGrid(CMControls.CMXWGrid TabGrid, int nVchtype, int nDataArea, int nTabType, Action Refreshed)
        {
            // result[0] holds the grid rows; result[1] holds the free-field settings and is read
            // only for tab type 2.
            Service.LoadVchConfig(nVchtype, nDataArea, nTabType, FIsPlugInVchtype, (result) =>
            {
                List<IHashObject> res = (result[0] as IList).Cast<IHashObject>().ToList();
                if (nTabType == 2)
                {
                    List<IHashObject> FreeFields = (result[1] as IList).Cast<IHashObject>().ToList();
                    foreach (IHashObject row in res)
                    {
                        string columnname = row.GetValue<string>("columnname");  //列名
                        // The four listed columns get digits -1 instead of free-field values,
                        // which keeps them outside the 0 to 8 dropdown and matches the shading and
                        // edit rules for them.
                        if (!ExtendFuc.In(columnname.ToLower(), "freedomdatedif", "freedom11", "freedom12", "freedom13"))
                        {
                            // Matching is by exact column name; SingleOrDefault throws if two
                            // free-field rows share the same freedomdatafield, and yields null
                            // when none matches, leaving the row unchanged.
                            IHashObject freefield = FreeFields.SingleOrDefault(s => s.GetValue<string>("freedomdatafield") == columnname);
                            if (freefield != null)
                            {
                                // Missing settings fall back to false and 2; for example, a free
                                // field without freedomdec shows 2 decimal digits.
                                row.SetValue("billtotal", freefield.GetValue<bool>("freedomsumtotal",false));
                                row.SetValue("digits", freefield.GetValue<int>("freedomdec",2));
                                row.SetValue("digits_text", freefield.GetValue<int>("freedomdec",2));
                            }
                        }
                        else
                        {
                            row.SetValue("digits", -1);
                            row.SetValue("digits_text", -1);
                        }
                    }
                }
                // The grid is refreshed with the merged rows before Refreshed runs, so
                // ForeachIniGrid and RefreshAllGrid advance only after this grid is filled.
                TabGrid.Refresh(res);
                Refreshed();
            });

        }
        /// <summary>
        /// 改变后台字段是否显示并写入表中
        /// </summary>
        /// <param name="rowData"></param>
        private void UpdateFildVisible(HashObject rowData)
        {
            // The update uses the active tab's data area, so this must run while the edited row's
            // tab is selected; the empty callback means nothing waits on the result.
            Service.UpdateFildVisible(rowData.GetValue<string>("vchtype", ""), rowData.GetValue<string>("cmxwcolumnno", ""), rowData.GetValue<int>("visible", 0), GetActiveDataArea(), () => { });
            // The modified flag is set right away, without waiting for the service to confirm the
            // update.
            PageParams["modified"] = true;
        }

        #endregion
        #region 各种事件改变时触发的事件
        /// <summary>
        /// 改变后台表头自定义名称是否显示的字段,并且对必录也作改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoTitleIsVisibleChange(object sender, ColumnChangeEventArgs e)
        {
            // Tab type 0 rows are keyed by vchtype and datatype rather than by column number.
            HashObject rowData = e.RowData as HashObject;
            Service.UpdateTitleVisible(rowData.GetValue<string>("vchtype", ""), rowData.GetValue<string>("datatype", ""), rowData.GetValue<int>("visible", 0), () => { });
            // Hiding a field also clears its required flag: a row changing to visible 0 while
            // required is 1 gets required 0 on screen and a second update to the service.
            if (rowData.GetValue<int>("visible", 0) == 0 && rowData.GetValue<int>("required", 0) == 1)
            {
                rowData["required"] = 0;
                e.Column.OwningGrid.ModifySelectedRowData(rowData);
                Service.UpdateTitleRequired(rowData.GetValue<string>("vchtype", ""), rowData.GetValue<string>("datatype", ""), 0, () => { });
            }
            PageParams["modified"] = true;
        }
        /// <summary>
        /// 改变后台表头自定义名称是否必录的字段,并且对显示也作改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoTitleIsRequiredChange(object sender, ColumnChangeEventArgs e)
        {
            HashObject rowData = e.RowData as HashObject;
            Service.UpdateTitleRequired(rowData.GetValue<string>("vchtype", ""), rowData.GetValue<string>("datatype", ""), rowData.GetValue<int>("required", 0), () => { });
            // The reverse rule: marking a hidden field required also makes it visible, so a
            // required field is never left hidden.
            if (rowData.GetValue<int>("required", 0) == 1 && rowData.GetValue<int>("visible", 0) == 0)
            {
                rowData["visible"] = 1;
                e.Column.OwningGrid.ModifySelectedRowData(rowData);
                Service.UpdateTitleVisible(rowData.GetValue<string>("vchtype", ""), rowData.GetValue<string>("datatype", ""), 1, () => { });
            }
            PageParams["modified"] = true;
        }
        /// <summary>
        /// 改变后台列类型是否显示的字段
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoColumnChange(object sender, ColumnChangeEventArgs e)
        {
            IHashObject RowData = e.RowData as IHashObject;
            // The value read here is the one already chosen in the dropdown.
            int columntype = RowData.GetValue<int>("columntype", 0);
            int columnno = RowData.GetValue<int>("cmxwcolumnno");
            int vchtype = RowData.GetValue<int>("vchtype");
            // The confirmation is needed because UpdateColumnType takes only the column number and
            // type, with no voucher type, so it applies to all bills.
            MessageBox.Ask("当前操作将会覆盖所有单据的设置，请确认继续。", new string[] { " 确定 ", " 取消 " }, (index) =>
            {
                if (index == 0)
                {
                    Service.UpdateColumnType(columnno, columntype, () =>
                    {
                        // Only columns 125 and 126 switched to type 1 lose their basic selection;
                        // the row's basic info text is then cleared and basictype set to -1,
                        // matching DoBasicCliCk, which refuses type 1 for these columns.
                        if (ExtendFuc.In(columnno, new int[] { 125, 126 })) if (columntype == 1)
                                Service.DeleteBasicSelect(columnno, () =>
                                {
                                    RowData["showreturntypename"] = "";
                                    RowData["basictype"] = -1;
                                    GetActiveGrid().ModifyRowData(e.RowIndex, RowData, true);
                                });
                    });
                }
                else
                {
                    // On cancel the dropdown value is flipped back: a change to 1 becomes |1-1| =
                    // 0, and a change to 0 becomes |0-1| = 1.
                    RowData["columntype"] = Math.Abs(columntype - 1);
                    GetActiveGrid().ModifyRowData(e.RowIndex, RowData, true);
                }
            });
        }
        /// <summary>
        /// 改变后台字段是否显示的字段
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoFieldIsVisibleChange(object sender, ColumnChangeEventArgs e)
        {
            HashObject rowData = e.RowData as HashObject;
            // Only rows whose canset is "1" are saved; any other value cancels the checkbox change
            // so the grid keeps the old value.
            if (rowData["canset"].ToString() == "1")
            {
                UpdateFildVisible(rowData);
                // The row's own visibility is saved first, then the change is spread to its group.
                UpdateSameFieldVisible(rowData);
            }
            else e.Cancel = true;
        }
        /// <summary>
        /// 更改单据合计
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBillTotalChange(object sender, ColumnChangeEventArgs e)
        {
            // The whole edited row is sent, so the service reads whatever keys it needs from it.
            Service.UpdateBillTotal(e.RowData as IHashObject, () => { });
            PageParams["modified"] = true;
        }
        /// <summary>
        /// 改变小数位数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoDecChange(object sender, ColumnChangeEventArgs e)
        {
            Service.UpdateDec(e.RowData as IHashObject, () => { });
            PageParams["modified"] = true;
            // Focus is returned to the grid through the dispatcher so it runs after the current
            // change handling has finished.
            Form.Dispatcher.BeginInvoke(() =>
            {
                e.Column.OwningGrid.Focus();
            });
        }

        /// <summary>
        /// 改变相同字段的显示否
        /// </summary>
        /// <param name="rowData"></param>
        private void UpdateSameFieldVisible(HashObject rowData)
        {
            // A groupno of "0" means the row has no group and nothing else is changed.
            string groupno = rowData["groupno"].ToString();
            CMControls.CMXWGrid TabGrid = this.GetActiveGrid();
            // Group propagation happens only when a field is turned visible; hiding a field
            // affects that row alone.
            if (groupno != "0" && rowData.GetValue<bool>("visible"))
            {
                List<IHashObject> arrs = new List<IHashObject>();
                // The loop also matches the edited row itself, so it is included in the batch sent
                // to the service.
                for (int i = 0; i < TabGrid.RowCount; i++)
                {
                    HashObject temp = TabGrid.FindRowData(i) as HashObject;
                    if (temp.GetValue<string>("groupno", "") == groupno)
                    {
                        temp["visible"] = rowData["visible"];
                        TabGrid.ModifyRowData(i, temp, true);
                        arrs.Add(temp);
                    }
                }
                Service.UpdateSameFieldVisible(arrs, GetActiveDataArea(), () => { });
            }
        }

        #endregion
        #region 表头自定义名称和表体字段名称的修改
        /// <summary>
        /// 弹出修改名称窗口
        /// </summary>
        /// <param name="titlecaption"></param>
        /// <param name="caption"></param>
        /// <param name="vaule"></param>
        /// <returns></returns>
        private BaseQueryFormAction ShowModifyForm(string titlecaption, string caption, string vaule)
        {
            //弹出修改窗口
            TBasicParams basicdata = new TBasicParams();
            // The dialog is prefilled with the current value under "comment"; the handlers read
            // the edited text back as "Comment".
            HashObject datatemp = new HashObject();
            datatemp["comment"] = vaule;
            basicdata.SetDetailData(datatemp);
            ReportQueryCondition queryCondition = new ReportQueryCondition(basicdata);
            BaseQueryFormAction actChangeName = new BaseQueryFormAction(queryCondition.SetVchConfigTitle(titlecaption, caption));
            actChangeName.Form.ShowModal();
            // The action is returned so the caller can attach the Ok handler matching the kind of
            // name being edited.
            return actChangeName;
        }
        /// <summary>
        /// 修改新名称
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TitleModifyClickOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            BaseQueryFormForm UI = sender as BaseQueryFormForm;
            HashObject param = UI.PageParams as HashObject;
            // Title names are checked with the 12-character rule in CheckTitleSettings.
            string checkStr = CheckSettings(param.GetValue("Comment", ""), true);
            if (checkStr == string.Empty)
            {
                IHashObject selectObject = this.GetActiveGrid().SelectedRowData;
                string vchType = selectObject.GetValue("vchtype", "");
                string dataType = selectObject.GetValue("datatype", "");
                // The row is updated locally first, and the grid is refreshed with it only when
                // the service call completes.
                selectObject["showname"] = param.GetValue("Comment", "").Trim();
                Service.UpdateTitleName(vchType, dataType, param.GetValue("Comment", "").Trim(), () =>
                {
                    this.GetActiveGrid().ModifySelectedRowData(selectObject);
                });
                PageParams["modified"] = true;
            }
            else MessageBox.Show(checkStr, () =>
            {
                // After the error message the dialog reopens with the rejected text and the same
                // handler, so the user loops until the input is valid or the dialog is cancelled.
                BaseQueryFormAction actChangeName = ShowModifyForm("显示名称修改为", "显示名称修改为：", param.GetValue("Comment", ""));
                (actChangeName.Form as BaseQueryFormForm).Ok += new EventHandler<System.ComponentModel.CancelEventArgs>(TitleModifyClickOk);
            });
        }
        /// <summary>
        /// 检查输入数据是否合法
        /// </summary>
        /// <param name="pVaule">输入值</param>
        /// <param name="isTitle">是否表头名称，否则为列头名称</param>
        /// <returns></returns>

        private string CheckSettings(string pVaule, bool isTitle)
        {
            // The input is trimmed before checking, so leading or trailing spaces neither count
            // toward the length nor make a blank name pass.
            if (isTitle)
            {
                return CheckTitleSettings(pVaule.Trim());
            }
            else
                return CheckFildSettings(pVaule.Trim());
        }
        /// <summary>
        /// 检查输入的列头名称、数据是否合法
        /// </summary>
        /// <param name="pVaule"></param>
        /// <returns></returns>
        private string CheckFildSettings(string pVaule)
        {
            // The comma-separated character list is handed to CheckSpecialChar and shown back to
            // the user in the error message.
            string specilaStr = "',~,`,!,@,#,$,%,^,&,*,(,),;";
            // The checks run in order: empty first, then special characters, then length; 40
            // characters is accepted and 41 gets the too-long message.
            if (string.Empty == pVaule.Trim())
            {
                return "显示名称不能为空。";
            }
            else if (ClientCommonLibrary.Common.CommonFunc.CheckSpecialChar(specilaStr, pVaule))
                return string.Format("显示名称不能包含以下特殊字符：\r\n {0}", specilaStr);
            else
                return pVaule.Length > 40 ? "显示名称不能超过40个字符，请重新输入。" : string.Empty;
        }
        /// <summary>
        /// 检查输入的表名、数据是否合法
        /// </summary>
        /// <param name="pVaule">原值</param>
        /// <returns></returns>
        private string CheckTitleSettings(string pVaule)
        {
            string specilaStr = "',~,`,!,@,#,$,%,^,&,*,(,),;";
            // Same checks as for field names but with a 12-character limit: a 13-character title
            // is rejected and 12 is accepted.
            if (string.Empty == pVaule.Trim())
            {
                return "表头自定义字段名称不能为空。";
            }
            else if (ClientCommonLibrary.Common.CommonFunc.CheckSpecialChar(specilaStr, pVaule))
                return string.Format("表头自定义字段名称不能包含以下特殊字符：\r\n {0}", specilaStr);
            else
                return pVaule.Length > 12 ? "表头自定义字段名称不能超过12个字符，请重新输入。" : string.Empty;
        }

        #endregion
        #region 树形框事件
        /// <summary>
        /// 树节点自绘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            // Drawing reuses RenderNode so nodes painted by the tree get the same icon rules as
            // RefTreeNodeIcon.
            RenderNode(e.Node);
        }
        /// <summary>
        /// treeview选择节点变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSelectChanged(object sender, EventArgs e)
        {
            // The node data stores vchtype as text and it is converted to int for each service
            // call.
            string strVchtype = (this.Form.tvVchList.SelectedNode.Data as IHashObject).GetValue<string>("vchtype", "");
            // Both flags are refreshed before IniPageTable, because the load passes
            // FIsPlugInVchtype to the service and the button rules read FIsHasRelation.
            FIsPlugInVchtype = Service.IsPlugInVchtype(ClientCommonLibrary.Common.AppUtils.ToInt32(strVchtype));
            FIsHasRelation = Service.CheckHashRelation(ClientCommonLibrary.Common.AppUtils.ToInt32(strVchtype));
            // All icons are redrawn so only the newly selected node shows the selected icon.
            RefTreeNodeIcon(this.Form.tvVchList.ChildNodes);
            IniPageTable(ClientCommonLibrary.Common.AppUtils.ToInt32(strVchtype));
        }

        #endregion
        #region 单据类型

        /// <summary>
        /// 窗体开启进行初始化数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // All five grids share one cell-rendering handler, which shades cells using the same
            // rules DoCellBeginEdit applies to editing.
            this.Form.TabGrid1.CMCellRending += TabGrid_CMCellRending;
            this.Form.TabGrid2.CMCellRending += TabGrid_CMCellRending;
            this.Form.TabGrid3.CMCellRending += TabGrid_CMCellRending;
            this.Form.TabGrid4.CMCellRending += TabGrid_CMCellRending;
            this.Form.TabGrid5.CMCellRending += TabGrid_CMCellRending;
            TreeView tree = this.Form.FindControl<TreeView>("tvVchList");
            // In tree mode the first root is expanded fully and its first grandchild leaf is
            // selected, so the tree must have at least three levels.
            if (FVchType == 0)
            {
                if (tree.ChildNodes[0] != null)
                    tree.ChildNodes[0].IsExpanded = true;
                ExpandAllNode(tree.ChildNodes[0]);
                #region 禁用Tree的事件,激发初始化
                // SelectionChanged is detached while the selection is set from code so
                // DoSelectChanged does not start a second load, then reattached for user clicks.
                tree.SelectionChanged -= DoSelectChanged;
                tree.SelectedNode = tree.ChildNodes[0].ChildNodes[0].ChildNodes[0];
                string strVchtype = (tree.SelectedNode.Data as IHashObject).GetValue<string>("vchtype", "");
                IniPageTable(ClientCommonLibrary.Common.AppUtils.ToInt32(strVchtype));
                tree.SelectionChanged += DoSelectChanged;
                #endregion
            }
            else
            {
                // With a fixed voucher type the tree is hidden and only that type is loaded.
                FIsPlugInVchtype = Service.IsPlugInVchtype(FVchType);
                tree.IsVisible = false;
                IniPageTable(FVchType);
            }
        }
        /// <summary>
        /// 表格样式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabGrid_CMCellRending(object sender, DataGridCellRenderingEventArgs e)
        {
            // Checkbox and digit columns are shaded by row rules, columntype only outside 125 and
            // 126 in tree mode, and every other column, including columntype when FVchType is set,
            // is always shaded.
            if (e.RowData != null)
            {
                string fieldname = (e.RowData as IHashObject).GetValue<string>("columnname", "").ToLower();  //行级别字段名称
                if (ExtendFuc.In(e.Column.DataField, "billtotal", "digits", "visible", "required"))
                {
                    // The four excluded freedom columns shade their billtotal and digits cells,
                    // matching the -1 digits set in ShowGrid.
                    if (ExtendFuc.In(e.Column.DataField, "billtotal", "digits") && ExtendFuc.In(fieldname, "freedomdatedif", "freedom11", "freedom12", "freedom13"))
                        e.BackColor = "#e6e6e6";
                    if (this.GetActiveTabType() > 0)
                    {

                        // On tab types 1 and 2, rows with datatype 1 are shaded in the checkbox
                        // and digit columns.
                        if ((e.RowData as IHashObject).GetValue<int>("datatype") == 1)
                            e.BackColor = "#e6e6e6";
                    }
                    else
                    {
                        if (e.Column.DataField == "visible")
                        {
                            int datatype = (e.RowData as IHashObject).GetValue<int>("datatype");
                            int issystem = (e.RowData as IHashObject).GetValue<int>("issystem");
                            // On tab type 0 the visible cell stays unshaded only for non-system
                            // rows with datatype 62 to 70, 111 to 117 or 103; for example,
                            // datatype 65 with issystem 0 is unshaded, while datatype 100 is
                            // shaded.
                            if ((!ExtendFuc.InRange(datatype, 62, 70) && !ExtendFuc.InRange(datatype, 111, 117) && datatype != 103) || issystem == 1)
                                e.BackColor = "#e6e6e6";
                        }
                        else
                            if ((e.RowData as IHashObject).GetValue<int>("issystem") == 1)
                            e.BackColor = "#e6e6e6";
                    }
                }
                else if (e.Column.DataField == "columntype" && FVchType == 0)  //单据配置管理界面不可以修改类型
                {
                    // In tree mode only columns 125 and 126 may change type.
                    if (!ExtendFuc.In((e.RowData as IHashObject).GetValue<int>("cmxwcolumnno", 0), new int[] { 125, 126 }))
                        e.BackColor = "#e6e6e6";
                }
                else
                    e.BackColor = "#e6e6e6";

            }
        }
        /// <summary>
        /// 单元编辑事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Editing starts cancelled, so any cell not explicitly reopened below stays read-only.
            e.Cancel = true;
            IHashObject rowData = e.RowData as IHashObject;
            //由于在DataGridCell.axml里面设置点击单元格自动出现修改状态，不合理不打算改动，故在此进行限制操作
            if (ExtendFuc.In(e.Column.DataField, "visible", "required"))
            {
                // On tab types 1 and 2, the visible and required checkboxes open only when canset
                // is 1.
                if (GetActiveTabType() > 0) e.Cancel = !(rowData.GetValue<int>("canset", 0) == 1);
                else
                {
                    if (e.Column.DataField == "visible")
                    {
                        int datatype = rowData.GetValue<int>("datatype");
                        // Same rule as the visible shading in TabGrid_CMCellRending.
                        e.Cancel = (!ExtendFuc.InRange(datatype, 62, 70) && !ExtendFuc.InRange(datatype, 111, 117) && datatype != 103) || rowData.GetValue<int>("issystem") == 1;
                    }
                    else
                        e.Cancel = rowData.GetValue<int>("issystem") == 1;
                }
            }
            else
            {
                // Digits and bill total open for every column except the four freedom columns that
                // ShowGrid marks with -1.
                string fieldName = rowData.GetValue<string>("columnname").ToLower();
                if (ExtendFuc.In(e.Column.DataField, "digits", "billtotal") && !ExtendFuc.In(fieldName, "freedomdatedif", "freedom11", "freedom12", "freedom13")) e.Cancel = false;
                // Outside tree mode the column type cell keeps the initial cancel, so it is never
                // editable there.
                if (e.Column.DataField == "columntype" && FVchType == 0)  //单据配置管理界面不可以修改
                    e.Cancel = !ExtendFuc.In(rowData.GetValue<int>("cmxwcolumnno", 0), new int[] { 125, 126 });
            }

        }
        /// <summary>
        /// 修改显示名称
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoModifyShowClick(object sender, EventArgs e)
        {
            // Nothing is done when no row is selected.
            HashObject selectObject = this.GetActiveGrid().SelectedRowData as HashObject;
            if (selectObject == null) return;
            //基础信息页签点击修改显示名称
            if (GetActiveTabType() == 0)
            {
                // Tab type 0 edits go through TitleModifyClickOk with the 12-character rule; other
                // tabs use FieldModifyClickOk with the 40-character rule.
                BaseQueryFormAction actChangeName = ShowModifyForm("显示名称修改为", "显示名称修改为：", selectObject.GetValue<string>("showname"));
                (actChangeName.Form as BaseQueryFormForm).Ok += new EventHandler<System.ComponentModel.CancelEventArgs>(TitleModifyClickOk);
            }
            else
            {
                BaseQueryFormAction actChangeName = ShowModifyForm("修改显示名称", "显示名称修改为：", selectObject.GetValue<string>("showname"));
                (actChangeName.Form as BaseQueryFormForm).Ok += new EventHandler<System.ComponentModel.CancelEventArgs>(FieldModifyClickOk);
            }
        }

        /// <summary>
        /// 修改列头名称,已经存在的进行询问
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FieldModifyClickOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            BaseQueryFormForm UI = sender as BaseQueryFormForm;
            HashObject param = UI.PageParams as HashObject;
            // isTitle is false here, so the 40-character field name rule applies.
            string checkStr = CheckSettings(param.GetValue("Comment", ""), false);
            CMControls.CMXWGrid TabGrid = this.GetActiveGrid();
            if (checkStr == string.Empty)
            {
                IHashObject selectObject = TabGrid.SelectedRowData;
                string vchType = selectObject.GetValue("vchtype", "");
                string cmxwcolumnno = selectObject.GetValue("cmxwcolumnno", "");
                string fieldName = selectObject.GetValue("fieldname", "");
                selectObject["showname"] = param.GetValue("Comment", "").Trim();
                int nDataArea = GetActiveDataArea();
                // Column numbers in this comma-separated list prompt whether to rename the column
                // in all bills, unless the voucher type is a plug-in.
                string selfCacuelatedFieldList = "41,42,43,44,45,80,81,82,83,84,111,112,113,114,115,116,117,125,126";
                if (!FIsPlugInVchtype && ClientCommonLibrary.Common.AppUtils.CheckExists(cmxwcolumnno, selfCacuelatedFieldList))
                {
                    // The Yes/No answer is passed on as the apply-to-all flag; for example,
                    // answering yes sends UpdateFildName with true, so every bill's column gets
                    // the new name.
                    MessageCommonBox.ConfirmYesNo(string.Format("是否将所有单据【{0}】列的显示名称全部修改为【{1}】？", fieldName, param.GetValue("Comment", "")), (isOk) =>
                        {
                            Service.UpdateFildName(vchType, cmxwcolumnno, param.GetValue("Comment", "").Trim(), nDataArea, isOk, () =>
                                {
                                    TabGrid.ModifySelectedRowData(selectObject);
                                });
                        });
                }
                else
                {
                    // Plug-in voucher types use their own rename call, which takes no data area
                    // and no apply-to-all flag.
                    if (FIsPlugInVchtype)
                    {
                        Service.UpdatePlugInFieldName(vchType, cmxwcolumnno, param.GetValue("Comment", "").Trim(), () =>
                        {
                            TabGrid.ModifySelectedRowData(selectObject);
                        });
                    }
                    else
                    {
                        Service.UpdateFildName(vchType, cmxwcolumnno, param.GetValue("Comment", "").Trim(), nDataArea, false, () =>
                        {
                            TabGrid.ModifySelectedRowData(selectObject);
                        });
                    }
                }
                // The modified flag is set as soon as validation passes, before any confirmation
                // or service reply.
                PageParams["modified"] = true;
            }
            else MessageBox.Show(checkStr, () =>
            {
                BaseQueryFormAction actChangeName = ShowModifyForm("修改显示名称", "显示名称修改为：", param.GetValue("Comment", ""));
                (actChangeName.Form as BaseQueryFormForm).Ok += new EventHandler<System.ComponentModel.CancelEventArgs>(FieldModifyClickOk);
            });
        }
        #endregion
        #region 设置公式
        /// <summary>
        /// 设置公式内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSetFormula(object sender, EventArgs e)
        {
            CMControls.CMXWGrid TabGrid = this.GetActiveGrid();
            HashObject selectObject = TabGrid.SelectedRowData as HashObject;
            if (selectObject == null) return;
            string vchtype = selectObject.GetValue("vchtype", "");
            int CMXwColumnNo = selectObject.GetValue<int>("cmxwcolumnno");
            HashObject lnData = new HashObject();
            lnData["vchtype"] = vchtype;
            lnData["columnno"] = CMXwColumnNo;
            lnData["dataarea"] = GetActiveDataArea();
            // The order of checks matters: 112 and 113 also appear in Canset_Formula_VchNum but
            // open the date formula window; 117 opens the date interval window, and other listed
            // columns open the general formula window; any other column, such as 111, opens
            // nothing.
            if (ExtendFuc.In(CMXwColumnNo, new int[] { 112, 113 }))
            {
                // The first two windows refresh the grids only when Ok is raised.
                var window = PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/DateFormula.gaml", "IndustryTrade"), lnData);
                window.Ok += (csender, ce) =>
                {
                    RefreshAllGrid();
                    PageParams["modified"] = true;
                };
            }
            else if (ExtendFuc.In(CMXwColumnNo, new int[] { 117 }))
            {
                var window = PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/DateIntervalFormula.gaml", "IndustryTrade"), lnData);
                window.Ok += (csender, ce) =>
                {
                    RefreshAllGrid();
                    PageParams["modified"] = true;
                };
            }
            else if (Canset_Formula_VchNum.Contains(CMXwColumnNo))
            {
                var window = PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/Formula.gaml", "IndustryTrade"), lnData);
                // The general formula window refreshes the grids on Closed, so the grids reload
                // however that window is closed.
                window.Closed += (csender, ce) =>
                {
                    RefreshAllGrid();
                    PageParams["modified"] = true;
                };
            }

        }

        /// <summary>
        /// 关联信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoRelationBasicClick(object sender, EventArgs e)
        {
            // Double-click reaches this handler directly, so the button's enabled state is checked
            // here as well.
            if (!Form.btnRelationBasic.IsEnabled) return;
            CMControls.CMXWGrid TabGrid = this.GetActiveGrid();
            int vchtype = TabGrid.SelectedRowData.GetValue<int>("vchtype", 0);
            // Rows with a negative vchtype are skipped.
            if (TabGrid.SelectedRowData.GetValue<int>("vchtype", 0) < 0) return;
            HashObject lnData = new HashObject();
            lnData["VchType"] = vchtype;
            lnData["DataType"] = TabGrid.SelectedRowData.GetValue<int>("datatype");
            lnData["CustomName"] = TabGrid.SelectedRowData.GetValue<string>("titlename");
            lnData["BasicType"] = TabGrid.SelectedRowData.GetValue<int>("basictype");
            // The relation dialog receives the row's voucher type, data type, title name and basic
            // type; after Ok, all grids reload.
            SetRelationBasicAction act = new SetRelationBasicAction();
            act.PageParams = lnData;
            act.ExecuteModal();
            act.Form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>((s1, e1) =>
            {
                RefreshAllGrid();
                PageParams["modified"] = true;
            });

        }
        /// <summary>
        /// 基本选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBasicCliCk(object sender, EventArgs e)
        {
            if (!Form.btnBasic.IsEnabled) return;
            // Tab type 0 opens the custom basic dialog keyed by data type; tab types 1 and 2 open
            // the basic selection dialog keyed by column number and data area.
            if (GetActiveTabType() == 0)
            {
                CMControls.CMXWGrid TabGrid = this.GetActiveGrid();
                int vchtype = TabGrid.SelectedRowData.GetValue<int>("vchtype", 0);
                if (TabGrid.SelectedRowData.GetValue<int>("vchtype", 0) < 0) return;
                HashObject lnData = new HashObject();
                lnData["VchType"] = vchtype;
                lnData["DataType"] = TabGrid.SelectedRowData.GetValue<int>("datatype");
                lnData["CustomName"] = TabGrid.SelectedRowData.GetValue<string>("titlename");
                SetCustomBasicAction act = new SetCustomBasicAction();
                act.PageParams = lnData;
                act.ExecuteModal();
                SetCustomBasicForm form = act.Form;
                form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>((s1, e1) =>
                    {
                        RefreshAllGrid();
                        PageParams["modified"] = true;
                    });
            }
            else
            {
                CMControls.CMXWGrid TabGrid = this.GetActiveGrid();
                int vchtype = TabGrid.SelectedRowData.GetValue<int>("vchtype", 0);
                if (TabGrid.SelectedRowData.GetValue<int>("vchtype", 0) < 0) return;
                // Columns 125 and 126 must have column type 0 before a basic selection can be set;
                // type 1 is rejected with a message.
                if (ExtendFuc.In(TabGrid.SelectedRowData.GetValue<int>("cmxwcolumnno"), 125, 126) && TabGrid.SelectedRowData.GetValue<int>("columntype") == 1)
                {
                    MessageBox.Show("自定义3和4的类型必须选择文本才能设置基本信息选择。");
                    return;
                }
                HashObject lnData = new HashObject();
                lnData["VchType"] = vchtype;
                lnData["CMXwColumnNo"] = TabGrid.SelectedRowData.GetValue<int>("cmxwcolumnno");
                lnData["CMXwColumnNoName"] = TabGrid.SelectedRowData.GetValue<string>("fieldname");
                lnData["BasicFullName"] = TabGrid.SelectedRowData.GetValue<string>("basicfullname");
                lnData["ReturnTypeName"] = TabGrid.SelectedRowData.GetValue<string>("returntypename");
                // The active tab's data area scopes the selection, matching the data area used by
                // the other column updates.
                lnData["DataArea"] = GetActiveDataArea();
                lnData["BasicType"] = TabGrid.SelectedRowData.GetValue<int>("basictype");
                SetUpBasicSelectAction act = new SetUpBasicSelectAction();
                act.PageParams = lnData;
                act.ExecuteModal();
                SetUpBasicSelectForm form = act.Form;
                form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>((s1, e1) =>
                {
                    RefreshAllGrid();
                    PageParams["modified"] = true;
                });
            }
        }
        #endregion
        #region 辅助处理
        /// <summary>
        /// 刷新所有的表格,尽可能的保持下标不变刷新
        /// </summary>
        private void RefreshAllGrid(int index=0)
        {
            // Reloads the pages recursively in order, one ShowGrid at a time; a hidden page ends
            // the chain, which covers all loaded tabs because IniPageTable makes only the first
            // pages visible.
            if (index < this.Form.PageControl1.Items.Count)
            {
                TabPage page = this.Form.PageControl1.Items[index] as TabPage;
                if (page.IsVisible)
                {
                    CMControls.CMXWGrid tempGrid = page.Tag as CMControls.CMXWGrid;
                    if (tempGrid == null)
                        return;
                    int nDataArea = ClientCommonLibrary.Common.Func.StringToInt(tempGrid.Tag);
                    int nTabType = ClientCommonLibrary.Common.Func.StringToInt(page.ModuleTag);
                    int nVchType;
                    // The fixed voucher type wins; otherwise the selected tree node supplies it.
                    if (FVchType > 0) nVchType = FVchType;
                    else nVchType = ClientCommonLibrary.Common.Func.StringToInt((this.Form.tvVchList.SelectedNode.Data as IHashObject).GetValue<string>("vchtype", ""));
                    // The selected row index is restored after the refresh; for example, row 5 is
                    // reselected as long as the reloaded grid still has it.
                    int rowIndex = tempGrid.SelectedRowIndex;
                    ShowGrid(tempGrid, nVchType, nDataArea, nTabType, () =>
                    {
                        index++;
                        tempGrid.SelectedRowIndex = rowIndex;
                        this.RefreshAllGrid(index);
                    });
                }
            }
        }
        /// <summary>
        /// 设置按钮可用性
        /// </summary>
        private void SetButtonEnabled()
        {
            // With no selected tab, all four action buttons are disabled.
            if (this.Form.PageControl1.SelectedTab == null)
            {
                this.Form.btnModifyShow.IsEnabled = false;
                this.Form.btnSetFormula.IsEnabled = false;
                this.Form.btnBasic.IsEnabled = false;
                this.Form.btnRelationBasic.IsEnabled = false;
            }
            else
            {
                // The formula button is enabled only on tab type 2, the basic button on types 0
                // and 2, and the relation button on type 0 when FIsHasRelation is set.
                this.Form.btnSetFormula.IsEnabled = this.GetActiveTabType() == 2;
                //赋值
                this.Form.btnBasic.IsEnabled = ExtendFuc.In(this.GetActiveTabType(), 0, 2);
                this.Form.btnRelationBasic.IsEnabled = ExtendFuc.In(this.GetActiveTabType(), 0) && FIsHasRelation;
                if (GetActiveTabType() == 0)
                {
                    if (this.Form.TabGrid1.SelectedRowData != null)
                    {
                        int datatype = this.Form.TabGrid1.SelectedRowData.GetValue<int>("datatype");
                        this.Form.btnModifyShow.IsEnabled = !ExtendFuc.InRange(datatype, 62, 70) && !ExtendFuc.InRange(datatype, 111, 117);
                    }
                    else this.Form.btnModifyShow.IsEnabled = false;
                }
                this.Form.btnModifyShow.IsEnabled = true;
            }

            // CanSetFormula can disable the formula button for the whole voucher type, whatever
            // the tab or row.
            int vchType = FVchType > 0 ? FVchType : ClientCommonLibrary.Common.AppUtils.ToInt32((this.Form.tvVchList.SelectedNode.Data as IHashObject).GetValue<string>("vchtype", ""));
            if (!Service.CanSetFormula(vchType))
                this.Form.btnSetFormula.IsEnabled = false;
        }

        /// <summary>
        /// 切换页签激发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoPageSelected(object sender, EventArgs e)
        {
            // Both the tab-level and the row-level rules are applied, the row-level ones last so
            // they take precedence.
            if (this.Form.PageControl1.SelectedTab == null) return;
            SetButtonEnabled();//设置按钮可用性
            OnGridSelectionChanged(sender, e);
        }
        /// <summary>
        /// 当前选项列发生改变时执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnGridSelectionChanged(object sender, EventArgs e)
        {
            // Without a selected tab or row, the button states set by SetButtonEnabled are left as
            // they are.
            if (this.Form.PageControl1.SelectedTab == null || this.GetActiveGrid().SelectedRowData == null) return;
            if (GetActiveTabType() == 0)
            {
                int datatype = this.GetActiveGrid().SelectedRowData.GetValue<int>("datatype");
                // This holds true when the row's issystem value is 0.
                bool issystem = this.GetActiveGrid().SelectedRowData.GetValue<int>("issystem") == 0;
                // The basic button is enabled only for non-system rows with datatype 62 to 70 or
                // 117; for example, datatype 117 with issystem 0 enables it, while datatype 100
                // disables it.
                if (!ExtendFuc.In(datatype, 62, 63, 64, 65, 66, 67, 68, 69, 70, 117))
                    this.Form.btnBasic.IsEnabled = false;
                else
                    this.Form.btnBasic.IsEnabled = issystem;
                // The relation button needs both the basic button and FIsHasRelation, and the
                // formula button is always off on tab type 0.
                this.Form.btnRelationBasic.IsEnabled = this.Form.btnBasic.IsEnabled && FIsHasRelation;
                this.Form.btnSetFormula.IsEnabled = false;
                // The name button follows the datatype ranges 62 to 70 and 111 to 117.
                this.Form.btnModifyShow.IsEnabled = ExtendFuc.InRange(datatype, 62, 70) || ExtendFuc.InRange(datatype, 111, 117);

            }
            else
            {
                // On tab types 1 and 2 the rules key on the column number and the row's readonly
                // and enabled values.
                int cmxwcolumnno = this.GetActiveGrid().SelectedRowData.GetValue<int>("cmxwcolumnno");
                int readOnly = this.GetActiveGrid().SelectedRowData.GetValue<int>("readonly");
                int enabled = this.GetActiveGrid().SelectedRowData.GetValue<int>("enabled");
                //设置基本信息和设置公式按钮的可用性
                this.Form.btnBasic.IsEnabled = ExtendFuc.In(cmxwcolumnno, 41, 42, 43, 44, 45, 80, 81, 82, 83, 84, 125, 126) &&  //可以设置基础信息的字段
                                        readOnly == 0 && enabled == 1;   //不是只读的同时是激活状态
                // && binds before ||, so column 117 is always enabled here: for example, column 20
                // with readonly 1 is disabled, while column 117 with readonly 1 is enabled until
                // the CanSetFormula check below.
                this.Form.btnSetFormula.IsEnabled = Canset_Formula_VchNum.Contains(cmxwcolumnno) && readOnly == 0 && enabled == 1 || cmxwcolumnno == 117;
                // Columns 13, 14, 125 and 126 cannot be renamed.
                this.Form.btnModifyShow.IsEnabled = !ExtendFuc.In(cmxwcolumnno, 13, 14, 125, 126);
                this.Form.btnRelationBasic.IsEnabled = false;
            }
            // The same voucher-level CanSetFormula check as in SetButtonEnabled runs last, so it
            // can turn off a formula button that the row rules enabled.
            int vchType = FVchType > 0 ? FVchType : ClientCommonLibrary.Common.AppUtils.ToInt32((this.Form.tvVchList.SelectedNode.Data as IHashObject).GetValue<string>("vchtype", ""));
            if (!Service.CanSetFormula(vchType))
                this.Form.btnSetFormula.IsEnabled = false;
        }
        /// <summary>
        /// 按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoKeyDown(object sender, EventArgs e)
        {

        }
        #endregion



    }
}
