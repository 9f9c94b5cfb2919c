using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
	/// <summary>
	/// Controls of the custom item 2 selector (Selector/Custom2Selector.gaml), wired to
	/// Custom2SelectorAction; the same layout as Custom3SelectorForm.
	/// </summary>
	public partial class Custom2SelectorForm
	{
		internal HiddenField retRecords;
		internal HiddenField queryParams;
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
		internal Label lblClassPath;

		protected override void InitializeAction()
		{
			retRecords = this.GetControl<HiddenField>("retRecords");
			queryParams = this.GetControl<HiddenField>("queryParams");
			lblClassPath = this.GetControl<Label>("lblClassPath");
			chkMatch = this.GetControl<CheckBox>("chkMatch");
			edtFilter = this.GetControl<SelectorEdit>("edtFilter");
			BaseInfoTree = this.GetControl<TreeView>("BaseInfoTree");
			chkExpandAll = this.GetControl<CheckBox>("chkExpandAll");
			grid = this.GetControl<CMXWGrid>("grid");
			btnSelect = this.GetControl<Button>("btnSelect");
			btnSelectAll = this.GetControl<Button>("btnSelectAll");
			btnAdd = this.GetControl<Button>("btnAdd");
			btnPreLevel = this.GetControl<Button>("btnPreLevel");
			btnExit = this.GetControl<Button>("btnExit");

			Custom2SelectorAction a = (Custom2SelectorAction)this.Action;
			this.Loading += a.OnFormLoading;
			this.Loaded += a.OnFormLoaded;
			edtFilter.EnterPress += a.DoTextEnterPress;
			edtFilter.ButtonClick += a.DoBtnFilterClick;
			BaseInfoTree.TreeNodeRendering += a.OnTreeNodeRendering;
			BaseInfoTree.TreeNodeClick += a.OnTVSelectionChanged;
			chkExpandAll.Click += a.OnExpandAllClick;
			grid.GetRowNo += a.DoGetRowNo;
			grid.RowDoubleClick += a.DoRowDblClick;
			grid.RowKeyDown += a.OnRowKeyDown;
			btnSelect.Click += a.DoBtnSelectClick;
			btnSelectAll.Click += a.DoBtnSelectAllClick;
			btnAdd.Click += a.BtnAddClick;
			btnPreLevel.Click += a.DoBtnPreLevelClick;
		}
	}
}
