/*
 * Looks up the atypeList grid and two of its selector columns by name, then sends each column's
 * button click to OnRowDoubleClick and its Enter key to OnColumnKeyDown on the shared action.
 */
using System;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.BusinessManage
{
	public class JZSYConfigForm : Form
	{
		internal CMXWGrid atypeList;

		protected override void InitializeAction()
		{
			this.atypeList = base.GetControl<CMXWGrid>("atypeList");
			SelectorColumn __卍atypeList卍selectorColumn = base.GetControl<SelectorColumn>("__卍atypeList卍selectorColumn1");
			// Local names run one behind the control names: this local holds the column named with
			// suffix 2.
			SelectorColumn __卍atypeList卍selectorColumn1 = base.GetControl<SelectorColumn>("__卍atypeList卍selectorColumn2");
			var Action = (JZSYConfigAction) this.Action;
			__卍atypeList卍selectorColumn.ButtonClick += Action.OnRowDoubleClick;
			__卍atypeList卍selectorColumn.EnterPress += Action.OnColumnKeyDown;
			__卍atypeList卍selectorColumn1.ButtonClick += Action.OnRowDoubleClick;
			__卍atypeList卍selectorColumn1.EnterPress += Action.OnColumnKeyDown;
		}
	}
}
