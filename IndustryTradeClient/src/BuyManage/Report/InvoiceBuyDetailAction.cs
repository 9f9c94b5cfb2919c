/*
 * Runs a purchase invoicing and payment detail report with two grids: grid shows bill-level rows
 * and grid2 shows rows per inventory item, and ckbCollectPType decides which one is active.
 * Initialize sets up captions, permissions and default columns on both grids. Each query or
 * refresh path reloads whichever grid the checkbox selects, using the shared queryParams. Toggling
 * the checkbox swaps grid visibility, repoints the grid field, mGridOperation and the print
 * target, and defers grid2's first load until its Loaded event if it is not initialized yet.
 * Clicking the bill number or the view button opens the bill through the row's vchcode and
 * vchtype.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.CommonBox;
using CommonClient.Report;
using Grasp.IndustryTrade.Controls;
using IndustryTradeServer.BuyManage.Report.Proxy;

namespace IndustryTradeClient.BuyManage.Report
{
    public class InvoiceBuyDetailAction : DetailReportParentAction<InvoiceBuyDetailForm, InvoiceBuyDetailServiceProxy>
    {
        #region 初始化
        public override void Initialize()
        {
            // The base setup runs first, so the grid settings below are layered on top of whatever
            // it configures.
            base.Initialize();
            #region 收取表头多级信息栏
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("bvtypeid", "单位", "结算单位");
            Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "发货单位");
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");

            //按存货收取的明细表，表头多级信息栏。
            Form.grid2.ClearReplaceBaseInfoCaption();
            // grid2 gets the same three replacement entries as grid, so the multi-level header
            // reads the same whichever grid is showing.
            Form.grid2.AddReplaceBaseInfoCaption("bvtypeid", "单位", "结算单位");
            Form.grid2.AddReplaceBaseInfoCaption("btypeid", "单位", "发货单位");
            Form.grid2.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            // grid2 copies export and distributing permissions from grid, so switching to the
            // per-item view keeps the same rights; grid's values must already be set by this
            // point.
            Form.grid2.AllowExport = Form.grid.AllowExport;

            Form.grid2.AllowDistributingReport = Form.grid.AllowDistributingReport;

            CommonFunc.SetXWGridRightDisableFields(Form.grid2);

            CommonFunc.SetGridDefaultColumns(Form.grid, "单据日期,单据编号,单据类型,开票方式,金额,开票金额,付款金额", "bvtypeid,btypeid", false);
            // The grid2 defaults add the quantity columns and ptypeid, because its rows are broken
            // down per inventory item.
            CommonFunc.SetGridDefaultColumns(Form.grid2, "单据日期,单据编号,单据类型,开票方式,数量,金额,开票数量,开票金额,付款金额", "bvtypeid,ptypeid,btypeid", false);
            #endregion
        }
        #endregion
        #region 按钮事件
        //动态生成条件
        protected override Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // The filter comes from the InvoiceBuyDetaillCondition helper on the query condition,
            // not from fields built here.
            return queryCondition.InvoiceBuyDetaillCondition();
        }


        private void SetReportField()
        {
        }

        protected override void SetReportTitle(Grasp.IndustryTrade.Controls.CMControls.CMReportAction action)
        {
            // The base sets the title first; the per-item suffix is appended only while the
            // checkbox is ticked.
            base.SetReportTitle(action);
            if (Form.ckbCollectPType.IsChecked)
            {
                action.CMReportName += "(按存货显示)";
            }
        }


        /// <summary>
        /// Handles the deferred first load of grid2: the params parked in Tag are refreshed, and
        /// the callback shows grid2, hides grid and reveals its columns.
        /// </summary>
        private void grid2_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Form.grid2.Tag is IHashObject)
            {
                Form.grid2.Pager.Refresh((IHashObject)Form.grid2.Tag, () =>
                                                                          {
                                                                              Form.grid2.IsVisible = true;
                                                                              Form.grid.IsVisible = false;
                                                                              SetColumnsDesignVisible(Form.grid2, true);
                                                                              SetReportField();
                                                                          });
            }
            // Unsubscribes whether or not Tag held params, so each subscription fires this handler
            // once.
            Form.grid2.Loaded -= grid2_Loaded;
        }

        /// <summary>
        /// Only touches columns whose DesignVisible is false. With value true they become visible;
        /// with value false they are set to false again, so nothing changes.
        /// </summary>
        private void SetColumnsDesignVisible(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, bool value)
        {
            foreach (Column item in grid.Columns)
            {
                if (!item.DesignVisible)
                    item.DesignVisible = value;
            }
        }
        
        
        internal void CKBCollectPTypeOnchange(object sender, EventArgs e)
        {
            // gridpager refers to the same queryParams object that the refresh and query paths
            // use.
            IHashObject gridpager = queryParams;

            if (Form.ckbCollectPType.IsChecked)
            {
                // If grid2 is already initialized, it is refreshed now and the visibility and
                // active-grid switch wait for the refresh callback.
                if (Form.grid2.IsInitialized)
                {
                    Form.grid2.Pager.Refresh(gridpager, () =>
                                                            {
                                                                Form.grid2.IsVisible = true;
                                                                Form.grid.IsVisible = false;
                                                                SetReportField();
                                                                grid = Form.grid2;
                                                                mGridOperation.SetActiveGrid(Form.grid2);
                                                            });
                }
                else
                {
                    // Otherwise grid2 is shown at once, its params go into Tag, and grid2_Loaded
                    // performs the refresh once the grid has loaded.
                    Form.grid2.IsVisible = true;
                    Form.grid.IsVisible = false;
                    Form.grid2.Tag = gridpager;
                    Form.grid2.Loaded += grid2_Loaded;
                    //切换后，更改功能操作对象
                    grid = Form.grid2;
                    mGridOperation.SetActiveGrid(Form.grid2);
                }
                // The print action finds its grid by name, so OldGrid and CarpaGrid have to match
                // the grid that is showing.
                Form.printAction.OldGrid = "grid2";
                Form.printAction.CarpaGrid = Form.printAction.OldGrid;
                Form.printAction.CMReportName = "采购开票付款明细账(按存货显示)";
            }
            else
            {
                // Switching back always refreshes grid, and only after that are grid2 hidden and
                // the active grid reset.
                Form.grid.Pager.Refresh(gridpager, () =>
                    {
                        Form.grid2.IsVisible = false;
                        Form.grid.IsVisible = true;
                        //切换后，更改功能操作对象
                        grid = Form.grid;
                        mGridOperation.SetActiveGrid(Form.grid);
                    });
                Form.printAction.OldGrid = "grid";
                Form.printAction.CarpaGrid = Form.printAction.OldGrid;
            }

        }
        /// <summary>
        /// gather true shows and enables grid2 and hides grid; false does the reverse. The grid
        /// field and mGridOperation are left unchanged.
        /// </summary>
        private void CheckIsGather(bool gather)
        {
            this.Form.grid.IsVisible = !gather;
            this.Form.grid2.IsEnabled = gather;
            this.Form.grid2.IsVisible = gather;
        }
        #region 双击事件
        internal void DoViewBillClick(object sender, EventArgs e)
        {
            if (Form.ckbCollectPType.IsChecked) ViewBill(Form.grid2);
            else ViewBill(Form.grid);
        }
        #endregion
        #region 开票方式配置
        /// <summary>
        /// Opens the invoicing-mode configuration form and, on Ok, reloads the active grid with the
        /// current queryParams.
        /// </summary>
        internal void btnBillConfigClick(object sender, EventArgs e)
        {
            var tBillVchSet = new InvoiceVchSetAction();
            // The mode is set before ShowModal, because the form reads it as it opens.
            tBillVchSet.FormParams["cMode"] = 8;
            tBillVchSet.Form.ShowModal();
            tBillVchSet.Form.Ok += (sender1, e1) =>
            { 
                if (Form.ckbCollectPType.IsChecked)
                {
                    Form.grid2.Pager.Refresh(queryParams);
                    CheckIsGather(true);
                }
                else Form.grid.Pager.Refresh(queryParams); 
            };
        }
        #endregion
        //查询
        protected override void RefreshGridData()
        {
            // With the checkbox ticked, grid2 is refreshed and then forced visible. When unticked,
            // only grid is refreshed and visibility is left as it is.
            if (Form.ckbCollectPType.IsChecked)
            {
                Form.grid2.Pager.Refresh(queryParams);
                CheckIsGather(true);
            }
            else Form.grid.Pager.Refresh(queryParams);
            // Shows the text form of the current query parameters after the refresh is started.
            ShowQueryParamStr(basicParams.QueryParamStr); 
        }
        //参数查询
        internal void BtnRefreshData(object sender, EventArgs e)
        {
            // Follows the same steps as RefreshGridData.
            if (Form.ckbCollectPType.IsChecked)
            {
                Form.grid2.Pager.Refresh(queryParams);
                CheckIsGather(true);
            }
            else Form.grid.Pager.Refresh(queryParams);
            ShowQueryParamStr(basicParams.QueryParamStr);
        }
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/采购付款开票明细账");
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            //业务员列 Expand="True"  XWBaseInfo
            var etypeid = Form.grid.FindColumn("etypeid") as XWBaseInfoColumn;
            // Only grid's etypeid column is made expandable, not grid2's.
            etypeid.AllowExpand = true;
        }
        #endregion
        //设置单元格颜色
        internal void DoCellRendering(object sender, EventArgs e)
        {
            (sender as Grasp.IndustryTrade.Controls.CMControls.CMXWGrid).SetColumnTextColorAndCursor(grid.FindColumn("number"), "Blue", System.Windows.Input.Cursors.Hand);
        }

        //判断单元格点击类型
        internal void DoCellClick(object sender, Galbenia.Windows.Controls.DataGridCellClickEventArgs e)
        {
            // Right clicks and other non-left clicks do nothing.
            if (!e.IsLeftClick) return;
            string columnName = e.Column.ColumnName;
            // The column name is compared in lower case, so "Number" also opens the bill.
            if (columnName.ToLower().Equals("number"))
            {
                if (Form.ckbCollectPType.IsChecked)
                {
                    ViewBill(Form.grid2);
                }
                else
                {
                    ViewBill(Form.grid);
                }
            }
        }

        //打开单据页面
        protected void ViewBill(DataGrid tGrid)
        {
            // Returns quietly when there is no selected row, either key is missing, or a code is
            // not positive. For example, vchcode 0 opens nothing.
            IHashObject selDr = tGrid.SelectedRowData;
            if (selDr == null) return;
            if (!selDr.ContainsKey("vchcode") || !selDr.ContainsKey("vchtype")) return;
            int vchCode = AppUtils.ToInt32(selDr.GetValue<int>("vchcode"));
            int vchType = AppUtils.ToInt32(selDr.GetValue<int>("vchtype"));
            if (vchCode <= 0 || vchType <= 0) return;

            // The bill is opened by passing only the vchcode and vchtype pair to
            // BillInterFace.AllLoadBill.
            FunParams fparams = new FunParams();
            fparams.vchcode = vchCode;
            fparams.vchtype = vchType;
            var bill = new BillInterFace();
            bill.AllLoadBill(fparams);

        }

        public InvoiceBuyDetailAction(InvoiceBuyDetailForm form)
            : base(form)
        {
        }

        public InvoiceBuyDetailAction()
        {
        }

        protected override InvoiceBuyDetailForm CreateForm()
        {
            // The form layout is read from the report's gaml file.
            return GamlReader.LoadForm<InvoiceBuyDetailForm>("BuyManage/Report/InvoiceBuyDetail.gaml");
        }
    }
}
