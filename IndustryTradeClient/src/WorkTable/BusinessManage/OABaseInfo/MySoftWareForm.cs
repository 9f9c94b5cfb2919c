/*
 * Collects a grid and four buttons from the form and forwards their events to a MySoftWareAction,
 * which carries all the behaviour. The form's Action must be a MySoftWareAction, or the cast
 * throws before any handler is attached.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo;

namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo
{
    public class MySoftWareForm : Form
    {
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal Button btnAdd;
        internal Button btnModify;
        internal Button btnDelete;
        internal Button btnCancel;

        protected override void InitializeAction()
        {
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            this.btnAdd = base.GetControl<Button>("btnAdd");
            this.btnModify = base.GetControl<Button>("btnModify");
            this.btnDelete = base.GetControl<Button>("btnDelete");
            this.btnCancel = base.GetControl<Button>("btnCancel");
            MySoftWareAction _action = (MySoftWareAction)this.Action;
            // Row double-clicks go to OnRowDblClick, which is a different handler from DoModify,
            // the one btnModify uses.
            this.grid.RowDoubleClick += _action.OnRowDblClick;
            this.btnAdd.Click += _action.DoAdd;
            this.btnModify.Click += _action.DoModify;
            this.btnDelete.Click += _action.DoDelete;
            this.btnCancel.Click += _action.DoClose;
        }
    }
}
