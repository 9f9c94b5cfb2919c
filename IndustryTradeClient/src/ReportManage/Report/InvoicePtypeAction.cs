/*
 * Drives the invoice-by-product detail report screen: it loads the form from layout markup,
 * relabels the staff columns, picks the default visible columns and builds the query condition,
 * while the inherited report action does the querying. The grid handlers here let a user open
 * documents from a row. A left click on the number column opens the source bill named by yvchcode
 * and yvchtype, after a permission check. A double click on any other column, or the view button,
 * opens the row's own bill from vchcode, vchtype and invoicetype.
 */
#region namespace
using System;
using System.Collections.Generic;

using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
#endregion namespace

namespace IndustryTradeClient.ReportManage.Report {
    public class InvoicePtypeAction : CommonClient.Report.DetailReportParentAction<InvoicePtypeForm, 
        IndustryTradeServer.ReportManage.Report.Proxy.InvoicePtypeServiceProxy> {

        /// <summary>
        /// Runs the base setup first, so the caption changes and the needStartCol list set here
        /// replace whatever the base left. The staff caption map is cleared and then re-added, so
        /// etypeid reads as the invoicer and etypeid2 as the handler.
        /// </summary>
        public override void Initialize() {
            base.Initialize();
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "开票人");
			this.Form.grid.AddReplaceBaseInfoCaption("etypeid2", "职员", "经办人");
            this.needStartCol = new List<string> { "discounttotal", "tax_total", "invoicetotal" };
        }

        /// <summary>
        /// Adds the captions of the columns shown by default, plus the btypeid and ptypeid
        /// base-info fields.
        /// </summary>
        protected override void InitDefaultShowCaptions() {
            this.defaultShowCaptions.Add("单据日期");
            this.defaultShowCaptions.Add("单据编号");
            this.defaultShowCaptions.Add("单据类型");
            this.defaultShowCaptions.Add("开票日期");
            this.defaultShowCaptions.Add("发票号");
            this.defaultShowCaptions.Add("数量");
            this.defaultShowCaptions.Add("含税金额");
            this.defaultShowCaptions.Add("开票数量");
            this.defaultShowCaptions.Add("开票金额");
            this.defaultShowBaseInfoFields.Add("btypeid");
            this.defaultShowBaseInfoFields.Add("ptypeid");
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition) {
            return queryCondition.InvoicePtype();
        }

        #region 超链接操作-开票统计-开票查询
        /// <summary>
        /// Opens the help topic for the stock invoice query when its hyperlink is clicked.
        /// </summary>
        internal void HOnClick(object sender, EventArgs e) {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/存货开票查询",false);
        }
        #endregion
        #region 联查单据
        #region 网格着色
        /// <summary>
        /// Paints the number column blue with a hand cursor so it reads as a link; DoCellClick
        /// gives a click on that column its action.
        /// </summary>
        internal void DoCellRendering(object sender, EventArgs e) {
            var grid = sender as Grasp.IndustryTrade.Controls.CMControls.CMXWGrid;
            grid.SetColumnTextColorAndCursor(this.grid.FindColumn("number"), "Blue", System.Windows.Input.Cursors.Hand);
        }
        #endregion

        /// <summary>
        /// Only the number column yields a bill: for any other column nVchCode and nVchType stay 0
        /// and the check below returns. Example: a left click on number in a row with yvchcode 120
        /// and yvchtype 11 passes both checks, and then the permission query for type 11 chooses
        /// between the refusal message and ViewBill.
        /// </summary>
        internal void DoCellClick(object sender, DataGridCellClickEventArgs e) {
            if (!e.IsLeftClick)return;
            int nVchCode = 0, nVchType = 0;
            string fieldName = "";
            IHashObject selectedRowData = this.grid.SelectedRowData;
            if (selectedRowData == null) return;//只有行初始状态，禁止单击调用
            fieldName = e.Column.ColumnName;
            if (fieldName.Equals("number"))
            {
				if (!selectedRowData.ContainsKey("yvchcode") || !selectedRowData.ContainsKey("yvchtype")) return;
                nVchCode = ClientCommonLibrary.Common.AppUtils.ToInt32(selectedRowData.GetValue<int>("yvchcode"));
                nVchType = ClientCommonLibrary.Common.AppUtils.ToInt32(selectedRowData.GetValue<int>("yvchtype"));
            }    
            if (nVchCode <= 0 || nVchType <= 0) return;
            CommonServer.Bills.Proxy.BillInterFaceServiceProxy proxy = new CommonServer.Bills.Proxy.BillInterFaceServiceProxy();
            if (!proxy.GetBillLimit(nVchType))
            {
                MessageBox.Show(string.Format("你没有这个功能的权限,不能打开。"));
            }
            else { 
                ViewBill(nVchCode, nVchType);
            }
        }

        /// <summary>
        /// Skips the number column, because a click there already opens the linked source bill
        /// through DoCellClick; any other column opens the row's own bill.
        /// </summary>
        internal void DoRowDoubleClick(object sender, EventArgs e) {
            IHashObject selectedRowData = this.grid.SelectedRowData;
            if (selectedRowData == null) return;
            string fieldName = this.grid.FocusedColumn.ColumnName;
            if (!fieldName.ToLower().Equals("number"))
            {
                this.BtnViewBillClick(sender,e);
            }
        }

        /// <summary>
        /// Opens the row's own bill, not the source bill. Rows lacking vchcode or vchtype, or
        /// holding a value of 0 or less, are ignored, and invoicetype is passed to the loader as
        /// the bill type mode.
        /// </summary>
        internal override void BtnViewBillClick(object sender, EventArgs e) {
            IHashObject selectedRowData = this.Form.grid.SelectedRowData;
            if (selectedRowData == null) return;
            if (!selectedRowData.ContainsKey("vchcode") || 
                !selectedRowData.ContainsKey("vchtype")) return;
            int nVchCode = ClientCommonLibrary.Common.AppUtils.ToInt32(selectedRowData.GetValue<int>("vchcode"));
            int nVchType = ClientCommonLibrary.Common.AppUtils.ToInt32(selectedRowData.GetValue<int>("vchtype"));
            if (nVchCode <= 0 || nVchType <= 0) return;
            ClientCommonLibrary.Common.FunParams par = new ClientCommonLibrary.Common.FunParams();
            par.vchcode = nVchCode;
            par.vchtype = nVchType;
            par.billTypeMode = selectedRowData.GetValue<int>("invoicetype");

            CommonClient.Bills.BillInterFace bill = new CommonClient.Bills.BillInterFace();
            bill.AllLoadBill(par);
        }

        /// <summary>
        /// Reloads the pager with the parameters held in queryParams, so the last query is
        /// repeated.
        /// </summary>
        internal void BtnRefreshData(object sender, EventArgs e)
        {
            this.Form.grid.Pager.Refresh(this.queryParams);
        }

        /// <summary>
        /// Allows the etypeid base-info column to expand when the grid loads.
        /// </summary>
        internal void DoLoading(object sender,EventArgs e) 
        {
            (this.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true;
        }

        #endregion
        
        public InvoicePtypeAction(InvoicePtypeForm form) : base(form) {}
        public InvoicePtypeAction() { }

        /// <summary>
        /// The form is built from its layout markup rather than in code.
        /// </summary>
        protected override InvoicePtypeForm CreateForm() {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<InvoicePtypeForm>("ReportManage/Report/InvoicePtype.gaml");
        }
    }
}
