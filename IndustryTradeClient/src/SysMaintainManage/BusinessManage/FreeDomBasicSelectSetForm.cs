/*
 * Binds a settings form's toolbar, label, tree view and grid to fields and passes their events to
 * a FreeDomBasicSelectSetAction. The tree feeds the action through rendering and selection-change
 * events. A double-click on a grid row goes to DoModifyClick.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 自由选配
    /// </summary>
    public class FreeDomBasicSelectSetForm:Form
    {
		#region Fields

		internal CMToolButton btnSetBasic;
		internal CMToolButton btnClearBasic;
		internal CMToolButton btnOtherVchtype;
		internal CMToolButton btnHelp;
		internal CMToolButton btnClose;
		internal Label lblSelectVch;
		internal TreeView tvList;
		internal CMXWGrid grid;

		#endregion Fields

		#region Tool Methods (1)

		/// <summary>
		/// Fields are assigned by name first, because the subscriptions below dereference them.
		/// </summary>
		protected override void InitializeAction()
		{
			btnSetBasic = this.GetControl<CMToolButton>("btnSetBasic");
			btnClearBasic = this.GetControl<CMToolButton>("btnClearBasic");
			btnOtherVchtype = this.GetControl<CMToolButton>("btnOtherVchtype");
			btnHelp = this.GetControl<CMToolButton>("btnHelp");
			btnClose = this.GetControl<CMToolButton>("btnClose");
			lblSelectVch = this.GetControl<Label>("lblSelectVch");
			tvList = this.GetControl<TreeView>("tvList");
			grid = this.GetControl<CMXWGrid>("grid");

			// The cast throws InvalidCastException if Action holds another type.
			FreeDomBasicSelectSetAction action = (FreeDomBasicSelectSetAction)this.Action;
				this.Loaded += new EventHandler(action.DoFormLoaded);
				btnSetBasic.Click += new EventHandler(action.DoSetBasicClick);
				btnClearBasic.Click += new EventHandler(action.DoClearBasicClick);
				btnOtherVchtype.Click += new EventHandler(action.DoOtherVchtypeClick);
				btnHelp.Click += new EventHandler(action.HClick);
				btnClose.Click += new EventHandler(action.DoClose);
				// TreeNodeRendering lets OnUserTreeNodeRendering act on each node as it is drawn,
				// and SelectionChanged reports the newly selected node through OnTvLeftChanged.
				tvList.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(action.OnUserTreeNodeRendering);
				tvList.SelectionChanged += new EventHandler(action.OnTvLeftChanged);
				// There is no modify button; a row double-click is the only route to
				// DoModifyClick.
				grid.RowDoubleClick += new EventHandler(action.DoModifyClick);
		}

		#endregion Tool Methods
	}

}
