/*
 * Drives a detail report form by taking its filter from the shared report query condition and
 * re-querying the grid when the drop-down selection changes. It also draws the number and
 * factnumber columns as links and opens the document behind a clicked cell. Form, grid and
 * queryParams come from DetailReportParentAction, and CreateForm loads the form layout from a GAML
 * file.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    public class GoodsStockFactDetailAction : CommonClient.Report.DetailReportParentAction<GoodsStockFactDetailForm, GoodsStockFactDetailServiceProxy>
    {

        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// 获取查询条件
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The filter fields for this report come entirely from GoodsStockFactDetailCondition
            // on the supplied query condition.
            return queryCondition.GoodsStockFactDetailCondition();
        }
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/仓库账面对账明细表", false);
        }
        internal void DoDDLOnChange(object sender, EventArgs e)
        {
            // The drop-down's index is stored under "Comment" in queryParams, and the pager is
            // refreshed with those parameters so the grid reloads with the new value.
            queryParams["Comment"] = Form.ddlselection.SelectedIndex;
            Form.grid.Pager.Refresh(queryParams);
        }
        
        /// <summary>
        /// This runs for each rendered cell and marks both document-number columns blue with a hand
        /// cursor, the same two columns that OnCellClick responds to.
        /// </summary>
        internal void OnCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            (sender as CMXWGrid).SetColumnTextColorAndCursor(Form.grid.FindColumn("number"), "Blue", System.Windows.Input.Cursors.Hand);
            (sender as CMXWGrid).SetColumnTextColorAndCursor(Form.grid.FindColumn("factnumber"), "Blue", System.Windows.Input.Cursors.Hand);

        }

        internal void OnCellClick(object sender, DataGridCellClickEventArgs e)
        {
            // Only left clicks open a document, and the column name is matched case-insensitively
            // through ToLower.
            if (!e.IsLeftClick) return;
            string column = e.Column.ColumnName;
            if (column.ToLower().Equals("number"))
            {
                // The code reads the grid's selected row, not a row taken from e. A missing row, a
                // missing key, or a code or type of zero or less makes the click do nothing.
                var rowData = grid.SelectedRowData;
                if (rowData == null) return;
                if (!rowData.ContainsKey("vchcode") || !rowData.ContainsKey("vchtype")) return;
                int vchcode = AppUtils.ToInt32(rowData.GetValue<int>("vchcode"));
                int vchtype = AppUtils.ToInt32(rowData.GetValue<int>("vchtype"));
                if (vchcode <= 0 || vchtype <= 0) return;
                // Both branches open the document in mode 0 through BillInterFace.AllLoadBill and
                // differ only in which code and type pair they read.
                int billTypeMode = 0;
                FunParams funParams = new FunParams();
                funParams.vchcode = vchcode;
                funParams.vchtype = vchtype;
                funParams.billTypeMode = billTypeMode;
                BillInterFace bif = new BillInterFace();
                bif.AllLoadBill(funParams);
            }
            // The factnumber column opens the document named by the row's factvchcode and
            // factvchtype pair instead of vchcode and vchtype.
            if (column.ToLower().Equals("factnumber"))
            {
                var rowData = grid.SelectedRowData;
                if (rowData == null) return;
                if (!rowData.ContainsKey("factvchcode") || !rowData.ContainsKey("factvchtype")) return;
                int factvchcode = AppUtils.ToInt32(rowData.GetValue<int>("factvchcode"));
                int factvchtype = AppUtils.ToInt32(rowData.GetValue<int>("factvchtype"));
                if (factvchcode <= 0 || factvchtype <= 0) return;
                int billTypeMode = 0;
                FunParams funParams = new FunParams();
                funParams.vchcode = factvchcode;
                funParams.vchtype = factvchtype;
                funParams.billTypeMode = billTypeMode;
                BillInterFace bif = new BillInterFace();
                bif.AllLoadBill(funParams);
            }
        }

        public GoodsStockFactDetailAction(GoodsStockFactDetailForm form) : base(form)
        {
           
        }

        public GoodsStockFactDetailAction()
        {
           
        }

        protected override GoodsStockFactDetailForm CreateForm()
        {
            return GamlReader.LoadForm<GoodsStockFactDetailForm>("StockManage/Report/GoodsStockFactDetail.gaml");
        }
    }
}
