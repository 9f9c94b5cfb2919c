/*
 * Runs a list page for alternate item codes kept per trading unit. A tree of units on the left
 * drives a paged grid on the right. Initialize first turns the detail-permission string in the
 * page params into button visibility and print/export rights, then builds the grid filter and
 * locate helper. Reloading the tree is asynchronous and takes a continuation; callers pass
 * SetTreeSelected so that a node is picked only after the new tree is bound, and picking a node
 * refreshes the grid through ReadData. Add, modify and copy open a modal info page in mode A, M or
 * C and reload the tree when it raises OnUpdateList.
 */
using System;
using System.Collections.Generic;

using Galbenia.Windows.Controls;
using Carpa.Collections;

using ClientCommonLibrary.Common;
using IndustryTradeServer.BasicInfo.Report.Proxy;
using Carpa.Net;
using ClientCommonLibrary;
using Galbenia.Windows.Common;
using CommonClient.CommonBox;
using CommonClient.BaseTypeInfo;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BasicInfo.Report
{
    /// <summary>
    /// 往来对象存货编码
    /// </summary>
    public class BtypeOtherCodeListAction : PageAction<BtypeOtherCodeListForm, BtypeOtherCodeListServiceProxy>, IPrintReportInterceptor, IPrintReportCheckRight
    {
        /// <summary>
        /// Assigned from Form.grid in Initialize before IniLocateAndFilter runs, because that
        /// method reads it to build mGridOperation.
        /// </summary>
        protected XWGrid grid;
        /// <summary>
        /// Created only when grid is non-null; the filter, locate and refresh handlers all call
        /// through it.
        /// </summary>
        private CMGridOperation mGridOperation;
        /// <summary>
        /// Starts as an empty relation set and is replaced in SetRight with the permissions parsed
        /// from page params; the print hooks and the info pages read it afterwards.
        /// </summary>
        protected PowerDetailRelations powerDetail = new PowerDetailRelations();

        /// <summary>
        /// Looked up by control name and stays null when the form has no such control.
        /// </summary>
        private CMGridOperationTools gridOperationTools = null;
        public override void Initialize()
        {
            // Order matters: SetRight must fill powerDetail before anything reads it, and grid
            // must be assigned before IniLocateAndFilter uses it.
            base.Initialize();
            SetRight();
            grid = Form.grid;
            IniLocateAndFilter();
            InigridOperationTools();
            Form.BaseInfoTree.Width = 200;
        }

        private void InigridOperationTools()
        {
            gridOperationTools = Form.FindControl("GridOperation") as CMGridOperationTools;
            if (gridOperationTools != null)
            {
                // The grid's own filter is hidden whenever Service.IsDBToPager() returns true and
                // shown otherwise.
                gridOperationTools.GridFilterVisible = !Service.IsDBToPager();
            }
        }

        private void SetRight()
        {
            // A missing page parameter defaults to an empty string before parsing. The single
            // print right then controls the print button, grid export and distributed reports
            // together.
            powerDetail = CommonFunc.GetDetailLimit(PageParams.GetValue("powerdetail", ""));
            bool hasprintright = powerDetail.Detail[FuncDetailPowers.Print];
            Form.btnPrint.IsVisible = hasprintright;
            Form.grid.AllowExport = hasprintright;
            Form.grid.AllowDistributingReport = hasprintright;

            // These visibilities also act as permission flags later: DoCopy checks btnNew and
            // OnRowDblClick checks btnModify.
            Form.btnNew.IsVisible = powerDetail.Detail[FuncDetailPowers.Add];
            Form.btnModify.IsVisible = powerDetail.Detail[FuncDetailPowers.Modify];
            Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.Delete];
        }

        /// <summary>
        /// 初始化定位查询控件
        /// </summary>
        protected virtual void IniLocateAndFilter()
        {
            // Virtual so that subclasses can change the setup; when grid is null, mGridOperation
            // stays null.
            if (grid != null)
            {
                mGridOperation = new CMGridOperation(grid);
            }
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
            // With -1 as the target, the search in SetTreeSelected normally settles on the first
            // node whose rec is positive, and that node's data is loaded.
            SetTreeSelected(-1);
        }

        private void LoadAllBtype(WebServiceSucceedEventHandler loaded)
        {
            // The trimmed filter text goes to the server to narrow the tree. After the tree is
            // rebound, every top-level node is expanded, and only then does the continuation run,
            // so callers select within the fresh tree.
            Service.LoadTreeData(Form.edtFilter.Text.Trim(), delegate(IHashObject treeData)
            {
                Form.BaseInfoTree.DataSource = treeData;
                foreach (TreeNode ltn in Form.BaseInfoTree.ChildNodes)
                {
                    ltn.IsExpanded = true;
                }
                loaded.Invoke();
            });
        }

        private void SetTreeSelected(int rec)
        {
            Form.BaseInfoTree.Focus();
            // The search is queued on the dispatcher with BeginInvoke, so it runs after the
            // current handler returns rather than inline.
            Form.BaseInfoTree.Dispatcher.BeginInvoke(delegate()
            {
                //通过左边树节点查询
                List<TreeNode> allNodes = Form.BaseInfoTree.ChildNodes.ToAllList();
                TreeNode selectedNode = null;
                IHashObject currentData;
                // The loop remembers the first node with a positive rec as a fallback and stops at
                // an exact match. Example: for nodes with rec 0, 5 and 9, a target of 9 picks 9,
                // and a target of 7 picks 5. If no node matches and none is positive, the first
                // node in the list is used.
                foreach (TreeNode currentTreeNode in allNodes)
                {
                    currentData = currentTreeNode.Data as IHashObject;
                    if (selectedNode == null && currentData.GetValue("rec", 0) > 0)
                        selectedNode = currentTreeNode;
                    if (currentData.GetValue<int>("rec", 0) == rec)
                    {
                        selectedNode = currentTreeNode;
                        break;
                    }
                }

                if (selectedNode == null)
                    selectedNode = allNodes[0];
                // Expanding the parent lets the located child node be shown.
                if (selectedNode.ParentNode != null)
                    selectedNode.ParentNode.IsExpanded = true;

                // rec is read again from the chosen node, so the grid loads the node actually
                // found, which can differ from the requested rec.
                int curRec = ((IHashObject)selectedNode.Data).GetValue<int>("rec");
                Form.BaseInfoTree.LocateNode("rec", curRec.ToString());
                ReadData(curRec);
            });
        }

        private void ReadData(int rec)
        {
            // The pager query holds only rec; it is 0 when no node is selected or when the tree
            // has been collapsed.
            IHashObject ih = new HashObject();
            //表头记录
            ih["rec"] = rec;
            Form.grid.Pager.Refresh(ih);
        }

        /// <summary>
        /// 获取当前节点是否是客户节点
        /// </summary>
        /// <returns></returns>
        private bool GetNodeIsClient()
        {
            if (Form.BaseInfoTree.SelectedNode == null) return false;            
            // Only an isclient value of exactly 1 counts as a client. A missing value, or no
            // selection at all, gives false.
            return (Form.BaseInfoTree.SelectedNode.Data as IHashObject).GetValue<int>("isclient", 0) == 1;
        }

        #region Event

        internal void DoAdd(object sender, EventArgs e)
        {
            // Add mode always starts from rec 0. The print right and the selected node's client
            // flag travel with the page params.
            BtypeOtherCodeInfoAction next = new BtypeOtherCodeInfoAction();
            next.PageParams["rec"] = 0;
            next.PageParams["mode"] = "A";
            next.PageParams["isprint"] = powerDetail.Detail[FuncDetailPowers.Print];
            next.PageParams["isclient"] = GetNodeIsClient();
            next.ExecuteModal();
            // When the info page reports a saved rec, the tree is reloaded with the current filter
            // and that rec is reselected, which also refreshes the grid.
            next.OnUpdateList += new WebServiceSucceedEventHandler<int>(delegate(int rec)
            {
                LoadAllBtype(delegate()
                {
                    SetTreeSelected(rec);
                });
            });
        }

        internal void DoModify(object sender, EventArgs e)
        {
            int rec = GetSelectedNodeRec();
            // GetSelectedNodeRec returns 0 both when nothing is selected and when the node has no
            // rec, so only a positive rec can be edited.
            if (rec > 0)
            {
                BtypeOtherCodeInfoAction next = new BtypeOtherCodeInfoAction();
                next.PageParams["rec"] = rec;
                next.PageParams["mode"] = "M";
                next.PageParams["isprint"] = powerDetail.Detail[FuncDetailPowers.Print];
                next.PageParams["isclient"] = GetNodeIsClient();
                next.ExecuteModal();
                next.OnUpdateList += new WebServiceSucceedEventHandler<int>(delegate(int r)
                {
                    LoadAllBtype(delegate()
                    {
                        SetTreeSelected(r);
                    });
                });
            }
            else
                MessageBox.Show("请选择一个往来单位。");
        }

        internal void DoDelete(object sender, EventArgs e)
        {
            int rec = GetSelectedNodeRec();
            if (rec > 0)
            {
                // The prompt names the selected node's text. After the delete request is sent, the
                // tree reloads and tries to reselect the same rec, and SetTreeSelected's fallback
                // applies if it is gone.
                MessageBox.ConfirmOk(string.Format("是否删除单位【{0}】的存货编码数据？", Form.BaseInfoTree.SelectedNode.Text), delegate()
                {
                    Service.DeleteInfo(rec);
                    LoadAllBtype(delegate()
                    {
                        SetTreeSelected(rec);
                    });
                });
            }
            else
                MessageBox.Show("请选择一个往来单位。");
        }

        internal void DoCopy(object sender, EventArgs e)
        {
            int rec = GetSelectedNodeRec();
            if (rec > 0)
            {
                // Copy creates a new record, so it is gated on the add button's visibility, which
                // SetRight tied to the add right. Mode C passes the source rec to the info page.
                if (Form.btnNew.IsVisible)
                {
                    BtypeOtherCodeInfoAction next = new BtypeOtherCodeInfoAction();
                    next.PageParams["rec"] = rec;
                    next.PageParams["mode"] = "C";
                    next.PageParams["isprint"] = powerDetail.Detail[FuncDetailPowers.Print];
                    next.PageParams["isclient"] = GetNodeIsClient();
                    next.ExecuteModal();
                    next.OnUpdateList += new WebServiceSucceedEventHandler<int>(delegate(int r)
                    {
                        LoadAllBtype(delegate()
                        {
                            SetTreeSelected(r);
                        });
                    });
                }
                else
                    MessageBox.Show("你没有新增权限，不能复制。");
            }
            else
                MessageBox.Show("请选择一个往来单位。");
        }

        private int GetSelectedNodeRec()
        {
            // 0 stands for no selection and for a node whose data carries no rec.
            if (Form.BaseInfoTree.SelectedNode == null) return 0;
            return (Form.BaseInfoTree.SelectedNode.Data as IHashObject).GetValue<int>("rec", 0);
        }

        internal void OnTreeNodeClick(object sender, EventArgs e)
        {
            // A node click refreshes only the grid; the tree itself is not reloaded.
            ReadData(GetSelectedNodeRec());
        }

        internal void OnExpandAllClick(object sender, EventArgs e)
        {
            Boolean isExpandedAll = Form.chkExpandAll.IsChecked;
            // Only top-level nodes are expanded or collapsed. Collapsing also reloads the grid
            // with rec 0.
            for (int i = 0; i < Form.BaseInfoTree.ChildNodes.Count; i++)
            {
                Form.BaseInfoTree.ChildNodes[i].IsExpanded = isExpandedAll;
            }
            if (!isExpandedAll)
                ReadData(0);
        }

        internal void OnRowDblClick(object sender, EventArgs e)
        {
            // DoModify edits the selected tree node's rec; the grid row only has to be present for
            // the double-click to act.
            if (Form.btnModify.IsVisible && (Form.grid.SelectedRowData != null))
                DoModify(sender, e);
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp(@"系统初始化/存货多编码", false);
        }

        internal void DoClose(object sender, EventArgs e)
        {
            Form.Close();
        }

        #region IPrintReportInterceptor 成员

        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Master data is always loaded first. The detail data then uses the Carpa loader or
            // the older loader depending on the sender, and only after that is the report run. The
            // event args are passed by reference so the loaders can replace them.
            PrintCommon.LoadPrintMasterData(ref e);//生成报表主表数据的XML

            if (e.Sender.IsUsingCarpaReport)
                PrintCommon.LoadCarpaPrintDetailData(ref e);
            else
                PrintCommon.LoadOldPrintDetailData(ref e);
            e.DoReport();
        }

        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
        }

        #endregion

        #region IPrintReportCheckRight 成员

        public bool HasPrintRight()
        {
            // Uses the same right that controls the print button, so printing is denied exactly
            // when the button is hidden.
            return powerDetail.Detail[FuncDetailPowers.Print];
        }

        #endregion

        #endregion

        /// <summary>
        /// 过滤/查询
        /// </summary>
        internal void DoFilterClick(object sender, EventArgs e)
        {
            // The filter form is offered only for a paged grid, and its result callback does
            // nothing.
            if (grid != null && grid.HasPager)
            {
                mGridOperation.ShowFilterForm(delegate(bool isFilter)
                {
                });
            }
        }

        /// <summary>
        /// 定位
        /// </summary>
        internal void DoLocateClick(object sender, EventArgs e)
        {
            if (grid != null)
                mGridOperation.ShowLocateForm();
        }


        internal virtual void DoGridRefresh(object sender, EventArgs e)
        {
            // rec is captured before the reload so the same node can be reselected. The grid
            // helper refreshes only after the reselection has been queued.
            int rec = GetSelectedNodeRec();
            LoadAllBtype(delegate()
            {
                SetTreeSelected(rec);
                mGridOperation.RefreshTargetGrid();
            });
        }

        internal void DoTextEnterPress(object sender, EnterPressEventArgs e)
        {
            // Enter in the filter box reloads the tree with the new text and tries to keep the
            // previously selected unit.
            int rec = GetSelectedNodeRec();
            LoadAllBtype(delegate()
            {
                SetTreeSelected(rec);
            });
        }

        internal void DoBtnFilterClick(object sender, EventArgs e)
        {
            // The null args are never read by DoTextEnterPress.
            DoTextEnterPress(sender, null);
        }

        public BtypeOtherCodeListAction(BtypeOtherCodeListForm form)
            : base(form)
        {
        }

        public BtypeOtherCodeListAction()
        {
        }

        protected override BtypeOtherCodeListForm CreateForm()
        {
            return GamlReader.LoadForm<BtypeOtherCodeListForm>("BasicInfo/Report/BtypeOtherCodeList.gaml");
        }
    }
}
