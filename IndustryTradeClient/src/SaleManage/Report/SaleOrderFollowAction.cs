/*
 * Drives the sales-order follow report screen: the tree tvParRec chooses which documents the main
 * grid lists, and the row selected in detailGrid1 chooses what detailGrid2 lists. All three grids
 * page through the same shared queryParams hash, so each step writes its keys (VchcodeStr first,
 * then vchcode, vchtype and dlyorder) before the next grid's pager sends them. RefreshGridData
 * rebuilds the tree and reselects the previous node, then RefreshGrids cascades the main grid,
 * detailGrid1 and detailGrid2 in that order. Amount columns show "***" when CheckViewCost is
 * false, and clicking a number cell opens that bill.
 */
using System;
using CommonClient.Report;
using IndustryTradeServer.SaleManage.Report.Proxy;
using ClientCommonLibrary.Common;
using System.Windows.Input;
using System.Windows;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using System.Collections.Generic;
using CommonClient.Common;
using ClientCommonLibrary;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// Form, Service, queryParams, basicParams and mGridOperation used below are not declared here;
    /// they come from the generic base, typed by the form and the service proxy.
    /// </summary>
    public class SaleOrderFollowAction : BaseReportAction<SaleOrderFollowForm, SaleOrderFollowServiceProxy>
    {
        public SaleOrderFollowAction(SaleOrderFollowForm form)
            : base(form)
        {
        }

        public SaleOrderFollowAction()
        {
        }

        protected override SaleOrderFollowForm CreateForm()
        {
            // The form's layout is read from this gaml path, and the tree and grids referenced
            // through this.Form belong to the form built from it.
            return GamlReader.LoadForm<SaleOrderFollowForm>("SaleManage/Report/SaleOrderFollow.gaml");
        }

        public override void Initialize()
        {
            // Base initialization runs before the caption replacement, the export switches and the
            // refresh hook below.
            base.Initialize();
            this.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "客户");
            this.Form.grid.AllowExport = false;
            this.Form.detailGrid1.AllowExport = false;
            this.Form.detailGrid2.AllowExport = false;        
            // The detailGrid1 refresh menu reloads detailGrid1 and then detailGrid2, so the second
            // detail stays in step with the first.
            this.Form.detailGrid1.RefreshMenuClick += RefreshARAPGrids;
        }
        
        void RefreshARAPGrids(object sender, EventArgs e)
        {
            // detailGrid2 is reloaded inside the callback, so it reads the selected row of
            // detailGrid1 only after that grid has rebound.
            this.Form.detailGrid1.Pager.Refresh(queryParams, () =>
            {
                this.ReloadDetailGrid2Data(); //重新加载detailGrid2
            });
        }

        #region 重载方法

        //默认隐藏单据表体头部字段
        //单据表体头部标题
        protected override void SetGridDefaultHiddenCaptions()
        {
            // Order matters: detailGrid1 is hidden against the first caption set before the main
            // grid's captions are added and the main grid is hidden.
            InitDefaultShowCaptions();
            HiddenGridCaptions(this.Form.detailGrid1);
            InitDefaultShowCaptionsgrid();
            HiddenGridCaptions(this.Form.grid);
        }

        protected override void InitDefaultShowCaptions()
        {
            // Captions and base-info fields listed here stay visible in detailGrid1.
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("含税金额");
            defaultShowCaptions.Add("核销金额");
            defaultShowCaptions.Add("未核销金额");
            defaultShowBaseInfoFields.Add("btypeid");
            defaultShowBaseInfoFields.Add("ptypeid");
        }
        //另一个表格的默认隐藏方式
        protected  void InitDefaultShowCaptionsgrid()
        {
            // Captions kept visible in the main grid; only ptypeid is added among the base-info
            // fields.
            defaultShowCaptions.Add("销售订单编号");
            defaultShowCaptions.Add("批号");
            defaultShowCaptions.Add("交货日期");
            defaultShowCaptions.Add("到期日期");
            defaultShowCaptions.Add("订货数量");
            defaultShowCaptions.Add("发货数量");
            defaultShowCaptions.Add("中止执行量");
            defaultShowCaptions.Add("未发货数量");
            defaultShowBaseInfoFields.Add("ptypeid");
        }
        
        #endregion

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.SaleOrderFollowCondition();
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售订单跟踪表", false);
        }

        #region 编号树加载

        protected override void RefreshGridData()
        {
            // The tree rebuild is queued on the form dispatcher, so ShowQueryParamStr at the end
            // of the method runs before the new tree arrives.
            this.Form.Dispatcher.BeginInvoke(() => 
            {

                // The fullname of the current node is taken before DataSource is replaced, so the
                // same node can be found in the new tree; it stays empty when nothing was
                // selected.
                string nodeName = string.Empty;
                if (this.Form.tvParRec.SelectedNode != null)
                    nodeName = (this.Form.tvParRec.SelectedNode.Data as HashObject).GetValue<string>("fullname");

                Service.CreateTreeNode(queryParams, result =>
                {
                    this.Form.tvParRec.DataSource = result;
                    this.Form.tvParRec.Focus();
                    // FindNode is queued on the tree's dispatcher behind the DataSource
                    // assignment.
                    this.Form.tvParRec.Dispatcher.BeginInvoke(() =>
                    {
                        var node = this.Form.tvParRec.FindNode("fullname", nodeName);
                        //展开所选节点的上级节点
                        this.ExpendNode(node, isExpended: true);
                        // If the old node is not found, or none was selected, the first top-level
                        // node is chosen; focus returns to the tree once RefreshGrids runs its
                        // callback.
                        this.Form.tvParRec.SelectedNode = node ?? this.Form.tvParRec.ChildNodes[0];
                        this.RefreshGrids(() => { this.Form.tvParRec.Focus(true); });
                    });
                });
            });
            ShowQueryParamStr(basicParams.QueryParamStr);
        }
        
        /// <summary>
        /// 展开节点
        /// </summary>
        private void ExpendNode(TreeNode treeNode, bool isExpended = true)
        {
            // A null node, as when FindNode finds no match, is ignored.
            if (treeNode == null) return;

            // Each ancestor is expanded, but the node itself only when it is a root. Example: for
            // a node two levels deep, its parent is expanded, then the recursive call on the
            // parent expands the root.
            if (treeNode.ParentNode == null)
            {
                treeNode.IsExpanded = isExpended;
            }
            else
            {
                treeNode.ParentNode.IsExpanded = isExpended;
                ExpendNode(treeNode.ParentNode, isExpended);
            }
        }
        #endregion

        internal void BtnRefreshData(object sender, EventArgs e)
        {
            this.RefreshGridData();
        }

        internal void TVTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            // Nodes with children get one icon and leaves the other.
            if (e.Node.ChildNodes.Count > 0)
                e.Icon = "/ClientCommonLibrary;component/Images/rwzx1.png";
            else
                e.Icon = "/ClientCommonLibrary;component/Images/rwzx2.png";
        }

        internal void TVSelectionChanged(object sender, EventArgs e)
        {
            this.RefreshGrids();
        }

        /// <summary>
        /// 重载筛选方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void DoFilterClick(object sender, EventArgs e)
        {
            // The focused grid becomes the target of the base filter; focus anywhere else falls
            // back to the main grid.
            if (this.Form.FocusedControl == this.Form.grid)
                this.mGridOperation.SetActiveGrid(this.Form.grid);
            else if (this.Form.FocusedControl == this.Form.detailGrid1)
                this.mGridOperation.SetActiveGrid(this.Form.detailGrid1);
            else if (this.Form.FocusedControl == this.Form.detailGrid2)
                this.mGridOperation.SetActiveGrid(this.Form.detailGrid2);
            else
                this.mGridOperation.SetActiveGrid(this.Form.grid);

            base.DoFilterClick(sender, e);
        }

        /// <summary>
        /// 重载定位方法
        /// </summary>
        internal override void DoLocateClick(object sender, EventArgs e)
        {
            // Same focus-to-grid choice as for filtering, applied before the base locate runs.
            if (this.Form.FocusedControl == this.Form.grid)
                this.mGridOperation.SetActiveGrid(this.Form.grid);
            else if (this.Form.FocusedControl == this.Form.detailGrid1)
                this.mGridOperation.SetActiveGrid(this.Form.detailGrid1);
            else if (this.Form.FocusedControl == this.Form.detailGrid2)
                this.mGridOperation.SetActiveGrid(this.Form.detailGrid2);
            else
                this.mGridOperation.SetActiveGrid(this.Form.grid);

            base.DoLocateClick(sender, e);
        }

        internal void DoDetailGrid1SelectionChanged(object sender, EventArgs e)
        {
            this.ReloadDetailGrid2Data();
        }

        internal void btnRefreshClick2(object sender, EventArgs e)
        {
            this.ReloadDetailGrid2Data();
        }
        /// <summary>
        /// 刷新查询参数下的明细grid
        /// </summary>
        private void ReloadDetailGrid2Data(Action afterRefresh=null)
        {

            // With no selected row, the three keys are reset to 0 so later pager calls do not
            // carry the previous document, and detailGrid2 is emptied; afterRefresh is not called
            // on this path.
            if (this.Form.detailGrid1.SelectedRowData == null)
            {
                queryParams["vchcode"] = 0;
                queryParams["vchtype"] = 0;
                queryParams["dlyorder"] = 0;
                this.Form.detailGrid2.Clear();
                return;
            }

            // The row's values are read as strings and written into the shared queryParams, which
            // the detailGrid2 pager sends with its request.
            queryParams["vchcode"] = this.Form.detailGrid1.SelectedRowData.GetValue<string>("vchcode");
            queryParams["vchtype"] = this.Form.detailGrid1.SelectedRowData.GetValue<string>("vchtype");
            queryParams["dlyorder"] = this.Form.detailGrid1.SelectedRowData.GetValue<string>("dlyorder");

            this.Form.detailGrid2.Pager.Refresh(queryParams, 
                () =>
                {
                    if (afterRefresh != null)
                        afterRefresh();
                });
        }

        private void RefreshGrids(Action afterRefresh = null)
        {
            this.Form.Dispatcher.BeginInvoke(() =>
            {
                // Nothing is refreshed unless a node with data is selected.
                if (this.Form.tvParRec.SelectedNode == null || this.Form.tvParRec.SelectedNode.Data == null)
                    return;
                var data = this.Form.tvParRec.SelectedNode.Data as HashObject;

                //如果没有子节点且级别为0
                if (string.IsNullOrEmpty(data.GetValue<string>("vchcodeStr"))
                    && data.GetValue<string>("leveal") == "0")
                {
                    queryParams["VchcodeStr"] = "";
                    this.Form.detailGrid1.Clear();
                    this.Form.detailGrid2.Clear();
                    this.Form.grid.Pager.Refresh(this.queryParams, ()=>
                    {
                        if (afterRefresh != null)
                            afterRefresh();
                    });
                    return;
                }

                // A level "2" node filters by its own vchcode; any other level uses its
                // vchcodeStr.
                if (data.GetValue<string>("leveal") == "2")
                    queryParams["VchcodeStr"] = data.GetValue<string>("vchcode");
                else
                    queryParams["VchcodeStr"] = data.GetValue<string>("vchcodeStr");

                
                // afterRefresh is handed to this main-grid refresh and also down to the
                // detailGrid2 reload below.
                this.Form.grid.Pager.Refresh(this.queryParams,
                    () =>
                        {
                            if (afterRefresh != null)
                                afterRefresh();
                        });
                try
                {
                    // An empty VchcodeStr at this point clears both detail grids; the main-grid
                    // refresh started above still completes.
                    if (string.IsNullOrEmpty(queryParams.GetValue<string>("VchcodeStr")))
                    {
                        this.Form.detailGrid1.Clear();
                        this.Form.detailGrid2.Clear();
                        return;
                    }

                    // detailGrid2 is reloaded only after detailGrid1 has returned data, so its
                    // selected row is current.
                    this.Form.detailGrid1.Pager.Refresh(queryParams, ()=>
                    {
                        this.ReloadDetailGrid2Data(afterRefresh);//重新加载detailGrid2
                    });
                }
                catch
                {
                    // If starting the detailGrid1 refresh throws, bills_GotFocus is attached to
                    // detailGrid1's AfterDataBind so the refresh is tried again on its next bind.
                    this.Form.detailGrid1.AfterDataBind += bills_GotFocus;
                }
            }
            );
        }
        internal void bills_GotFocus(object sender, EventArgs e)
        {
            this.Form.detailGrid1.Pager.Refresh(queryParams, () =>
            {
                this.ReloadDetailGrid2Data(); //重新加载detailGrid2
            });
            // The handler detaches itself, so each attachment triggers one refresh.
            this.Form.detailGrid1.AfterDataBind -= bills_GotFocus;
        }
        internal void OnCellClick(object sender, DataGridCellClickEventArgs e)
        {
            string columnName = e.Column.ColumnName;
            // Only the "number" column, compared in lower case, opens the bill of the selected
            // detailGrid1 row.
            if (columnName.ToLower().Equals("number"))
            {
                this.ViewBill(this.Form.detailGrid1);
            }
        }
        internal void OnCellClick1(object sender, DataGridCellClickEventArgs e)
        {
            string columnName = e.Column.ColumnName;
            if (columnName.ToLower().Equals("number"))
            {
                this.ViewBill(this.Form.detailGrid2);
            }
        }
        internal void DoDetailGrid1AfterDataBind(object sender, EventArgs e)
        {
            XWGrid dg = sender as XWGrid;
            // A grid with no DataSource is left as it is.
            if (dg.DataSource == null)
                return;
            for (int i = 0; i < dg.RowCount; i++)
            {
                if (dg.DataSource.Count > 0)
                {
                    HashObject hashObject = (HashObject)dg.DataSource[i];
                    //處理权限设置
                    if (!queryParams.GetValue<bool>("CheckViewCost"))
                    {
                        hashObject["tax_total"] = "***";
                        hashObject["canceltotal"] = "***";
                        hashObject["nototal"] = "***";
                        (dg.FindColumn("tax_total") as NumberColumn).ReplaceText = "***";
                        (dg.FindColumn("canceltotal") as NumberColumn).ReplaceText = "***";
                        (dg.FindColumn("nototal") as NumberColumn).ReplaceText = "***";
                    }
                }
            }
        }
        internal void DoDetailGrid2AfterDataBind(object sender, EventArgs e)
        {

            XWGrid dg = sender as XWGrid;
            if (dg.DataSource == null)
                return;
            for (int i = 0; i < dg.RowCount; i++)
            {
                if (dg.DataSource.Count > 0)
                {
                    HashObject hashObject = (HashObject)dg.DataSource[i];
                    //處理权限设置
                    if (!queryParams.GetValue<bool>("CheckViewCost"))
                    {
                        // Same masking as detailGrid1, applied only to happentotal.
                        hashObject["happentotal"] = "***";
                        (dg.FindColumn("happentotal") as NumberColumn).ReplaceText = "***";
                    }
                }
            }

        }

        internal void OnCellClick2(object sender, DataGridCellClickEventArgs e)
        {
            string columnName = e.Column.ColumnName;
            if (columnName.ToLower().Equals("number"))
            {
                this.ViewBill(this.Form.grid);
            }
        }

        protected void ViewBill(DataGrid tGrid)
        {
            IHashObject selectedData = tGrid.SelectedRowData;
            if (selectedData == null)
                return;
            // Rows without vchcode or vchtype cannot be opened and are skipped.
            if (!selectedData.ContainsKey("vchcode") || !selectedData.ContainsKey("vchtype"))
                return;
            int vchcode = AppUtils.ToInt32(selectedData.GetValue<int>("vchcode"));
            int vchtype = AppUtils.ToInt32(selectedData.GetValue<int>("vchtype"));
            // Zero or negative ids also stop here, so empty or placeholder rows open nothing.
            if (vchcode <= 0 || vchtype <= 0)
                return;
            int invoicetype = 0;
            // invoicetype is optional; when absent, 0 is passed as billTypeMode.
            if (selectedData.ContainsKey("invoicetype"))
                invoicetype = selectedData.GetValue<int>("invoicetype");
            FunParams fuparams = new FunParams();
            fuparams.vchcode = vchcode;
            fuparams.vchtype = vchtype;
            fuparams.billTypeMode = invoicetype;
            CommonClient.Bills.BillInterFace bif = new CommonClient.Bills.BillInterFace();
            bif.AllLoadBill(fuparams);
        }

        protected override void LoadCarpaPrintDetailData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            bool isViewCost = GlobalStaticParams.CheckSysCon(118);
            List<DataGrid> DasDatas = new List<DataGrid>();
            // Only visible DataGrid controls named "grid" or "detailGrid1" are collected, in the
            // order they appear in Controls; detailGrid2 is never printed.
            for (int i = 0; i < e.Sender.Form.Controls.Count; i++)
            {
                if (e.Sender.Form.Controls[i] is DataGrid)
                {
                    if ((e.Sender.Form.Controls[i] as DataGrid).IsVisible)
                    {
                        if (((e.Sender.Form.Controls[i] as DataGrid)).Name  == "grid" || ((e.Sender.Form.Controls[i] as DataGrid)).Name == "detailGrid1")
                            DasDatas.Add(e.Sender.Form.Controls[i] as DataGrid);
                    }
                }
            }
            // With no qualifying grid, the print arguments are left untouched.
            if (DasDatas.Count <= 0)
                return;
            if (e.DetailFields == null)
                e.DetailFields = new HashObject();
            if (e.DetailDataList == null)
                e.DetailDataList = new HashObject();

            // Both collections are emptied so that the loop below fills them from the collected
            // grids alone.
            e.DetailFields.Clear();
            e.DetailDataList.Clear();

            for (int i = 0; i < DasDatas.Count; i++)
            {
                PrintCommon.LoadCarpaPrintDetailData(ref e, DasDatas[i]);
            }
        }

        internal void OnCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            (sender as CMXWGrid).SetColumnTextColorAndCursor(this.Form.grid.FindColumn("number"),
                "Blue", Cursors.Hand);
            //当前登录日期小于到期日期 预警
            string curdate = ClientCommonLibrary.Common.GlobalStaticParams.CurrLogOnDate;
            HashObject rowData = e.RowData as HashObject;
            // Rows without a todate get no warning color; only the number-column styling above
            // applies.
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("todate", ""))) return;
            string checkdate = rowData.GetValue<string>("todate");
            if (string.IsNullOrEmpty(checkdate))
                return;
            // Example: a row whose todate is earlier than the logon date and whose qty2 is 5 gets
            // its todate cell drawn in #FF4500; with qty2 0, or a todate on or after the logon
            // date, the default color stays, and other cells in the row are never recolored.
            if (System.Convert.ToDateTime(checkdate) < System.Convert.ToDateTime(curdate) && rowData.GetValue<float>("qty2") > 0)
            {
                if (e.Column.DataField == "todate")
                {
                    e.TextColor = "#FF4500";
                }
            }
        }

        internal void OnCellRendering1(object sender, DataGridCellRenderingEventArgs e)
        {
            (sender as CMXWGrid).SetColumnTextColorAndCursor(this.Form.detailGrid1.FindColumn("number"), 
                "Blue", Cursors.Hand);
        }

        internal void OnCellRendering2(object sender, DataGridCellRenderingEventArgs e)
        {
            (sender as CMXWGrid).SetColumnTextColorAndCursor(this.Form.detailGrid2.FindColumn("number"),
                "Blue", Cursors.Hand);
        }

        internal void DoTreeLoaded(object sender, EventArgs e)
        {
            // After the tree loads, its first top-level node is expanded.
            this.Form.tvParRec.ChildNodes[0].IsExpanded = true;
        }
    }
}
