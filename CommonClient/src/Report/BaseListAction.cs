/*
 * Runs a paged list page of hierarchical base records, with a tree on the left, a grid on the
 * right, and toolbar actions for add, copy-add, modify, delete, drilling into a category, moving
 * up a level and switching between the level-by-level view and a flat list. Initialize must run
 * first: it finds the controls and takes queryParams from the form's page parameters. Tree clicks,
 * navigation and edits then change that one object, and it is passed to every grid.Pager.Refresh
 * as the query. Hierarchy lives in typeid strings built from 5-character segments, with "00000" as
 * the top level, so a parent id is the child id minus its last five characters. Tree and grid are
 * kept in step: grid refreshes call LocateTreeNode to select the matching node, and node selection
 * reloads the grid through OnTreeNodeClick.
 */
using System.Windows;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonServer.Report.Proxy;
using System;
using System.Collections;
using System.Collections.Generic;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Report
{
    /// <summary>
    /// Generic over the page form and its list service proxy. It also implements the print
    /// interceptor and print-right interfaces, so report printing goes through DoBeforePrint and
    /// HasPrintRight below.
    /// </summary>
    public abstract class BaseListAction<TForm, TService> : PageAction<TForm, TService>, IPrintReportInterceptor, IPrintReportCheckRight
        where TForm : Form
        where TService : BaseListServiceProxy
    {

        #region 属性

        protected int rowIndex = 0;
        /// <summary>
        /// Table name read from the BasicTable page parameter in Initialize and sent by
        /// RefreshTreeView. OnTreeNodeClick updates PageParams["BasicTable"] but not this field.
        /// </summary>
        protected string basicTable = "";
        private const string CategoryFlag = "";
        /// <summary>
        /// Initialize creates this stack with "00000" as its single entry.
        /// </summary>
        protected Stack<string> basePathId;
        protected List<string> basePathName;
        /// <summary>
        /// Set by OnGridSelectionChanged in grouped view when a row is selected. Add falls back to
        /// it as the type id when neither a grid row nor a tree node is selected.
        /// </summary>
        protected string SelectTypeId;
        /// <summary>
        /// True while the grid shows one level under queryParams["ParTypeId"], which is the only
        /// state in which Prior is enabled. ShowGroup and ShowList flip it and copy it into
        /// queryParams["IsGroup"].
        /// </summary>
        protected bool isGroup;
        /// <summary>
        /// Query object cast from Form.PageParams in Initialize and passed to every pager refresh.
        /// This class reads and writes the keys BaseMode, ParTypeId, BasicTable, IsGroup, filter
        /// and TypeId.
        /// </summary>
        protected HashObject queryParams;
        /// <summary>
        /// Replaced by SetRight from the powerdetail page parameter. Its Print flag drives
        /// print-button visibility, grid export and HasPrintRight.
        /// </summary>
        protected PowerDetailRelations powerDetail = new PowerDetailRelations();

        protected Label lblClassPath;

        protected XWGrid grid;

        protected CMToolButton btnPrior;

        protected CMToolButton btnList;

        protected TextEdit edtFilter = null;
        protected TreeView treeView = null;
        protected CheckBox chkExpandAll;
        #endregion

        #region 构造

        public BaseListAction()
        {
        }

        public BaseListAction(TForm form)
            : base(form)
        {
        }

        #endregion

        #region 方法

        #region 覆盖方法

        /// <summary>
        /// 显示行号，以区别是否分类
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected internal void DoGetRowNo(object sender, DataGridGetRowNoEventArgs e)
        {
            if (e.RowData == null)
            {
                return;
            }
            // Only rows with a positive sonnum count as categories. For those, a null row number
            // becomes an empty string, and any number the grid already supplied is kept.
            if (CheckDataIsCategory((IHashObject)e.RowData))
            {
                e.RowNo = e.RowNo ?? "";
            }
        }

        /// <summary>
        /// Created by IniLocateAndFilter only when the grid exists. The filter, locate and
        /// grid-refresh handlers at the end call through it.
        /// </summary>
        private CommonClient.CommonBox.CMGridOperation mGridOperation = null;
        private CMGridOperationTools gridOperationTools = null;

        public override void Initialize()
        {
            // base.Initialize runs before anything here reads Form or PageParams. The control
            // lookups come before SetRight and IniLocateAndFilter because both use grid.
            base.Initialize();
            basePathId = new Stack<string>();
            basePathId.Push("00000");
            basePathName = new List<string>();
            queryParams = (HashObject)this.Form.PageParams;
            isGroup = queryParams.GetValue<bool>("IsGroup");
            this.lblClassPath = (Label)this.Form.FindControl("lblClassPath");
            btnPrior = this.Form.FindControl<CMToolButton>("btnPrior");
            edtFilter = this.Form.FindControl<TextEdit>("edtFilter");
            btnList = this.Form.FindControl<CMToolButton>("btnList");
            grid = (XWGrid)this.Form.FindControl("grid");
            treeView = this.Form.FindControl<TreeView>("BaseInfoTree");
            chkExpandAll = this.Form.FindControl<CheckBox>("chkExpandAll");
            gridOperationTools = (CMGridOperationTools)this.Form.FindControl("GridOperation");
            CommonFunc.SetXWGridRightDisableFields(grid);
            basicTable = this.PageParams.GetValue<string>("BasicTable");
            if (gridOperationTools != null)
            {
                // The grid's own filter tool is hidden whenever the service reports IsDBToPager.
                gridOperationTools.GridFilterVisible = !this.Service.IsDBToPager();
            }
            SetRight();
            IniLocateAndFilter();
            if (treeView != null)
            {
                // The same 200-pixel tree width is applied again by ResetSize.
                this.treeView.Width = 200;
            }
        }

        protected virtual void IniLocateAndFilter()
        {
            if (grid != null)
            {
                mGridOperation = new CMGridOperation(grid);
            }
        }

        internal void BtnRefreshData(object sender, EventArgs e)
        {
            // Uses the default RefGridData of true, so after the tree reloads and a node is
            // located, the grid is reloaded too.
            this.RefreshTreeView();
        }

        internal void OnTreeNodeClick(object sender, EventArgs e)
        {
            // Also called with null arguments from the locate methods; it relies only on
            // treeView.SelectedNode, never on sender or e.
            if (treeView.SelectedNode == null)
                return;
            // Hook runs before any parameter is changed, so overrides still see the previous
            // node's values.
            this.AfterTreeNodeChange();
            var rowData = treeView.SelectedNode.Data as IHashObject;
            var baseMode = rowData.GetValue<string>("BaseMode");
            string baseTable = rowData.GetValue<string>("BasicTable");
            // The node's BaseMode and BasicTable go into both PageParams and queryParams, and the
            // node's typeid becomes the ParTypeId the pager queries under. Example: clicking a
            // node with typeid "00001" shows that category's children in grouped view.
            PageParams["BaseMode"] = baseMode;
            PageParams["BasicTable"] = baseTable;
            queryParams["BaseMode"] = baseMode;
            queryParams["ParTypeId"] = rowData.GetValue<string>("typeid");
            queryParams["BasicTable"] = baseTable;
            queryParams["IsGroup"] = isGroup;
            queryParams["filter"] = edtFilter == null ? string.Empty : edtFilter.Text.Trim();
            grid.Pager.Refresh(queryParams, () =>
            {
                // The category path label is rebuilt only after the page has loaded, using the
                // ParTypeId set above.
                GetCategoryPath(baseTable);
            });
        }
        protected virtual void AfterTreeNodeChange()
        {

        }


        internal virtual void OnFormLoaded(object sender, EventArgs e)
        {
            // Expands the first root node at once but queues its selection on the dispatcher, so
            // selection happens on a later dispatcher turn.
            if (this.treeView.ChildNodes[0] != null)
            {
                this.treeView.ChildNodes[0].IsExpanded = true;
                Form.Dispatcher.BeginInvoke(() =>
                    this.treeView.SelectedNode = this.treeView.ChildNodes[0]);
            }
        }

        private bool IsCustomBaseType(string baseMode)
        {
            // These four BaseMode values make LocateTreeNode search the tree even when ParTypeId
            // is empty or "00000". For every other mode, such a ParTypeId just selects the first
            // root node.
            if (baseMode == "CT1" ||
                baseMode == "CT2" ||
                baseMode == "CT3" ||
                baseMode == "CT4")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 刷新左边的基础树
        /// </summary>
        /// <param name="RefGridData">是否定位右边的 gird，有时候当右边的 grid 已经定位好之后，不想再次加载（调用 OntreeNodeClick）可以将参数设置为 false</param>
        protected void RefreshTreeView(bool RefGridData = true)
        {
            // Without a tree there is nothing to reload or locate, and the grid is left alone.
            if (treeView == null)
                return;
            var loadData = new HashObject();
            loadData["BasicTable"] = this.basicTable;

            // BasicName is the form title with all spaces removed. One specific title is replaced
            // by a shorter name before sending.
            var basicName = Form.Title.ToString().Replace(" ", "");
            if (basicName == "结算方式设置")
            {
                basicName = "结算方式";
            }
            loadData["BasicName"] = basicName;
            loadData["BaseMode"] = PageParams.GetValue<string>("BaseMode");
            // Callback order: bind the data, expand the first root, optionally expand everything
            // when the check box is ticked, then queue the locate step.
            Service.LoadBaseInfoTree(loadData, result =>
                {
                    treeView.DataSource = result;
                    treeView.Focus();
                    this.TreeViewFristNodeExpanded();
                    if (this.chkExpandAll.IsChecked)
                    {
                        foreach (var node in treeView.ChildNodes)
                        {
                            ExpandAllNode(node, chkExpandAll.IsChecked);
                        }
                    }
                    // With RefGridData false, the node is selected but OnTreeNodeClick is not
                    // called. DeleteBase and RefreshListAfterModify pass false because they have
                    // already refreshed the grid themselves.
                    Form.Dispatcher.BeginInvoke(() => this.LocateTreeNode(treeView.ChildNodes, RefGridData));
                });
        }
        protected virtual void TreeViewFristNodeExpanded()
        {
            if (treeView == null)
            {
                return;
            }
            // Virtual so a derived page can expand differently after each tree load;
            // RefreshTreeView calls it on every reload.
            if (this.treeView.ChildNodes[0] != null)
                this.treeView.ChildNodes[0].IsExpanded = true;
        }

        /// <summary>
        /// 定位到左边的基础树上
        /// </summary>
        /// <param name="nodes"></param>
        private void LocateTreeNode(TreeNodeCollection nodes, bool RefGridData)
        {
            if (treeView == null)
            {
                return;
            }
            string baseMode = queryParams.GetValue<string>("BaseMode");
            // There is a node to find when the mode is one of the four custom types, or when
            // ParTypeId is neither empty nor "00000". Example: BaseMode "P" with ParTypeId "00000"
            // queues selection of the first root node and returns.
            bool isHavePar = IsCustomBaseType(baseMode) ? true : (!queryParams["ParTypeId"].Equals("") && !queryParams["ParTypeId"].Equals("00000") ? true : false);
            if (!isHavePar)
            {
                Form.Dispatcher.BeginInvoke(() =>
                {
                    this.treeView.SelectedNode = this.treeView.ChildNodes[0];
                    // When RefGridData is true, the grid reloads for that first root through
                    // OnTreeNodeClick.
                    if (RefGridData) this.OnTreeNodeClick(null, null);
                });
                return;
            }
            // Depth-first search: each node is tested, then its children are searched recursively.
            // A match stops the scan of the remaining siblings at that level.
            foreach (var node in nodes)
            {
                if (LocatedTreeNode(node, RefGridData)) break;

                if (node.ChildNodes.Count > 0)
                {
                    this.LocateTreeNode(node.ChildNodes, RefGridData);
                }
            }
        }

        /// <summary>
        /// 定位单个结点，如果定位到则返回 true，否则返回 false
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool LocatedTreeNode(TreeNode node, bool RefGridData)
        {
            var th = node.Data as HashObject;
            // A node matches only when both its BaseMode and its typeid equal the query's BaseMode
            // and ParTypeId. The same typeid under a different mode does not match.
            if (th.GetValue<string>("BaseMode") == queryParams.GetValue<string>("BaseMode")
                && th.GetValue<string>("typeid") == queryParams.GetValue<string>("ParTypeId"))
            {
                // Ancestors are expanded so the selected node is visible. Selection itself is
                // queued on the dispatcher, like the other selections in this class.
                ExpandParentNode(node);
                treeView.Focus();
                Form.Dispatcher.BeginInvoke(() =>
                {
                    this.treeView.SelectedNode = node;
                    if (RefGridData) this.OnTreeNodeClick(null, null);
                });
                return true;
            }
            return false;
        }

        /// <summary>
        /// 展开父结点
        /// </summary>
        /// <param name="node"></param>
        private void ExpandParentNode(TreeNode node)
        {
            // Walks up to the root, expanding each ancestor; a root node stops the recursion
            // immediately.
            if (node.ParentNode == null) return;
            node.ParentNode.IsExpanded = true;
            ExpandParentNode(node.ParentNode);
        }

        internal void OnExpandAllClick(object sender, EventArgs e)
        {
            foreach (var node in treeView.ChildNodes)
            {
                ExpandAllNode(node, chkExpandAll.IsChecked);
            }
            // When collapsing, ParTypeId is cut to its top-level ancestor so the located node is
            // one that stays visible. Example: "0000100003" becomes "00001", and an empty value
            // becomes "00000". The grid is then reloaded for that node.
            if (!chkExpandAll.IsChecked)
            {
                string typeId = queryParams.GetValue<string>("ParTypeId");
                queryParams["ParTypeId"] = string.IsNullOrEmpty(typeId) ? "00000" : typeId.Substring(0, 5);
                this.LocateTreeNode(this.treeView.ChildNodes, true);
            }
        }

        private void ExpandAllNode(TreeNode node, bool isExpand)
        {
            // Leaves are left untouched. For other nodes, the node and every descendant that has
            // children get the same IsExpanded value.
            if (!node.HasChildren) return;
            node.IsExpanded = isExpand;
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                node.ChildNodes[i].IsExpanded = isExpand;
                ExpandAllNode(node.ChildNodes[i], isExpand);
            }
        }

        /// <summary>
        /// 设置权限
        /// </summary>
        public void SetRight()
        {
            //获取权限详细信息
            powerDetail = CommonFunc.GetDetailLimit(PageParams.GetValue<string>("powerdetail", ""));
            //禁用或启用打印按钮
            if (this.Form.FindControl<CMToolPrintButton>("btnPrint") != null)
            {
                // A single Print right controls both the print button's visibility and whether the
                // grid allows export. The grid is only touched when a btnPrint control exists.
                var PrintRight = powerDetail.Detail[FuncDetailPowers.Print];
                this.Form.FindControl<CMToolPrintButton>("btnPrint").IsVisible = PrintRight;
                grid.AllowExport = PrintRight;
            }
        }
        #endregion

        #region 按钮操作

        protected internal void DoClose(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        /// <summary>
        /// Implemented by each derived page to open its add popup. Add passes the selected row's
        /// typeid (or "00000"), the parent id to add under, whether a child is being added, and
        /// copyId, which equals typeId only when copying and is "00000" otherwise.
        /// </summary>
        abstract protected void SetAddPopup(IHashObject dataRow, string typeId, string parId, bool isAddChild, string copyId, bool isCopy);

        /// <summary>
        /// Receives the selected grid row; Modify only calls it when a row is selected.
        /// </summary>
        abstract protected void SetModifyPopup(IHashObject dataRow);

        /// <summary>
        /// 具体的列表刷新，考虑到有时需要刷新两个列表
        /// </summary>
        /// <param name="queryParams"></param>
        protected virtual void RefreshListUI(IHashObject queryParams)
        {
            // After the page loads, Prior is enabled only in grouped view below the root.
            // LocateTreeNode is called with true, so the matching node's OnTreeNodeClick refreshes
            // the grid again using that node's parameters.
            grid.Pager.Refresh(queryParams, () =>
            {
                grid.Pager.Dispatcher.BeginInvoke(() =>
                {
                    btnPrior.IsEnabled = (this.isGroup && queryParams.GetValue<string>("ParTypeId", "") != "00000");
                    this.LocateTreeNode(treeView.ChildNodes, true);
                    this.grid.Focus();
                });
                // The button label is recomputed from isGroup on every refresh made through this
                // method.
                btnList.Text = (isGroup) ? "列表" : "分级";
            });
        }

        /// <summary>
        /// 列表视图时设置按钮状态
        /// </summary>
        protected virtual void ListViewLostChange(ViewMode vMode)
        {
            // Delete, subclass and classed buttons are enabled only for ViewMode.ListView. The
            // catch absorbs any failure, such as a button missing from the form, and skips the
            // remaining assignments.
            try
            {
                var btnCategory = Form.FindControl<CMToolButton>("btnClassed");
                var btnDelete = Form.FindControl<CMToolButton>("btnDelete");
                var btnSubCategory = Form.FindControl<CMToolButton>("btnSubClass");
                var bRet = vMode == ViewMode.ListView;
                btnSubCategory.IsEnabled = bRet;
                btnDelete.IsEnabled = bRet;
                btnCategory.IsEnabled = bRet;
            }
            catch (Exception)
            {
            }
        }
        internal void ListBase(string gridName)
        {
            var grid = Form.GetControl<DataGrid>(gridName);
            if (grid == null)
            {
                return;
            }
            // Grouped view asks whether to list everything or only part, then switches to the flat
            // list. Flat view switches straight back to grouped view. The button states follow the
            // switch: disabled in the flat list, enabled again in grouped view.
            if (isGroup)
            {
                var query = new CommonClient.CommonBox.MultiRadioBoxAction(new string[] { "全部列表", "部分列表" });
                query.ExecuteModal();

                ((CommonClient.CommonBox.MultiRadioBoxForm)query.Form).Ok += (senderOk, eOk) =>
                {
                    // Option index 1, the second choice, means list only the selected category.
                    // Any other result lists from the root.
                    int select = query.Form.PageParams.GetValue<int>("result");
                    if (!ShowList(grid, select))
                    {
                        Galbenia.Windows.Common.MessageBox.Show("请选择一类进行列表。");
                    }
                    else this.ListViewLostChange(ViewMode.TableView);
                };
            }
            else
            {
                ShowGroup();
                this.ListViewLostChange(ViewMode.ListView);
            }
        }

        protected virtual void ShowGroup()
        {
            // The filter text is cleared first, so the toggled view always loads unfiltered.
            if (edtFilter != null) edtFilter.Text = "";
            isGroup = !isGroup;
            queryParams["IsGroup"] = isGroup;
            queryParams["filter"] = edtFilter == null ? string.Empty : edtFilter.Text.Trim();
            RefreshListUI(queryParams);
        }

        protected virtual bool ShowList(DataGrid grid, int select)
        {
            // Partial listing needs a selected row with sonnum above zero, and its typeid becomes
            // the new ParTypeId. Example: a selected row with sonnum 0 returns false, and isGroup
            // and the query stay unchanged.
            if (select == 1)
            {
                IHashObject dataRow = grid.SelectedRowData;
                if (dataRow != null)
                {
                    if (int.Parse(dataRow["sonnum"].ToString()) <= 0)
                        return false;
                    queryParams["ParTypeId"] = dataRow.GetValue<string>("typeid");
                }
                else
                    return false;
            }
            else
            {
                queryParams["ParTypeId"] = "00000";
            }

            isGroup = !isGroup;
            queryParams["IsGroup"] = isGroup;
            queryParams["filter"] = edtFilter == null ? string.Empty : edtFilter.Text.Trim();
            RefreshListUI(queryParams);
            return true;
        }

        /// <summary>
        /// 当删除记录后,判断是否分级,如果父级下的最后一条记录,则返回上一层,显示父类的兄弟记录
        /// </summary>
        /// <param name="typeId"></param>
        /// <param name="grid"></param>
        protected virtual void DeleteBase(string baseType, string typeId, XWGrid grid, int index)
        {
            // Everything after the delete runs only when the service reports success. The grid
            // argument is the XWGrid looked up by Delete.
            Service.DeleteBase(baseType, typeId, (result) =>
            {
                if (!result) return;
                if (grid == null)
                    return;

                // When the deleted row was the only record on the first page of a non-root level,
                // that level is now empty. ParTypeId then moves up one level so the refreshed page
                // shows the parent's siblings.
                if (grid.RecordCount == 1 && grid.Pager.PageIndex == 0
                    && !queryParams.GetValue<string>("ParTypeId", "00000").Equals("00000"))
                    GetParentIDNew();
                // The same page index is reloaded. The tree reloads without reloading the grid,
                // and the selection stays at the deleted row's index or moves to the last row.
                // Example: deleting index 3 with 3 rows left selects index 2.
                grid.Pager.RefreshPage(this.queryParams, grid.Pager.PageIndex, () =>
                {
                    this.btnPrior.IsEnabled = (this.isGroup && this.queryParams.GetValue<string>("ParTypeId", "") != "00000");

                    this.RefreshTreeView(false);

                    if (index < grid.RecordCount)
                        grid.SelectedRowIndex = index;
                    else if (grid.RecordCount > 0)
                    {
                        grid.SelectedRowIndex = grid.RecordCount - 1;
                    }
                });
            });
        }

        protected void GetParentIDNew()
        {
            // Drops the last 5-character segment, and anything of 5 characters or fewer becomes
            // the root. Example: "0000100002" becomes "00001", and "00001" becomes "00000".
            string typeId = queryParams.GetValue<string>("ParTypeId", "00000");
            if (typeId.Length <= 5)
                queryParams["ParTypeId"] = "00000";
            else
                queryParams["ParTypeId"] = typeId.Substring(0, typeId.Length - 5);
        }

        private string GetParentID(string typeid)
        {
            // Same parent rule as GetParentIDNew, but it returns the result instead of writing it
            // into queryParams.
            if (typeid.Length <= 5) return "00000";
            return typeid.Substring(0, typeid.Length - 5);
        }

        protected virtual void RefreshPriorUI()
        {
            // Prior is enabled only in grouped view, and only when ParTypeId is not the root.
            btnPrior.IsEnabled = (isGroup && queryParams.GetValue<string>("ParTypeId", "") != "00000");
        }

        protected void Prior(string gridName)
        {
            var grid = Form.GetControl<DataGrid>(gridName);
            if (grid == null)
            {
                return;
            }
            // The current level is remembered so the refreshed parent level can reselect the
            // category the user came from. Example: leaving "0000100002" loads level "00001" and
            // selects the row whose typeid is "0000100002".
            string oldparid = queryParams.GetValue<string>("ParTypeId", "");
            // A 5-character id, including "00000" itself, goes to the root; longer ids lose their
            // last segment.
            if (queryParams["ParTypeId"].ToString().Length == 5)
            {
                queryParams["ParTypeId"] = "00000";
            }
            else
            {
                queryParams["ParTypeId"] = queryParams["ParTypeId"].ToString().Substring(0, queryParams["ParTypeId"].ToString().Length - 5);
            }
            queryParams["filter"] = edtFilter != null ? edtFilter.Text.Trim() : string.Empty;
            grid.Pager.Refresh(queryParams, () =>
            {
                this.RefreshPriorUI();
                // The tree is synced without reloading the grid, because this refresh already
                // loaded the wanted level.
                this.LocateTreeNode(treeView.ChildNodes, false);
                for (int i = 0; i < grid.RecordCount; i++)
                {
                    if (grid.GetRowData(i).GetValue<string>("typeid") == oldparid)
                    {
                        grid.SelectedRowIndex = i;
                        break;
                    }
                }
                grid.Focus();
            });
        }

        protected virtual void RefreshCategoryUI()
        {
            // Only ever enables Prior; nothing here disables it.
            if (this.btnPrior.IsEnabled == false)
                this.btnPrior.IsEnabled = true;
        }

        protected void Category(string gridName)
        {
            var grid = Form.GetControl<DataGrid>(gridName);
            if (grid == null)
            {
                return;
            }
            IHashObject dataRow = grid.SelectedRowData;
            // CheckAlert reports a null row, and the explicit return below stops the method either
            // way.
            UIUtils.CheckAlert(dataRow == null, "dataRow为null");
            if (dataRow == null)
            {
                return;
            }
            // The selected row's sonnum is raised by one locally before NextLayer.
            // CheckDataIsCategory treats any positive sonnum as a category.
            dataRow["sonnum"] = dataRow.GetValue<int>("sonnum") + 1;
            queryParams["filter"] = edtFilter != null ? edtFilter.Text.Trim() : string.Empty;
            (grid as XWGrid).NextLayer();
            // ParTypeId is read from grid.SelectedRowData after NextLayer has run.
            queryParams["ParTypeId"] = grid.SelectedRowData.GetValue<string>("typeid", "");

            // Tree sync is queued on the pager's dispatcher and does not reload the grid.
            this.grid.Pager.Dispatcher.BeginInvoke(() =>
            {
                this.LocateTreeNode(treeView.ChildNodes, false);
            });
        }

        protected void RefreshListAfterAdd(DataGrid grid, string typeId, string parId, bool isAddChild, string newTypeID)
        {
            if (grid == null)
                return;

            queryParams["filter"] = edtFilter == null ? string.Empty : edtFilter.Text.Trim();

            // With no selection, the level parId is reloaded and the new record is selected by its
            // typeid. TypeId is cleared so it does not narrow the query.
            if (grid.SelectedRowData == null)
            {
                queryParams["TypeId"] = "";
                queryParams["ParTypeId"] = parId;
                grid.Pager.Refresh(queryParams, () =>
                {
                    LocateByTypeid(grid, newTypeID);
                });
            }
            else if (isAddChild && grid.SelectedRowData.GetValue<string>("parid", "") != parId)
            {
                IHashObject dataRow = grid.SelectedRowData;
                if (dataRow == null)
                    return;
                dataRow["sonnum"] = dataRow.GetValue<int>("sonnum") + 1;
                (grid as XWGrid).NextLayer();
                queryParams["ParTypeId"] = grid.SelectedRowData.GetValue<string>("typeid", "");
                this.grid.Pager.Dispatcher.BeginInvoke(() =>
                {
                    RefreshTreeView();
                });

            }
            else
            {
                queryParams["TypeId"] = "";
                queryParams["ParTypeId"] = parId;
                grid.Pager.Refresh(queryParams, () =>
                {
                    LocateByTypeid(grid, newTypeID);
                });
            }
        }

        private static void LocateByTypeid(DataGrid grid, string newTypeID)
        {
            // An empty id skips locating. The grid must be a CMXWGrid, and a negative CMFindSame
            // result means no row matched, so the selection stays unchanged.
            if (!string.IsNullOrEmpty(newTypeID))
            {
                var index = (grid as CMXWGrid).CMFindSame("typeid", newTypeID);
                if (index >= 0)
                    grid.SelectedRowIndex = index;
            }
        }

        protected void RefreshListAfterModify(DataGrid grid)
        {
            if (grid == null)
                return;

            queryParams["filter"] = edtFilter == null ? string.Empty : edtFilter.Text.Trim();
            // The edited row's typeid is captured before the refresh, because the refresh replaces
            // the rows and the selection index may change.
            string pTypeid = grid.SelectedRowData.GetValue<string>("typeid");

            int PageIndex = grid.Pager.PageIndex;
            grid.Pager.Refresh(queryParams, () =>
            {
                var newRowIndex = GetPtypeRowIndex(grid.SaveData(), pTypeid);
                if (newRowIndex >= 0)
                    grid.SelectedRowIndex = newRowIndex;
                this.grid.Pager.Dispatcher.BeginInvoke(() =>
                {
                    // The tree is reloaded without reloading the grid, and only when the
                    // reselected row is a category.
                    if (CheckDataIsCategory(grid.SelectedRowData))
                        RefreshTreeView(false);
                });
            });
        }

        private int GetPtypeRowIndex(IList data, string ptypeid)
        {
            // Linear search over the grid's saved rows. Null entries are skipped, and -1 means the
            // list was empty or no row had that typeid.
            if (data.Count == 0)
                return -1;

            for (int index = 0; index < data.Count; index++)
            {
                var dr = (HashObject)data[index];
                if (dr == null)
                    continue;
                string typeid = dr.GetValue<string>("typeid");
                if (typeid == ptypeid)
                    return index;
            }
            return -1;
        }
        /// <summary>
        /// 新增
        /// <param name="gridName">控件名称</param>
        /// <param name="isAddChild">是否增加子类型记录</param>
        /// </summary>
        public void Add(string gridName, bool isAddChild, bool isCopyAdd)
        {
            // CheckError blocks editing in a query-only account. Adding a child needs a selected
            // row; otherwise nothing happens.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            var grid = Form.GetControl<DataGrid>(gridName);
            if (grid == null)
            {
                return;
            }
            IHashObject dataRow = grid.SelectedRowData;
            if (isAddChild && dataRow == null)
            {
                return;
            }

            // All three ids default to the root and are overwritten only by the branches below.
            string typeId = "00000";
            string parId = "00000";
            string copyId = "00000";

            if (dataRow != null)
            {
                typeId = string.IsNullOrEmpty(dataRow["typeid"].ToString()) ? "00000" : dataRow["typeid"].ToString();
                if (isCopyAdd)
                {
                    copyId = typeId;
                }
                if (!isAddChild)
                {
                    // A sibling add goes under the selected row's parid, and an empty parid means
                    // the root.
                    parId = string.IsNullOrEmpty(dataRow["parid"].ToString()) ? "00000" : dataRow["parid"].ToString();
                    SetAddPopup(dataRow, typeId, parId, isAddChild, copyId, isCopyAdd);
                }
                else
                {
                    // A BaseMode of "C" is sent to BaseIsDeleted as "B", and any other mode is
                    // sent unchanged. The popup opens only from the success callback, with parId
                    // still "00000".
                    Service.BaseIsDeleted((Form.PageParams.GetValue<string>("BaseMode", "") == "C") ? "B" : Form.PageParams.GetValue<string>("BaseMode", ""), typeId, new WebServiceSucceedEventHandler(() =>
                    {
                        SetAddPopup(dataRow, typeId, parId, isAddChild, copyId, isCopyAdd);
                    }));
                }
            }
            else
            {
                if (this.treeView != null && this.treeView.SelectedNode != null)
                {
                    IHashObject data = treeView != null ? treeView.SelectedNode.Data as IHashObject : null;
                    // With no grid row but a selected tree node, the new record goes under that
                    // node's typeid, with an empty typeId and a fresh HashObject as the row.
                    parId = data != null ? data.GetValue<string>("typeid", String.Empty) : "00000";
                    SetAddPopup(new HashObject(), "", parId, false, copyId, isCopyAdd);
                }
                else
                {
                    // With neither a row nor a tree node, SelectTypeId and the current ParTypeId
                    // are used. Adding a child in this state does nothing.
                    typeId = SelectTypeId;
                    copyId = "";

                    if (!isAddChild)
                    {
                        parId = queryParams.GetValue<string>("ParTypeId", "00000");
                        SetAddPopup(dataRow, typeId, parId, isAddChild, copyId, false);
                    }
                }
            }
        }

        /// <summary>
        /// 修改
        /// <param name="gridName">控件名称</param>
        /// </summary>
        public void Modify(string gridName)
        {
            // Same query-only account check as Add. Without a selected row, no popup opens.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            var grid = Form.GetControl<DataGrid>(gridName);
            if (grid == null)
            {
                return;
            }
            IHashObject dataRow = grid.SelectedRowData;
            if (dataRow == null)
            {
                return;
            }

            SetModifyPopup(dataRow);

        }

        /// <summary>
        /// 删除
        /// <param name="gridName">控件名称</param>
        /// <param name="baseType">基本信息类型</param>
        /// </summary>
        public void Delete(string gridName, string baseType)
        {
            // Same query-only account check as Add.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            var grid = Form.GetControl<DataGrid>(gridName);
            if (grid == null)
            {
                return;
            }
            IHashObject dataRow = grid.SelectedRowData;
            if (dataRow == null)
            {
                return;
            }
            // The index is captured before the confirmation, so DeleteBase can reselect a nearby
            // row afterwards.
            int index = grid.SelectedRowIndex;

            CheckOtherCode(dataRow["typeid"].ToString(),
                false,
                () =>
                {
                    // Runs only after confirmation. CheckError refuses rows with child records, so
                    // a category must be emptied before it can be deleted.
                    UIUtils.CheckError(AppUtils.ToInt32(dataRow["sonnum"]) > 0, "此记录为一个类信息，不能删除。");
                    this.DeleteBase(baseType, dataRow["typeid"].ToString(), this.Form.GetControl<XWGrid>(gridName), index);
                });
        }
        public virtual void CheckOtherCode(string typeid, bool isAdd, Action runOver)
        {
            // An add runs the action immediately. A delete first asks for confirmation and runs
            // the action only on a yes. Derived pages can override this virtual method to add
            // their own checks.
            if (isAdd) runOver.Invoke();
            else Galbenia.Windows.Common.MessageBox.Confirm("数据删除后不能恢复，请确认删除。", isTrue =>
            {
                if (!isTrue)
                    return;
                runOver.Invoke();
            });
        }

        public bool CheckDataIsCategory(IHashObject dataRow)
        {
            // A null row or a missing sonnum key is never a category. Example: sonnum "3" is a
            // category, and "0" is not.
            return dataRow != null && dataRow.ContainsKey("sonnum") && AppUtils.ToInt32(dataRow["sonnum"].ToString()) > 0;
        }

        public void GetCategoryPath(string baseTable)
        {
            // In flat view the label is simply cleared.
            if (!this.isGroup)
                this.lblClassPath.Text = "";
            else
            {
                var dataParams = new HashObject();
                dataParams["table"] = baseTable;
                dataParams["typeid"] = queryParams["ParTypeId"].ToString();
                // The service call returns the path directly, and this method uses that string as
                // the label text.
                string path = Service.GetBaseFullPath(dataParams);
                // The first character of the returned path is dropped and the rest is wrapped in
                // full-width backslashes. The label shows at most 80 characters through
                // GetMaxString, while the hint keeps the full path.
                path = string.IsNullOrEmpty(path) ? "" : string.Format(@"＼{0}＼", path.Substring(1));
                this.lblClassPath.Text = CommonFunc.GetMaxString(path, 80);
                this.lblClassPath.Hint = path;
            }
        }
        /// <summary>
        /// 非分级时根据选择行显示分类路径
        /// </summary>
        public void DispListPatch()
        {
            // For the flat list, shows the path of the selected row's parent category. Top-level
            // rows, with typeid of 5 characters or fewer, show an empty label. Example: typeid
            // "0000100002" looks up the path of "00001".
            this.lblClassPath.Text = "";
            this.lblClassPath.Hint = "";
            if (grid.SelectedRowData == null)
                return;
            string typeid = grid.SelectedRowData.GetValue<string>("typeid");
            if (typeid.Length <= 5)
                return;
            var dataParams = new HashObject();
            dataParams["table"] = PageParams.GetValue<string>("BasicTable");
            dataParams["typeid"] = typeid.Substring(0, typeid.Length - 5);
            string path = Service.GetBaseFullPath(dataParams);
            path = string.IsNullOrEmpty(path) ? "" : string.Format(@"＼{0}＼", path.Substring(1));

            this.lblClassPath.Text = CommonFunc.GetMaxString(path, 80);
            this.lblClassPath.Hint = path;
        }

        #endregion

        #region 控件操作事件
        internal virtual void OnGridSelectionChanged(object sender, EventArgs e)
        {
            // Flat view clears the path, disables Prior and shows the selected row's parent path.
            if (!isGroup)
            {
                this.lblClassPath.Text = "";
                grid.Pager.Dispatcher.BeginInvoke(() =>
                {
                    btnPrior.IsEnabled = false;
                });
                DispListPatch();
            }
            else
            {
                // Grouped view shows the current level's path, updates Prior, remembers the
                // selected typeid for Add and re-enables the three category buttons before the
                // restriction below.
                GetCategoryPath(PageParams.GetValue<string>("BasicTable"));
                Form.Dispatcher.BeginInvoke(() =>
                {
                    btnPrior.IsEnabled = (this.isGroup && this.queryParams.GetValue<string>("ParTypeId", "") != "00000");
                });
                if (this.grid.SelectedRowData != null)
                {
                    SelectTypeId = this.grid.SelectedRowData.GetValue<string>("typeid");
                }

                var btn = Form.FindControl<CMToolButton>("btnDelete");
                if (btn != null)
                {
                    btn.IsEnabled = true;
                }
                btn = Form.FindControl<CMToolButton>("btnSubClass");
                if (btn != null)
                {
                    btn.IsEnabled = true;
                }
                btn = Form.FindControl<CMToolButton>("btnClassed");
                if (btn != null)
                {
                    btn.IsEnabled = true;
                }

                //子公司环境下对于总公司的数据，不可以删除，修改，添加下级不可用。添加同级不能对上一类（父类）进行添加同级
                if (GlobalStaticParams.CompanyFlag == 2)
                {
                    var dataRow = grid.SelectedRowData;
                    if (dataRow == null)
                    {
                        return;
                    }

                    string typeid = dataRow.GetValue<string>("typeid");
                    // When CompanyFlag is 2 and the typeid starts with 'a', delete and subclass
                    // are disabled. The classed button stays enabled only for top-level rows,
                    // whose typeid has exactly 5 characters.
                    if (typeid[0] == 'a')
                    {
                        btn = Form.FindControl<CMToolButton>("btnDelete");
                        if (btn != null)
                        {
                            btn.IsEnabled = false;
                        }
                        btn = Form.FindControl<CMToolButton>("btnSubClass");
                        if (btn != null)
                        {
                            btn.IsEnabled = false;
                        }
                        btn = Form.FindControl<CMToolButton>("btnClassed");
                        if (btn != null && typeid.Length != 5)
                        {
                            btn.IsEnabled = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every toolbar handler acts on the grid found in Initialize, passed by its Name. DoAdd
        /// and DoCopyAdd add a sibling, while DoCategory and DoCopyCategory add a child under the
        /// selected row.
        /// </summary>
        internal virtual void DoAdd(object sender, EventArgs e)
        {
            Add(grid.Name, false, false);
        }

        internal virtual void DoCopyAdd(object sender, EventArgs e)
        {
            Add(grid.Name, false, true);
        }
        /// <summary>
        /// 修改
        /// </summary>
        internal void DoModify(object sender, EventArgs e)
        {
            Modify(grid.Name);
        }
        internal virtual void DoCategory(object sender, EventArgs e)
        {
            Add(grid.Name, true, false);
        }
        internal virtual void DoCopyCategory(object sender, EventArgs e)
        {
            Add(grid.Name, true, true);
        }
        internal virtual void DoListBase(object sender, EventArgs e)
        {
            ListBase(grid.Name);
        }
        internal void DoPrior(object sender, EventArgs e)
        {
            Prior(grid.Name);
        }

        /// <summary>
        /// Empty hook for grid layer changes, left for derived pages to override.
        /// </summary>
        internal virtual void DoOnLayerChange(object sender, XWGridLayerChangeEventArgs e)
        {

        }
        #endregion

        #region 打印功能

        /// <summary>
        /// The three loaders default to PrintCommon and are virtual so a page can supply its own
        /// print data.
        /// </summary>
        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadPrintMasterData(ref e);
        }

        protected virtual void LoadOldPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadOldPrintDetailData(ref e);
        }

        protected virtual void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadCarpaPrintDetailData(ref e);
        }

        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Master data always loads first, then exactly one detail loader runs, chosen by
            // e.Sender.IsUsingCarpaReport. Because e is passed by ref, an override that assigns a
            // new args object changes which object DoReport is called on.
            LoadPrintMasterData(ref e);
            if (e.Sender.IsUsingCarpaReport)
                LoadCarpaPrintDetailData(ref e);
            else
                LoadOldPrintDetailData(ref e);
            e.DoReport();
        }

        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {

        }

        public bool HasPrintRight()
        {
            // Reads the same Print flag that SetRight used, from the powerDetail loaded at that
            // time.
            var printRight = powerDetail.Detail[FuncDetailPowers.Print];
            return printRight;
        }
        #endregion


        internal void DoFilterClick(object sender, System.EventArgs e)
        {
            // The filter form is shown only for a grid with a pager, and its result callback does
            // nothing.
            if (grid != null && grid.HasPager)
            {
                mGridOperation.ShowFilterForm(isFilter =>
                {
                });
            }
        }

        internal void DoLocateClick(object sender, System.EventArgs e)
        {
            // mGridOperation exists whenever grid does, because IniLocateAndFilter creates it from
            // that grid.
            if (grid != null)
                mGridOperation.ShowLocateForm();
        }

        internal virtual void DoGridRefresh(object sender, EventArgs e)
        {
            mGridOperation.RefreshTargetGrid();
        }

        public void ResetSize()
        {
            // Sizes are applied on the dispatcher from the current MDI area. With a tree, the grid
            // takes the width left beside it, using one offset when the left bar width is 0 and
            // another otherwise. Example: MdiWidth 1000 with a zero left bar gives a grid width of
            // 788.
            Form.Dispatcher.BeginInvoke(() =>
            {
                if (treeView != null)
                {
                    this.treeView.Width = 200;
                    if (CommonFunc.LeftBarWidth() == 0)
                        this.grid.Width = CommonFunc.MdiWidth - 212;
                    else
                        this.grid.Width = CommonFunc.MdiWidth - 198;

                    // BaseMode "P" or "C" uses smaller tree and grid heights than the other modes.
                    if (ExtendFuc.In(PageParams.GetValue<string>("BaseMode"), new string[] { "P", "C" }))
                    {
                        this.treeView.Height = CommonFunc.MdiHeight - 128;
                        this.grid.Height = CommonFunc.MdiHeight - 108;
                    }
                    else
                    {
                        this.treeView.Height = CommonFunc.MdiHeight - 122;
                        this.grid.Height = CommonFunc.MdiHeight - 102;
                    }
                }
                else
                {
                    this.grid.Width = CommonFunc.MdiWidth - 8;
                    if (ExtendFuc.In(PageParams.GetValue<string>("BaseMode"), new string[] { "P", "C" }))
                        this.grid.Height = CommonFunc.MdiHeight - 108;
                    else
                        this.grid.Height = CommonFunc.MdiHeight - 102;
                }
            });
        }

        #endregion
    }
}
