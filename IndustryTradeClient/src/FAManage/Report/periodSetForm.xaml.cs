/*
 * Wires the period-setting form to PeriodSetAction. InitializeAction binds the month drop-down,
 * the left tree, the grid, the buttons, the popup menu and its three items by name, plus two grid
 * date columns held only in locals. It then sends these events to the action: form load and
 * closing, month change, tree selection, and grid cell rendering and edit start. It also sends
 * both columns' date changes, the two button clicks, the menu's opening and each menu item's
 * click. Fields must be bound before subscription, as += on a null field throws
 * NullReferenceException.
 */
using System.ComponentModel;
namespace IndustryTradeClient.FAManage.Report
{
    using System;
    using System.Windows;
    using Galbenia.Windows.Controls;

    public class PeriodSetForm : Form
    {
        internal DropDownEdit edtMonth;
        internal TreeView tvLeft;
        internal XWGrid grid;
        internal Button btnAdd;
        internal Button btnOK;
        internal PopupMenu popmenu;
        internal MenuItem miAdd;
        internal MenuItem miAddPre;
        internal MenuItem miDelete;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.edtMonth = this.GetControl<DropDownEdit>("edtMonth");
            this.tvLeft = this.GetControl<TreeView>("tvLeft");
            this.grid = this.GetControl<XWGrid>("grid");
            // The date columns are fetched by their full registered names and kept only in locals.
            // The form keeps no field for them, and their Change subscriptions below are the only
            // use.
            Galbenia.Windows.Controls.DateColumn dc1 = this.GetControl<Galbenia.Windows.Controls.DateColumn>("__卍grid卍dateColumn1");
            Galbenia.Windows.Controls.DateColumn dc2 = this.GetControl<Galbenia.Windows.Controls.DateColumn>("__卍grid卍dateColumn2");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnOK = this.GetControl<Button>("btnOK");
            this.popmenu = this.GetControl<PopupMenu>("popmenu");
            this.miAdd = this.GetControl<MenuItem>("miAdd");
            this.miAddPre = this.GetControl<MenuItem>("miAddPre");
            this.miDelete = this.GetControl<MenuItem>("miDelete");

            PeriodSetAction CurrentAction = ((PeriodSetAction)(this.Action));
            base.Loaded += new System.EventHandler(CurrentAction.OnLoaded);
            // Closing passes CancelEventArgs, so DoClosing can stop the form from closing by
            // setting Cancel.
            base.Closing += new System.EventHandler<CancelEventArgs>(CurrentAction.DoClosing);
            this.edtMonth.Change += new System.EventHandler(CurrentAction.OnEdtMonthChange);
            this.tvLeft.SelectionChanged += new System.EventHandler(CurrentAction.DoTreeSelectionChanged);
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(CurrentAction.OnCellRender);
            this.grid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(CurrentAction.OnCellBeginEdit);
            // Both date columns share OnDateChanged, so anything specific to one column has to be
            // read from the sender or from ColumnChangeEventArgs.
            dc1.Change += new System.EventHandler<ColumnChangeEventArgs>(CurrentAction.OnDateChanged);
            dc2.Change += new System.EventHandler<ColumnChangeEventArgs>(CurrentAction.OnDateChanged);
            this.btnAdd.Click += new System.EventHandler(CurrentAction.BtnAddClick);
            this.btnOK.Click += new System.EventHandler(CurrentAction.BtnOkClick);
            this.popmenu.Opening += new System.EventHandler(CurrentAction.DoPopupMenuOpening);
            this.miAdd.Click += new System.EventHandler(CurrentAction.miAddClick);
            this.miAddPre.Click += new System.EventHandler(CurrentAction.miAddPreClick);
            this.miDelete.Click += new System.EventHandler(CurrentAction.miDeleteClick);
        }
    }
}
