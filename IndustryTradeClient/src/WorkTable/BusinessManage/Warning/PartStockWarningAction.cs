/*
 * Sets up the per-warehouse stock warning report on BaseWarningParentAction: its query condition,
 * its default columns, and how empty alarm limits are displayed.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.Common;
using ClientCommonLibrary.Common;
using IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy;

namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// 分仓库存预警（同库存预警，按 PartStockWarningCondition 查询）
    /// </summary>
    public class PartStockWarningAction : BaseWarningParentAction<PartStockWarningForm, PartStockWarningServiceProxy>
    {
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.PartStockWarningCondition();
        }

        /// <summary>
        /// 有值而无显示文字的报警上限、下限显示为“+∞”（无限制）
        /// </summary>
        internal void GetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // Only a non-null value whose formatted text is empty is shown as "+∞". A null value
            // keeps its empty text.
            if (e.Value != null && e.Text == "")
                e.Text = "+∞";
        }

        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("库存数量");
            defaultShowCaptions.Add("报警上限");
            defaultShowCaptions.Add("报警下限");
            defaultShowBaseInfoFields.Add("ptypeid");
        }

        public PartStockWarningAction(PartStockWarningForm form) : base(form) { }

        public PartStockWarningAction() { }

        protected override PartStockWarningForm CreateForm()
        {
            return GamlReader.LoadForm<PartStockWarningForm>("WorkTable/BusinessManage/Warning/PartStockWarning.gaml");
        }
    }
}
