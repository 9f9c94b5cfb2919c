using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillSelector;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.CAManage.Bills.BillSelector
{
    /// <summary>
    /// 门店其它收款单网格列选择器
    /// </summary>
    public class BillOtherGatheringGridSelector : GridColumnSelector
    {
	    /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="grid">单据网格</param>
        /// <param name="fbills">单据</param>
        public BillOtherGatheringGridSelector(CMXWGrid grid, TBills fbills)
            : base(grid, fbills)
		{
    }
	}
}
