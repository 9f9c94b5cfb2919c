/*
 * Runs the sales invoice and collection detail report over two grids: grid holds the bill-level
 * detail and grid2 the by-stock-item view chosen by the ckbCollectPType checkbox. The checked grid
 * is the one that is refreshed, printed, styled and used to open bills. Switching views also swaps
 * the inherited grid field, the active grid in mGridOperation, and the print action's grid name
 * and title. Because grid2 may not be initialized when first shown, its query parameters are
 * parked in its Tag and applied by a one-time Loaded handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Common;
using Carpa.Collections;
using IndustryTradeServer.SaleManage.Report.Proxy;
using CommonClient.Report;
using Galbenia.Windows.Common;
using CommonClient.Bills;
using ClientCommonLibrary.Common;
using System.ComponentModel;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.CommonBox;
using CommonServer.Report.Proxy;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.SaleManage.Report
{
    public class InvoiceSaleDetailAction : DetailReportParentAction<InvoiceSaleDetailForm, InvoiceSaleDetailServiceProxy>
    {
        public InvoiceSaleDetailAction(InvoiceSaleDetailForm form)
            : base(form)
        {
        }

        public InvoiceSaleDetailAction()
        {
        }

        protected override InvoiceSaleDetailForm CreateForm()
        {
            return GamlReader.LoadForm<InvoiceSaleDetailForm>("SaleManage/Report/InvoiceSaleDetail.gaml");
        }

        /// <summary>
        /// Both grids get the same caption replacements for bctypeid, btypeid and etypeid, so
        /// labels match when the view is switched. grid2 also takes the export and
        /// distributing-report permissions already set on grid before its right-limited fields are
        /// disabled.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "结算单位");
            this.Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "收货单位");
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            this.Form.grid2.ClearReplaceBaseInfoCaption();
            this.Form.grid2.AddReplaceBaseInfoCaption("bctypeid", "单位", "结算单位");
            this.Form.grid2.AddReplaceBaseInfoCaption("btypeid", "单位", "收货单位");
            this.Form.grid2.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");

            this.Form.grid2.AllowExport = this.Form.grid.AllowExport;
            this.Form.grid2.AllowDistributingReport = this.Form.grid.AllowDistributingReport;
            CommonFunc.SetXWGridRightDisableFields(this.Form.grid2);
        }
        /// <summary>
        /// Applies the default hidden captions to grid2 as well as to the grid the base class
        /// handles.
        /// </summary>
        protected override void SetGridDefaultHiddenCaptions()
        {
            base.SetGridDefaultHiddenCaptions();
            HiddenGridCaptions(this.Form.grid2);
        }

        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("开票方式");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("开票数量");
            defaultShowCaptions.Add("开票金额");
            defaultShowCaptions.Add("抹零金额");
            defaultShowCaptions.Add("回款金额");
            defaultShowBaseInfoFields.Add("bctypeid");
            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("btypeid");
        }

        /// <summary>
        /// Only switches design-hidden columns to the given value. With true every hidden column
        /// becomes design-visible; with false nothing changes, because visible columns are skipped
        /// and hidden ones are set to false again.
        /// </summary>
        private void SetColumnsDesignVisible(CMXWGrid grid, bool value)
        {
            foreach (Column column in grid.Columns)
            {
                if (!column.DesignVisible)
                    column.DesignVisible = value;
            }
        }

        #region 事件

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.InvoiceSaleDetaillCondition();
        }

        private void SetReportField()
        {
           
        }

        /// <summary>
        /// Handles the deferred refresh when the view was switched before grid2 was initialized.
        /// The parameters stored in Tag are loaded, and once the page returns grid2 is shown, grid
        /// is hidden, and all grid2 columns are made design-visible.
        /// </summary>
        private void grid2_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.Form.grid2.Tag != null && this.Form.grid2.Tag is IHashObject)
            {
                this.Form.grid2.Pager.Refresh((IHashObject)this.Form.grid2.Tag, delegate
                                                                  {
                                                                      this.Form.grid2.IsVisible = true;
                                                                      this.Form.grid.IsVisible = false;
                                                                      SetColumnsDesignVisible(Form.grid2, true);
                                                                      SetReportField();
                                                                  });
            }
            // Unsubscribes itself unconditionally, so this runs only on the first Loaded event
            // even when Tag holds no hash object.
            this.Form.grid2.Loaded -= grid2_Loaded;
        }

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
          
            // Adds the by-stock-item suffix to the print title only while the collected view is
            // checked.
            if (Form.ckbCollectPType.IsChecked)
            {
                action.CMReportName = action.CMReportName + "(按存货显示)";
            }
        }


        #endregion

        /// <summary>
        /// Both branches reuse the current queryParams, so the switched view shows the same query.
        /// When the target grid is ready, visibility, the grid field and the active grid change
        /// inside the refresh callback, so the old grid stays shown until data arrives. Otherwise
        /// grid2 is switched at once and filled later by grid2_Loaded.
        /// </summary>
        internal void CKBCollectPTypeOnchange(object sender, EventArgs e)
        {
            IHashObject storeQueryparam = queryParams;
            if (this.Form.ckbCollectPType.IsChecked)
            {
                if (this.Form.grid2.IsInitialized)
                {
                    this.Form.grid2.Pager.Refresh(storeQueryparam, delegate
                                                              {
                                                                  this.Form.grid2.IsVisible = true;
                                                                  this.Form.grid.IsVisible = false;
                                                                  SetReportField();
                                                                  this.Form.printAction.CMReportName = "销售开票回款明细账(按存货显示)";
                                                                  grid = this.Form.grid2;
                                                                  mGridOperation.SetActiveGrid(this.Form.grid2);
                                                              });
                }
                else
                {
                    this.Form.grid2.IsVisible = true;
                    this.Form.grid.IsVisible = false;
                    this.Form.grid2.Tag = storeQueryparam;
                    this.Form.grid2.Loaded += grid2_Loaded;
                    this.Form.printAction.CMReportName = "销售开票回款明细账(按存货显示)";
                    grid = this.Form.grid2;
                    mGridOperation.SetActiveGrid(this.Form.grid2);
                }
                // The print action's grid name follows the view in both the ready and the deferred
                // path.
                this.Form.printAction.OldGrid = "grid2";
                this.Form.printAction.CarpaGrid = this.Form.printAction.OldGrid;
            }
            else
            {
                this.Form.grid.Pager.Refresh(storeQueryparam, delegate
                                                             {
                                                                 this.Form.grid2.IsVisible = false;
                                                                 this.Form.grid.IsVisible = true;
                                                                 grid = this.Form.grid;
                                                                 mGridOperation.SetActiveGrid(this.Form.grid);
                                                             });
                this.Form.printAction.OldGrid = "grid";
                this.Form.printAction.CarpaGrid = this.Form.printAction.OldGrid;
                // Resets the title to the plain report name, dropping the by-stock-item suffix.
                this.Form.printAction.CMReportName = "销售开票回款明细账";
            }

        }

        /// <summary>
        /// gather true shows and enables grid2 and hides grid; false does the reverse and also
        /// leaves grid2 disabled.
        /// </summary>
        private void CheckIsGather(bool gather)
        {
            this.Form.grid.IsVisible = !gather;
            this.Form.grid2.IsEnabled = gather;
            this.Form.grid2.IsVisible = gather;
        }

        internal void DoViewBillClick(object sender, EventArgs e)
        {
            if (this.Form.ckbCollectPType.IsChecked)
                ViewBill(this.Form.grid2);
            else
                ViewBill(this.Form.grid);
        }

        /// <summary>
        /// Sets cMode 7 in the dialog's form parameters. On the dialog's Ok, the grid selected by
        /// the checkbox is refreshed with the current queryParams, and CheckIsGather(true) is
        /// reapplied for grid2.
        /// </summary>
        internal void btnBillConfigClick(object sender, EventArgs e)
        {
            InvoiceVchSetAction setform = new InvoiceVchSetAction();
            setform.Form.ShowModal();
            setform.Form.FormParams["cMode"] = 7;

            setform.Form.Ok += delegate(object sender1, CancelEventArgs e1)
                                                                           {
                                                                               if (this.Form.ckbCollectPType.IsChecked)
                                                                               {
                                                                                   this.Form.grid2.Pager.Refresh(queryParams);
                                                                                   this.CheckIsGather(true);
                                                                               }
                                                                               else
                                                                                   this.Form.grid.Pager.Refresh(
                                                                                       queryParams);
                                                                           };
        }

        /// <summary>
        /// Refreshes the grid selected by the checkbox; in the collected view CheckIsGather(true)
        /// keeps grid2 the visible, enabled grid. The displayed query description is then rebuilt
        /// from basicParams.
        /// </summary>
        protected override void RefreshGridData()
        {
            if (this.Form.ckbCollectPType.IsChecked)
            {
                this.Form.grid2.Pager.Refresh(queryParams);
                CheckIsGather(true);
            }
            else
                this.Form.grid.Pager.Refresh(queryParams);

            ShowQueryParamStr(basicParams.QueryParamStr);
        }

        /// <summary>
        /// Same refresh as RefreshGridData, wired to the refresh button.
        /// </summary>
        internal void BtnRefreshData(object sender, EventArgs e)
        {
            if (this.Form.ckbCollectPType.IsChecked)
            {
                this.Form.grid2.Pager.Refresh(queryParams);
                CheckIsGather(true);
            }
            else
                this.Form.grid.Pager.Refresh(queryParams);

            ShowQueryParamStr(basicParams.QueryParamStr);
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售开票回款明细账", false);
        }

        /// <summary>
        /// Lets the etypeid and btypeid base-info columns on the detail grid expand; a missing
        /// column of either name makes this throw.
        /// </summary>
        internal void DoLoading(object sender, EventArgs e)
        {
            ((XWBaseInfoColumn)this.Form.grid.FindColumn("etypeid")).AllowExpand = true;
            ((XWBaseInfoColumn)this.Form.grid.FindColumn("btypeid")).AllowExpand = true;
        }

        /// <summary>
        /// Looks up the number column on the active grid held in the grid field. It is shown blue
        /// with a hand cursor on the grid being rendered, marking it as the link that DoCellClick
        /// opens.
        /// </summary>
        internal void DoCellRendering(object sender, EventArgs e)
        {
            (sender as CMXWGrid).SetColumnTextColorAndCursor(this.grid.FindColumn("number"), "Blue", Cursors.Hand);

        }

        /// <summary>
        /// Only a left click on the number column (case-insensitive) opens a bill, taken from the
        /// selected row of the checked grid.
        /// </summary>
        internal void DoCellClick(object sender, DataGridCellClickEventArgs e)
        {
            if (!e.IsLeftClick)
                return;
            string columnName = e.Column.ColumnName;
            if (columnName.ToLower().Equals("number"))
            {
                if (this.Form.ckbCollectPType.IsChecked)
                    ViewBill(this.Form.grid2);
                else
                    ViewBill(this.Form.grid);
            }

        }

        /// <summary>
        /// Does nothing when no row is selected, when vchcode or vchtype is missing, or when either
        /// is zero or negative; for example, vchcode 120 with vchtype 0 opens nothing. Otherwise
        /// both values are passed to BillInterFace.AllLoadBill.
        /// </summary>
        protected void ViewBill(DataGrid tGrid)
        {
            IHashObject curRowData = tGrid.SelectedRowData;
            if (curRowData == null)
                return;
            if (!curRowData.ContainsKey("vchcode") || !curRowData.ContainsKey("vchtype"))
                return;
            int vchcode = AppUtils.ToInt32(curRowData.GetValue<int>("vchcode"));
            int vchtype = AppUtils.ToInt32(curRowData.GetValue<int>("vchtype"));
            if (vchcode <= 0 || vchtype <= 0)
                return;

            FunParams funParam = new FunParams { vchcode = vchcode, vchtype = vchtype };
            BillInterFace ep = new BillInterFace();
            ep.AllLoadBill(funParam);
        }
    }
}
