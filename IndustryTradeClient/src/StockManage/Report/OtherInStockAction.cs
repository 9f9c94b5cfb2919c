/*
 * Runs the other-inbound-stock summary report. The upper-cased cMode from the page parameters is
 * passed into the query condition on every refresh. Double-clicking a row for which CheckSonnum is
 * true drills into that category, and any other row opens the detail page. Both the double-click
 * path and the detail button rely on CheckSonnum to tell category rows from leaf rows. Confirming
 * new query conditions always resets to the first level before the grid is refreshed.
 */
using System;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 其他入库报表的操作类
    /// </summary>
    public class OtherInStockAction : GatherReportParentAction<OtherInStockForm, OtherInStockServiceProxy>
    {
        /// <summary>
        /// Upper-cased mode read once in Initialize and handed to OtherStockCondition each time the
        /// query condition is built.
        /// </summary>
        private string cMode;

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // Set before base.Initialize runs, so the mode is already available to anything the
            // base setup triggers. The page parameters must carry cMode, because ToUpper is called
            // on the value directly.
            cMode = PageParams.GetValue<string>("cMode").ToUpper();
            base.Initialize();
            // Tells the inherited drill-down logic which query-parameter key holds the current
            // parent id and which grid columns hold the id and the child-count information.
            parIdName = "PTypeId";
            typeidFieldName = "ptypeid";
            sonnumname = "ptypeid_psonnum";
            SetButton();
            message = "只能对一类存货进行部分列表。";
        }

        protected override void AfterRefreshGridData()
        {
            base.AfterRefreshGridData();
        }

        internal void SetButton()
        {
        }

        /// <summary>
        /// 根据查询条件取得其他入库的条件
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.OtherStockCondition(cMode);
        }

        /// <summary>
        /// 列表
        /// </summary>
        internal void BtnListViewClick(object sender, EventArgs e)
        {
            ListBase(Form.grid.Name, "");
        }

        /// <summary>
        /// 查询条件确定后回到第一层重新查询
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            // Returns to the first level: the parent id goes back to "00000", the list button
            // caption is restored and the previous-level button is disabled. Without this reset,
            // the new conditions would be applied under whatever category was last drilled into.
            isGroup = true;
            queryParams["IsGroup"] = false;
            queryParams[parIdName] = "00000";
            Form.btnListView.Text = "列表";
            Form.btnPreLevel.IsEnabled = false;
            RefreshGridData();
        }

        /// <summary>
        /// 查看明细
        /// </summary>
        internal override void DoBtnDetailClick(object sender, EventArgs e)
        {
            // Does nothing when no row is selected, when the row has an empty ptypeid, or when the
            // row is a grouping summary row.
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid"))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;
            IHashObject detailParams = queryParams.Clone();
            IHashObject record = Form.grid.SelectedRowData;
            // Rows for which CheckSonnum is true are categories. They are refused with an error
            // instead of opening a detail ledger.
            UIUtils.CheckError(CheckSonnum(record), "不能查看一类基础资料的明细账。");
            // The detail page receives the current report filters with PTypeId replaced by the
            // selected row's ptypeid.
            detailParams["PTypeId"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            MenuFunc.ShowPage(string.Format("{0}/StockManage/Report/OtherInStockDetail.gaml", "IndustryTrade"), detailParams, true);
        }

        /// <summary>
        /// 帮助
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/其他入库报表");
        }

        /// <summary>
        /// 双击进入下一层，末级时查看明细
        /// </summary>
        internal override void DoRowDblClick(object sender, EventArgs e)
        {
            // Seeds the text stack with an empty entry for the top level, so that the first
            // drill-down pushes a second entry.
            if (selectedTypeIdTexts.Count == 0) selectedTypeIdTexts.Add("");
            IHashObject record = (sender as XWGrid).SelectedRowData;
            if (record != null)
            {
                if (CheckSonnum(record))
                {
                    // When typeidTextName is blank, an empty text is pushed instead of reading a
                    // column. The last pushed entry becomes CurTypeIdText.
                    selectedTypeIdTexts.Add(typeidTextName.Trim() == "" ? "" : record[typeidTextName].ToString());
                    CurTypeIdText = selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString();
                    queryParams[parIdName] = record[typeidFieldName].ToString();
                    RefreshGridData();
                    // The previous-level button is enabled only away from "00000". For example,
                    // after drilling into ptypeid "00001" the grid reloads for that parent and the
                    // button becomes enabled.
                    SetPreLevelEnable(queryParams[parIdName].ToString() != "00000");
                }
                else
                {
                    DoBtnDetailClick(sender, e);
                }
            }
        }

        public OtherInStockAction(OtherInStockForm form) : base(form)
        {
        }

        public OtherInStockAction()
        {
        }

        protected override OtherInStockForm CreateForm()
        {
            return GamlReader.LoadForm<OtherInStockForm>("StockManage/Report/OtherInStock.gaml");
        }
    }
}
