/*
 * Binds a selector dialog's named controls to fields and routes their events to DSelectorAction.
 * InitializeAction fetches by name two hidden fields, a class path label, match and expand-all
 * checkboxes, a filter editor, a tree, a grid and five buttons. It then casts Action and
 * subscribes handlers for form loading and loaded, the filter, the tree, the grid rows and four of
 * the buttons. The exit button is fetched but gets no handler here.
 */
namespace CommonClient.Selector
{
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;
    
    
    public class DSelectorForm : Form
    {
        
        /// <summary>
        /// Hidden field from the layout; this form does not read or write it, and any use of it is
        /// left to the action.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        
        internal Galbenia.Windows.Controls.Label lblClassPath;
        
        internal Galbenia.Windows.Controls.CheckBox chkMatch;
        
        internal Galbenia.Windows.Controls.SelectorEdit edtFilter;
        
        internal Galbenia.Windows.Controls.TreeView BaseInfoTree;
        
        internal Galbenia.Windows.Controls.CheckBox chkExpandAll;
        
        /// <summary>
        /// The grid type comes from the CMControls namespace, not from the framework's own
        /// controls.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        internal Galbenia.Windows.Controls.Button btnSelect;
        
        internal Galbenia.Windows.Controls.Button btnSelectAll;
        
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
            // The filter editor raises two events, the Enter key and its button, and each has its
            // own handler.
            this.edtFilter = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtFilter");
            this.BaseInfoTree = base.GetControl<Galbenia.Windows.Controls.TreeView>("BaseInfoTree");
            this.chkExpandAll = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkExpandAll");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            this.btnSelect = base.GetControl<Galbenia.Windows.Controls.Button>("btnSelect");
            this.btnSelectAll = base.GetControl<Galbenia.Windows.Controls.Button>("btnSelectAll");
            this.btnAdd = base.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            this.btnPreLevel = base.GetControl<Galbenia.Windows.Controls.Button>("btnPreLevel");
            this.btnExit = base.GetControl<Galbenia.Windows.Controls.Button>("btnExit");
            // The cast throws InvalidCastException unless Action is a DSelectorAction; every
            // handler below is one of its methods.
            CommonClient.Selector.DSelectorAction action = ((CommonClient.Selector.DSelectorAction)(this.Action));
            // Both Loading and Loaded are hooked, each to a separate handler.
            this.Loading += new System.EventHandler(action.OnFormLoading);
            this.Loaded += new System.EventHandler(action.OnFormLoaded);
            this.edtFilter.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.EnterPressEventArgs>(action.DoTextEnterPress);
            this.edtFilter.ButtonClick += new System.EventHandler(action.DoBtnFilterClick);
            // Node rendering and node clicks on the tree go to the action, and so do clicks on the
            // expand-all checkbox.
            this.BaseInfoTree.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.OnTreeNodeRendering);
            this.BaseInfoTree.TreeNodeClick += new System.EventHandler(action.OnTVSelectionChanged);
            this.chkExpandAll.Click += new System.EventHandler(action.OnExpandAllClick);
            // Grid row numbering, row double-clicks and row key presses each go to their own
            // handler.
            this.grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>(action.DoGetRowNo);
            this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDblClick);
            this.grid.RowKeyDown += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowKeyDownEventArgs>(action.OnRowKeyDown);
            this.btnSelect.Click += new System.EventHandler(action.DoBtnSelectClick);
            this.btnSelectAll.Click += new System.EventHandler(action.DoBtnSelectAllClick);
            // The add button is wired to BtnAddClick.
            this.btnAdd.Click += new System.EventHandler(action.BtnAddClick);
            this.btnPreLevel.Click += new System.EventHandler(action.DoBtnPreLevelClick);
        }
    }
}
