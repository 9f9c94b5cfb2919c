/*
 * Drives the batch-number quantity summary report. Its flow matches the batch summary action, but
 * it also sets isshowAllType to false and never limits cost columns. Before a query it forces the
 * warehouse to "00000" when inventory accounting is off. Row double-click and the detail button
 * both check access, then build detail parameters from the current query and the selected row.
 * Those parameters open the quantity list page in mode "Q" through PageManager.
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
	public class StockBatchNumberQuntityGatherAction : GatherReportParentAction<StockBatchNumberQuntityGatherForm, StockBatchNumberQuntityGatherServiceProxy>
    {
        /// <summary>
        /// Assigned in DoLoading; DoDDLOnChange dereferences it, so the Loading event must come
        /// first.
        /// </summary>
        protected DropDownEdit ddlselection;

        public override void Initialize()
        {
            base.Initialize();
            
            isShowListView = false;
            // Unlike the amount summary, this report also turns off the base class's
            // show-all-types option.
            isshowAllType = false;
            // Key names the parent action reads to find the product id and its child count in each
            // grid row.
            parIdName = "PTypeId";
            typeidFieldName = "ptypeid";
            sonnumname = "sonnum";

        }
        #region 界面事件
        internal void DoLoading(object sender, EventArgs e)
        {
            ddlselection = Form.FindControl<DropDownEdit>("ddlselection");
        }
        #endregion
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockBatchNumberQtyGatherCondition();
        }

        protected override void BeforeQueryFormOk()
        {
            #region 禁用库存核算功能后仓库不可查看
            // Checked against the service every time the query form is accepted, replacing any
            // user warehouse choice.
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
            // Access is answered asynchronously. A false hasLimit stops in CheckError before
            // IntoList, and a missing detailLimit becomes "".
            Service.HasLimit(1955, delegate(IHashObject obj)
            {
                UIUtils.CheckError(!obj.GetValue<bool>("hasLimit"), "您没有批号存货进出库数量明细表的权限。");
                IntoList(obj.GetValue<string>("detailLimit", ""));
            });
        }
        internal override void DoRowDblClick(object sender, EventArgs e)
        {
            // Double-click reuses the permission-checked detail path.
            BtnDetailViewClick(sender, e);
        }
        #endregion

        private void IntoList(string powerdetail)
        {
            // No selection, or a row without a product id, leaves the page unchanged.
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid"))) return;

            #region 主合计行或子合计行
            // Summary rows carry totals rather than one product, so they are ignored.
            if (CheckSelectRowDataIsGroupingSummaryRow(Form.grid, grid.SelectedRowData)) return;
            #endregion

            //把上一个报表的查询条件传过来
            IHashObject data = queryParams.Clone();
            // Mode flag for the quantity list page; the amount summary sends "H".
            data["cMode"] = "Q";
            data["PTypeId"] = grid.SelectedRowData.GetValue<string>("ptypeid");
            data["ptypeid_pfullname"] = grid.SelectedRowData.GetValue<string>("ptypeid_pfullname");
            data["BlockNo"] = grid.SelectedRowData.GetValue<string>("blockno");
            data["powerdetail"] = powerdetail;
            // Keeps only the first space-delimited token of the previous condition text. For "X Y"
            // the result is "X".
            string preQueryStrCondition = queryParams.GetValue<string>("QueryParamStr").Trim();
            string strCondition = null;
            foreach (var item in preQueryStrCondition.Split(' '))
            {
                strCondition = item;
                break;
            }
            List<QueryFields> queryFields = queryParams.GetValue<List<QueryFields>>("queryFields", new List<QueryFields>());
            foreach (var queryField in queryFields)
            {
                // Appends the first warehouse field that has a real value (not null, empty or
                // "00000") and ignores any later ones.
                if (queryField.baseType == BasicType.仓库 && ((queryField.value ?? "").ToString() != "00000") && (queryField.value ?? "").ToString() != "")
                {
                    strCondition = string.Format("{0} {1}", strCondition, queryField.label + "： " + queryField.text);
                    break;
                }
            }
            // Adds the "批   号" part only when the selected row has a non-empty batch number.
            if (grid.SelectedRowData.GetValue<string>("blockno").Length == 0)
                data["QueryParamStr"] = string.Format("{0} 存   货： {1}", strCondition, grid.SelectedRowData.GetValue<string>("ptypeid_pfullname"));
            else
                data["QueryParamStr"] = string.Format("{0} 存   货： {1} 批   号： {2}", strCondition, grid.SelectedRowData.GetValue<string>("ptypeid_pfullname"), grid.SelectedRowData.GetValue<string>("blockno"));
           // Unlike the amount summary, this opens the page through PageManager.ShowPage with no
           // third argument.
           PageManager.ShowPage(string.Format("{0}/StockManage/Report/StockBatchNumberQuantityList.gaml", AppUtils.ImportsPrefix), data);
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("批号商品报表/存货批号数量汇总表", false);
        }
        internal void DoDDLOnChange(object sender, EventArgs e)
        {
            // Stores the drop-down index as "Filter" and refreshes the pager with the full
            // parameter set.
            queryParams["Filter"] = ddlselection.SelectedIndex;
            grid.Pager.Refresh(queryParams);
        }

        #region 构造函数
        public StockBatchNumberQuntityGatherAction(StockBatchNumberQuntityGatherForm form) : base(form) { }

        public StockBatchNumberQuntityGatherAction() { }
        #endregion

        protected override StockBatchNumberQuntityGatherForm CreateForm()
        {
            return GamlReader.LoadForm<StockBatchNumberQuntityGatherForm>("StockManage/Report/StockBatchNumberQuntityGather.gaml");
        }
    }
}
