/*
 * Binds the rights-setting form's named controls to internal fields and subscribes their events to
 * a SetRightAction. It also subscribes the form's own Loaded event, the only handler here attached
 * to the form rather than to a control. The action receives selection changes from two tree views
 * and a grid, node rendering from both trees, and double-clicks from one checkbox column per grid.
 * It also receives key input from a text edit plus clicks from a search button, six form buttons
 * and a popup menu's items.
 */
namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    using Galbenia.Windows.Controls;
    using System;
    using System.Diagnostics;

    public class SetRightForm : Form
    {
        /// <summary>
        /// currOperatorId, hfManagerID, lbLeft and lbRight are only looked up; no event of theirs
        /// is subscribed.
        /// </summary>
        internal HiddenField currOperatorId;
        internal HiddenField hfManagerID;
        internal Button newAddGroup;
        internal Button newAddUser;
        internal Button allSelect;
        internal Button allClear;
        internal Button help;
        internal Button exitForm;
        internal Label lbLeft;
        internal Label lbRight;
        internal TextEdit edtLoaction;
        internal SpeedButton btnSearch;
        internal TreeView userTree;
        internal TreeView moduleTree;
        internal DataGrid rightGrid;
        internal DataGrid listRightGrid;
        internal PopupMenu groupMenu;
        internal MenuItem modifyGroup;
        internal MenuItem deleteGroup;
        internal MenuItem copyGroup;
        internal MenuItem modifyUser;
        internal MenuItem deleteUser;
        internal MenuItem setGroup;
        internal MenuItem clearPassword;
        internal MenuItem setManager;

        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.currOperatorId = base.GetControl<HiddenField>("currOperatorId");
            this.hfManagerID = base.GetControl<HiddenField>("hfManagerID");
            this.newAddGroup = base.GetControl<Button>("newAddGroup");
            this.newAddUser = base.GetControl<Button>("newAddUser");
            this.allSelect = base.GetControl<Button>("allSelect");
            this.allClear = base.GetControl<Button>("allClear");
            this.help = base.GetControl<Button>("help");
            this.exitForm = base.GetControl<Button>("exitForm");
            this.lbLeft = base.GetControl<Label>("lbLeft");
            this.lbRight = base.GetControl<Label>("lbRight");
            this.edtLoaction = base.GetControl<TextEdit>("edtLoaction");
            this.btnSearch = base.GetControl<SpeedButton>("btnSearch");
            this.userTree = base.GetControl<TreeView>("userTree");
            this.moduleTree = base.GetControl<TreeView>("moduleTree");
            this.rightGrid = base.GetControl<DataGrid>("rightGrid");
            // Each checkbox column is fetched with a key that includes its grid's name. The
            // columns are kept only as locals, since only the DoubleClick subscriptions below use
            // them.
            CheckBoxColumn column = base.GetControl<CheckBoxColumn>("__卍rightGrid卍checkBoxColumn1");
            // listRightGrid gets no grid-level handler; only its checkbox column's DoubleClick is
            // subscribed, unlike rightGrid, which also subscribes SelectionChanged.
            this.listRightGrid = base.GetControl<DataGrid>("listRightGrid");
            CheckBoxColumn column2 = base.GetControl<CheckBoxColumn>("__卍listRightGrid卍checkBoxColumn1");
            this.groupMenu = base.GetControl<PopupMenu>("groupMenu");
            this.modifyGroup = base.GetControl<MenuItem>("modifyGroup");
            this.deleteGroup = base.GetControl<MenuItem>("deleteGroup");
            this.copyGroup = base.GetControl<MenuItem>("copyGroup");
            this.modifyUser = base.GetControl<MenuItem>("modifyUser");
            this.deleteUser = base.GetControl<MenuItem>("deleteUser");
            this.setGroup = base.GetControl<MenuItem>("setGroup");
            this.clearPassword = base.GetControl<MenuItem>("clearPassword");
            this.setManager = base.GetControl<MenuItem>("setManager");
            // The cast throws InvalidCastException unless the form's Action is a SetRightAction,
            // and all handlers below belong to that one instance.
            SetRightAction action = (SetRightAction) base.Action;
            // Loaded is subscribed on the form itself through base, so DoLoaded is tied to the
            // form as a whole rather than to any single control.
            base.Loaded += new EventHandler(action.DoLoaded);
            this.newAddGroup.Click += new EventHandler(action.OnNewGroupClick);
            this.newAddUser.Click += new EventHandler(action.OnNewUserClick);
            this.allSelect.Click += new EventHandler(action.OnAllClick);
            this.allClear.Click += new EventHandler(action.OnClearClick);
            this.help.Click += new EventHandler(action.DoHelpClick);
            this.exitForm.Click += new EventHandler(action.OnExitFormClick);
            // The KeyDown handler takes System.Windows.Input.KeyEventArgs, written out in full. It
            // is subscribed alongside btnSearch's separate Click handler.
            this.edtLoaction.KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(action.edtLoaction_KeyDown);
            this.btnSearch.Click += new EventHandler(action.btnSearch_Click);
            // Node rendering and selection are handled per tree: userTree uses the Left handler
            // and moduleTree the Right one, and no handler is shared between the trees.
            this.userTree.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(action.OnUserTreeNodeRendering);
            this.userTree.SelectionChanged += new EventHandler(action.OnTvLeftChanged);
            this.moduleTree.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(action.onModuleNodeRendering);
            this.moduleTree.SelectionChanged += new EventHandler(action.OnTvRightChanged);
            this.rightGrid.SelectionChanged += new EventHandler(action.OnGridTopChanged);
            column.DoubleClick += new EventHandler(action.OnRightGridDoubleClick);
            column2.DoubleClick += new EventHandler(action.OnListRightDoubleClick);
            // groupMenu has a single Opening handler, while each of its eight items gets its own
            // Click handler.
            this.groupMenu.Opening += new EventHandler(action.groupMenu_OnOpening);
            this.modifyGroup.Click += new EventHandler(action.OnModifyGroup);
            this.deleteGroup.Click += new EventHandler(action.OnDeleteGroup);
            this.copyGroup.Click += new EventHandler(action.OnCopyGroup);
            this.modifyUser.Click += new EventHandler(action.OnModifyUser);
            this.deleteUser.Click += new EventHandler(action.OnDeleteUser);
            this.setGroup.Click += new EventHandler(action.OnSetGroup);
            this.clearPassword.Click += new EventHandler(action.OnClearPassword);
            this.setManager.Click += new EventHandler(action.OnSetManager);
        }
    }
}
