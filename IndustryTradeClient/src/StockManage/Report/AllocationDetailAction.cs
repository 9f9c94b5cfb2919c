/*
 * Transfer-bill detail report action built on DetailReportParentAction. It fixes the voucher type
 * to "21" and marks qty and total as red-word columns. It also inserts batch-number and
 * expiry-date columns and makes qtyother visible before registering the default captions. A
 * double-click on a row opens that row's bill.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.StockManage.Report.Proxy;
using CommonClient.Common;
using CommonClient.Report;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 调拨单明细表
    /// </summary>
    public class AllocationDetailAction : DetailReportParentAction<AllocationDetailForm, AllocationDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

            this.defaultVchType = "21";//调拨单

            // qty and total join the inherited needRedCol list used for red-word handling.
            this.needRedCol.Add("qty");
            this.needRedCol.Add("total");
        }

        protected override void InitDefaultShowCaptions()
        {
            AddColumn();
            SetButton();

            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("出库仓库");
            defaultShowCaptions.Add("入库仓库");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("行摘要");

            // ptypeid is listed as a base-info field shown by default alongside the captions
            // above.
            defaultShowBaseInfoFields.Add("ptypeid");

        }

        internal void SetButton()
        {
            // FindColumn's result is used directly, so the grid must define a qtyother column.
            this.Form.grid.FindColumn("qtyother").IsVisible = true;
        }

        /// <summary>
        /// 增加列
        /// </summary>
        protected void AddColumn()
        {
            TextColumn col = new TextColumn();
            col.DataField = "blockno";
            col.Caption = "批号";
            col.ReportField = "批号";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            // Index 6 needs the grid to hold at least six columns already. Inserting the second
            // column at index 7 then places 到期日期 immediately after 批号.
            this.grid.Columns.Insert(6, col);

            col = new TextColumn();
            col.DataField = "prodate";
            col.Caption = "到期日期";
            col.ReportField = "到期日期";
            col.ReportVisible = true;
            col.IsReadOnly = true;
            this.grid.Columns.Insert(7, col);

        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The query condition comes from the transfer-detail variant of ReportQueryCondition.
            return queryCondition.AllocationDetailCondition();
        }

        internal virtual void DoRowDblClick(object sender, EventArgs e)
        {
            // Double-clicking a row opens its bill, the same as the view-bill button.
            BtnViewBillClick(sender, e);
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for this report.
            AppUtils.ExecHelp("业务查询/调拨单明细表", false);
        }
        #region 命令
        public AllocationDetailAction(AllocationDetailForm form)
            : base(form)
        {

        }
        public AllocationDetailAction()
        {
        }
        protected override AllocationDetailForm CreateForm()
        {
            // The form layout is loaded from its GAML file by relative path.
            return GamlReader.LoadForm<AllocationDetailForm>("StockManage/Report/AllocationDetail.gaml");
        }
        #endregion
    }
}
