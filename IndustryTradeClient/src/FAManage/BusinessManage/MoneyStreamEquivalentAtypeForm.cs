/*
 * Wires a two-grid selection dialog to a MoneyStreamEquivalentAtypeAction. The main grid forwards
 * key presses, row-number requests and row double-clicks, its multi-select column forwards check
 * changes, and the OK, previous and close buttons forward clicks. Control fields are filled first
 * because the subscriptions below read them.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class MoneyStreamEquivalentAtypeForm : Form
    {
        internal CMXWGrid MainGrid;
        internal CMXWGrid gridSelect;
        internal Button btnOK;
        internal Button btnPrev;
        internal CancelButton btnClose;

        protected override void InitializeAction()
        {
            this.MainGrid = this.GetControl<CMXWGrid>("MainGrid");
            // The multi-select column is fetched by its generated name and kept local, since only
            // its Change event is needed here.
            MultiSelectColumn selectColumn = this.GetControl<MultiSelectColumn>("__卍MainGrid卍multiSelectColumn1");
            this.gridSelect = this.GetControl<CMXWGrid>("gridSelect");
            this.btnOK = this.GetControl<Button>("btnOK");
            this.btnPrev = this.GetControl<Button>("btnPrev");
            this.btnClose = this.GetControl<CancelButton>("btnClose");
            // The cast throws InvalidCastException if the form's Action is some other type, so
            // this form must be paired with this action.
            MoneyStreamEquivalentAtypeAction act = (MoneyStreamEquivalentAtypeAction)this.Action;
            this.MainGrid.KeyDown += new KeyEventHandler(act.doKeyDown);
            this.MainGrid.GetRowNo += new EventHandler<DataGridGetRowNoEventArgs>(act.DoGetRowNo);
            this.MainGrid.RowDoubleClick += new EventHandler(act.DoRowDblClick);
            selectColumn.Change += new EventHandler<ColumnChangeEventArgs>(act.DoSelectChange);
            this.btnOK.Click += new EventHandler(act.DobtnOkClick);
            this.btnPrev.Click += new EventHandler(act.DobtnPrevClick);
            this.btnClose.Click += new EventHandler(act.DobtnCloseClick);
        }
    }
}
