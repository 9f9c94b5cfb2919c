/*
 * Binds the GP selector dialog's named layout controls to fields and routes their events to
 * GPSelectorAction. InitializeAction fetches every control by name first, then casts Action and
 * subscribes the form-loading, filter, tree, grid and button handlers. Most of these handlers are
 * inherited by GPSelectorAction from its base selector action. The add button goes to
 * GPSelectorAction's own DoBtnAddClick, which opens the entry editor and refreshes the grid. The
 * exit button is fetched but gets no handler here.
 */
namespace CommonClient.Selector
{
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;
    
    
    public class GPSelectorForm : Form
    {
        
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        
        /// <summary>
        /// Hidden field that DoBtnAddClick reads for the parID value, which it passes as the new
        /// entry's parent.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal Galbenia.Windows.Controls.Label lblClassPath;
        
        internal Galbenia.Windows.Controls.CheckBox chkMatch;
        
        internal Galbenia.Windows.Controls.SelectorEdit edtFilter;
        
        internal Galbenia.Windows.Controls.TreeView BaseInfoTree;
        
        internal Galbenia.Windows.Controls.CheckBox chkExpandAll;
        
        /// <summary>
        /// Grid whose selected row supplies the itypeid passed to the add editor.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        internal Galbenia.Windows.Controls.Button btnSelect;
        
        internal Galbenia.Windows.Controls.Button btnSelectAll;
        
        /// <summary>
        /// Its visibility is set by ShowBtnAdd in the action.
        /// </summary>
        internal Galbenia.Windows.Controls.Button btnAdd;
        
        internal Galbenia.Windows.Controls.Button btnPreLevel;
        
        internal Galbenia.Windows.Controls.Button btnExit;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.retRecords = base.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.lblClassPath = base.GetControl<Galbenia.Windows.Controls.Label>("lblClassPath");
            this.chkMatch = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkMatch");
            this.edtFilter = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtFilter");
            this.BaseInfoTree = base.GetControl<Galbenia.Windows.Controls.TreeView>("BaseInfoTree");
            this.chkExpandAll = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkExpandAll");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            this.btnSelect = base.GetControl<Galbenia.Windows.Controls.Button>("btnSelect");
            this.btnSelectAll = base.GetControl<Galbenia.Windows.Controls.Button>("btnSelectAll");
            this.btnAdd = base.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            this.btnPreLevel = base.GetControl<Galbenia.Windows.Controls.Button>("btnPreLevel");
            this.btnExit = base.GetControl<Galbenia.Windows.Controls.Button>("btnExit");
            // The cast throws InvalidCastException unless Action is a GPSelectorAction.
            CommonClient.Selector.GPSelectorAction action = ((CommonClient.Selector.GPSelectorAction)(this.Action));
            // Loading, loaded, the filter's Enter key and the filter's button each get their own
            // handler.
            this.Loading += new System.EventHandler(action.OnFormLoading);
            this.Loaded += new System.EventHandler(action.OnFormLoaded);
            this.edtFilter.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.EnterPressEventArgs>(action.DoTextEnterPress);
            this.edtFilter.ButtonClick += new System.EventHandler(action.DoBtnFilterClick);
            this.BaseInfoTree.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.OnTreeNodeRendering);
            this.BaseInfoTree.TreeNodeClick += new System.EventHandler(action.OnTVSelectionChanged);
            this.chkExpandAll.Click += new System.EventHandler(action.OnExpandAllClick);
            // The action handles grid row numbering, row double-clicks and row key presses.
            this.grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>(action.DoGetRowNo);
            this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDblClick);
            this.grid.RowKeyDown += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowKeyDownEventArgs>(action.OnRowKeyDown);
            this.btnSelect.Click += new System.EventHandler(action.DoBtnSelectClick);
            this.btnSelectAll.Click += new System.EventHandler(action.DoBtnSelectAllClick);
            // Add goes to DoBtnAddClick, which checks the account mode and the user's permission
            // before it opens the editor.
            this.btnAdd.Click += new System.EventHandler(action.DoBtnAddClick);
            this.btnPreLevel.Click += new System.EventHandler(action.DoBtnPreLevelClick);
        }
    }
}
