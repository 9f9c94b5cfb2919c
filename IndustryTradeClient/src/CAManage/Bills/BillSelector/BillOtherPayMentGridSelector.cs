/*
 * Column selector for the other payment bill's multi-select view; it only passes the grid and bill
 * to GridColumnSelector.
 */
using CommonClient.Bills.BillSelector;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.CAManage.Bills.BillSelector
{
    /// <summary>
    /// 其他付款单的其他单据多选界面的GridColumnSelector。
    /// </summary>
    public class BillOtherPayMentGridSelector : GridColumnSelector
    {
        public BillOtherPayMentGridSelector(CMXWGrid grid, TBills fbills)
            : base(grid, fbills)
        { }
    }
}
