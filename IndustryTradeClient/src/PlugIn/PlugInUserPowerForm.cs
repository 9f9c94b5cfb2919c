/*
 * Binds a user and permission management form to its controller object. InitializeAction resolves
 * hidden fields, buttons, two trees, two data grids and a popup menu by name. It also fetches one
 * checkbox column from each grid, then casts Action to PlugInUserPowerAction and routes every
 * click, selection, rendering and menu event to it. Each control is looked up before its handler
 * is attached.
 */
namespace IndustryTradeClient.PlugIn
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using System.Windows.Browser;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;


    public class PlugInUserPowerForm : Form
    {
        /// <summary>
        /// Hidden fields hold values with no visible control; this method only looks them up and
        /// attaches nothing to them.
        /// </summary>
        internal HiddenField currOperatorId;
        internal HiddenField hfManagerID;
        internal Galbenia.Windows.Controls.Button newAddGroup;
        internal Galbenia.Windows.Controls.Button newAddUser;
        internal Galbenia.Windows.Controls.Button allSelect;
        internal Galbenia.Windows.Controls.Button allClear;
        internal Galbenia.Windows.Controls.Button help;
        internal Galbenia.Windows.Controls.Button exitForm;
        internal Label lbLeft;
        internal Label lbRight;
        /// <summary>
        /// Two trees and two grids; selection changes in the trees and in rightGrid, plus
        /// double-clicks on each grid's checkbox column, all go to the action.
        /// </summary>
        internal TreeView userTree;
        internal TreeView moduleTree;
        internal DataGrid rightGrid;
        internal DataGrid listRightGrid;
        /// <summary>
        /// One popup menu whose Opening event and item clicks are all handled by the action.
        /// </summary>
        internal PopupMenu groupMenu;
        internal MenuItem modifyGroup;
        internal MenuItem deleteGroup;
        internal MenuItem copyGroup;
        internal MenuItem modifyUser;
        internal MenuItem deleteUser;
        internal MenuItem setGroup;
        internal MenuItem clearPassword;
        internal MenuItem setManager;

        /// <summary>
        /// Left empty: the controls are only resolved later, in InitializeAction.
        /// </summary>
        public PlugInUserPowerForm()
        {
        }

        protected override void InitializeAction()
        {
            currOperatorId = GetControl<HiddenField>("currOperatorId");
            hfManagerID = GetControl<HiddenField>("hfManagerID");
            newAddGroup = GetControl<Galbenia.Windows.Controls.Button>("newAddGroup");
            newAddUser = GetControl<Galbenia.Windows.Controls.Button>("newAddUser");
            allSelect = GetControl<Galbenia.Windows.Controls.Button>("allSelect");
            allClear = GetControl<Galbenia.Windows.Controls.Button>("allClear");
            help = GetControl<Galbenia.Windows.Controls.Button>("help");
            exitForm = GetControl<Galbenia.Windows.Controls.Button>("exitForm");
            lbLeft = GetControl<Label>("lbLeft");
            lbRight = GetControl<Label>("lbRight");
            userTree = GetControl<TreeView>("userTree");
            moduleTree = GetControl<TreeView>("moduleTree");
            rightGrid = GetControl<DataGrid>("rightGrid");
            // The checkbox column is fetched with its own composite key string and kept only in a
            // local variable. It is needed here just to attach its DoubleClick handler, not as a
            // field.
            CheckBoxColumn rightCheckColumn = GetControl<CheckBoxColumn>("__卍rightGrid卍checkBoxColumn1");
            listRightGrid = GetControl<DataGrid>("listRightGrid");
            CheckBoxColumn listRightCheckColumn = GetControl<CheckBoxColumn>("__卍listRightGrid卍checkBoxColumn1");
            groupMenu = GetControl<PopupMenu>("groupMenu");
            modifyGroup = GetControl<MenuItem>("modifyGroup");
            deleteGroup = GetControl<MenuItem>("deleteGroup");
            copyGroup = GetControl<MenuItem>("copyGroup");
            modifyUser = GetControl<MenuItem>("modifyUser");
            deleteUser = GetControl<MenuItem>("deleteUser");
            setGroup = GetControl<MenuItem>("setGroup");
            clearPassword = GetControl<MenuItem>("clearPassword");
            setManager = GetControl<MenuItem>("setManager");

            // The explicit cast throws InvalidCastException unless Action is a
            // PlugInUserPowerAction.
            PlugInUserPowerAction action = (PlugInUserPowerAction)base.Action;
            Loaded += action.DoLoaded;
            newAddGroup.Click += action.OnNewGroupClick;
            newAddUser.Click += action.OnNewUserClick;
            allSelect.Click += action.OnAllClick;
            allClear.Click += action.OnClearClick;
            help.Click += action.DoHelpClick;
            exitForm.Click += action.OnExitFormClick;
            // TreeNodeRendering lets the action shape each node as it is drawn, and
            // SelectionChanged reports which node the user picked.
            userTree.TreeNodeRendering += action.OnUserTreeNodeRendering;
            userTree.SelectionChanged += action.OnTvLeftChanged;
            moduleTree.TreeNodeRendering += action.onModuleNodeRendering;
            moduleTree.SelectionChanged += action.OnTvRightChanged;
            rightGrid.SelectionChanged += action.OnGridTopChanged;
            rightCheckColumn.DoubleClick += action.OnRightGridDoubleClick;
            listRightCheckColumn.DoubleClick += action.OnListRightDoubleClick;
            // Opening fires before the menu is shown, so the action can adjust the items before
            // the user sees them.
            groupMenu.Opening += action.groupMenu_OnOpening;
            // Each menu item has its own Click handler on the action.
            modifyGroup.Click += action.OnModifyGroup;
            deleteGroup.Click += action.OnDeleteGroup;
            copyGroup.Click += action.OnCopyGroup;
            modifyUser.Click += action.OnModifyUser;
            deleteUser.Click += action.OnDeleteUser;
            setGroup.Click += action.OnSetGroup;
            clearPassword.Click += action.OnClearPassword;
            setManager.Click += action.OnSetManager;
        }
    }
}
