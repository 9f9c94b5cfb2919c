/*
 * Binds a rights-setting form to BaseRightsSetAction. InitializeAction first fetches each named
 * control, two hidden id fields, six buttons, a base-type drop-down, a label, two trees and a
 * grid, and stores them in internal fields. It then casts the form's Action and hooks the form's
 * Loaded event and the buttons, drop-down, trees, grid and one grid column to that action's
 * methods. The lookups come before the wiring because each handler is attached to the control
 * instance just fetched.
 */
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
	using Galbenia.Windows.Controls;
	using Galbenia.Windows;
	using System;

	public class BaseRightsSetForm : Galbenia.Windows.Controls.Form
	{
		#region Control Variables
		internal Galbenia.Windows.Controls.HiddenField hfManagerID;
		internal Galbenia.Windows.Controls.HiddenField hfFirstID;
		internal Galbenia.Windows.Controls.Button btnCopyRights;
		internal Galbenia.Windows.Controls.Button btnRefresh;
		internal Galbenia.Windows.Controls.Button allSelect;
		internal Galbenia.Windows.Controls.Button allClear;
		internal Galbenia.Windows.Controls.Button help;
		internal Galbenia.Windows.Controls.Button exitForm;
		internal Galbenia.Windows.Controls.DropDownEdit ddeBaseType;
		internal Galbenia.Windows.Controls.Label lblSelectOper;
		internal Galbenia.Windows.Controls.TreeView treeLeft;
		internal Galbenia.Windows.Controls.TreeView treeRight;
		internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
		#endregion

		protected override void InitializeAction()
		{
			// GetControl finds each control by its string name and requested type, so each string
			// must match the control's name exactly.
			hfManagerID = base.GetControl<Galbenia.Windows.Controls.HiddenField>("hfManagerID");
			hfFirstID = base.GetControl<Galbenia.Windows.Controls.HiddenField>("hfFirstID");
			btnCopyRights = base.GetControl<Galbenia.Windows.Controls.Button>("btnCopyRights");
			btnRefresh = base.GetControl<Galbenia.Windows.Controls.Button>("btnRefresh");
			allSelect = base.GetControl<Galbenia.Windows.Controls.Button>("allSelect");
			allClear = base.GetControl<Galbenia.Windows.Controls.Button>("allClear");
			help = base.GetControl<Galbenia.Windows.Controls.Button>("help");
			exitForm = base.GetControl<Galbenia.Windows.Controls.Button>("exitForm");
			ddeBaseType = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddeBaseType");
			lblSelectOper = base.GetControl<Galbenia.Windows.Controls.Label>("lblSelectOper");
			treeLeft = base.GetControl<Galbenia.Windows.Controls.TreeView>("treeLeft");
			treeRight = base.GetControl<Galbenia.Windows.Controls.TreeView>("treeRight");
			grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
			// The grid's multi-select column is found by a name that embeds the grid name between
			// 卍 characters; it stays a local and is fetched only so its Change event can be
			// hooked.
			Galbenia.Windows.Controls.MultiSelectColumn _卍grid卍multiSelectColumn1 = base.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍grid卍multiSelectColumn1");
			// The cast throws InvalidCastException if the form's Action is not a
			// BaseRightsSetAction.
			BaseRightsSetAction action = (BaseRightsSetAction)this.Action;
			Loaded += action.DoLoaded;
			btnCopyRights.Click += action.OnCopyRightsClick;
			btnRefresh.Click += action.OnRefreshClick;
			// allSelect and allClear share OnAllClick, so that one handler receives both clicks
			// and can only tell them apart by the sender it is given.
			allSelect.Click += action.OnAllClick;
			allClear.Click += action.OnAllClick;
			help.Click += action.HClick;
			exitForm.Click += action.OnExitFormClick;
			ddeBaseType.Change += action.DoBaseTypeChange;
			// Each tree gets its own rendering and selection-changed handler; the right tree's
			// rendering handler is spelled onTreeRightNodeRendering with a lower-case first letter
			// and must match the action's method name exactly.
			treeLeft.TreeNodeRendering += action.OnTreeLeftNodeRendering;
			treeLeft.SelectionChanged += action.OnTvLeftChanged;
			treeRight.TreeNodeRendering += action.onTreeRightNodeRendering;
			treeRight.SelectionChanged += action.OnTvRightChanged;
			grid.ConfigResetted += action.OnConfigResetted;
			_卍grid卍multiSelectColumn1.Change += action.DoChange;
		}
	}
}
