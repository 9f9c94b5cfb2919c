/*
 * Binds the ESelectorForm controls by name and wires them to an ESelectorAction. The filter
 * editor, the class tree and its expand-all checkbox, the grid's row events and the select,
 * select-all, add and previous-level buttons all call into that action. Loading and Loaded are
 * wired too, so the action takes part in form startup as well as user input.
 */
using System;

using CommonClient.Selector;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
	public class ESelectorForm : Form
	{
		internal HiddenField retRecords;
		internal HiddenField queryParams;
		internal Label lblClassPath;
		internal CheckBox chkMatch;
		internal SelectorEdit edtFilter;
		internal TreeView BaseInfoTree;
		internal CheckBox chkExpandAll;
		internal CMXWGrid grid;
		internal Button btnSelect;
		internal Button btnSelectAll;
		internal Button btnAdd;
		internal Button btnPreLevel;
		internal Button btnExit;

		public ESelectorForm()
		{
		}

		protected override void InitializeAction()
		{
			retRecords = GetControl<HiddenField>("retRecords");
			queryParams = GetControl<HiddenField>("queryParams");
			lblClassPath = GetControl<Label>("lblClassPath");
			chkMatch = GetControl<CheckBox>("chkMatch");
			edtFilter = GetControl<SelectorEdit>("edtFilter");
			BaseInfoTree = GetControl<TreeView>("BaseInfoTree");
			chkExpandAll = GetControl<CheckBox>("chkExpandAll");
			grid = GetControl<CMXWGrid>("grid");
			btnSelect = GetControl<Button>("btnSelect");
			btnSelectAll = GetControl<Button>("btnSelectAll");
			btnAdd = GetControl<Button>("btnAdd");
			btnPreLevel = GetControl<Button>("btnPreLevel");
			btnExit = GetControl<Button>("btnExit");

			// The cast fails if Action is not an ESelectorAction.
			ESelectorAction action = (ESelectorAction)base.Action;
			// Both Loaded and Loading get handlers, so the action runs code at both startup
			// stages.
			Loaded += new EventHandler(action.OnFormLoaded);
			Loading += new EventHandler(action.DoLoading);
			edtFilter.EnterPress += new EventHandler<EnterPressEventArgs>(action.DoTextEnterPress);
			edtFilter.ButtonClick += new EventHandler(action.DoBtnFilterClick);
			BaseInfoTree.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(action.OnTreeNodeRendering);
			BaseInfoTree.TreeNodeClick += new EventHandler(action.OnTVSelectionChanged);
			chkExpandAll.Click += new EventHandler(action.OnExpandAllClick);
			// The grid asks the action for row numbers through GetRowNo, and handles double-click,
			// key-down and pre-bind through the same action.
			grid.GetRowNo += new EventHandler<DataGridGetRowNoEventArgs>(action.DoGetRowNo);
			grid.RowDoubleClick += new EventHandler(action.DoRowDblClick);
			grid.RowKeyDown += new EventHandler<DataGridRowKeyDownEventArgs>(action.OnRowKeyDown);
			grid.BeforeDataBind += new EventHandler(action.DoBeforeDataBind);
			btnSelect.Click += new EventHandler(action.DoBtnSelectClick);
			btnSelectAll.Click += new EventHandler(action.DoBtnSelectAllClick);
			btnAdd.Click += new EventHandler(action.DoAddClick);
			btnPreLevel.Click += new EventHandler(action.DoBtnPreLevelClick);
		}
	}
	
}
