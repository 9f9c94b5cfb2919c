/*
 * Binds the controls of a tree-and-grid selector layout by name and routes their events to
 * TISelectorAction. The filter box, class tree, expand-all box, grid and buttons each send their
 * events to that action. Hidden fields carry the query parameters and the returned records.
 */
using System;
using System.Windows;
using System.Windows.Browser;

using System.Xml.Serialization;

using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;

using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
namespace CommonClient.Selector
{
    public class TISelectorForm : Form
    {
        /// <summary>
        /// Hidden fields for the returned records and the query parameters; the form itself only
        /// looks them up.
        /// </summary>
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

        /// <summary>
        /// Fields are looked up before any subscription, since each handler is attached to one of
        /// them.
        /// </summary>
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

            // The cast requires this form's Action to be a TISelectorAction.
            TISelectorAction action = (TISelectorAction)Action;
            // Both the Loading and the Loaded events are handled, each by its own method.
            Loaded += new EventHandler(action.OnFormLoaded);
            Loading += new EventHandler(action.OnFormLoading);
            // The filter edit reacts both to Enter and to its button.
            edtFilter.EnterPress += new EventHandler<EnterPressEventArgs>(action.DoTextEnterPress);
            edtFilter.ButtonClick += new EventHandler(action.DoBtnFilterClick);
            // The tree raises one event per rendered node and another when a node is clicked.
            BaseInfoTree.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(action.OnTreeNodeRendering);
            BaseInfoTree.TreeNodeClick += new EventHandler(action.OnTVSelectionChanged);
            chkExpandAll.Click += new EventHandler(action.OnExpandAllClick);
            // The grid asks the action for row numbers and notifies it before binding data,
            // besides row double-clicks and key presses.
            grid.GetRowNo += new EventHandler<DataGridGetRowNoEventArgs>(action.DoGetRowNo);
            grid.RowDoubleClick += new EventHandler(action.DoRowDblClick);
            grid.RowKeyDown += new EventHandler<DataGridRowKeyDownEventArgs>(action.OnRowKeyDown);
            grid.BeforeDataBind += new EventHandler(action.DoBeforeDataBind);
            // Button handlers wired here: select, select all, add and previous level. btnExit is
            // looked up but has no handler attached in this method.
            btnSelect.Click += new EventHandler(action.DoBtnSelectClick);
            btnSelectAll.Click += new EventHandler(action.DoBtnSelectAllClick);
            btnAdd.Click += new EventHandler(action.DoBtnAddClick);
            btnPreLevel.Click += new EventHandler(action.DoBtnPreLevelClick);
        }

        public TISelectorForm()
        {
        }
    }
}
