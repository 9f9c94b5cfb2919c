/*
 * Drives a detail report of stock quantities in a secondary unit on the shared detail-report base.
 * Initialization names the inqty and outqty columns in needRedCol and sets the grid's default
 * visible columns. The query condition, refresh, help and double-click handlers plug into the
 * base. When printing, it rewrites the goods header field to read all goods if no goods id was
 * part of the query.
 */
using IndustryTradeServer.StockManage.Report.Proxy;
using Galbenia.Windows.Controls;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using CommonClient;
using Carpa.Collections;
using Galbenia.Windows.Common;
using CommonClient.Common;
using Galbenia.Windows.Gaml;
using CommonClient.Bills;
using IndustryTradeClient.StockManage.Bills;
using System;
using System.Collections.Generic;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    ///  仓库副单位数量明细表Action
    /// <summary>
    public class GoodsStockQtyOtherDetailAction : DetailReportParentAction<GoodsStockQtyOtherDetailForm, GoodsStockQtyOtherDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Assigned after base.Initialize, so this two-column list replaces whatever list the
            // base set up.
            needRedCol = new List<string>() {
                "inqty",
                "outqty"
            };
            // Default captions are passed as one comma-separated string, with ptypeid as the
            // base-info field shown by default.
            CommonFunc.SetGridDefaultColumns(Form.grid, "日期,单据编号,单据类型,摘要,收入数量,发出数量,结存数量", "ptypeid");
        }

        /// <summary>
        /// 系统默认列
        /// </summary>
        /// <param name="queryCondition">查询条件</param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockQtyOtherDetail();
        }
        #region 帮助
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/仓库副单位数量明细表");
        }
        #endregion
        internal void btnRefreshClick(object sender, EventArgs e)
        {
            this.grid.Pager.Refresh();
        }
        /// <summary>
        /// grid行双击
        /// </summary>
        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            // A double-click reuses the base view-bill handler with the same sender and arguments.
            BtnViewBillClick(sender, e);
        }
        //Action打印方法
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            // Finds the goods header field by its padded caption. When PTypeId is missing or
            // empty, the query covered all goods, so both the field value and its MasterData entry
            // are rewritten together, keeping the printed header consistent. The method returns at
            // that first match.
            for (int i = 0; i < e.MasterFields.Count - 1; i++)
            {
                if (e.MasterFields[i].dataField == "存    货")
                {
                    if (queryParams.GetValue<string>("PTypeId", "") == "")
                    {
                        e.MasterFields[i].value = "全部存货";
                        e.MasterData[e.MasterFields[i].name] = e.MasterFields[i].value;
                        return;
                    }
                }
            }
        }

        public GoodsStockQtyOtherDetailAction(GoodsStockQtyOtherDetailForm form)
            : base(form)
        {
        }

        public GoodsStockQtyOtherDetailAction()
        {
        }

        protected override GoodsStockQtyOtherDetailForm CreateForm()
        {
            return GamlReader.LoadForm<GoodsStockQtyOtherDetailForm>("StockManage/Report/GoodsStockQtyOtherDetail.gaml");
        }
    }
}
