/*
 * Runs a page listing quantity promotion price records: a customer tree on the left and a paged
 * grid on the right, filtered by bill-date and valid-date ranges held in PageParams. Initialize
 * sets button rights and grid tools, then opens the query-condition dialog. Confirming it loads
 * the tree and selects a node. Almost every path, including query, add, modify, copy, delete and
 * filter, ends in the same chain. LoadAllBtype rebinds the tree from the service, SetTreeSelected
 * finds and expands the wanted node, and RefreshGridData pages the grid and reselects a row by
 * vchcode. PageParams carries the query dates and filter text, and powerDetail holds the rights.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using CommonClient.CommonBox;
using Grasp.IndustryTrade.Controls;



namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    public class PtypePromotionPriceAction: PageAction<PtypePromotionPriceForm, PtypePromotionPriceServiceProxy>, ClientCommonLibrary.Common.IPrintReportInterceptor, ClientCommonLibrary.Common.IPrintReportCheckRight
    {
        /// <summary>
        /// Rights table filled by SetRight from the "powerdetail" page parameter; it drives button
        /// visibility, the editor's HasRight/CanPrint parameters and HasPrintRight.
        /// </summary>
        protected ClientCommonLibrary.Common.PowerDetailRelations powerDetail=new ClientCommonLibrary.Common.PowerDetailRelations();
        public PtypePromotionPriceAction(PtypePromotionPriceForm form)
            : base(form)
        {
        }

        public PtypePromotionPriceAction()
        { }



        protected override PtypePromotionPriceForm CreateForm()
        {
            return GamlReader.LoadForm<PtypePromotionPriceForm>("BasicInfo/BusinessManage/PtypePromotionPrice.gaml");
        }

        /// <summary>
        /// Set from Form.grid in Initialize; most handlers below dereference it without a null
        /// check.
        /// </summary>
        protected XWGrid grid;
        CMGridOperation mGridOperation;
        private CMGridOperationTools gridOperationTools;

        public override void Initialize()
        {
            base.Initialize();
            SetRight();//设置按钮权限
            grid = Form.grid;
            IniLocateAndFilter();
            InigridOperationTools();
            // Passed through the shared PageParams so the query-condition dialog receives the
            // log-on date.
            PageParams["LogOnDate"] = ClientCommonLibrary.Common.GlobalStaticParams.CurrLogOnDate;
            PtypePromotionPriceQueryCondAction queryCond = new PtypePromotionPriceQueryCondAction() { PageParams = this.PageParams };
            queryCond.Form.ShowModal();
            queryCond.Form.Ok += (sender1, e1) =>
                {
                    // The dialog's PageParams replace this page's, so the chosen date ranges reach
                    // UpdateQueryLabel and every later RefreshGridData.
                    this.PageParams = queryCond.PageParams;
                    UpdateQueryLabel();

                    // "00000" is the default tree id; if no node carries it, SetTreeSelected falls
                    // back to the first node with a non-empty TypeID.
                    LoadAllBtype(() => SetTreeSelected("00000"));
                };
            // Cancelling this first query closes the page; DoQuery attaches no Cancel handler, so
            // cancelling there keeps the current results.
            queryCond.Form.Cancel += (sender1, e1) => Form.Close();
        }

        private void SetRight()
        {
            // With no "powerdetail" parameter an empty string is passed to GetDetailLimit.
            powerDetail = ClientCommonLibrary.Common.CommonFunc.GetDetailLimit(PageParams.GetValue<string>("powerdetail", ""));

            // The print right also governs grid export and distributing reports.
            bool aTemp = powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.打印];
            Form.btnPrint.IsVisible = aTemp;
            Form.grid.AllowExport = aTemp;
            Form.grid.AllowDistributingReport = aTemp;

            Form.btnNew.IsVisible  = powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.新增];
            Form.btnModify.IsVisible = powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.修改];
            Form.btnDelete.IsVisible  = powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.删除];
            // Copy is granted by the add right, not a separate one.
            Form.btnCopy.IsVisible = Form.btnNew.IsVisible = powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.新增];
        }

        protected void IniLocateAndFilter()
        {
            if (grid != null)
            {
                mGridOperation = new CMGridOperation(grid);
            }
        }
        private void InigridOperationTools()
        {
            gridOperationTools = (CMGridOperationTools)Form.FindControl("GridOperation");
            if (gridOperationTools != null)
            {
                // The filter tool is hidden whenever Service.IsDBToPager() returns true.
                gridOperationTools.GridFilterVisible = !Service.IsDBToPager();
            }
        }


        internal void OnFormLoaded(object sender, EventArgs e)
        {
            // Guards the ChildNodes[0] access below against an empty tree.
            if (Form.BaseInfoTree.ChildNodes.Count == 0) return;
            Form.BaseInfoTree.ChildNodes[0].IsExpanded = true;
            SetTreeSelected("00000");
        }

        internal void DoQueryCond(object sender, EventArgs e)
        {
            DoQuery();
        }
        private void DoQuery()
        {
            PtypePromotionPriceQueryCondAction queryCond = new PtypePromotionPriceQueryCondAction() { PageParams = this.PageParams };
            queryCond.Form.ShowModal();
            queryCond.Form.Ok += (sender1, e1) =>
                {
                    this.PageParams = queryCond.PageParams;
                    UpdateQueryLabel();

                    LoadAllBtype(() => SetTreeSelected("00000"));
                };
        }
        private void UpdateQueryLabel()
        {
            // Shows the bill-date and valid-date ranges that RefreshGridData sends to the server.
            Form.lblQueryCond.Text =
                string.Format("单据日期：{0}--{1}  有效日期：{2}--{3}", PageParams.GetValue<string>("BillBeginDate"), PageParams.GetValue<string>("BillEndDate"),
                PageParams.GetValue<string>("ValidBeginDate"), PageParams.GetValue<string>("ValidEndDate"));
        }

        internal void DoAdd(object sender, EventArgs e)
        {
            // Write actions (add, modify, copy, delete) all repeat this check on
            // VersionSystem.AccountFormally; the message says a query-only account cannot use the
            // function.
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            PtypePromotionPriceEditorAction editorForm = new PtypePromotionPriceEditorAction();
            // Vchcode 0 opens the editor for a new record. After Ok, the tree reselects the
            // customer in the editor's LastBtypeId (default "00000") and the row whose vchcode is
            // left in Vchcode.
            editorForm.PageParams["Vchcode"] = 0;
            editorForm.PageParams["HasRight"] = powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.新增];
            editorForm.PageParams["CanPrint"] = powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.打印];
            editorForm.Form.ShowModal();
            editorForm.Form.Ok += (sender1, e1) => LoadAllBtype(() => SetTreeSelected(editorForm.Form.PageParams.GetValue<string>("LastBtypeId", "00000"), editorForm.PageParams.GetValue<int>("Vchcode", 0)));
        }

        internal void DoModify(object sender, EventArgs e)
        {
            Modify();
        }

        internal void DoGridRowDblClick(object sender, EventArgs e)
        {
            // Ignores double-clicks on an empty grid, a blank row or a row without a vchcode;
            // Modify repeats the same checks because the Modify button also calls it.
            if (grid.RowCount == 0 || grid.IsEmptyRow(grid.SelectedRowIndex)) return;
            IHashObject rowData = grid.SelectedRowData;
            if (rowData == null || rowData.GetValue<int>("vchcode", 0) == 0) return;
            Modify();
        }
        private void Modify()
        {
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (grid.RowCount == 0 || grid.IsEmptyRow(grid.SelectedRowIndex)) return;
            IHashObject rowData = grid.SelectedRowData;
            if (rowData == null || rowData.GetValue<int>("vchcode", 0) == 0) return;

            // Asks the server whether the record still exists before opening the editor; if not,
            // the error asks the user to refresh.
            Service.IsPtypePromotionExists(rowData.GetValue<int>("vchcode"),
                result =>
                {
                    UIUtils.CheckError(!result, "选择的存货数量价格信息已被删除，请刷新后重试。");
                    // Captured before the editor opens, so after Ok the same customer node and
                    // record are reselected whatever the tree shows then.
                    var btypeId = GetSelectedNodeBtypeID();
                    var vchcode = rowData.GetValue<int>("vchcode");
                    PtypePromotionPriceEditorAction editorForm = new PtypePromotionPriceEditorAction();
                    editorForm.PageParams["Vchcode"] = vchcode;
                    editorForm.PageParams["HasRight"] = powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.修改];
                    editorForm.PageParams["CanPrint"] = powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.打印];
                    editorForm.Form.ShowModal();
                    editorForm.Form.Ok += (sender1, e1) => LoadAllBtype(() => SetTreeSelected(btypeId , vchcode));
                });
        }

        /// <summary>
        /// Maps a vchcode to a grid row on the loaded page; -1 means the last row. Example: rows
        /// with vchcodes 5, 9, 12 give index 1 for 9, and index 0 for 7 or for 0, because there is
        /// no match.
        /// </summary>
        private int FindRowIndex(int vchcode)
        {
            if (vchcode == -1) return grid.RowCount - 1;

            IHashObject rowData;
            for (int i = 0; i <= grid.RowCount - 1; i++)
            {
                if (grid.IsEmptyRow(i)) continue;
                rowData = grid.GetRowData(i);
                if (rowData == null) continue;
                if (rowData.GetValue<int>("vchcode") == vchcode) return i;
            }
            // No match falls back to the first row.
            return 0;
        }

        internal void DoDelete(object sender, EventArgs e)
        {
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (grid.RowCount == 0 || grid.IsEmptyRow(grid.SelectedRowIndex)) return;
            var rowData = grid.SelectedRowData;
            if (rowData == null || rowData.GetValue<int>("vchcode", 0) == 0) return;
            // Deletion needs a selected customer node; its full name and the row's number go into
            // the confirmation text.
            var btypeId = GetSelectedNodeBtypeID();
            if (string.IsNullOrEmpty(btypeId)) return;

            var message = string.Format("是否删除客户【{0}】编号为【{1}】的存货数量价格信息？", GetSelectedNodeBtypeFullName(),rowData.GetValue<string>("number"));
            Galbenia.Windows.Common.MessageBox.Ask(message, "     是     ", "     否     ",
                (yes) =>
                {
                    // The Ask callback's 0 is the first button ("是"); any other answer abandons
                    // the delete.
                    if (yes != 0) return;
                    // The position is kept so the selection stays at the same index after reload,
                    // or moves to the last row when the deleted row was last. Example: 5 rows,
                    // delete index 4, leaving 4 records; 4 is not below 4, so index 3 is selected.
                    var index = grid.SelectedRowIndex;
                    Service.DeletePtypePromotion(rowData.GetValue<int>("vchcode"),()=>LoadAllBtype(
                        () =>
                        {
                            SetTreeSelected(btypeId,() =>
                                {
                                    if (index < grid.RecordCount) grid.SelectedRowIndex = index;
                                    else if (grid.RecordCount > 0) grid.SelectedRowIndex = grid.RecordCount - 1;
                                });
                           
                        }));
                });
        }
        #region 功能栏按钮

        internal void HClick(object sender, EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("系统初始化/存货数量价格", false);
        }
        internal void DoClose(object sender, EventArgs e)
        {
            Form.Close();
        }
        #endregion

        #region GridOperationTools

        internal void DoFilterClick(object sender, EventArgs e)
        {
            if (grid != null && grid.HasPager)
            {
                // The filter form opens only for grids with a pager, and its result callback does
                // nothing.
                mGridOperation.ShowFilterForm(isFilter =>
                {
                });
            }
        }

        internal void DoLocateClick(object sender, EventArgs e)
        {
            if (grid != null) mGridOperation.ShowLocateForm();
        }

        internal void DoGridRefresh(object sender, EventArgs e)
        {
            mGridOperation.RefreshTargetGrid();
        }

        #endregion

        /// <summary>
        /// Sends the customer id plus the four date bounds from PageParams as the paging condition.
        /// Without a loaded callback it goes back to page 0; with one (after a delete) it stays on
        /// the current page. Example: deleting on page 3 reloads page 3.
        /// </summary>
        private void RefreshGridData(string btypeId, int vchcode, Action loaded = null)
        {
			IHashObject condition = new HashObject();
            condition["BtypeID"]=btypeId;
            condition["BillBeginDate"] =PageParams.GetValue<string>("BillBeginDate") ;
            condition["BillEndDate"] = PageParams.GetValue<string>("BillEndDate");
            condition["ValidBeginDate"] = PageParams.GetValue<string>("ValidBeginDate");
            condition["ValidEndDate"] =PageParams.GetValue<string>("ValidEndDate");

            grid.Pager.RefreshPage(condition, loaded == null ? 0 : grid.Pager.PageIndex, () =>
            {
                // FindRowIndex is skipped when the page is empty, so no row index is set.
                if (grid.RecordCount > 0)
                    grid.SelectedRowIndex = FindRowIndex(vchcode);
                if (loaded != null) loaded();
                // Focus goes back to the tree after every grid reload.
                Form.BaseInfoTree.Focus(true);
            });
        }

        private string GetSelectedNodeBtypeID()
        {
            // An empty string means no node is selected; DoDelete stops on it.
            if (Form.BaseInfoTree.SelectedNode == null) return "";
            return (Form.BaseInfoTree.SelectedNode.Data as IHashObject).GetValue<string>("TypeID", "");
        }
        private string GetSelectedNodeBtypeFullName()
        {
            if (Form.BaseInfoTree.SelectedNode == null) return "";
            return (Form.BaseInfoTree.SelectedNode.Data as IHashObject).GetValue<string>("FullName", "");
        }
        internal void OnExpandAllClick(object sender, EventArgs e)
        {
            bool isExpanded = Form.chkExpandAll.IsChecked;
            // Assumes the tree has at least one root node.
            ExpendChildNode(Form.BaseInfoTree.ChildNodes[0], isExpanded);
            // Collapsing resets the selection to the root and reloads its grid with vchcode 0, so
            // the first row is selected.
            if (!isExpanded)
            {
                Form.BaseInfoTree.SelectedNode = Form.BaseInfoTree.ChildNodes[0];
                RefreshGridData(GetSelectedNodeBtypeID(), 0);
            }
        }
        /// <summary>
        /// Sets the flag on the node and, recursively, on all of its descendants.
        /// </summary>
        private void ExpendChildNode(TreeNode parentNode, bool isExpanded)
        {
            parentNode.IsExpanded = isExpanded;
            if (parentNode.HasChildren)
            {
                foreach (var node in parentNode.ChildNodes)
                {
                    node.IsExpanded = isExpanded;
                    ExpendChildNode(node, isExpanded);
                }
            }
        }
        private void SetTreeSelected(string btypeId, int vchcode, Action loaded = null)
        {
            Form.BaseInfoTree.Focus();
            // BeginInvoke runs the search later on the tree's dispatcher instead of inside the
            // caller's callback.
            Form.BaseInfoTree.Dispatcher.BeginInvoke(() =>
                {
                    // Descendants follow the expand-all check box, but the root is always left
                    // expanded.
                    ExpendChildNode(Form.BaseInfoTree.ChildNodes[0], Form.chkExpandAll.IsChecked);
                    Form.BaseInfoTree.ChildNodes[0].IsExpanded = true;
                    List<TreeNode> allNodes = ClientCommonLibrary.Common.ExtendFuc.ToAllList(Form.BaseInfoTree.ChildNodes);
                    TreeNode parentNode = null;
                    // An exact TypeID match wins and stops the scan; otherwise the first node with
                    // a non-empty TypeID is kept. Example: searching "B01" in nodes with TypeIDs
                    // "", "A", "B01" picks "B01"; without "B01" it picks "A".
                    foreach (var node in allNodes)
                    {
                        var data = node.Data as IHashObject;
                        if (parentNode == null && !string.IsNullOrEmpty(data.GetValue<string>("TypeID", "")))
                            parentNode = node;
                        if (data.GetValue<string>("TypeID", "") == btypeId)
                        {
                            parentNode = node;
                            break;
                        }
                    }
                    // If no node has a TypeID, the first node is used.
                    if (parentNode == null) parentNode = allNodes[0];
                    // Expands every ancestor so the located node is visible.
                    ExpendParentNode(parentNode, true);
                    var typeId = (parentNode.Data as IHashObject).GetValue<string>("TypeID");
                    Form.BaseInfoTree.LocateNode("TypeID", typeId);
                    // Called directly so the wanted vchcode and the loaded callback reach the grid
                    // reload; the selection-changed handler always passes 0 and no callback.
                    RefreshGridData(typeId, vchcode, loaded);
                });
        }

        /// <summary>
        /// Passes vchcode 0, which normally selects the first row, since FindRowIndex falls back to
        /// 0.
        /// </summary>
        private void SetTreeSelected(string btypeId, Action loaded = null)
        {
            SetTreeSelected(btypeId, 0, loaded);
        }

        private void ExpendParentNode(TreeNode childNode, bool isExpended)
        {
            if (childNode.ParentNode != null)
            {
                childNode.ParentNode.IsExpanded = isExpended;
                ExpendParentNode(childNode.ParentNode, isExpended);
            }
        }
        private void LoadAllBtype(WebServiceSucceedEventHandler loaded)
        {
            // The trimmed filter text travels to LoadTreeData in PageParams, together with the
            // query dates.
            PageParams["FilterStr"] = Form.edtFilter.Text.Trim();
            Service.LoadTreeData(PageParams, treeData =>
            {
                // The handler is detached while DataSource is replaced and the callback runs, so
                // rebinding does not call DoTreeSelectionChanged; it is reattached afterwards.
                Form.BaseInfoTree.SelectionChanged -= DoTreeSelectionChanged;
                Form.BaseInfoTree.DataSource = treeData;
                foreach(TreeNode node in Form.BaseInfoTree.ChildNodes)
                {
                    node.IsExpanded = true;    
                }
                // The callback is invoked unconditionally, so callers must never pass null.
                loaded();
                Form.BaseInfoTree.SelectionChanged += DoTreeSelectionChanged;
            });
        }
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Master data is loaded first; the detail loader then depends on whether the sender
            // uses Carpa reports, and only then is the report run.
            ClientCommonLibrary.Common.PrintCommon.LoadPrintMasterData(ref e);
            if (e.Sender.IsUsingCarpaReport) ClientCommonLibrary.Common.PrintCommon.LoadCarpaPrintDetailData(ref e); else ClientCommonLibrary.Common.PrintCommon.LoadOldPrintDetailData(ref e);
            e.DoReport();
        }

        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        { 
        }

        /// <summary>
        /// Same print right that controls btnPrint and grid export.
        /// </summary>
        public bool HasPrintRight()
        {
            return powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.打印];
        }

        internal void DoTreeSelectionChanged(object sender, EventArgs e)
        {
            // A user-driven selection reloads the grid from page 0 with vchcode 0.
            RefreshGridData(GetSelectedNodeBtypeID(), 0);
        }

        internal void DoCopy(object sender, EventArgs e)
        {
            UIUtils.CheckError(!ClientCommonLibrary.Common.VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (grid.RowCount == 0 || grid.IsEmptyRow(grid.SelectedRowIndex)) return;
            IHashObject rowData = grid.SelectedRowData;
            if (rowData == null || rowData.GetValue<int>("vchcode", 0) == 0) return;

            Service.IsPtypePromotionExists(rowData.GetValue<int>("vchcode"),
                result =>
                {
                    UIUtils.CheckError(!result, "选择的存货数量价格信息已被删除，请刷新后重试。");
                    PtypePromotionPriceEditorAction editorForm = new PtypePromotionPriceEditorAction();
                    // A copy opens as a new record (Vchcode 0) under the add right, with
                    // SourceVchcode naming the record to copy from.
                    editorForm.PageParams["Vchcode"] = 0;
                    editorForm.PageParams["HasRight"] = powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.新增];
                    editorForm.PageParams["CanPrint"] = powerDetail.Detail[ClientCommonLibrary.Common.FuncDetailPowers.打印];
                    editorForm.PageParams["SourceVchcode"] = rowData.GetValue<int>("vchcode");
                    editorForm.Form.ShowModal();
                    editorForm.Form.Ok += (sender1, e1) => LoadAllBtype(() => SetTreeSelected(editorForm.Form.PageParams.GetValue<string>("LastBtypeId", "00000"), editorForm.PageParams.GetValue<int>("Vchcode", 0)));
                });
        }

        internal void DoFilterDoubleClick(object sender, CancelEventArgs e)
        {
            // Cancels the double-click on the filter box.
            e.Cancel = true;
        }

        internal void DoBtnFilterClick(object sender, EventArgs e)
        {
            // The filter button, Enter in the filter box and the refresh button all reload the
            // tree with the current filter text and return to the default node.
            LoadAllBtype(() => SetTreeSelected("00000"));
        }

        internal void edtFilter_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys other than Enter are ignored.
            if (e.Key != Key.Enter) return;
            LoadAllBtype(() => SetTreeSelected("00000"));
        }

        internal void DobtnRefreshClick(object sender, EventArgs e)
        {
            LoadAllBtype(() => SetTreeSelected("00000"));
        }
    }
}
