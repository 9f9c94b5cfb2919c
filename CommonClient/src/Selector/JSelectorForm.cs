/*
 * Selector form that combines a class tree, a filter edit and a result grid. InitializeAction
 * fetches every control by name and wires form load, tree, filter, grid and button events to
 * JSelectorAction. Loading and Loaded go to separate handlers, OnFormLoading and OnFormLoaded.
 * queryParams and retRecords are hidden fields with no events attached here.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace CommonClient.Selector
{
	public class JSelectorForm : Form
	{
		#region 已生成代码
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
		protected override void InitializeAction()
		{
			this.retRecords = this.GetControl<HiddenField>("retRecords");
			this.queryParams = this.GetControl<HiddenField>("queryParams");
			this.lblClassPath = this.GetControl<Label>("lblClassPath");
			this.chkMatch = this.GetControl<CheckBox>("chkMatch");
			this.edtFilter = this.GetControl<SelectorEdit>("edtFilter");
			this.BaseInfoTree = this.GetControl<TreeView>("BaseInfoTree");
			this.chkExpandAll = this.GetControl<CheckBox>("chkExpandAll");
			this.grid = this.GetControl<CMXWGrid>("grid");
			this.btnSelect = this.GetControl<Button>("btnSelect");
			this.btnSelectAll = this.GetControl<Button>("btnSelectAll");
			this.btnAdd = this.GetControl<Button>("btnAdd");
			this.btnPreLevel = this.GetControl<Button>("btnPreLevel");
			this.btnExit = this.GetControl<Button>("btnExit");
			JSelectorAction action = (JSelectorAction)this.Action;
			this.Loading += new System.EventHandler(action.OnFormLoading);
			this.Loaded += new System.EventHandler(action.OnFormLoaded);
			// The filter runs two ways, Enter in the edit or its button, and each way has its own
			// handler.
			this.edtFilter.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.EnterPressEventArgs>(action.DoTextEnterPress);
			this.edtFilter.ButtonClick += new System.EventHandler(action.DoBtnFilterClick);
			// Every tree node being rendered goes through OnTreeNodeRendering, while a click on a
			// node goes to OnTVSelectionChanged.
			this.BaseInfoTree.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.OnTreeNodeRendering);
			this.BaseInfoTree.TreeNodeClick += new System.EventHandler(action.OnTVSelectionChanged);
			this.chkExpandAll.Click += new System.EventHandler(action.OnExpandAllClick);
			// Row numbering for the grid is asked of DoGetRowNo through DataGridGetRowNoEventArgs.
			this.grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>(action.DoGetRowNo);
			// Double-clicking a row and pressing a key on a row each have their own handler,
			// separate from the Select button's.
			this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDblClick);
			this.grid.RowKeyDown += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowKeyDownEventArgs>(action.OnRowKeyDown);
			this.btnSelect.Click += new System.EventHandler(action.DoBtnSelectClick);
			this.btnSelectAll.Click += new System.EventHandler(action.DoBtnSelectAllClick);
			this.btnAdd.Click += new System.EventHandler(action.BtnAddClick);
			this.btnPreLevel.Click += new System.EventHandler(action.DoBtnPreLevelClick);
		}
		#endregion
	}
}
