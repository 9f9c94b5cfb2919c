/*
 * Binds the credit warning form's grid and grid tool bar to fields. It then routes the tool bar's
 * filter, locate and refresh clicks to the form's action, cast to CustomCreditWarningAction. The
 * grid itself gets no handler here.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;

namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
	public class CustomCreditWarningForm : Galbenia.Windows.Controls.Form {
		internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

		protected override void InitializeAction() {
			this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
			this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
			// This is a direct cast, so any other action type throws before the three handlers are
			// attached.
			CustomCreditWarningAction action = (CustomCreditWarningAction)this.Action;
			this.GridOperation.GridFilterClick += action.DoFilterClick;
			this.GridOperation.GridLocateClick += action.DoLocateClick;
			this.GridOperation.GridRefreshClick += action.DoGridRefresh;
		}
	}
}
