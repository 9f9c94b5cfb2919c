/*
 * Runs a position general-ledger summary report on GatherReportParentAction and opens a warehouse
 * detail report for a selected row. The query dialog edits a clone of queryParams, and once it
 * settles every key is copied back before SetBasicParams and AfterQueryConditonClick run. The
 * drop-down writes CMode into queryParams and reloads the grid. Printing adds the begin and end
 * dates to the master data. The detail button asks the service for a permission before opening
 * GoodsStocksDetail with the row's item, warehouse and position ids.
 */
using System;
using System.Windows.Controls;
using Carpa;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using CommonServer.Report.Proxy;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report {
    public class ReportPositionGeneralLedgerAction : GatherReportParentAction<ReportPositionGeneralLedgerForm, ReportPositionGeneralLedgerServiceProxy> {
        public ReportPositionGeneralLedgerAction(ReportPositionGeneralLedgerForm form) : base(form) {
        }

        public ReportPositionGeneralLedgerAction() {
        }

        protected override ReportPositionGeneralLedgerForm CreateForm() {
            return GamlReader.LoadForm<ReportPositionGeneralLedgerForm>("StockManage/Report/ReportPositionGeneralLedger.gaml");
        }

        public override void Initialize() {
            base.Initialize();
            needBackToList = false; //不回到列表页面
            // Passes the default column captions as one comma-separated string and the id keys
            // ktypeid, pstypeid and ptypeid as another.
            CommonFunc.SetGridDefaultColumns(this.Form.grid, "期初结存,本期入库,本期出库,期末结存,数量,副单位数量",
                "ktypeid,pstypeid,ptypeid",false);
        }
       
        #region 初始化及事件操作

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition) {
            return queryCondition.CondPositionGeneralLedger();
        }

        internal override void BtnQueryConditonClick(object sender, EventArgs e) {
            QueryConditionBoxAction queryForm = new QueryConditionBoxAction();
            // Only the clone receives FirstQuery false and the user's edits; queryParams changes
            // only inside OnSettled.
            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;
            queryForm.Form.ShowModal();
            // The handler is attached after ShowModal is called. It copies every key back,
            // overwriting existing keys and adding new ones, and only then calls SetBasicParams
            // and AfterQueryConditonClick, so both see the new values.
            queryForm.OnSettled += delegate {
                base.BeforeQueryFormOk();
                foreach (string key in queryForm.Form.PageParams.Keys) {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                SetBasicParams();
                AfterQueryConditonClick();
            };
        }

        /// <summary>
        /// Each date becomes a master field whose name and data field are the same caption, and its
        /// value is also added to MasterData under that name. A missing BeginDate or EndDate gives
        /// an empty string. The dates are read from PageParams, not queryParams.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e) {
            base.LoadPrintMasterData(ref e);
            MasterFieldData fieldData = new MasterFieldData();
            fieldData.name = "开始日期";
            fieldData.dataField = fieldData.name;
            fieldData.value = PageParams.GetValue<string>("BeginDate", "");
            e.MasterFields.Add(fieldData);
            e.MasterData.Add(fieldData.name, fieldData.value);
            fieldData = new MasterFieldData();
            fieldData.name = "结束日期";
            fieldData.dataField = fieldData.name;
            fieldData.value = PageParams.GetValue<string>("EndDate", "");
            e.MasterFields.Add(fieldData);
            e.MasterData.Add(fieldData.name, fieldData.value);
        }
        #endregion

       
        #region 事件操作
        internal void HClick(object sender, EventArgs e) {
            AppUtils.ExecHelp("业务查询/货位总账");
        }

        internal void DoDDLOnChange(object sender, EventArgs e) {
            // CMode is stored in queryParams, and the pager is refreshed with that same
            // dictionary.
            queryParams["CMode"] = Form.ddlselection.Value;
            Form.grid.Pager.Refresh(queryParams);
        } 
        #endregion

       

        internal override void DoBtnDetailClick(object sender, EventArgs e) {
            IHashObject rowData = Form.grid.SelectedRowData;
            // Does nothing when the grid is empty, the selected row is an empty row, or there is
            // no row data.
            if (Form.grid.RecordCount == 0 || Form.grid.IsEmptyRow(Form.grid.SelectedRowIndex) || rowData == null) return;
            //判断是否具有仓库明细查询权限
            this.Service.GetDetailRight(1991, delegate(IHashObject obj) {
                //检查是否有权限打开仓库明细表
                bool suc = obj.GetValue<bool>("Limit");
                UIUtils.CheckError(!suc, "没有使用仓库明细表的权限。");

                // The detail page gets a clone of the current query, so adding the row's ids
                // leaves this report's parameters unchanged; any missing row id becomes an empty
                // string.
                IHashObject replaceData = queryParams.Clone();
                replaceData["IsPositionGL"] = true;
                //BlockNo是单据编号字段，为了显示货位为”报废货位“的字符串匹配如：\\[报废\\]
                replaceData["Comment"] = replaceData.GetValue<string>("BlockNo");
                replaceData["PTypeId"] = rowData.GetValue<string>("ptypeid", "");
                replaceData["KTypeId"] = rowData.GetValue<string>("ktypeid", "");
                replaceData["PositionId"] = rowData.GetValue<string>("pstypeid", "");
                // Formats to IndustryTrade/StockManage/Report/GoodsStocksDetail.gaml.
                string formName = string.Format("{0}/StockManage/Report/GoodsStocksDetail.gaml", "IndustryTrade");

                MenuFunc.ShowPage(formName, replaceData);
            });
        }
    }
}
