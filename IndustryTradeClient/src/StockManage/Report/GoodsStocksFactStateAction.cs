/*
 * Client action for the warehouse distribution report. It sets the product id names used by the
 * gather-report base, supplies the report's query condition, and drills from a selected product
 * row into the physical stock detail report. The drill runs only after a permission check from the
 * service, and it skips empty rows, grouping-summary rows and '00000' rows. The action also opens
 * help, hides grid columns that have no data field after a configuration reset, and loads its form
 * from GAML.
 */
using System;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;
using CommonServer.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 仓库分布表
    /// </summary>
    public class GoodsStocksFactStateAction : GatherReportParentAction<GoodsStocksFactStateForm, GoodsStocksFactStateServiceProxy>
    {
        public override void Initialize()
        {
            // Assigned before base.Initialize, unlike the names below, so the value is already set
            // while the base initializes.
            isShowListView = false;
            base.Initialize();
            // These are the product names for the parent-id parameter, the row's type-id column
            // and the child-count column.
            this.parIdName = "PTypeId";
            this.typeidFieldName = "ptypeid";
            this.sonnumname = "ptypeid_psonnum";
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.CondGoodsStocksFactStateKtype();
        }


        /// <summary>
        /// 实物库存明细表
        /// </summary>
        internal override void DoBtnDetailClick(object sender, EventArgs e)
        {
            // The drill runs inside the permission callback; when hasLimit is false, CheckError
            // reports the missing right.
            this.Service.HasLimit(1991, limit =>
             {
                 UIUtils.CheckError(!limit.GetValue<bool>("hasLimit"), "没有使用仓库明细表的权限。");

                 IHashObject selectRow = this.Form.grid.SelectedRowData;

                 // Without a selected row or product id there is nothing to open.
                 if (selectRow == null || string.IsNullOrEmpty(selectRow.GetValue<string>("ptypeid"))) return;

                 // Grouping-summary rows do not stand for a single product, so they are skipped.
                 if (CheckSelectRowDataIsGroupingSummaryRow(grid, selectRow)) return;

                 // Rows whose product id is '00000' are excluded as well.
                 if (selectRow.GetValue<string>("ptypeid") == "00000" || selectRow.GetValue<string>("ptypeid") == "") return;

                 basicParams.PTypeId = selectRow.GetValue<string>("ptypeid");
                 // The warehouse filter comes from the current query, and falls back to '00000'
                 // when it is absent.
                 basicParams.KTypeId = queryParams.GetValue<string>("KTypeId", "00000");
                 ReportQueryCondition reportQueryCondition = new ReportQueryCondition(basicParams);
                 ClientCommonLibrary.Common.Condition condition = reportQueryCondition.GoodsStocksDetailCondition();
                 FunParams funParams = new FunParams();
                 // The detailLimit value from the same permission result is passed to the detail
                 // report.
                 funParams.powerDetailStr = limit["detailLimit"].ToString();
                 MenuFunc.LoadMenu(condition, string.Format("{0}/StockManage/Report/GoodsStocksDetail.gaml", "IndustryTrade"), funParams, false);
             });
        }

        /// <summary>
        /// 传参_调帮助
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/仓库分布表", false);
        }

        /// <summary>
        /// 隐藏没有绑定字段的列
        /// </summary>
        internal void OnConfigResetted(object sender, EventArgs e)
        {
            // After each configuration reset, any column without a DataField is hidden.
            XWGrid grid = sender as XWGrid;
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                Column column = grid.Columns[i];
                if (string.IsNullOrEmpty(column.DataField)) column.IsVisible = false;
            }
        }

        public GoodsStocksFactStateAction(GoodsStocksFactStateForm form) : base(form) { }
        public GoodsStocksFactStateAction() : base() { }

        protected override GoodsStocksFactStateForm CreateForm()
        {
            return GamlReader.LoadForm<GoodsStocksFactStateForm>("StockManage/Report/GoodsStocksFactState.gaml");
        }
    }
}
