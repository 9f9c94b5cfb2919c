/*
 * Connects the voucher-type selector's markup to typed fields and sends its events to
 * BillSelectorAction. InitializeAction finds each control by name, then casts Action and
 * subscribes handlers for form loading and loaded, the filter editor's Enter key and button, the
 * class tree's rendering and node clicks, and the expand-all check box. It also wires the grid's
 * row numbering, double-click and key presses, and the select, select-all, add and previous-level
 * buttons.
 */
using System;

namespace CommonClient.Selector
{        
    /// <summary>
    /// 凭证类型选择器界面
    /// </summary>
    public class BillSelectorForm : Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// These are hidden field controls, separate from the action's own retRecords list and
        /// queryParams members, which have the same names but are different types.
        /// </summary>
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
        #region - UI Field Initialization Code -
        /// <summary>
        /// The attribute lets a debugger set to Just My Code step over this wiring.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            // Each string must match the control's name in the selector markup loaded by
            // BillSelectorAction.CreateForm.
            retRecords = base.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            lblClassPath = base.GetControl<Galbenia.Windows.Controls.Label>("lblClassPath");
            chkMatch = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkMatch");
            edtFilter = base.GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtFilter");
            BaseInfoTree = base.GetControl<Galbenia.Windows.Controls.TreeView>("BaseInfoTree");
            chkExpandAll = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkExpandAll");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            btnSelect = base.GetControl<Galbenia.Windows.Controls.Button>("btnSelect");
            btnSelectAll = base.GetControl<Galbenia.Windows.Controls.Button>("btnSelectAll");
            btnAdd = base.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            btnPreLevel = base.GetControl<Galbenia.Windows.Controls.Button>("btnPreLevel");
            btnExit = base.GetControl<Galbenia.Windows.Controls.Button>("btnExit");
            // Assumes the form was created with a BillSelectorAction as its Action; any other
            // action type makes this cast throw.
            BillSelectorAction action = (BillSelectorAction)Action;
            base.Loading += new System.EventHandler(action.OnFormLoading);
            base.Loaded += new System.EventHandler(action.OnFormLoaded);
            edtFilter.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.EnterPressEventArgs>(action.DoTextEnterPress);
            edtFilter.ButtonClick += new System.EventHandler(action.DoBtnFilterClick);
            BaseInfoTree.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.OnTreeNodeRendering);
            // Tree node clicks, not a selection-changed event, drive OnTVSelectionChanged.
            BaseInfoTree.TreeNodeClick += new System.EventHandler(action.OnTVSelectionChanged);
            chkExpandAll.Click += new System.EventHandler(action.OnExpandAllClick);
            grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>(action.DoGetRowNo);
            // A double-click either refreshes the grid with the row's children or returns the row
            // as the single result, depending on the action's CheckSonnum test.
            grid.RowDoubleClick += new System.EventHandler(action.DoRowDblClick);
            grid.RowKeyDown += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowKeyDownEventArgs>(action.OnRowKeyDown);
            btnSelect.Click += new System.EventHandler(action.DoBtnSelectClick);
            btnSelectAll.Click += new System.EventHandler(action.DoBtnSelectAllClick);
            btnAdd.Click += new System.EventHandler(action.DoBtnAddClick);
            btnPreLevel.Click += new System.EventHandler(action.DoBtnPreLevelClick);
        }
        #endregion
    }
}
