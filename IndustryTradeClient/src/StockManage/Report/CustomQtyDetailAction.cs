/*
 * Drives a detail report screen on DetailReportParentAction: it loads the form layout, supplies
 * the report's query condition, and refreshes the grid after the query dialog closes.
 * AfterQueryConditonClick first normalizes the two custom-type ids according to LMode and writes
 * them back into queryParams. It then calls SetBasicParams, blanks the matching report-level query
 * field when LMode is not 0, rebuilds the condition string from basicParams.queryFields and
 * finally refreshes the grid, so the refresh sees all of these changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report {
    public class CustomQtyDetailAction : DetailReportParentAction<CustomQtyDetailForm, CustomQtyDetailServiceProxy> {
        /// <summary>
        /// Id written into a custom-type parameter to stand for every type; an empty or missing id
        /// is turned into this value.
        /// </summary>
        private const string AllId = "00000";

        public CustomQtyDetailAction(CustomQtyDetailForm form) : base(form) {
        }

        public CustomQtyDetailAction() {
        }

        protected override CustomQtyDetailForm CreateForm() {
            return GamlReader.LoadForm<CustomQtyDetailForm>("StockManage/Report/CustomQtyDetail.gaml");
        }

        public override void Initialize() {
            base.Initialize();
            // Replaces the base class's needRedCol list with just the inqty and outqty column
            // keys.
            this.needRedCol = new List<string> { "inqty", "outqty" };
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition) {
            return queryCondition.CustomQtyDetailCondition();
        }

        #region 事件操作
        /// <summary>
        /// Double-clicking a row behaves exactly like the view-bill button.
        /// </summary>
        internal void OnRowDoubleClick(object sender, EventArgs e) {
            BtnViewBillClick(sender, e);
        }

        internal void btnRefreshClick(object sender, EventArgs e) {
            this.Form.grid.Pager.Refresh();
        } 

        /// <summary>
        /// Worked cases: LMode 0 with Custom1TypeId empty and Custom2TypeId "12" gives AllId and
        /// "12"; LMode 1 blanks Custom1TypeId and turns an empty Custom2TypeId into AllId; LMode 2
        /// does the reverse. Any other LMode leaves both ids as read.
        /// </summary>
        protected override void AfterQueryConditonClick() {
            int lMode = queryParams.GetValue<int>("LMode");
            var custom1TypeId = queryParams.GetValue<string>("Custom1TypeId");
            var custom2TypeId = queryParams.GetValue<string>("Custom2TypeId");

            switch (lMode) {
                case 0:
                    if (string.IsNullOrEmpty(custom1TypeId) || custom1TypeId == AllId) custom1TypeId = AllId;
                    if (string.IsNullOrEmpty(custom2TypeId) || custom2TypeId == AllId) custom2TypeId = AllId;
                    break;
                case 1:
                    custom1TypeId = "";
                    if (string.IsNullOrEmpty(custom2TypeId)) custom2TypeId = AllId;
                    break;
                case 2:
                    custom2TypeId = "";
                    if (string.IsNullOrEmpty(custom1TypeId)) custom1TypeId = AllId;
                    break;
            }

            queryParams["Custom1TypeId"] = custom1TypeId;
            queryParams["Custom2TypeId"] = custom2TypeId;

            // Called only after the normalized ids are written back, so anything it reads from
            // queryParams sees them.
            SetBasicParams();

            //同步 报表级字段
            if (lMode != 0) SetQueryFields(lMode == 1);
            // Rebuilt after the custom field has been blanked, so the string is derived from the
            // adjusted fields.
            basicParams.QueryParamStr = CommonFunc.GetQueryCond(basicParams.queryFields);
            //刷新列表
            this.RefreshGridData();
        }

        //设置查询界面字段某个字段显示
        private void SetQueryFields(bool iscustom1null) {
            // With no query fields there is nothing to clear. Otherwise only the first field of
            // the requested type is cleared: true targets APB_Custom1Type, false targets
            // APB_Custom2Type, and the loop returns as soon as one is found.
            if (basicParams.queryFields == null) return;
            for (int i = 0; i < basicParams.queryFields.Count; i++) {
                if (iscustom1null) {
                    if (basicParams.queryFields[i].baseType == BasicType.APB_Custom1Type) {
                        basicParams.queryFields[i].value = "";
                        basicParams.queryFields[i].text = "";
                        return;
                    }
                } else {
                    if (basicParams.queryFields[i].baseType == BasicType.APB_Custom2Type) {
                        basicParams.queryFields[i].value = "";
                        basicParams.queryFields[i].text = "";
                        return;
                    }
                }
            }
        }

        internal void HClick(object sender, EventArgs e) {
            AppUtils.ExecHelp("业务查询/自定义数量余额表");
        } 
        #endregion
    }
}
