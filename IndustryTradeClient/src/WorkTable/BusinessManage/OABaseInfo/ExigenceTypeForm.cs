/*
 * Binds a type-maintenance dialog to ExigenceTypeAction. A hidden field named retRecords, the grid
 * and four buttons are fetched by name. The grid double-click and the add, modify, delete and
 * cancel buttons are then routed to the action. retRecords gets no subscription and is reached
 * through its internal field.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo {
    using System;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Windows;
    
    
    public class ExigenceTypeForm : Form {
        internal HiddenField retRecords;

        internal CMXWGrid grid;

        internal Button btnAddType;

        internal Button btnModifyType;

        internal Button btnDeleteType;

        internal Button btnCancel;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.retRecords = base.GetControl<HiddenField>("retRecords");
            this.grid = base.GetControl<CMXWGrid>("grid");
            this.btnAddType = base.GetControl<Button>("btnAddType");
            this.btnModifyType = base.GetControl<Button>("btnModifyType");
            this.btnDeleteType = base.GetControl<Button>("btnDeleteType");
            this.btnCancel = base.GetControl<Button>("btnCancel");
            ExigenceTypeAction action = (ExigenceTypeAction)(this.Action);
            // Double-clicking a row goes to OnRowDblClick, a handler separate from DoModifyType,
            // so editing one does not change the other.
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDblClick);
            this.btnAddType.Click += new System.EventHandler(action.DoAddType);
            this.btnModifyType.Click += new System.EventHandler(action.DoModifyType);
            this.btnDeleteType.Click += new System.EventHandler(action.DoDeleteType);
            // btnCancel routes to DoCloseCheck, so cancelling passes through that action method.
            this.btnCancel.Click += new System.EventHandler(action.DoCloseCheck);
        }
    }
}
