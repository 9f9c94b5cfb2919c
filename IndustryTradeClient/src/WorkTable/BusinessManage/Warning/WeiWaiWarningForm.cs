/*
 * Binds a grid and its CMGridOperationTools strip, routing the strip's filter, locate and refresh
 * clicks to a WeiWaiWarningAction. The grid itself gets no handlers here.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// 未完成业务
    /// </summary>
    public class WeiWaiWarningForm : Form
    {
		#region Fields

		internal CMGridOperationTools GridOperation;
		internal CMXWGrid grid;

		#endregion Fields

		#region Tool Methods (1)

		protected override void InitializeAction()
		{
			GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
			grid = this.GetControl<CMXWGrid>("grid");

			// The cast throws InvalidCastException if the form's Action is of another type.
			WeiWaiWarningAction action = (WeiWaiWarningAction)this.Action;
				GridOperation.GridFilterClick += new EventHandler(action.DoFilterClick);
				GridOperation.GridLocateClick += new EventHandler(action.DoLocateClick);
				GridOperation.GridRefreshClick += new EventHandler(action.DoGridRefresh);
		}

		#endregion Tool Methods
    }
}
