/*
 * Runs a stock quantity-by-batch-number detail report on top of a generic detail-report base that
 * supplies the form, service proxy and query flow. It puts the inqty and outqty columns into
 * needRedCol, takes its query condition from the shared report condition, and pins KTypeId when
 * the service reports inventory accounting off. Row double-clicks and help clicks go to the base
 * bill viewer and the help system.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 存货批号数量明细表
    /// </summary>
    public class StockBatchNumberQuantityListAction : DetailReportParentAction<StockBatchNumberQuantityListForm, StockBatchNumberQuantityListServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            
            // Clearing first leaves only these two columns in the list, even if the base filled it
            // or Initialize runs again.
            needRedCol.Clear();
            needRedCol.Add("inqty");
            needRedCol.Add("outqty");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockBatchNumberQtyListCondition();
        }

        protected override void BeforeQueryFormOk()
        {
            // The fixed warehouse id replaces whatever the user chose, and it is set before the
            // query form's OK completes.
            if (!Service.GetInventoryAccounting())
                queryParams["KTypeId"] = "00000"; //商品汇总选择仓库条件启用后(即按仓库启用存货核算)
        }

        #region 打开单据
        protected override void BeforeResfreshClick()
        {
            base.DoBeforeResfreshClick();
        }
        #endregion

        #region 事件
        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            base.BtnViewBillClick(sender, e);
        }

        #region 帮助
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("批号商品报表/存货批号数量明细表", false);
        }
		#endregion
        #endregion

        #region 构造函数

        public StockBatchNumberQuantityListAction(StockBatchNumberQuantityListForm form)
            : base(form)
        {
        }

        public StockBatchNumberQuantityListAction()
        {
        }

        #endregion

        protected override StockBatchNumberQuantityListForm CreateForm()
        {
            // The form's layout comes from this relative gaml path.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<StockBatchNumberQuantityListForm>("StockManage/Report/StockBatchNumberQuantityList.gaml");
        }
    }
}
