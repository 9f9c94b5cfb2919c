/*
 * Binds a smaller selector form: it looks up its named controls into typed fields, then attaches
 * their events to a QSelectorAction. Unlike PSelectorForm it has one grid and no cross-select,
 * quantity filter or image button, and it sends Enter and the filter button to two separate
 * handlers. The fields stay null until InitializeAction runs. The hidden fields, class path label,
 * match check box and exit button get no handler here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
 

namespace CommonClient.Selector
{
	public partial class QSelectorForm : Form
	{
		internal Galbenia.Windows.Controls.HiddenField retRecords;
		 internal Galbenia.Windows.Controls.HiddenField queryParams;
		 internal Galbenia.Windows.Controls.Label lblClassPath;
		 internal Galbenia.Windows.Controls.CheckBox chkMatch;
		 internal Galbenia.Windows.Controls.SelectorEdit edtFilter;
		 internal Galbenia.Windows.Controls.TreeView BaseInfoTree;
		 internal Galbenia.Windows.Controls.CheckBox chkExpandAll;
		 internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
		 internal Galbenia.Windows.Controls.Button btnSelect;
		 internal Galbenia.Windows.Controls.Button btnSelectAll;
		 internal Galbenia.Windows.Controls.Button btnAdd;
		 internal Galbenia.Windows.Controls.Button btnPreLevel;
		 internal Galbenia.Windows.Controls.Button btnExit;
		/// <summary>
		/// The lookups come first because each subscription below dereferences a field that
		/// GetControl fills.
		/// </summary>
		protected override void InitializeAction()
		{
			this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
			this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
			this.lblClassPath = this.GetControl<Galbenia.Windows.Controls.Label>("lblClassPath");
			this.chkMatch = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkMatch");
			this.edtFilter = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtFilter");
			this.BaseInfoTree = this.GetControl<Galbenia.Windows.Controls.TreeView>("BaseInfoTree");
			this.chkExpandAll = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkExpandAll");
			this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
			this.btnSelect = this.GetControl<Galbenia.Windows.Controls.Button>("btnSelect");
			this.btnSelectAll = this.GetControl<Galbenia.Windows.Controls.Button>("btnSelectAll");
			this.btnAdd = this.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
			this.btnPreLevel = this.GetControl<Galbenia.Windows.Controls.Button>("btnPreLevel");
			this.btnExit = this.GetControl<Galbenia.Windows.Controls.Button>("btnExit");
			// Action must be a QSelectorAction; otherwise the cast gives null and the next line
			// throws.
			QSelectorAction action = this.Action as QSelectorAction;
			this.Loading += new EventHandler(action.OnFormLoading);
			this.Loaded += new EventHandler(action.OnFormLoaded);
			// Enter in the filter box goes to DoTextEnterPress and the box's button goes to
			// DoBtnFilterClick, so the two can behave differently.
			this.edtFilter.EnterPress += new EventHandler<EnterPressEventArgs>(action.DoTextEnterPress);
			this.edtFilter.ButtonClick += new EventHandler(action.DoBtnFilterClick);
			this.BaseInfoTree.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(action.OnTreeNodeRendering);
			this.BaseInfoTree.TreeNodeClick += new EventHandler(action.OnTVSelectionChanged);
			this.chkExpandAll.Click += new EventHandler(action.OnExpandAllClick);
			this.grid.GetRowNo += new EventHandler<DataGridGetRowNoEventArgs>(action.DoGetRowNo);
			this.grid.RowDoubleClick += new EventHandler(action.DoRowDblClick);
			this.grid.RowKeyDown += new EventHandler<DataGridRowKeyDownEventArgs>(action.OnRowKeyDown);
			this.btnSelect.Click += new EventHandler(action.DoBtnSelectClick);
			this.btnSelectAll.Click += new EventHandler(action.DoBtnSelectAllClick);
			this.btnAdd.Click += new EventHandler(action.DoBtnAddClick);
			this.btnPreLevel.Click += new EventHandler(action.DoBtnPreLevelClick);
		}
	}
}
