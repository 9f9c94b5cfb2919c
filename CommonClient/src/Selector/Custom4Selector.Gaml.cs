/*
 * Binds the custom-4 selector form's controls, looked up by name from the loaded GAML, to fields,
 * then routes their events to Custom4SelectorAction. The form only holds control references; every
 * behaviour sits in the action's handlers.
 */
using System;

using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

using GCSG = Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
    public partial class Custom4SelectorForm : Form
    {
        public Custom4SelectorForm()
        {
        }
    }

    partial class Custom4SelectorForm
    {
        internal HiddenField retRecords;
        internal HiddenField queryParams;
        internal Label lblClassPath;
        internal CheckBox chkMatch;
        internal SelectorEdit edtFilter;
        internal TreeView BaseInfoTree;
        internal CheckBox chkExpandAll;
        internal GCSG.CMXWGrid grid;
        internal Button btnSelect;
        internal Button btnSelectAll;
        internal Button btnAdd;
        internal Button btnPreLevel;
        internal Button btnExit;
        /// <summary>
        /// Each GetControl lookup uses the control name given in the GAML. The fields must be
        /// assigned before the handlers below are attached, because the attachments go through
        /// them.
        /// </summary>
        protected override void InitializeAction()
        {
            this.retRecords = this.GetControl<HiddenField>("retRecords");
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.lblClassPath = this.GetControl<Label>("lblClassPath");
            this.chkMatch = this.GetControl<CheckBox>("chkMatch");
            this.edtFilter = this.GetControl<SelectorEdit>("edtFilter");
            this.BaseInfoTree = this.GetControl<TreeView>("BaseInfoTree");
            this.chkExpandAll = this.GetControl<CheckBox>("chkExpandAll");
            this.grid = this.GetControl<GCSG.CMXWGrid>("grid");
            this.btnSelect = this.GetControl<Button>("btnSelect");
            this.btnSelectAll = this.GetControl<Button>("btnSelectAll");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnPreLevel = this.GetControl<Button>("btnPreLevel");
            this.btnExit = this.GetControl<Button>("btnExit");
            // The cast requires the form's action to be a Custom4SelectorAction. The form's
            // Loading and Loaded events go to the action's overrides.
            Custom4SelectorAction action = (Custom4SelectorAction)base.Action;
            base.Loading += new EventHandler(action.OnFormLoading);
            base.Loaded += new EventHandler(action.OnFormLoaded);
            // Pressing Enter in the filter box and clicking its button are handled by two separate
            // action methods.
            this.edtFilter.EnterPress += new EventHandler<EnterPressEventArgs>(action.DoTextEnterPress);
            this.edtFilter.ButtonClick += new EventHandler(action.DoBtnFilterClick);
            this.BaseInfoTree.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(action.OnTreeNodeRendering);
            this.BaseInfoTree.TreeNodeClick += new EventHandler(action.OnTVSelectionChanged);
            this.chkExpandAll.Click += new EventHandler(action.OnExpandAllClick);
            // The grid asks the action for row numbers and forwards double-clicks and key presses
            // on rows.
            this.grid.GetRowNo += new EventHandler<DataGridGetRowNoEventArgs>(action.DoGetRowNo);
            this.grid.RowDoubleClick += new EventHandler(action.DoRowDblClick);
            this.grid.RowKeyDown += new EventHandler<DataGridRowKeyDownEventArgs>(action.OnRowKeyDown);
            // Select and Select All confirm the choice, Add opens the editor, and the
            // previous-level button moves up the class tree.
            this.btnSelect.Click += new EventHandler(action.DoBtnSelectClick);
            this.btnSelectAll.Click += new EventHandler(action.DoBtnSelectAllClick);
            this.btnAdd.Click += new EventHandler(action.BtnAddClick);
            this.btnPreLevel.Click += new EventHandler(action.DoBtnPreLevelClick);
        }

    }
}
