/*
 * Setup looks up a user tree, a grid with five check-box columns, a popup menu with eight command
 * items, four buttons, a label and two hidden fields by name. It then attaches handlers from an
 * AnnouncementRightAction to the form's Loaded event, the button clicks, the tree's rendering and
 * selection events, the grid's BeforeDataBind, the menu's Opening and item clicks, and each
 * column's Change event. Every subscription depends on the lookups above it, so the two blocks
 * must keep this order.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Carpa;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    /// <summary>
    /// 表单窗口
    /// </summary>
    public class AnnouncementRightForm : Form
    {
        internal HiddenField currOperatorId;
        internal HiddenField hfManagerID;
        internal Button newAddGroup;
        internal Button newAddUser;
        internal Button allSelect;
        internal Button exitForm;
        internal Label lbLeft;
        internal TreeView userTree;
        internal XWGrid grid;
        internal PopupMenu groupMenu;
        internal MenuItem modifyGroup;
        internal MenuItem deleteGroup;
        internal MenuItem copyGroup;
        internal MenuItem modifyUser;
        internal MenuItem deleteUser;
        internal MenuItem setGroup;
        internal MenuItem clearPassword;
        internal MenuItem setManager;
        protected override void InitializeAction()
        {
            // 获取由 XAML 解析器创建的内部控件的实例
            
            this.currOperatorId = base.GetControl<HiddenField>("currOperatorId");
            this.hfManagerID = base.GetControl<HiddenField>("hfManagerID");
            this.newAddGroup = base.GetControl<Button>("newAddGroup");
            this.newAddUser = base.GetControl<Button>("newAddUser");
            this.allSelect = base.GetControl<Button>("allSelect");
            this.exitForm = base.GetControl<Button>("exitForm");
            this.lbLeft = base.GetControl<Label>("lbLeft");
            this.userTree = base.GetControl<TreeView>("userTree");
            this.grid = base.GetControl<XWGrid>("grid");
            this.groupMenu = base.GetControl<PopupMenu>("groupMenu");
            this.modifyGroup = base.GetControl<MenuItem>("modifyGroup");
            this.deleteGroup = base.GetControl<MenuItem>("deleteGroup");
            this.copyGroup = base.GetControl<MenuItem>("copyGroup");
            this.modifyUser = base.GetControl<MenuItem>("modifyUser");
            this.deleteUser = base.GetControl<MenuItem>("deleteUser");
            this.setGroup = base.GetControl<MenuItem>("setGroup");
            this.clearPassword = base.GetControl<MenuItem>("clearPassword");
            this.setManager = base.GetControl<MenuItem>("setManager");
            // The five check-box columns are looked up under composite names and kept only in
            // locals. They are fetched here just so their Change events can be attached below.
            CheckBoxColumn checkBoxColumn1 = base.GetControl<CheckBoxColumn>("__卍grid卍checkBoxColumn1");
            CheckBoxColumn checkBoxColumn2 = base.GetControl<CheckBoxColumn>("__卍grid卍checkBoxColumn2");
            CheckBoxColumn checkBoxColumn3 = base.GetControl<CheckBoxColumn>("__卍grid卍checkBoxColumn3");
            CheckBoxColumn checkBoxColumn4 = base.GetControl<CheckBoxColumn>("__卍grid卍checkBoxColumn4");
            CheckBoxColumn checkBoxColumn5 = base.GetControl<CheckBoxColumn>("__卍grid卍checkBoxColumn5");

            // 为内部控件设置事件或操作的绑定
            AnnouncementRightAction action = this.Action as AnnouncementRightAction;
            this.Loaded += new EventHandler(action.DoLoaded);
            this.newAddGroup.Click += new EventHandler(action.OnNewGroupClick);
            this.newAddUser.Click += new EventHandler(action.OnNewUserClick);
            this.allSelect.Click += new EventHandler(action.OnAllClick);
            this.exitForm.Click += new EventHandler(action.OnExitFormClick);
            // TreeNodeRendering takes the generic EventHandler<TreeNodeRenderingEventArgs>, so
            // OnUserTreeNodeRendering receives node-specific arguments rather than plain
            // EventArgs.
            this.userTree.TreeNodeRendering += new EventHandler<TreeNodeRenderingEventArgs>(action.OnUserTreeNodeRendering);
            this.userTree.SelectionChanged += new EventHandler(action.OnTvLeftChanged);
            this.grid.BeforeDataBind += new EventHandler(action.DoBeforeDataBind);
            // groupMenu's Opening goes to its own handler, separate from the eight item click
            // handlers that follow.
            this.groupMenu.Opening += new EventHandler(action.groupMenu_OnOpening);
            this.modifyGroup.Click += new EventHandler(action.OnModifyGroup);
            this.deleteGroup.Click += new EventHandler(action.OnDeleteGroup);
            this.copyGroup.Click += new EventHandler(action.OnCopyGroup);
            this.modifyUser.Click += new EventHandler(action.OnModifyUser);
            this.deleteUser.Click += new EventHandler(action.OnDeleteUser);
            this.setGroup.Click += new EventHandler(action.OnSetGroup);
            this.clearPassword.Click += new EventHandler(action.OnClearPassword);
            this.setManager.Click += new EventHandler(action.OnSetManager);
            // Only the column named with checkBoxColumn1 goes to BatchChangeBBSRight, while
            // columns two to five share ChangeBBSRight. The choice is tied to the lookup names, so
            // renaming or swapping those column names changes which column triggers the batch
            // handler.
            checkBoxColumn1.Change += new EventHandler<ColumnChangeEventArgs>(action.BatchChangeBBSRight);
            checkBoxColumn2.Change += new EventHandler<ColumnChangeEventArgs>(action.ChangeBBSRight);
            checkBoxColumn3.Change += new EventHandler<ColumnChangeEventArgs>(action.ChangeBBSRight);
            checkBoxColumn4.Change += new EventHandler<ColumnChangeEventArgs>(action.ChangeBBSRight);
            checkBoxColumn5.Change += new EventHandler<ColumnChangeEventArgs>(action.ChangeBBSRight);
        }
    }
}
