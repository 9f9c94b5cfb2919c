/*
 * Builds a selector form by looking up its named controls (hidden fields, label, checkboxes,
 * filter edit, tree, grid and buttons) and sending their events to handler methods on the form's
 * action object. InitializeAction first fills each field by control name, then subscribes handlers
 * from KSelectorAction; the form holds no other logic of its own.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;

namespace CommonClient.Selector
{
    public class KSelectorForm : Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// These references stay null until InitializeAction runs, and each name string there must
        /// match the name GetControl looks up.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Galbenia.Windows.Controls.Label lblClassPath;
        internal Galbenia.Windows.Controls.CheckBox chkMatch;
        internal Galbenia.Windows.Controls.SelectorEdit edtFilter;
        internal Galbenia.Windows.Controls.TreeView BaseInfoTree;
        internal Galbenia.Windows.Controls.CheckBox chkExpandAll;
        internal CMXWGrid grid;
        internal Galbenia.Windows.Controls.Button btnSelect;
        internal Galbenia.Windows.Controls.Button btnSelectAll;
        internal Galbenia.Windows.Controls.Button btnAdd;
        internal Galbenia.Windows.Controls.Button btnPreLevel;
        internal Galbenia.Windows.Controls.Button btnExit;

        public KSelectorForm()
        {
        }

        /// <summary>
        /// The attribute makes the debugger step over this method instead of stopping in it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            retRecords = GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            queryParams = GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            lblClassPath = GetControl<Galbenia.Windows.Controls.Label>("lblClassPath");
            chkMatch = GetControl<Galbenia.Windows.Controls.CheckBox>("chkMatch");
            edtFilter = GetControl<Galbenia.Windows.Controls.SelectorEdit>("edtFilter");
            BaseInfoTree = GetControl<Galbenia.Windows.Controls.TreeView>("BaseInfoTree");
            chkExpandAll = GetControl<Galbenia.Windows.Controls.CheckBox>("chkExpandAll");
            grid = GetControl<CMXWGrid>("grid");
            btnSelect = GetControl<Galbenia.Windows.Controls.Button>("btnSelect");
            btnSelectAll = GetControl<Galbenia.Windows.Controls.Button>("btnSelectAll");
            btnAdd = GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            btnPreLevel = GetControl<Galbenia.Windows.Controls.Button>("btnPreLevel");
            btnExit = GetControl<Galbenia.Windows.Controls.Button>("btnExit");

            // The cast requires Action to be a KSelectorAction; any other action type throws
            // InvalidCastException here, before any handler is attached.
            KSelectorAction action = (KSelectorAction)Action;
            // Subscriptions come after every lookup, so each one attaches to a control already
            // fetched; moved earlier, they would dereference null fields.
            Loading += action.OnFormLoading;
            Loaded += action.OnFormLoaded;
            // Pressing Enter in the filter edit and clicking its button go to two separate action
            // methods.
            edtFilter.EnterPress += action.DoTextEnterPress;
            edtFilter.ButtonClick += action.DoBtnFilterClick;
            BaseInfoTree.TreeNodeRendering += action.OnTreeNodeRendering;
            BaseInfoTree.TreeNodeClick += action.OnTVSelectionChanged;
            chkExpandAll.Click += action.OnExpandAllClick;
            grid.GetRowNo += action.DoGetRowNo;
            grid.RowDoubleClick += action.DoRowDblClick;
            grid.RowKeyDown += action.OnRowKeyDown;
            btnSelect.Click += action.DoBtnSelectClick;
            btnSelectAll.Click += action.DoBtnSelectAllClick;
            btnAdd.Click += action.BtnAddClick;
            btnPreLevel.Click += action.DoBtnPreLevelClick;
        }
    }
}
