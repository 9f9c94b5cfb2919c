/*
 * Fetches the form's title label into lblTitle when InitializeAction runs, and attaches no event
 * handlers at all.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
	public class ApplyForm : Galbenia.Windows.Controls.Form
	{   
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblTitle;

        protected override void InitializeAction()
		{
            #region 添加事件
            lblTitle = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lblTitle");
            #endregion
		}
	}
}
