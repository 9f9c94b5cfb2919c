/*
 * Drives the purchase inspection detail page, which has a main grid of inspection bills and a
 * detail grid filled from the rows checked in the main grid. Query, selection-change and data-bind
 * events all lead to a detail refresh. That refresh uses comma lists of vchcode and sourcedlyorder
 * built by GetDetailDataFromMainGrid and kept in the shared queryParams. Clicking one of three
 * bill-number columns opens the bill that column names, after a per-type permission check. A
 * double-click anywhere else falls back to the base view-bill action. Filter and locate act on
 * whichever grid has focus, while grid refresh always targets the main grid.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using System.ComponentModel;
using System.Windows;
using Galbenia.Windows.Common;
using Carpa.Collections;
using System.Windows.Input;
using IndustryTradeServer.BuyManage.Report.Proxy;
using ClientCommonLibrary.Common;
using CommonServer.Bills.Proxy;
using CommonClient.CommonBox;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 二级页面采购验货明细表Action
    /// </summary>
    public class BuyQualityInspectionDetailAction : CommonClient.Report.DetailReportParentAction<BuyQualityInspectionDetailForm, BuyQualityInspectionDetailServiceProxy>
    {
        /// <summary>
        /// 在Form载入的时候执行
        /// </summary>
        public override void Initialize()
        {
            // The caption replacements must be changed after base setup, because the clear below
            // removes any replacements the base has registered.
            base.Initialize();

            // Removes existing caption replacements so that only the mapping below applies:
            // etypeid columns captioned as employee are shown as inspector.
            grid.ClearReplaceBaseInfoCaption();
            grid.AddReplaceBaseInfoCaption("etypeid", "职员", "质检员");
        }

        /// <summary>
        /// 初始化默认显示列(二级页面要求单列一行，特此重载此函数改变了默认显示列)
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            // Appended in display order. The btypeid and ptypeid entries further down add
            // base-info fields, not captions.
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("合格数量");
            defaultShowCaptions.Add("不合格数量");
            defaultShowCaptions.Add("送检量");
            defaultShowCaptions.Add("验货量");
            defaultShowCaptions.Add("检验方式");
            //添加基础信息资料
            defaultShowBaseInfoFields.Add("btypeid");
            // Two base-info fields are added, so partner and product columns both appear by
            // default.
            defaultShowBaseInfoFields.Add("ptypeid");

        }
        /// <summary>
        /// 获取数据的时候要调用的方法获取相应的查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {

            return queryCondition.BuyQualityInspectionDetail();
     
        }

        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            // BeforeQueryConditonClick can cancel the dialog. The condition is rebuilt from
            // basicParams, so the dialog opens with the page's current filters.
            if (!BeforeQueryConditonClick()) return;
            ClientCommonLibrary.Common.Condition queryCondition = GetQueryCondition(new CommonClient.Common.ReportQueryCondition(basicParams));
            BaseQueryFormAction queryForm = new BaseQueryFormAction(queryCondition);
            queryForm.Form.ShowModal();
            // This value is in place before the Ok handler copies the dialog's parameters. A
            // String01 returned by the dialog replaces it.
            queryParams["String01"] = "0";
            // On Ok, every dialog parameter overwrites the query parameter of the same key. The
            // base params are then rebuilt, and the after-query hook runs.
            queryForm.Form.Ok += new EventHandler<CancelEventArgs>((sender1, e1) =>
            {
                this.BeforeQueryFormOk();
                foreach (var key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                this.SetBasicParams();
                this.AfterQueryConditonClick();
                // Both lists are reset to the lone leading "0" that GetDetailDataFromMainGrid also
                // starts from. The detail grid therefore queries without any main-grid bill until
                // rows are checked again.
                queryParams["vchcode"] = "0";
                queryParams["sourcedlyorder"] = "0";
                Form.detailgrid.Pager.Refresh(queryParams);
            });

        }

        /// <summary>
        /// 刷新按钮单击执行
        /// </summary>
        internal void btnRefreshClick(object sender, EventArgs e)
        {
            // Reloads the main grid and empties the detail grid. The detail grid stays empty until
            // a selection change or data-bind handler refills it.
            grid.Pager.Refresh();
            Form.detailgrid.Pager.Clear();
        }

        #region 设置DBLClick事件
        /// <summary>
        /// 设置DBLClick事件
        /// </summary>
        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            // A null selection, such as no row or the total row, does nothing.
            IHashObject row = grid.SelectedRowData;

            if (row == null) return;

            string temp = grid.FocusedColumn.ColumnName;

            // The three bill-number columns are left out here because OnCellClick already opens
            // their bill on the first click. Double-clicking any other column opens the row's own
            // bill through the base action.
            if (!(temp.ToLower().Equals("testbillnumber") || temp.ToLower().Equals("lettestbillnumber") || temp.ToLower().Equals("buyorderbillnumber")))
            {
                base.BtnViewBillClick(sender, e);
            }
        }
        #endregion

        #region 设置CellClick事件
        /// <summary>
        /// 单击单据编号列时打开对应单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnCellClick(object sender, DataGridCellClickEventArgs e)
        {
            // Both codes start at 0, so a click on any other column reaches the positive-value
            // check below and returns without opening anything.
            int vchcode = 0;
            int vchtype = 0;

            IHashObject row = grid.SelectedRowData;
            if (row == null) return;

            string temp = e.Column.ColumnName;

            // Each bill-number column reads its own field pair: testbillnumber uses vchcode and
            // vchtype, lettestbillnumber the sj pair, buyorderbillnumber the jd pair. Each branch
            // returns early when its key check fails. Column names are compared in lower case.
            if (temp.ToLower().Equals("testbillnumber"))
            {
                if (!row.Keys.Contains("vchcode") || !row.Keys.Contains("vchtype")) return;
                vchcode = AppUtils.ToInt32(row.GetValue<int>("vchcode"));
                vchtype = AppUtils.ToInt32(row.GetValue<int>("vchtype"));
            }
            if (temp.ToLower().Equals("lettestbillnumber"))
            {
                if (!row.Keys.Contains("sjvchtype") || !row.Keys.Contains("sjvchtype")) return;
                vchcode = AppUtils.ToInt32(row.GetValue<int>("sjvchcode"));
                vchtype = AppUtils.ToInt32(row.GetValue<int>("sjvchtype"));
            }

            if (temp.ToLower().Equals("buyorderbillnumber"))
            {
                if (!row.Keys.Contains("jdvchcode") || !row.Keys.Contains("jdvchtype")) return;
                vchcode = AppUtils.ToInt32(row.GetValue<int>("jdvchcode"));
                vchtype = AppUtils.ToInt32(row.GetValue<int>("jdvchtype"));
            }

            //判断VCHCODE是否大于0
            if (vchcode <= 0 || vchtype <= 0) return;
            //查看此单据权限
            BillInterFaceServiceProxy theProxy = new BillInterFaceServiceProxy();
            // The right is checked per bill type. Without it, a message box is shown and the bill
            // is not opened.
            if (!theProxy.GetBillLimit(vchtype))
            { Galbenia.Windows.Common.MessageBox.Show(string.Format("你没有这个功能的权限,不能打开。")); return; }

            // Opens the bill through the base class using the code and type read for the clicked
            // column.
            base.ViewBill(vchcode, vchtype);

        }
        #endregion

        /// <summary>
        /// 选择框操作时刷新明细数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            // The refresh is queued on the column's dispatcher instead of run inline, so it
            // executes after the current change event returns and reads the selection as it then
            // stands.
            Form.grid.FindColumn("cheked").Dispatcher.BeginInvoke(new Action(() =>
            {
                GetDetailDataFromMainGrid();

            }));
        }

        /// <summary>
        /// 重载的单元格呈现方法
        /// </summary>
        internal override void OnCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            (sender as Grasp.IndustryTrade.Controls.CMControls.CMXWGrid).SetColumnTextColorAndCursor(grid.FindColumn("testbillnumber"), "Blue", Cursors.Hand);
            (sender as Grasp.IndustryTrade.Controls.CMControls.CMXWGrid).SetColumnTextColorAndCursor(grid.FindColumn("lettestbillnumber"), "Blue", Cursors.Hand);
            (sender as Grasp.IndustryTrade.Controls.CMControls.CMXWGrid).SetColumnTextColorAndCursor(grid.FindColumn("buyorderbillnumber"), "Blue", Cursors.Hand);
            // Only data fields listed in needRedCol are recoloured, and only on rows whose redword
            // is "T" in any case. A non-HashObject row or a null redword keeps the default colour.
            string datafield = e.Column.DataField;

            if (needRedCol.Contains(datafield))
            {
                HashObject rowdata = e.RowData as HashObject;
                if (rowdata == null) return;
                if (rowdata.GetValue<string>("redword") == null) return;
                if (rowdata.GetValue<string>("redword").ToUpper() == "T") e.TextColor = "red";
            }
        }

        /// <summary>
        /// 通过主 Grid传参数到二级页面
        /// </summary>
        private void GetDetailDataFromMainGrid()
        {
            // Each list starts as "0" and gets ",value" appended for each selected row. For
            // example, selected rows with vchcode 15 and 22 give "0,15,22". With no selection both
            // lists stay "0", and a row lacking a field adds ",0".
            string v_vchcode = "0";
            string v_sourcedlyorder = "0";
            for (int i = 0; i < grid.SelectedItems.Count; i++)
            {

                IHashObject vh = (IHashObject)grid.SelectedItems[i];

                v_vchcode = v_vchcode + "," + vh.GetValue<String>("vchcode", "0");
                v_sourcedlyorder = v_sourcedlyorder + "," + vh.GetValue<String>("sourcedlyorder", "0");
            }
            // The lists are stored in the shared queryParams, so later detail refreshes reuse them
            // until they are overwritten. BtnQueryConditonClick resets both to "0".
            queryParams["vchcode"] = v_vchcode;
            queryParams["sourcedlyorder"] = v_sourcedlyorder;

            Form.detailgrid.Pager.Refresh(queryParams);
        }

        /// <summary>
        /// Copies the main grid's export and distributing-report settings to the detail grid, so
        /// both grids allow the same output actions.
        /// </summary>
        internal void DoLoaded(object sender, EventArgs e)
        {
            ((XWGrid)Form.detailgrid).AllowExport = ((XWGrid)Form.grid).AllowExport;
            ((XWGrid)Form.detailgrid).AllowDistributingReport = ((XWGrid)Form.grid).AllowDistributingReport;
        }

        /// <summary>
        /// 帮助按钮的单击事件
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/采购检验明细表", false);
        }

        /// <summary>
        /// 过滤
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void DoFilterClick(object sender, EventArgs e)
        {
            // Points the shared grid-operation helper at the detail grid when it has focus,
            // otherwise at the main grid, before the base filter runs on the active grid.
            if (Form.FocusedControl == Form.detailgrid) mGridOperation.SetActiveGrid(Form.detailgrid);
            else mGridOperation.SetActiveGrid(Form.grid);

            base.DoFilterClick(sender, e);
        }

        /// <summary>
        /// 定位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void DoLocateClick(object sender, EventArgs e)
        {
            // Uses the same focus rule as filtering, so locate searches the grid the user is
            // working in.
            if (Form.FocusedControl == Form.detailgrid) mGridOperation.SetActiveGrid(Form.detailgrid);
            else mGridOperation.SetActiveGrid(Form.grid);

            base.DoLocateClick(sender, e);
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void DoGridRefresh(object sender, EventArgs e)
        {
            // Refresh always targets the main grid, whichever grid has focus. The detail grid is
            // refilled from the main grid's selection.
            mGridOperation.SetActiveGrid(Form.grid);
            base.DoGridRefresh(sender, e);
        }

        /// <summary>
        /// 在数据绑定后刷新明细数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoAfterGridDataBind(object sender, EventArgs e)
        {
            // Queued on the detail grid's dispatcher so the selection-based refresh runs after the
            // bind handler returns.
            Form.detailgrid.Dispatcher.BeginInvoke(new Action(() =>
            {
                GetDetailDataFromMainGrid();

            }));
        }

        #region 构造函数
        public BuyQualityInspectionDetailAction(BuyQualityInspectionDetailForm form)
            : base(form)
        {
        }

        public BuyQualityInspectionDetailAction()
        {
        }
        #endregion

        #region 创建Form
        /// <summary>
        /// 创建form窗体
        /// </summary>
        /// <returns></returns>
        protected override BuyQualityInspectionDetailForm CreateForm()
        {
            // Builds the form from its layout file each time the base class asks for one.
            return GamlReader.LoadForm<BuyQualityInspectionDetailForm>("BuyManage/Report/BuyQualityInspectionDetail.gaml");
        }
        #endregion
    }
}
