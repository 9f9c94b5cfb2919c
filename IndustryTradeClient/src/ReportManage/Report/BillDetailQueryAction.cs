/*
 * Bill detail query report page. It shows the etypeid column under the caption "开票人", sets the
 * default visible columns, and opens a bill through DoViewBillClick from the view button, a
 * double-click outside the number column, or a left click on the number column. The stock button
 * opens the bill stock detail page with values from the query and the selected row. For printing,
 * the query condition, bill number, bill type and settlement unit are added as master fields after
 * the base master data.
 */
using System;
using System.Windows.Input;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.ReportManage.Report.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.ReportManage.Report
{
    public class BillDetailQueryAction : DetailReportParentAction<BillDetailQueryForm, BillDetailQueryServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Clearing after base.Initialize drops any replacements set there, so etypeid is the
            // only caption replaced.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "开票人");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.BillDetailQueryCondition();
        }

        internal override void BtnViewBillClick(object sender, EventArgs e)
        {
            DoViewBillClick();
        }

        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("开票方式");
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("发票号");
            defaultShowCaptions.Add("开票金额");
            // etypeid is listed as a default base-info field, apart from the five captions above.
            defaultShowBaseInfoFields.Add("etypeid");
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            var gcolumn = grid.FocusedColumn.ColumnName;
            // The number column is left out here; single left clicks on it open the bill in
            // OnCellClick.
            if (!gcolumn.ToLower().Equals("number"))
            {
                DoViewBillClick();
            }
        }

        private void DoViewBillClick()
        {
            if (Form.grid.SelectedRowData == null) return;
            // A row whose vchcode reads "-1" (compared as a string) opens nothing.
            if (Form.grid.SelectedRowData.GetValue<string>("vchcode") == "-1") return;
            FunParams paras = new FunParams();
            paras.vchcode = Form.grid.SelectedRowData.GetValue<int>("vchcode");
            paras.vchtype = Form.grid.SelectedRowData.GetValue<int>("vchtype");
            // billTypeMode is 1 only for invoicetype "按存货"; any other value, including null, gives
            // 0.
            paras.billTypeMode = Form.grid.SelectedRowData.GetValue<string>("invoicetype") == "按存货" ? 1 : 0;
            BillInterFace tmp = new BillInterFace();
            tmp.AllLoadBill(paras);
        }

        internal void BtnStockClick(object sender, EventArgs e)
        {
            // The page needs both a selected row and a non-null invoicetype.
            if (Form.grid.SelectedRowData == null || Form.grid.SelectedRowData.GetValue<string>("invoicetype") == null) return;
            // VchCode1 comes from the query and VchCode2 from the selected row; QueryParamStr
            // passes the condition text currently shown on the form.
            IHashObject pageParams = new HashObject
            {
                { "vchname", queryParams.GetValue<string>("vchname", "") },
                { "VchCode1",queryParams.GetValue<int>("VchCode1") },
                { "VchCode2",Form.grid.SelectedRowData.GetValue<int>("vchcode") },
                { "BVtypeId1",Form.grid.SelectedRowData.GetValue<string>("BVtypeId1") },
                { "nu",queryParams.GetValue<string>("nu") },
                { "Number", queryParams.GetValue<string>("Number") },
                { "btypeid_bfullname",queryParams.GetValue<string>("btypeid_bfullname") },
                { "QueryParamStr",Form.lblCondition.Text}
            };
            // ShowPage is used here, not ShowModal, so no refresh is tied to closing the detail
            // page.
            PageManager.ShowPage(string.Format("{0}/ReportManage/Report/BillStockDetail.gaml", AppName.IndustryTrade), pageParams);
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            (Form.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true;
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The base fields come first, and the four fields below are appended after them in
            // this order. Each one is added both to MasterFields and to MasterData under the same
            // name.
            base.LoadPrintMasterData(ref e);
            MasterFieldData reportField = new MasterFieldData();

            //查询条件
            reportField.name = reportField.dataField = "查询条件";
            // When QueryParamStr is missing, the value "00000" is printed.
            reportField.value = queryParams.GetValue<string>("QueryParamStr", "00000");
            e.MasterFields.Add(reportField);
            e.MasterData.Add(reportField.name, reportField.value);

            //单据编号
            reportField = new MasterFieldData();
            reportField.name = reportField.dataField = "单据编号";
            reportField.value = queryParams.GetValue<string>("Number");
            e.MasterFields.Add(reportField);
            e.MasterData.Add(reportField.name, reportField.value);

            //单据类型
            reportField = new MasterFieldData();
            reportField.name = reportField.dataField = "单据类型";
            reportField.value = queryParams.GetValue<string>("vchname", "");
            e.MasterFields.Add(reportField);
            e.MasterData.Add(reportField.name, reportField.value);

            //结算单位
            reportField = new MasterFieldData();
            reportField.name = reportField.dataField = "结算单位";
            reportField.value = queryParams.GetValue<string>("btypeid_bfullname", "");
            e.MasterFields.Add(reportField);
            e.MasterData.Add(reportField.name, reportField.value);
        }

        internal void OnFormLoaded(object sender, EventArgs e)
        {
        }

        internal void DoCellRendering(object sender, EventArgs e)
        {
            (sender as CMXWGrid).SetColumnTextColorAndCursor(Form.grid.FindColumn("number"), "Blue", Cursors.Hand);
        }

        internal void OnCellClick(object sender, DataGridCellClickEventArgs e)
        {
            // Right clicks are ignored; the column name is lowercased, so "Number" also matches.
            if (!e.IsLeftClick) return;
                var columnName = e.Column.ColumnName;
                if (columnName.ToLower().Equals("number"))
                {
                    DoViewBillClick();
                }
        }

        public BillDetailQueryAction(BillDetailQueryForm form) : base(form)
        {
        }

        public BillDetailQueryAction()
        {
        }

        protected override BillDetailQueryForm CreateForm()
        {
            return GamlReader.LoadForm<BillDetailQueryForm>("ReportManage/Report/BillDetailQuery.gaml");
        }
    }
}
