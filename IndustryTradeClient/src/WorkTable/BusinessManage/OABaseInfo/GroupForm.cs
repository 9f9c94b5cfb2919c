/*
 * Binds the group management form's controls to GroupAction. InitializeAction looks up each
 * control by name and casts the form's action to GroupAction. It then subscribes that action's
 * handlers to the button clicks, the group list's click and change events, and the grid's
 * ConfigResetted event. The hidden retRecords field is fetched but gets no handler here.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    public class GroupForm : Form
    {
        internal HiddenField retRecords;
        internal CMToolButton btnSelect;
        internal CMToolButton btnAddGroup;
        internal CMToolButton btnModifyGroup;
        internal CMToolButton btnDeleteGroup;
        internal CMToolButton btnAdd;
        internal CMToolButton btnDelete;
        internal CMToolButton btnCancel;
        internal ListBox lblGroup;
        internal CMXWGrid grid;

        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            // All lookups run before any subscription, because each += needs its field already
            // assigned.
            this.retRecords = base.GetControl<HiddenField>("retRecords");
            this.btnSelect = base.GetControl<CMToolButton>("btnSelect");
            this.btnAddGroup = base.GetControl<CMToolButton>("btnAddGroup");
            this.btnModifyGroup = base.GetControl<CMToolButton>("btnModifyGroup");
            this.btnDeleteGroup = base.GetControl<CMToolButton>("btnDeleteGroup");
            this.btnAdd = base.GetControl<CMToolButton>("btnAdd");
            this.btnDelete = base.GetControl<CMToolButton>("btnDelete");
            this.btnCancel = base.GetControl<CMToolButton>("btnCancel");
            this.lblGroup = base.GetControl<ListBox>("lblGroup");
            this.grid = base.GetControl<CMXWGrid>("grid");
            // Throws InvalidCastException if the form's action is not a GroupAction.
            GroupAction action = (GroupAction) base.Action;
            this.btnSelect.Click += new EventHandler(action.DoSelectClick);
            this.btnAddGroup.Click += new EventHandler(action.DoAddGroup);
            this.btnModifyGroup.Click += new EventHandler(action.DoModifyGroup);
            this.btnDeleteGroup.Click += new EventHandler(action.DoDeleteGroup);
            this.btnAdd.Click += new EventHandler(action.DoAdd);
            this.btnDelete.Click += new EventHandler(action.DoDelete);
            // Cancel is routed to DoCloseCheck rather than to a plain close handler.
            this.btnCancel.Click += new EventHandler(action.DoCloseCheck);
            // The control named lblGroup is a ListBox that feeds two handlers: lstClick on click
            // and DoAbsTypeOnChange on change.
            this.lblGroup.Click += new EventHandler(action.lstClick);
            this.lblGroup.Change += new EventHandler(action.DoAbsTypeOnChange);
            // ConfigResetted takes the generic EventHandler<EventArgs>, unlike the other events
            // here.
            this.grid.ConfigResetted += new EventHandler<EventArgs>(action.OnConfigResetted);
        }
    }
}
