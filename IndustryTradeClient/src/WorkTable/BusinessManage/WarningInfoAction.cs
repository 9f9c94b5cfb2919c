/*
 * Runs a warning board: a tree of warning items on the left and a runner area (Form.run) on the
 * right that loads a child layout for the selected item. Once the page has loaded, LoadTreeView
 * fetches the tree rows, keeps those the user's rights allow, and places them under one root node;
 * SetFirstDisplay then picks the first item to select. A selection goes through
 * DoTreeSelectionChanged, then OpenModule and its permission checks, then ShowPage, which maps the
 * node text to a layout path. oldSelectTreeNode holds the last accepted selection, and
 * BackLastStep returns to it when a check fails. The SelectionChanged handler is detached around
 * selections made in code, so they don't reopen a module. Printing fills report data from the
 * child form's "grid" control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using Carpa.Collections;
using Carpa;

using ClientCommonLibrary.Common;
using IndustryTradeServer.WorkTable.BusinessManage.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.WorkTable.BusinessManage.Warning;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
    /// <summary>
    /// Besides page handling, the class supplies the print hooks DoBeforePrint, DoAfterReport,
    /// SetReportName and HasPrintRight, and an empty ResetSize.
    /// </summary>
    public class WarningInfoAction : PageAction<WarningInfoForm, WarningInfoServiceProxy>, IPrintReportInterceptor, IPrintSetReportName, IPrintReportCheckRight, NeedReSizeForm
    {
        #region 成员变量
        protected String selectNode = String.Empty;
        protected IHashObject param = new HashObject();
        /// <summary>
        /// The last warning status list compared by CheckChanged; it stays null until a status has
        /// been stored.
        /// </summary>
        private IList currStatus = null;
        /// <summary>
        /// The selection whose page was last accepted. It is set by SetFirstDisplay and
        /// DoChildFormInitialized, and BackLastStep restores it after a denied open.
        /// </summary>
        TreeNode oldSelectTreeNode;
        /// <summary>
        /// The print right from SetRight; it stays false if the form has no btnPrint control. It
        /// also decides grid export in DoChildFormInitialized.
        /// </summary>
        bool IsPrint;
        /// <summary>
        /// The single root node; LoadTreeView fills its ChildNodes and the tree always shows just
        /// this node at the top.
        /// </summary>
        TreeNode node = new TreeNode();
        /// <summary>
        /// Detail rights parsed in SetRight during Initialize; LoadTreeView and SetEarlyDays read
        /// it, so it must be set before either of them runs.
        /// </summary>
        PowerDetailRelations powerDetail;
        /// <summary>
        /// Set after a size change re-renders the blocks, so the next size change event only clears
        /// it instead of rendering again.
        /// </summary>
        private bool isRef = false;
        #endregion
        #region 初始化

        public WarningInfoAction(WarningInfoForm form) : base(form) { }
        public WarningInfoAction() { }

        /// <summary>
        /// SetRight has to run first so that powerDetail exists; hiding btnPrint afterwards
        /// overrides the visibility SetRight gave it. The tree itself is built later, in DoLoaded.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.SetRight();
            //删除预警板的打印按钮
            this.Form.btnPrint.IsVisible = false;
            SetContorlMargin();
            this.Form.tvPG.TreeNodeKeyDown += new EventHandler<TreeNodeKeyDownEventArgs>(tvPG_TreeNodeKeyDown);
            this.Form.run.SizeChanged += new SizeChangedEventHandler(run_SizeChanged);
        }

        /// <summary>
        /// Marks every key press on the tree as handled, so the keyboard cannot move the selection.
        /// </summary>
        private void tvPG_TreeNodeKeyDown(object sender, TreeNodeKeyDownEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Deferred through the dispatcher; the child form is sized to the runner, widths are reset
        /// before heights, and the blocks are re-rendered only when one dimension grows by more
        /// than 35. For example, going from 800x600 to 840x600 gives 40 &gt; 35, so the blocks
        /// render and isRef is set. Growing by 35 or less, or shrinking, never renders because the
        /// differences are signed.
        /// </summary>
        private void run_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Form.Dispatcher.BeginInvoke(() =>
            {
                this.Form.run.ChildForm.Width = this.Form.run.Width;
                this.Form.run.ChildForm.Height = this.Form.run.Height;
                foreach (IControl control in this.Form.run.ChildForm.Controls)
                {
                    if (control is IControlAutoWidth)
                        (control as IControlAutoWidth).ResetWidth(this.Form.run.ChildForm.Width);
                }
                foreach (IControl control in this.Form.run.ChildForm.Controls)
                {
                    if (control is IControlAutoHeight)
                        (control as IControlAutoHeight).ResetHeight(this.Form.run.ChildForm.Height);
                }
                if (isRef)
                {
                    isRef = false;
                }
                else if (e.NewSize.Width - e.PreviousSize.Width > 35 || e.NewSize.Height - e.PreviousSize.Height > 35)
                {
                    this.Form.hBlock.Render();
                    this.Form.cBlock1.Render();
                    this.Form.cBlock2.Render();
                    isRef = true;
                }
            });
        }

        /// <summary>
        /// Loads the form layout from its GAML file.
        /// </summary>
        protected override WarningInfoForm CreateForm()
        {
            return GamlReader.LoadForm<WarningInfoForm>("WorkTable/BusinessManage/WarningInfo.gaml");
        }
        #endregion
        /// <summary>
        /// Parses the "detailLimit" string from the server context. Only when a btnPrint control
        /// exists are the PRINT right stored in IsPrint and the print and set buttons shown by
        /// their rights; otherwise IsPrint stays false.
        /// </summary>
        private void SetRight()
        {
            powerDetail = ClientCommonLibrary.Common.CommonFunc.GetDetailLimit(this.ServerContext["detailLimit"].ToString());

            if (this.Form.FindControl<CMToolPrintButton>("btnPrint") != null)
            {
                IsPrint = powerDetail.Detail[FuncDetailPowers.PRINT];

                this.Form.FindControl<CMToolPrintButton>("btnPrint").IsVisible = IsPrint;
                this.Form.btnSet.IsVisible = powerDetail.Detail[FuncDetailPowers.SET];
            }

        }
        /// <summary>
        /// The outer dispatcher call defers the whole build; the rows then arrive in the
        /// GetTreeViewTable callback.
        /// </summary>
        private void LoadTreeView()
        {
            this.Form.Dispatcher.BeginInvoke(() =>
            {
                node.Text = "预警项目";
                node.Data = new HashObject();
                Service.GetTreeViewTable(result =>
                {
                    foreach (IHashObject treeTable in result)
                    {
                        // A row is skipped when its detailno is positive and that detail right is
                        // missing, or when its functionno is 20000 or more and CheckLimit fails. A
                        // row with detailno 0 and functionno 500 is always added.
                        int detailno = treeTable.GetValue<int>("detailno");
                        int functionno = treeTable.GetValue<int>("functionno");
                        //细粒度权限设置，权限不够时不能打开。
                        if (detailno > 0 && ! powerDetail.Detail[(FuncDetailPowers)detailno]) continue;

                        if (functionno >= 20000 && !Service.CheckLimit(functionno)) continue;
                        node.ChildNodes.Add(new TreeNode()
                        {
                            Text = treeTable.GetValue<string>("treefullname"),
                            Data = treeTable
                        });
                    }
                    // The tree is replaced by the single root, so SelectedNode and ChildNodes[0]
                    // below refer to this new structure.
                    Form.tvPG.ChildNodes.Clear();
                    Form.tvPG.UpdateChildNodes(new TreeNodeCollection() { node });

                    // Deferred again so SetFirstDisplay runs after the tree has taken in its new
                    // nodes.
                    Form.tvPG.Dispatcher.BeginInvoke(() =>
                    {
                        SetFirstDisplay();
                        // The group menu shows only for a leaf that is not the root.
                        Form.groupMenu.IsVisible = !Form.tvPG.SelectedNode.HasChildren && Form.tvPG.SelectedNode != Form.tvPG.ChildNodes[0];
                        // The root's Data is an empty HashObject, so its treetype falls back to 0,
                        // fails InRange(1, 9) and hides the query button.
                        Form.btnQuery.IsVisible = ((Form.tvPG.SelectedNode.Data as IHashObject).GetValue<int>("treetype", 0)).InRange(1, 9);
                        Form.btnSet.IsVisible = Form.btnQuery.IsVisible;
                        if ((Form.tvPG.SelectedNode.Data as IHashObject).GetValue<int>("treetype", 0) == 10)//“最近操作单据”是没有查询条件的，所以要单独处理一下
                            Form.btnSet.IsVisible = true;
                        // The SET right is applied last, so it can hide what the treetype rules
                        // above turned on.
                        if(Form.btnSet.IsVisible)
                            Form.btnSet.IsVisible = powerDetail.Detail[FuncDetailPowers.SET];
                    });
                });
            });
        }
        private void UpdateWarningStatus()
        { 
                Service.GetWarningStatus(status =>
                {
                    if (!CheckChanged(status, currStatus))
                        return;

                    foreach (TreeNode childNode in node.ChildNodes)
                    {
                        for (int i = 0; i < status.Count; i++)
                        {
                            IHashObject item = status[i] as IHashObject;
                            if (item.GetValue<int>("type") == (childNode.Data as IHashObject).GetValue<int>("treetype"))
                            {
                                childNode.Icon = item.GetValue<bool>("isstart") ? "/ClientCommonLibrary;component/Images/start.png" : "/ClientCommonLibrary;component/Images/stop.png";
                            }
                        }
                    }

                    this.Form.tvPG.SelectionChanged -= new EventHandler(DoTreeSelectionChanged);

                    this.Form.tvPG.ChildNodes.Clear();
                    this.Form.tvPG.UpdateChildNodes(new TreeNodeCollection() { node });
                    this.Form.tvPG.SelectedNode = this.oldSelectTreeNode;

                    this.Form.tvPG.SelectionChanged += new EventHandler(DoTreeSelectionChanged);
                       
                    //功能优化:刷新页面后焦点位置不在本页面
                    this.Form.tvPG.Focus();
                    
                    this.currStatus = status;
                });
        }
        /// <summary>
        /// The handler is detached so that setting SelectedNode here doesn't go through
        /// DoTreeSelectionChanged; OpenModule is called directly instead.
        /// </summary>
        private void SetFirstDisplay()
        {
            this.Form.tvPG.SelectionChanged -= new EventHandler(DoTreeSelectionChanged);
            int firstType = 0;
            // A "FristType" page parameter wins, with -1 meaning it is absent; otherwise the
            // server is asked, synchronously, for the current operator's saved first item.
            if (PageParams.GetValue<int>("FristType", -1) != -1)
            {
                firstType = PageParams.GetValue<int>("FristType", -1);
            }
            else
            {
                firstType = this.Service.GetFirstDisplayWarning(GlobalStaticParams.CurrOperatorId);
            }
            bool isExist = false;
            // The first child whose treetype matches is selected and opened. If none matches, the
            // root is selected and no module is opened.
            foreach (TreeNode item in node.ChildNodes)
            {
                if (firstType == (item.Data as IHashObject).GetValue<int>("treetype"))
                {
                    this.oldSelectTreeNode = item;
                    this.Form.tvPG.SelectedNode = oldSelectTreeNode;
                    OpenModule();
                    isExist = true;
                    break;
                }
            }
            if (!isExist)
            {
                oldSelectTreeNode = this.Form.tvPG.ChildNodes[0];
                this.Form.tvPG.SelectedNode = oldSelectTreeNode;
            }
            // Icons are repainted for the new selection before the handler is attached again.
            RefTreeNodeIcon(this.Form.tvPG.ChildNodes);
            this.Form.tvPG.SelectionChanged += new EventHandler(DoTreeSelectionChanged);
        }

        /// <summary>
        /// Returns true when either list is null, so a first status always counts as changed, when
        /// the counts differ, or when any position differs in "type" or "isstart". Lists are
        /// compared position by position, so [{type 1, isstart true}] against [{type 1, isstart
        /// false}] gives true, and the same items in another order also count as changed.
        /// </summary>
        private bool  CheckChanged(IList l1, IList l2)
        {
            if (l1 == null || l2 == null)
                return true;

            if (l1.Count != l2.Count)
                return true;

            for (int i = 0; i < l1.Count; i++)
            {
                IHashObject obj1 = l1[i] as IHashObject;
                IHashObject obj2 = l2[i] as IHashObject;

                if (obj1.GetValue<int>("type") != obj2.GetValue<int>("type") ||
                    obj1.GetValue<bool>("isstart") != obj2.GetValue<bool>("isstart"))
                    return true;
            }

            return false;
        }

        private void SetContorlMargin()
        {
        }
        private double Zero(double d)
        {
            if (d < 0)
                return 0;
            return d;
        }
        #region 事件处理
        /// <summary>
        /// Casts the child form's action to IWarningAction and asks it to show its query
        /// conditions.
        /// </summary>
        internal void OnQuery(object sender, EventArgs e)
        {
            ((this.Form.run.ChildForm.Action) as IWarningAction).ShowQueryCondition();
        }
        /// <summary>
        /// Detaches the selection handler before closing so that closing cannot start selection
        /// handling.
        /// </summary>
        internal void OnClose(object sender, EventArgs e)
        {
            this.Form.tvPG.SelectionChanged -= new EventHandler(DoTreeSelectionChanged);
            Form.Close();
        }
        /// <summary>
        /// Each rendered node is expanded and given the icon for its selection state.
        /// </summary>
        internal void DoTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            e.Node.IsExpanded = true;
            RenderNode(e.Node);
        }
        /// <summary>
        /// Deferred; the module opens only when the selection differs from oldSelectTreeNode, so
        /// choosing the node already shown just refocuses the tree.
        /// </summary>
        internal void DoTreeSelectionChanged(object sender, EventArgs e)
        {
            this.Form.run.Dispatcher.BeginInvoke(() =>
            {
                if (oldSelectTreeNode != this.Form.tvPG.SelectedNode)
                {
                    this.OpenModule();
                    this.Form.groupMenu.IsVisible = !Form.tvPG.SelectedNode.HasChildren && Form.tvPG.SelectedNode != Form.tvPG.ChildNodes[0];
                    RefTreeNodeIcon(this.Form.tvPG.ChildNodes);
                }
                //树形菜单重新获取焦点，按键事件无效，但是不高亮显示
                this.Form.tvPG.Focus(true);
            });
        }
        /// <summary>
        /// SetEarlyDays first updates the buttons and the early-days label for the node. A
        /// functionno of 0 goes to OpenWorkModule, which checks by node text; any other number is
        /// checked through the asynchronous HasLimit.
        /// </summary>
        private void OpenModule()
        {
            TreeNode tn = this.Form.tvPG.SelectedNode;
            if (tn == null)
                 return;

            var nodeData = tn.Data as IHashObject;
            SetEarlyDays(nodeData);

            int functionNO = nodeData.GetValue<int>("functionno", 0);
            if (functionNO == 0)
            {
                OpenWorkModule(tn);
            }
            else
             {
                 Service.HasLimit(functionNO, result =>
                 {
                     // For function numbers 1638 and 2129 the result is forced to allowed, with an
                     // empty detail limit.
                     if (functionNO.In(1638, 2129))
                     {
                         result["hasLimit"] = true;
                         result["detailLimit"] = "";
                     }
                    // When access is denied, BackLastStep restores the previous node and the icons
                    // are repainted so the highlight follows it.
                    if (!result.GetValue<bool>("hasLimit"))
                    {
                        Galbenia.Windows.Common.MessageBox.Show("你没有该功能的权限，不能继续。");
                        this.BackLastStep();
                        RefTreeNodeIcon(this.Form.tvPG.ChildNodes);
                        return;
                    }
                    // The print button is changed only when the user has the PRINT right.
                    if (IsPrint)
                        this.Form.btnPrint.IsVisible = result.GetValue<bool>("hasLimit");

                    var prm = new FunParams();
                    prm.powerDetailStr = result.GetValue<string>("detailLimit", "");
                    ShowPage(prm, tn.Text.ToString(), nodeData);
                });
            }
           
        }

        /// <summary>
        /// Query and set buttons show for treetype in InRange(1, 9). For treetypes 1, 2, 5, 6 and
        /// 10 the early days are fetched asynchronously, and the label shows only when the value is
        /// above 0; 3 gives "提前预警天数：3天". Other treetypes hide the label. Treetype 10 forces the set
        /// button on, and the SET right check comes last so that it can still hide it.
        /// </summary>
        private void SetEarlyDays(IHashObject nodeData)
        {
            this.Form.btnQuery.IsVisible = (nodeData.GetValue<int>("treetype", 0)).InRange(1, 9);
            this.Form.btnSet.IsVisible = this.Form.btnQuery.IsVisible;
            if ((nodeData.GetValue<int>("treetype", 0)).In(1, 2, 5, 6, 10))
            {
                Service.GetEarlyDays(nodeData.GetValue<int>("treetype", 0), EarlyDays =>
                {
                    this.Form.lblEarlyDays.IsVisible = EarlyDays > 0;
                    this.Form.lblEarlyDays.Text = String.Format("提前预警天数：{0}天", EarlyDays);
                });
            }
            else
            {
                this.Form.lblEarlyDays.IsVisible = false;
            }
            if ((nodeData.GetValue<int>("treetype", 0) == 10))
                this.Form.btnSet.IsVisible = true;
            if (this.Form.btnSet.IsVisible)
                this.Form.btnSet.IsVisible = powerDetail.Detail[FuncDetailPowers.SET];
        }

        /// <summary>
        /// Restores the previous selection with the handler detached so that nothing reopens. When
        /// oldSelectTreeNode is null the selection is cleared and the early-days refresh is
        /// skipped.
        /// </summary>
        public void BackLastStep()
        {
		    this.Form.tvPG.SelectionChanged -= new EventHandler(DoTreeSelectionChanged);
            this.Form.tvPG.SelectedNode = this.oldSelectTreeNode;
            this.Form.tvPG.SelectionChanged += new EventHandler(DoTreeSelectionChanged);
            if (this.oldSelectTreeNode == null)
                return;
            var nodeData = oldSelectTreeNode.Data as IHashObject;
            SetEarlyDays(nodeData);
        }

        /// <summary>
        /// Handles nodes that have no function number. When the user has the print right, the print
        /// button is shown first.
        /// </summary>
        private void OpenWorkModule(TreeNode tn)
        {
            var nodeData = tn.Data as IHashObject;


            if (this.IsPrint)
                this.Form.btnPrint.IsVisible = true;
            // These two items open with no permission check.
            if (new string[] { "客户信用额度报警", "保质期预警" }.Contains(tn.Text))
            {
                this.ShowPage(null, tn.Text.ToString(), nodeData);
            }
            else
            {
                // The receivables and payables items first check their access asynchronously and
                // show the page from inside the callback. The return keeps the code below from
                // showing the page a second time.
                if (tn.Text.ToString() == "应收账款到期预警")
                {
                    Service.CheckARLimit(res =>
                    {
                        if (!res)
                        {
                            this.BackLastStep();
                            UIUtils.CheckError(true, "你没有该功能的权限，不能继续。");
                        }
                        this.ShowPage(null, tn.Text.ToString(), nodeData);
                    });
                    return;
                }
                if (tn.Text.ToString() == "应付账款到期预警")
                {
                    Service.CheckAPLimit(res =>
                    {
                        if (!res)
                        {
                            this.BackLastStep();
                            UIUtils.CheckError(true, "你没有该功能的权限，不能继续。");
                        }
                        this.ShowPage(null, tn.Text.ToString(), nodeData);
                    });
                    return;
                }
            }
            // The root falls through to the blank layout in ShowPage, and printing is hidden for
            // it.
            if (tn.Text.ToString() == "预警项目")
            {
                this.ShowPage(null, tn.Text.ToString(), nodeData);
                this.Form.btnPrint.IsVisible = false;
            }
            else
                this.ShowPage(null, tn.Text, nodeData);
        }

        /// <summary>
        /// Reloads the early days and the child page for the current node without checking
        /// permissions again.
        /// </summary>
        internal void btnRefreshClick(object sender, EventArgs e)
        {
            TreeNode tn = this.Form.tvPG.SelectedNode;
            if (tn == null)
                return;
            var nodeData = tn.Data as IHashObject;
            SetEarlyDays(nodeData);
            ShowPage(null, tn.Text, nodeData);
        }

        /// <summary>
        /// 子窗体的管理功能，不再转到工作区。
        /// </summary>
        /// <param name="menuName">菜单名字</param>
        private void ShowPage(FunParams loadParams, string menuName, IHashObject param)
        {
            // Maps the exact node text to a layout path and passes the node's row data to the
            // child form. Any text not listed, including the root's, loads BlankWarning.
            switch (menuName)
            {
                #region
                case "采购订单交期预警":
                    this.Form.run.Refresh("IndustryTrade/WorkTable/BusinessManage/Warning/BuyOrderWarning.gaml", param);
                    break;
                case "销售订单交期预警":
                    this.Form.run.Refresh("IndustryTrade/WorkTable/BusinessManage/Warning/SaleOrderWarning.gaml", param);
                    break;
                case "库存总仓报警":
                    this.Form.run.Refresh("IndustryTrade/WorkTable/BusinessManage/Warning/StockWarning.gaml", param);
                    break;
                case "库存分仓报警":
                    this.Form.run.Refresh("IndustryTrade/WorkTable/BusinessManage/Warning/PartStockWarning.gaml", param);
                    break;
                case "客户信用额度报警":
                    this.Form.run.Refresh("IndustryTrade/WorkTable/BusinessManage/Warning/CustomCreditWarning.gaml", param);
                    break;
                case "应收账款到期预警":
                    this.Form.run.Refresh("IndustryTrade/WorkTable/BusinessManage/Warning/ARAPWarning.gaml", param);
                    break;
                case "应付账款到期预警":
                    this.Form.run.Refresh("IndustryTrade/WorkTable/BusinessManage/Warning/ARAPWarning1.gaml", param);
                    break;
                case "生产任务单完工预警":
                    this.Form.run.Refresh("IndustryTrade/WorkTable/BusinessManage/Warning/SCWarning.gaml", param);
                    break;
                case "委外加工单完工预警":
                    this.Form.run.Refresh("IndustryTrade/WorkTable/BusinessManage/Warning/WeiWaiWarning.gaml", param);
                    break;
                case "保质期预警":
                    this.Form.run.Refresh("IndustryTrade/WorkTable/BusinessManage/Warning/ExpirationdateWarning.gaml", param);
                    break;
                default:
                    this.Form.run.Refresh("IndustryTrade/WorkTable/BusinessManage/Warning/BlankWarning.gaml", param);
                    break;
                    #endregion
            }
            //功能优化:刷新页面后焦点位置不在本页面
            this.Form.tvPG.Focus(true);
        }

        /// <summary>
        /// Copies the child form's title only when it is not empty, and allows grid export and
        /// distributed reports according to IsPrint.
        /// </summary>
        internal void DoChildFormInitialized(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.Form.run.ChildForm.Title) == false)
            {
                this.Form.lblTitle.Text = this.Form.run.ChildForm.Title;
            }

            if (this.Form.run.ChildForm.GetControl<CMXWGrid>("grid") != null)
            {
                this.Form.run.ChildForm.GetControl<CMXWGrid>("grid").AllowExport = IsPrint;
                this.Form.run.ChildForm.GetControl<CMXWGrid>("grid").AllowDistributingReport = IsPrint;
            }
            // This is where a selection becomes the accepted one that BackLastStep returns to.
            oldSelectTreeNode = this.Form.tvPG.SelectedNode;
            this.Form.run.Dispatcher.BeginInvoke(() =>
            {
                this.Form.tvPG.Focus(true);
                //重新选择树节点，节点不高亮显示
                this.Form.tvPG.SelectedNode = oldSelectTreeNode;
            });
        }
        /// <summary>
        /// 加载打印主表部分
        /// </summary>
        protected virtual void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Fills the common master fields, then sets "表名" to the current title.
            PrintCommon.LoadPrintMasterData(ref e);
            e.MasterData["表名"] = this.Form.lblTitle.Text; //打印模板显示表名
        }

        /// <summary>
        /// 加载明细部分
        /// </summary>
        protected virtual void LoadPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Runs only when the sender names a grid. DetailFields is always cleared and rebuilt,
            // while DetailDataList is built from the grid only if the caller left it null.
            if (!string.IsNullOrEmpty(e.Sender.Grid))
            {
                bool isSysColVisible = GlobalStaticParams.CheckSysCon(118);//判断是否启用报表自定义
                CMXWGrid grid = this.Form.run.ChildForm.GetControl<CMXWGrid>("grid");

                DetailFieldDataCollection cols = new DetailFieldDataCollection();
                if (e.DetailFields == null)
                    e.DetailFields = new HashObject();
                e.DetailFields.Clear();

                if (e.DetailDataList == null)
                {
                    e.DetailDataList = new HashObject();
                    HashObjectList hashObjectList = new HashObjectList();
                    // Null rows are skipped, so the list can hold fewer rows than RecordCount.
                    for (int i = 0; i < grid.RecordCount; i++)
                    {
                        var rowData = grid.GetRowData(i);
                        if (rowData == null)
                            continue;
                        else
                            hashObjectList.Add(rowData);
                    }
                    e.DetailDataList.Add(grid.Name, hashObjectList);
                }
                //把列定义存在DetailFields里
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    Column column = grid.Columns[i];
                    // A column is exported when it is ReportVisible; when system setting 118 is
                    // on, it must also be visible on screen.
                    if (column.ReportVisible)
                    {
                        if (isSysColVisible && !column.IsVisible)
                            continue;
                        DetailFieldData col = new DetailFieldData();
                        col.groupName = grid.Name;
                        col.dataField = column.DataField;
                        col.name = column.ReportField;
                        col.hidden = false;
                        cols.Add(col);
                    }
                }
                e.DetailFields.Add(grid.Name, cols);
            }
        }

        /// <summary>
        /// Without a "grid" in the child form the method returns before DoReport, so no report is
        /// produced. Otherwise the detail loader is chosen by IsUsingCarpaReport.
        /// </summary>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            if (this.Form.run.ChildForm.GetControl<CMXWGrid>("grid") == null)
                return;

            this.LoadPrintMasterData(ref e);
            if (this.Form.printAction.IsUsingCarpaReport)
                PrintCommon.LoadCarpaPrintDetailData(ref e, this.Form.run.ChildForm.GetControl<CMXWGrid>("grid"));
            else
                PrintCommon.LoadOldPrintDetailData(ref e, this.Form.run.ChildForm.GetControl<CMXWGrid>("grid"));
           
            e.DoReport();
        }

        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
        }

        public void SetReportName(CMReportAction action)
        {
            // The report takes the same name as the title shown on the board.
            action.CMReportName = this.Form.lblTitle.Text;//业务名称，如：仓库档案、资金储蓄存单
        }

        public bool HasPrintRight()
        {
            // Parses the rights again on every call, so the result doesn't depend on IsPrint or on
            // whether btnPrint exists.
            string detailLimit = this.ServerContext["detailLimit"].ToString();
            PowerDetailRelations powerDetail = ClientCommonLibrary.Common.CommonFunc.GetDetailLimit(detailLimit);
            return powerDetail.Detail[FuncDetailPowers.PRINT];
        }
        #endregion
        #region 树型菜单渲染
        private void RenderNode(TreeNode tn)
        {
            // The selected node gets the second icon, and every other node gets the first.
            if (tn == this.Form.tvPG.SelectedNode)
                tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标2.jpg", true);
            else
                tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标1.jpg", true);
        }
        /// <summary>
        /// Walks the tree depth-first, repainting each node and then its children.
        /// </summary>
        protected void RefTreeNodeIcon(TreeNodeCollection tns)
        {
            foreach (TreeNode tn in tns)
            {
                RenderNode(tn);
                if (tn.ChildNodes.Count > 0)
                    RefTreeNodeIcon(tn.ChildNodes);
            }
        }
        #endregion
        #region 按钮事件处理
        internal void BtnHelpClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("预警/预警信息板", false);
        }
        #endregion
        #region 释放窗体
        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion

        internal void OnSetting(object sender, EventArgs e)
        {
            try
            {
                // "FirstType" becomes 3 when nothing is selected, when the root is selected, or
                // when reading the treetype throws; otherwise it is the selected node's treetype.
                if (this.Form.tvPG.SelectedNode == null || this.Form.tvPG.SelectedNode == this.Form.tvPG.ChildNodes[0])
                    PageParams["FirstType"] = 3;
                else
                    PageParams["FirstType"] = (this.Form.tvPG.SelectedNode.Data as IHashObject).GetValue<int>("treetype");
            }
            catch (Exception)
            {
                PageParams["FirstType"] = 3;
            }
            WarningAddAction action = new WarningAddAction();
            // The dialog gets the same PageParams object, so it sees the "FirstType" value written
            // above.
            action.PageParams = this.PageParams;
            action.Form.ShowModal();
            //预警参数设置后刷新预警信息板左上方的提前天数
            action.Form.Closed += new EventHandler((s1, e1) =>
            {
                TreeNode tn = this.Form.tvPG.SelectedNode;
                if (tn == null)
                    return;
                var nodeData = tn.Data as IHashObject;
                SetEarlyDays(nodeData);
            });
        }

        internal void DoAutoChange(object sender, EventArgs e)
        {
            // Checked maps to 1 and unchecked to 0. The value is stored in local system setting
            // 139 and sent to the server, whose callback does nothing.
            int autoSave = -1;
            if (this.Form.ckbAuto.IsChecked)
                autoSave = 1;
            else
                autoSave = 0;
            GlobalStaticParams.SetOneSysCon(139, autoSave);
            Service.SetAutoShowPage(autoSave, () =>
            {
            });
        }

        public void ResetSize()
        {
        }
 
        internal void OnFirstShowClick(object sender, EventArgs e)
        {
            // Saves the selected node's treetype as the operator's first item. SetFirstDisplay
            // reads it back from the server when no "FristType" page parameter is given.
            Service.SetFirstDisplayWarning(GlobalStaticParams.CurrOperatorId, (this.Form.tvPG.SelectedNode.Data as IHashObject).GetValue<int>("treetype"), () =>
            {
            });

        }


        /// <summary>
        /// The tree is built only once the page has loaded, not during Initialize.
        /// </summary>
        internal void DoLoaded(object sender, EventArgs e)
        {
            LoadTreeView();
        }

       

    }
}
