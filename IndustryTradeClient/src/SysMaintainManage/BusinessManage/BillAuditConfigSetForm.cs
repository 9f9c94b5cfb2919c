/*
 * Binds an audit-configuration form to BillAuditConfigSetAction. InitializeAction fetches by name
 * a text box, two radio buttons, two grids, a drop-down, a prompt memo and two buttons, plus three
 * columns of grid2, then casts the form's Action and hooks grid, drop-down, column and button
 * events to that action's handlers. The two radio buttons and the text box are stored but get no
 * handler here.
 */
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
	using Galbenia.Windows.Controls;
	using Galbenia.Windows;
	using System;

	public class BillAuditConfigSetForm : Galbenia.Windows.Controls.Form
	{
		#region Control Variables
		internal Galbenia.Windows.Controls.TextEdit txtAuditName;
		internal Galbenia.Windows.Controls.RadioButton rbAudit1;
		internal Galbenia.Windows.Controls.RadioButton rbAudit2;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
		internal Galbenia.Windows.Controls.DropDownEdit edtFooting;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid2;
		internal Galbenia.Windows.Controls.MemoEdit mPrompt;
		internal Galbenia.Windows.Controls.Button btnSet;
		internal Galbenia.Windows.Controls.Button btnClose;
		#endregion

		protected override void InitializeAction()
		{
			txtAuditName = base.GetControl<Galbenia.Windows.Controls.TextEdit>("txtAuditName");
			rbAudit1 = base.GetControl<Galbenia.Windows.Controls.RadioButton>("rbAudit1");
			rbAudit2 = base.GetControl<Galbenia.Windows.Controls.RadioButton>("rbAudit2");
			grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
			edtFooting = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("edtFooting");
			grid2 = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid2");
			// The three grid2 columns, one drop-down column and two number columns, are looked up
			// as locals only to attach their Change events; they are not stored in fields.
			Galbenia.Windows.Controls.DropDownColumn _卍grid2卍dropDownColumn1 = base.GetControl<Galbenia.Windows.Controls.DropDownColumn>("__卍grid2卍dropDownColumn1");
			Galbenia.Windows.Controls.XWNumberColumn _卍grid2卍xWNumberColumn1 = base.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid2卍xWNumberColumn1");
			Galbenia.Windows.Controls.XWNumberColumn _卍grid2卍xWNumberColumn2 = base.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid2卍xWNumberColumn2");
			mPrompt = base.GetControl<Galbenia.Windows.Controls.MemoEdit>("mPrompt");
			btnSet = base.GetControl<Galbenia.Windows.Controls.Button>("btnSet");
			btnClose = base.GetControl<Galbenia.Windows.Controls.Button>("btnClose");
			// The cast throws InvalidCastException if the form's Action is not a
			// BillAuditConfigSetAction.
			BillAuditConfigSetAction action = (BillAuditConfigSetAction)this.Action;
			// A row double-click on the first grid, not a single click, is what reaches
			// OnAduitorsClick.
			grid.RowDoubleClick += action.OnAduitorsClick;
			edtFooting.Change += action.DoFootChange;
			// CellBeginEdit on grid2 gives the action a hook before a cell enters editing,
			// alongside the per-column Change handlers below.
			grid2.CellBeginEdit += action.DoCellBeginEdit;
			_卍grid2卍dropDownColumn1.Change += action.DoFactorChange;
			// Both number columns share DoQtyChange, so one handler answers edits to either
			// column.
			_卍grid2卍xWNumberColumn1.Change += action.DoQtyChange;
			_卍grid2卍xWNumberColumn2.Change += action.DoQtyChange;
			// btnSet saves through DoSaveClick and btnClose goes to DoCloseClick.
			btnSet.Click += action.DoSaveClick;
			btnClose.Click += action.DoCloseClick;
		}
	}
}
