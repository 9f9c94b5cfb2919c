/*
 * Drives a batch-number stock summary report on top of GatherReportParentAction. Initialize sets
 * the base-class fields that name the product key columns, and it limits the total and cost
 * columns through DynamicColumn when the server context says cost viewing is off. Before each
 * query, the warehouse id is forced to "00000" if inventory accounting is disabled. A row
 * double-click or the detail button first checks access through HasLimit. IntoList then copies the
 * current query, adds the selected row's product and batch number, and opens the batch list page
 * in mode "H".
 */
using System;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonClient.Common;
using Galbenia.Windows.Common;
using CommonClient.Message;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Report;
using System.Collections.Generic;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{		
	public class StockBatchNumberGatherAction : GatherReportParentAction<StockBatchNumberGatherForm, StockBatchNumberGatherServiceProxy>
    {
        /// <summary>
        /// Set only in DoLoading, so DoDDLOnChange relies on the Loading event having run first.
        /// </summary>
        protected DropDownEdit ddlselection;

        public override void Initialize()
        {
            base.Initialize();

            // These inherited fields tell the parent action which query key ("PTypeId"), grid
            // column ("ptypeid") and child-count column ("sonnum") identify a product row.
            isShowListView = false;
            parIdName = "PTypeId";
            typeidFieldName = "ptypeid";
            sonnumname = "sonnum";

            // Convert.ToBoolean turns a missing (null) entry into false, so an absent setting also
            // limits the cost columns.
            bool bIsViewCost = Convert.ToBoolean(ServerContext["CheckViewCost"]);
            if (!bIsViewCost)
            {
                DynamicColumn dynamicColumn = new DynamicColumn(grid, false);
                // The four limited fields are passed as one comma-separated string.
                dynamicColumn.AddFieldLimit("total00,totalttlsr,totalttlfc,total");
            }

        }
        #region 界面事件
        internal void DoLoading(object sender, EventArgs e)
        {
            ddlselection = Form.FindControl<DropDownEdit>("ddlselection");
        }
        #endregion

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockBatchNumberGatherCondition();
        }

        protected override void BeforeQueryFormOk()
        {

            #region 禁用库存核算功能后仓库不可查看
            // Runs each time the query form is confirmed, so it overwrites any warehouse the user
            // picked whenever accounting is off.
            if (!Service.GetInventoryAccounting())
            {
                queryParams["KTypeId"] = "00000";
            }
            #endregion

        }
        protected override void BeforeResfreshClick()
        {
            base.DoBeforeResfreshClick();
        }

        #region 界面事件
        internal void BtnDetailViewClick(object sender, EventArgs e)
        {
            // The access check answers through a callback. CheckError stops when hasLimit is
            // false, so IntoList only runs for permitted users; detailLimit defaults to an empty
            // string.
            Service.HasLimit(1953, delegate(IHashObject obj)
            {
                UIUtils.CheckError(!obj.GetValue<bool>("hasLimit"), "您没有使用批号存货进出库明细表的权限。");
                IntoList(obj.GetValue<string>("detailLimit", ""));
            });
        }

        internal override void DoRowDblClick(object sender, EventArgs e)
        {
            // A double-click takes the same permission-checked path as the detail button.
            BtnDetailViewClick(sender, e);
        }

        #endregion

        private void IntoList(string powerdetail)
        {
            // Returns when nothing is selected or the row has no product id.
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid"))) return;

            #region 主合计行或子合计行
            // Grouping summary rows do not stand for a single product and batch, so they open
            // nothing.
            if (CheckSelectRowDataIsGroupingSummaryRow(Form.grid, grid.SelectedRowData)) return;
            #endregion

            //把上一个报表的查询条件传过来
            IHashObject data = queryParams.Clone();
            // Mode flag sent to the list page; the quantity summary action sends "Q" instead.
            data["cMode"] = "H";
            data["PTypeId"] = grid.SelectedRowData.GetValue<string>("ptypeid");
            data["ptypeid_pfullname"] = grid.SelectedRowData.GetValue<string>("ptypeid_pfullname");
            data["BlockNo"] = grid.SelectedRowData.GetValue<string>("blockno");
            data["powerdetail"] = powerdetail;
            // Only the first space-separated token of the previous description is kept. For "A B
            // C" this gives "A"; an empty string gives "".
            string preQueryStrCondition = queryParams.GetValue<string>("QueryParamStr").Trim();
            string strCondition = null;
            // The loop stops after its first item, so it just takes element 0 of the split.
            foreach (var item in preQueryStrCondition.Split(' '))
            {
                strCondition = item;
                break;
            }
            // When there are no query fields, the empty default skips the loop.
            List<QueryFields> queryFields = queryParams.GetValue<List<QueryFields>>("queryFields", new List<QueryFields>());
            foreach (var queryField in queryFields)
            {
                // Only the first warehouse field whose value is not null, empty or "00000" is
                // appended, as "label： text".
                if (queryField.baseType == BasicType.仓库 && ((queryField.value ?? "").ToString() != "00000") && (queryField.value ?? "").ToString() != "")
                {
                    strCondition = string.Format("{0} {1}", strCondition, queryField.label + "： " + queryField.text);
                    break;
                }
            }
            // The batch part is added only when the row has a batch number. Product "P" with batch
            // "B" gives "<cond> 存   货： P 批   号： B".
            if (grid.SelectedRowData.GetValue<string>("blockno").Length == 0)
                data["QueryParamStr"] = string.Format("{0} 存   货： {1}", strCondition, grid.SelectedRowData.GetValue<string>("ptypeid_pfullname"));
            else
                data["QueryParamStr"] = string.Format("{0} 存   货： {1} 批   号： {2}", strCondition, grid.SelectedRowData.GetValue<string>("ptypeid_pfullname"), grid.SelectedRowData.GetValue<string>("blockno"));
            // The page path is prefixed with AppUtils.ImportsPrefix and receives the built hash as
            // its parameters.
            MenuFunc.ShowPage(string.Format("{0}/StockManage/Report/StockBatchNumberList.gaml", AppUtils.ImportsPrefix), data, true);
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("批号商品报表/存货批号汇总表", false);
        }
        internal void DoDDLOnChange(object sender, EventArgs e)
        {
            // The drop-down's selected index is stored as "Filter", and the pager reloads with the
            // full query parameters.
            queryParams["Filter"] = ddlselection.SelectedIndex;
            grid.Pager.Refresh(queryParams);
        }

        #region 构造函数
        public StockBatchNumberGatherAction(StockBatchNumberGatherForm form) : base(form) { }

        public StockBatchNumberGatherAction() { }
        #endregion

        protected override StockBatchNumberGatherForm CreateForm()
        {
            // Loads the form layout from its gaml file by relative path.
            return GamlReader.LoadForm<StockBatchNumberGatherForm>("StockManage/Report/StockBatchNumberGather.gaml");
        }
    }
}
